namespace ZenteTro
{
    /// <summary>
    /// Whether the user is inside the station's geofence (On, Off), or the station has no geofence
    /// check (Disabled).
    /// </summary>
    public enum GeoLocationState
    {
        Disabled,
        On,
        Off
    }
}

namespace ZenteTro.Models
{
    /// <summary>
    /// Where the app goes after leaving a station.
    /// </summary>
    public enum ENavigationTarget
    {
        StationList,
        Login
    }
}

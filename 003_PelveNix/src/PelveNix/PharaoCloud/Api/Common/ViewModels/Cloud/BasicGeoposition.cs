namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud
{
    /// <summary>
    /// One point of a station's geofence.
    /// </summary>
    public class BasicGeoposition
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

// Stand-in for Plugin.Geolocator's Position: a place on the earth in degrees.
namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}

// Stand-in for Plugin.Geolocator's CrossGeolocator: the one locator of the device.
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        private static readonly GeolocatorImplementation _current = new GeolocatorImplementation();

        /// <summary>
        /// A GeolocatorImplementation, whose SetPosition moves the device.
        /// </summary>
        public static IGeolocator Current
        {
            get { return _current; }
        }
    }
}

// Stand-in for Plugin.Geolocator's IGeolocator: the members of the device's locator that the app
// calls.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        event EventHandler<PositionEventArgs> PositionChanged;

        double DesiredAccuracy { get; set; }

        Task<Position> GetPositionAsync();

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance);

        Task<bool> StopListeningAsync();
    }
}

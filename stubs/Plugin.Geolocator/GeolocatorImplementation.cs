// Stand-in for Plugin.Geolocator's locator of the device. As on an emulator, the position is set
// from outside while the program runs, through SetPosition; each change raises PositionChanged
// while the app listens. GetPositionAsync answers the current position, and before the first one
// is set it waits for it, as a device waits for its first fix.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public class GeolocatorImplementation : IGeolocator
    {
        private readonly object _lock = new object();
        private TaskCompletionSource<Position> _position = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);
        private bool _isListening;

        public event EventHandler<PositionEventArgs> PositionChanged;

        public double DesiredAccuracy { get; set; }

        public Task<Position> GetPositionAsync()
        {
            lock (_lock)
            {
                return _position.Task;
            }
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance)
        {
            lock (_lock)
            {
                _isListening = true;
            }

            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            lock (_lock)
            {
                _isListening = false;
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// The way in: the device is now at this position.
        /// </summary>
        public void SetPosition(double latitude, double longitude)
        {
            var position = new Position(latitude, longitude);
            bool isListening;
            lock (_lock)
            {
                if (!_position.TrySetResult(position))
                {
                    _position = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);
                    _position.SetResult(position);
                }

                isListening = _isListening;
            }

            if (isListening)
            {
                PositionChanged?.Invoke(this, new PositionEventArgs(position));
            }
        }
    }
}

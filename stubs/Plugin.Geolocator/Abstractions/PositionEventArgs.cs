// Stand-in for Plugin.Geolocator's PositionEventArgs: the new position of a PositionChanged event.
using System;

namespace Plugin.Geolocator.Abstractions
{
    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }
}

using Plugin.Geolocator.Abstractions;

namespace ZenteTro.Models
{
    /// <summary>
    /// Messenger message with the device's new position.
    /// </summary>
    public class PositionChangedMessage
    {
        public Position Position { get; set; }
    }
}

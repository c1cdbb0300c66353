// Stand-in for XLabs.Platform's IDevice: the device values the app reads (display, orientation,
// name, hardware version).
using XLabs.Enums;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        IDisplay Display { get; }

        Orientation Orientation { get; }

        string Name { get; }

        string HardwareVersion { get; }
    }
}

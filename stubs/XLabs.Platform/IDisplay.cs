// Stand-in for XLabs.Platform's IDisplay: the screen size in pixels, its scale and its dots per
// inch.
namespace XLabs.Platform.Device
{
    public interface IDisplay
    {
        int Width { get; }

        int Height { get; }

        double Scale { get; }

        double Xdpi { get; }

        double Ydpi { get; }
    }
}

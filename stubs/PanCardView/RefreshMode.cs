// Stand-in for PanCardView's refresh mode of a carousel, as the app's station view sets it.
namespace PanCardView
{
    public enum RefreshMode
    {
        Manual,
        Automatic
    }
}

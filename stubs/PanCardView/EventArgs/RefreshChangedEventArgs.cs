// Stand-in for PanCardView's refresh event data, which a handler in the app's station view takes.
namespace PanCardView.EventArgs
{
    public class RefreshChangedEventArgs : System.EventArgs
    {
    }
}

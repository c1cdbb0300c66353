// Stand-in for PanCardView's data of the ItemAppearing event, raised when a card comes into view.
namespace PanCardView.EventArgs
{
    public class ItemAppearingEventArgs : System.EventArgs
    {
    }
}

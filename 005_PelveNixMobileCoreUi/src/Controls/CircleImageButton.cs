/*
 * ImageButton subclass that adds no members; its constructor does nothing extra.
 */
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public class CircleImageButton : ImageButton
    {
        public CircleImageButton()
        {

        }
    }
}

// Stand-in for XLabs.Forms' ImageButton: a Xamarin.Forms button, the target of one of the app's
// styles.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class ImageButton : Button
    {
    }
}

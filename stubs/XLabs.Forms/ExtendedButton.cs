// Stand-in for XLabs.Forms' ExtendedButton: a Xamarin.Forms button with the alignment of its
// content, which the app's styles set.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class ExtendedButton : Button
    {
        public static readonly BindableProperty HorizontalContentAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalContentAlignment), typeof(TextAlignment), typeof(ExtendedButton), TextAlignment.Center);

        public TextAlignment HorizontalContentAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }
    }
}

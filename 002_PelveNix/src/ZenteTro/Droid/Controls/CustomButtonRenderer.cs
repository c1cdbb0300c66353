/*
 * Android renderer for Xamarin.Forms buttons that turns off the native all-caps transform, so
 * button labels keep the letter case given in the shared code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Internals;

using ZenteTro;
using ZenteTro.Droid;

using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;

using Android.Graphics.Drawables;
using Color = Android.Graphics.Color;
using Button = Xamarin.Forms.Button;
using DatePicker = Xamarin.Forms.DatePicker;
using Orientation = Android.Widget.Orientation;

namespace ZenteTro.Droid.Controls
{
    public class CustomButtonRenderer : ButtonRenderer
    {
        public CustomButtonRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // With no native view there is nothing to style, so the method returns after the base
            // call.
            if (Control == null)
                return;

            Control.SetAllCaps(false);
        }
    }
}

/*
 * Android renderer for Xamarin.Forms date pickers that sets the native text view's text color to
 * black once the base renderer has built it.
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
using DatePicker = Xamarin.Forms.DatePicker;
using Orientation = Android.Widget.Orientation;

namespace ZenteTro.Droid.Controls
{
    /// <summary>
    /// Renders the date text in black on every platform theme.
    /// </summary>
    class CustomDatePickerRenderer : DatePickerRenderer
    {
        public CustomDatePickerRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // This must follow the base call, since the native view it colors is set up there.
            Control.SetTextColor(Color.Black);
        }
    }
}

/*
 * Android renderer for Xamarin.Forms entries that replaces the native edit text's background with
 * a transparent drawable, which removes the platform's default underline or box.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Internals;
using XLabs.Forms.Controls;
using ZenteTro;
using ZenteTro.Droid;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;

using Android.Graphics.Drawables;
using Color = Android.Graphics.Color;
using Binding = Xamarin.Forms.Binding;

namespace ZenteTro.Droid.Controls
{
    class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // This is set after the base call, which creates the native control.
            Control.Background=new ColorDrawable(Color.Transparent);
        }
    }
}

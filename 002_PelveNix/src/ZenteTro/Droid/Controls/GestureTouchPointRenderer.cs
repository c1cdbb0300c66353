/*
 * Draws a Xamarin.Forms Label on Android with a font from the app's assets, so its text uses the
 * glyphs of Icons.ttf.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Java.Lang;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Plugin.CurrentActivity;

namespace ZenteTro.Droid.Controls
{
    public class GestureTouchPointRenderer : LabelRenderer
    {
        /// <summary>
        /// The context comes from the current-activity plugin, so the font is read from whichever
        /// activity is in front.
        /// </summary>
        private Context CurrentContext
        {
            get
            {
                return CrossCurrentActivity.Current.Activity;
            }
        }


        public GestureTouchPointRenderer(Context context) : base(context) { }

        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            var textView = child as TextView;

            if (textView != null)
            {
                // For each TextView child, the font is loaded and set on every DrawChild call,
                // before the base draw runs.
                var typeface = Typeface.CreateFromAsset(CurrentContext.Assets, "Icons.ttf");
                textView.Typeface = typeface;

            }
            return base.DrawChild(canvas, child, drawingTime);
        }
    }
}

/*
 * Restyles Xamarin entries as search boxes: a transparent background, text anchored to the bottom,
 * and a keyboard whose action key reads "Suchen" for search.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

namespace PelveNix.Mobile.Plt.Droid.Controls
{
    public class SearchEntryRenderer : EntryRenderer
    {
        public SearchEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is only set once the native view exists, so styling is skipped without it.
            if (Control != null)
            {
                Control.SetBackgroundColor(Color.Transparent);
                // Centred alignment in the shared Entry keeps horizontal centring; anything else
                // is left-aligned, always at the bottom.
                if (e.NewElement.HorizontalTextAlignment == Xamarin.Forms.TextAlignment.Center)
                    Control.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                else
                    Control.Gravity = GravityFlags.Bottom | GravityFlags.Left;

                Control.ImeOptions = ImeAction.Search;
                Control.SetImeActionLabel("Suchen", ImeAction.Search);
            }
        }
    }
}

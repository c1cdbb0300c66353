/*
 * Changes the fingerprint plugin's dialog view on Android: it paints the background white and
 * takes out the fallback button.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Plugin.Fingerprint.Dialog;
using Xamarin.Forms.Platform.Android;

namespace ZenteTro.Droid.Controls
{
    public class MyCustomDialogFragment : FingerprintDialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Color backgroundColor = Color.White;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            view.Background = new ColorDrawable(backgroundColor);

            var fallback = view.FindViewById<Android.Widget.Button>(Plugin.Fingerprint.Resource.Id.fingerprint_btnFallback);

            // The fallback button may not be found, so it is changed only when present; its text
            // is cleared and colored like the background, then it is detached.
            if (fallback != null)
            {
                fallback.Text ="";
                fallback.SetTextColor(backgroundColor);
                fallback.RemoveFromParent();

            }

            return view;
        }
    }
}

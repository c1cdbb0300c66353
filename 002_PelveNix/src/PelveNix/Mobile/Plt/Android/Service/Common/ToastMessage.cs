/*
 * Shows a short text toast centred on screen, using the application context so no activity is
 * needed.
 */
using PelveNix.Mobile.Services.Common;

namespace PelveNix.Mobile.Plt.Android.Service.Common
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using Toast = global::Android.Widget.Toast;

    public class ToastMessage : IToastMessage
    {
        public void ShowAlert(string message)
        {
            var ctx = Application.Context;
            var toast = Toast.MakeText(ctx, message, ToastLength.Short);
            toast.SetGravity(GravityFlags.Center, 0, 0);
            toast.Show();
        }
    }
}

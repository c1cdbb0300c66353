/*
 * Tints the Android switch thumb to match its toggled state: a Toggled handler applies a multiply
 * color filter, green when on and gray when off. Detaching removes that handler from the Forms
 * switch.
 */
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;



namespace PelveNix.Mobile.Plt.Android.Effects
{
    /// <summary>
    /// Preserve keeps all members from being stripped by the Xamarin linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SwitchColorEffect : PlatformEffect
    {
        protected override void OnAttached()
        {

        }

        /// <summary>
        /// Multiply mode scales the thumb drawable's existing pixels by the color, so its shape and
        /// shading remain.
        /// </summary>
        void SwitchEffect_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {
                ((global::Android.Widget.Switch)Control).ThumbDrawable.SetColorFilter(Xamarin.Forms.Color.FromHex("3e9855").ToAndroid(), PorterDuff.Mode.Multiply);
            }
            else
            {
                ((global::Android.Widget.Switch)Control).ThumbDrawable.SetColorFilter(Xamarin.Forms.Color.Gray.ToAndroid(), PorterDuff.Mode.Multiply);
            }
        }

        protected override void OnDetached()
        {
            // The handler is removed only on API level 16 or newer.
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                ((Xamarin.Forms.Switch)Element).Toggled -= this.SwitchEffect_Toggled;
            }
        }
    }
}

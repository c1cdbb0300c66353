/*
 * Wraps Android and Xamarin.Essentials queries for a shared service interface: OS version checks
 * gate fingerprint and dark-theme support, display density converts between pixels and
 * density-independent units, and a foreground flag raises an event when it changes. The
 * fingerprint check feeds IsSupported, which in turn decides what GetLocalAuthentications reports.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Plugin.CurrentActivity;
using PelveNix.Mobile.Services.Common;
using PelveNix.Mobile.Services.Cryptography;
using PelveNix.Mobile.Services.I18n;
using Xamarin.Essentials;

namespace PelveNix.Mobile.Plt.Android.Service.Common
{
    public class OperatingSystemService : IOperatingSystemService
    {
        #region Properties

        /// <summary>
        /// API level 23 or higher counts as fingerprint support; nothing here probes the actual
        /// hardware.
        /// </summary>
        public bool SupportsFingerprint => (int)Build.VERSION.SdkInt >= 23; /*Marshmallow*/

        /// <summary>
        /// Only the night bits of the current activity's UI mode are read; "not set" or any other
        /// value falls through to false.
        /// </summary>
        public bool IsDarkThemeActive => (int)Build.VERSION.SdkInt >= 8 ? (CrossCurrentActivity.Current.AppContext.Resources.Configuration.UiMode & UiMode.NightMask) switch
        {
            UiMode.NightNo => false,
            UiMode.NightYes => true,
            _ => false
        } : false;

        private bool _foreground;
        public bool IsForeground
        {
            get => _foreground;
            set
            {
                // Assigning the same value again is ignored, so setting true twice raises
                // ForegroundStateChanged once.
                if (_foreground != value)
                {
                    _foreground = value;
                    ForegroundStateChanged?.Invoke(this, value);
                }
            }
        }
        #endregion

        #region public Methods

        public int ConvertPxToDp(int px)
        {
            // Dividing by density gives dp; at density 2.625, 75 px is 28.57, which rounds to 29.
            return (int)Math.Round(px / global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }

        public int ConvertDpToPx(int dp)
        {
            // At density 2.625, 10 dp is 26.25, which rounds to 26 px.
            return (int)Math.Round(dp * global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }
        #endregion

        #region Explicit Implementations

        bool IOperatingSystemService.SupportsFingerprint => SupportsFingerprint;
        #endregion

        #region Events

        public event EventHandler<bool> ForegroundStateChanged;

        #endregion

        public float GetDeviceHeight()
        {
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // MainDisplayInfo gives pixels, so dividing by its density yields the height in
            // density-independent units.
            return (float)(displayInfo.Height / displayInfo.Density);
        }

        public float GetDeviceWidth()
        {
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            return (float)(displayInfo.Width / displayInfo.Density);
        }

        public float GetDeviceScale()
        {
            // Returns the constant -1 rather than a measured scale.
            return -1;
        }

        public bool IsSupported(LocalAuthentications localAuthentications)
        {
            switch (localAuthentications)
            {
                case LocalAuthentications.Fingerprint:
                    return SupportsFingerprint;
                case LocalAuthentications.FaceId:
                    return false;
                default:
                    // Any value other than Fingerprint or FaceId, None included, throws.
                    throw new ArgumentOutOfRangeException(nameof(localAuthentications), localAuthentications, null);
            }
        }

        public LocalAuthentications GetLocalAuthentications()
        {
            // Fingerprint is the only method this service can report; otherwise None.
            if (IsSupported(LocalAuthentications.Fingerprint))
                return LocalAuthentications.Fingerprint;

            return LocalAuthentications.None;
        }
    }
}

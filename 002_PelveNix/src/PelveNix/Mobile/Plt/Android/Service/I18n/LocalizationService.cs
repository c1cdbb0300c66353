/*
 * Decides the culture the app runs in: a culture set by SetLocale wins, otherwise the Android
 * default locale is mapped to a .NET culture. SetLocale and Reset also apply the result to the
 * calling thread's culture and UI culture.
 */
using System;
using System.Globalization;
using System.Threading;
using PelveNix.Mobile.Services.I18n;
using Xamarin.Forms;

namespace PelveNix.Mobile.Plt.Android.Service.I18n
{
    public class LocalizationService : ILocalizationService
    {
        private CultureInfo _manuallySetCultureInfo;

        public CultureInfo GetCurrentCultureInfo()
        {
            // A manually chosen culture overrides the device locale until Reset clears it.
            if (_manuallySetCultureInfo != null)
                return _manuallySetCultureInfo;

            var androidLocale = Java.Util.Locale.Default;
            var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns "en_NZ" into "en-NZ"

            try
            {
                return new CultureInfo(netLanguage);
            }
            catch
            {
                //
                // Android locale not valid .NET culture (eg. "en-ES" : English in Spain)
                // fallback to first characters, in this case "en"
                //
                var fallback = netLanguage.Substring(0, 2);
                // Falls back to the language part, so an unknown "en-ES" becomes "en".
                return new CultureInfo(fallback);
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            // Only the calling thread is switched.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            _manuallySetCultureInfo = ci;
        }

        public void Reset()
        {
            _manuallySetCultureInfo = null;

            // With the override cleared, this recomputes the device culture and applies it.
            var ci = GetCurrentCultureInfo();
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}

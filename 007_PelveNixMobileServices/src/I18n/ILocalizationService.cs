/*
 * Declares reading and setting the current CultureInfo, plus a Reset call.
 */
using System.Globalization;

namespace PelveNix.Mobile.Services.I18n
{
    public interface ILocalizationService
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
        void Reset();
    }
}

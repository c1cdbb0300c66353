/*
 * Declares platform services for device size and scale, px and dp conversion, local authentication
 * kinds from LocalAuthentications, dark theme state and a settable foreground flag.
 */
namespace PelveNix.Mobile.Services.Common
{
    public interface IOperatingSystemService
    {
        bool SupportsFingerprint { get; }

        int ConvertPxToDp(int px);

        int ConvertDpToPx(int dp);

        float GetDeviceHeight();

        float GetDeviceWidth();

        float GetDeviceScale();

        bool IsSupported(LocalAuthentications localAuthentications);

        LocalAuthentications GetLocalAuthentications();

        bool IsDarkThemeActive { get; }

        bool IsForeground { get; set; }
    }
}

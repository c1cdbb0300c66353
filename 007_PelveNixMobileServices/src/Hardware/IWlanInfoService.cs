/*
 * Declares string lookups for a WLAN SSID and MAC address.
 */
namespace PelveNix.Mobile.Services.Hardware
{
    public interface IWlanInfoService
    {
        string GetSSID();

        string GetMAC();
    }
}

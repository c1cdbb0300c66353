/*
 * Three prefix choices numbered 0 to 2, with None as the default value.
 */
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum MobileDeviceImagePrefix
    {
        None = 0,
        S2 = 1,
        MCVISU = 2
    }
}

/*
 * Seven LED states; LedViewModel turns each into a colour and a flashing flag, and Off is 0, the
 * default.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public enum LEDState
    {
        Off,
        RedOn,
        RedFlash,
        YellowOn,
        YellowFlash,
        GreenOn,

        GreenFlash
    }
}

/*
 * Buzzer states numbered 0 to 3; PharaoSmartViewModel.BuzzerState accepts only these four.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public enum BuzzerStatus
    {
        unknow,
        off,
        on,
        alternate
    }
}

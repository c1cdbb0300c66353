/*
 * Error codes with fixed values 0 to 12. PharaoSmartViewModel shows text for most nonzero codes
 * and leaves the display untouched for OK, DigiPW, Timeout and Disconnect.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public enum ErrorNr
    {
        OK = 0,

        Kommunikation = 1,

        ServerBusy = 2,

        MCProWin = 3,

        LogIn = 4,

        DigiPW = 5,

        BCAddresse = 6,

        CloudConnection = 7,
        CloudNetDevice = 8,
        Timeout = 9,
        Disconnect = 10,
        CloudBusy = 11,
        CloudPWBusy = 12
    }
}

/*
 * Status codes of LANLALORStatusMessage; only SetLanguage, value 1, is defined.
 */
namespace com.pelvenix.lanlalor.WsMessages
{
    public enum LANLALORStatusCodes
    {
        SetLanguage = 1
    }
}

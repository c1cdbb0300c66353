/*
 * Lists the local authentication kinds; None is zero, so it is the enum's default value.
 */
namespace PelveNix.Mobile.Services.Common
{
    public enum LocalAuthentications
    {
        None = 0,
        Fingerprint = 1,
        FaceId = 2
    }
}

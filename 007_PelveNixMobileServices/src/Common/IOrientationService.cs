/*
 * Declares two calls that switch the screen to landscape or portrait.
 */
namespace PelveNix.Mobile.Services.Common
{
    public interface IOrientationService
    {
        void SetLandscape();
        void SetPortrait();
    }
}

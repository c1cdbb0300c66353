/*
 * Declares a single call that shows an alert for a message.
 */
namespace PelveNix.Mobile.Services.Common
{
    public interface IToastMessage
    {
        void ShowAlert(string message);
    }
}

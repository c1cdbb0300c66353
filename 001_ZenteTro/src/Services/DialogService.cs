/*
 * Every single-button overload funnels into ShowAlert, so they all share one path: a DisplayAlert
 * on the main page and then the optional callback. Only the two-button ShowMessage returns which
 * button was tapped.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Views;
using ZenteTro.I18n;
using Xamarin.Forms;

namespace ZenteTro.Services
{
    /// <summary>
    /// MvvmLight's dialogs as Xamarin.Forms alerts on the main page, shown on the main thread; a
    /// callback runs once the alert is closed.
    /// </summary>
    public class DialogService : IDialogService
    {
        public Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            return ShowAlert(message, title, buttonText, afterHideCallback);
        }

        public Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // Only the exception's Message reaches the alert; its type, stack trace and inner
            // exceptions are not shown.
            return ShowAlert(error.Message, title, buttonText, afterHideCallback);
        }

        public Task ShowMessage(string message, string title)
        {
            // No button text is given here, so the localized Ok text is used and no callback runs.
            return ShowAlert(message, title, AppResources.Ok, null);
        }

        public Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            return ShowAlert(message, title, buttonText, afterHideCallback);
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // With a cancel button, DisplayAlert returns true when the confirm button is tapped
            // and false when the cancel button is tapped.
            var result = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText));
            // The callback gets the same choice before the returned task completes, so a caller
            // awaiting the task sees the callback already run.
            afterHideCallback?.Invoke(result);
            return result;
        }

        public Task ShowMessageBox(string message, string title)
        {
            return ShowAlert(message, title, AppResources.Ok, null);
        }

        private async Task ShowAlert(string message, string title, string buttonText, Action afterHideCallback)
        {
            // Awaiting this keeps the callback from running until the user has dismissed the
            // alert.
            await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, buttonText));
            afterHideCallback?.Invoke();
        }
    }
}

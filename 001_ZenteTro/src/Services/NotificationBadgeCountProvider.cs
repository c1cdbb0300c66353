/*
 * Supplies the badge count as the unread count held by the app-wide notifications view model.
 */
using ZenteTro.ViewModels;
using PelveNix.Mobile.Core.Ui.Services;

namespace ZenteTro.Services
{
    public class NotificationBadgeCountProvider : IBadgeCountProvider
    {
        public int Count()
        {
            return App.NotificationsViewModel.UnreadNotifications;
        }
    }
}

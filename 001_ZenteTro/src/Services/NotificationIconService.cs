/*
 * Keeps a single toolbar item whose icon carries a badge. The icon is rebuilt whenever the shared
 * notifications view model reports a changed UnreadNotifications property or raises
 * NotificationCountChanged. The item is created lazily, by the first call to CreateToolbarItem or
 * by the first change event, and the same instance is returned after that. The base class gets a
 * NotificationBadgeCountProvider, which the parameterless GetBadgeIcon overload can draw on.
 * Tapping the item pushes a new NotificationPage onto the navigation given to the constructor.
 */
using PelveNix.Mobile.Core.Ui.Services;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using ZenteTro.Views.Phone;
using ZenteTro.ViewModels;

namespace ZenteTro.Services
{
    public class NotificationIconService : BadgeIconService
    {
        private readonly INavigation _navigation;

        private ToolbarItem _toolbarItem;

        public NotificationIconService(INavigation navigation) : base("notification", new NotificationBadgeCountProvider())
        {
            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            App.NotificationsViewModel.PropertyChanged += NotificationsViewModelOnPropertyChanged;
            // This handler passes the count carried by the event straight to GetBadgeIcon, while
            // the property handler below uses the parameterless overload.
            App.NotificationsViewModel.NotificationCountChanged += (count) =>
            {
                if (_toolbarItem == null)
                    CreateToolbarItem();
                _toolbarItem.Icon = GetBadgeIcon(count);
            };
        }

        private void NotificationsViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NotificationsViewModel.UnreadNotifications))
            {
                if (_toolbarItem == null)
                    CreateToolbarItem();
                _toolbarItem.Icon = GetBadgeIcon();
            }
        }

        public ToolbarItem CreateToolbarItem()
        {
            if (_toolbarItem == null)
            {
                // Placed in the primary area with priority 1; each tap pushes a fresh page.
                _toolbarItem = new ToolbarItem("Notification", GetBadgeIcon(), () =>
                {
                    _navigation.PushAsync(new NotificationPage());
                }, ToolbarItemOrder.Primary, 1);
            }

            return _toolbarItem;
        }
    }
}

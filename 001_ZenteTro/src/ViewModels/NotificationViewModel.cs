/*
 * Wraps an activity log entry as a notification whose read state also drives the app icon badge.
 * Setting IsRead to a new value lowers the badge count by one when marking the entry read and
 * raises it by one when marking it unread, then writes the flag to the wrapped model.
 */
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Storage;
using ZenteTro.ViewModels.ActivityLog;
using PelveNix.Mobile.Core.Ui;
using PelveNix.PharaoCloud.Api.Common;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    public class NotificationViewModel : ActivityLogViewModel
    {
        public bool IsRead {
            get => Model.IsRead;
            set
            {
                // Only a real change touches the badge, so setting the same value again leaves the
                // count as it is.
                if(Model.IsRead != value)
                {
                    int appBadge = App.PushNotificationService.GetApplicationBadgeCount();
                    if (value)
                    {
                        App.PushNotificationService.SetApplicationBadgeCount(appBadge-1);
                    }
                    else
                    {
                        App.PushNotificationService.SetApplicationBadgeCount(appBadge+1);
                    }

                    Model.IsRead = value;
                    OnPropertyChanged();
                }
            }
        }

        public NotificationViewModel(ActivityLogServiceModel model)
            : base(model)
        {

        }
    }
}

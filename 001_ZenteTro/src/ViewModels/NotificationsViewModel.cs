/*
 * Loads push notifications page by page from the API, groups them by calendar day for display, and
 * keeps the unread count, the app badge and the read-all button text in step. A full load resets
 * the lists and fetches the first page by skip and top; later pages follow the next-page link
 * returned with each result until none is left. The _currentlyLoading flag, also exposed as
 * IsRefreshing, stops full and paged loads from overlapping, while a badge-only load just fetches
 * the unread count and raises NotificationCountChanged. Reading one notification, or all of them,
 * calls the API first and changes local state only after it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Storage;
using ZenteTro.Storage.Models;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;
using static ZenteTro.ViewModels.NotificationsViewModel;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using ZenteTro.ViewModels.ActivityLog;
using Xamarin.Essentials;
using System.Data.SqlTypes;

namespace ZenteTro.ViewModels
{
    public class NotificationsViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised with the unread count after loads and reads, so other parts of the app can update
        /// their own counters.
        /// </summary>
        public event NotificationCountChangedHandler NotificationCountChanged;
        public delegate void NotificationCountChangedHandler(int notificationCount);

        #region UI/UX connected properties
        public ObservableCollection<NotificationsGroup> Logs { get; } = new ObservableCollection<NotificationsGroup>();

        private NotificationViewModel _selectedLog;

        private string _readAllButtonText;

        /// <summary>
        /// Flat list of every notification view model created since the last reset, used to find an
        /// item by id once it is no longer the selected one.
        /// </summary>
        private readonly List<NotificationViewModel> _allLogs = new List<NotificationViewModel>();

        /// <summary>
        /// Backs IsRefreshing, so a view that sets IsRefreshing also sets or clears this loading
        /// guard.
        /// </summary>
        private volatile bool _currentlyLoading = false;

        private string _nextApiUrl;

        /// <summary>
        /// Offset for the first-page request; it is reset to 0 before that request and advanced by
        /// Top after each successful load.
        /// </summary>
        private int _skip = 0;

        private int _top;

        public int Skip
        {
            get => _skip;
            set
            {
                if (_skip != value)
                {
                    _skip = value;
                    OnPropertyChanged();
                }
            }
        }

        public int Top
        {
            get => _top;
            set
            {
                if (_top != value)
                {
                    _top = value;
                    OnPropertyChanged();
                }
            }
        }

        public string NextApiUrl
        {
            get => _nextApiUrl;
            set
            {
                if (_nextApiUrl != value)
                {
                    _nextApiUrl = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ReadAllButtonText
        {
            get => _readAllButtonText;
            set
            {
                if (_readAllButtonText != value)
                {
                    _readAllButtonText = value;
                    OnPropertyChanged();
                }
            }
        }

        public NotificationViewModel SelectedLog
        {
            get => _selectedLog;
            set
            {
                if (_selectedLog != value)
                {
                    _selectedLog = value;
                    OnPropertyChanged();

                    // Selecting an item marks it read on the server; the async call is not
                    // awaited, so the setter returns before the request finishes.
                    ReadSelectedNotification();
                }
            }
        }

        public int UnreadNotifications
        {
            get => _unreadNotifications;
            set
            {
                if (_unreadNotifications != value)
                {
                    _unreadNotifications = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsRefreshing
        {
            get => _currentlyLoading;
            set
            {
                if (_currentlyLoading != value)
                {
                    _currentlyLoading = value;
                    OnPropertyChanged();
                }
            }
        }


        public ICommand LoadMorePostCommand { get; private set; }

        public ICommand StationClickedCommand { get; private set; }

        public ICommand ReadAllCommand { get; private set; }

        #endregion
        public NotificationsViewModel()
        {
            // Started without awaiting, so construction returns at once; only the unread count is
            // fetched here, and the list fills through RefreshAsync or the load-more command.
            LoadNotificationsAsync(badgeOnly: true);

            ReadAllCommand = new Command(ExecuteReadAllCommand, CanExecuteReadAllCommand);
            LoadMorePostCommand = new Command(ExecuteLoadMoreLogsCommand, CanExecuteLoadMoreLogsCommand);
        }

        public async Task RefreshAsync(bool badgeOnly = false)
        {
            await LoadNotificationsAsync(badgeOnly);
        }

        private void ResetLogs()
        {
            _allLogs.Clear();
            Logs.Clear();
            // A page size of 100 and an offset of 0 are restored on every reset, so each full load
            // starts from the first page.
            Top = 100;
            Skip = 0;
            NextApiUrl = null;
        }

        #region Command Actions

        private async void ExecuteLoadMoreLogsCommand(object obj)
        {
            // With no next link, eol is true and the load returns without fetching, so this
            // command only appends pages; a full reload goes through RefreshAsync.
            await LoadNotificationsAsync(false, NextApiUrl, String.IsNullOrEmpty(NextApiUrl));
        }

        private bool CanExecuteLoadMoreLogsCommand(object arg)
        {
            return !IsBusy;
        }


        private bool CanExecuteReadAllCommand(object arg)
        {
            return true;
        }

        private async void ExecuteReadAllCommand(object obj)
        {
            try
            {
                IsBusy = true;
                IsBusyText = I18n.AppResources.IsBusyText;

                var result = await App.Api.ReadAllPushNotificationsAsync();
                if (!result.Success)
                {
                    throw new Exception(result.Message);
                }

                // Badge, counter, event and button text are updated only after the server confirms
                // the read-all.
                App.PushNotificationService.SetApplicationBadgeCount(0);
                UnreadNotifications = 0;
                NotificationCountChanged?.Invoke(0);
                SetReadAllButtonText(false);
                // Only items already loaded into groups are marked read locally; the server call
                // covers the rest.
                foreach (var group in Logs)
                {
                    foreach (var log in group)
                    {
                        log.IsRead = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool CanExecuteStationClickedCommand(object arg)
        {
            return true;
        }

        #endregion

        private void ExecuteStationClickedCommand(object obj)
        {
            if (obj.GetType() == typeof(ActivityLogViewModel))
            {
                var t = (ActivityLogViewModel)obj;
            }

            return;
        }
        private int _unreadNotifications;

        /// <summary>
        /// A badge-only call skips the loading guard, so it can run during a full load, and leaves
        /// the loading flag and the busy state to the full load.
        /// </summary>
        private async Task LoadNotificationsAsync(bool badgeOnly = false, string loadNextUrl = "", bool eol = false)
        {
            // Full and paged loads are dropped while another one runs; badge-only calls always
            // pass through.
            if (_currentlyLoading && !badgeOnly)
            {
                return;
            }
            if (!badgeOnly) _currentlyLoading = true;

            try
            {
                if (badgeOnly)
                {
                    var unread = await App.Api.GetUnreadPushNotificationsCount(999);
                    NotificationCountChanged?.Invoke(unread);
                    return;
                }

                // The button text is cleared while loading and set again in finally from the
                // unread count.
                ReadAllButtonText = "";

                GetODataResultContract<IEnumerable<ActivityLogServiceModel>> logs;

                // Three cases: no link and not at the end resets and fetches the first page; no
                // link at the end has nothing left to load and returns, with finally still
                // running; a link fetches that page and appends it.
                if (String.IsNullOrEmpty(loadNextUrl))
                {
                    if (!eol)
                    {
                        IsBusy = true;
                        IsBusyText = I18n.AppResources.IsBusyText;
                        ResetLogs();
                        logs = await App.Api.GetPushNotifications(Skip, Top);
                    }
                    else
                    {
                        _currentlyLoading = false;
                        return;
                    }
                }
                else
                {
                    logs = await App.Api.GetPushNotificationsNextAsync(loadNextUrl);
                }

                if (!logs.Success)
                {
                    throw new Exception(logs.Message);
                }

                // For example, a first load with Top 100 moves Skip from 0 to 100; paged loads use
                // NextApiUrl instead, so Skip only feeds the first-page request.
                Skip += Top;
                // A null or empty link sends the next load-more call into the end-of-list branch.
                NextApiUrl = logs.NextPageLink;

                // Items are grouped by the date part of their timestamp, newest day first; groups
                // already in Logs from earlier pages are reused, and new ones are appended at the
                // end.
                foreach (var group in logs.Items.GroupBy(p => p.Timestamp.Date).OrderByDescending(p => p.Key))
                {
                    // This key text must equal each item's SortOrderDate, or
                    // NotificationsGroup.Add throws.
                    var groupKey = group.Key.ToString("yyyy-MM-dd");

                    var existingGroup = Logs.FirstOrDefault(p => p.Key == groupKey);

                    if (existingGroup == null)
                    {
                        existingGroup = new NotificationsGroup(groupKey);
                        Logs.Add(existingGroup);
                    }

                    foreach (var model in group)
                    {
                        // Items whose LogId is already in the group are skipped, so overlapping
                        // pages add no duplicates.
                        if (!existingGroup.Any(p => p.LogId == model.LogId))
                        {
                            var vm = new NotificationViewModel(model);

                            // Keeps each group newest first: the new item goes before the first
                            // older item, or at the end if none is older. For example, with 10:00
                            // and 08:00 in the group, a 09:00 item finds 08:00 at index 1 and is
                            // inserted there, giving 10:00, 09:00, 08:00.
                            var olderItem = existingGroup.FirstOrDefault(p =>
                            {
                                return p.Timestamp < vm.Timestamp;
                            });

                            if (olderItem != null)
                            {
                                var index = existingGroup.IndexOf(olderItem);
                                // Insert is not the hidden Add, so this path skips
                                // NotificationsGroup's key check.
                                existingGroup.Insert(index, vm);
                            }
                            else
                            {
                                existingGroup.Add(vm);
                            }

                            _allLogs.Add(vm);
                        }
                    }
                }

                // The unread total is taken from the server, not counted from the loaded items.
                var allUnread = await App.Api.GetUnreadPushNotificationsCount(999);
                UnreadNotifications = allUnread;

                App.PushNotificationService.SetApplicationBadgeCount(UnreadNotifications);
                NotificationCountChanged?.Invoke(UnreadNotifications);
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // Only a non-badge load owns the busy state and the guard, so a badge-only call
                // that ends during a full load leaves that load's guard in place.
                if (!badgeOnly)
                {
                    IsBusy = false;
                    _currentlyLoading = false;
                }
                // Runs for every call, badge-only included, and uses the last known
                // UnreadNotifications, which a badge-only call does not update.
                SetReadAllButtonText(UnreadNotifications != 0);
            }
        }

        private void SetReadAllButtonText(bool set)
        {
            // Takes the label from the registered I18NStationViewModel when one exists, otherwise
            // from the resource directly; both paths read AppResources.ReadAll.
            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18n = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                ReadAllButtonText = set ? i18n.ReadAll : "";
            }
            else
            {
                ReadAllButtonText = set ? I18n.AppResources.ReadAll : "";
            }

        }

        private async void ReadSelectedNotification()
        {
            // Clearing the selection sets this to null, and nothing is sent.
            if (SelectedLog == null) return;

            try
            {
                var unreadLogId = SelectedLog.LogId;
                // Id and read state are captured before the await, because the selection may
                // change while the request runs.
                var wasUnread = !SelectedLog.IsRead;

                var result = await App.Api.ReadPushNotificationAsync(unreadLogId);
                if (!result.Success)
                {
                    throw new Exception(result.ExceptionMessage);
                }

                // If another item was selected during the request, the originally selected item is
                // looked up in _allLogs instead.
                if (unreadLogId == SelectedLog?.LogId)
                {
                    SelectedLog.IsRead = true;
                }
                else
                {
                    var oldLog = _allLogs.FirstOrDefault(p => p.LogId == unreadLogId);
                    if (oldLog != null)
                    {
                        oldLog.IsRead = true;
                    }
                }

                // The counter drops only for an item that was unread when selected; opening an
                // already read item leaves the count as it is.
                if (wasUnread) UnreadNotifications--;
                NotificationCountChanged?.Invoke(UnreadNotifications);
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
        }
    }
}

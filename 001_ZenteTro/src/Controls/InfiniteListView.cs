/*
 * Extends ListView to load more data as the user scrolls: when a row appears, it checks whether
 * that row's item is the final one and, if so, runs LoadMoreCommand with a null parameter. Only
 * rows whose item is a NotificationViewModel or an ActivityLogViewModel are checked; all other
 * rows are ignored.
 */
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.ActivityLog;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenteTro.Controls
{
    internal class InfiniteListView : ListView
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create<InfiniteListView, ICommand>(p => p.LoadMoreCommand, default(ICommand));

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        /// <summary>
        /// Rows use RecycleElement caching, and the ItemAppearing handler is the only place that
        /// triggers loading.
        /// </summary>
        public InfiniteListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
        }

        private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item is NotificationViewModel)
            {
                var items = ItemsSource as IList;

                // For a flat list the last item is the final element; for a grouped collection it
                // becomes the last entry of the last group, so the trigger follows the bottom row
                // rather than the group object.
                var lastItem = items[items.Count - 1];

                if (ItemsSource is ObservableCollection<NotificationsGroup> notificationGroups)
                    lastItem = notificationGroups.Last().LastOrDefault();

                if (items != null && e.Item == lastItem)
                {
                    // Loading is skipped when the command is missing or CanExecute(null) returns
                    // false.
                    if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                        LoadMoreCommand.Execute(null);
                }
            }
            else if (e.Item is ActivityLogViewModel)
            {
                var items = ItemsSource as IList;

                var lastItem = items[items.Count - 1];

                if (ItemsSource is ObservableCollection<ActivityLogGroup> activityLogGroups)
                    lastItem = activityLogGroups.Last().LastOrDefault();

                if (items != null && e.Item == lastItem)
                {
                    if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                        LoadMoreCommand.Execute(null);
                }
            }
        }
    }
}

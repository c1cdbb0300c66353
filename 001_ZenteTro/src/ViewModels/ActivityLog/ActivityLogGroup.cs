/*
 * Holds the log entries of one day, keyed by the yyyy-MM-dd string that
 * ActivityLogViewModel.SortOrderDate yields.
 */
using System;
using System.Collections.ObjectModel;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class ActivityLogGroup : ObservableCollection<ActivityLogViewModel>
    {
        private string _key;

        public string Key => _key;

        public ActivityLogGroup(string key)
        {
            if (key == null) throw new ArgumentNullException("key");

            _key = key;
        }

        /// <summary>
        /// Rejects entries from another day. new only hides the base Add, so calls made through a
        /// base-type reference skip this check.
        /// </summary>
        public new void Add(ActivityLogViewModel item)
        {
            if (item.SortOrderDate != Key)
            {
                throw new ArgumentOutOfRangeException("SortOrderDate");
            }
            base.Add(item);
        }
    }
}

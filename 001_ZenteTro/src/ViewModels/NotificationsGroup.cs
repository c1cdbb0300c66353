/*
 * One day's bucket of notifications, keyed by a date string; Add rejects any item whose
 * SortOrderDate differs from that key.
 */
using System;
using System.Collections.ObjectModel;

namespace ZenteTro.ViewModels
{
    public class NotificationsGroup : ObservableCollection<NotificationViewModel>
    {
        private string _key;

        public string Key => _key;

        public NotificationsGroup(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            _key = key;
        }

        /// <summary>
        /// Because `new` hides the base Add, the key check applies only to calls made through a
        /// NotificationsGroup reference; Insert and calls through the base type skip it.
        /// </summary>
        public new void Add(NotificationViewModel item)
        {
            if (item.SortOrderDate != Key)
            {
                throw new ArgumentOutOfRangeException("SortOrderDate");
            }

            base.Add(item);
        }
    }
}

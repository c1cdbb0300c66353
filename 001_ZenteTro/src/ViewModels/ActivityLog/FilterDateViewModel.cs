/*
 * Holds a named date range whose From and To ends can each be set in three ways: as a whole
 * DateTimeOffset, as the date part alone or as the time part alone. Setting a whole value raises
 * changes for all three of its views. Setting a part rebuilds the value with the other part kept
 * and raises changes for the whole and that part. The constructor assigns through the setters, so
 * its values raise change notifications too.
 */
using PelveNix.Mobile.Core.ViewModel;
using System;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class FilterDateViewModel : FilterViewModel
    {
        private string _filterName;
        public string FilterName
        {
            get { return _filterName; }
            set
            {
                if (_filterName != value)
                {
                    _filterName = value;
                    OnPropertyChanged(nameof(FilterName));
                }
            }
        }
        #region FROM
        private DateTimeOffset _from;
        public DateTimeOffset From
        {
            get { return _from; }
            set
            {
                // DateTimeOffset equality compares the instants, so a value with the same instant
                // but a different offset counts as unchanged and is not stored.
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(nameof(From));
                    OnPropertyChanged(nameof(FromTime));
                    OnPropertyChanged(nameof(FromDate));
                }
            }
        }
        public DateTime FromDate
        {
            // Returns the full clock value, time included, although only the date of an assigned
            // value is used.
            get { return From.DateTime; }
            set
            {
                if (From.DateTime != value)
                {
                    DateTimeOffset old = _from;

                    // Only the calendar date of value is taken. The rebuilt DateTime has no Kind,
                    // so the new DateTimeOffset takes the local time zone offset, and milliseconds
                    // are dropped.
                    _from = new DateTimeOffset(new DateTime(value.Year, value.Month, value.Day, old.Hour, old.Minute, old.Second));
                    OnPropertyChanged(nameof(From));
                    OnPropertyChanged(nameof(FromDate));
                }
            }
        }
        public TimeSpan FromTime
        {
            get { return From.TimeOfDay; }
            set
            {
                if (From.TimeOfDay != value)
                {
                    DateTime old = _from.DateTime;

                    // Only Hours, Minutes and Seconds of value are used, so 1.02:30:15 becomes
                    // 02:30:15 on the existing day, and sub-second parts are lost.
                    _from = new DateTimeOffset(new DateTime(old.Year, old.Month, old.Day, value.Hours, value.Minutes, value.Seconds));
                    OnPropertyChanged(nameof(From));
                    OnPropertyChanged(nameof(FromTime));
                }
            }
        }
        #endregion

        #region TO
        private DateTimeOffset _to;
        public DateTimeOffset To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(nameof(To));
                    OnPropertyChanged(nameof(ToTime));
                    OnPropertyChanged(nameof(ToDate));
                }
            }
        }
        public DateTime ToDate
        {
            get { return To.DateTime; }
            set
            {
                if (To.DateTime != value)
                {
                    DateTimeOffset old = _to;

                    // As for FromDate, the date comes from value, the time of day is kept, and the
                    // offset becomes the local one.
                    _to = new DateTimeOffset(new DateTime(value.Year, value.Month, value.Day, old.Hour, old.Minute, old.Second));
                    OnPropertyChanged(nameof(To));
                    OnPropertyChanged(nameof(ToDate));
                }
            }
        }
        public TimeSpan ToTime
        {
            get { return To.TimeOfDay; }
            set
            {
                if (To.TimeOfDay != value)
                {
                    DateTime old = _to.DateTime;

                    // As for FromTime, a day part in value is ignored and seconds are truncated.
                    _to = new DateTimeOffset(new DateTime(old.Year, old.Month, old.Day, value.Hours, value.Minutes, value.Seconds));
                    OnPropertyChanged(nameof(To));
                    OnPropertyChanged(nameof(ToTime));
                }
            }
        }
        #endregion
        /// <summary>
        /// Activator.CreateInstance in the preset base needs this parameterless constructor.
        /// </summary>
        public FilterDateViewModel() { }
        public FilterDateViewModel(string filterName, DateTimeOffset from, DateTimeOffset to)
        {
            FilterName = filterName;

            From = from;
            To = to;
        }
    }
}

/*
 * Keeps one shared set of activity-log filter choices: a fixed list of status filters, a date
 * filter, and four date presets for today, this week, this month and a custom range. The first
 * read of Instance builds the object under a lock. The constructor fills Status, creates
 * DateFilter, builds the presets with that DateFilter, and selects the today preset, whose
 * ApplyPreset runs at that moment. Refresh rewrites the preset and status titles from the current
 * I18NStationViewModel strings, matching presets by their enum Id and statuses by their fixed key
 * string.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Helpers;
using Newtonsoft.Json.Linq;
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class ActivityLogFilterViewModel : ViewModelBase
    {
        private bool _refreshView;
        public bool RefreshView
        {
            get { return _refreshView; }
            set
            {
                if (_refreshView != value)
                {
                    _refreshView = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// TranslatePreset finds a preset by comparing its Id with one of these values.
        /// </summary>
        public enum FilterPresetNames
        {
            Today,
            ThisWeek,
            ThisMonth,
            UserPreset
        }

        private readonly ObservableCollection<FilterPresetViewModel> _presets = new ObservableCollection<FilterPresetViewModel>();
        public ObservableCollection<FilterPresetViewModel> Presets
        {
            get { return _presets; }
        }

        /// <summary>
        /// Changing the selection clears IsSelected on the old preset before flagging the new one,
        /// then calls ApplyPreset on the new one. Setting the same preset again does nothing, and
        /// setting null only clears the old flag.
        /// </summary>
        private FilterPresetViewModel _selectedPreset;
        public FilterPresetViewModel SelectedPreset
        {
            get { return _selectedPreset; }
            set
            {
                if (_selectedPreset != value)
                {
                    if (_selectedPreset != null)
                    {
                        _selectedPreset.IsSelected = false;
                    }
                    _selectedPreset = value;
                    OnPropertyChanged();
                    if (_selectedPreset != null)
                    {
                        _selectedPreset.IsSelected = true;
                    }
                    _selectedPreset?.ApplyPreset();
                }
            }
        }

        private FilterDateViewModel _dateFilter;
        public FilterDateViewModel DateFilter
        {
            get
            {
                return _dateFilter;
            }
            set
            {
                if (_dateFilter != value)
                {
                    _dateFilter = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Holds a blank FilterStatusViewModel until the constructor replaces it with the All
        /// entry.
        /// </summary>
        private FilterStatusViewModel _selectedStatus = new FilterStatusViewModel();
        public FilterStatusViewModel SelectedStatus
        {
            get
            {
                return _selectedStatus;
            }
            set
            {
                if (_selectedStatus != value)
                {
                    _selectedStatus = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Each entry pairs a display title with a fixed key (All, Alarm, Fault, Revision, Misc).
        /// TranslateStatus matches on the key, so only the title is ever rewritten; the Misc key
        /// takes the Others title.
        /// </summary>
        private ObservableCollection<FilterStatusViewModel> _status = new ObservableCollection<FilterStatusViewModel>();
        public ObservableCollection<FilterStatusViewModel> Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Source of every localized title used here; it is resolved once, in the constructor.
        /// </summary>
        private I18NStationViewModel I18NStationViewModel;

        /// <summary>
        /// Private, so Instance is the only way to get an object. It throws when
        /// I18NStationViewModel is not registered in SimpleIoc, and that exception reaches whoever
        /// first reads Instance.
        /// </summary>
        private ActivityLogFilterViewModel()
        {
            if(GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                this.I18NStationViewModel = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<I18NStationViewModel>();
            }
            else
            {
                throw new Exception("No Translation initialized");
            }
           

            var allStatus = new FilterStatusViewModel(I18NStationViewModel.All, "All");
            Status.Add(allStatus);
            Status.Add(new FilterStatusViewModel(I18NStationViewModel.Alarm, "Alarm"));
            Status.Add(new FilterStatusViewModel(I18NStationViewModel.Fault, "Fault"));
            Status.Add(new FilterStatusViewModel(I18NStationViewModel.Revision, "Revision"));
            Status.Add(new FilterStatusViewModel(I18NStationViewModel.Others, "Misc"));

            // DateFilter must exist before the presets are built, because each preset is created
            // with a reference to it.
            DateFilter = new FilterDateViewModel();

            SelectedStatus = allStatus;

            var today = GetFilterPreset(FilterPresetNames.Today);
            Presets.Add(today);
            Presets.Add(GetFilterPreset(FilterPresetNames.ThisWeek));
            Presets.Add(GetFilterPreset(FilterPresetNames.ThisMonth));
            Presets.Add(GetFilterPreset(FilterPresetNames.UserPreset));

            // Goes through the SelectedPreset setter, so the today preset is flagged and its
            // ApplyPreset runs during construction.
            SelectedPreset = today;

            RefreshView = true;
        }

        /// <summary>
        /// Titles are copied into the presets and statuses when those are built; this call copies
        /// the current I18NStationViewModel values into them again.
        /// </summary>
        public void Refresh()
        {
            TranslatePreset(FilterPresetNames.Today, this.I18NStationViewModel.Today);
            TranslatePreset(FilterPresetNames.ThisWeek, this.I18NStationViewModel.CurrentWeek);
            TranslatePreset(FilterPresetNames.ThisMonth, this.I18NStationViewModel.CurrentMonth);
            TranslatePreset(FilterPresetNames.UserPreset, this.I18NStationViewModel.Custom);

            TranslateStatus("All", this.I18NStationViewModel.All);
            TranslateStatus("Alarm", this.I18NStationViewModel.Alarm);
            TranslateStatus("Fault", this.I18NStationViewModel.Fault);
            TranslateStatus("Revision", this.I18NStationViewModel.Revision);
            TranslateStatus("Misc", this.I18NStationViewModel.Others);
        }

        private void TranslatePreset(FilterPresetNames filter, string title)
        {
            // The cast holds because GetFilterPreset returns a FilterPresetDateViewModel for every
            // Id added in the constructor.
            var preset = (FilterPresetDateViewModel)Presets.FirstOrDefault(p => p.Id == filter);
            preset.Preset.FilterName = title;
        }

        private void TranslateStatus(string status, string title)
        {
            var statusFilter = Status.FirstOrDefault(p => p.Status == status);
            statusFilter.Title = title;
        }

        /// <summary>
        /// Ranges are taken from the local clock at call time, and this is called only from the
        /// constructor, so the From and To given here are computed once.
        /// </summary>
        private FilterPresetDateViewModel GetFilterPreset(FilterPresetNames presetName)
        {
            var now = System.DateTime.Now;
            switch (presetName)
            {
                // The custom preset starts with today's full-day range and passes enabled true and
                // applyOnActivate false, the same flags as Today.
                case FilterPresetNames.UserPreset:
                    return GetFilterPresetDateViewModel(
                        presetName,
                        DateFilter,
                        this.I18NStationViewModel.Custom,
                        new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0),
                        new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999),
                        true, false);
                // Runs from the first of the month at 00:00 to the last day at 23:59:59.999.
                // DaysInMonth supplies that last day, e.g. 30 for a 30-day month and 28 or 29 for
                // February.
                case FilterPresetNames.ThisMonth:
                    return GetFilterPresetDateViewModel(
                        FilterPresetNames.ThisMonth,
                        DateFilter,
                        this.I18NStationViewModel.CurrentMonth,
                        new System.DateTime(now.Year, now.Month, 1, 0, 0, 0, 0),
                        new System.DateTime(now.Year, now.Month, System.DateTime.DaysInMonth(now.Year, now.Month), 23, 59, 59, 999),
                        false, true);
                // start comes from the StartOfWeek helper with Monday as the first day. The
                // implicit DateTime to DateTimeOffset conversion uses the local offset.
                case FilterPresetNames.ThisWeek:
                    DateTimeOffset start = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
                    // End is start plus 6 days, 23 hours, 59 minutes, 59 seconds and 999 ms, so a
                    // start of Monday 00:00:00 gives Sunday 23:59:59.999.
                    var end = start.AddDays(6).AddHours(23).AddMinutes(59).AddSeconds(59).AddMilliseconds(999);
                    return GetFilterPresetDateViewModel(FilterPresetNames.ThisWeek, DateFilter, this.I18NStationViewModel.CurrentWeek, start, end, false, true);
                case FilterPresetNames.Today:
                    return GetFilterPresetDateViewModel(
                        FilterPresetNames.Today,
                        DateFilter,
                        this.I18NStationViewModel.Today,
                        new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0),
                        new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999),
                        true, false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The nested initializer sets FilterName, From and To on the object the Preset property
        /// already returns instead of replacing it. DateTime arguments convert implicitly to
        /// DateTimeOffset with the local offset.
        /// </summary>
        private FilterPresetDateViewModel GetFilterPresetDateViewModel(FilterPresetNames id, FilterDateViewModel filter, string filterName, System.DateTimeOffset from, System.DateTimeOffset to, bool enabled, bool applyOnActivate)
        {
            return new FilterPresetDateViewModel(id, filter)
            {
                Preset = { FilterName = filterName, From = from, To = to },
                Enabled = enabled,
                ApplyOnActivate = applyOnActivate
            };
        }

        private static readonly object SyncRoot = new object();
        /// <summary>
        /// volatile, together with the double null check, lets reads after construction skip the
        /// lock and still see a fully built instance. If the constructor throws, _instance stays
        /// null and the next read tries again.
        /// </summary>
        private static volatile ActivityLogFilterViewModel _instance = null;
        public static ActivityLogFilterViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new ActivityLogFilterViewModel();
                        }
                    }
                }
                return _instance;
            }
        }
    }
}

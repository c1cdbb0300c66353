/*
 * Loads the activity log of one station page by page and presents it both as day groups in Logs
 * and as a flat list. ApplyFilter empties everything and requests the first page,
 * LoadMorePostCommand requests the next one, and each successful page advances Skip by Top. Each
 * page is grouped by its day key and merged into existing groups with the same key. The date range
 * and status come from the shared ActivityLogFilterViewModel instance, so every instance of this
 * class uses the same filter choices.
 */
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZenteTro.I18n;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class ActivityLogsViewModel : ViewModelBase, IGroupingViewModel
    {

        /// <summary>
        /// Every loaded entry across all pages, in load order. GetUngroupedDataSource returns this
        /// list object itself.
        /// </summary>
        private List<ActivityLogViewModel> _allLogs = new List<ActivityLogViewModel>();
        private ObservableCollection<ActivityLogGroup> _logs = new ObservableCollection<ActivityLogGroup>();
        public ObservableCollection<ActivityLogGroup> Logs => _logs;
        
        public ICommand LoadMorePostCommand { private set; get; }

        private StationViewModel _station;
        public StationViewModel Station {
            get
            {
                return _station;
            }
            set
            {
                if (_station != value)
                {
                    _station = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _messageType;
        public string MessageType
        {
            get
            {
                return _messageType;
            }
            set
            {
                if (_messageType != value)
                {
                    _messageType = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _skip;
        public int Skip
        {
            get
            {
                return _skip;
            }
            set
            {
                if (_skip != value)
                {
                    _skip = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _top;
        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// _init records that a load has started since the last reset, so only the first request
        /// shows the busy overlay. _firstResponse is false while a request is in flight.
        /// </summary>
        private bool _init;
        private bool _firstResponse;

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if (_isRefreshing !=value)
                {
                    _isRefreshing = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<string> MessageTypes;

        private string _nextApiUrl;
        public string NextApiUrl
        {
            get
            {
                return _nextApiUrl;
            }
            set
            {
                if (_nextApiUrl != value)
                {
                    _nextApiUrl = value;
                    OnPropertyChanged();
                }
            }
        }

        private ActivityLogFilterViewModel _filter;
        public ActivityLogFilterViewModel Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                if (_filter != value)
                {
                    _filter = value;
                    OnPropertyChanged();
                }
            }
        }

        public ActivityLogsViewModel(StationViewModel station)
        {
            this.Station = station;

            
            // Instance throws if no I18NStationViewModel is registered, so one must be registered
            // before this constructor runs. Refresh rewrites the filter titles from the current
            // translations.
            Filter = ActivityLogFilterViewModel.Instance;
            Filter.Refresh();
            LoadMorePostCommand = new Command(ExecuteLoadMorePostsCommand, CanExecuteLoadMorePostsCommand);
        }

        private void ExecuteLoadMorePostsCommand(object obj)
        {
            GetActivityLog();
        }

        private bool CanExecuteLoadMorePostsCommand(object arg)
        {
            // Loading more is blocked until the page requested last has returned, so the list's
            // load-more trigger cannot start a request before ApplyFilter or the last load has
            // finished.
            return  _firstResponse && !IsBusy;
        }

        /// <summary>
        /// Something must call this to load anything: the constructor starts no request, and
        /// CanExecuteLoadMorePostsCommand stays false until a first request has ended.
        /// </summary>
        public void ApplyFilter()
        {
            ResetLogs();
            GetActivityLog();
        }

        private void ResetLogs()
        {
            _allLogs.Clear();
            Logs.Clear();

            // Sets a page size of 100 from offset 0. Clearing _firstResponse blocks load-more
            // until the fresh first page has returned.
            Top = 100;
            Skip = 0;
            NextApiUrl = null;
            _init = false;
            _firstResponse = false;
        }

        /// <summary>
        /// async void, so failures are shown in a dialog here. On failure Skip is not advanced, so
        /// the next load requests the same page again.
        /// </summary>
        private async void GetActivityLog()
        {
            try
            {
                //Use busy only for Inital Load, not for LoadMore, but first we have to reset the Log list
                if (!_init) IsBusy = true;
                IsBusyText = AppResources.IsBusyText;
                _init = true;
                // Until this page has returned, the list's load-more trigger starts no second
                // request for the same Skip.
                _firstResponse = false;

                // Reads the filter's current range and status on every call, page by page.
                var result = await App.Api.GetActivityLogAsync(Station.StationId, Filter.DateFilter.From, Filter.DateFilter.To, Skip, Top, Filter.SelectedStatus.Status);
                if (!result.Success)
                {
                    throw new Exception(result.Message);
                }

                // E.g. Skip 0 and Top 100 give Skip 100 after the first page and 200 after the
                // second.
                Skip += Top;
                NextApiUrl = result.NextPageLink;

                //Load new received items into list
                var page = new List<ActivityLogViewModel>();
                foreach (var ele in result.Items)
                {
                    page.Add(new ActivityLogViewModel(ele));
                }
                _allLogs.AddRange(page);

                // Within a page, days are visited newest first. A day already present in Logs gets
                // the new items appended; otherwise a new group is added at the end of Logs.
                foreach(var dayGroup in page.GroupBy(p => p.SortOrderDate).OrderByDescending(p => p.Key))
                {
                    var preGroup = Logs.FirstOrDefault(p => p.Key == dayGroup.Key);
                    if (preGroup == null)
                    {
                        preGroup = new ActivityLogGroup(dayGroup.Key);
                        Logs.Add(preGroup);
                    }

                    foreach (var item in dayGroup)
                    {
                        // The group key came from these items' SortOrderDate, so the check in
                        // ActivityLogGroup.Add passes.
                        preGroup.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // Runs on success and on failure, so the refresh and busy flags are cleared and
                // load-more is allowed again either way.
                IsRefreshing = false;
                IsBusy = false;
                _firstResponse = true;
            }
        }

        public IList GetUngroupedDataSource()
        {
            return _allLogs;
        }
    }
}

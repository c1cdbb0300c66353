/*
 * Loads the station list page by page from the cloud API, filtered by a debounced search text and
 * optionally by one station id. Results become bindable StationViewModels, with their ids kept
 * alongside in App.StationIds. ExecuteLoadStations builds the query with BuildRequestFilter and
 * retries failed calls until one succeeds or CancelConnectionCommand cancels it. It raises
 * StationsLoaded after appending a page. The _isLoading flag and a semaphore keep loads from
 * overlapping, and NavigateToStation opens an online station's page after two short timer delays.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DebounceThrottle;
using ZenteTro.I18n;
using ZenteTro.Views.Phone;
using MvvmHelpers.Commands;
using PelveNix.Mobile.Core;
using PelveNix.Mobile.Core.ViewModel;
using Command = MvvmHelpers.Commands.Command;
using StationViewModel = ZenteTro.ViewModels.StationViewModel;

namespace ZenteTro.ViewModels
{
    public class StationListViewModel : PelveNix.Mobile.Core.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Page size for $top and the step added to _skipped after each page; ExecuteLoadStations
        /// also uses it as the attempt count after which retry waits grow.
        /// </summary>
        private const int TAKE = 20;
        /// <summary>
        /// Milliseconds of quiet input before a search triggers a refresh; also the base retry
        /// delay, with ten times this value used after many failed attempts.
        /// </summary>
        private const int SEARCH_DEBOUNCE = 1000;

        private CancellationTokenSource _loadingCancellationTokenSource;
        private readonly DebounceDispatcher _searchDebouncer;
        /// <summary>
        /// Number of stations already requested. It is reset to 0 on a refresh or station-id load
        /// and raised by TAKE after each successful page, full or not.
        /// </summary>
        private int _skipped;

        public ObservableCollection<StationViewModel> Stations { get; } = new ObservableCollection<StationViewModel>();

        private bool _isLoading;
        private readonly SemaphoreSlim _loadingSemaphore;
        /// <summary>
        /// Null until a page has loaded; once set, loads stop when Stations holds at least this
        /// many entries.
        /// </summary>
        private int? _totalStations;

        public int? TotalStations
        {
            get => _totalStations;
            set => Set(ref _totalStations, value);
        }

        private string _stationFilter;

        public string StationFilter
        {
            get => _stationFilter;
            set
            {
                // Only a changed filter restarts the one-second debounce. When it elapses
                // IsRefreshing becomes true, and the next ExecuteLoadStations call starts again
                // from the first page with the new filter.
                if (Set(ref _stationFilter, value))
                {
                    _searchDebouncer.Debounce(() => { IsRefreshing = true; });
                }
            }
        }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                Set(ref _isRefreshing, value);
            }
        }

        /// <summary>
        /// While true, ExecuteLoadStations returns at once; NavigateToStation sets it back to false
        /// after pushing the station page.
        /// </summary>
        public bool IsNavigating { get; set; }

        public ICommand LoadStationsCommand { get; }
        
        public ICommand CancelConnectionCommand { get; }
        
        private bool _allowCancel;
        public bool AllowCancel
        {
            get => _allowCancel;
            set
            {
                Set(ref _allowCancel, value);
            }
        }

        public event EventHandler StationsLoaded;

        public StationListViewModel()
        {
            CancelConnectionCommand = new Command(ExecuteCancelLoading);
            
            LoadStationsCommand = new AsyncCommand<object>(ExecuteLoadStations);
            
            _searchDebouncer = new DebounceDispatcher(SEARCH_DEBOUNCE);
            
            _loadingSemaphore = new SemaphoreSlim(1);
        }

        private void ExecuteCancelLoading()
        {
            // Clearing the auto-start id stops a pending automatic open of a station. Cancelling
            // the token ends the retry loop at its next check or wakes it from its delay. With no
            // load running the token source is null and only the id is cleared.
            App.AutoStartStationId = null;
            
            _loadingCancellationTokenSource?.Cancel();
        }

        private string BuildRequestFilter(string stationId)
        {
            var filter = new System.Text.StringBuilder();

            // Base clause limiting results to the two type codes; search and station-id clauses
            // are ANDed after it. Single quotes are doubled for OData literals, so O'Neil becomes
            // O''Neil.
            filter.Append("(TypeCode eq 'BRAND' or TypeCode eq 'DEMO')");

            if (!string.IsNullOrEmpty(StationFilter))
            {
                var escapedFilter = StationFilter.Replace("'", "''");
                filter.Append(
                    $" and (contains(name, '{escapedFilter}') or contains(stationNumber, '{escapedFilter}') )");
            }

            if (stationId != null && !string.IsNullOrEmpty(stationId))
            {
                filter.Append(
                    $" and StationId eq '{stationId.Replace("'", "''")}'");
            }

            // Paging options follow the filter text, joined by '&'; the third page, for example,
            // ends with '&$top=20&$skip=40'.
            filter.Append($"&$top={TAKE}&$skip={_skipped}");

            return filter.ToString();
        }

        private async Task ExecuteLoadStations(object par)
        {
            // The flag rejects a second call while one is running; the semaphore also serialises
            // any call that gets past it.
            if (_isLoading || IsNavigating)
            {
                return;
            }

            _isLoading = true;

            try
            {
                await _loadingSemaphore.WaitAsync();

                string stationId = par as string;

                // A refresh or an explicit station id discards everything loaded so far and
                // restarts paging at zero.
                if (IsRefreshing || stationId != null)
                {
                    TotalStations = null;
                    Stations.Clear();
                    App.StationIds.Clear();
                    _skipped = 0;
                }

                // Check have all stations loaded
                if (TotalStations != null && Stations.Count >= TotalStations)
                    return;
                
                // The early return above still passes through finally, which releases the
                // semaphore and clears the busy flags.
                IsBusyText = string.Format(AppResources.StationListLoadingText, 1);

                /*
                 *  SHOW LoadingMask IF:
                 *  - If new stations are selected, e.g. Refresh or Start progress
                 *  OR
                 *  - User selected a Station (StationId) from ControlPanel
                 *  - DONT SHOW PROGRESS ON INFINITE SCROLL
                 */
                if (IsRefreshing || stationId != null)
                {
                    IsBusy = true;
                }

                var filter = BuildRequestFilter(stationId);

                // Seeded with a failure status code so the retry loop below starts from a result
                // that is not yet successful.
                var result = new PelveNix.Mobile.Cloud.Api.Contracts.Base.GetODataResultContract<System.Collections.Generic.IEnumerable<PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud.StationServiceModel>>
                {
                    StatusCode = System.Net.HttpStatusCode.UnavailableForLegalReasons
                };

                _loadingCancellationTokenSource = new CancellationTokenSource();

                var connectionTryCount = 0;
                AllowCancel = true;

                string message = string.Empty;

                // Retries without a limit until a call succeeds or the token is cancelled. If the
                // API call throws, result keeps its previous value and only message changes, so
                // the loop tries again.
                while (result == null || !result.Success)
                {
                    if (_loadingCancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    
                    IsBusyText = string.Format(AppResources.StationListLoadingText, connectionTryCount + 1);

                    try
                    {
                        result = await App.Api.GetStationsOdataWithFilter(filter);
                        message = result.Message;
                    }
                    catch (Exception e)
                    {
                        message = e.Message;
                    }

                    if (!result.Success)
                    {
                        try
                        {
                            // Attempts 1 to 21 wait one second. From the 22nd attempt, when
                            // connectionTryCount exceeds 20, each wait is ten seconds. A cancelled
                            // delay throws, which is swallowed so the loop exits at its next
                            // cancellation check.
                            if (connectionTryCount > TAKE)
                            {
                                await Task.Delay(SEARCH_DEBOUNCE * 10, _loadingCancellationTokenSource.Token);
                            }
                            else
                            {
                                await Task.Delay(SEARCH_DEBOUNCE, _loadingCancellationTokenSource.Token);
                            }
                        }
                        catch
                        {
                        }
                    }

                    connectionTryCount++;
                }

                // A cancelled load ends quietly, with no error dialog and the list unchanged.
                if (_loadingCancellationTokenSource?.IsCancellationRequested == true)
                {
                    return;
                }
                
                if (!result.Success)
                {
                    ShowErrorDialog(message, PelveNix.Mobile.I18n.AppResources.Error);
                    return;
                }

                AllowCancel = false;
                _loadingCancellationTokenSource?.Dispose();
                _loadingCancellationTokenSource = null;

                // A single-station load counts as complete after one page, so later calls return
                // early until a refresh.
                TotalStations = stationId != null ? 1 : result.Count;
                _skipped += TAKE;

                foreach (var station in result.Items)
                {
                    Stations.Add(new StationViewModel(station));
                    App.StationIds.Add(station.StationId);
                }

                StationsLoaded?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                ShowErrorDialog(e.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the next load can
                // start.
                AllowCancel = false;
                _loadingSemaphore.Release();
                _isLoading = false;
                IsRefreshing = false;
                IsBusy = false;
            }
        }


        public void NavigateToStation(StationViewModel stationViewModel)
        {
            if (!stationViewModel.IsOnline)
                return;

            // Device.StartTimer callbacks that return false run once, so these are two one-shot
            // delays. After 100 ms the busy mask and auto-start id are set, and 500 ms later the
            // station page is pushed.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                App.AutoStartStationId = stationViewModel.StationId;
                
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    App.Navigation.PushAsync(new StationViewPage(stationViewModel));
                    
                    IsNavigating = false;

                    return false;
                });

                return false;
            });
        }
    }
}

/*
 * Phone page that lists stations and sits inside a side drawer whose main and secondary panels are
 * toggled from the toolbar. Each time the page appears it subscribes to messenger messages and the
 * view model's StationsLoaded event, then starts loading. When loading finishes, it may open a
 * station without user input. The shared App.AutoStartStationId is passed to the loader and
 * cleared once it has been used. Disappearing undoes every subscription so that handlers do not
 * pile up over repeated visits.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenteTro.Models;
using ZenteTro.Services;
using ZenteTro.I18n;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.ViewModels;
using Device = Xamarin.Forms.Device;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationListPage : ContentPage
    {
        public bool LeftOpen;

        public StationListPage(LoginViewModel viewModel)
        {
            this.Appearing += OnAppearing;
            this.Disappearing += OnDisappearing;

            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            Title = AppResources.StationListView_Title;
            ToolbarItems.Add(App.NotificationIcon.CreateToolbarItem());
            // Settings closes the main drawer before toggling the secondary one, and Menu does the
            // reverse, so at most one panel is open after either tap.
            ToolbarItems.Add(new ToolbarItem("Settings", "settings.png", () =>
            {
                this._drawer.IsOpen = false;
                this._drawer.SecondaryDrawerSettings.IsOpen = !this._drawer.SecondaryDrawerSettings.IsOpen;
            }, ToolbarItemOrder.Primary, 2));

            ToolbarItems.Add(new ToolbarItem("Menu", "menu.png", () =>
            {
                this._drawer.IsOpen = !this._drawer.IsOpen;
                this._drawer.SecondaryDrawerSettings.IsOpen = false;
            }, ToolbarItemOrder.Primary, 0));
        }
        
        private void OnAppearing(object sender, EventArgs eventArgs)
        {
            // Subscriptions made here are removed in OnDisappearing, which keeps one registration
            // per visible period.
            ViewModel.IsBusyText = AppResources.LoadingStations;
            ViewModel.IsBusy = false;
            App.LocalizationService.Reset();

            App.Messenger.Register<NotificationNavigationRequestMessage>(this, OnNotificationNavigationRequestMessageReceived);
            App.Messenger.Register<CloseSideDrawerMessage>(this, HandleCloseSideDrawer);

            if (Device.OS == TargetPlatform.Android)
            {
                this.SearchBar.TextColor = (Color)Application.Current.Resources["LanlalorColorWhiteText"];
            }

            ViewModel.StationsLoaded += HandleStationsFinishedLoading;

            // A pending auto-start id goes to the load command without the refresh indicator;
            // otherwise a full refresh runs with it shown.
            if (!String.IsNullOrEmpty(App.AutoStartStationId))
            {
                ViewModel.LoadStationsCommand.Execute(App.AutoStartStationId);
            }
            else
            {
                ViewModel.IsRefreshing = true;
                ViewModel.LoadStationsCommand.Execute(null);
            }
        }

        private void OnDisappearing(object sender, EventArgs eventArgs)
        {
            ViewModel.StationsLoaded -= HandleStationsFinishedLoading;
            App.Messenger.Unregister<NotificationNavigationRequestMessage>(this, OnNotificationNavigationRequestMessageReceived);
            App.Messenger.Unregister<CloseSideDrawerMessage>(this, HandleCloseSideDrawer);
        }

        private void HandleStationsFinishedLoading(object sender, EventArgs args)
        {
            // IsNavigating blocks reentrant navigation, and the finally block resets it even when
            // an early return is taken.
            if (ViewModel.IsNavigating)
                return;

            ViewModel.IsNavigating = true;

            try
            {
                // An active search filter suppresses automatic navigation because the list then
                // holds only a subset.
                if (!String.IsNullOrEmpty(ViewModel.StationFilter))
                    return;

                if (!String.IsNullOrEmpty(App.AutoStartStationId))
                {
                    var station = ViewModel.Stations.FirstOrDefault(p => p.StationId == App.AutoStartStationId);
                    // The id is cleared whether or not the station exists, so the alert or the
                    // navigation happens only once.
                    App.AutoStartStationId = null;
                    if (station != null)
                    {
                        ViewModel.NavigateToStation(station);
                    }
                    else
                    {
                        DisplayAlert(AppResources.Error, AppResources.PushStationNotAvailable, AppResources.Ok);
                    }

                    return;
                }

                // With exactly one station the page opens it directly, while zero or several
                // stations leave the user on the list.
                if (ViewModel.Stations.Count == 1)
                {
                    ViewModel.NavigateToStation(ViewModel.Stations.First());
                }
            }
            finally
            {
                ViewModel.IsNavigating = false;
            }
        }

        private void HandleCloseSideDrawer(CloseSideDrawerMessage msg)
        {
            // The drawer change is always run on the main thread, whichever thread delivered the
            // message.
            Device.BeginInvokeOnMainThread(() =>
            {
                this._drawer.IsOpen = false;
                this._drawer.SecondaryDrawerSettings.IsOpen = false;
            });
        }

        private void OnNotificationNavigationRequestMessageReceived(NotificationNavigationRequestMessage obj)
        {
            // An unknown station id is ignored silently, unlike the load path, but the pending id
            // is still cleared.
            var station = ViewModel.Stations.FirstOrDefault(p => p.StationId == obj.StationId);
            App.AutoStartStationId = null;
            if (station != null)
            {
                ViewModel.NavigateToStation(station);
            }
        }

        void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var station = e.CurrentSelection?.FirstOrDefault() as StationViewModel;
            // Offline stations can be selected but do not navigate.
            if (station != null && station.IsOnline)
            {
                ViewModel.NavigateToStation(station);
            }

            // Clearing the selection lets the same station be tapped again, and the resulting
            // empty-selection event fails the null check.
            if (sender is CollectionView cv)
                cv.SelectedItem = null;
        }
    }
}

/*
 * Hosts the screen for one connected station. The constructor builds a control-panel view model
 * from the given station and starts initialization once on a timer. Initialization builds the
 * toolbar and menus, registers messenger handlers, connects, then may open a pending PDF and
 * requests one GPS fix. The GPS fix and the two location handlers form a chain: a position is
 * tested against the station's geo polygon and sent on as a state that sets the location toolbar
 * icon. A disconnect event unregisters every handler and navigates back to the station list or to
 * login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenteTro.Helpers;
using ZenteTro.Models;
using ZenteTro.Services;
using ZenteTro.Views.Phone.Pages;
using ZenteTro.Views.Phone.Parts;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator.Abstractions;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using ZenteTro.ViewModels;
using ZenteTro.I18n;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationViewPage : ContentPage
    {
        private bool _toolbarInitialized;
        private ToolbarItem _userLocationToolbarItem;
        /// <summary>
        /// Portrait and landscape pages are built lazily, once each, and only their Content is
        /// borrowed into _mainContent.
        /// </summary>
        private StationViewVerticalPage _portrait;
        private StationViewHorizontalPage _landscape;

        /// <summary>
        /// The getter casts BindingContext, so it reads back the view model set in the constructor.
        /// </summary>
        public StationControlPanelViewModel ViewModel { 
            get => (StationControlPanelViewModel) BindingContext;
            set => BindingContext = value;
        }

        public StationViewPage(StationViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = new StationControlPanelViewModel(viewModel)
            {
                IsBusy = true,
                IsBusyText = AppResources.IsBusyText,
                ConnectionCancelCommandText = AppResources.CancelLoadingText,
            };

            ViewModel.OnDisconnectFromStation += HandleDisconnectFromStation;
            LayoutChanged += OnLayoutChanged;

            Title = ViewModel.Station.Name;
            NavigationPage.SetHasBackButton(this, false);
            // The title starts as a single space and is replaced whenever the localized Back text
            // changes.
            ViewModel.I18NStationViewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(ViewModel.I18NStationViewModel.Back))
                {
                    NavigationPage.SetBackButtonTitle(this, ViewModel.I18NStationViewModel.Back);
                }
            };
            NavigationPage.SetBackButtonTitle(this, " ");

            // The callback returns false, so the timer fires once. InitializePage then runs on a
            // worker thread and marshals its UI work to the main thread itself.
            Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
            {
                Task.Run(InitializePage);
                return false;
            });
        }



        private async Task InitializePage()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                InitToolbar();
                _sideMenu.Init(ViewModel);
                _stationMenu.Init(ViewModel);

                // The handlers must be registered before GetGpsLocation runs, or its
                // PositionChangedMessage would reach no one and the location icon would not
                // update.
                App.Messenger.Register<PositionChangedMessage>(this, OnPositionChangedMessage);
                App.Messenger.Register<UserStationLocationChangedMessage>(this, OnUserStationLocationChangedMessage);
                App.Messenger.Register<NotificationNavigationRequestMessage>(this, OnNotificationNavigationRequestMessageReceived);
                App.Messenger.Register<CloseSideDrawerMessage>(this, HandleCloseSideDrawer);
            });

            // The PDF check and the GPS request wait until the connection attempt has finished.
            await ViewModel.ConnectToStationAsync();

            await Device.InvokeOnMainThreadAsync(AttemptPdfNavigation);
            await GetGpsLocation();
        }

        
        /// <summary>
        /// A pending PDF is consumed only when it belongs to this station. A PDF for another
        /// station stays in App.PdfData for later.
        /// </summary>
        private async Task AttemptPdfNavigation()
        {
            if (string.IsNullOrEmpty(App.PdfData))
            {
                return;
            }

            var data = PdfData.FromString(App.PdfData, false);
            if (data != null && ViewModel.Station.StationId == data.StationId)
            {
                App.PdfData = null;
                await Navigation.PushAsync(new PdfViewerPage(data));
            }
        }

        /// <summary>
        /// Any failure is swallowed, so no position message is sent and the location icon keeps its
        /// blank marker.
        /// </summary>
        private async Task GetGpsLocation()
        {
            try
            {
                var position = await App.Geolocator.GetPositionAsync();
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    App.Messenger.Send(new PositionChangedMessage{Position = position});
                });
            }
            catch (Exception)
            {
                //ignored 
            }
        }

        private void InitToolbar()
        {
            // Clearing first keeps repeated calls from adding duplicate items.
            ToolbarItems.Clear();    
            _toolbarInitialized = true;
            
            ToolbarItems.Add(App.NotificationIcon.CreateToolbarItem());
            ToolbarItems.Add(new ToolbarItem("Settings", "settings.png", () =>
            {
                // Each drawer button closes the other drawer, so at most one drawer is open after
                // a tap.
                _drawer.IsOpen = false;
                _drawer.SecondaryDrawerSettings.IsOpen = !_drawer.SecondaryDrawerSettings.IsOpen;
            }, ToolbarItemOrder.Primary, 2));
            
            
            ToolbarItems.Add(new ToolbarItem("Menu", "menu.png", () =>
            {
                _drawer.IsOpen = !_drawer.IsOpen;
                _drawer.SecondaryDrawerSettings.IsOpen = false;
            }, ToolbarItemOrder.Primary, 0));
            ToolbarItems.Add(CreateUserLocationToolbarItem());
        }

        private ToolbarItem CreateUserLocationToolbarItem()
        {
            // One shared instance is kept so that later location messages change the icon of the
            // item actually shown in the toolbar.
            _userLocationToolbarItem ??= new ToolbarItem("Geolocation", "blank_marker.png", () =>
            {
                // do nothing...
            }, ToolbarItemOrder.Default, 0);
            
            return _userLocationToolbarItem;
        }

        /// <summary>
        /// This is async void, so exceptions are caught here rather than left to escape. A
        /// notification for the current station only clears the pending auto-start id.
        /// </summary>
        private async void OnNotificationNavigationRequestMessageReceived(NotificationNavigationRequestMessage obj)
        {
            try
            {
                if (obj.StationId != ViewModel.Station.StationId)
                {
                    // It leaves through the disconnect, which clears the pending station; set again
                    // after it, the list opens the notification's station.
                    ViewModel.OnDisconnectFromStation += (sender, target) => App.AutoStartStationId = obj.StationId;
                    ViewModel.BackToStationListCommand.Execute(null);
                }
                else
                {
                    // Clearing the id keeps the station list from reopening this station later.
                    App.AutoStartStationId = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnUserStationLocationChangedMessage(UserStationLocationChangedMessage obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
               try
               {
                   if (_userLocationToolbarItem is null)
                   {
                       CreateUserLocationToolbarItem();
                   }
                   // The handler is removed first so it is never attached twice. In the Disabled
                   // case it stays removed, and tapping runs only the item's empty action.
                   _userLocationToolbarItem.Clicked -= UserLocationToolbarItemOnClicked;
                   switch (obj.In)
                   {
                       case GeoLocationState.Disabled:
                           _userLocationToolbarItem.IconImageSource = "blank_marker.png";
                           break;

                       case GeoLocationState.On:
                           _userLocationToolbarItem.IconImageSource = "white_map_marker.png";
                           _userLocationToolbarItem.Clicked += UserLocationToolbarItemOnClicked;
                           break;

                       case GeoLocationState.Off:
                           _userLocationToolbarItem.IconImageSource = "white_map_marker_off.png";
                           _userLocationToolbarItem.Clicked += UserLocationToolbarItemOnClicked;
                           break;
                   }
               }
               catch (Exception)
               {
                   //ignore
               }
            });
        }

        /// <summary>
        /// The state defaults to Off when the geo check is enabled and to Disabled otherwise. When
        /// geo points exist, the polygon test decides On or Off whatever the GeoCheckEnabled flag
        /// holds.
        /// </summary>
        private void OnPositionChangedMessage(PositionChangedMessage obj)
        {
            GeoLocationState stationState = ViewModel.Station.Model.GeoCheckEnabled == true
                ? GeoLocationState.Off
                : GeoLocationState.Disabled;

            if (ViewModel.Station.Model.GeoPoints?.Any() == true)
            {
                // Loc takes latitude first, then longitude.
                var coordinates = ViewModel.Station.Model.GeoPoints
                    .Select(coord => new Loc(Convert.ToDouble(coord.Latitude), Convert.ToDouble(coord.Longitude)))
                    .ToList();
                var userLocation = new Loc(obj.Position.Latitude, obj.Position.Longitude);

                stationState = IsPointInPolygon(coordinates, userLocation) ? GeoLocationState.On : GeoLocationState.Off;
            }

            // The result goes back through the messenger to OnUserStationLocationChangedMessage,
            // which updates the icon on the main thread.
            App.Messenger.Send(new UserStationLocationChangedMessage(ViewModel.Station, stationState));
        }

        private void HandleCloseSideDrawer(CloseSideDrawerMessage msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _drawer.IsOpen = false;
                _drawer.SecondaryDrawerSettings.IsOpen = false;
            });
        }

        private async void UserLocationToolbarItemOnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LocationPage(ViewModel.Station));
        }

        /// <summary>
        /// Tablets choose by orientation; phones always use the portrait layout. For example, a
        /// tablet at 800 by 1280 gets portrait. A square size fails Height &gt; Width and gets
        /// landscape.
        /// </summary>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (Height > Width)
                {
                    _portrait ??= new StationViewVerticalPage
                    {
                        BindingContext = BindingContext
                    };

                    _mainContent.Content = _portrait.Content;
                }
                else
                {
                    _landscape ??= new StationViewHorizontalPage
                    {
                        BindingContext = BindingContext
                    };

                    _mainContent.Content = _landscape.Content;
                }
            }
            else
            {
                _portrait ??= new StationViewVerticalPage
                {
                    BindingContext = BindingContext
                };

                _mainContent.Content = _portrait.Content;
            }
        }

        /// <summary>
        /// The handler unsubscribes itself, so a second disconnect event does not run this cleanup
        /// again. Handlers added later to the same event, such as the one set for notifications,
        /// still run after it.
        /// </summary>
        private void HandleDisconnectFromStation(object sender, ENavigationTarget navigationTarget)
        {
            App.AutoStartStationId = null;
            App.LocalizationService.Reset();
            App.Messenger.Unregister<PositionChangedMessage>(this);
            App.Messenger.Unregister<UserStationLocationChangedMessage>(this);
            App.Messenger.Unregister<NotificationNavigationRequestMessage>(this);
            App.Messenger.Unregister<CloseSideDrawerMessage>(this);
            ViewModel.OnDisconnectFromStation -= HandleDisconnectFromStation;
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Navigation targets other than StationList and Login leave the page where it is.
                switch (navigationTarget)
                {
                    case ENavigationTarget.StationList:
                        await Navigation.PopAsync();
                        break;
                    case ENavigationTarget.Login:
                        await App.Navigation.PopToPageAsync(typeof(LoginPage));
                        break;
                }
            });
        }

        /// <summary>
        /// Returning true consumes the hardware back press. Leaving goes through the command, whose
        /// disconnect event pops the page after cleanup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.BackToStationListCommand.Execute(null);
            return true;
        }

        /// <summary>
        /// Latitude is used as the vertical axis and longitude as the horizontal one in the polygon
        /// test.
        /// </summary>
        public class Loc
        {
            public double Longitude { get; set; }
            public double Latitude { get; set; }

            public Loc(double latitude, double longitude)
            {
                Latitude = latitude;
                Longitude = longitude;
            }
        }


        /// <summary>
        /// Casts a ray from the point toward increasing longitude and flips the result on each edge
        /// it crosses; an odd count means inside. The half-open latitude test skips edges of equal
        /// latitude, so the division never gets a zero divisor, and shared vertices are not counted
        /// twice. An empty or one-point list returns false. Example: the square
        /// (0,0),(0,10),(10,10),(10,0) with point (5,5) is crossed only by the edge from (0,10) to
        /// (10,10), whose longitude at latitude 5 is 10, and 5 &lt; 10, so the result is true.
        /// </summary>
        private bool IsPointInPolygon(List<Loc> poly, Loc point)
        {
            int i, j; bool c = false;
            // j starts at the last vertex, so the first edge closes the polygon from the last
            // point back to the first.
            for (i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                if ((((poly[i].Latitude <= point.Latitude) && (point.Latitude < poly[j].Latitude))
                            || ((poly[j].Latitude <= point.Latitude) && (point.Latitude < poly[i].Latitude)))
                            && (point.Longitude < (poly[j].Longitude - poly[i].Longitude) * (point.Latitude - poly[i].Latitude) / (poly[j].Latitude - poly[i].Latitude) + poly[i].Longitude))
                {
                    c = !c;
                }
            }
            return c;
        }
    }
}

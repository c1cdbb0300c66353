/*
 * Bootstraps the Xamarin.Forms application and exposes shared services through static properties
 * that the rest of the app reads from App. The constructor creates the messenger, socket client,
 * geolocator, database-backed API client and IoC-resolved services, then shows a deprecation page
 * inside a NavigationPage. OnStart writes font sizes and button metrics into the application
 * resource dictionary, picked by idiom, platform and display size. OnSleep and OnResume switch the
 * foreground flag and stop or restart location listening, whose positions reach subscribers as
 * messages. Static helpers compute display density and a cached button size, map language ids to
 * culture codes, and encrypt or decrypt strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Views;
using ZenteTro.Models;
using ZenteTro.Services.SocketConnection;
using ZenteTro.Storage;
using ZenteTro.Storage.Models;
using ZenteTro.Views.Phone;
using Microsoft.AppCenter.Crashes;
using PCLCrypto;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using PelveNix.Mobile.Cloud.Api;
using PelveNix.Mobile.Core.Ui.Services;
using PelveNix.Mobile.Services.Common;
using PelveNix.Mobile.Services.I18n;
using PelveNix.Mobile.Services.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using XLabs;
using XLabs.Enums;
using XLabs.Platform.Device;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.Page;
using ZenteTro.Services;
using ZenteTro.ViewModels;


namespace ZenteTro
{
    public partial class App : Application
    {
        public const string PROJECT_ID = "YOUR_PROJECT_ID";
        /// <summary>
        /// Backing field for AutoStartStationId; the constructor fills it from its stationId
        /// argument.
        /// </summary>
        private static string _autostartStationId;
        public static string AutoStartStationId
        {
            get
            {
                return _autostartStationId;
            }
            set
            {
                _autostartStationId = value;
            }
        }

        /// <summary>
        /// Set to Running by OnStart and OnResume and to Sleep by OnSleep.
        /// </summary>
        public static AppStateEnum AppState { get; set; }

        public static PharaoCloudApiClient Api { get; set; }

        public static ImageSource OnlineImageSource { get; set; }

        public static ImageSource OfflineImageSource { get; set; }

        public static NotificationIconService NotificationIcon { get; set; }

        public static ISocketClientConnection WsClient { get; set; }

        /// <summary>
        /// The MVVM Light default messenger; GeolocatorOnPositionChanged publishes
        /// PositionChangedMessage instances through it.
        /// </summary>
        public static IMessenger Messenger { get; private set; }

        public static Lanlalor20Database Database { get; private set; }

        /// <summary>
        /// Stays null unless the platform registered an implementation in SimpleIoc before App was
        /// constructed, so callers must check for null.
        /// </summary>
        public static IPushNotificationService PushNotificationService { get; private set; }

        /// <summary>
        /// Created empty by the constructor; this file does not add to it.
        /// </summary>
        public static List<string> StationIds { get; private set; }

        public static int StationCounter { get; set; }

        public static NotificationsViewModel NotificationsViewModel { get; set; }

        public static string PdfData { get; set; }

        public static double DeviceDensity { get; set; }

        /// <summary>
        /// Null when no ILocalizationService was registered before construction.
        /// </summary>
        public static ILocalizationService LocalizationService { get; private set; }

        public static IGeolocator Geolocator { get; private set; }

        /// <summary>
        /// Null when no IAudioService was registered before construction.
        /// </summary>
        public static IAudioService AudioService { get; private set; }

        /// <summary>
        /// Mandatory: the constructor throws if it is not registered, and GetButtonSize relies on
        /// it being set.
        /// </summary>
        public static IOperatingSystemService OperatingSystemService { get; private set; }

        public static INavigation Navigation { get; private set; }

        /// <summary>
        /// Cache for GetButtonSize: null until the first call, after which the stored value is
        /// returned and never recomputed.
        /// </summary>
        private static int? _buttonSize;

        /// <summary>
        /// Requires IOperatingSystemService to be registered in SimpleIoc beforehand, otherwise
        /// construction fails with an exception after most statics are already assigned.
        /// </summary>
        public App(string stationId)
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");



            // Loads the XAML resources; the bar colours read below come from this dictionary, so
            // this call must precede them.
            InitializeComponent();

            AutoStartStationId = stationId;

            // Messenger is assigned first because the socket client on the next line receives it.
            Messenger = GalaSoft.MvvmLight.Messaging.Messenger.Default;
            WsClient = new V1SocketClientConnection(Device.BeginInvokeOnMainThread, Messenger);

            Geolocator = CrossGeolocator.Current;
            // Plugin.Geolocator expresses DesiredAccuracy in meters.
            Geolocator.DesiredAccuracy = 100;

            Database = Lanlalor20Database.Instance;
            // The API address is the stored LiveConnection row's Value when that row exists and
            // the value is not blank; otherwise the fixed fallback address is used.
            var apiAddress = string.Empty;
            if (Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString()) != null)
            {
                apiAddress = Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString()).Value;
            }

            if (string.IsNullOrWhiteSpace(apiAddress))
            {
                apiAddress = "https://www.cloud-service.example";
            }
            // The same address is passed to the constructor and also assigned to ApiAddress.
            Api = new PharaoCloudApiClient(apiAddress) { ApiAddress = apiAddress };
            StationIds = new List<string>();

            // A DialogService is registered only when the platform has not supplied its own
            // IDialogService.
            if (!SimpleIoc.Default.IsRegistered<IDialogService>())
            {
                SimpleIoc.Default.Register<IDialogService>(() => new DialogService());
            }

            if (SimpleIoc.Default.IsRegistered<IPushNotificationService>())
            {
                PushNotificationService = SimpleIoc.Default.GetInstance<IPushNotificationService>();
            }

            if (SimpleIoc.Default.IsRegistered<ILocalizationService>())
            {
                LocalizationService = SimpleIoc.Default.GetInstance<ILocalizationService>();
            }

            if (SimpleIoc.Default.IsRegistered<IAudioService>())
            {
                AudioService = SimpleIoc.Default.GetInstance<IAudioService>();
            }

            if (!SimpleIoc.Default.IsRegistered<IOperatingSystemService>())
            {
                throw new Exception("Missing OS service.");
            }
            OperatingSystemService = SimpleIoc.Default.GetInstance<IOperatingSystemService>();


            // Listening starts with a 0 ms minimum interval and a 100 meter minimum distance;
            // OnResume repeats the same settings.
            Geolocator.PositionChanged += GeolocatorOnPositionChanged;
            Geolocator.StartListeningAsync(TimeSpan.FromMilliseconds(0), 100);

            // The ResourceDictionary indexer throws when a key is missing, so both colour keys
            // must exist in the XAML resources.
            Page page = new AppDeprecationPage(new AppDeprecationPageViewModel());

            MainPage = new NavigationPage(page)
            {
                BarBackgroundColor = (Color)Current.Resources["LanlalorColorBluePrimary"],
                BarTextColor = (Color)Current.Resources["LanlalorColorWhiteText"]
            };


            // Captures the navigation stack of this NavigationPage so other code can push pages
            // through App.Navigation.
            Navigation = MainPage.Navigation;
        }

        /// <summary>
        /// Subscribed in the constructor and OnResume and removed in OnSleep; each position update
        /// is forwarded to Messenger subscribers.
        /// </summary>
        private void GeolocatorOnPositionChanged(object sender, PositionEventArgs e)
        {
            PositionChangedMessage message = new PositionChangedMessage
            {
                Position = e.Position
            };
            Messenger.Send(message);
        }

        /// <summary>
        /// Font sizes are chosen in order: tablet or phone, then iOS or Android, then display size.
        /// An Android tablet whose IDevice is not registered gets no SetAppFontSizes call, so the
        /// XAML values remain.
        /// </summary>
        protected override void OnStart()
        {
            AppState = AppStateEnum.Running;
            OperatingSystemService.IsForeground = true;

            DeviceDensity = GetDensity();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    IDevice iOSDevice = SimpleIoc.Default.GetInstance<IDevice>();

                    if (iOSDevice != null)
                    {
                        if (iOSDevice.GetLongestDisplaySide() > 2700)
                        {
                            // Example: an iOS tablet whose longest side is 3000 gets all six sizes
                            // explicitly, so nothing is derived inside SetAppFontSizes.
                            SetAppFontSizes(16, 12, 22, 17, 18, 16);
                        }
                        else
                        {
                            SetAppFontSizes(10, 8, 16, 14, 14, 12);
                        }
                    }
                    else
                    {
                        SetAppFontSizes(10, 8, 10, 8, 10, 8);
                    }
                }
                else
                {
                    IDevice androidDevice = SimpleIoc.Default.GetInstance<IDevice>();

                    if (androidDevice != null)
                    {
                        if (androidDevice.GetLongestDisplaySide() > 2700)
                        {
                            // Station sizes are derived here: 16 * 1.2 = 19.2 rounds to 19, and
                            // the small station size is 16.
                            SetAppFontSizes(16, 12, 16, 12);
                        }
                        else if (androidDevice.GetDisplayWidth() >= 1050)
                        {
                            SetAppFontSizes(12, 10, 16, 12);
                        }
                        else
                        {
                            SetAppFontSizes(12, 10, 14, 10);
                        }
                    }
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Base phone sizes, which are replaced on the next lines when the display
                    // width is at most 640.
                    SetAppFontSizes(8, 6, 8, 6);
                    // Only phones hide the IsVisibleXs resource; tablets keep the XAML value.
                    Application.Current.Resources["IsVisibleXs"] = false;

                    if (SimpleIoc.Default.GetInstance<IDevice>().Display.Width <= 640)
                    {
                        SetAppFontSizes(6, 5, 6, 5);
                    }
                }
                else
                {
                    SetAppFontSizes(8, 6, 8, 6, 8, 6);
                    Application.Current.Resources["IsVisibleXs"] = false;
                }
            }

            // Button spacing and row height are the same for every idiom and are set after the
            // font sizes.
            Application.Current.Resources["LanlalorButtonSpacing"] = 11d;
            Application.Current.Resources["LanlalorButtonRowHeight"] = 45d;
            Application.Current.Resources["LanlalorButtonGridValue"] = new GridLength(45);
        }

        /// <summary>
        /// The handler is removed before listening stops; any exception during sleep is ignored.
        /// </summary>
        protected override void OnSleep()
        {
            try
            {
                OperatingSystemService.IsForeground = false;
                AppState = AppStateEnum.Sleep;
                Geolocator.PositionChanged -= GeolocatorOnPositionChanged;
                Geolocator.StopListeningAsync();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs as async void, so the try block is where failures are caught; they are reported
        /// through Crashes.TrackError. Because OnSleep removes the handler, each resume adds back a
        /// single subscription.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                OperatingSystemService.IsForeground = true;
                AppState = AppStateEnum.Running;
                Geolocator.PositionChanged += GeolocatorOnPositionChanged;
                await Geolocator.StartListeningAsync(TimeSpan.FromMilliseconds(0), 100);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Only portrait tablets and portrait phones get a non-default density; landscape, other
        /// idioms or a missing IDevice return 1. Example: an Android portrait phone 1080 wide gives
        /// 0.6 + 0.0002 * 580 = 0.716, and an Android portrait tablet with scale 2.5 gives 3.
        /// </summary>
        public static double GetDensity()
        {
            IDevice screen = SimpleIoc.Default.GetInstance<IDevice>();

            if (screen != null)
            {
                if (Device.Idiom == TargetIdiom.Tablet && screen.Orientation == Orientation.Portrait)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        return screen.GetLongestDisplaySide() > 2700 ? 3 : 2;
                    }

                    if (screen.Display.Scale > 2)
                    {
                        return 3;
                    }

                    if (screen.GetDisplayWidth() > 640)
                    {
                        return 2;
                    }

                    return 1.5;
                }

                if (Device.Idiom == TargetIdiom.Phone && screen.Orientation == Orientation.Portrait)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // Example: an iOS portrait phone 750 wide returns 1, and one 640 wide
                        // returns 0.75.
                        return screen.GetDisplayWidth() > 640 ? 1 : 0.75;
                    }

                    if (screen.GetDisplayWidth() > 500)
                    {
                        return 0.6 + 0.0002 * (screen.GetDisplayWidth() - 500);
                    }

                    return 0.6;
                }
            }

            return 1;
        }

        /// <summary>
        /// The size is the smaller of two values: the long side minus fixed chrome heights, divided
        /// into seven rows, and the short side divided into six. Example: an Android phone of 1920
        /// by 1080 gives (1920 - 58 - 130 - 23 - 0 - 120) / 7 = 227 against 1080 / 6 = 180, so 180
        /// is cached and returned.
        /// </summary>
        public static int GetButtonSize()
        {
            if (_buttonSize != null)
            {
                return _buttonSize.Value;
            }

            var bottomButtonHeight = Device.RuntimePlatform == Device.Android ? 58 : 64;
            var titleRowHeight = 130;
            var statusAreaHeight = 23;
            var networkRowHeight = 120;
            var standardRows = 7;
            var halfSizedRows = 6;
            // The extra bottom inset applies only to Android tablets.
            var safeAreaBottom = Device.RuntimePlatform == Device.Android && Device.Idiom == TargetIdiom.Tablet ? 90 : 0;


            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Tablets use a title row of 260 instead of 130.
                titleRowHeight *= 2;
            }

            var height = OperatingSystemService.GetDeviceHeight();
            var width = OperatingSystemService.GetDeviceWidth();

            // The longer side is used as landscape and the shorter side as portrait, whatever the
            // current orientation, so the result does not change with rotation.
            float landscape = height > width ? height : width;
            float portrait = width < height ? width : height;

            float landscapeSize =
                (landscape - bottomButtonHeight - titleRowHeight - statusAreaHeight - safeAreaBottom - networkRowHeight) /
                standardRows;
            float portraitSize = portrait / halfSizedRows;

            // The cast truncates toward zero, so 227.9 becomes 227.
            _buttonSize = (int)(portraitSize < landscapeSize ? portraitSize : landscapeSize);
            return _buttonSize.Value;
        }

        /// <summary>
        /// A zero argument means derive the value from fontSize; Convert.ToInt32 rounds to the
        /// nearest integer, with halves going to the even number. Example with only fontSize 10:
        /// small 8, vertical 20, vertical label height 32, vertical small 16, station 12, station
        /// small 10.
        /// </summary>
        private void SetAppFontSizes(int fontSize, int fontSizeSmall = 0, int fontSizeVertical = 0, int fontSizeVerticalSmall = 0, int fontSizeVerticalStation = 0, int fontSizeVerticalStationSmall = 0)
        {
            Current.Resources["LanlalorLabelFontSize"] = fontSize;
            Current.Resources["LanlalorLabelFontSizeSmall"] = fontSizeSmall != 0 ? fontSizeSmall : Convert.ToInt32(fontSize * 0.8);

            int verticalFontSize = fontSizeVertical != 0 ? fontSizeVertical : Convert.ToInt32(fontSize * 2);
            Current.Resources["LanlalorVerticalLabelFontSize"] = verticalFontSize;
            // Height and grid length follow verticalFontSize, explicit or derived; with 16 the
            // height rounds 25.6 to 26 while the GridLength keeps 25.6.
            Current.Resources["LanlalorVerticalLabelHeight"] = Convert.ToInt32(verticalFontSize * 1.6);
            Current.Resources["LanlalorVerticalLabelGridLength"] = new GridLength(verticalFontSize * 1.6);
            // Unlike the height above, the derived vertical small size uses fontSize, not
            // verticalFontSize.
            Current.Resources["LanlalorVerticalLabelFontSizeSmall"] = fontSizeVerticalSmall != 0 ? fontSizeVerticalSmall : Convert.ToInt32(fontSize * 1.6);

            Current.Resources["LanlalorVerticalStationDisplayFontSize"] = fontSizeVerticalStation != 0 ? fontSizeVerticalStation : Convert.ToInt32(fontSize * 1.2);
            Current.Resources["LanlalorVerticalStationDisplayFontSizeSmall"] = fontSizeVerticalStationSmall != 0 ? fontSizeVerticalStationSmall : Convert.ToInt32(fontSize);
        }

        /// <summary>
        /// Maps a numeric string id to a culture code; any unknown id, including null, falls to
        /// "en". Several ids share a code, for example "3" and "14", so the mapping cannot be
        /// inverted.
        /// </summary>
        public static string GetLangCodeById(string id)
        {
            switch (id)
            {
                case "0":
                    return "de-AT";
                case "1":
                    return "de-DE";
                case "2":
                    return "en";
                case "3":
                    return "cs";
                case "4":
                    return "sk";
                case "5":
                    return "hu";
                case "6":
                    return "it";
                case "7":
                    return "pl";
                case "8":
                    return "hr";
                case "9":
                    return "ru";
                case "10":
                    return "sv";
                case "11":
                    return "tr";
                case "12":
                    return "nl";
                case "13":
                    return "ro";
                case "14":
                    return "cs";
                case "15":
                    return "sk";
                case "16":
                    return "he";
                case "17":
                    return "fr";
                case "18":
                    return "da";
                case "19":
                    return "sl";
                case "20":
                    return "sr";
                case "21":
                    return "bg";
                case "22":
                    return "cr";
                case "23":
                    return "pt";
                case "24":
                    return "ar";
                case "25":
                    return "fi";
                case "26":
                    return "es";
                case "27":
                    return "kk";
                default:
                    return "en";
            }
        }

        /// <summary>
        /// Base64-decodes the input, decrypts it with AES-CBC and PKCS7 padding using a key built
        /// from the UTF-16 bytes of a fixed string, then reads the result as UTF-8. Any failure,
        /// such as invalid Base64, bad padding or null input, returns an empty string, which cannot
        /// be told apart from an empty plaintext.
        /// </summary>
        public static string Decrypt(string password)
        {
            try
            {
                var algorithmProvider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
                var keyMaterial = Encoding.Unicode.GetBytes("CHANGEME");
                var cryptoKey = algorithmProvider.CreateSymmetricKey(keyMaterial);
                var cipherText = Convert.FromBase64String(password);

                var decryptedData = WinRTCrypto.CryptographicEngine.Decrypt(cryptoKey, cipherText);
                return Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length);
            }
            catch (Exception) { }

            return String.Empty;
        }

        /// <summary>
        /// Mirror of Decrypt with the same key derivation, so Decrypt(Encrypt(x)) returns x; unlike
        /// Decrypt, failures propagate, and a null password throws from Encoding.UTF8.GetBytes.
        /// </summary>
        public static string Encrypt(string password)
        {
            var algorithmProvider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var keyMaterial = Encoding.Unicode.GetBytes("CHANGEME");
            var cryptoKey = algorithmProvider.CreateSymmetricKey(keyMaterial);
            var plainData = Encoding.UTF8.GetBytes(password);
            return Convert.ToBase64String(WinRTCrypto.CryptographicEngine.Encrypt(cryptoKey, plainData));
        }

        /// <summary>
        /// Does nothing until NotificationsViewModel has been assigned elsewhere; badgeOnly is
        /// passed through unchanged.
        /// </summary>
        public static async Task RefreshNotificationsAsync(bool badgeOnly = false)
        {
            if (NotificationsViewModel != null)
            {
                await NotificationsViewModel.RefreshAsync(badgeOnly);
            }
        }


    }
}

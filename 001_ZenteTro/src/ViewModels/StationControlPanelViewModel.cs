/*
 * Drives the live control-panel screen for one station. It opens a session through App.Api,
 * connects App.WsClient to a socket address built from the stored live connection, and turns
 * incoming messenger messages into display texts, LED states, layout, language and permission
 * flags that the view binds to. Display messages name a viewport and a line, and
 * GetViewPortDisplayHyperTexts maps that pair onto the fixed set of StationDisplayHyperText
 * properties according to the current LayoutNumber. Key presses travel the other way, as
 * serialized key messages sent over the socket. ConnectToStationAsync sets up the subscriptions,
 * and DisconnectFromStation removes them, stops the shared 800 ms flashing timer and raises
 * OnDisconnectFromStation so the caller can navigate.
 */
using com.pelvenix.lanlalor.WsMessages;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Helpers;
using ZenteTro.I18n;
using ZenteTro.Models;
using ZenteTro.Services.SocketConnection;
using ZenteTro.Storage.Models;
using ZenteTro.ViewModels.Station;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using PelveNix.PharaoCloud.CoreX.BL.Models.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using at.pelvenix.pharao.cloud.common.station.Common;
using System.Globalization;
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels
{
    /// <summary>
    /// One instance serves one station connection. The constructor also registers this instance's
    /// I18NStationViewModel in the SimpleIoc container, replacing any earlier registration.
    /// </summary>
    public class StationControlPanelViewModel : ViewModelBase
    {
        #region private properties

        /// <summary>
        /// Passed to both device-token lookups in ConnectToStationAsync, the regular one and the
        /// VoIP one.
        /// </summary>
        private const string PushNotificationSenderId = "PUSH_SENDER_ID_PLACEHOLDER";

        /// <summary>
        /// Set when the first text for column 1 arrives and cleared on disconnect.
        /// HandleWsClientConnectionChanged reads it to decide whether a reconnect still shows the
        /// awaiting-data busy state.
        /// </summary>
        private bool _hasInitialData;
        /// <summary>
        /// Last location state reported by UserStationLocationChangedMessage. SetPermissions
        /// consults it only when the station requires a geo check.
        /// </summary>
        private GeoLocationState _geoLocationState;
        private bool _swipeEnabled;
        private double _permissionOpacity;
        private bool _permissionEnabled;
        private readonly StationViewModel _station;
        private string _stateText;
        /// <summary>
        /// True while a flashing timer is meant to run. It is volatile so the timer callback always
        /// reads the latest value written by StartFlashingTimer or StopFlashingTimer.
        /// </summary>
        private volatile bool _isFlashingTimerActive;
        /// <summary>
        /// Incremented each time a timer starts. Each timer callback compares it with the value
        /// captured at its own start, so once a newer timer exists the older one ends at its next
        /// tick.
        /// </summary>
        private int _flashingTimerGeneration;
        private GridLength _gridWidthDisplayColumn1;
        private GridLength _gridWidthDisplayColumn2;
        private GridLength _gridWidthDisplayColumn3;
        private GridLength _gridWidthDisplayColumn4;
        private Thickness _gridMarginDisplayColumn1;
        private Thickness _gridMarginDisplayColumn2;
        private Thickness _gridMarginDisplayColumn3;
        private Thickness _gridMarginDisplayColumn4;
        /// <summary>
        /// Starts at 0, which GetViewPortDisplayHyperTexts maps the same way as layouts 1, 3 and 4.
        /// </summary>
        private byte _layoutNumber;
        /// <summary>
        /// Both flags come from ConnectionConfirmationMessage and stay false until it arrives, so
        /// permissions start out denied.
        /// </summary>
        private bool _operationAllowed;
        private bool _geoCheckEnabled;
        /// <summary>
        /// Cache filled once by GetAllDisplayHyperTexts with the 23 display texts of viewports 0 to
        /// 10: five sub texts, two top texts and four lines each for the main block and the three
        /// sidebars.
        /// </summary>
        private List<StationDisplayHyperText> _allHyperTexts = new List<StationDisplayHyperText>();
        /// <summary>
        /// Appended by SetCursor to show the cursor. ClearCursor removes it by emptying the whole
        /// text.
        /// </summary>
        private const string cursorAppendix = "█";
        /// <summary>
        /// Lock object that keeps an update of _geoLocationState and the permission recomputation
        /// that follows it together.
        /// </summary>
        private volatile object _syncGeoLocationState = new object();
        private StationStateViewModel _currentStationState = new StationStateViewModel();
        private StationDisplayHyperText _displayText1 = new StationDisplayHyperText(true);
        private StationDisplayHyperText _displayText2 = new StationDisplayHyperText(true);
        private StationDisplayHyperText _displayText3 = new StationDisplayHyperText(true);
        private StationDisplayHyperText _displayText4 = new StationDisplayHyperText(true);
        private StationDisplayHyperText _displaySidebarText1 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebarText2 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebarText3 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebarText4 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySubText1 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySubText2 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySubText3 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySubText4 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySubText5 = new StationDisplayHyperText();
        private StationDisplayHyperText _displayTopText1 = new StationDisplayHyperText(true);
        private StationDisplayHyperText _displayTopText2 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar2Text1 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar2Text2 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar2Text3 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar2Text4 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar3Text1 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar3Text2 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar3Text3 = new StationDisplayHyperText();
        private StationDisplayHyperText _displaySidebar3Text4 = new StationDisplayHyperText();
        private StationLedsViewModel _stationLeds = new StationLedsViewModel();
        /// <summary>
        /// Texts of the custom station fields. SetCustomFieldTexts refills them after the
        /// confirmation message and after every language change. No viewport maps to them, so
        /// display clears and the flashing timer never touch them.
        /// </summary>
        private StationDisplayHyperText _displayDynamicFieldLeft = new StationDisplayHyperText();
        private StationDisplayHyperText _displayDynamicFieldRight = new StationDisplayHyperText();
        private StationDisplayHyperText _displayDynamicLedCaptionLeftText = new StationDisplayHyperText();
        private StationDisplayHyperText _displayDynamicLedCaptionRightText = new StationDisplayHyperText();
        /// <summary>
        /// Null until the first ConnectionConfirmationMessage arrives; while it is null
        /// GetCustomFieldText returns an empty string.
        /// </summary>
        private List<CustomStationField> _customStationFields;
        /// <summary>
        /// Raw language id from the last set-language status message, not a culture code.
        /// GetCustomFieldText parses it as a number, so it must stay numeric.
        /// </summary>
        private string _currentLangCode = "1";
        private bool _closingStation;
        private bool _rtl;
        /// <summary>
        /// Swipe pages. The constructor fills the full set with four keys and the reduced set with
        /// the main page only.
        /// </summary>
        private ObservableCollection<StationSwipeViewModel> _stationSwipe = new ObservableCollection<StationSwipeViewModel>();
        private ObservableCollection<StationSwipeViewModel> _stationSwipeReduced = new ObservableCollection<StationSwipeViewModel>();
        private I18NStationViewModel _i18NStationViewModel = new I18NStationViewModel();
        private string _connectionCancelCommandText;
        private ICommand _keyDownCommand;
        private ICommand _keyUpCommand;

        #endregion

        #region public events

        /// <summary>
        /// Raised last in DisconnectFromStation, after the socket and all message subscriptions are
        /// released. It carries the navigation target chosen by the command that triggered the
        /// disconnect.
        /// </summary>
        public event EventHandler<ENavigationTarget> OnDisconnectFromStation;

        #endregion

        #region public properties

        /// <summary>
        /// WriteStationDisplayLine reads this when a line is written, so a change only affects
        /// lines written afterwards. SetViewPortLanguage sets it.
        /// </summary>
        public bool Rtl
        {
            get { return _rtl; }
            set
            {
                if (_rtl == value) return;
                _rtl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SetViewPortLanguage calls RefreshI18n on this after every language change.
        /// </summary>
        public I18NStationViewModel I18NStationViewModel
        {
            get { return _i18NStationViewModel; }
            set
            {
                if (_i18NStationViewModel == value)
                {
                    return;
                }
                _i18NStationViewModel = value;
                OnPropertyChanged();
            }
        }

        public Thickness GridMarginDisplayColumn1
        {
            get { return _gridMarginDisplayColumn1; }
            set
            {
                if (_gridMarginDisplayColumn1 == value)
                {
                    return;
                }
                _gridMarginDisplayColumn1 = value;
                OnPropertyChanged();
            }
        }

        public Thickness GridMarginDisplayColumn2
        {
            get { return _gridMarginDisplayColumn2; }
            set
            {
                if (_gridMarginDisplayColumn2 == value)
                {
                    return;
                }
                _gridMarginDisplayColumn2 = value;
                OnPropertyChanged();
            }
        }

        public Thickness GridMarginDisplayColumn3
        {
            get { return _gridMarginDisplayColumn3; }
            set
            {
                if (_gridMarginDisplayColumn3 == value)
                {
                    return;
                }
                _gridMarginDisplayColumn3 = value;
                OnPropertyChanged();
            }
        }

        public Thickness GridMarginDisplayColumn4
        {
            get { return _gridMarginDisplayColumn4; }
            set
            {
                if (_gridMarginDisplayColumn4 == value)
                {
                    return;
                }
                _gridMarginDisplayColumn4 = value;
                OnPropertyChanged();
            }
        }

        public bool SwipeEnabled
        {
            get => _swipeEnabled;
            set
            {
                if (_swipeEnabled != value)
                {
                    _swipeEnabled = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// SetPermissions sets this to 1 when permissions are granted and to 0.5 otherwise.
        /// </summary>
        public double PermissionOpacity
        {
            get => _permissionOpacity;
            set
            {
                _permissionOpacity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Besides driving the view, this gates key 30 in both key commands. Only SetPermissions
        /// sets it.
        /// </summary>
        public bool PermissionEnabled
        {
            get => _permissionEnabled;
            set
            {
                if (_permissionEnabled != value)
                {
                    _permissionEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A change alters how later viewport and line addresses map onto display texts in
        /// GetViewPortDisplayHyperTexts. SetDisplayLayout sets it from clear-screen messages.
        /// </summary>
        public byte LayoutNumber
        {
            get { return _layoutNumber; }
            set
            {
                if (_layoutNumber != value)
                {
                    _layoutNumber = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The four column widths and margins are always set together, by the constructor or by
        /// SetDisplayLayout. A zero absolute width hides a column.
        /// </summary>
        public GridLength GridWidthDisplayColumn1
        {
            get { return _gridWidthDisplayColumn1; }
            set
            {
                if (_gridWidthDisplayColumn1.Equals(value))
                    return;
                _gridWidthDisplayColumn1 = value;
                OnPropertyChanged();
            }
        }

        public GridLength GridWidthDisplayColumn2
        {
            get { return _gridWidthDisplayColumn2; }
            set
            {
                if (_gridWidthDisplayColumn2.Equals(value))
                    return;
                _gridWidthDisplayColumn2 = value;
                OnPropertyChanged();
            }
        }

        public GridLength GridWidthDisplayColumn3
        {
            get { return _gridWidthDisplayColumn3; }
            set
            {
                if (_gridWidthDisplayColumn3.Equals(value))
                    return;
                _gridWidthDisplayColumn3 = value;
                OnPropertyChanged();
            }
        }

        public GridLength GridWidthDisplayColumn4
        {
            get { return _gridWidthDisplayColumn4; }
            set
            {
                if (_gridWidthDisplayColumn4.Equals(value))
                    return;
                _gridWidthDisplayColumn4 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayDynamicLedCaptionRightText
        {
            get { return _displayDynamicLedCaptionRightText; }
            set
            {
                if (_displayDynamicLedCaptionRightText == value)
                {
                    return;
                }
                _displayDynamicLedCaptionRightText = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayDynamicLedCaptionLeftText
        {
            get { return _displayDynamicLedCaptionLeftText; }
            set
            {
                if (_displayDynamicLedCaptionLeftText == value)
                {
                    return;
                }
                _displayDynamicLedCaptionLeftText = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayDynamicFieldRight
        {
            get { return _displayDynamicFieldRight; }
            set
            {
                if (_displayDynamicFieldRight == value)
                {
                    return;
                }
                _displayDynamicFieldRight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled from custom field key 43; the right field uses key 44, and the left and right LED
        /// captions use 26 and 29.
        /// </summary>
        public StationDisplayHyperText DisplayDynamicFieldLeft
        {
            get { return _displayDynamicFieldLeft; }
            set
            {
                if (_displayDynamicFieldLeft == value)
                {
                    return;
                }
                _displayDynamicFieldLeft = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Viewport 9 in most layouts and viewport 8 in layout 5. Layout 2 maps only text 1, from
        /// viewport 9.
        /// </summary>
        public StationDisplayHyperText DisplaySidebar2Text1
        {
            get { return _displaySidebar2Text1; }
            set
            {
                if (_displaySidebar2Text1 == value)
                {
                    return;
                }
                _displaySidebar2Text1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar2Text2
        {
            get { return _displaySidebar2Text2; }
            set
            {
                if (_displaySidebar2Text2 == value)
                {
                    return;
                }
                _displaySidebar2Text2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar2Text3
        {
            get { return _displaySidebar2Text3; }
            set
            {
                if (_displaySidebar2Text3 == value)
                {
                    return;
                }
                _displaySidebar2Text3 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar2Text4
        {
            get { return _displaySidebar2Text4; }
            set
            {
                if (_displaySidebar2Text4 == value)
                {
                    return;
                }
                _displaySidebar2Text4 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar3Text1
        {
            get { return _displaySidebar3Text1; }
            set
            {
                if (_displaySidebar3Text1 == value)
                {
                    return;
                }
                _displaySidebar3Text1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar3Text2
        {
            get { return _displaySidebar3Text2; }
            set
            {
                if (_displaySidebar3Text2 == value)
                {
                    return;
                }
                _displaySidebar3Text2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar3Text3
        {
            get { return _displaySidebar3Text3; }
            set
            {
                if (_displaySidebar3Text3 == value)
                {
                    return;
                }
                _displaySidebar3Text3 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebar3Text4
        {
            get { return _displaySidebar3Text4; }
            set
            {
                if (_displaySidebar3Text4 == value)
                {
                    return;
                }
                _displaySidebar3Text4 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The flashing timer toggles the entries of its StationLedModels, and StopFlashingTimer
        /// resets them.
        /// </summary>
        public StationLedsViewModel StationLeds
        {
            get { return _stationLeds; }
            set
            {
                if (_stationLeds == value)
                {
                    return;
                }
                _stationLeds = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Contains only the pages added by the constructor; nothing in this class adds or removes
        /// pages later.
        /// </summary>
        public ObservableCollection<StationSwipeViewModel> StationSwipe
        {
            get { return _stationSwipe; }
            set
            {
                if (_stationSwipe == value)
                {
                    return;
                }
                _stationSwipe = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<StationSwipeViewModel> StationSwipeReduced
        {
            get { return _stationSwipeReduced; }
            set
            {
                if (_stationSwipeReduced == value)
                {
                    return;
                }
                _stationSwipeReduced = value;
                OnPropertyChanged();
            }
        }

        public StationViewModel Station => _station;

        /// <summary>
        /// Receives every LED entry and the intervention timer value.
        /// </summary>
        public StationStateViewModel CurrentStationState
        {
            get { return _currentStationState; }
            set
            {
                if (_currentStationState == value)
                {
                    return;
                }
                _currentStationState = value;
                OnPropertyChanged();
            }
        }

        public string StateText
        {
            get { return _stateText; }
            set
            {
                if (_stateText == value)
                {
                    return;
                }
                _stateText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DisplayText1 to 4 are the main text lines. Viewport 7 addresses them in layouts 0, 1, 3
        /// and 4 and viewport 9 in layout 5; no viewport maps to them under layout 2.
        /// </summary>
        public StationDisplayHyperText DisplayText1
        {
            get { return _displayText1; }
            set
            {
                if (_displayText1 == value)
                {
                    return;
                }
                _displayText1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayText2
        {
            get { return _displayText2; }
            set
            {
                if (_displayText2 == value)
                {
                    return;
                }
                _displayText2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayText3
        {
            get { return _displayText3; }
            set
            {
                if (_displayText3 == value)
                {
                    return;
                }
                _displayText3 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayText4
        {
            get { return _displayText4; }
            set
            {
                if (_displayText4 == value)
                {
                    return;
                }
                _displayText4 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DisplaySubText1 to 5 are viewports 0 to 4 in every layout. They are the only texts the
        /// invert command can highlight.
        /// </summary>
        public StationDisplayHyperText DisplaySubText1
        {
            get { return _displaySubText1; }
            set
            {
                if (_displaySubText1 == value)
                {
                    return;
                }
                _displaySubText1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySubText2
        {
            get { return _displaySubText2; }
            set
            {
                if (_displaySubText2 == value)
                {
                    return;
                }
                _displaySubText2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySubText3
        {
            get { return _displaySubText3; }
            set
            {
                if (_displaySubText3 == value)
                {
                    return;
                }
                _displaySubText3 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySubText4
        {
            get { return _displaySubText4; }
            set
            {
                if (_displaySubText4 == value)
                {
                    return;
                }
                _displaySubText4 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySubText5
        {
            get { return _displaySubText5; }
            set
            {
                if (_displaySubText5 == value)
                {
                    return;
                }
                _displaySubText5 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DisplayTopText1 and 2 are viewports 5 and 6 in every layout.
        /// </summary>
        public StationDisplayHyperText DisplayTopText1
        {
            get { return _displayTopText1; }
            set
            {
                if (_displayTopText1 == value)
                {
                    return;
                }
                _displayTopText1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplayTopText2
        {
            get { return _displayTopText2; }
            set
            {
                if (_displayTopText2 == value)
                {
                    return;
                }
                _displayTopText2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebarText1
        {
            get { return _displaySidebarText1; }
            set
            {
                if (_displaySidebarText1 == value)
                {
                    return;
                }
                _displaySidebarText1 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebarText2
        {
            get { return _displaySidebarText2; }
            set
            {
                if (_displaySidebarText2 == value)
                {
                    return;
                }
                _displaySidebarText2 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebarText3
        {
            get { return _displaySidebarText3; }
            set
            {
                if (_displaySidebarText3 == value)
                {
                    return;
                }
                _displaySidebarText3 = value;
                OnPropertyChanged();
            }
        }

        public StationDisplayHyperText DisplaySidebarText4
        {
            get { return _displaySidebarText4; }
            set
            {
                if (_displaySidebarText4 == value)
                {
                    return;
                }
                _displaySidebarText4 = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region language resolving properties

        /// <summary>
        /// Localized labels read live from ControlPanelResources and holding no state.
        /// SetViewPortLanguage raises PropertyChanged for each of them after the locale changes, so
        /// bindings fetch the new strings.
        /// </summary>
        public string AbschaltungAlarm1 => ControlPanelResources.AbschaltungAlarm1;

        public string AbschaltungAlarm2 => ControlPanelResources.AbschaltungAlarm2;

        public string AbschaltungSum1 => ControlPanelResources.AbschaltungSum1;

        public string AbschaltungSum2 => ControlPanelResources.AbschaltungSum2;

        public string Alarme1 => ControlPanelResources.Alarme1;

        public string Alarme2 => ControlPanelResources.Alarme2;

        public string AnlageAlarm1 => ControlPanelResources.AnlageAlarm1;

        public string AnlageAlarm2 => ControlPanelResources.AnlageAlarm2;

        public string AnlageAlarm3 => ControlPanelResources.AnlageAlarm3;

        public string Aus1 => ControlPanelResources.Aus1;

        public string Aus2 => ControlPanelResources.Aus2;

        public string Auslosung1 => ControlPanelResources.Auslosung1;

        public string Auslosung2 => ControlPanelResources.Auslosung2;

        public string AuslosungAlarm1 => ControlPanelResources.AuslosungAlarm1;

        public string AuslosungAlarm11 => ControlPanelResources.AuslosungAlarm11;

        public string AuslosungAlarm2 => ControlPanelResources.AuslosungAlarm2;

        public string AuslosungAlarm22 => ControlPanelResources.AuslosungAlarm22;

        public string Berechtigung1 => ControlPanelResources.Berechtigung1;

        public string Berechtigung2 => ControlPanelResources.Berechtigung2;

        public string BetriebSum1 => ControlPanelResources.BetriebSum1;

        public string BetriebSum2 => ControlPanelResources.BetriebSum2;

        public string Brand1 => ControlPanelResources.BRAND1;

        public string BrandschutzSum1 => ControlPanelResources.BrandschutzSum1;

        public string BrandschutzSum2 => ControlPanelResources.BrandschutzSum2;

        public string Ein1 => ControlPanelResources.Ein1;

        public string Ein2 => ControlPanelResources.Ein2;

        public string Eingang1 => ControlPanelResources.Eingang1;

        public string Eingang2 => ControlPanelResources.Eingang2;

        public string EinrichtungSum1 => ControlPanelResources.einrichtungSum1;

        public string EinrichtungSum2 => ControlPanelResources.einrichtungSum2;

        public string EnergieSum1 => ControlPanelResources.EnergieSum1;

        public string EnergieSum2 => ControlPanelResources.EnergieSum2;

        public string Erkundung1 => ControlPanelResources.Erkundung1;

        public string Erkundung2 => ControlPanelResources.Erkundung2;

        public string Feuerwehr1 => ControlPanelResources.Feuerwehr1;

        public string Feuerwehr2 => ControlPanelResources.Feuerwehr2;

        public string Funktion11 => ControlPanelResources.Funktion11;

        public string Funktion12 => ControlPanelResources.Funktion12;

        public string Funktion21 => ControlPanelResources.Funktion21;

        public string Gruppe1 => ControlPanelResources.Gruppe1;

        public string Gruppe2 => ControlPanelResources.Gruppe2;

        public string LedFunktion11 => ControlPanelResources.LEDFunktion11;

        public string LedFunktion12 => ControlPanelResources.LEDFunktion12;

        public string LedFunktion21 => ControlPanelResources.LEDFunktion21;

        public string LedFunktion22 => ControlPanelResources.LEDFunktion22;

        public string Menu1 => ControlPanelResources.Menu1;

        public string Menu2 => ControlPanelResources.Menu2;

        public string Ortsinfo1 => ControlPanelResources.Ortsinfo1;

        public string Ortsinfo2 => ControlPanelResources.Ortsinfo2;

        public string RevisionSum1 => ControlPanelResources.RevisionSum1;

        public string RevisionSum2 => ControlPanelResources.RevisionSum2;

        public string RucksetzungAlarm1 => ControlPanelResources.RucksetzungAlarm1;

        public string RucksetzungAlarm2 => ControlPanelResources.RucksetzungAlarm2;

        public string ServiceRufenSum1 => ControlPanelResources.ServiceRufenSum1;

        public string ServiceRufenSum2 => ControlPanelResources.ServiceRufenSum2;

        public string SetzenRuck1 => ControlPanelResources.SetzenRuck1;

        public string SetzenRuck2 => ControlPanelResources.SetzenRuck2;

        public string Steuerung1 => ControlPanelResources.Steuerung1;

        public string Steuerung2 => ControlPanelResources.Steuerung2;

        public string StorungAlarm1 => ControlPanelResources.StorungAlarm1;

        public string StorungAlarm2 => ControlPanelResources.StorungAlarm2;

        public string Storungen1 => ControlPanelResources.Storungen1;

        public string Storungen2 => ControlPanelResources.Storungen2;

        public string StorungSum1 => ControlPanelResources.StorungSum1;

        public string StorungSum2 => ControlPanelResources.StorungSum2;

        public string SummerRuck1 => ControlPanelResources.SummerRuck1;

        public string SummerRuck2 => ControlPanelResources.SummerRuck2;

        public string SummerRuck3 => ControlPanelResources.SummerRuck3;

        public string SystemSum1 => ControlPanelResources.SystemSum1;

        public string SystemSum2 => ControlPanelResources.SystemSum2;

        public string UeAbschaltung1 => ControlPanelResources.UEAbschaltung1;

        public string UeAbschaltung2 => ControlPanelResources.UEAbschaltung2;

        public string UeAuslosung1 => ControlPanelResources.UEAuslosung1;

        public string UeAuslosung2 => ControlPanelResources.UEAuslosung2;

        public string UeStorung1 => ControlPanelResources.UEStorung1;

        public string UeStorung2 => ControlPanelResources.UEStorung2;

        public string Verzogerung1 => ControlPanelResources.Verzogerung1;

        public string WeitereBefehle1 => ControlPanelResources.WeitereBefehle1;

        public string WeitereBefehle2 => ControlPanelResources.WeitereBefehle2;

        public string WeitereElemente1 => ControlPanelResources.WeitereElemente1;

        public string WeitereElemente2 => ControlPanelResources.WeitereElemente2;

        public string WeitereListen1 => ControlPanelResources.WeitereListen1;

        public string WeitereListen2 => ControlPanelResources.WeitereListen2;

        public string Zusatzinfo1 => ControlPanelResources.Zusatzinfo1;

        public string Zusatzinfo2 => ControlPanelResources.Zusatzinfo2;

        public string Abschaltung2 => ControlPanelResources.Abschaltung2;

        public string Abschaltung1 => ControlPanelResources.Abschaltung1;

        #endregion

        /// <summary>
        /// Switched between the logout label and the cancel-loading label on every connection state
        /// change. In the ErrorInvalidToken state the cancel command also navigates to login.
        /// </summary>
        public string ConnectionCancelCommandText
        {
            get => _connectionCancelCommandText;
            set => Set(ref _connectionCancelCommandText, value);
        }

        /// <summary>
        /// Bound with the key number as a string parameter, which both CanExecute checks require.
        /// </summary>
        public ICommand KeyDownCommand
        {
            get => _keyDownCommand;
            set => Set(ref _keyDownCommand, value);
        }

        public ICommand KeyUpCommand
        {
            get => _keyUpCommand;
            set => Set(ref _keyUpCommand, value);
        }

        public ICommand LogoutCommand { get; }

        public ICommand BackToStationListCommand { get; }

        public ICommand ConnectionCancelCommand { get; }

        /// <summary>
        /// The initial column widths and margins match what SetDisplayLayout applies for layouts 3
        /// and 4. SetPermissions runs here with both station flags false, so the panel starts with
        /// permissions disabled.
        /// </summary>
        public StationControlPanelViewModel(StationViewModel station)
        {
            _station = station;

            KeyDownCommand = new Xamarin.Forms.Command(ExecuteKeyDownCommand, CanExecuteKeyDownCommand);
            KeyUpCommand = new Xamarin.Forms.Command(ExecuteKeyUpCommand, CanExecuteKeyUpCommand);
            LogoutCommand = new AsyncCommand(Logout);
            BackToStationListCommand = new AsyncCommand(BackToStationList);
            ConnectionCancelCommand = new AsyncCommand(ConnectionCancel);

            // The string keys identify the swipe pages, and each page receives this view model.
            StationSwipe.Add(new StationSwipeViewModel("customKey", this));
            StationSwipe.Add(new StationSwipeViewModel("main", this));
            StationSwipe.Add(new StationSwipeViewModel("buttons", this));
            StationSwipe.Add(new StationSwipeViewModel("keyboard", this));

            StationSwipeReduced.Add(new StationSwipeViewModel("main", this));

            GridWidthDisplayColumn1 = new GridLength(1, GridUnitType.Star);
            GridWidthDisplayColumn2 = new GridLength(1, GridUnitType.Auto);
            GridWidthDisplayColumn3 = new GridLength(0, GridUnitType.Absolute);
            GridWidthDisplayColumn4 = new GridLength(0, GridUnitType.Absolute);

            GridMarginDisplayColumn1 = new Thickness(5, 0);
            GridMarginDisplayColumn2 = new Thickness(5, 0);
            GridMarginDisplayColumn3 = new Thickness(0);
            GridMarginDisplayColumn4 = new Thickness(0);

            SetPermissions();

            // Any earlier registration is removed first so the container resolves this panel's
            // I18NStationViewModel. The factory reads the property each time it is called, so a
            // later replacement of the property is what the container returns.
            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
                SimpleIoc.Default.Unregister<I18NStationViewModel>();

            SimpleIoc.Default.Register<I18NStationViewModel>(() => I18NStationViewModel, true);
        }

        /// <summary>
        /// Returns true once the socket connect call completes, and false if the session request
        /// fails or any step outside the inner try throws. Push and hotfix problems do not change
        /// the result. The messenger handlers and the state-change handler are attached before
        /// ConnectAsync, so they are in place before the socket opens.
        /// </summary>
        public async Task<bool> ConnectToStationAsync()
        {
            try
            {
                // The busy overlay stays on after this method returns.
                // HandleWsClientConnectionChanged and the first column-1 display text are what
                // turn it off.
                IsBusy = true;
                IsBusyText = "Verbindung wird hergestellt";
                ConnectToStationModelResponse sessionData =
                    await App.Api.ConnectToStation(Station.StationId);
                // A failed session request throws here and lands in the outer catch, so the method
                // returns false without registering anything.
                if (!sessionData.Success)
                    throw new Exception(sessionData.Message);

                // Push registration and station hotfix failures are swallowed so that they never
                // block the connection. Platforms mapped to -1 are not registered.
                try
                {
                    var deviceToken = await App.PushNotificationService.GetDeviceTokenAsync(PushNotificationSenderId);
                    var voipToken = await App.PushNotificationService.GetDeviceVoipTokenAsync(PushNotificationSenderId);
                    var deviceName = await App.PushNotificationService.GetDeviceNameAsync();
                    int os;
                    // Maps the platform to the number sent with the push registration: iOS 0,
                    // Android 1, WinPhone 3, Windows 4 and Other -1. An unlisted value throws, the
                    // surrounding catch absorbs it, and the hotfix check below is then skipped as
                    // well.
                    switch (Xamarin.Forms.Device.OS)
                    {
                        case TargetPlatform.Other:
                            os = -1;
                            break;
                        case TargetPlatform.iOS:
                            os = 0;
                            break;
                        case TargetPlatform.Android:
                            os = 1;
                            break;
                        case TargetPlatform.WinPhone:
                            os = 3;
                            break;
                        case TargetPlatform.Windows:
                            os = 4;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    if (os >= 0)
                        await App.Api.RegisterPushDevice(sessionData.SessionToken, deviceToken, deviceName, os, DateTime.Now,
                            "", voipToken);
                    // Runs only if every push step above completed, because it sits in the same
                    // try block.
                    await HotfixHelper.CheckForStationHotfix(Station.StationId);
                }
                catch (Exception)
                {
                    // nothing to do
                }

                // These five subscriptions are exactly the ones DisconnectFromStation removes
                // again.
                App.Messenger.Register<ConnectionConfirmationMessage>(this, OnConnectionConfirmationMessage);
                App.Messenger.Register<MessISPVM_SPI>(this, OnMessISPVM_SPI);
                App.Messenger.Register<UserStationLocationChangedMessage>(this, OnMessUserStationLocationChangedMessage);
                App.Messenger.Register<LANLALORInterventionTimerMessage>(this, OnLanlalorInterventionTimerMessage);
                App.Messenger.Register<LANLALORStatusMessage>(this, OnLanlalorStatusMessage);


                // Builds the socket address from the stored live connection. A trailing slash is
                // dropped, the value is lowercased, "http" becomes "ws" (so an https base yields
                // wss), and port 8181 is appended.
                var uri = App.Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString()).Value;
                if (uri.EndsWith("/"))
                    uri = uri.Substring(0, uri.Length - 1);

                uri = uri.ToLower().Replace("http", "ws") + ":8181";

                // Attached before ConnectAsync so the Connecting and Connected transitions update
                // the busy text. DisconnectFromStation detaches it.
                App.WsClient.ConnectionStateChanged += HandleWsClientConnectionChanged;

                // The session token from the connect response becomes the only path segment after
                // the port.
                await App.WsClient.ConnectAsync(string.Format("{0}/{1}", uri, sessionData.SessionToken));

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The state handler is detached before DisconnectAsync, so state changes caused by the
        /// disconnect do not touch IsBusy or the busy text. _hasInitialData is cleared so a later
        /// connection waits for data again, StopFlashingTimer ends any flashing, and all message
        /// subscriptions are removed before listeners learn where to navigate.
        /// </summary>
        private async Task DisconnectFromStation(ENavigationTarget navigationTarget)
        {
            App.WsClient.ConnectionStateChanged -= HandleWsClientConnectionChanged;
            await App.WsClient.DisconnectAsync();
            _hasInitialData = false;
            StopFlashingTimer();
            App.Messenger.Unregister<MessISPVM_SPI>(this);
            App.Messenger.Unregister<ConnectionConfirmationMessage>(this);
            App.Messenger.Unregister<UserStationLocationChangedMessage>(this);
            App.Messenger.Unregister<LANLALORInterventionTimerMessage>(this);
            App.Messenger.Unregister<LANLALORStatusMessage>(this);
            OnDisconnectFromStation?.Invoke(this, navigationTarget);
        }

        private Task Logout()
        {
            return DisconnectFromStation(ENavigationTarget.Login);
        }

        private Task BackToStationList()
        {
            return DisconnectFromStation(ENavigationTarget.StationList);
        }

        /// <summary>
        /// An invalid socket token sends the user back to login, which matches the Logout label
        /// HandleWsClientConnectionChanged shows in that state. Every other state returns to the
        /// station list.
        /// </summary>
        private Task ConnectionCancel()
        {
            return DisconnectFromStation(App.WsClient.ConnectionState ==
                                         EConnectionState.ErrorInvalidToken
                                             ? ENavigationTarget.Login
                                             : ENavigationTarget.StationList);
        }

        /// <summary>
        /// Enables the key only when the parameter is a string holding a byte value. "30" passes,
        /// while "256", "-1", null or a non-string parameter fail.
        /// </summary>
        private bool CanExecuteKeyDownCommand(object par)
        {
            return byte.TryParse(par as string, out _);
        }

        /// <summary>
        /// Same rule as the key-down check, so a key is enabled for both commands or for neither.
        /// </summary>
        private bool CanExecuteKeyUpCommand(object par)
        {
            return byte.TryParse(par as string, out _);
        }

        /// <summary>
        /// Runs as async void, so every failure, including a parameter that does not parse, is
        /// caught here and shown in a dialog instead of escaping.
        /// </summary>
        private async void ExecuteKeyDownCommand(object par)
        {
            try
            {
                byte key = byte.Parse(par as string);
                // Key 30 is dropped unless permissions are granted; every other key is sent
                // whatever the permissions are.
                if (key == 30 && !_permissionEnabled)
                    return;

                // Command 48 is what the key-down path sends; ExecuteKeyUpCommand builds the same
                // structure with a different command number.
                var messISPVM_SPIMessage = new MessISPVM_SPIMessage
                {
                    Command = 48,
                    DataTaste = new ISPVM_SPI_Taste(key),
                    Object = MessISPVM_SPIMessage.ObjectTyp.Taste
                };

                // MessageType is the class name of the payload, so renaming MessISPVM_SPIMessage
                // changes what is sent. The payload is the message serialized as JSON by
                // Newtonsoft.
                var wsMessage = new CloudCore.WebSocket.WsMessage
                {
                    MessageType = messISPVM_SPIMessage.GetType().Name,
                    ApiVersion = 1,
                    IsValid = true,
                    Payload = JsonConvert.SerializeObject(messISPVM_SPIMessage)
                };
                await App.WsClient.SendMessageAsync(wsMessage);
            }
            catch (Exception exc)
            {
                ShowErrorDialog(exc.Message, "Error");
            }
        }

        /// <summary>
        /// Key release uses command 49 with the same key 30 gate. Send errors are shown in a dialog.
        /// </summary>
        private async void ExecuteKeyUpCommand(object par)
        {
            byte key = byte.Parse(par as string);
            if (key == 30 && !_permissionEnabled)
                return;

            // Apart from the command number this mirrors ExecuteKeyDownCommand, so any change to
            // the message shape belongs in both places.
            var messISPVM_SPIMessage = new MessISPVM_SPIMessage
            {
                Command = 49,
                DataTaste = new ISPVM_SPI_Taste(key),
                Object = MessISPVM_SPIMessage.ObjectTyp.Taste
            };

            var wsMessage = new CloudCore.WebSocket.WsMessage
            {
                MessageType = messISPVM_SPIMessage.GetType().Name,
                ApiVersion = 1,
                IsValid = true,
                Payload = JsonConvert.SerializeObject(messISPVM_SPIMessage)
            };
            try
            {
                await App.WsClient.SendMessageAsync(wsMessage);
            }
            catch (Exception exc)
            {
                ShowErrorDialog(exc.Message, "Error");
            }
        }

        /// <summary>
        /// Both switches match on the pair of old and new state and take the first case that fits.
        /// Any move into Reconnecting is caught by the second case whatever the old state, and the
        /// when clause applies only to Reconnecting to Connected. Trace: Connecting to Connected
        /// sets the awaiting-data text and leaves IsBusy on until the first display text arrives.
        /// Reconnecting to Connected after data has arrived falls to default, which clears both the
        /// text and IsBusy.
        /// </summary>
        private void HandleWsClientConnectionChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            switch (e.OldState, e.State)
            {
                case (EConnectionState.Disconnected, EConnectionState.Connecting):
                    IsBusyText = AppResources.ConnectingToStation;
                    break;
                case (_, EConnectionState.Reconnecting):
                    IsBusyText = AppResources.Reconnecting;
                    break;
                case (EConnectionState.Connecting, EConnectionState.Connected):
                    IsBusyText = AppResources.ConnectedAwaitingData;
                    break;
                case (EConnectionState.Reconnecting, EConnectionState.Connected) when !_hasInitialData:
                    IsBusyText = AppResources.ConnectedAwaitingData;
                    break;
                case (_, EConnectionState.ErrorInvalidToken):
                    IsBusyText = AppResources.InvalidSocketToken;
                    break;
                default:
                    IsBusyText = string.Empty;
                    break;
            }

            // Follows the same case order as the first switch. The two connected-while-awaiting
            // cases change nothing, so the overlay raised by ConnectToStationAsync or by the
            // reconnect stays visible.
            switch (e.OldState, e.State)
            {
                case (EConnectionState.Disconnected, EConnectionState.Connecting):
                case (_, EConnectionState.Reconnecting):
                    IsBusy = true;
                    break;
                case (EConnectionState.Connecting, EConnectionState.Connected):
                case (EConnectionState.Reconnecting, EConnectionState.Connected) when !_hasInitialData:
                    break;
                case (_, EConnectionState.ErrorInvalidToken):
                    IsBusy = true;
                    break;
                default:
                    IsBusy = false;
                    break;
            }

            // The cancel label is recomputed on every change, so leaving ErrorInvalidToken
            // restores the cancel-loading text.
            if (e.State == EConnectionState.ErrorInvalidToken)
            {
                ConnectionCancelCommandText = AppResources.Logout;
            }
            else
            {
                ConnectionCancelCommandText = AppResources.CancelLoadingText;
            }
        }

        /// <summary>
        /// LED states are reset first. The custom fields are then stored for later language changes
        /// and their texts refilled. Finally both permission flags are updated before
        /// SetPermissions recomputes the panel state.
        /// </summary>
        private void OnConnectionConfirmationMessage(ConnectionConfirmationMessage ccm)
        {
            StationLeds.ResetLedStates();
            _customStationFields = ccm.CustomStationFields;
            SetCustomFieldTexts();
            _operationAllowed = ccm.OperationAllowed;
            _geoCheckEnabled = ccm.GeoCheckEnabled;
            SetPermissions();
        }

        /// <summary>
        /// Processes a batch of entries in order. Display entries update texts, layout or
        /// highlighting, and LED entries update both the station state and the LED view model.
        /// After the whole batch, StartFlashingTimer checks again whether anything flashes, so a
        /// batch that switches off the last flashing item also stops the timer.
        /// </summary>
        private void OnMessISPVM_SPI(MessISPVM_SPI mess)
        {
            foreach (var msg in mess.SPIMessage)
            {
                if (msg.Object == MessISPVM_SPIMessage.ObjectTyp.Display)
                {
                    ISPVM_SPI_Display displayData = msg.DataDisplay;
                    var cmd = msg.Command;

                    // Each handled case ends with continue, which moves on to the next entry.
                    // Commands 2 and 5, and any unmatched value such as 6 with a column other than
                    // 1, skip the entry without effect.
                    switch (cmd)
                    {
                        case 2:
                            continue;

                        case 5:
                            continue;

                            // clear screen
                        case 0:
                            // A full-screen clear resets every text of viewports 0 to 10, whatever
                            // the layout. SetDisplayAlign runs before SetDisplayLayout, so a
                            // viewport list in this message is still mapped with the previous
                            // LayoutNumber, while the alignment already uses the new layout
                            // number.
                            ClearDisplay();
                            SetDisplayAlign(msg.DataDisplay);
                            SetDisplayLayout(msg.DataDisplay.Layoutnummer);
                            continue;

                            // clear viewport
                        case 1:
                            ClearDisplay(msg.DataDisplay.ViewPortList);
                            SetDisplayAlign(msg.DataDisplay);
                            continue;

                            // set cursor
                        case 3:
                            SetCursor(msg.DataDisplay);
                            continue;

                            // clear cursor
                        case 4:
                            ClearCursor(msg.DataDisplay);
                            continue;

                            // set text at position
                        case 6 when displayData.Column == 1:
                            // The first such text ends the initial wait. With _hasInitialData set,
                            // later reconnects skip the awaiting-data state, and IsBusy is
                            // switched off here rather than in the connection handler.
                            _hasInitialData = true;

                            if (IsBusy) IsBusy = false;

                            foreach (var hyperText in GetViewPortDisplayHyperTexts(displayData.Viewport,
                                displayData.Line))
                            {
                                WriteStationDisplayLine(hyperText, displayData.TextString);

                                // flagClr switches off flashing for the line. flagCur is copied to
                                // FlashingCursor on every write, so a write without it turns the
                                // cursor flag off.
                                if (displayData.flagClr)
                                    hyperText.IsFlashing = false;

                                hyperText.FlashingCursor = displayData.flagCur;
                            }

                            continue;

                            // invert color
                        case 11:
                            // Only viewports 0 to 4 can be inverted. Any other viewport leaves the
                            // current highlight as it is.
                            if (displayData.Viewport == 0)
                            {
                                ApplyInvertHyperText(_displaySubText1);
                            }
                            else if (displayData.Viewport == 1)
                            {
                                ApplyInvertHyperText(_displaySubText2);
                            }
                            else if (displayData.Viewport == 2)
                            {
                                ApplyInvertHyperText(_displaySubText3);
                            }
                            else if (displayData.Viewport == 3)
                            {
                                ApplyInvertHyperText(_displaySubText4);
                            }
                            else if (displayData.Viewport == 4)
                            {
                                ApplyInvertHyperText(_displaySubText5);
                            }

                            continue;
                    }
                }
                else if (msg.Object == MessISPVM_SPIMessage.ObjectTyp.LED)
                {
                    // The LED number and command pass through unchanged to the LED view model.
                    CurrentStationState.ApplyMessage(msg);
                    StationLeds.ApplyLedStatusCommand(msg.DataLed.Lednummer, msg.Command);
                }
            }

            StartFlashingTimer();
        }


        /// <summary>
        /// The lock keeps the stored state and the permission recomputation together when location
        /// updates overlap.
        /// </summary>
        private void OnMessUserStationLocationChangedMessage(UserStationLocationChangedMessage obj)
        {
            lock (_syncGeoLocationState)
            {
                _geoLocationState = obj.In;
                SetPermissions();
            }
        }

        private void OnLanlalorInterventionTimerMessage(LANLALORInterventionTimerMessage obj)
        {
            // An inactive timer clears the value to null; an active one shows its remaining value
            // as text via ToString.
            CurrentStationState.CurrentInterventionTimer = obj.IsActive ? obj.Remaining.ToString() : null;
        }

        private void OnLanlalorStatusMessage(LANLALORStatusMessage obj)
        {
            // Only the set-language status is handled. Its StatusText carries the language id that
            // SetViewPortLanguage and GetCustomFieldText use.
            if (obj.LANLALORStatusCode == LANLALORStatusCodes.SetLanguage)
            {
                SetViewPortLanguage(obj.StatusText);
            }
        }

        /// <summary>
        /// A text is reversed only when its AllowRtl is true and Rtl is on. The reversal works per
        /// UTF-16 character, so "abc" is stored as "cba".
        /// </summary>
        private void WriteStationDisplayLine(StationDisplayHyperText stationDisplayHyperText, string text)
        {
            stationDisplayHyperText.Text = stationDisplayHyperText.AllowRtl && Rtl ? ReverseText(text) : text;
        }

        private string ReverseText(string text)
        {
            var charArray = text.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Each text is looked up again with the current language id, so this must run after
        /// _currentLangCode changes.
        /// </summary>
        private void SetCustomFieldTexts()
        {
            DisplayDynamicFieldLeft.Text = GetCustomFieldText(_customStationFields, "43");
            DisplayDynamicFieldRight.Text = GetCustomFieldText(_customStationFields, "44");
            DisplayDynamicLedCaptionLeftText.Text = GetCustomFieldText(_customStationFields, "26");
            DisplayDynamicLedCaptionRightText.Text = GetCustomFieldText(_customStationFields, "29");
        }

        /// <summary>
        /// Splits the field value on ';' and picks the segment for the current language number.
        /// Trace with value "1=Stop;2=Halt" and language "2": two segments are not fewer than 2,
        /// the segment "2=Halt" matches, and "Halt" is returned. Language "0" is read as 1. A
        /// language number larger than the segment count, a missing key and a null list each return
        /// an empty string.
        /// </summary>
        private string GetCustomFieldText(List<CustomStationField> csf, string key)
        {
            if (csf == null)
                return string.Empty;

            // If several fields share a key, only the first one is used.
            CustomStationField f = csf.FirstOrDefault(p => p.CustomFieldKey == key);
            if (f != null)
            {
                string[] customFieldText = f.CustomFieldValue.Split(';');
                // Convert.ToInt32 requires _currentLangCode to hold a number, and it is stored
                // exactly as received in the status message.
                var langCodeNumber = Convert.ToInt32(_currentLangCode);
                if(_currentLangCode == "0")
                    langCodeNumber = 1; //if language code is 0 use the default language code 1

                //if no valid array index found , do not return any text
                if (customFieldText.Length < langCodeNumber)
                    return string.Empty;

                // Segments are scanned in order. The first one containing the "n=" pattern wins,
                // and every occurrence of that pattern is removed from it.
                foreach (var ft in customFieldText)
                    if (Regex.IsMatch(ft, $"{langCodeNumber}="))
                        return Regex.Replace(ft, $"{langCodeNumber}=", "");
            }

            return string.Empty;
        }

        /// <summary>
        /// All five sub texts are reset before the new one is inverted, so at most one of them is
        /// inverted at a time.
        /// </summary>
        private void ApplyInvertHyperText(StationDisplayHyperText hyperTextControl)
        {
            ResetInvertHyperTexts();
            hyperTextControl.InvertColor();
        }

        private void ResetInvertHyperTexts()
        {
            DisplaySubText1.ResetColor();
            DisplaySubText2.ResetColor();
            DisplaySubText3.ResetColor();
            DisplaySubText4.ResetColor();
            DisplaySubText5.ResetColor();
        }

        /// <summary>
        /// Without a list, the reset covers viewports 0 to 10 with every line and ignores the
        /// layout, giving the same 23 texts as GetAllDisplayHyperTexts. With a list, only those
        /// viewports, mapped under the current layout, are reset.
        /// </summary>
        private void ClearDisplay(int[] viewportList = null)
        {
            if (viewportList == null)
            {
                var hyperTexts = new List<StationDisplayHyperText>();
                for (int i = 0; i <= 10; i++)
                {
                    hyperTexts.AddRange(GetViewPortDisplayHyperTexts(i, ignoreLayoutnumber: true));
                }

                foreach (var hyperText in hyperTexts)
                    hyperText.Reset();
            }
            else
            {
                foreach (var hyperText in GetViewPortsDisplayHyperTexts(viewportList))
                    hyperText.Reset();
            }
        }

        /// <summary>
        /// With a viewport list, the listed viewports are aligned under the current layout. Without
        /// one, only the four main DisplayText lines change, and the sub, top and sidebar texts
        /// keep their alignment.
        /// </summary>
        private void SetDisplayAlign(ISPVM_SPI_Display displayData)
        {
            var textAlignment = GetDisplayTextAlignment(displayData.Layoutnummer);

            if (displayData.ViewPortList != null)
            {
                foreach (var hyperText in GetViewPortsDisplayHyperTexts(displayData.ViewPortList))
                    hyperText.TextAlignment = textAlignment;
            }
            else
            {
                DisplayText1.TextAlignment = textAlignment;

                DisplayText2.TextAlignment = textAlignment;

                DisplayText3.TextAlignment = textAlignment;

                DisplayText4.TextAlignment = textAlignment;
            }
        }

        /// <summary>
        /// Liefert den Type <see cref="TextAlignment"/> entsprechend der Layoutnummer.
        /// </summary>
        /// <param name="layoutnumber">Die Layoutnummer aus der letzten MessISPVM_Display Nachricht.</param>
        /// <returns>Eine Instanz vom Type <see cref="TextAlignment"/>.</returns>
        private TextAlignment GetDisplayTextAlignment(byte layoutnumber)
        {
            switch (layoutnumber)
            {
                default:
                    return TextAlignment.Start;

                case 4: //Zentriert
                    return TextAlignment.Center;

                case 8: // Rechts
                    return TextAlignment.End;
            }
        }

        /// <summary>
        /// LayoutNumber is stored for every value, but only values 1 to 5 change the grid; any
        /// other value keeps the previous widths and margins. For 0 the viewport mapping stays as
        /// in layout 1, and for values above 5 no viewport maps at all. Layouts 3 and 4 share one
        /// arrangement, and layout 1 differs from it only by giving columns 3 and 4 auto width
        /// instead of zero.
        /// </summary>
        private void SetDisplayLayout(byte dataDisplayLayoutnummer)
        {
            LayoutNumber = dataDisplayLayoutnummer;
            switch (dataDisplayLayoutnummer)
            {
                case 1:
                    GridMarginDisplayColumn1 = new Thickness(5, 0);
                    GridMarginDisplayColumn2 = new Thickness(5, 0);
                    GridMarginDisplayColumn3 = new Thickness(0);
                    GridMarginDisplayColumn4 = new Thickness(0);

                    GridWidthDisplayColumn1 = new GridLength(1, GridUnitType.Star);
                    GridWidthDisplayColumn2 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn3 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn4 = new GridLength(1, GridUnitType.Auto);
                    break;

                case 3:
                case 4:
                    GridMarginDisplayColumn1 = new Thickness(5, 0);
                    GridMarginDisplayColumn2 = new Thickness(5, 0);
                    GridMarginDisplayColumn3 = new Thickness(0);
                    GridMarginDisplayColumn4 = new Thickness(0);

                    GridWidthDisplayColumn1 = new GridLength(1, GridUnitType.Star);
                    GridWidthDisplayColumn2 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn3 = new GridLength(0, GridUnitType.Absolute);
                    GridWidthDisplayColumn4 = new GridLength(0, GridUnitType.Absolute);
                    break;

                // Layout 2 hides column 1 and gives the remaining width to column 3.
                case 2:
                    GridMarginDisplayColumn1 = new Thickness(0);
                    GridMarginDisplayColumn2 = new Thickness(5, 0);
                    GridMarginDisplayColumn3 = new Thickness(5, 0);
                    GridMarginDisplayColumn4 = new Thickness(5, 0);

                    GridWidthDisplayColumn1 = new GridLength(0, GridUnitType.Absolute);
                    GridWidthDisplayColumn2 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn3 = new GridLength(1, GridUnitType.Star);
                    GridWidthDisplayColumn4 = new GridLength(1, GridUnitType.Auto);
                    break;


                // Layout 5 hides column 4 and gives the remaining width to column 2.
                case 5:
                    GridMarginDisplayColumn1 = new Thickness(5, 0);
                    GridMarginDisplayColumn2 = new Thickness(5, 0);
                    GridMarginDisplayColumn3 = new Thickness(5, 0);
                    GridMarginDisplayColumn4 = new Thickness(0);

                    GridWidthDisplayColumn1 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn2 = new GridLength(1, GridUnitType.Star);
                    GridWidthDisplayColumn3 = new GridLength(1, GridUnitType.Auto);
                    GridWidthDisplayColumn4 = new GridLength(0, GridUnitType.Absolute);
                    break;
            }
        }

        private List<StationDisplayHyperText> GetViewPortsDisplayHyperTexts(int[] viewPorts,
            bool ignoreLayoutNumber = false)
        {
            var result = new List<StationDisplayHyperText>();
            if (viewPorts == null || viewPorts.Length == 0)
                return result;

            foreach (var viewPort in viewPorts)
            {
                result.AddRange(GetViewPortDisplayHyperTexts(viewPort, 0, ignoreLayoutNumber));
            }

            return result;
        }

        /// <summary>
        /// Built on first use with ignoreLayoutNumber set, so the current layout does not matter;
        /// later calls return the same list. It holds the instances present at that first call, so
        /// replacing a display property afterwards would leave the old instance in the flashing
        /// set.
        /// </summary>
        private List<StationDisplayHyperText> GetAllDisplayHyperTexts()
        {
            if (_allHyperTexts.Count == 0)
            {
                _allHyperTexts = GetViewPortsDisplayHyperTexts(new[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10}, true);
            }

            return _allHyperTexts;
        }


        /// <summary>
        /// Maps a viewport number (0 to 10) and a line (0 for all lines, 1 to 4 for one line) onto
        /// display texts according to LayoutNumber. Viewports 0 to 6 map the same way in every
        /// handled layout, while 7 to 10 change meaning between layouts. A viewport outside 0 to
        /// 10, a line above 4, or a LayoutNumber above 5 gives an empty list, so writes aimed there
        /// are dropped. ignoreLayoutnumber forces the standard mapping.
        /// </summary>
        private List<StationDisplayHyperText> GetViewPortDisplayHyperTexts(int viewPort, int line = 0,
            bool ignoreLayoutnumber = false)
        {
            var result = new List<StationDisplayHyperText>();

            //if no special printing mode is set 
            if (LayoutNumber == 0 || LayoutNumber == 1 || LayoutNumber == 3 || LayoutNumber == 4 || ignoreLayoutnumber)
            {
                switch (viewPort)
                {
                    case 0:
                        result.Add(DisplaySubText1);
                        break;
                    case 1:
                        result.Add(DisplaySubText2);
                        break;
                    case 2:
                        result.Add(DisplaySubText3);
                        break;
                    case 3:
                        result.Add(DisplaySubText4);
                        break;
                    case 4:
                        result.Add(DisplaySubText5);
                        break;
                    case 5:
                        result.Add(DisplayTopText1);
                        break;
                    case 6:
                        result.Add(DisplayTopText2);
                        break;
                    case 7:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplayText1);
                                break;

                            case 2:
                                result.Add(DisplayText2);
                                break;

                            case 3:
                                result.Add(DisplayText3);
                                break;

                            case 4:
                                result.Add(DisplayText4);
                                break;

                            case 0:
                                result.Add(DisplayText1);
                                result.Add(DisplayText2);
                                result.Add(DisplayText3);
                                result.Add(DisplayText4);
                                break;
                        }

                        break;
                    case 8:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebarText1);
                                break;

                            case 2:
                                result.Add(DisplaySidebarText2);
                                break;

                            case 3:
                                result.Add(DisplaySidebarText3);
                                break;

                            case 4:
                                result.Add(DisplaySidebarText4);
                                break;

                            case 0:
                                result.Add(DisplaySidebarText1);
                                result.Add(DisplaySidebarText2);
                                result.Add(DisplaySidebarText3);
                                result.Add(DisplaySidebarText4);
                                break;
                        }

                        break;
                    case 9:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebar2Text1);
                                break;

                            case 2:
                                result.Add(DisplaySidebar2Text2);
                                break;

                            case 3:
                                result.Add(DisplaySidebar2Text3);
                                break;

                            case 4:
                                result.Add(DisplaySidebar2Text4);
                                break;

                            case 0:
                                result.Add(DisplaySidebar2Text1);
                                result.Add(DisplaySidebar2Text2);
                                result.Add(DisplaySidebar2Text3);
                                result.Add(DisplaySidebar2Text4);
                                break;
                        }

                        break;
                    case 10:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebar3Text1);
                                break;

                            case 2:
                                result.Add(DisplaySidebar3Text2);
                                break;

                            case 3:
                                result.Add(DisplaySidebar3Text3);
                                break;

                            case 4:
                                result.Add(DisplaySidebar3Text4);
                                break;

                            case 0:
                                result.Add(DisplaySidebar3Text1);
                                result.Add(DisplaySidebar3Text2);
                                result.Add(DisplaySidebar3Text3);
                                result.Add(DisplaySidebar3Text4);
                                break;
                        }

                        break;
                }
            }
            else if (LayoutNumber == 2)
            {
                switch (viewPort)
                {
                    case 0:
                        result.Add(DisplaySubText1);
                        break;

                    case 1:
                        result.Add(DisplaySubText2);
                        break;

                    case 2:
                        result.Add(DisplaySubText3);
                        break;

                    case 3:
                        result.Add(DisplaySubText4);
                        break;

                    case 4:
                        result.Add(DisplaySubText5);
                        break;

                    case 5:
                        result.Add(DisplayTopText1);
                        break;

                    case 6:
                        result.Add(DisplayTopText2);
                        break;

                    case 7:
                        switch (line)
                        {
                            case 0:
                                break;
                            case 1:
                                result.Add(DisplaySidebarText2);
                                break;

                            case 2:
                                result.Add(DisplaySidebarText3);
                                break;

                            case 3:
                                result.Add(DisplaySidebarText4);
                                break;
                        }

                        break;

                    case 8:
                        result.Add(DisplaySidebarText1);
                        break;

                    case 9:
                        result.Add(DisplaySidebar2Text1);
                        break;

                    case 10:
                        if (line == 1)
                            result.Add(DisplaySidebar3Text2);
                        else if (line == 2)
                            result.Add(DisplaySidebar3Text3);
                        else if (line == 3)
                            result.Add(DisplaySidebar3Text4);
                        break;
                }
            }
            else if (LayoutNumber == 5)
            {
                switch (viewPort)
                {
                    case 0:
                        result.Add(DisplaySubText1);
                        break;

                    case 1:
                        result.Add(DisplaySubText2);
                        break;

                    case 2:
                        result.Add(DisplaySubText3);
                        break;

                    case 3:
                        result.Add(DisplaySubText4);
                        break;

                    case 4:
                        result.Add(DisplaySubText5);
                        break;

                    case 5:
                        result.Add(DisplayTopText1);
                        break;

                    case 6:
                        result.Add(DisplayTopText2);
                        break;

                    case 7:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebarText1);
                                break;

                            case 2:
                                result.Add(DisplaySidebarText2);
                                break;

                            case 3:
                                result.Add(DisplaySidebarText3);
                                break;

                            case 4:
                                result.Add(DisplaySidebarText4);
                                break;

                            case 0:
                                result.Add(DisplaySidebarText1);
                                result.Add(DisplaySidebarText2);
                                result.Add(DisplaySidebarText3);
                                result.Add(DisplaySidebarText4);
                                break;
                        }

                        break;

                    case 8:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebar2Text1);
                                break;

                            case 2:
                                result.Add(DisplaySidebar2Text2);
                                break;

                            case 3:
                                result.Add(DisplaySidebar2Text3);
                                break;

                            case 4:
                                result.Add(DisplaySidebar2Text4);
                                break;

                            case 0:
                                result.Add(DisplaySidebar2Text1);
                                result.Add(DisplaySidebar2Text2);
                                result.Add(DisplaySidebar2Text3);
                                result.Add(DisplaySidebar2Text4);
                                break;
                        }

                        break;

                    case 9:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplayText1);
                                break;

                            case 2:
                                result.Add(DisplayText2);
                                break;

                            case 3:
                                result.Add(DisplayText3);
                                break;

                            case 4:
                                result.Add(DisplayText4);
                                break;

                            case 0:
                                result.Add(DisplayText1);
                                result.Add(DisplayText2);
                                result.Add(DisplayText3);
                                result.Add(DisplayText4);
                                break;
                        }

                        break;
                    case 10:
                        switch (line)
                        {
                            case 1:
                                result.Add(DisplaySidebar3Text1);
                                break;

                            case 2:
                                result.Add(DisplaySidebar3Text2);
                                break;

                            case 3:
                                result.Add(DisplaySidebar3Text3);
                                break;

                            case 4:
                                result.Add(DisplaySidebar3Text4);
                                break;

                            case 0:
                                result.Add(DisplaySidebar3Text1);
                                result.Add(DisplaySidebar3Text2);
                                result.Add(DisplaySidebar3Text3);
                                result.Add(DisplaySidebar3Text4);
                                break;
                        }

                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// The raw id is kept for custom field lookups and converted to a culture code by
        /// App.GetLangCodeById before the locale is set. Raising PropertyChanged for every runtime
        /// property makes the view re-read the resource-backed labels and every other binding. The
        /// I18N view model and the custom field texts are refreshed afterwards. Texts already on
        /// the display are not re-reversed when Rtl flips.
        /// </summary>
        private void SetViewPortLanguage(string displayDataViewPortLanguage)
        {
            _currentLangCode = displayDataViewPortLanguage;
            var langCode = App.GetLangCodeById(displayDataViewPortLanguage);
            Rtl = IsRtl(langCode);
            App.LocalizationService.SetLocale(new CultureInfo(langCode));

            foreach (var p in GetType().GetRuntimeProperties())
                OnPropertyChanged(p.Name);
            this.I18NStationViewModel.RefreshI18n();
            SetCustomFieldTexts();
        }

        /// <summary>
        /// Appends the cursor block to the end of each addressed text and marks the text as
        /// flashing; StartFlashingTimer picks this up after the batch.
        /// </summary>
        private void SetCursor(ISPVM_SPI_Display displayData)
        {
            foreach (var hyperText in GetViewPortDisplayHyperTexts(displayData.Viewport, displayData.Line))
            {
                hyperText.Text += cursorAppendix;
                hyperText.IsFlashing = true;
            }
        }

        /// <summary>
        /// Empties the whole text, not just the cursor block, and clears both flashing flags for
        /// each addressed text.
        /// </summary>
        private void ClearCursor(ISPVM_SPI_Display displayData)
        {
            foreach (var hyperText in GetViewPortDisplayHyperTexts(displayData.Viewport, displayData.Line))
            {
                hyperText.Text = string.Empty;
                hyperText.IsFlashing = false;
                hyperText.FlashingCursor = false;
            }
        }

        /// <summary>
        /// Only the exact code "he" counts as right-to-left. Any other code, including a regional
        /// variant, is treated as left-to-right.
        /// </summary>
        private static bool IsRtl(string langCode)
        {
            return langCode == "he";
        }

        /// <summary>
        /// LEDs are checked first, and the display texts only if no LED flashes. A running timer
        /// with something flashing is kept, a running timer with nothing flashing is stopped, an
        /// idle state with nothing flashing does nothing, and an idle state with something flashing
        /// starts a new timer.
        /// </summary>
        private void StartFlashingTimer()
        {
            var isAnythingFlashing = StationLeds.StationLedModels.Any(p => p.Value.IsFlashing);
            if (!isAnythingFlashing)
                isAnythingFlashing = GetAllDisplayHyperTexts().Any(p => p.IsFlashing);

            if (_isFlashingTimerActive && isAnythingFlashing)
                return;
            
            if (!isAnythingFlashing && _isFlashingTimerActive)
            {
                StopFlashingTimer();
                return;
            }
            
            if (!isAnythingFlashing)
                return;
            
            _isFlashingTimerActive = true;
            // Each start gets a new generation, so a timer from an earlier start that is still
            // scheduled stops at its next tick even if the flag has been set again.
            var generation = ++_flashingTimerGeneration;
            // The timer is started from the main thread. Each 800 ms tick calls Flash on every LED
            // model and every display text, whether or not it is flashing.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Device.StartTimer keeps firing while the callback returns true. Returning false
                // once the flag clears or a newer timer has started is the only way this timer
                // ends, because it keeps no handle that StopFlashingTimer could cancel.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(800),
                    () =>
                    {
                        if (!_isFlashingTimerActive || generation != _flashingTimerGeneration)
                            return false;

                        foreach (var ledModel in StationLeds.StationLedModels)
                            ledModel.Value.Flash();

                        foreach (var displayTextModel in GetAllDisplayHyperTexts())
                            displayTextModel.Flash();

                        return true;
                    });
            });
        }

        /// <summary>
        /// Clearing the flag lets the running timer end at its next tick. LED models are reset and
        /// every display text stops flashing, while FlashingCursor is left as it is.
        /// </summary>
        private void StopFlashingTimer()
        {
            _isFlashingTimerActive = false;
            foreach (var ledModel in StationLeds.StationLedModels)
                ledModel.Value.ResetState();

            foreach (var displayTextModel in GetAllDisplayHyperTexts())
                displayTextModel.IsFlashing = false;
        }

        /// <summary>
        /// Permissions are granted only when the station allows operation and either no geo check
        /// is required or the last location state is On. Example: operation allowed, geo check
        /// enabled and any location state other than On gives denied, with opacity 0.5.
        /// </summary>
        private void SetPermissions()
        {
            bool permissionsGranted = false;
            if (_operationAllowed)
            {
                permissionsGranted = !_geoCheckEnabled || _geoLocationState == GeoLocationState.On;
            }

            if (permissionsGranted)
            {
                PermissionEnabled = true;
                PermissionOpacity = 1;
                SwipeEnabled = true;
            }
            else
            {
                PermissionEnabled = false;
                PermissionOpacity = 0.5;
                SwipeEnabled = true;
            }
        }
    }
}

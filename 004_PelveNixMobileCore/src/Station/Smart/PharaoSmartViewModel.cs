/*
 * Mirrors a connected device's display text, LEDs and keys for binding. Connect subscribes to an
 * IDeviceCommunicator and opens it. DeviceConnected then sets the device type and builds the zone
 * LED list, and DataReceived fills the display lines and LED states and overlays error text.
 * DeviceError forwards fatal errors as a message. Each handler moves to the main thread before it
 * touches bound state. While any zone LED flashes, a one-second Xamarin timer calls Flash on
 * flashing LEDs; _flashingTimerActive and _flashingTimerGeneration are the state it shares with
 * StopTimer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.Mobile.I18n;
using PelveNix.Mobile.Services.Media;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;


namespace PelveNix.Mobile.Core.Station.Smart
{
    public class PharaoSmartViewModel : ViewModelBase
    {
        #region private field
        /// <summary>
        /// True while a timer should keep ticking; StopTimer clears it, and the timer then ends
        /// itself on its next tick.
        /// </summary>
        private bool _flashingTimerActive;
        /// <summary>
        /// Incremented on every timer start; a tick holding an older number returns false and ends
        /// its timer.
        /// </summary>
        private int _flashingTimerGeneration;

        /// <summary>
        /// Selects the display line count, the LED mapping and the error text in DataReceived; it
        /// stays BCUnknowType until DeviceConnected sets it.
        /// </summary>
        private BCType _bcType;

        private string _displayText1;

        private string _displayText2;

        private string _displayText3;

        private string _displayText4;

        private BuzzerStatus _buzzerState;

        /// <summary>
        /// The six named LEDs are kept outside Leds and are filled from the first four (BC85) or
        /// six (BC22) entries of each LED state list.
        /// </summary>
        private LedViewModel _ledActive;

        private LedViewModel _ledFault;

        private LedViewModel _ledSabotage;

        private LedViewModel _ledAlarm;

        private LedViewModel _ledReady;

        private LedViewModel _ledDisabled;

        /// <summary>
        /// Its events are subscribed in Connect and removed in Disconnect.
        /// </summary>
        private IDeviceCommunicator _deviceCommunicator;

        private readonly PharaoSmartAudioSettings _audioSettings;
        /// <summary>
        /// Zone LEDs, rebuilt on each DeviceConnected; for BC85 each label appears twice in a row.
        /// </summary>
        private readonly ObservableCollection<LedViewModel> _leds = new ObservableCollection<LedViewModel>();

        /// <summary>
        /// Pairs built lazily from Leds by the Bc85Leds getter; clearing the collection makes the
        /// next read rebuild it.
        /// </summary>
        private readonly ObservableCollection<Bc85LedPairLedView> _bc85Leds =
            new ObservableCollection<Bc85LedPairLedView>();

        /// <summary>
        /// Null when no IAudioService is registered in SimpleIoc at construction time.
        /// </summary>
        private IAudioService _audioService;
        #endregion

        #region constructors
        public PharaoSmartViewModel(IDeviceCommunicator deviceCommunicator, PharaoSmartAudioSettings audioSettings)
        {
            // BCUnknowType is already the field's default, so this assignment raises no change
            // notification.
            BcType = BCType.BCUnknowType;
            // Stays busy until DeviceConnected clears it.
            IsBusy = true;

            // Each LED starts Off with the default colour; they are created here so the six
            // properties are non-null before any data arrives.
            LedAlarm = new LedViewModel();
            LedActive = new LedViewModel();
            LedDisabled = new LedViewModel();
            LedFault = new LedViewModel();
            LedReady = new LedViewModel();
            LedSabotage = new LedViewModel();
            

            _deviceCommunicator = deviceCommunicator;
            // CanExecuteKeyDownCommand always allows execution; both methods are virtual.
            KeyDownCommand = new Command(ExecuteKeyDownCommand, CanExecuteKeyDownCommand);

            _audioSettings = audioSettings;

            // Resolved once here; a service registered later is not picked up.
            if (SimpleIoc.Default.IsRegistered<IAudioService>())
            {
                _audioService = SimpleIoc.Default.GetInstance<IAudioService>();
            }
        }
        #endregion

        #region public properties
        public BCType BcType
        {
            get => _bcType;
            set
            {
                if (_bcType == value) return;
                _bcType = value;
                OnPropertyChanged();
            }
        }

        #region display leds

        public LedViewModel LedActive
        {
            get => _ledActive;
            set
            {
                if (_ledActive == value) return;
                _ledActive = value;
                OnPropertyChanged();
            }
        }

        public LedViewModel LedFault
        {
            get => _ledFault;
            set
            {
                if (_ledFault == value) return;
                _ledFault = value;
                OnPropertyChanged();
            }
        }

        public LedViewModel LedSabotage 
        { 
            get => _ledSabotage;
            set
            {
                if (_ledSabotage == value) return;
                _ledSabotage = value;
                OnPropertyChanged();
            }
        }

        public LedViewModel LedAlarm
        {
            get => _ledAlarm;
            set
            {
                if (_ledAlarm == value) return;
                _ledAlarm = value;
                OnPropertyChanged();
            }
        }

        public LedViewModel LedReady
        {
            get => _ledReady;
            set
            {
                if (_ledReady == value) return;
                _ledReady = value;
                OnPropertyChanged();
            }
        }

        public LedViewModel LedDisabled
        {
            get => _ledDisabled;
            set
            {
                if (_ledDisabled == value) return;
                _ledDisabled = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// The same collection for the object's lifetime; it is cleared and refilled, never
        /// replaced, so bindings keep one reference.
        /// </summary>
        public ObservableCollection<LedViewModel> Leds => _leds;

        public string DisplayText1
        {
            get => _displayText1;
            set
            {
                if (_displayText1 == value) return;
                _displayText1 = value;
                OnPropertyChanged();
            }
        }

        public string DisplayText2
        {
            get => _displayText2;
            set
            {
                if (_displayText2 == value) return;
                _displayText2 = value;
                OnPropertyChanged();
            }
        }

        public string DisplayText3
        {
            get => _displayText3;
            set
            {
                if (_displayText3 == value) return;
                _displayText3 = value;
                OnPropertyChanged();
            }
        }

        public string DisplayText4
        {
            get => _displayText4;
            set
            {
                if (_displayText4 == value) return;
                _displayText4 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Auto-property: assigning it raises no PropertyChanged, unlike the display texts.
        /// </summary>
        public bool[][] DisplayCharFlash { get; set; }

        public BuzzerStatus BuzzerState
        {
            get => _buzzerState;
            set
            {
                if (_buzzerState == value) return;
                _buzzerState = value;
                OnPropertyChanged();
                // The switch only validates. An integer cast outside the four named members, such
                // as (BuzzerStatus)7, is stored and announced first, and then throws
                // ArgumentOutOfRangeException.
                switch (_buzzerState)
                {
                    case BuzzerStatus.unknow:
                    case BuzzerStatus.off:
                    case BuzzerStatus.on:
                    case BuzzerStatus.alternate:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public ObservableCollection<Bc85LedPairLedView> Bc85Leds
        {
            get
            {
                // Builds only when no pairs exist yet and Leds has entries, so repeated reads
                // reuse the same pairs until the next clear.
                if (Leds != null && _bc85Leds.Count == 0 && Leds.Count > 0)
                {
                    // Steps by two over at most the first 16 LEDs, giving at most 8 pairs.
                    // Example: 6 LEDs give pairs (0,1), (2,3) and (4,5); 5 LEDs give a last pair
                    // whose Led2 is null from ElementAtOrDefault.
                    for (int i = 0; i < (Leds.Count > 16 ? 16 : Leds.Count); i+=2)
                    {
                        var ledView = new Bc85LedPairLedView();
                        ledView.Led1 = Leds.ElementAtOrDefault(i);
                        ledView.Led2 = Leds.ElementAtOrDefault(i + 1);
                        // The pair takes the text of its first LED; with BC85 both LEDs of a pair
                        // carry the same text.
                        ledView.Text = Leds[i].Text;
                        _bc85Leds.Add(ledView);
                    }
                }

                return _bc85Leds;
            }
        }
        #endregion

        #region private methods
        private void DeviceCommunicatorOnDeviceConnected(object sender, DeviceConnectedEventArgs e)
        {
            // The lists are bound and enumerated by the flashing timer on the main thread, so an
            // event raised on another thread is handled there.
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => DeviceCommunicatorOnDeviceConnected(sender, e));
                return;
            }

            // Set before the loop, which reads it to decide whether each label is added twice.
            BcType = e.BcType;
            // Both lists are cleared, so the pairs are rebuilt from the new Leds on the next
            // Bc85Leds read.
            Leds.Clear();
            _bc85Leds.Clear();
            // With no labels, the lists stay empty and no Bc85Leds notification is raised.
            if (e.LedText != null)
            {
                foreach (var text in e.LedText)
                {
                    Leds.Add(new LedViewModel() { Text = text});
                    // BC85 gets two LEDs per label, which the Bc85Leds getter groups into one
                    // pair.
                    if (BcType == BCType.BC85Type)
                    {
                        Leds.Add(new LedViewModel() { Text = text });
                    }
                }

                // Tells bindings to read Bc85Leds again, which rebuilds the pairs from the new
                // list.
                OnPropertyChanged(nameof(Bc85Leds));
            }

            // Cleared even when no labels arrived.
            IsBusy = false;
        }

        private void DeviceCommunicatorOnDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Same main-thread move as DeviceConnected; the handler calls itself again there.
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => DeviceCommunicatorOnDataReceived(sender, e));
                return;
            }

            // A null event or null data is ignored and leaves the previous display in place.
            if (e?.Data == null)
            {
                return;
            }

            try
            {
                DisplayText1 = e.Data.DisplayText.Length >= 1 ? e.Data.DisplayText[0].Trim() : string.Empty;
                DisplayText2 = e.Data.DisplayText.Length >= 2 ? e.Data.DisplayText[1].Trim() : string.Empty;
                if (BcType == BCType.BC85Type)
                {
                    DisplayText3 = e.Data.DisplayText.Length >= 3 ? e.Data.DisplayText[2].Trim() : string.Empty;
                    DisplayText4 = e.Data.DisplayText.Length >= 4 ? e.Data.DisplayText[3].Trim() : string.Empty;
                }

                DisplayCharFlash = e.Data.DisplayCharFlash;

                // While the type is still unknown no LED is updated, since the mapping depends on
                // it.
                if (BcType != BCType.BCUnknowType)
                {
                    if (e.Data.LedStates != null)
                    {
                        // The first 4 (BC85) or 6 (BC22) states are system LEDs; the rest are zone
                        // LEDs.
                        var systemLedCount = BcType == BCType.BC85Type ? 4 : 6;

                        for (var i = 0; i < systemLedCount; i++)
                        {
                            // A short list leaves the missing system LEDs unchanged.
                            if (e.Data.LedStates.Count > i)
                            {
                                // Index to LED: for BC22, 0 Alarm, 1 Disabled, 2 Ready, 3
                                // Sabotage, 4 Fault, 5 Active; for BC85, 0 Fault, 1 Sabotage, 2
                                // Alarm, 3 Active. BC85 sets no Ready or Disabled LED here.
                                switch (i)
                                {
                                    case 0:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedAlarm.State = e.Data.LedStates[i];
                                        } else if (BcType == BCType.BC85Type)
                                        {
                                            LedFault.State = e.Data.LedStates[i];
                                        }
                                        break;

                                    case 1:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedDisabled.State = e.Data.LedStates[i];
                                        }
                                        else if (BcType == BCType.BC85Type)
                                        {
                                            LedSabotage.State = e.Data.LedStates[i];
                                        }
                                        break;

                                    case 2:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedReady.State = e.Data.LedStates[i];
                                        }
                                        else if (BcType == BCType.BC85Type)
                                        {
                                            LedAlarm.State = e.Data.LedStates[i];
                                        }

                                        break;

                                    case 3:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedSabotage.State = e.Data.LedStates[i];
                                        }
                                        else if (BcType == BCType.BC85Type)
                                        {
                                            LedActive.State = e.Data.LedStates[i];
                                        }
                                        break;

                                    case 4:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedFault.State = e.Data.LedStates[i];
                                        }
                                        break;

                                    case 5:
                                        if (BcType == BCType.BC22Type)
                                        {
                                            LedActive.State = e.Data.LedStates[i];
                                        }
                                        break;

                                    default:
                                        if (Leds.Count > i + 1)
                                        {
                                            Leds[i].State = e.Data.LedStates[i];
                                        }
                                        break;
                                }
                            }
                        }

                        //Anzeigeleds Zone
                        var j = 0;
                        // BC22: state i from index 6 onward goes to Leds[i - 6]; extra states with
                        // no matching LED are skipped.
                        if (BcType == BCType.BC22Type)
                        {
                            for (var i = systemLedCount; i < e.Data.LedStates.Count; i++)
                            {
                                var led = Leds.ElementAtOrDefault(j);
                                if (led != null)
                                {
                                    led.State = e.Data.LedStates[i];
                                }

                                j++;
                            }
                        }
                        else if (BcType == BCType.BC85Type)
                        {
                            // BC85: eight pairs, with pair j taking state 4 + j for Led1 and 12 +
                            // j for Led2. For example, pair 0 reads states 4 and 12, and pair 7
                            // reads 11 and 19. When pairs exist, a list shorter than 20 entries
                            // throws here, and the catch below reports it.
                            for (var i = systemLedCount; i < systemLedCount + 8; i++)
                            {

                                // Reading Bc85Leds may build the pairs on first use.
                                var led = Bc85Leds.ElementAtOrDefault(j);
                                if (led != null)
                                {
                                    if (led.Led1 != null)
                                    {
                                        led.Led1.State = e.Data.LedStates[i];
                                    }

                                    if (led.Led2 != null)
                                    {
                                        led.Led2.State = e.Data.LedStates[i + 8];
                                    }
                                }

                                j++;
                            }
                        }

                     
                    }
                }

                // Only the zone LEDs in Leds decide whether the timer runs.
                if (Leds.Any(p => p.IsFlashing))
                {
                    // Does nothing when a timer is already active, so repeated data keeps a single
                    // timer.
                    InitFlashingTimer();
                }
                else
                {
                    // Only clears the flag; the running timer ends at its next tick.
                    StopTimer();
                }

                // Error text is written after the received lines, so it replaces them; OK, DigiPW,
                // Timeout and Disconnect leave the received text in place.
                if (BcType == BCType.BC22Type)
                {
                    // BC22 uses localized two-line texts from AppResources.
                    switch (e.Data.Error)
                    {
                        case ErrorNr.Kommunikation:
                            DisplayText1 = AppResources.Bc22_Error_Communication_1;
                            DisplayText2 = AppResources.Bc22_Error_Communication_2;
                            break;
                        case ErrorNr.ServerBusy:
                            DisplayText1 = AppResources.Bc22_Error_ServerBusy_1;
                            DisplayText2 = AppResources.Bc22_Error_ServerBusy_2;
                            break;
                        case ErrorNr.MCProWin:
                            DisplayText1 = AppResources.Bc22_Error_McProWin_1;
                            DisplayText2 = AppResources.Bc22_Error_McProWin_2;
                            break;
                        case ErrorNr.LogIn:
                            DisplayText1 = AppResources.Bc22_Error_LogIn_1;
                            DisplayText2 = AppResources.Bc22_Error_LogIn_2;
                            break;
                        case ErrorNr.BCAddresse:
                            DisplayText1 = AppResources.Bc22_Error_BcAddress_1;
                            DisplayText2 = AppResources.Bc22_Error_BcAddress_2;
                            break;
                        case ErrorNr.CloudConnection:
                            DisplayText1 = AppResources.Bc22_Error_CloudConnection_1;
                            DisplayText2 = AppResources.Bc22_Error_CloudConnection_2;
                            break;
                        case ErrorNr.CloudNetDevice:
                            DisplayText1 = AppResources.Bc22_Error_CloudNetDevice_1;
                            DisplayText2 = AppResources.Bc22_Error_CloudNetDevice_2;
                            break;
                        case ErrorNr.CloudBusy:
                        case ErrorNr.CloudPWBusy:
                            DisplayText1 = AppResources.Bc22_Error_CloudBusy_1;
                            DisplayText2 = AppResources.Bc22_Error_CloudBusy_2;
                            break;
                    }
                }
                else if (BcType == BCType.BC85Type)
                {
                    // BC85 uses fixed four-line texts instead of resources; CloudBusy and
                    // CloudPWBusy share one message, as they do for BC22.
                    switch (e.Data.Error)
                    {
                        case ErrorNr.Kommunikation:
                            DisplayText1 = string.Empty;
                            DisplayText2 = "Keine Verbindung zur";
                            DisplayText3 = "Alarmanlage!";
                            DisplayText4 = string.Empty;
                            break;
                        case ErrorNr.ServerBusy:
                            DisplayText1 = "Bedienung aktiv!    ";
                            DisplayText2 = string.Empty;
                            DisplayText3 = "Keine zweite Ver-    ";
                            DisplayText4 = "bindung möglich!";
                            break;
                        case ErrorNr.MCProWin:
                            DisplayText1 = "Servicebetrieb!";
                            DisplayText2 = string.Empty;
                            DisplayText3 = "Bedienung nicht";
                            DisplayText4 = "möglich!";
                            break;
                        case ErrorNr.LogIn:
                            DisplayText1 = string.Empty;
                            DisplayText2 = "  Falsches";
                            DisplayText3 = "  Kennwort!";
                            DisplayText4 = string.Empty;
                            break;
                        case ErrorNr.BCAddresse:
                            DisplayText1 = string.Empty;
                            DisplayText2 = " BC85 Adresse    ";
                            DisplayText3 = " bereits belegt! ";
                            DisplayText4 = string.Empty;
                            break;
                        case ErrorNr.CloudConnection:
                            DisplayText1 = string.Empty;
                            DisplayText2 = "Keine Verbindung";
                            DisplayText3 = "zur Cloud!";
                            DisplayText4 = string.Empty;
                            break;
                        case ErrorNr.CloudNetDevice:
                            DisplayText1 = string.Empty;
                            DisplayText2 = "Keine Verbindung zum";
                            DisplayText3 = "Net-Device-Server!";
                            DisplayText4 = string.Empty;
                            break;
                        case ErrorNr.CloudBusy:
                        case ErrorNr.CloudPWBusy:
                            DisplayText1 = string.Empty;
                            DisplayText2 = "Net-Device-Server";
                            DisplayText3 = "mit Cloud verbunden!";
                            DisplayText4 = string.Empty;
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception anywhere above is reported through ShowErrorDialog; the changes
                // made before it stay applied.
                ShowErrorDialog(exception.Message, AppResources.Error, null);
            }
        }

        private void DeviceCommunicatorOnDeviceError(object sender, DeviceErrorEventArgs e)
        {
            // Non-fatal errors are ignored. Fatal ones go out through the MvvmLight Messenger to
            // any recipient registered for DeviceCommunicatorOnFatalErrorMessage.
            if (e.IsFatal)
            {
                Messenger.Default.Send(new DeviceCommunicatorOnFatalErrorMessage(){Message = e.Message});
            }
        }

        /// <summary>
        /// Starts a single one-second timer on the main thread; the flag stops a second timer from
        /// starting, and each start numbers its timer so an older one ends when a newer one starts.
        /// </summary>
        private void InitFlashingTimer()
        {
            // The flag is set before the timer start is queued, so a second call made before the
            // main thread runs the queued start still sees it and returns.
            if (!_flashingTimerActive)
            {
                _flashingTimerActive = true;
                // Captured by this timer; a later start increments the counter, and this timer
                // then ends on its next tick.
                var generation = ++_flashingTimerGeneration;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        // Returning false ends the Xamarin timer, which is how StopTimer takes
                        // effect on the next tick, and how a timer stopped and started again
                        // within one interval leaves only the new one running.
                        if (_flashingTimerActive && generation == _flashingTimerGeneration)
                        {
                            // Zone LEDs: Flash toggles each flashing one, and LEDs that have
                            // stopped flashing are skipped.
                            var flashingLeds = Leds.Where(p => p != null && p.IsFlashing);
                            foreach (var led in flashingLeds)
                            {
                                led.Flash();
                            }

                            // The six named LEDs are not in Leds, so they are flashed here one by
                            // one.
                            CheckFlashingLed(LedActive);
                            CheckFlashingLed(LedAlarm);
                            CheckFlashingLed(LedDisabled);
                            CheckFlashingLed(LedFault);
                            CheckFlashingLed(LedReady);
                            CheckFlashingLed(LedSabotage);

                            return true;
                        }

                        return false;
                    });
                });
            }
        }

        /// <summary>
        /// Does the same tick work as the timer in InitFlashingTimer but checks only the flag, not
        /// the generation. Its return value follows Device.StartTimer's rule: true to keep ticking.
        /// </summary>
        private bool FlashingTimerOnTick()
        {
            if (_flashingTimerActive)
            {
                var flashingLeds = Leds.Where(p => p != null && p.IsFlashing);
                foreach (var led in flashingLeds)
                {
                    led.Flash();
                }

                CheckFlashingLed(LedActive);
                CheckFlashingLed(LedAlarm);
                CheckFlashingLed(LedDisabled);
                CheckFlashingLed(LedFault);
                CheckFlashingLed(LedReady);
                CheckFlashingLed(LedSabotage);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Null-safe wrapper; Flash itself also returns early when the LED is not flashing.
        /// </summary>
        private void CheckFlashingLed(LedViewModel led)
        {
            if (led == null)
            {
                return;
            }

            if (led.IsFlashing)
            {
                led.Flash();
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Runs Connect on a worker thread, so the handlers may fire off the UI thread; they move
        /// their work to it.
        /// </summary>
        public Task ConnectAsync(string connectionString)
        {
            return Task.Factory.StartNew(() => Connect(connectionString));
        }

        public void Connect(string connectionString)
        {
            // Called through ConnectAsync on a worker thread, the lists are cleared on the main
            // thread, where they are bound and where the events are handled.
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Leds.Clear();
                    Bc85Leds.Clear();
                });
            }
            else
            {
                Leds.Clear();
                Bc85Leds.Clear();
            }
            // Subscribed before Connect, so events raised while connecting reach the handlers.
            _deviceCommunicator.DeviceConnected += DeviceCommunicatorOnDeviceConnected;
            _deviceCommunicator.DataReceived += DeviceCommunicatorOnDataReceived;
            _deviceCommunicator.DeviceError += DeviceCommunicatorOnDeviceError;

            _deviceCommunicator.Connect(connectionString);
        }

        public void Disconnect()
        {
            // Handlers are removed first, so no event arrives during or after the teardown.
            _deviceCommunicator.DeviceConnected -= DeviceCommunicatorOnDeviceConnected;
            _deviceCommunicator.DataReceived -= DeviceCommunicatorOnDataReceived;
            _deviceCommunicator.DeviceError -= DeviceCommunicatorOnDeviceError;

            _deviceCommunicator.Disconnect();

            // Unlike Connect, these clears run on the calling thread.
            Leds.Clear();
            Bc85Leds.Clear();
            // Leaves each LED's last colour; the timer ends on its next tick.
            StopTimer();
        }

        /// <summary>
        /// Does not cancel the Xamarin timer; it clears the flag that the tick checks, so the timer
        /// returns false within about a second.
        /// </summary>
        public void StopTimer()
        {
            if (_flashingTimerActive)
            {
                _flashingTimerActive = false;
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// The command parameter becomes the key code that is sent.
        /// </summary>
        public ICommand KeyDownCommand { get; private set; }


        /// <summary>
        /// Always true, so the command is never disabled unless a subclass overrides this.
        /// </summary>
        protected virtual bool CanExecuteKeyDownCommand(object arg)
        {
            return true;
        }

        protected virtual void ExecuteKeyDownCommand(object obj)
        {
            // A null parameter sends nothing.
            if (obj == null)
            {
                return;
            }

            // Any parameter type works; its ToString result is the key code.
            var keyCode = obj.ToString();

            try
            {
                // Sends only the key-down event (true); no key-up is sent from here. If SendKey
                // throws, no sound plays and the exception goes no further.
                _deviceCommunicator.SendKey(keyCode, true);
                // A sound needs settings, PlaySounds switched on and a non-empty file name.
                if (_audioSettings != null)
                {
                    if (_audioSettings.PlaySounds && !string.IsNullOrEmpty(_audioSettings.KeyDownFile))
                    {
                        _audioService.PlayAudioFile(_audioSettings.KeyDownFile);
                    }
                }
            }
            catch (Exception )
            {
            }
        }
        #endregion
    }
}

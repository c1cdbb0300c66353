/*
 * Tracks a station's overall condition as Default, OK, Fault or Fire and derives a display colour
 * and localized text from it. ApplyMessage reads LED messages: a flashing alarm-sum LED sets Fire,
 * a flashing malfunction-sum LED sets Fault, and the matching reset returns from those states. Any
 * other non-reset message moves a Default station to OK. SetState updates colour, text and
 * CurrentState together, and CurrentState's setter keeps LastState as the latest non-Fire state so
 * that clearing a fire can return to it.
 */
using ZenteTro.Models;
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    public class StationStateViewModel : PelveNix.Mobile.Core.ViewModel.ViewModelBase
    {
        //State Text and State Color
        private Color _stateColor;
        private string _stateText;

        private StationStates _currentState;
        private StationStates _lastState;
        private string _currentInterventionTimer;
        
        public string CurrentInterventionTimer
        {
            get => _currentInterventionTimer;
            set
            {
                if (_currentInterventionTimer != value)
                {
                    _currentInterventionTimer = value;
                    OnPropertyChanged();
                }
            }
        }
        
        public Color StateColor
        {
            get => _stateColor;
            set
            {
                if (_stateColor != value)
                {
                    _stateColor = value;
                    OnPropertyChanged();
                }
            }
        }

        public string StateText
        {
            get => _stateText;
            set
            {
                if (_stateText != value)
                {
                    _stateText = value;
                    OnPropertyChanged();
                }
            }
        }

        public StationStates CurrentState
        {
            get => _currentState;
            set 
            {
                if (_currentState != value)
                {
                    _currentState = value;
                    // Fire is never stored in LastState, so after a fire LastState still holds the
                    // state it interrupted, for example Fault, and the AlarmSum reset returns
                    // there.
                    if(_currentState != StationStates.Fire)
                        LastState = _currentState;
                    OnPropertyChanged();
                }
            }
        }

        public StationStates LastState
        {
            get => _lastState;
            set
            {
                if (_lastState != value)
                {
                    _lastState = value;
                    OnPropertyChanged();
                }
            }
        }

        public enum StationStates
        {
            Default,
            OK,
            Fault,
            Fire
        }

        // Constructor
        
        public StationStateViewModel()
        {
            
        }
        
        /// <summary>
        /// Default leaves colour, text and CurrentState at their field defaults.
        /// </summary>
        public StationStateViewModel(StationStates stationState)
        {
            if (stationState == StationStates.OK)
            {
                SetState(StationStates.OK);
                return;
            }
            if (stationState == StationStates.Fire)
            {
                SetState(StationStates.Fire);
                return;
            }
            if (stationState == StationStates.Fault)
            {
                SetState(StationStates.Fault);
                return;
            }
        }

        /// <summary>
        /// Only Flash commands raise a state; On or FlashReal on AlarmSum do not set Fire.
        /// </summary>
        public void ApplyMessage(MessISPVM_SPIMessage messIspvmSpiMessage)
        {
            var ledCmd = messIspvmSpiMessage.DataLed;

            // Alarm ON

            if (messIspvmSpiMessage.Command == (byte) StationLedModel.States.Flash && ledCmd.Lednummer == (int) StationLed.AlarmSum)
            {
                SetState(StationStates.Fire);
                return;
            }

            if (messIspvmSpiMessage.Command == (byte) StationLedModel.States.Flash && ledCmd.Lednummer == (int) StationLed.MalfunctionSum)
            {
                SetState(StationStates.Fault);
                return;
            }

            // A reset of any other LED, or one that does not match the current state, changes
            // nothing; the Default-to-OK step below applies only to non-reset messages.
            if (messIspvmSpiMessage.Command == (byte) StationLedModel.States.Reset)
            {
                if (CurrentState == StationStates.Fire && ledCmd.Lednummer == (int) StationLed.AlarmSum)
                {
                    // A fire that came from Default returns to OK, as SetState has no Default case.
                    SetState(LastState == StationStates.Default ? StationStates.OK : LastState);
                    return;
                }

                // Clearing a fault always goes to OK, not to LastState.
                if (CurrentState == StationStates.Fault && ledCmd.Lednummer == (int) StationLed.MalfunctionSum)
                {
                    ResetAlarm();
                    return;
                }
            }
            else if (CurrentState == StationStates.Default)
            {
                SetState(StationStates.OK);
            }
        }

        //Methods
        
        private void SetState(StationStates state)
        {
            // Default has no case, so SetState(Default) changes nothing.
            switch (state)
            {
                case StationStates.OK:
                    StateColor = Color.FromHex("#329900");
                    StateText = I18n.ControlPanelResources.BetriebSum1;
                    CurrentState = StationStates.OK;
                    break;
                case StationStates.Fault:
                    StateColor = Color.FromHex("#FFA800");
                    StateText = I18n.ControlPanelResources.StorungSum1;
                    CurrentState = StationStates.Fault;
                    break;
                case StationStates.Fire:
                    StateColor = Color.FromHex("#FF1700");
                    StateText = I18n.ControlPanelResources.BRAND1;
                    CurrentState = StationStates.Fire;
                    break;
            }
        }

        private void ResetAlarm()
        {
            SetState(StationStates.OK);
        }
        
        
    }
}

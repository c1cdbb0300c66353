/*
 * Models a station's LED panel as a fixed set of per-LED view models keyed 0 to 24, grouped by
 * area and numbered within each area. Incoming LED numbers and command bytes enter through
 * ApplyLedStatusCommand, which maps each known LED number to a colour, an index and an area.
 * ApplyLedStatus then finds the matching LED and makes it steady, flashing or dark. Index 0 of
 * every area is also mirrored onto TestLed. Each StationLedViewModel remembers the last colour set
 * while not flashing, so a caller can blink it with Flash and restore it with ResetState.
 */
using System.Collections.Generic;
using System.Linq;
using ZenteTro.Models;
using Xamarin.Forms.Internals;

namespace ZenteTro.ViewModels
{
    public class StationLedsViewModel : PelveNix.Mobile.Core.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Mirrors whichever index-0 LED last received a command, in any area; ApplyLedStatus
        /// writes to it, so it must be set before commands arrive.
        /// </summary>
        private StationLedViewModel _testLed;

        public StationLedViewModel TestLed
        {
            get => _testLed;
            set
            {
                if (_testLed == value)
                    return;

                _testLed = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Keys are only slot numbers; ApplyLedStatus finds an LED by its Idx and Area, not by key.
        /// The constructor fills keys 0–24 so that each (Idx, Area) pair occurs once: Sum 0–9, Fire
        /// 0–3, General 0–4, Alert 0–3, Number 0–1.
        /// </summary>
        private IDictionary<int, StationLedViewModel> _stationLedModels = new Dictionary<int, StationLedViewModel>();


        public IDictionary<int, StationLedViewModel> StationLedModels
        {
            get => _stationLedModels;

            set
            {
                if (_stationLedModels == value)
                    return;

                _stationLedModels = value;

                OnPropertyChanged();
            }
        }

        // Constructor
        public StationLedsViewModel()
        {
            // TestLed is a separate object from StationLedModels[0]; the two stay in step only
            // through ApplyLedStatus.
            TestLed = new StationLedViewModel(0, StationLedModel.Areas.Sum);

            //row 3
            StationLedModels[0] = new StationLedViewModel(0, StationLedModel.Areas.Sum);
            StationLedModels[1] = new StationLedViewModel(1, StationLedModel.Areas.Sum);
            StationLedModels[2] = new StationLedViewModel(2, StationLedModel.Areas.Sum);
            StationLedModels[3] = new StationLedViewModel(3, StationLedModel.Areas.Sum);
            StationLedModels[4] = new StationLedViewModel(4, StationLedModel.Areas.Sum);
            StationLedModels[5] = new StationLedViewModel(5, StationLedModel.Areas.Sum);
            StationLedModels[6] = new StationLedViewModel(6, StationLedModel.Areas.Sum);
            StationLedModels[7] = new StationLedViewModel(7, StationLedModel.Areas.Sum);
            StationLedModels[8] = new StationLedViewModel(8, StationLedModel.Areas.Sum);
            StationLedModels[9] = new StationLedViewModel(9, StationLedModel.Areas.Sum);
            
            //row 2
            StationLedModels[10] = new StationLedViewModel(0, StationLedModel.Areas.Fire);
            StationLedModels[11] = new StationLedViewModel(1, StationLedModel.Areas.Fire);
            StationLedModels[12] = new StationLedViewModel(2, StationLedModel.Areas.Fire);
            StationLedModels[13] = new StationLedViewModel(3, StationLedModel.Areas.Fire);
            
            //row 1
            StationLedModels[14] = new StationLedViewModel(0, StationLedModel.Areas.General);
            StationLedModels[15] = new StationLedViewModel(1, StationLedModel.Areas.General);
            StationLedModels[16] = new StationLedViewModel(2, StationLedModel.Areas.General);
            StationLedModels[17] = new StationLedViewModel(3, StationLedModel.Areas.General);
            StationLedModels[18] = new StationLedViewModel(4, StationLedModel.Areas.General);
            
            //Row 5
            StationLedModels[19] = new StationLedViewModel(0, StationLedModel.Areas.Alert);
            StationLedModels[20] = new StationLedViewModel(1, StationLedModel.Areas.Alert);
            StationLedModels[21] = new StationLedViewModel(2, StationLedModel.Areas.Alert);
            StationLedModels[22] = new StationLedViewModel(3, StationLedModel.Areas.Alert);
            
            //Row 4
            StationLedModels[23] = new StationLedViewModel(0, StationLedModel.Areas.Number);
            StationLedModels[24] = new StationLedViewModel(1, StationLedModel.Areas.Number);
        }

        public void ResetLedStates()
        {
            // Sets every LED's State to Default but leaves IsFlashing and FlashState alone, so a
            // flashing LED keeps its flash colour for the next Flash call. Because the State
            // setter records nothing while flashing, such an LED also keeps the steady colour that
            // ResetState restores. TestLed is not reset here.
            StationLedModels.Values.ForEach(l => l.State = StationLedModel.States.Default);
        }

        public void ApplyLedStatusCommand(int lednumber, byte command)
        {
            // Unknown LED numbers match no case and change nothing. Several LED numbers share one
            // target with different colours: LeftNonDevice2 (Red) and AlarmDevice0 (Green) both
            // drive Fire index 0, so the latest command decides what that LED shows.
            switch (lednumber)
            {
                case (int) StationLed.LeftNonDevice: // Returns Green if device of area is not exsisting/functioning
                    ApplyLedStatus(StationLedModel.States.Green, 0, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.AlarmSum:
                    ApplyLedStatus(StationLedModel.States.Orange, 1, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.MalfunctionSum:
                    ApplyLedStatus(StationLedModel.States.Orange, 2, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.Operating:
                    ApplyLedStatus(StationLedModel.States.Orange, 3, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.Alarm:
                    ApplyLedStatus(StationLedModel.States.Orange, 4, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.Malfunction:
                    ApplyLedStatus(StationLedModel.States.Orange, 5, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.RevolverRotationFwd:
                    ApplyLedStatus(StationLedModel.States.Orange, 6, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.Monitoring:
                    ApplyLedStatus(StationLedModel.States.Red, 7, StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.Network:
                    ApplyLedStatus(StationLedModel.States.Orange, 8, StationLedModel.Areas.Sum, command);
                    break;
                
                //Second Row
                case (int) StationLed.LeftNonDevice2:
                    ApplyLedStatus(StationLedModel.States.Red, 0, StationLedModel.Areas.Fire, command);
                    break;
                case (int) StationLed.AlarmDevice0:
                    ApplyLedStatus(StationLedModel.States.Green, 0, StationLedModel.Areas.Fire, command);
                    break;
                case (int) StationLed.MalfunctionDevice0:
                    ApplyLedStatus(StationLedModel.States.Orange, 1, StationLedModel.Areas.Fire, command);
                    break;
                case (int) StationLed.MalfunctionNotificationDevice0:
                    ApplyLedStatus(StationLedModel.States.Orange, 2, StationLedModel.Areas.Fire, command);
                    break;
                case (int) StationLed.MaintenanceDevice0:
                    ApplyLedStatus(StationLedModel.States.Orange, 3, StationLedModel.Areas.Fire, command);
                    break;
                
                //Third Row
                case (int) StationLed.MonitoringGeneral3:
                    ApplyLedStatus(StationLedModel.States.Orange, 3, StationLedModel.Areas.General, command);
                    break;
                case (int) StationLed.MonitoringGeneralDevice0:
                    ApplyLedStatus(StationLedModel.States.Orange, 0, StationLedModel.Areas.General, command);
                    break;
                case (int) StationLed.MonitoringGeneralDevice1:
                    ApplyLedStatus(StationLedModel.States.Orange, 1, StationLedModel.Areas.General, command);
                    break;
                case (int) StationLed.MonitoringGeneralDevice2:
                    ApplyLedStatus(StationLedModel.States.Orange, 2, StationLedModel.Areas.General, command);
                    break; 
                
                //Fifth Row
                case (int) StationLed.AlarmGeneral:
                    ApplyLedStatus(StationLedModel.States.Red, 0, StationLedModel.Areas.Alert, command);
                    break;
                case (int) StationLed.SafedGeneral:
                    ApplyLedStatus(StationLedModel.States.Green, 0, StationLedModel.Areas.Alert, command);
                    break;
                case (int) StationLed.AlarmDevice1:
                    ApplyLedStatus(StationLedModel.States.Orange, 1, StationLedModel.Areas.Alert, command);
                    break;
                case (int) StationLed.AlarmDevice2:
                    ApplyLedStatus(StationLedModel.States.Orange, 2, StationLedModel.Areas.Alert, command);
                    break;
                case (int) StationLed.AlarmDevice3:
                    ApplyLedStatus(StationLedModel.States.Orange, 3, StationLedModel.Areas.Alert, command);
                    break;
                
                //Fourth Row
                case (int) StationLed.NumberArea0:
                    ApplyLedStatus(StationLedModel.States.Orange, 0, StationLedModel.Areas.Number, command);
                    break;
                case (int) StationLed.NumberDevice0:
                    ApplyLedStatus(StationLedModel.States.Orange, 1, StationLedModel.Areas.Number, command);
                    break;
                
                //OverWrite on Sixth Row
                case (int) StationLed.OverwrittenGeneral:
                    // Both overwrite LED numbers drive General index 4, red for OverwrittenGeneral
                    // and green for OverwrittenGeneral3.
                    ApplyLedStatus(StationLedModel.States.Red, 4, StationLedModel.Areas.General, command);
                    break;
                case (int) StationLed.OverwrittenGeneral3:
                    ApplyLedStatus(StationLedModel.States.Green, 4, StationLedModel.Areas.General, command);
                    break;
                
                // Reserve Faults
                case (int)StationLed.ReservAlarm:
                    // Only these two reserve LED numbers reach Sum index 9: ReservAlarm lights it
                    // red and ReservMalfunction lights it green.
                    ApplyLedStatus(StationLedModel.States.Red, 9,StationLedModel.Areas.Sum, command);
                    break;
                case (int) StationLed.ReservMalfunction:
                    ApplyLedStatus(StationLedModel.States.Green, 9, StationLedModel.Areas.Sum, command);
                    break;
                    
            }
        }

        //States: (Reset = 0, On = 1, Flash = 2, Flashreal = 3)
        public void ApplyLedStatus(StationLedModel.States state, int idx, StationLedModel.Areas area, byte command)
        {
            // With the constructor's entries, at most one LED matches. SingleOrDefault would throw
            // if a replacement dictionary held two LEDs with the same Idx and Area. A pair with no
            // entry, such as idx 4 in Fire, makes the call a no-op.
            var ledViewModel = StationLedModels.Values.SingleOrDefault(p => p.Idx == idx && p.Area == area);
            if (ledViewModel == null) return;
            // Command bytes other than On, Flash, FlashReal and Reset change nothing.
            if (command == (byte) StationLedModel.States.On || command == (byte) StationLedModel.States.Flash ||
                command == (byte) StationLedModel.States.FlashReal)
            {
                // Flash only arms the LED by storing the colour and setting IsFlashing; State
                // keeps its current value until Flash() toggles it.
                if (command == (byte) StationLedModel.States.Flash)
                {
                    ledViewModel.FlashState = state;
                    ledViewModel.IsFlashing = true;
                }
                else if (command == (byte) StationLedModel.States.On ||
                         command == (byte) StationLedModel.States.FlashReal)
                {
                    // IsFlashing is cleared before State is assigned so that the State setter
                    // records this colour as the steady state for ResetState; in the other order
                    // the new colour would not be recorded.
                    ledViewModel.IsFlashing = false;
                    ledViewModel.State = state;
                }

                //Apply to Status View States
                if (idx == 0)
                    TestLed.State = state;
            }
            else if (command == (byte) StationLedModel.States.Reset)
            {
                // IsFlashing is cleared first here too, so Default is recorded as the steady state
                // and a later ResetState leaves the LED dark.
                ledViewModel.IsFlashing = false;
                ledViewModel.State = StationLedModel.States.Default;

                if (idx == 0)
                    TestLed.State = StationLedModel.States.Default;
            }
        }
    }

    /// <summary>
    /// Holds one LED's area, index and displayed State, plus its flash colour and the last colour
    /// assigned while not flashing.
    /// </summary>
    public class StationLedViewModel : PelveNix.Mobile.Core.ViewModel.ViewModelBase
    {
        private int _idx;
        private StationLedModel.States _state;
        private StationLedModel.Areas _area;
        private bool _isFlashing;
        /// <summary>
        /// Last value assigned to State while IsFlashing was false; ResetState puts it back.
        /// </summary>
        private StationLedModel.States _originalState;
        private StationLedModel.States _flashState;
        /// <summary>
        /// True only while Flash runs, so a nested Flash call, for example from a PropertyChanged
        /// handler, returns without toggling again.
        /// </summary>
        private bool _switchingState;

        public StationLedModel.States State
        {
            get => _state;
            set
            {
                // While flashing, the toggles written by Flash must not overwrite the remembered
                // steady colour, so recording happens only when IsFlashing is false.
                if(!_isFlashing)
                    _originalState = value;

                if (_state != value)
                {
                    _state = value;
                    
                    OnPropertyChanged();
                }
            }
        }

        public int Idx
        {
            get => _idx;
            set
            {
                if (_idx != value)
                {
                    _idx = value;
                    OnPropertyChanged();
                }
            }
        }

        public StationLedModel.Areas Area
        {
            get => _area;
            set
            {
                if (_area != value)
                {
                    _area = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsFlashing
        {
            get => _isFlashing;
            set
            {
                if (_isFlashing != value)
                {
                    _isFlashing = value;
                    OnPropertyChanged();
                }
            }
        }

        public StationLedModel.States FlashState
        {
            get => _flashState;
            set
            {
                if (_flashState != value)
                {
                    _flashState = value;
                    OnPropertyChanged();
                }
            }
        }
        
        

        /// <summary>
        /// The State setter first records the given state, and the last line then overwrites it
        /// with Default. ResetState therefore does nothing until a later non-flashing assignment.
        /// </summary>
        public StationLedViewModel(StationLedModel.States state, int idx, StationLedModel.Areas area)
        {
            State = state;
            Idx = idx;
            Area = area;
            _originalState = StationLedModel.States.Default;
        }

        public StationLedViewModel(int idx, StationLedModel.Areas area)
        {
            State = StationLedModel.States.Default;
            Idx = idx;
            Area = area;
            _originalState = StationLedModel.States.Default;

        }

        /// <summary>
        /// Each call toggles between Default and FlashState, so repeated calls make the LED blink.
        /// For example, with FlashState Red and State Default, one call gives Red and the next
        /// gives Default. A steady colour showing when flashing began is switched to Default first.
        /// Nothing happens unless IsFlashing is true.
        /// </summary>
        public void Flash()
        {
            if (!IsFlashing ||_switchingState)
                return;

            _switchingState = true;
                
            if (State != StationLedModel.States.Default)
                State = StationLedModel.States.Default;
            else
                State = _flashState;
                
            _switchingState = false;
        }

        /// <summary>
        /// Restores the last steady colour, for example Orange set by an On command before a Flash
        /// command. A remembered Default is not reapplied, so an LED that was dark keeps whatever
        /// State Flash left it in.
        /// </summary>
        public void ResetState()
        {
            if(_originalState != StationLedModel.States.Default)
                State = _originalState;
        }
    }
}

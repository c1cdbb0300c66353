/*
 * A bindable model of one indicator LED. Setting State picks a colour and a flashing flag through
 * StateChanged. Each call to Flash, made by an external timer, switches a flashing LED between
 * that colour and the default colour. The field _orignalColor carries this toggle between calls:
 * it holds either the lit colour or the default colour.
 */
using System;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Station.Smart
{
    public class LedViewModel : ViewModelBase
    {
        /// <summary>
        /// Unlit colour; DefaultColor can replace it, and Off states and Flash then use the new
        /// value.
        /// </summary>
        private Color _defaultLedColor = Color.FromHex("#d0d0d0");
        /// <summary>
        /// A new value per instance, set when the LED is created.
        /// </summary>
        public Guid Id = Guid.NewGuid();
        private string _text;

        private LEDState _state;

        private Color _color;

        private bool _isFlashing;

        /// <summary>
        /// Holds the lit colour while the LED shows the default colour, and the default colour
        /// while it shows the lit colour; Flash compares it with the default to choose the next
        /// step.
        /// </summary>
        private Color _orignalColor;

        public LedViewModel()
        {
            // Off equals the field's initial value, so this setter returns early and StateChanged
            // does not run; that is why the colour is set directly on the next line.
            State = LEDState.Off;
            Color = _defaultLedColor;
        }

        public string Text
        {
            get => _text;
            set
            {
                if (_text == value) return;
                _text = value;
                OnPropertyChanged();
            }
        }

        public LEDState State
        {
            get => _state;
            set
            {
                if (_state == value) return;
                _state = value;
                OnPropertyChanged();
                // Runs only after a real change, because the equality check above returns first on
                // a repeated state.
                StateChanged();
            }
        }

        public Color Color
        {
            get => _color;
            set
            {
                if (_color == value) return;
                _color = value;
                OnPropertyChanged();
            }
        }
        
        public Color DefaultColor
        {
            get => _defaultLedColor;
            set
            {
                if (_defaultLedColor == value) return;
                _defaultLedColor = value;
                OnPropertyChanged();
            }
        }

        public bool IsFlashing
        {
            get => _isFlashing;
            set
            {
                if (_isFlashing == value) return;
                _isFlashing = value;
                OnPropertyChanged();
            }
        }

        private void StateChanged()
        {
            switch (State)
            {
                case LEDState.RedOn:
                    Color = Color.Red;
                    IsFlashing = false;
                    break;
                case LEDState.RedFlash:
                    Color = Color.Red;
                    IsFlashing = true;
                    break;
                case LEDState.YellowOn:
                    Color = Color.Yellow;
                    IsFlashing = false;
                    break;
                case LEDState.YellowFlash:
                    Color = Color.Yellow;
                    IsFlashing = true;
                    break;
                case LEDState.GreenOn:
                    Color = Color.FromHex("#11f220");
                    IsFlashing = false;
                    break;
                case LEDState.GreenFlash:
                    Color = Color.FromHex("#11f220");
                    IsFlashing = true;
                    break;
                case LEDState.Off:
                // Off and any value outside the enum give the default colour without flashing.
                default:
                    Color = _defaultLedColor;
                    IsFlashing = false;
                    break;
            }

            // Records the colour just chosen, so Flash can toggle from it.
            _orignalColor = Color;
        }

        /// <summary>
        /// Does nothing unless the LED is flashing. Trace for RedFlash: StateChanged leaves Color
        /// red and _orignalColor red. Call 1 takes the second branch, so Color stays red and
        /// _orignalColor becomes the default. Call 2 sets _orignalColor to red and Color to the
        /// default. Call 3 restores red. The LED therefore toggles on each call, and the first call
        /// shows no change.
        /// </summary>
        public void Flash()
        {
            if (!IsFlashing) return;
            if (_orignalColor == _defaultLedColor)
            {
                _orignalColor = Color;
                Color = _defaultLedColor;
                return;
            }

            Color = _orignalColor;
            _orignalColor = _defaultLedColor;
        }
    }
}

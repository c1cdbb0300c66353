using Xamarin.Forms;
using ZenteTro.Models;

namespace ZenteTro.Controls
{
    /// <summary>
    /// A lamp of the control panel: a round light whose colour follows State. The colours are the
    /// app's status colours, and any state other than green, orange or red shows the unlit lamp.
    /// </summary>
    public class StationLedControl : ContentView
    {
        public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State), typeof(StationLedModel.States), typeof(StationLedControl), StationLedModel.States.Default, propertyChanged: OnStateChanged);

        private readonly BoxView _light;

        public StationLedModel.States State
        {
            get { return (StationLedModel.States)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public StationLedControl()
        {
            _light = new BoxView { WidthRequest = 20, HeightRequest = 20, CornerRadius = 10 };
            _light.SetDynamicResource(BoxView.ColorProperty, GetColorKey(State));
            Content = _light;
        }

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var led = (StationLedControl)bindable;
            led._light.SetDynamicResource(BoxView.ColorProperty, GetColorKey((StationLedModel.States)newValue));
        }

        private static string GetColorKey(StationLedModel.States state)
        {
            switch (state)
            {
                case StationLedModel.States.Green:
                    return "LanlalorColorStatusOk";
                case StationLedModel.States.Orange:
                    return "LanlalorColorStatusWarning";
                case StationLedModel.States.Red:
                    return "LanlalorColorStatusAlarm";
                default:
                    return "LanlalorColorStatusOffline";
            }
        }
    }
}

/*
 * Fills a device-information page's labels from an IDevice resolved through the IoC container,
 * along with the Forms idiom, OS and app density, and then requests one geolocation fix. The
 * position comes back through the app messenger: the page registers its own handler, then sends
 * the message that the handler turns into the location label.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Models;
using Plugin.Geolocator;
using System;
using XLabs.Platform.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsDeviceInformationPage
    {
        public SettingsDeviceInformationPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, " ");

            var device = SimpleIoc.Default.GetInstance<IDevice>();
            // With no IDevice registered, the labels keep their XAML values and no location is
            // requested.
            if (device != null)
            {
                Name.Text = device.Name;
                HardwareVersion.Text = device.HardwareVersion;

                // Shows the raw height x width first, then the DisplayHelper values in
                // parentheses.
                DisplayResolution.Text = device.Display.Height + " x " + device.Display.Width + 
                    " (" + DisplayHelper.GetDisplayHeight(device) + " x " + DisplayHelper.GetDisplayWidth(device) + ")";
                DisplayScale.Text = Math.Round(device.Display.Scale, 5).ToString();
                var xdpi = Math.Round(device.Display.Xdpi, 4);
                var ydpi = Math.Round(device.Display.Ydpi, 4);
                DisplayDpi.Text = $"{xdpi} x {ydpi}";

                Idiom.Text = Xamarin.Forms.Device.Idiom.ToString();
                Os.Text = Xamarin.Forms.Device.OS.ToString();
                // Stays empty until a position message arrives.
                GeoLocation.Text = "";
                Density.Text = App.GetDensity().ToString();

                // Not awaited, so the constructor returns before any position is known.
                InitGeoLocationAsync();
            }
        }

        /// <summary>
        /// Fetches one position and pushes it back through the messenger to this page's own
        /// handler. Without a position (no permission, location off) the label stays empty.
        /// </summary>
        private async void InitGeoLocationAsync()
        {
            // Registration must come before the Send below, or this page would miss its own
            // message.
            App.Messenger.Register<PositionChangedMessage>(this, OnPositionChangedMessage);
            try
            {
                var data = await App.Geolocator.GetPositionAsync();
                App.Messenger.Send<PositionChangedMessage>(new PositionChangedMessage { Position = data });
            }
            catch (Exception)
            {
            }
        }

        private void OnPositionChangedMessage(PositionChangedMessage obj)
        {
            // Five decimals, so 52.5200066 becomes 52.52001, giving text like "52.52001;13.40495".
            var latitude = Math.Round(obj.Position.Latitude, 5);
            var longitude = Math.Round(obj.Position.Longitude, 5);
            GeoLocation.Text = $"{latitude};{longitude}";
        }
    }
}

/*
 * Phone settings page for push devices: the constructor binds a new DevicesViewModel, takes the
 * title from a registered I18NStationViewModel or else the app resources, and hooks Appearing.
 * Each time the page shows, the device list reloads, and a context-menu delete hands the tapped
 * row's DeviceViewModel to the view model.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Models;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Device;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsDevicePage : ContentPage
    {
        public DevicesViewModel ViewModel
        {
            // The ViewModel property only wraps BindingContext, so any other context type makes it
            // read as null.
            get => BindingContext as DevicesViewModel;
            set => BindingContext = value;
        }

        public SettingsDevicePage()
        {
            ViewModel = new DevicesViewModel();
            InitializeComponent();
            Appearing += Handle_Appearing;
            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18n = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18n.Devices;
                // A single-space title leaves the back button on pages pushed from here with no
                // visible text.
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                Title = I18n.AppResources.Devices;
                NavigationPage.SetBackButtonTitle(this, " ");
            }
        }

        private async void InitGeoLocationAsync()
        {
            //Register message
            App.Messenger.Register<PositionChangedMessage>(this, OnPositionChangedMessage);
            var position = await App.Geolocator.GetPositionAsync();
            App.Messenger.Send<PositionChangedMessage>(new PositionChangedMessage { Position = position });
        }

        private void OnPositionChangedMessage(PositionChangedMessage obj)
        {
            var latitude = Math.Round(obj.Position.Latitude, 5);
            var longitude = Math.Round(obj.Position.Longitude, 5);
        }

        private void Handle_Appearing(object sender, EventArgs e)
        {
            // Runs on every appearance, so returning to this page refreshes the list.
            ViewModel.LoadPushDevices();
        }

        private void OnDelete(object sender, EventArgs e)
        {
            var menuItem = sender as BindableObject;
            if (menuItem == null) return;
            // The menu item inherits the row's item as BindingContext; this cast throws if that
            // item is not a DeviceViewModel.
            var deviceViewModel = (DeviceViewModel)menuItem.BindingContext;
            ViewModel.Delete(deviceViewModel);
        }
    }
}

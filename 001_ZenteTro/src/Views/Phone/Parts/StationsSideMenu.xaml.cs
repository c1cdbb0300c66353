/*
 * Provides a side-drawer menu for a station control panel, with a StationControlPanelViewModel
 * held as its binding context. Either the second constructor or Init must supply that view model
 * before the buttons that use it are tapped; both show StationMenu and hide StationsListMenu. Each
 * button handler either pushes a settings page, runs the view model's logout command or sends a
 * message to close the drawer.
 */
using System;
using System.Linq;
using ZenteTro.I18n;
using ZenteTro.Models;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationsSideMenu : ContentView
    {
        /// <summary>
        /// The getter yields null when BindingContext is not a StationControlPanelViewModel, so
        /// handlers reading ViewModel throw until one is set.
        /// </summary>
        public StationControlPanelViewModel ViewModel
        {
            get => BindingContext as StationControlPanelViewModel;
            set => BindingContext=value;
        }

        /// <summary>
        /// Leaves BindingContext unset and menu visibility as the XAML defines it, so Init must
        /// follow before use.
        /// </summary>
        public StationsSideMenu()
        {
            InitializeComponent();
        }

        public StationsSideMenu(StationControlPanelViewModel viewModel)
        {
            // Setting the context before InitializeComponent lets the XAML's bindings find it as
            // soon as they are created.
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            
            InitializeComponent();
            StationMenu.IsVisible = true;
            StationsListMenu.IsVisible = false;
        }

        public void Init(StationControlPanelViewModel viewModel)
        {
            // A null argument throws before either menu's visibility changes.
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            
            StationMenu.IsVisible = true;
            StationsListMenu.IsVisible = false;
        }

        private void ButtonUserAccount_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new UserSettingsPage(false));
        }

        private void ButtonLogout_Clicked(object sender, EventArgs e)
        {
            ViewModel.LogoutCommand.Execute(null);
        }

        private void ButtonNotification_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsNotificationPage(ViewModel.Station.StationId));
        }

        private void ButtonSound_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundPage(ViewModel.Station.StationId));
        }

        private void ButtonDevices_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsDevicePage());
        }

        private void ButtonHints_OnClicked(object sender, EventArgs e)
        {
            // Uses the first entry of App.StationIds, not ViewModel's station, and does nothing
            // when that list is empty.
            if (App.StationIds.Any())
            {
                Navigation.PushAsync(new SettingsHintPage(App.StationIds[0]));
            }
        }

        private void ButtonClose_OnClicked(object sender, EventArgs e)
        {
            // The drawer is not closed here; the message goes to whatever handles
            // CloseSideDrawerMessage.
            App.Messenger.Send(new CloseSideDrawerMessage());
        }

        private void ButtonDeviceInformation_OnClicked(object sender, EventArgs e)
        {
            // Passing false pushes the page without animation.
            Navigation.PushAsync(new SettingsDeviceInformationPage(), false);
        }
    }
}

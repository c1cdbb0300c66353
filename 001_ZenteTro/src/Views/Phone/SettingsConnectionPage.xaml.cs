/*
 * A phone settings page that edits connection settings through a view model built from a message
 * string. It saves the connection whenever the page disappears. It also lets the user leave only
 * once the selected address is a valid URL, and otherwise shows a missing-connection message.
 */
using System;
using ZenteTro.ViewModels;
using ZenteTro.I18n;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsConnectionPage : ContentPage
    {
        public ConnectionSettingsViewModel ViewModel
        {
            // Yields null if the binding context holds anything other than a
            // ConnectionSettingsViewModel.
            get { return BindingContext as ConnectionSettingsViewModel; }
            set { BindingContext = value; }
        }

        public SettingsConnectionPage(string message)
        {
            ViewModel = new ConnectionSettingsViewModel(message);
            InitializeComponent();
            Title = AppResources.Settings;
            Disappearing += OnDisappearing;
        }

        private void OnDisappearing(object sender, EventArgs eventArgs)
        {
            ViewModel.SaveConnection();
        }

        protected override bool OnBackButtonPressed()
        {
            if (ViewModel.SelectedAddress != null && ViewModel.SelectedAddress.IsValidUrl)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                ViewModel.Message = AppResources.MissingCon;
            }
            // Returning true always consumes the hardware back press, so the page closes only
            // through the pop above.
            return true;
        }

        /// <summary>
        /// Applies the same address check as OnBackButtonPressed, for back actions raised as
        /// events.
        /// </summary>
        private void HandleBackPressed(object sender, EventArgs args) 
        {
            if (ViewModel.SelectedAddress != null && ViewModel.SelectedAddress.IsValidUrl)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                ViewModel.Message = AppResources.MissingCon;
            }
        }
    }
}

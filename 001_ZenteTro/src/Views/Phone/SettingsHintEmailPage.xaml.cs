/*
 * Phone settings page bound to a notification email view model; it takes its title from that model
 * and, on a delete context action, only shows an alert naming the menu item's command parameter.
 */
using ZenteTro.I18n;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Notification;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsHintEmailPage : ContentPage
    {
        public NotificationEmailSettingViewModel ViewModel
        {
            get => BindingContext as NotificationEmailSettingViewModel;
            set => BindingContext = value;
        }

        public SettingsHintEmailPage(NotificationEmailSettingViewModel viewModel)
        {
            // Assigned before InitializeComponent, so bindings built from the XAML already find
            // this context.
            ViewModel = viewModel;
            InitializeComponent();
            Title = viewModel.TitleMessage;

            NavigationPage.SetBackButtonTitle(this, " ");
        }

        void OnDelete(object sender, System.EventArgs e)
        {
            // Throws if the sender is not a MenuItem.
            var menuItem = ((MenuItem)sender);
            DisplayAlert("Delete Context Action", menuItem.CommandParameter + " delete context action", "OK");
        }
    }
}

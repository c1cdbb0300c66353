/*
 * Shows the sound-notification categories for one station and opens a detail page for the chosen
 * category. The constructor builds a NotificationSettingsViewModel for the station id and makes it
 * the binding context. It then sets the title from station-specific localization if available, or
 * from app resources otherwise. Every handler pushes a SettingsSoundNotificationPage with that
 * same view model and a category key string.
 */
using System;
using ZenteTro.ViewModels.Notification;
using Xamarin.Forms;
using ZenteTro.I18n;
using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsSoundPage : ContentPage
    {
        /// <summary>
        /// Backed by BindingContext, so the getter returns null when the context holds any other
        /// type.
        /// </summary>
        public NotificationSettingsViewModel ViewModel
        {
            get => BindingContext as NotificationSettingsViewModel;
            set => BindingContext = value;
        }

        public SettingsSoundPage(string stationId)
        {
            // Assigned before InitializeComponent so the XAML bindings already have their source
            // when the page is built.
            ViewModel = new NotificationSettingsViewModel(stationId);
            InitializeComponent();
            
            // Station-specific text from the MvvmLight container takes precedence; otherwise the
            // app-wide resource string is used.
            if (GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18N = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18N.Sound;
                // Both branches set a single space as the back-button title for pages pushed from
                // here.
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                Title = AppResources.Sound;
                NavigationPage.SetBackButtonTitle(this, " ");
            }

        }

        
        private void NavigateToSoundView(Object sender, EventArgs e)
        {
            var button = (Button)sender;
            string soundType = null;

            // Upper-casing makes the match case-insensitive, e.g. "Fault" becomes "FAULT" and maps
            // to "SoundFault"; any value without a case throws.
            switch (button.CommandParameter.ToString().ToUpper())
            {
                case "ALARM":
                    soundType = "SoundAlarm";
                    break;
                case "FAULT":
                    soundType = "SoundFault";
                    break;
                case "ISPSTATE":
                    soundType = "SoundIspState";
                    break;
                case "MAINTENANCE":
                    soundType = "SoundMaintenance";
                    break;
                case "MISC":
                    soundType = "SoundMisc";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // The detail page receives this page's view model instance.
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, soundType));
        }
        
        
        private void ClickAlarm(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundAlarm"));
        }
        
        private void ClickFault(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundFault"));
        }
        
        private void ClickIspState(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundIspState"));
        }
        
        private void ClickMaintenance(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundMaintenance"));
        }
        
        private void ClickMisc(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundMisc"));
        }
        
        /// <summary>
        /// "SoundRevision" has no case in NavigateToSoundView's switch, so this handler is its only
        /// route.
        /// </summary>
        private void ClickRevision(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SettingsSoundNotificationPage(ViewModel, "SoundRevision"));
        }

    }
}

/*
 * Shows the user account settings page, bound to a view model built from the modal flag and
 * optional save action. The title comes from the container's localization view model when one is
 * registered, otherwise from static resources. Leaving the page saves app settings and user info,
 * and the gesture button opens a subpage sharing the same view model.
 */
using GalaSoft.MvvmLight.Ioc;
using Plugin.Fingerprint;

using ZenteTro.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserSettingsPage : ContentPage
    {
        public UserSettingsViewModel ViewModel { get { return BindingContext as UserSettingsViewModel; } set { BindingContext = value; } }
        public UserSettingsPage(bool isModal, Action saveAction = null)
        {
            // Set before InitializeComponent so XAML bindings resolve against this view model from
            // the start.
            ViewModel = new UserSettingsViewModel(isModal, saveAction);
            InitializeComponent();


            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                I18NStationViewModel i18nViewModel = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                this.Title = i18nViewModel.Useraccount;
                // A single space hides this page's title on the back button of pages pushed from
                // here.
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                this.Title = I18n.AppResources.Useraccount;
                NavigationPage.SetBackButtonTitle(this, " ");
            }

            this.Disappearing += OnDisappearing;

        }


        private void OnDisappearing(object sender, EventArgs eventArgs)
        {
            // Disappearing also fires when the gesture subpage is pushed over this page, so saving
            // happens then too.
            ViewModel.AppSettingsViewModel.SaveAppSettings();
            ViewModel.ChangeUserInfo();
        }

        private void GestureButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.Phone.UserSettingsGesturePage(ViewModel));
        }
    }
}

/*
 * Phone page for one station's notification settings that opens an email settings page when an
 * email setting is selected. The property-change handler is attached only while the page is
 * visible. Each time the page appears, any email setting marked for saving is saved and the
 * selection is cleared before the handler is attached again.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.I18n;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Notification;
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
	public partial class SettingsNotificationPage : ContentPage
	{
		public NotificationSettingsViewModel ViewModel
		{
			// Returns null if BindingContext holds any other type.
			get { return (BindingContext as NotificationSettingsViewModel); }
			set { BindingContext = value; }
		}

		public SettingsNotificationPage(string stationId)
		{
			ViewModel = new NotificationSettingsViewModel(stationId);

			InitializeComponent();

			// Uses the registered I18NStationViewModel title when one exists, otherwise the
			// AppResources title.
			if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
			{
				I18NStationViewModel i18nViewModel = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
				Title = i18nViewModel.SettingsNotificationPage_Title;
				NavigationPage.SetBackButtonTitle(this," ");
			}
			else
			{
				Title = AppResources.SettingsNotificationPage_Title;
				NavigationPage.SetBackButtonTitle(this, " ");
			}

			Appearing += OnAppearing;
			Disappearing += OnDisappearing;
		}


        #region Events
        // Raised when page is about to appear on display.
        private void OnAppearing(object sender, EventArgs eventArgs)
		{
			// Ao retornar para a tela, ViewModel_PropertyChanged não é acionado no setter
			if (ViewModel.SelectedEmailSetting != null && ViewModel.SelectedEmailSetting.SaveEmails)
			{
				ViewModel.SaveSettings(NotificationSettingsViewModel.SaveMode.Emails);
			}

			// Cleared before subscribing on the next line, so this reset never reaches the handler
			// and triggers no navigation.
			ViewModel.SelectedEmailSetting = null;

			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}


        // Raised when page is about to dissapear from display (goes off screen).
        private void OnDisappearing(object sender, EventArgs eventArgs)
		{
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}
        #endregion


        #region Methods
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The null check ignores resets, so only an actual selection navigates.
			if (e.PropertyName == nameof(ViewModel.SelectedEmailSetting) && ViewModel.SelectedEmailSetting != null)
			{
				// The push is not awaited.
				Navigation.PushAsync(new SettingsNotificationEmailPage(ViewModel.SelectedEmailSetting));
			}
		}
        #endregion
    }
}

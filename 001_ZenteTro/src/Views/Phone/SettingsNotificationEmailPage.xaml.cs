/*
 * Phone page that edits a view model's list of email addresses: buttons add a blank entry, remove
 * the tapped entry or clear them all, and each does nothing while the view model reports IsLocked.
 */
using ZenteTro.Controls;
using ZenteTro.ViewModels.Notification;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsNotificationEmailPage : ContentPage
	{
		/// <summary>
		/// Returns null if the binding context is not this view model type.
		/// </summary>
		public NotificationEmailSettingViewModel ViewModel
		{
			get => BindingContext as NotificationEmailSettingViewModel;
			set => BindingContext = value;
		}

		public SettingsNotificationEmailPage(NotificationEmailSettingViewModel viewModel)
		{
			// Set before InitializeComponent, so the XAML bindings resolve against this view
			// model.
			ViewModel = viewModel;
			ViewModel.SaveEmails = true;
			InitializeComponent();
			this.Title = viewModel.TitleMessage;
			NavigationPage.SetBackButtonTitle(this, " ");
		}

		private void OnDelete(object sender, EventArgs e)
		{
			if (ViewModel.IsLocked)
				return;
			// The sender's binding context is taken as the row's EmailAddressViewModel; a sender
			// that is not bindable removes nothing.
			if (sender is BindableObject bindable)
				ViewModel.Emails.Remove((EmailAddressViewModel)bindable.BindingContext);
		}

		private void CreateButton_OnClicked(object sender, EventArgs e)
		{
			if (ViewModel.IsLocked)
				return;
			ViewModel.Emails.Add(new EmailAddressViewModel(""));
		}

		private void ClearButton_OnClicked(object sender, EventArgs e)
		{
			if (ViewModel.IsLocked)
				return;
			ViewModel.Emails.Clear();
		}

		private void Switch_OnToggled(object sender, ToggledEventArgs e)
		{
		}
	}
}

/*
 * Code-behind for a page that lists notification sounds and previews them. The list's selected
 * item is bound two-way to a view-model property whose name the caller passes in. Tapping a row
 * plays or stops that sound, and selecting an unselected row goes to SetIsSelected. Any playback
 * is stopped when the page disappears.
 */
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Notification;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSoundNotificationPage : ContentPage
    {
        public new NotificationSettingsViewModel ViewModel
        {
            get => BindingContext as NotificationSettingsViewModel;
            set => BindingContext = value;
        }
        public SettingsSoundNotificationPage(NotificationSettingsViewModel viewModel, string selectedSoundProperty)
        {
            // The binding context is set before InitializeComponent, so XAML bindings already have
            // the view model when they are created.
            ViewModel = viewModel;
            InitializeComponent();

            Title = ViewModel.Title;

            if (!GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                var station = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                NavigationPage.SetBackButtonTitle(this, " ");
            }

            // The path resolves against the view model, so picking a row writes that property, and
            // its current value selects the row at start.
            SoundListView.SetBinding(ListView.SelectedItemProperty, new Binding(selectedSoundProperty, BindingMode.TwoWay));
            Disappearing += OnDisappearing;

        }

        private void OnDisappearing(object sender, EventArgs eventArgs)
        {
            App.AudioService.Stop();
        }

        private void SoundListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Rows already marked selected are skipped, so SetIsSelected runs only on a real
            // change.
            if (e.SelectedItem is SoundViewModel soundViewModel && soundViewModel.IsSelected == false)
            {
                ViewModel.SetIsSelected(soundViewModel);
            }
        }

        private void SoundListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is SoundViewModel soundViewModel)
            {
                // Tapping the sound that is playing now stops it. A sound with no file path also
                // stops playback instead of playing.
                if (App.AudioService.IsRunning() && App.AudioService.LastUsedSoundFile().ToString() == soundViewModel.FilePath)
                {
                    App.AudioService.Stop();
                }
                else
                {
                    if (soundViewModel.FilePath != null)
                    {
                        App.AudioService.PlayAudioFile(soundViewModel.FilePath);
                    }
                    else
                    {
                        App.AudioService.Stop();
                    }
                }
            }
        }

    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Controls;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Notification;
using PelveNix.Mobile.Core.Ui.Controls;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    /// <summary>
    /// Seite zur Verwaltung der Hinweis-Benachrichtigungen
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public partial class SettingsHintPage : ContentPage
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public SettingsHintPage(string stationId)
        {
            // The view model is assigned before InitializeComponent so the XAML bindings to
            // PushMaintenance and EmailMaintenance resolve against it from the start.
            ViewModel = new NotificationSettingsViewModel(stationId);
            // Inizialisieren der Fensterkontrollen
            InitializeComponent();
            // Anzeigetext in Abhängigkeit von der Verfügbarkeit/Implementierung des I18N-Services
            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>()) 
            {
                // Title comes from the registered I18N service; otherwise from the resource
                // strings.
                var i18NViewModel = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18NViewModel.SettingsHintPage_Title;
                // Zurück-Button in der Navigationsleiste
                NavigationPage.SetBackButtonTitle(this, " ");
            } else
            {
                Title = ZenteTro.I18n.AppResources.SettingsHintPage_Title;
                // Zurück-Button in der Navigationsleiste
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            // Beim Verlassen der Seite die Einstellungen speichern
            Disappearing += OnDisappearing;
        }


        /// <summary>
        /// Verlassen der Seite
        /// </summary>
        private void OnDisappearing(object sender, EventArgs eventArgs)
        {
            // Saves only the maintenance settings; runs on every Disappearing, so also when
            // another page is pushed on top, not only on back navigation.
            ViewModel.SaveSettings(NotificationSettingsViewModel.SaveMode.Maintenance);
        }


        public NotificationSettingsViewModel ViewModel
        {
            // Returns null if the BindingContext is replaced by an object of another type, and
            // OnDisappearing would then throw.
            get { return BindingContext as NotificationSettingsViewModel; }
            set { BindingContext = value; }
        }
    }
}

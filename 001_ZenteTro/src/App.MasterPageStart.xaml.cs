/*
 * Sets up the application at launch. The constructor starts loading the data dictionary on a
 * background task without waiting for it, registers the component license and a dialog service
 * factory, builds the XAML, and shows the master page. OnStart then runs its startup steps in
 * sequence, awaiting each one before the next.
 */
using GalaSoft.MvvmLight.Views;
using ZenteTro.Core.Services;
using ZenteTro.ViewModels;
using ZenteTro.Views;
using PelveNix.Mobile.Cloud.ErrorHandling;
using PelveNix.Mobile.Core;
using PelveNix.Mobile.Core.Services;
using PelveNix.Mobile.Core.Ui.Services;
using PelveNix.Mobile.Services;
using PelveNix.Mobile.Storage;
using Syncfusion.Licensing;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro
{
    public partial class App : Application
    {
        public App()
        {
            Task.Factory.StartNew(async () =>
            {
                await InitializeDataDictionaryAsync();
            });

            SyncfusionLicenseProvider.RegisterLicense(ApplicationSettings.SyncFusionLicense);
            Container.Default.Register<IDialogService>(() => new DialogService());

            InitializeComponent();

            var pageService = new PageService();
            pageService.SetNavigationPage(new LoginPage());
            MainPage = new SimpleMasterPage();
        }

        protected override async void OnStart()
        {
            AppCenter.Initialize();

            // Awaited here so that settings, the version check and the provider refresh begin only
            // after the dictionary load finishes, which the constructor's background call does not
            // guarantee.
            await App.InitializeDataDictionaryAsync();
            InitializeSettings();
            await CheckApplicationVersionAsync();
            await RefreshCloudProvidersAsync();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}

/*
 * Login screen that creates its LoginViewModel, registers it in the SimpleIoc container and turns
 * view model events into navigation: a completed login pushes the station list, and a request for
 * an email opens user settings as a modal page. On the first appearance it selects the
 * username/password provider and sends the user to connection settings when no live connection
 * record exists and a date check passes. It also signs in automatically when a saved username and
 * password exist. Changes to the selected provider lay out two side buttons for switching between
 * two or three providers. The left button becomes a fingerprint button when a last login password
 * is stored and the device reports that fingerprint is available.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Storage.Models;
using ZenteTro.Views.Phone;
using ZenteTro.Views.Phone.Parts;
using PelveNix.Mobile.Core;
using PelveNix.Mobile.Core.Ui;
using PelveNix.Mobile.Core.Ui.Controls;
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using ZenteTro.I18n;
using ZenteTro.Services;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Login;
using Plugin.Fingerprint;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XLabs.Platform.Device;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Set after a fingerprint attempt when fingerprint login can no longer run; while true,
        /// InitializeFingerPrintLoginButton hides the left button without asking the sensor.
        /// </summary>
        private bool _blockFingerprint;
        /// <summary>
        /// Makes the image and Clicked handler swap on the left button happen once, so
        /// LoginFingerPrint_Clicked is never attached twice.
        /// </summary>
        private bool _initFingerprintButton;
        /// <summary>
        /// True until the first OnAppearing completes, so provider selection, the connection check
        /// and automatic login run once per page instance, not again after navigating back.
        /// </summary>
        private volatile bool _initStart = true;

        public LoginViewModel ViewModel
        {
            get { return BindingContext as LoginViewModel; }
            set
            {
                if (BindingContext != value)
                {
                    BindingContext = value;

                    // Drops any earlier registration so the container resolves the view model now
                    // bound to this page; a null value leaves nothing registered.
                    if (SimpleIoc.Default.IsRegistered<LoginViewModel>())
                        SimpleIoc.Default.Unregister<LoginViewModel>();

                    if (value != null)
                        SimpleIoc.Default.Register(() => value);
                }
            }
        }

        public LoginPage()
        {
            // The login views that the converter keeps are bound to an earlier page's providers.
            SimpleIoc.Default.Unregister<LoginUsernameView>();
            SimpleIoc.Default.Unregister<LoginGestureView>();
            // Handlers are attached before Init, so events raised during Init reach this page.
            ViewModel = new LoginViewModel();
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            ViewModel.LoginCompleted += ViewModelOnLoginCompleted;
            ViewModel.RequiresEmail += ViewModelOnRequiresEmail;
            ViewModel.Init();

            InitializeComponent();

            var device = SimpleIoc.Default.GetInstance<IDevice>();
            // On displays shorter than 800 units the first grid row is fixed at 150.
            if (device != null && device.Display.Height < 800)
            {
                MainGrid.RowDefinitions[0].Height = new GridLength(150);
            }

            // Runs on every appearance alongside OnAppearing, so fingerprint availability is
            // checked again, for example after returning from a modal page.
            Appearing += (sender, e) =>
            {
                InitializeFingerPrintLoginButton();
            };

            Image lanlalorIcon = new Image
            {
                Source = "icon.png",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = 15
            };

            ImageGrid.Children.Add(lanlalorIcon, 1, 1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            if (_initStart)
            {
                // Throws if no username/password provider exists; setting the property raises
                // PropertyChanged, which lays out the side buttons.
                ViewModel.SelectedLoginProvider = ViewModel.LoginProviders.First(item => item is UsernamePasswordLoginProvider);

                AppConnection connection = App.Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString());
                bool isValidConnection = connection != null;

                if (isValidConnection == false)
                {
                    if (DateTime.Now.Date >= new DateTime(2022, 6, 7))
                    {
                        // A message string is passed as sender, and SettingsButton_OnClicked
                        // forwards it to the connection page.
                        SettingsButton_OnClicked(AppResources.CloudProviderChangedChooseConnection, EventArgs.Empty);
                    }
                }

                AppSetting settingUsername = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginUsername.ToString());
                AppSetting settingPassword = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginPassword.ToString());

                // Automatic login needs a saved username, a saved password and the live
                // connection; the stored password goes through App.Decrypt and the command runs
                // with this page as its parameter.
                if (settingUsername != null && settingPassword != null && isValidConnection)
                {
                    UsernamePasswordLoginProvider loginProvider = ViewModel.LoginProviders.FirstOrDefault(p => p.GetType() == typeof(UsernamePasswordLoginProvider)) as UsernamePasswordLoginProvider;

                    loginProvider.Username = settingUsername.Value;
                    loginProvider.Password = App.Decrypt(settingPassword.Value);
                    loginProvider.LoginCommand.Execute(this);
                }


                _initStart = false;
            }
            // Runs on every appearance and clears busy flags left by a login that navigated away.
            ViewModel.LoginProviders.ForEach(p => p.IsBusy = false);
        }

        private async void ViewModelOnLoginCompleted(object sender, EventArgs e)
        {
            // Fresh notification services are created for each login, the icon service using this
            // page's navigation; the station list shares this view model and is pushed without
            // animation.
            App.NotificationsViewModel = new NotificationsViewModel();
            App.NotificationIcon = new NotificationIconService(this.Navigation);
            await this.Navigation.PushAsync(new StationListPage(this.ViewModel), false);
        }

        private async void ViewModelOnRequiresEmail(object sender, Action e)
        {
            // The action from the view model is handed to the settings page, opened with its first
            // argument set to true.
            await Navigation.PushModalAsync(new UserSettingsPage(true, e));
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(LoginViewModel.SelectedLoginProvider))
                return;

            // With two providers the right button shows the unselected one, so providers A and B
            // with A selected show B; the left button is left to the fingerprint check.
            if (ViewModel.LoginProviders.Count == 2)
            {
                LoginProviderRightButton.IsVisible = true;
                LoginProviderRightButton.Image =
                    ViewModel.LoginProviders.FirstOrDefault(p => p != ViewModel.SelectedLoginProvider).Image;


                InitializeFingerPrintLoginButton();
            }
            else if (ViewModel.LoginProviders.Count == 3)
            {
                LoginProviderLeftButton.IsVisible = true;
                LoginProviderLeftButton.Image =
                    ViewModel.LoginProviders.LastOrDefault(p => p != ViewModel.SelectedLoginProvider).Image;

                LoginProviderRightButton.IsVisible = true;
                LoginProviderRightButton.Image =
                    ViewModel.LoginProviders.FirstOrDefault(p => p != ViewModel.SelectedLoginProvider).Image;
            }
            else
                throw new NotSupportedException();


            ViewModel.SelectedLoginProvider.Activate();

        }

        private void LoginProviderButton_OnClicked(object sender, EventArgs e)
        {
            Button selectedButton = sender as Button;
            // Providers are matched by the file of the clicked button's image, so this relies on
            // each provider using a distinct image file.
            if (selectedButton != null)
                ViewModel.SelectedLoginProvider =
                    ViewModel.LoginProviders.First(p => p.Image.File == selectedButton.Image.File);
        }

        private async void LoginFingerPrint_Clicked(object sender, EventArgs e)
        {
            await ViewModel.SelectedLoginProvider.ExecuteFingerPrintLoginCommand(true);

            // The left button stays visible only if fingerprint login can still run; otherwise
            // later checks are blocked.
            LoginProviderLeftButton.IsVisible = ViewModel.SelectedLoginProvider.CanExecuteFingerPrintLogin;
            _blockFingerprint = !ViewModel.SelectedLoginProvider.CanExecuteFingerPrintLogin;
        }

        private async void SettingsButton_OnClicked(object sender, EventArgs e)
        {
            // The sender is passed as the message; a Button sender becomes null.
            await Navigation.PushModalAsync(new SettingsConnectionPage(sender as string));
        }

        private async void InitializeFingerPrintLoginButton()
        {
            try
            {
                bool fingerprintAvailable = false;
                // Keyed on the last login password, not the saved one; without it the left button
                // is hidden.
                AppSetting settingPassword = App.Database.AppSettings.GetByPk(AppSettingId.LastLoginPassword.ToString());

                if (App.OperatingSystemService.SupportsFingerprint && settingPassword != null && !_blockFingerprint)
                {
                    fingerprintAvailable =
                        await CrossFingerprint.Current.IsAvailableAsync();
                }

                if (fingerprintAvailable)
                {
                    LoginProviderLeftButton.IsVisible = true;

                    // Replaces the provider switch handler on the left button with the fingerprint
                    // handler, so in the two-provider layout that button keeps acting as the
                    // fingerprint button.
                    if (!_initFingerprintButton)
                    {
                        _initFingerprintButton = true;
                        LoginProviderLeftButton.Image = (FileImageSource)ImageSource.FromFile("fingerprint.png");
                        LoginProviderLeftButton.Clicked -= LoginProviderButton_OnClicked;
                        LoginProviderLeftButton.Clicked += LoginFingerPrint_Clicked;
                    }
                }
                else
                {
                    LoginProviderLeftButton.IsVisible = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}

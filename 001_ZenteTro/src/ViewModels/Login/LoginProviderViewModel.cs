/*
 * Abstract base for the login providers. It holds the IsLoggedOn flag and the AuthenticationResult
 * event that subclasses raise after an API login, and it adds a fingerprint or Face ID login that
 * every provider can offer. The constructor builds FingerPrintLoginCommand and starts an async
 * sensor check that enables the command once a sensor is available. The biometric login reads the
 * last stored username and encrypted password from the local settings database, asks the platform
 * for confirmation, decrypts the password and logs in with it. Activate is the public entry point
 * and forwards to each subclass's ProviderActivate.
 */
using ZenteTro.I18n;
using ZenteTro.Storage.Models;
using Plugin.Fingerprint;
using PelveNix.Mobile.Cloud.Api.Contracts;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.Mobile.Services.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.Login
{
    public abstract class LoginProviderViewModel : ViewModelBase
    {
        bool _isLoggedOn;
        public abstract string Name { get; }
        public ICommand FingerPrintLoginCommand { get; set; }
        /// <summary>
        /// Read by the command's CanExecute predicate. It starts false, so the command stays
        /// disabled until the sensor check started in the constructor finishes.
        /// </summary>
        public bool CanExecuteFingerPrintLogin;
        public abstract FileImageSource Image { get; }
        public event EventHandler<AuthenticationResultContract> AuthenticationResult;

        public bool IsLoggedOn
        {
            get
            {
                return _isLoggedOn;
            }
            protected set
            {
                if (_isLoggedOn != value)
                {
                    _isLoggedOn = value;
                    OnPropertyChanged("IsLoggedOn");
                }
            }
        }

        protected LoginProviderViewModel() : base()
        {
            // The execute lambda awaits the login but drops its bool result; callers that need the
            // result call ExecuteFingerPrintLoginCommand directly.
            FingerPrintLoginCommand = new Command(async obj => await ExecuteFingerPrintLoginCommand(obj), obj => CanExecuteFingerPrintLogin);
            // This is async void and is not awaited, so the constructor returns before sensor
            // availability is known; the argument is ignored.
            CanExecuteFingerPrintLoginCommand(true);
        }

        public void Activate()
        {
            ProviderActivate();
        }

        protected abstract void ProviderActivate();

        /// <summary>
        /// Marks the case where no stored username and password exist yet. It is caught by the same
        /// method and shown as an error dialog.
        /// </summary>
        internal class FirstLoginException : Exception
        {
            public FirstLoginException(string msg) : base(msg) { }
        }

        /// <summary>
        /// Returns IsLoggedOn, which is reset to false at the start. The result is true only when
        /// biometric confirmation passed and the API login succeeded; every other path, including
        /// exceptions, returns false.
        /// </summary>
        public async Task<bool> ExecuteFingerPrintLoginCommand(object obj)
        {
            IsBusy = true;
            IsBusyText = AppResources.IsBusyText;
            IsLoggedOn = false;
            try
            {
                string username = string.Empty;
                string password = string.Empty;
                var settingUsername = App.Database.AppSettings.GetByPk(AppSettingId.LastLoginUsername.ToString());
                var settingPassword = App.Database.AppSettings.GetByPk(AppSettingId.LastLoginPassword.ToString());
                // Both settings must exist; if either is missing, control goes to the first-login
                // error below, and its message depends on Face ID support.
                if (settingUsername != null && settingPassword != null)
                {
                    bool available = false;
                    try
                    {
                        // A device without fingerprint support leaves available false, and the
                        // method returns false without showing a dialog.
                        if (App.OperatingSystemService.SupportsFingerprint)
                            available = await CrossFingerprint.Current.IsAvailableAsync(false);

                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    if (!available)
                    {
                        IsBusy = false;
                        return false;
                    }

                    // Starts from a default result, which the prompt below replaces only on
                    // devices that support fingerprints.
                    Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult result = new Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult();
                    try
                    {
                        if (App.OperatingSystemService.SupportsFingerprint)
                        {
                            var title = AppResources.EnterFingerprint;
                            // Face ID devices get a different prompt title, and the same
                            // AuthenticateAsync call handles both kinds of sensor.
                            if (App.OperatingSystemService.IsSupported(LocalAuthentications.FaceId)) title = AppResources.EnterFaceId;
                            if (App.OperatingSystemService.SupportsFingerprint)
                                result = await CrossFingerprint.Current.AuthenticateAsync(new Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration(AppResources.Info, title));

                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    if (result.Authenticated)
                    {
                        username = settingUsername.Value;
                        // The password is stored encrypted and is decrypted only just before it is
                        // sent to the API.
                        password = App.Decrypt(settingPassword.Value);
                        var resultLogin = await App.Api.LoginAsync(username, password, false);
                        // As with the other providers, a successful login leaves IsBusy on and a
                        // failed one turns it off.
                        IsBusy = resultLogin.Success;
                        IsLoggedOn = resultLogin.Success;
                        RaiseAuthenticationResult(resultLogin);
                    }
                    else
                        IsBusy = false;
                }
                else
                {
                    // Besonderer Login für FaceId
                    if (App.OperatingSystemService.IsSupported(LocalAuthentications.FaceId))
                        throw new FirstLoginException(AppResources.FirstFaceIdLoginError);
                    // Besonderer Login für alle anderen Geräte
                    else
                        throw new FirstLoginException(AppResources.FirstFingerPrintLogin);
                }
            }
            catch (Exception x)
            {
                // Every failure ends here, the first-login case included: the busy state is turned
                // off and the exception message is shown.
                IsBusy = false;
                if (x is FirstLoginException)
                {
                    ShowErrorDialog(x.Message, AppResources.Error);
                }
                else
                {
                    ShowErrorDialog(x.Message, AppResources.Error);
                }
            }
            return IsLoggedOn;
        }

        private async void CanExecuteFingerPrintLoginCommand(object arg)
        {
            // Only an available sensor sets the flag and raises CanExecuteChanged; if no sensor is
            // available, the flag is set to false without notifying the view.
            bool available = await CrossFingerprint.Current.IsAvailableAsync(false);
            if (available)
            {
                CanExecuteFingerPrintLogin = true;
                ((Command)FingerPrintLoginCommand).ChangeCanExecute();
            }
            else
                CanExecuteFingerPrintLogin = false;
        }

        protected void RaiseAuthenticationResult(AuthenticationResultContract result)
        {
            // Subscribers are invoked synchronously with this provider as sender; with no
            // subscribers the result is dropped.
            AuthenticationResult?.Invoke(this, result);
        }
    }
}

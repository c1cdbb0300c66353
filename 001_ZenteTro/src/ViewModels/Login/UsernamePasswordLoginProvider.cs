/*
 * Username-and-password login option. The constructor prefills the fields from the saved login
 * settings and decrypts the stored password. LoginCommand sends the credentials to the API, stores
 * the username and an encrypted password, clears Password and reports the result. AbortCommand
 * deselects this provider on the registered LoginViewModel.
 */
using ZenteTro.I18n;
using ZenteTro.Storage.Models;
using Microsoft.AppCenter.Crashes;
using PelveNix.Mobile.Cloud.Api.Contracts;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.Login
{
    public class UsernamePasswordLoginProvider : LoginProviderViewModel, IUsernameLoginProvider

    {
        private string _username;
        public string Username
        { 
            get
            {
                return _username;
            }
            set 
            { 
                if (_username != value)
                {
                    _username = value; 
                    OnPropertyChanged(); 
                }
            } 
        }

        private string _password;
        public string Password
        { 
            get
            {
                return _password;
            }
            set 
            {
                
                if (_password != value)
                {
                    _password = value; 
                    OnPropertyChanged();
                }
                
            }
        }

        public override string Name =>
        AppResources.UsernamePasswordLoginProvider_Name;

        public override FileImageSource Image =>
        (FileImageSource)ImageSource.FromFile("lock_open_outline.png");

        public ICommand LoginCommand { get; private set; }
        public ICommand AbortCommand { get; private set; }

        public UsernamePasswordLoginProvider()
        {
            LoginCommand = new Command(ExecuteLoginCommand, CanExecuteLoginCommand);
            AbortCommand = new Command(ExecuteAbortCommand, CanExecuteAbortCommand);

            var username = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginUsername.ToString());
            if (username != null)
            {
                Username = username.Value;
            }

            // A stored password that cannot be decrypted is skipped, which leaves Password null.
            var password = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginPassword.ToString());
            if (password != null)
            {
                try
                {
                    Password = App.Decrypt(password.Value);
                }
                catch (Exception)
                {
                    //Could not decrypt, forget...
                }
            }
        }

        private bool CanExecuteAbortCommand() => true;

        private void ExecuteAbortCommand()
        {
            // Uses whichever LoginViewModel instance SimpleIoc holds, so the change is seen by
            // anything bound to that same instance.
            var vm = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<LoginViewModel>();
            vm.SelectedLoginProvider = null;
        }

        private bool CanExecuteLoginCommand() => true;

        private async void ExecuteLoginCommand()
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.LoginIsBusy;

                //IsLoggedOn indicator only true when the login is done...
                IsLoggedOn = false;

                // Only the username is checked, so an empty password is still sent. The exception
                // lands in the catch below, which clears IsBusy and shows the message.
                if(string.IsNullOrEmpty(Username))
                {
                    throw new Exception(AppResources.Login_MissingUser);
                }

                var response = await App.Api.LoginAsync(Username, Password, false);
                // Busy stays on after a successful login and turns off after a rejected one.
                IsBusy = response.Success;

                // Saved whatever the response was, under the LastLogin keys, which differ from the
                // SavedLogin keys the constructor reads.
                App.Database.AppSettings.Save(new AppSetting { 
                    Id = AppSettingId.LastLoginUsername.ToString(), 
                    Value = Username 
                });
                App.Database.AppSettings.Save(new AppSetting
                {
                    Id = AppSettingId.LastLoginPassword.ToString(),
                    Value = App.Encrypt(Password)
                });
                // The plain password is dropped once its encrypted copy is saved, and Password
                // stays null until it is set again.
                Password = null;

                IsLoggedOn = response.Success;

                // The result is raised only after IsLoggedOn is set, so listeners see the
                // finished state.
                RaiseAuthenticationResult(response);
            }
            catch (Exception ex)
            {
                //Error in login process
                IsBusy = false;
                // IsLoggedOn was reset to false at the start, so a failure leaves it false and
                // raises no authentication result.
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error, null);
            }
        }

        protected override void ProviderActivate()
        {
        }
    }
}

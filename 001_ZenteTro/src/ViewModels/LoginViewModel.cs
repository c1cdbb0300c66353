/*
 * Drives the login screen: it holds the login providers, tracks the selected one, and turns that
 * provider's authentication result into the next step. Init must be called to fill the list with a
 * username/password provider and a gesture provider. Selecting a provider, directly or through
 * SelectLoginProviderCommand, moves the AuthenticationResult subscription to it and carries a
 * typed username across providers that take one. A successful result ends in LoginCompleted, and a
 * result without an external id first asks for an email. A "redirect" error stores the new server
 * address under the same live-connection key that the connection settings screen uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Storage.Models;
using ZenteTro.ViewModels.Login;
using ZenteTro.I18n;
using PelveNix.Mobile.Cloud.Api.Contracts;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Core.ViewModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    /// <summary>
    /// View Model für Login Maske.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised with LoadStations as the continuation, so the handler can finish the login once
        /// an email has been supplied.
        /// </summary>
        public event EventHandler<Action> RequiresEmail;

        private LoginProviderViewModel _selectedLoginProvider;
        /// <summary>
        /// Username taken from the last username-based provider, so switching providers does not
        /// lose what was typed.
        /// </summary>
        private string _lastUsername;
        private string _redirectUrl;       

        public event LoginCompletedEventHandler LoginCompleted;
        protected virtual void OnLoginCompleted()
        {
            LoginCompleted?.Invoke(this, new EventArgs());
        }

        #region UI/UX connected properties

        public ObservableCollection<LoginProviderViewModel> LoginProviders { get; } = new ObservableCollection<LoginProviderViewModel>();

        public LoginProviderViewModel SelectedLoginProvider
        {
            get => _selectedLoginProvider;
            set
            {
                if (_selectedLoginProvider != value)
                {
                    if (_selectedLoginProvider != null)
                    {
                        if (_selectedLoginProvider is IUsernameLoginProvider prevUserNameProvider)
                        {
                            _lastUsername = prevUserNameProvider.Username;
                        }

                        // Unsubscribing the old provider ensures that only the selected provider's
                        // results are handled, even after switching back and forth.
                        _selectedLoginProvider.AuthenticationResult -= HandleAuthenticationResult;
                    }

                    _selectedLoginProvider = value;
                    OnPropertyChanged();

                    if (_selectedLoginProvider != null)
                    {
                        // An empty remembered username is not copied, so the new provider keeps
                        // any username it already holds.
                        if (!String.IsNullOrEmpty(_lastUsername))
                        {
                            if (_selectedLoginProvider is IUsernameLoginProvider userNameProvider)
                            {
                                userNameProvider.Username = _lastUsername;
                            }
                        }

                        _selectedLoginProvider.AuthenticationResult += HandleAuthenticationResult;
                    }
                }
            }
        }

        #endregion

        public ICommand SelectLoginProviderCommand { get; private set; }        

        public LoginViewModel()
        {
            SelectLoginProviderCommand = new Command<LoginProviderViewModel>(ExecuteSelectLoginProviderCommand, CanExecuteSelectLoginProviderCommand);
        }

        public void Init()
        {
            // Clearing first means a repeated Init replaces the providers instead of adding
            // duplicates; SelectedLoginProvider is not reset here.
            LoginProviders.Clear();
            LoginProviders.Add(new UsernamePasswordLoginProvider());
            LoginProviders.Add(new GestureLoginProvider());
        }

        private bool CanExecuteSelectLoginProviderCommand(LoginProviderViewModel selectedProvider)
        {
            return selectedProvider != null;
        }

        private void ExecuteSelectLoginProviderCommand(LoginProviderViewModel selectedProvider)
        {
            // Only a provider from LoginProviders can be selected; any other instance is ignored.
            if (LoginProviders.Contains(selectedProvider))
            {
                SelectedLoginProvider = selectedProvider;
            }
        }

        private void HandleAuthenticationResult(object sender, AuthenticationResultContract result)
        {
            // A successful result with no external id is treated as a missing email: the flow
            // stops here, and LoadStations runs only if the RequiresEmail handler calls it back.
            if (String.IsNullOrEmpty(result.ExternalId) && result.Success)
            {
                RequiresEmail?.Invoke(this, LoadStations);
                ShowInfoDialog(AppResources.MissingEmailMessage, AppResources.Info);
                return;
            }

            if (result.Success)
            {
                LoadStations();
            }
            else if (result.Error == "redirect")
            {
                // For a redirect, the error description carries the new address; it is stored and
                // applied to the API client, and no login completes on this path.
                _redirectUrl = result.ErrorDescription;
                var connection = new AppConnection()
                {
                    Id = AppConnectionId.LiveConnection.ToString(),
                    Value = _redirectUrl
                };
                App.Database.AppConnections.Save(connection);
                App.Api.ApiAddress = _redirectUrl;

                ShowInfoDialog(AppResources.RedirectMessage, AppResources.Info);
            }
            else
            {
                ShowErrorDialog(result.Error, AppResources.ConnectionError);
            }
        }

        private void LoadStations()
        {
            // With no selected provider, the null result is not equal to false, so the event still
            // fires; only a provider reporting that it is not logged on stops it.
            if (SelectedLoginProvider?.IsLoggedOn == false) return;

            OnLoginCompleted();
        }
    }
}

/*
 * Login provider that signs a user in with a username and a drawn gesture instead of a password.
 * The view binds Username and Gesture, and LoginCommand sends both to the API, raises the base
 * class's AuthenticationResult event with the outcome and then clears Gesture. Name and Image give
 * the caption and icon for a provider list, and activation does nothing for this provider.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Services.Common;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.Login
{
    public class GestureLoginProvider : LoginProviderViewModel, IUsernameLoginProvider
    {
        string _username;
        string _gesture;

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
                    OnPropertyChanged("Username");
                }
            }
        }

        public string Gesture
        {
            get
            {
                return _gesture;
            }
            set
            {
                if (_gesture != value)
                {
                    _gesture = value;
                    OnPropertyChanged("Gesture");
                }
            }
        }

        public ICommand LoginCommand { get; private set; }

        public XLabs.Forms.Behaviors.RelayGesture DumpGesture { get; set; }

        public override string Name
        {
            get { return AppResources.GestureLoginProvider_Name; }
        }
        public override FileImageSource Image
        {
            get { return (FileImageSource)ImageSource.FromFile("hand_pointing_up.png"); }
        }

        public GestureLoginProvider() : base()
        {
            DumpGesture = new XLabs.Forms.Behaviors.RelayGesture((g, x) => { }, null);
            LoginCommand = new Command(ExecuteLoginCommand, CanExecuteLoginCommand);
        }

        bool CanExecuteLoginCommand()
        {
            return true;
        }

        async void ExecuteLoginCommand()
        {
            // An empty gesture ends the call silently, with no dialog and no busy state. Gesture
            // is cleared after every attempt, so executing again stops here until a new gesture is
            // set.
            if (string.IsNullOrEmpty(Gesture)) return;

            if (string.IsNullOrEmpty(Username))
            {
                // The gesture is dropped before the dialog, so the user has to draw it again after
                // entering a username.
                Gesture = null;
                ShowErrorDialog(AppResources.UsernameMissing, AppResources.Info);
                return;
            }

            try
            {

                IsBusy = true;
                IsBusyText = AppResources.LoginIsBusy;
                IsLoggedOn = false;
                var result = await App.Api.LoginAsync(Username, Gesture, true);
                // IsBusy takes the success flag, so after a successful login the busy indicator
                // stays on while subscribers of AuthenticationResult take over; a failed login
                // turns it off.
                IsBusy = result.Success;
                IsLoggedOn = result.Success;
                RaiseAuthenticationResult(result);
            }
            catch (Exception x)
            {
                IsBusy = false;
                ShowErrorDialog(x.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // Runs on success, on failure and after an exception, so one gesture is never
                // reused for a second attempt.
                Gesture = null;
            }
        }

        protected override void ProviderActivate()
        {

        }
    }
}

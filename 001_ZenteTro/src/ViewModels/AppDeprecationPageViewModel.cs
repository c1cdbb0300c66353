/*
 * Shows a deprecation notice with a store link, or goes straight on to the login page. Loading
 * asks the cloud API whether the app is deprecated. Only a successful, deprecated answer fills
 * Message and Url and clears IsLoading; any other result runs ContinueCommand. OpenUrlCommand then
 * passes Url to the device launcher.
 */
using ZenteTro.Views.Phone;
using MvvmHelpers.Commands;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.Mobile.I18n;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace ZenteTro.ViewModels {
    public class AppDeprecationPageViewModel : ViewModelBase {
        private string _message;

        private string _url;

        public string Message {
            get {
                return _message;
            }
            set {
                SetProperty(ref _message, value);
            }
        }

        public string Url {
            get {
                return _url;
            }
            set {
                SetProperty(ref _url, value);
            }
        }

        public ICommand LoadAppDeprecationInfoCommand {
            get;
        }

        public ICommand OpenUrlCommand {
            get;
        }

        public ICommand ContinueCommand {
            get;
        }

        public AppDeprecationPageViewModel() {
            // Cleared only when a deprecation answer arrives; the continue path leaves it set.
            IsLoading = true;
            
            LoadAppDeprecationInfoCommand = new AsyncCommand(LoadAppDeprecationInfo);
            OpenUrlCommand = new AsyncCommand(OpenUrl);
            ContinueCommand = new AsyncCommand(Continue);
        }

        private async Task LoadAppDeprecationInfo() {
            GetResultContract<AppDeprecationInfoModel> result = await App.Api.GetAppDeprecationInfo("integralmobile");
            string currentCultureInfo = App.LocalizationService.GetCurrentCultureInfo().TwoLetterISOLanguageName;

            // A null result, a failed call, missing data or a not-deprecated flag each fall
            // through to the else branch.
            if (result != null && result.Success && result.Data != null && result.Data.IsAppDeprecated) {
                IsLoading = false;

                // Only a German UI gets MessageDE; any other two-letter language, such as "fr",
                // falls back to MessageEN.
                Message = currentCultureInfo == "de" ? result.Data.MessageDE : result.Data.MessageEN;
                // Every platform other than Android, not just iOS, gets the iOS store link.
                Url = DeviceInfo.Platform == DevicePlatform.Android ? result.Data.AndroidStoreUrl : result.Data.IosStoreUrl;
            }
            else {
                ContinueCommand.Execute(null);
            }   
        }

        private Task Continue() {
            return App.Navigation.PushAsync(new LoginPage());
        }

        private Task OpenUrl() {
            if (!string.IsNullOrEmpty(Url)) {
                Uri uri = new Uri(Url);

                if (uri.Host.Contains("play.google.com")) {
                    return Launcher.OpenAsync($"market://details{uri.Query}");
                }
                else if (uri.Host.Contains("apps.apple.com")) {
                    return Launcher.OpenAsync(Url);
                }
            }

            // An empty Url, or a host that matches neither store, opens nothing.
            return Task.CompletedTask;
        }
    }
}

/*
 * Drives the user settings screen: profile fields, password change, gesture change and an e-mail
 * format check. The constructor starts loading the profile from App.Api without awaiting it and
 * creates three commands. The save-profile command is enabled only while Email matches the
 * pattern. Password and gesture changes report success through UserSettingsChanged and failure
 * through UserSettingsError. The view model subscribes to its own error event so that every such
 * failure shows a dialog. Saving the profile closes the page, either modal or pushed depending on
 * the constructor flag, and then runs the optional callback.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;
using MobileResources = PelveNix.Mobile.I18n.AppResources;

namespace ZenteTro.ViewModels
{
    public class UserSettingsViewModel : ViewModelBase
    {
        private const string EMAIL_REGEX = "^[a-zA-Z0-9.!#$%&’*+\\/=?^_`{|}~-]+@[a-zA-Z0-9-]+(?:\\.[a-zA-Z0-9-]+)*$";

        public event UserSettingsChangedEventHandler UserSettingsChanged;
        public event UserSettingsErrorEventHandler UserSettingsError;

        public ICommand ChangePasswordCommand { get; private set; }
        public ICommand ChangeGestureCommand { get; private set; }
        public ICommand SaveUserDataCommand { get; private set; }

        /// <summary>
        /// Optional callback run after a successful save and page close. When it is set,
        /// ChangeUserInfo returns without saving anything.
        /// </summary>
        private readonly Action _saveAction;
        /// <summary>
        /// Selects PopModalAsync or PopAsync after a successful save.
        /// </summary>
        private readonly bool _isModal;

        private string _academicTitle;
        public string AcademicTitle
        {
            get
            {
                return _academicTitle;
            }
            set
            {
                if (_academicTitle != value)
                {
                    _academicTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _firstName;
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _lastName;
		public string LastName
		{
			get
			{
				return _lastName;
			}
			set
			{
				if (_lastName != value)
				{
					_lastName = value;
					OnPropertyChanged();
				}
			}
		}

		private string _email;
		public string Email
		{
			get
			{
				return _email;
			}
			set
			{
				if (_email != value)
				{
					_email = value;
					OnPropertyChanged();
					// IsEmailInvalid is derived from Email, and the save command's CanExecute
					// depends on it, so both are refreshed whenever Email changes.
					OnPropertyChanged("IsEmailInvalid");
					((Command)SaveUserDataCommand).ChangeCanExecute();
				}
			}
		}

		/// <summary>
		/// A null Email is tested as "", which does not match, so it counts as invalid.
		/// </summary>
		public bool IsEmailInvalid
		{
			get
			{
				var regex = new Regex(EMAIL_REGEX);
				return !regex.IsMatch(Email ?? "");
			}
		}

		private AppSettingsViewModel _appSettingsViewModel = new AppSettingsViewModel();
        public AppSettingsViewModel AppSettingsViewModel
        {
            get
            {
                return _appSettingsViewModel;
            }
            set
            {
                if (_appSettingsViewModel != value)
                {
                    _appSettingsViewModel = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _newGestureRepeat;
        public string NewGestureRepeat
        {
            get
            {
                return _newGestureRepeat;
            }
            set
            {
                if (_newGestureRepeat != value)
                {
                    _newGestureRepeat = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _newGesture;
        public string NewGesture
        {
            get
            {
                return _newGesture;
            }
            set
            {
                if (_newGesture != value)
                {
                    _newGesture = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _gesturePassword;
        public string GesturePassword
        {
            get
            {
                return _gesturePassword;
            }
            set
            {
                if (_gesturePassword != value)
                {
                    _gesturePassword = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _showSavedUsernameField;
        public bool ShowSavedUsernameField
        {
            get
            {
                return _showSavedUsernameField;
            }
            set
            {
                if (_showSavedUsernameField != value)
                {
                    _showSavedUsernameField = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _showSavedUsernamePasswordField;
        public bool ShowSavedUsernamePasswordField
        {
            get
            {
                return _showSavedUsernamePasswordField;
            }
            set
            {
                if (_showSavedUsernamePasswordField != value)
                {
                    _showSavedUsernamePasswordField = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _oldPassword;
        public string OldPassword
        {
            get
            {
                return _oldPassword;
            }
            set
            {
                if (_oldPassword != value)
                {
                    _oldPassword = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                if (_newPassword != value)
                {
                    _newPassword = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _confirmNewPassword;
        public string ConfirmNewPassword
        {
            get
            {
                return _confirmNewPassword;
            }
            set
            {
                if (_confirmNewPassword != value)
                {
                    _confirmNewPassword = value;
                    OnPropertyChanged();
                }
            }
        }

        public UserSettingsViewModel(bool isModal, Action saveAction = null)
        {
            // Not awaited: the constructor returns at once, and the profile fields fill in through
            // their setters once the API responds.
            GetUserInfoAsync();

            ChangePasswordCommand = new Command(ExecuteChangePasswordCommand, CanExecuteChangePasswordCommand);
            ChangeGestureCommand = new Command(async obj => await ExecuteChangeGestureCommand(obj), CanExecuteChangeGestureCommand);
            SaveUserDataCommand = new Command(ExecuteSaveUserInfo, CanExecuteSaveUserInfo);

            // Every error raised through OnUserSettingsError shows an error dialog, before or
            // alongside any outside subscribers.
            UserSettingsError += (sender, e) => ShowErrorDialog(e.Error.Message, MobileResources.Error);

            _isModal = isModal;
            _saveAction = saveAction;
		}

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions. Each failure, whether an
        /// API error or an unsuccessful contract, is caught here and shown as a dialog.
        /// </summary>
        private async void GetUserInfoAsync()
        {
            try
            {
                var contract = await App.Api.GetUserInfoAsync();

                if (!contract.Success)
                {
                    throw new Exception(contract.Message);
                }

                AcademicTitle = contract.Data.Title;
                FirstName = contract.Data.FirstName;
                LastName = contract.Data.Lastname;
                // The e-mail field is filled from the user's ExternalId. Its setter also updates
                // the e-mail check and the save command.
                Email = contract.Data.ExternalId;
            }
            catch (Exception exception)
            {
                ShowErrorDialog(exception.Message, AppResources.Error);
            }
        }

        private bool CanExecuteChangeGestureCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Sends the current password and the new gesture twice to the API. Success raises the
        /// Gesture changed event and shows an info dialog. Any failure is passed on through the
        /// error event with only the message kept.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteChangeGestureCommand(object a)
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                var contract = await App.Api.ChangeGestureAsync(GesturePassword, NewGesture, NewGestureRepeat);

                if (!contract.Success)
                {
                    throw new Exception(contract.Message);
                }

                OnUserSettingsChanged(UserSettingsChangedContext.Gesture);
                ShowInfoDialog(AppResources.GestureSaved, MobileResources.Info);
            }
            catch (Exception exception)
            {
                OnUserSettingsError(UserSettingsChangedContext.Gesture, new Exception(exception.Message));
            }
            finally
            {
                // Runs on success and on failure, so the gesture inputs are always cleared after
                // an attempt.
                GesturePassword = null;
                NewGesture = null;
                NewGestureRepeat = null;

                IsBusy = false;
            }
        }

        private bool CanExecuteChangePasswordCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Unlike the gesture change, the password fields are cleared only after a successful call.
        /// On failure the user's entries stay in place.
        /// </summary>
        private async void ExecuteChangePasswordCommand(object obj)
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                var contract = await App.Api.ChangePasswordAsync(OldPassword, NewPassword, ConfirmNewPassword);

                if (!contract.Success)
                {
                    throw new Exception(contract.Message);
                }

                OldPassword = string.Empty;
                NewPassword = string.Empty;
                ConfirmNewPassword = string.Empty;

                ShowInfoDialog(AppResources.ChangePasswordSuccess, MobileResources.Info);
				// The info dialog call comes before the changed event is raised.
				OnUserSettingsChanged(UserSettingsChangedContext.Password);
			}
            catch(Exception exception)
            {
                OnUserSettingsError(UserSettingsChangedContext.Password, new Exception(exception.Message));
			}
            finally
            {
                IsBusy = false;
			}
        }

        /// <summary>
        /// Repeats the check in IsEmailInvalid with a fresh Regex on each evaluation. The Email
        /// setter calls ChangeCanExecute, so bound buttons update as the user types.
        /// </summary>
        private bool CanExecuteSaveUserInfo(object obj)
        {
			var regex = new Regex(EMAIL_REGEX);
			return regex.IsMatch(Email ?? "") ;
			
        }

		/// <summary>
		/// Saves the profile, then closes the current page and only after that runs the callback.
		/// Errors here go straight to a dialog, not through UserSettingsError.
		/// </summary>
		private async void ExecuteSaveUserInfo(object obj)
		{
			try
			{
				IsBusy = true;
				IsBusyText = AppResources.IsBusyText;

				var contract = await App.Api.ChangeUserInfoAsync(AcademicTitle, FirstName, LastName, Email);

				if (!contract.Success)
				{
					throw new Exception(contract.Message);
				}

				// _isModal has to match how the page was shown; it decides whether the modal stack
				// or the navigation stack is popped.
				if (_isModal)
				{
					await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
				}
				else
				{
					await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
				}

				if (_saveAction != null)
				{
					_saveAction.Invoke();
				}
			}
			catch (Exception exception)
			{
				ShowErrorDialog(exception.Message, MobileResources.Error);

			}
			finally
			{
				IsBusy = false;
			}
		}

        /// <summary>
        /// Saves the profile without navigating and without the e-mail pattern check that guards
        /// the save command. It does nothing when a save callback was given. In that case the
        /// finally block still sets IsBusy to false.
        /// </summary>
        public async void ChangeUserInfo()
        {
			try
			{
				if (_saveAction != null)
				{
					return;
				}

				IsBusy = true;
				IsBusyText = AppResources.IsBusyText;

				var contract = await App.Api.ChangeUserInfoAsync(AcademicTitle, FirstName, LastName, Email);

				if (!contract.Success)
				{
					throw new Exception(contract.Message);
				}
			}
			catch (Exception exception)
			{
				ShowErrorDialog(exception.Message, MobileResources.Error);
			}
			finally
			{
				IsBusy = false;
			}
		}

        /// <summary>
        /// The null-conditional invoke skips raising the event when no handler is subscribed.
        /// </summary>
        protected virtual void OnUserSettingsChanged(UserSettingsChangedContext context)
        {
            UserSettingsChanged?.Invoke(this, new UserSettingsChangedEventArgs(context));
        }

        /// <summary>
        /// The constructor always subscribes a handler, so this event always has at least one
        /// subscriber and a dialog is always shown.
        /// </summary>
        protected virtual void OnUserSettingsError(UserSettingsChangedContext context, Exception exception)
        {
            UserSettingsError?.Invoke(this, new UserSettingsErrorEventArgs(context, exception));
        }
    }
}

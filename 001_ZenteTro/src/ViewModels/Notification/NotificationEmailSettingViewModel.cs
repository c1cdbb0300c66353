/*
 * Holds the e-mail notification setting for one notification reason: a title, on/off and lock
 * flags, and an editable list of addresses. The full constructor splits a semicolon-separated
 * address string into one EmailAddressViewModel per entry. GetEmails joins the non-blank entries
 * back into the same semicolon-separated form. Changes to the address collection, and changes to
 * IsEnabled, also raise a notification for the derived IsActiveMessage text, so bound views
 * refresh the on/off label.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels.Notification
{
    public class NotificationEmailSettingViewModel : ViewModelBase
    {
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged();
                    // IsActiveMessage has no setter and is derived from IsEnabled, so its change
                    // has to be announced here by name.
                    OnPropertyChanged("IsActiveMessage");
                }
            }
        }

        public NotificationSettingsViewModel.NotificationReason IdNotificationReason
        {
            get { return _idNotificationReason; }
            set
            {
                if (_idNotificationReason != value)
                {
                    _idNotificationReason = value;
                    OnPropertyChanged();
                }
            }
        }

        public string TitleMessage
        {
            get { return _titleMessage; }
            set
            {
                if (_titleMessage != value)
                {
                    _titleMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    OnPropertyChanged();
                }
            }
        }

        public string IsActiveMessage
        {
            // Gives the localized "on" text while IsEnabled is true and the "off" text otherwise.
            get { return IsEnabled ? AppResources.On : AppResources.Off; }
        }

        /// <summary>
        /// Read-only reference, so the collection instance never changes after construction.
        /// Callers edit the addresses by adding to or removing from the collection.
        /// </summary>
        public ObservableCollection<EmailAddressViewModel> Emails
        {
            get { return _emails; }
        }

        public EmailAddressViewModel SelectedEmail
        {
            get { return _selectedEmail; }
            set
            {
                if (_selectedEmail != value)
                {
                    _selectedEmail = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SaveEmails
        {
            get { return _saveEmails; }
            set
            {
                if (_saveEmails != value)
                {
                    _saveEmails = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<EmailAddressViewModel> _emails = new ObservableCollection<EmailAddressViewModel>();
        private string _titleMessage;
        private NotificationSettingsViewModel.NotificationReason _idNotificationReason;
        private EmailAddressViewModel _selectedEmail;
        private bool _saveEmails;
        private bool _isEnabled;
        private bool _isLocked;

        public NotificationEmailSettingViewModel()
        {
        }

        /// <summary>
        /// Assigns through the property setters, so each value raises its own change notification
        /// during construction.
        /// </summary>
        public NotificationEmailSettingViewModel(NotificationSettingsViewModel.NotificationReason idNotificationReason, string title, string emails, bool isEnabled, bool isLocked)
        {
            // Subscribes before any address is added, so the adds below already raise the
            // IsEnabled and IsActiveMessage notifications. The parameterless constructor never
            // subscribes, so collection changes made on an instance built that way raise neither
            // notification.
            Emails.CollectionChanged += EmailsOnCollectionChanged;

            IsLocked = isLocked;
            IsEnabled = isEnabled;

            if (!string.IsNullOrEmpty(emails))
            {
                var emailsAddress = emails.Split(';').ToList();

                foreach (var emailAddress in emailsAddress)
                {
                    Emails.Add(new EmailAddressViewModel(emailAddress));
                }
            }

            IdNotificationReason = idNotificationReason;
            TitleMessage = title;
        }

        /// <summary>
        /// Raises notifications for the flags on any add, remove, replace or reset of the address
        /// list; the handler does not check the kind of change.
        /// </summary>
        private void EmailsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("IsEnabled");
            OnPropertyChanged("IsActiveMessage");
        }

        public string GetEmails()
        {
            var emailsBuilder = new StringBuilder();

            foreach (var emailViewModel in Emails.Where(e => !string.IsNullOrWhiteSpace(e.Email)))
            {
                if (emailsBuilder.Length > 0)
                {
                    emailsBuilder.Append(";");
                }

                emailsBuilder.Append(emailViewModel.Email);
            }

            var result = emailsBuilder.ToString();

            // Removes one trailing semicolon from the joined result, for example when the last
            // kept address itself ends with ';'.
            if (result.EndsWith(";"))
            {
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }
    }
}

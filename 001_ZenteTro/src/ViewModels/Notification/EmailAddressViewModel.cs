/*
 * Holds one editable e-mail address for data binding. The setter raises a property-changed
 * notification only when the new value differs from the current one, and the constructor goes
 * through that setter.
 */
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels.Notification
{
    public class EmailAddressViewModel : ViewModelBase
    {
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
                }
            }
        }

        public EmailAddressViewModel(string email)
        {
            Email = email;
        }
    }
}

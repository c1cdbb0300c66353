/*
 * Abstract base for notification setting view models. It adds one bindable IsActive flag whose
 * setter raises a change notification only when the value actually changes.
 */
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels.Notification
{
    public abstract class NotificationSettingBaseViewModel : ViewModelBase
    {
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _isActive;
    }
}

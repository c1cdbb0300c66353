/*
 * Holds a status text that raises a change only when the text differs. The two-argument
 * constructor sets the base Title and Status through their setters, and the empty constructor
 * leaves both unset.
 */
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class FilterStatusViewModel : ViewModelBase
    {
        private string _status;

        public string Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        public FilterStatusViewModel()
        {
        }

        public FilterStatusViewModel(string title, string status)
        {
            Title = title;
            Status = status;
        }
    }
}

/*
 * Abstract base to which the preset classes constrain their filter types.
 */
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels.ActivityLog
{
    public abstract class FilterViewModel : ViewModelBase
    {
        protected FilterViewModel()
        {
        }
    }
}

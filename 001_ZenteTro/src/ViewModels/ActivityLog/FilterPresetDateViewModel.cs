/*
 * Specializes the generic preset for date filters and passes the preset id and the target filter
 * through unchanged.
 */
namespace ZenteTro.ViewModels.ActivityLog
{
    public class FilterPresetDateViewModel : FilterPresetViewModel<FilterDateViewModel>
    {
        public FilterPresetDateViewModel(ActivityLogFilterViewModel.FilterPresetNames id, FilterDateViewModel filter) : base(id, filter)
        {
        }
    }
}

/*
 * Bundles a page title with the control-panel view model shown under it as one bindable item whose
 * two properties notify only when their value changes.
 */
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    public class StationSwipeViewModel : PelveNix.Mobile.Core.ViewModel.ViewModelBase
    {
        private string _title;
        private StationControlPanelViewModel _controlPanelViewModel;

        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged();
                }
            }
        }

        public StationControlPanelViewModel ControlPanelViewModel
        {
            get => _controlPanelViewModel;
            set
            {
                if (_controlPanelViewModel != value)
                {
                    _controlPanelViewModel = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Both values go through the property setters, so change notifications fire during
        /// construction.
        /// </summary>
        public StationSwipeViewModel(string title, StationControlPanelViewModel controlPanelViewModel)
        {
            Title = title;
            ControlPanelViewModel = controlPanelViewModel;
        }
    }
}

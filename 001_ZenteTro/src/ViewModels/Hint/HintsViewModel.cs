/*
 * Loads maintenance hints from the API into Hints and preselects the first one. HintViewModel
 * holds just a title and a message.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZenteTro.ViewModels.Hint
{
    public class HintsViewModel: ViewModelBase
    {

        private readonly ObservableCollection<HintViewModel> _hints = new ObservableCollection<HintViewModel>();
        private StationViewModel _station;
        public StationViewModel Station
        {
            get
            {
                return _station;
            }
            set
            {
                if (_station != value)
                {
                    _station = value;
                    OnPropertyChanged();
                }
            }
        }

        private HintViewModel _selectedHint;
        public HintViewModel SelectedHint
        {
            get
            {
                return _selectedHint;
            }
            set
            {
                if (_selectedHint != value)
                {
                    _selectedHint = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<HintViewModel> Hints => _hints;

        public HintsViewModel(StationViewModel station = null)
        {
            this.Station = station;
        }

        /// <summary>
        /// async void, so callers cannot await it, and errors are reported only through the dialog
        /// below.
        /// </summary>
        public async void LoadHints()
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                // Cleared before the request, so after a failed load the list is empty rather than
                // showing the previous hints.
                Hints.Clear();

                var result = await App.Api.GetMaintenanceMessagesAsync();
                if (!result.Success)
                {
                    throw new Exception(result.Message);
                }

                foreach (var ele in result.Data)
                {
                    var vm = new HintViewModel(ele.Title,ele.Message);
                    Hints.Add(vm);
                }

                // Null when the server returned no hints.
                SelectedHint = Hints.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error, null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Plain auto-properties with no change notice, so changing them after binding does not update
    /// the view.
    /// </summary>
    public class HintViewModel: ViewModelBase
    {

        public string TitleMessage { get; set; }
        public string Message { get; set; }

        public HintViewModel()
        {
            
        }

        public HintViewModel(string title, string message)
        {
            TitleMessage = title;
            Message = message;
        }

    }
}

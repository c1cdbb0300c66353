/*
 * A selectable sound entry with a display name, a file path and a selection flag, each raising
 * change notification only when its value actually changes. The constructor sets the name and
 * path, and IsSelected starts as false.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    public class SoundViewModel : ViewModelBase
    {
        private string _name;
        private string _filePath;
        private bool _isSelected;

        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (_filePath != value)
                {
                    _filePath = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Setting this does not clear other entries; whoever owns the list decides whether
        /// selection is exclusive.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        public SoundViewModel(string name, string filePath)
        {
            Name = name;
            FilePath = filePath;
        }
    }
}

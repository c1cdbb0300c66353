/*
 * Lets the user choose an activity-log status filter on a phone page, backed by the shared
 * ActivityLogFilterViewModel instance. The constructor fills the picker with status titles in list
 * order and preselects the one matching the current selection, so a picker index can be reused as
 * an index into Status.
 */
using ZenteTro.ViewModels.ActivityLog;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    public partial class ActivityLogFilterSettingsPage : ContentPage
    {
        /// <summary>
        /// Typed view of BindingContext; yields null if the context holds another type.
        /// </summary>
        public ActivityLogFilterViewModel ViewModel
        {
            get { 
                return BindingContext as ActivityLogFilterViewModel;
            }
            set { 
                BindingContext = value;
            }
        }
        public ActivityLogFilterSettingsPage()
        {
            ViewModel = ActivityLogFilterViewModel.Instance;
            ViewModel.Refresh();
            InitializeComponent();
            Title = I18n.AppResources.FilterButtonText;
            NavigationPage.SetBackButtonTitle(this, " ");

            if (ViewModel != null)
            {
                Picker.Items.Clear();
                int index = 0;
                foreach (var item in ViewModel.Status)
                {
                    Picker.Items.Add(item.Title);
                    // Titles are compared, so with duplicate titles the last match wins.
                    if (item.Title == ViewModel.SelectedStatus.Title) { 
                        Picker.SelectedIndex = index;
                    }
                    index++;
                }
                // When no title matched, the first status is selected.
                if (Picker.SelectedIndex == -1)
                { 
                    Picker.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs on any picker property change; the guard skips the unselected state (-1).
        /// </summary>
        void BindableObject_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Picker p = sender as Picker;
            if (p != null && p.SelectedIndex != -1)
            {
                ViewModel.SelectedStatus = ViewModel.Status[p.SelectedIndex];
            }
        }

    }
}

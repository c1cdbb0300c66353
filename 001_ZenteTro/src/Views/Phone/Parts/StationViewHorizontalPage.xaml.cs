/*
 * Keeps the page's PermissionButton in step with its StationControlPanelViewModel. Each time the
 * binding context changes, the page subscribes to the new view model's PropertyChanged, and the
 * handler copies PermissionEnabled and PermissionOpacity onto the button.
 */
using System.ComponentModel;
using ZenteTro.Controls;
using PelveNix.Mobile.I18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewHorizontalPage : ContentPage
    {
        public StationControlPanelViewModel ViewModel
        {
            get => BindingContext as StationControlPanelViewModel;
            // Setting this raises BindingContextChanged, and that is what hooks up the property
            // handler.
            set => BindingContext = value;
        }

        public StationViewHorizontalPage()
        {
            InitializeComponent();

            // Runs each time the binding context is replaced. A context that isn't a
            // StationControlPanelViewModel (including null) makes ViewModel null and is skipped.
            BindingContextChanged += (sender, args) =>
                                        {
                                        if (ViewModel == null) return;
                                        ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                                        };

        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {

            // Names other than the two permission properties fall through and leave the button
            // unchanged.
            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(ViewModel.PermissionEnabled):
                    // Reads through ViewModel, so the value comes from the current binding context
                    // rather than from sender.
                    PermissionButton.IsEnabled = ViewModel.PermissionEnabled;
                    break;

                case nameof(ViewModel.PermissionOpacity):
                    PermissionButton.Opacity = ViewModel.PermissionOpacity;
                    break;

            }

        }

    }
}

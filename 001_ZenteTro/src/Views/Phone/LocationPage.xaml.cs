/*
 * Shows a station's location for a StationViewModel, and titles the page from a registered
 * I18NStationViewModel if the SimpleIoc container has one, or from AppResources otherwise.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.I18n;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPage
    {
        public StationViewModel ViewModel
        {
            // Returns null when the binding context is not a StationViewModel.
            get => BindingContext as StationViewModel;
            set => BindingContext = value;
        }

        public LocationPage(StationViewModel viewModel)
        {
            // The view model is set before InitializeComponent, so the XAML bindings resolve
            // against it.
            ViewModel = viewModel;
            InitializeComponent();

            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18N = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18N.Location;
                // A single space keeps the back button on pages pushed from here free of text.
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                Title = AppResources.Location;
                NavigationPage.SetBackButtonTitle(this, " ");
            }
        }
    }
}

/*
 * Phone page that lists hints, optionally for one station. The constructor binds a new
 * HintsViewModel and marks it busy, then loads hints whenever the page appears. Each change of the
 * selected hint scrolls the message view back to the top. The title comes from the IoC-registered
 * I18NStationViewModel when present, otherwise from AppResources.
 */
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.I18n;
using ZenteTro.ViewModels;
using ZenteTro.ViewModels.Hint;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HintsPage : ContentPage
    {
        public HintsViewModel ViewModel
        {
            // Yields null if BindingContext is later replaced by an object that is not a
            // HintsViewModel.
            get { return BindingContext as HintsViewModel; }
            set { BindingContext = value; }
        }

        public HintsPage(StationViewModel station = null)
        {
            ViewModel = new HintsViewModel(station);
            ViewModel.IsBusy = true;

            ViewModel.PropertyChanged += (sender, args) =>
            {
                switch (args.PropertyName) 
                {
                    case nameof(ViewModel.SelectedHint):
                        MessageScrollView.ScrollToAsync(0, 0, false);
                        break;
                }
            };

            InitializeComponent();

            // Appearing fires on every display, including returns from pushed pages, so hints
            // reload each time.
            this.Appearing += (sender, args) =>
            {
                ViewModel.LoadHints();
            };

            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18n = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18n.Hints;
                // A single space is passed instead of the page title.
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                Title = AppResources.Hints;
                NavigationPage.SetBackButtonTitle(this, " ");
            }
        }
    }
}

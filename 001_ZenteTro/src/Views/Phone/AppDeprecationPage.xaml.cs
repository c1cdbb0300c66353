/*
 * Shows a phone page that is bound to the supplied view model and asks it to reload deprecation
 * info each time the page appears.
 */
using ZenteTro.Converters;
using ZenteTro.I18n;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppDeprecationPage : ContentPage
    {
        public AppDeprecationPage(AppDeprecationPageViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If BindingContext has been replaced by another type or null, the load is skipped.
            if (BindingContext is AppDeprecationPageViewModel vm)
                vm.LoadAppDeprecationInfoCommand.Execute(null);
        }
    }
}

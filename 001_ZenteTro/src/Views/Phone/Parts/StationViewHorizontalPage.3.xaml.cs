using ZenteTro.Resources;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationViewHorizontalPage : ContentPage
    {
        /// <summary>
        /// Binds the page to the control panel view model declared in its own XAML.
        /// </summary>
        public StationViewHorizontalPage()
        {
            this.InitializeComponent();
            // The view model comes from the page's XAML resources, so it exists only after
            // InitializeComponent has run.
            this.BindingContext = (StationControlPanelViewModel)this.Resources["StationControlPanelViewModel"];
        }
    }
}

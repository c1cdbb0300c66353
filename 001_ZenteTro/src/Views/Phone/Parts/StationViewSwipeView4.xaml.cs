/*
 * Loads a compiled XAML view and registers its left and right custom buttons with a shared helper
 * instance.
 */
namespace ZenteTro.Views.Phone.Parts
{
    using ZenteTro.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationViewSwipeView4 : ContentView
    {
        public StationViewSwipeView4()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates the named buttons; before it they are
            // null.
            LANLALORCustomButtonHelper.Instance.LeftCustomButton = this.CustomButtonLeft;
            LANLALORCustomButtonHelper.Instance.RightCustomButton = this.CustomButtonRight;
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms ContentView whose content is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewSwipeView3 : ContentView
    {
        public StationViewSwipeView3()
        {
            // Builds the XAML-declared children; they don't exist before this call.
            InitializeComponent();
        }
    }
}

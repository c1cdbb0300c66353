/*
 * Code-behind for a Xamarin.Forms view whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace ZenteTro.Views.Phone.Parts.Station
{
    public partial class StationDisplayView : ContentView
    {
        public StationDisplayView()
        {
            // Builds the XAML content; named elements exist only after this runs.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms content view that builds its layout from the paired XAML markup.
 */
using Xamarin.Forms;

namespace ZenteTro.Views.Phone.Parts.Station
{
    public partial class VerticalStationDisplayView : ContentView
    {
        public VerticalStationDisplayView()
        {
            InitializeComponent();
        }
    }
}

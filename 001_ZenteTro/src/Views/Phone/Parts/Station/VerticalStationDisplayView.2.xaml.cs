using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts.Station {
    public partial class VerticalStationDisplayView : ContentView {
        /// <summary>
        /// Builds the station display from its XAML; it has no code-behind logic of its own.
        /// </summary>
        public VerticalStationDisplayView() {
            InitializeComponent();
        }
    }
}

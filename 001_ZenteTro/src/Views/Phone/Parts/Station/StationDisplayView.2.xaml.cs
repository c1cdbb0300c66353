namespace ZenteTro.Views.Phone.Parts.Station
{
    using PelveNix.Mobile.Core.Ui.Renderers;
    using PelveNix.Mobile.I18n;
    using Xamarin.Forms;

    public partial class StationDisplayView : ContentView
    {
        #region Initialize

        /// <summary>
        /// Builds a panel showing the details of a single station.
        /// </summary>
        public StationDisplayView()
        {
            // Loads the layout from the markup file; named elements are unset until this runs.
            InitializeComponent();
        }
    }

    #endregion
}

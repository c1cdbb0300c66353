/*
 * Hides itself whenever its binding context is not a StationControlPanelViewModel, and the
 * view-model property reads and writes that binding context directly.
 */
namespace ZenteTro.Views.Phone.Parts
{
    using ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class StationStatusView : ContentView
    {
        public StationControlPanelViewModel ViewModel
        {
            get
            {
                // The as cast yields null for a missing or differently typed context, so the
                // handler below hides the view.
                return this.BindingContext as StationControlPanelViewModel;
            }

            set
            {
                this.BindingContext = value;
            }
        }

        public StationStatusView()
        {
            InitializeComponent();

            this.BindingContextChanged += (sender, args) =>
            {
                this.IsVisible = ViewModel != null;
            };
        }
    }
}

/*
 * Declares a Xamarin.Forms content view whose constructor only builds the controls defined in its
 * XAML.
 */
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewSwipeView2 : ContentView
    {
        public StationViewSwipeView2()
        {
            InitializeComponent();
        }
    }
}

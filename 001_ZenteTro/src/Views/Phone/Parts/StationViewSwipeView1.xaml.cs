/*
 * Loads the XAML layout and, on a device whose longest display side measures 812, gives the main
 * grid extra top padding.
 */
using PelveNix.Mobile.I18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PelveNix.Mobile.Core;
using PelveNix.Mobile.Storage;

using ZenteTro.Services;
using GalaSoft.MvvmLight.Ioc;
using XLabs.Platform.Device;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewSwipeView1 : ContentView
    {
        public StationViewSwipeView1()
        {
            InitializeComponent();

            var device = SimpleIoc.Default.GetInstance<IDevice>();
            // Without a registered device the default padding from the layout stays.
            if (device != null)
            {
                if (DisplayHelper.GetLongestDisplaySide(device) == 812)
                {
                    // Padding order is left, top, right, bottom.
                    MainGrid.Padding = new Thickness(10, 30, 10, 10);
                }
            }
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.ViewModels;
using ZenteTro.Services;
using ZenteTro.Services.BaseService;
using PelveNix.Mobile.Cloud.Ui.Services;
using PelveNix.Mobile.Core.Ui.Extensions;
using XLabs.Ioc;
using Xamarin.Essentials;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationViewHorizontalPage : ContentPage
    {
		/// <summary>
		/// All controls, bindings and layout are defined in the XAML, which is compiled at build
		/// time per the XamlCompilation attribute.
		/// </summary>
		public StationViewHorizontalPage()
		{
			// Must run first; named XAML elements are null until it returns.
			InitializeComponent();
		}
    }
}

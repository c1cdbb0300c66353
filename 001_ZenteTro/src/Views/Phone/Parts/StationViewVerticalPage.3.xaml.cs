#pragma warning disable RCS1036 // Remove unnecessary blank line.

using ZenteTro.Commons;
using ZenteTro.Views.Phone.Android.Parts;
using ZenteTro.Views.Phone.iOS.Parts;
using PelveNix.Mobile.Core;
using Syncfusion.XForms.ButtonView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StationViewVerticalPage : ContentView
	{

        private static bool _showingAlert;

        /// <summary>
        /// InitializeComponent builds the views declared in the XAML, so named elements stay null
        /// until it has run.
        /// </summary>
        public StationViewVerticalPage ()
		{
			InitializeComponent ();
		}
	}
}

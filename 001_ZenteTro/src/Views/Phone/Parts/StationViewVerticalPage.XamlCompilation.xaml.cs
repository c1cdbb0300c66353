/*
 * Compiles this partial view's XAML at build time and adds one class-wide flag.
 */
#pragma warning disable RCS1036 // Remove unnecessary blank line.

using PelveNix.Mobile.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StationViewVerticalPage : ContentView
	{

        /// <summary>
        /// Static, so one value is shared by every instance of the view.
        /// </summary>
        private static bool _showingAlert;
	}
}

using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationViewHorizontalPage : ContentPage
    {
    }
}

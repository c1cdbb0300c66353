/*
 * A side-drawer menu view for one station: it takes its view model as its binding context and
 * opens a hints page or asks the drawer to close.
 */
using ZenteTro.Models;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.I18n;

namespace ZenteTro.Views.Phone.Parts
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class StationListMenu : ContentView
  {
    public string Name { get; set; }
    public string StationMessage => ViewModel?.Station.StationMessage;
    public StationControlPanelViewModel ViewModel
    {
      // Returns null whenever the binding context is anything other than a
      // StationControlPanelViewModel.
      get { return BindingContext as StationControlPanelViewModel; }
      set { BindingContext = value; }
    }

    public StationListMenu()
    {
      InitializeComponent();
    }

    public StationListMenu(StationControlPanelViewModel viewModel)
    {
      // Assigned before InitializeComponent, so the XAML is built against a context that is
      // already set.
      ViewModel = viewModel ?? throw new System.ArgumentNullException(nameof(viewModel));
      InitializeComponent();
      Name = AppResources.StationMenu;
      // Only this constructor hides the account menu; the parameterless one leaves it as the XAML
      // declares.
      AccountListMenu.IsVisible = false;
    }

    private void HintButton_OnClicked(object sender, System.EventArgs e)
    {
      Navigation.PushAsync(new HintsPage(ViewModel?.Station));
    }

    private void ButtonClose_OnClicked(object sender, System.EventArgs e)
    {
      // This view does not close the drawer itself; any subscriber to CloseSideDrawerMessage on
      // App.Messenger does.
      App.Messenger.Send(new CloseSideDrawerMessage());
    }
  }
}

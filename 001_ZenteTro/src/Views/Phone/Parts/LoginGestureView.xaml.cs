/*
 * Shows a gesture login pane bound to a GestureLoginProvider, and submits the login as soon as the
 * provider reports a new Gesture that its login command accepts.
 */
using ZenteTro.Controls;
using ZenteTro.I18n;
using ZenteTro.ViewModels.Login;
using PelveNix.Mobile.Core.Ui.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginGestureView : ContentView
    {
        public GestureLoginProvider ViewModel
        {
            // The 'as' cast yields null when BindingContext holds another type.
            get => BindingContext as GestureLoginProvider;
            set => BindingContext = value;
        }

        public LoginGestureView(GestureLoginProvider viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            
            ViewModel.PropertyChanged += (sender, args) =>
            {
                // If CanExecute is false, the command does not run and the drawn pattern stays on
                // screen.
                if (args.PropertyName == nameof(viewModel.Gesture) && ViewModel.LoginCommand.CanExecute(null))
                {
                    ViewModel.LoginCommand.Execute(null);
                    // The pattern is cleared only after the command has been executed.
                    GesturePatternView.Clear();
                }
            };
        }
    }
}

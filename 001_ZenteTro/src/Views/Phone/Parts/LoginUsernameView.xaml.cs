/*
 * Phone login panel bound to a username/password login provider; pressing return in the password
 * entry runs the provider's login command.
 */
using ZenteTro.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginUsernameView : ContentView
    {
        public UsernamePasswordLoginProvider ViewModel
        {
            // Yields null if the binding context is replaced by an object of another type.
            get => BindingContext as UsernamePasswordLoginProvider;
            set => BindingContext = value;
        }
        
        public LoginUsernameView(UsernamePasswordLoginProvider viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;

            PasswordEntry.Completed += (sender, args) =>
            {
                // Checked first so the keyboard return key cannot start a login the command
                // currently disallows.
                if(ViewModel.LoginCommand.CanExecute(null))
                    ViewModel.LoginCommand.Execute(this);
            };
        }
    }
}

/*
 * Side-menu view whose buttons drive the hosting page's navigation: opening account settings,
 * opening hints for the first station, popping the page on logout, or messaging that the side
 * drawer should close.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.Models;
using ZenteTro.Controls;

namespace ZenteTro.Views.Phone.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationsListSideMenu : ContentView
    {
        public StationsListSideMenu()
        {
            InitializeComponent();
        }

        private void ButtonUserAccount_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new UserSettingsPage(false, null));
        }

        private void ButtonLogout_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void ButtonHints_OnClicked(object sender, EventArgs e)
        {
            // With no station ids, indexing element 0 would throw, so the button then does
            // nothing.
            if (App.StationIds.Any())
            {
                Navigation.PushAsync(new SettingsHintPage(App.StationIds[0]));
            }
        }

        private void ButtonClose_OnClicked(object sender, EventArgs e)
        {
            App.Messenger.Send(new CloseSideDrawerMessage());
        }
    }
}

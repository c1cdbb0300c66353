/*
 * Shows the app's notifications on phone using the shared notifications view model. The
 * constructor marks that model busy, sets a localized title and adds a read-all toolbar button
 * bound to it, then refreshes the model on each appearance.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Converters;
using ZenteTro.ViewModels;
using ZenteTro.I18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        public NotificationsViewModel ViewModel
        {
            // Returns null if the binding context is not a NotificationsViewModel.
            get => BindingContext as NotificationsViewModel;
            set => BindingContext = value;
        }

        readonly ToolbarItem _readAllToolbarItem = new ToolbarItem();

        public NotificationPage()
        {
            // App.NotificationsViewModel is shared, so its state carries across page instances.
            ViewModel = App.NotificationsViewModel;

            // Set before InitializeComponent, so XAML bindings start in the busy state.
            ViewModel.IsBusy = true;
            InitializeComponent();

            if (SimpleIoc.Default.IsRegistered<I18NStationViewModel>())
            {
                var i18n = SimpleIoc.Default.GetInstance<I18NStationViewModel>();
                Title = i18n.NotificationPage_Title;
                NavigationPage.SetBackButtonTitle(this, " ");
            }
            else
            {
                Title = AppResources.NotificationPage_Title;
                NavigationPage.SetBackButtonTitle(this, " ");
            }

            _readAllToolbarItem = new ToolbarItem
            {
                Command = ViewModel.ReadAllCommand,
                Order = ToolbarItemOrder.Primary,
                Priority = 0
            };

            // The binding resolves ReadAllButtonText on the page's view model, which the toolbar
            // item inherits as its binding context.
            _readAllToolbarItem.SetBinding(MenuItem.TextProperty, "ReadAllButtonText");

            ToolbarItems.Add(_readAllToolbarItem);

            Appearing += OnAppearing;
        }

        async void OnAppearing(object sender, EventArgs eventArgs)
        {
            // Runs every time the page appears, not only on first load.
            await ViewModel.RefreshAsync(false);
        }

    }
}

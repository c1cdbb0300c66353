/*
 * Shows activity log entries for an ActivityLogsViewModel, re-applies its filter each time the
 * page appears, and opens either the filter settings page or a PDF viewer for a tapped entry that
 * has a payload.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenteTro.I18n;
using ZenteTro.ViewModels.ActivityLog;
using ZenteTro.Models;
using ZenteTro.Views.Phone.Pages;
using ZenteTro.Controls;
using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityLogPage: ContentPage
    {
        /// <summary>
        /// Reads back BindingContext with a soft cast, so it yields null if the context is replaced
        /// by another type.
        /// </summary>
        public ActivityLogsViewModel ViewModel
        {
            get => BindingContext as ActivityLogsViewModel;
            set => BindingContext = value;
        }

        public ActivityLogPage(ActivityLogsViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Assigned before InitializeComponent, so bindings created from the XAML already find
            // the view model.
            ViewModel = viewModel;
            InitializeComponent();

            Title = AppResources.Events;

            NavigationPage.SetBackButtonTitle(this, " ");

            // Appearing also fires when returning from the filter settings page, so changed filter
            // settings are applied then.
            Appearing += OnAppearing;
        }
        
        void OnAppearing(object sender, EventArgs eventArgs)
        {
            ViewModel.ApplyFilter();
        }

        private async void FilterButton_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ActivityLogFilterSettingsPage());
        }
        
        private async void OnPlanTapped(object sender, EventArgs args)
        {
            // Taps whose sender isn't bindable, or whose context isn't an entry view model, are
            // ignored.
            if (!(sender is BindableObject bindableObject))
            {
                return;
            }

            if (!(bindableObject.BindingContext is ActivityLogViewModel item))
            {
                return;
            }

            if (item.Payload == null)
            {
                return;
            }

            // The station id is appended to the payload, e.g. payload "p" with StationId 7 gives
            // "p;stationid=7".
            var pdfData = PdfData.FromString(item.Payload + ";stationid=" + item.Model.StationId, true);

            await Navigation.PushAsync(new PdfViewerPage(pdfData));
        }
    }
}

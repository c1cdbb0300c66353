namespace ZenteTro.Views.Phone.Parts
{
    using System;
    using Controls;
    using Models;
    using ViewModels;
    using ViewModels.ActivityLog;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents the Station Menu.
    /// It is a reusable part of the Main Side menu. Some controls/logic may only be available on the Main Menu.
    /// </summary>
    public partial class StationMenu
    {
        /// <summary>
        /// Gets or sets the menu name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets the station message.
        /// </summary>
        /// <value>The station message.</value>
        public string StationMessage => ViewModel?.Station.StationMessage;

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public StationControlPanelViewModel ViewModel
        {
            // Returns null when the binding context is unset or holds another type; callers below
            // use ?. only in some places, so the events and back handlers assume a view model is
            // present.
            get => BindingContext as StationControlPanelViewModel;
            set => BindingContext = value;
        }

        /// <inheritdoc />
        /// <summary>
        ///     Constructor
        /// </summary>
        public StationMenu()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public StationMenu(StationControlPanelViewModel viewModel)
        {
            // The view model is set before InitializeComponent so the XAML bindings to Station and
            // I18NStationViewModel resolve against it as soon as the controls are created.
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            this.InitializeComponent();

            // The shown XAML never sets TitleLabel hidden, so this only matters if something else
            // hid it earlier.
            TitleLabel.IsVisible = true;
            Name = I18n.AppResources.StationMenu;

            // StationsListMenu starts hidden in XAML and AccountListMenu starts visible; this swap
            // shows the station layout, whose back row and detail section exist only there.
            StationsListMenu.IsVisible = true;
            AccountListMenu.IsVisible = false;

            // With exactly one station there is no list to return to, so the back label is rebound
            // to the logout text. The tap handler is unchanged and still runs
            // BackToStationListCommand.
            if (App.StationCounter == 1)
            {
                this.SideMenuBackButton.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Logout");
            }

            // Each row is a three-column grid: icon, label taking the remaining width, then the
            // next arrow.
            var tempGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                Style = (Style)Application.Current.Resources["LanlalorMenuGrid"]
            };
            tempGrid.Children.Add(new Image { Source = "blue_calendar_text.png" }, 0, 0);
            var eventsLabel = new Label
            {
                Style = (Style)Application.Current.Resources["LanlalorMenuLabel"]
            };
            // The path comes from nameof, e.g. "I18NStationViewModel.Events", so renaming the
            // property keeps the binding in step; the ".Events" part is not checked at build time.
            eventsLabel.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Events");
            tempGrid.Children.Add(eventsLabel, 1, 0);
            tempGrid.Children.Add(new Image { Style = (Style)Application.Current.Resources["LanlalorNextButtonArrow"] }, 2, 0);
            var eventsCell = new ViewCell
            {
                View = tempGrid
            };
            eventsCell.Tapped += this.EventsButton_OnClicked;

            // Rows are appended to the XAML section, so they appear after any rows already in it.
            this.StationDetailTableSection.Add(eventsCell);

            // The location row is added only when the station has a map image URL; null and empty
            // both skip it.
            if (!string.IsNullOrEmpty(this.ViewModel.Station.GeoImageUrl))
            {
                tempGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = GridLength.Auto},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = GridLength.Auto}
                    },
                    Style = (Style)Application.Current.Resources["LanlalorMenuGrid"]
                };
                tempGrid.Children.Add(new Image { Source = "blue_map_marker.png" }, 0, 0);
                var mapLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LanlalorMenuLabel"]
                };
                mapLabel.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Location");
                tempGrid.Children.Add(mapLabel, 1, 0);
                tempGrid.Children.Add(new Image { Style = (Style)Application.Current.Resources["LanlalorNextButtonArrow"] }, 2, 0);
                var locationCell = new ViewCell
                {
                    View = tempGrid
                };
                locationCell.Tapped += this.LocationButton_OnClicked;

                this.StationDetailTableSection.Add(locationCell);
            }
        }

        /// <summary>
        /// Public method that populates the station menu parts.
        /// </summary>
        public void Init(StationControlPanelViewModel viewModel)
        {
            // Init repeats the constructor's setup for an instance made with the parameterless
            // constructor. It does not clear StationDetailTableSection, so calling it twice, or
            // after the view-model constructor, adds the events and location rows again.
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            TitleLabel.IsVisible = true;
            Name = I18n.AppResources.StationMenu;
            StationsListMenu.IsVisible = true;
            AccountListMenu.IsVisible = false;

            // Nothing here resets the back label when the count is not one, so a label switched to
            // logout stays that way on a later Init.
            if (App.StationCounter == 1)
            {
                this.SideMenuBackButton.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Logout");
            }

            var tempGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                Style = (Style) Application.Current.Resources["LanlalorMenuGrid"]
            };
            tempGrid.Children.Add(new Image {Source = "blue_calendar_text.png"},0,0);
            var eventsLabel = new Label
            {
                Style = (Style) Application.Current.Resources["LanlalorMenuLabel"]
            };
            eventsLabel.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Events");
            tempGrid.Children.Add(eventsLabel, 1, 0);
            tempGrid.Children.Add(new Image {Style = (Style) Application.Current.Resources["LanlalorNextButtonArrow"]}, 2, 0);
            var eventsCell = new ViewCell
            {
                View = tempGrid
            };
            eventsCell.Tapped += EventsButton_OnClicked;

            StationDetailTableSection.Add(eventsCell);

            if (!String.IsNullOrEmpty(this.ViewModel.Station.GeoImageUrl))
            {
                tempGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = GridLength.Auto},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = GridLength.Auto}
                    },
                    Style = (Style) Application.Current.Resources["LanlalorMenuGrid"]
                };
                tempGrid.Children.Add(new Image {Source = "blue_map_marker.png"}, 0, 0);
                var mapLabel = new Label
                {
                    Style = (Style) Application.Current.Resources["LanlalorMenuLabel"]
                };
                mapLabel.SetBinding(Label.TextProperty, $"{nameof(this.ViewModel.I18NStationViewModel)}.Location");
                tempGrid.Children.Add(mapLabel, 1, 0);
                tempGrid.Children.Add(new Image {Style = (Style) Application.Current.Resources["LanlalorNextButtonArrow"]}, 2, 0);
                var locationCell = new ViewCell
                {
                    View = tempGrid
                };
                locationCell.Tapped += LocationButton_OnClicked;

                StationDetailTableSection.Add(locationCell);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the HintButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void HintButton_OnClicked(object sender, EventArgs e)
        {
            // A null station reaches HintsPage unchanged when no view model is set.
            this.Navigation.PushAsync(new HintsPage(this.ViewModel?.Station));
        }

        /// <summary>
        /// Handles the Clicked event of the LocationButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void LocationButton_OnClicked(object sender, EventArgs e)
        {
            this.Navigation.PushAsync(new LocationPage(this.ViewModel?.Station));
        }

        /// <summary>
        /// Handles the Clicked event of the EventsButton control.
        /// Pushes the activity log page of the station.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void EventsButton_OnClicked(object sender, EventArgs e)
        {            
            // Unlike the other handlers this dereferences ViewModel directly and throws if the
            // binding context is not a StationControlPanelViewModel.
            this.Navigation.PushAsync(new ActivityLogPage(new ActivityLogsViewModel(this.ViewModel.Station) ));
        }

        /// <summary>
        /// Handles the Clicked event of the close button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ButtonClose_OnClicked(object sender, EventArgs e)
        {
            // Closing goes through the messenger, so this view needs no reference to the drawer
            // that hosts it.
            App.Messenger.Send(new CloseSideDrawerMessage());
        }

        /// <summary>
        /// Handles the Clicked event of the BackToStationList.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ButtonBackToStationList_OnClicked(object sender, EventArgs e)
        {
            // The same command runs whether the label reads as back or as logout.
            this.ViewModel.BackToStationListCommand.Execute(null);
        }
    }
}

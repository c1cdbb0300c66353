/*
 * Builds the notification settings page in code: a push section and an email section in a scroll
 * view, with a busy overlay on top. Controls are bound by property path to the page's binding
 * context. The helpers place each control in a grid row and column. Styles and colors come from
 * FindResource, which checks the page's own dictionary before the application's.
 */
using System.Runtime.CompilerServices;
using ZenteTro.Converters;
using ZenteTro.I18n;
using PelveNix.Mobile.Core.Ui.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsNotificationPage : ContentPage
    {
        public SettingsNotificationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources is set before any FindResource call because CreatePushTypePicker looks up the
        /// converter there. The push grid has 13 rows: even rows are 1-unit separators and odd rows
        /// are auto-height items, giving six items between seven separators. The busy indicator
        /// shares cell 0,0 with the content and is added last, so it is drawn on top.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "PushTypeToTextConverter", new PushTypeToTextConverter() }
            };
            BackgroundColor = Color.White;

            var pushGrid = new Grid { BackgroundColor = Color.White };
            for (int row = 0; row < 13; row++)
            {
                pushGrid.RowDefinitions.Add(new RowDefinition { Height = row % 2 == 0 ? new GridLength(1) : GridLength.Auto });
            }
            pushGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            pushGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            pushGrid.Children.Add(CreateSeparator(0));
            pushGrid.Children.Add(CreateItemLabel("PushNotifications", 1, 0d));
            pushGrid.Children.Add(CreatePushSwitch(1, "PushNotifications", false));
            pushGrid.Children.Add(CreateSeparator(2));
            pushGrid.Children.Add(CreateItemLabel("Alarm", 3, 10d));
            pushGrid.Children.Add(CreatePushTypePicker(3, "PushAlarm"));
            pushGrid.Children.Add(CreateSeparator(4));
            pushGrid.Children.Add(CreateItemLabel("Fault", 5, 10d));
            pushGrid.Children.Add(CreatePushTypePicker(5, "PushFault"));
            pushGrid.Children.Add(CreateSeparator(6));
            pushGrid.Children.Add(CreateItemLabel("Connection", 7, 10d));
            pushGrid.Children.Add(CreatePushSwitch(7, "PushIspState", true));
            pushGrid.Children.Add(CreateSeparator(8));
            pushGrid.Children.Add(CreateItemLabel("Revision", 9, 10d));
            pushGrid.Children.Add(CreatePushSwitch(9, "PushRevision", true));
            pushGrid.Children.Add(CreateSeparator(10));
            pushGrid.Children.Add(CreateItemLabel("Misc", 11, 10d));
            pushGrid.Children.Add(CreatePushSwitch(11, "PushMisc", true));
            pushGrid.Children.Add(CreateSeparator(12));

            var emailGrid = new Grid { BackgroundColor = Color.White };
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            emailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            emailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            emailGrid.Children.Add(CreateSeparator(0));
            emailGrid.Children.Add(CreateItemLabel("EmailNotifications", 1, 0d));
            var emailSwitch = new Switch { Margin = new Thickness(5d) };
            emailSwitch.SetBinding(Switch.IsToggledProperty, "EmailNotifications");
            Grid.SetRow(emailSwitch, 1);
            Grid.SetColumn(emailSwitch, 1);
            emailGrid.Children.Add(emailSwitch);
            emailGrid.Children.Add(CreateSeparator(2));

            var emailSettingsList = new ListView
            {
                Style = (Style)FindResource("LanlalorSettingsListView"),
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                ItemTemplate = CreateNotificationItemTemplate()
            };
            emailSettingsList.SetBinding(ListView.ItemsSourceProperty, "EmailSettings");
            emailSettingsList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedEmailSetting", BindingMode.TwoWay));

            var emailLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d
            };
            emailLayout.Children.Add(emailGrid);
            emailLayout.Children.Add(emailSettingsList);

            var contentLayout = new StackLayout
            {
                Style = (Style)FindResource("LanlalorSettingsPagesBackground"),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentLayout, 0);
            Grid.SetColumn(contentLayout, 0);
            contentLayout.Children.Add(CreateHeadline("Push"));
            contentLayout.Children.Add(pushGrid);
            contentLayout.Children.Add(CreateHeadline("Email"));
            contentLayout.Children.Add(emailLayout);

            var busyIndicator = new BusyIndicator
            {
                BackgroundColor = (Color)FindResource("LanlalorColorBluePrimary"),
                IndicatorColor = (Color)FindResource("LanlalorColorWhiteText")
            };
            Grid.SetRow(busyIndicator, 0);
            Grid.SetColumn(busyIndicator, 0);
            busyIndicator.SetBinding(BusyIndicator.IsBusyProperty, new Binding("IsBusy", BindingMode.TwoWay));
            busyIndicator.SetBinding(BusyIndicator.IsBusyTextProperty, new Binding("IsBusyText", BindingMode.TwoWay));

            var rootGrid = new Grid
            {
                BackgroundColor = (Color)FindResource("LanlalorColorLightGreyBackground")
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.Children.Add(contentLayout);
            rootGrid.Children.Add(busyIndicator);

            Content = new ScrollView
            {
                BackgroundColor = Color.White,
                Content = rootGrid
            };
        }

        private ContentView CreateHeadline(string textKey)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                Style = (Style)FindResource("LanlalorSettingsHeadlineLabel")
            };
            return new ContentView
            {
                Style = (Style)FindResource("LanlalorSettingsHeadline"),
                Content = label
            };
        }

        /// <summary>
        /// translationX shifts the label right. Callers pass 10 to indent the items under the
        /// master push toggle and 0 for section toggles.
        /// </summary>
        private ContentView CreateItemLabel(string textKey, int row, double translationX)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                Style = (Style)FindResource("LanlalorSettingsItemLabel"),
                TranslationX = translationX
            };
            var view = new ContentView
            {
                Style = (Style)FindResource("LanlalorSettingsContentView"),
                Content = label
            };
            Grid.SetRow(view, row);
            Grid.SetColumn(view, 0);
            return view;
        }

        private BoxView CreateSeparator(int row)
        {
            var separator = new BoxView { Style = (Style)FindResource("LanlalorSeparator") };
            Grid.SetRow(separator, row);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 2);
            return separator;
        }

        /// <summary>
        /// When followsPushNotifications is true, the switch's IsEnabled is bound to
        /// PushNotifications, while its value still binds to togglePath.
        /// </summary>
        private static Switch CreatePushSwitch(int row, string togglePath, bool followsPushNotifications)
        {
            var toggle = new Switch
            {
                Margin = new Thickness(0d, 5d, 20d, 5d),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(toggle, row);
            Grid.SetColumn(toggle, 1);
            toggle.SetBinding(Switch.IsToggledProperty, togglePath);
            if (followsPushNotifications)
            {
                toggle.SetBinding(VisualElement.IsEnabledProperty, "PushNotifications");
            }
            return toggle;
        }

        /// <summary>
        /// The same converter formats each PushTypes entry for display and the current selection as
        /// the title. The picker is enabled only while PushNotifications is on.
        /// </summary>
        private Picker CreatePushTypePicker(int row, string selectionPath)
        {
            var converter = (IValueConverter)FindResource("PushTypeToTextConverter");
            var picker = new Picker
            {
                Margin = new Thickness(5d),
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                TitleColor = Color.Black,
                ItemDisplayBinding = new Binding(".", converter: converter)
            };
            Grid.SetRow(picker, row);
            Grid.SetColumn(picker, 1);
            picker.SetBinding(VisualElement.IsEnabledProperty, "PushNotifications");
            picker.SetBinding(Picker.TitleProperty, new Binding(selectionPath, converter: converter));
            picker.SetBinding(Picker.ItemsSourceProperty, "PushTypes");
            picker.SetBinding(Picker.SelectedItemProperty, selectionPath);
            return picker;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Calls TranslateExtension directly with no service provider, so each text is resolved
            // once, when the page is built.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

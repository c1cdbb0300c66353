/*
 * Builds in code the cell that the notification settings list shows for each item. The cell is a
 * two-column grid with a bound title on the left, a bound status text on the right, and a thin
 * separator line beneath both. CreateNotificationItemTemplate hands CreateNotificationCell to the
 * template as a factory, and the grid and separator take named styles found through FindStyle.
 */
using Xamarin.Forms;

namespace ZenteTro.Views.Phone
{
    public partial class SettingsNotificationPage : ContentPage
    {
        #region Templates
        private DataTemplate CreateNotificationItemTemplate()
        {
            // Passing the method rather than a built cell lets the list create a new view tree
            // whenever it needs one, since one view can't have several parents.
            return new DataTemplate(CreateNotificationCell);
        }

        private ViewCell CreateNotificationCell()
        {
            var grid = new Grid
            {
                Style = FindStyle("LanlalorSettingsGrid"),
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // Row 1 is fixed at 1 unit for the separator, and the star row above takes the
            // remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The Auto column shrinks to the status text, leaving the star column the rest of the
            // width for the title.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                TranslationX = 10
            };
            // Bindings resolve against each item's binding context, so items need TitleMessage and
            // IsActiveMessage properties.
            titleLabel.SetBinding(Label.TextProperty, "TitleMessage");

            var titleView = new ContentView
            {
                Padding = new Thickness(8),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = titleLabel
            };
            Grid.SetRow(titleView, 0);
            Grid.SetColumn(titleView, 0);
            grid.Children.Add(titleView);

            var statusLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            statusLabel.SetBinding(Label.TextProperty, "IsActiveMessage");

            var statusView = new ContentView
            {
                Padding = new Thickness(8),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = statusLabel
            };
            Grid.SetRow(statusView, 0);
            Grid.SetColumn(statusView, 1);
            grid.Children.Add(statusView);

            var separator = new BoxView
            {
                Style = FindStyle("LanlalorSeparator"),
                HeightRequest = 1
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            // Spanning both columns stretches the line across the full row.
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            return new ViewCell { View = grid };
        }

        private Style FindStyle(string key)
        {
            // Page resources are searched first, so a page-level key overrides an app-level one.
            // If the found value isn't a Style, null is returned without trying the app resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // With null, the element keeps its default look instead of failing.
            return null;
        }
        #endregion
    }
}

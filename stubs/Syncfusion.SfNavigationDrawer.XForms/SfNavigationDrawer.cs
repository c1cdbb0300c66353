// Stand-in for Syncfusion's SfNavigationDrawer: a Xamarin.Forms layout whose children are the
// main content, the drawer content and the secondary drawer's content. A drawer's content is
// visible while its IsOpen is true and lies over the main content at the drawer's edge.
using System.ComponentModel;
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class SfNavigationDrawer : Layout<View>
    {
        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(nameof(ContentView), typeof(View), typeof(SfNavigationDrawer), propertyChanged: OnViewsChanged);

        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(SfNavigationDrawer), propertyChanged: OnViewsChanged);

        public static readonly BindableProperty SecondaryDrawerSettingsProperty =
            BindableProperty.Create(nameof(SecondaryDrawerSettings), typeof(DrawerSettings), typeof(SfNavigationDrawer), propertyChanged: OnSecondaryDrawerSettingsChanged);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(SfNavigationDrawer), Position.Left, propertyChanged: OnLayoutValueChanged);

        public static readonly BindableProperty DrawerWidthProperty =
            BindableProperty.Create(nameof(DrawerWidth), typeof(double), typeof(SfNavigationDrawer), 200d, propertyChanged: OnLayoutValueChanged);

        public static readonly BindableProperty DrawerHeaderHeightProperty =
            BindableProperty.Create(nameof(DrawerHeaderHeight), typeof(double), typeof(SfNavigationDrawer), 0d, propertyChanged: OnLayoutValueChanged);

        public static readonly BindableProperty DrawerFooterHeightProperty =
            BindableProperty.Create(nameof(DrawerFooterHeight), typeof(double), typeof(SfNavigationDrawer), 0d, propertyChanged: OnLayoutValueChanged);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfNavigationDrawer), false, propertyChanged: OnLayoutValueChanged);

        public View ContentView
        {
            get { return (View)GetValue(ContentViewProperty); }
            set { SetValue(ContentViewProperty, value); }
        }

        public View DrawerContentView
        {
            get { return (View)GetValue(DrawerContentViewProperty); }
            set { SetValue(DrawerContentViewProperty, value); }
        }

        public DrawerSettings SecondaryDrawerSettings
        {
            get { return (DrawerSettings)GetValue(SecondaryDrawerSettingsProperty); }
            set { SetValue(SecondaryDrawerSettingsProperty, value); }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// How far the drawer reaches in from its edge: its width at the left or right, its height
        /// at the top.
        /// </summary>
        public double DrawerWidth
        {
            get { return (double)GetValue(DrawerWidthProperty); }
            set { SetValue(DrawerWidthProperty, value); }
        }

        public double DrawerHeaderHeight
        {
            get { return (double)GetValue(DrawerHeaderHeightProperty); }
            set { SetValue(DrawerHeaderHeightProperty, value); }
        }

        public double DrawerFooterHeight
        {
            get { return (double)GetValue(DrawerFooterHeightProperty); }
            set { SetValue(DrawerFooterHeightProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            var bounds = new Rectangle(x, y, width, height);
            if (ContentView != null)
            {
                LayoutChildIntoBoundingRegion(ContentView, bounds);
            }

            if (DrawerContentView != null && IsOpen)
            {
                LayoutChildIntoBoundingRegion(DrawerContentView, DrawerBounds(bounds, Position, DrawerWidth, DrawerHeaderHeight, DrawerFooterHeight));
            }

            var secondary = SecondaryDrawerSettings;
            if (secondary?.DrawerContentView != null && secondary.IsOpen)
            {
                LayoutChildIntoBoundingRegion(secondary.DrawerContentView, DrawerBounds(bounds, secondary.Position, secondary.DrawerWidth, secondary.DrawerHeaderHeight, secondary.DrawerFooterHeight));
            }
        }

        private static Rectangle DrawerBounds(Rectangle bounds, Position position, double size, double headerHeight, double footerHeight)
        {
            Rectangle drawer;
            switch (position)
            {
                case Position.Right:
                    drawer = new Rectangle(bounds.Right - size, bounds.Y, size, bounds.Height);
                    break;
                case Position.Top:
                    drawer = new Rectangle(bounds.X, bounds.Y, bounds.Width, size);
                    break;
                default:
                    drawer = new Rectangle(bounds.X, bounds.Y, size, bounds.Height);
                    break;
            }

            // The header and footer take their heights from the drawer; its content lies between.
            return new Rectangle(drawer.X, drawer.Y + headerHeight, drawer.Width, drawer.Height - headerHeight - footerHeight);
        }

        /// <summary>
        /// The main content comes first, so that an open drawer lies over it.
        /// </summary>
        private void UpdateChildren()
        {
            Children.Clear();
            foreach (var view in new[] { ContentView, DrawerContentView, SecondaryDrawerSettings?.DrawerContentView })
            {
                if (view != null)
                {
                    Children.Add(view);
                }
            }

            UpdateDrawers();
        }

        private void UpdateDrawers()
        {
            if (DrawerContentView != null)
            {
                DrawerContentView.IsVisible = IsOpen;
            }

            var secondary = SecondaryDrawerSettings;
            if (secondary?.DrawerContentView != null)
            {
                secondary.DrawerContentView.IsVisible = secondary.IsOpen;
            }

            InvalidateLayout();
        }

        private void OnSecondaryDrawerSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DrawerSettings.DrawerContentView))
            {
                UpdateChildren();
            }
            else
            {
                UpdateDrawers();
            }
        }

        private static void OnViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfNavigationDrawer)bindable).UpdateChildren();
        }

        private static void OnSecondaryDrawerSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var drawer = (SfNavigationDrawer)bindable;
            if (oldValue is DrawerSettings oldSettings)
            {
                oldSettings.PropertyChanged -= drawer.OnSecondaryDrawerSettingsPropertyChanged;
            }

            if (newValue is DrawerSettings newSettings)
            {
                newSettings.PropertyChanged += drawer.OnSecondaryDrawerSettingsPropertyChanged;
            }

            drawer.UpdateChildren();
        }

        private static void OnLayoutValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfNavigationDrawer)bindable).UpdateDrawers();
        }
    }
}

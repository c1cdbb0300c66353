// Stand-in for Syncfusion's SfNavigationDrawer: a Xamarin.Forms layout whose children are the
// main content, the drawer content and the secondary drawer's content. A drawer's content is
// visible while its IsOpen is true and lies over the main content.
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

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfNavigationDrawer), false, propertyChanged: OnIsOpenChanged);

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

        public Position Position { get; set; }

        /// <summary>
        /// Position, DrawerWidth and the header and footer heights are stored here but never read,
        /// and every child fills the whole layout; Syncfusion's drawer opens from the Position edge
        /// at DrawerWidth.
        /// </summary>
        public double DrawerWidth { get; set; }

        public double DrawerHeaderHeight { get; set; }

        public double DrawerFooterHeight { get; set; }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Each child takes the whole drawer; an open drawer lies over the main content.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var child in Children)
            {
                LayoutChildIntoBoundingRegion(child, new Rectangle(x, y, width, height));
            }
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

        /// <summary>
        /// Opening only changes visibility here, with no slide animation and no swipe to open, both
        /// of which Syncfusion's drawer has.
        /// </summary>
        private static void OnIsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfNavigationDrawer)bindable).UpdateDrawers();
        }
    }
}

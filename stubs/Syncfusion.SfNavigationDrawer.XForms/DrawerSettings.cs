// Stand-in for Syncfusion's DrawerSettings: the secondary drawer of an SfNavigationDrawer, with
// its edge, size, content and whether it is open.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class DrawerSettings : BindableObject
    {
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(DrawerSettings), Position.Left);

        public static readonly BindableProperty DrawerWidthProperty =
            BindableProperty.Create(nameof(DrawerWidth), typeof(double), typeof(DrawerSettings), 200d);

        public static readonly BindableProperty DrawerHeaderHeightProperty =
            BindableProperty.Create(nameof(DrawerHeaderHeight), typeof(double), typeof(DrawerSettings), 0d);

        public static readonly BindableProperty DrawerFooterHeightProperty =
            BindableProperty.Create(nameof(DrawerFooterHeight), typeof(double), typeof(DrawerSettings), 0d);

        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(DrawerSettings));

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DrawerSettings), false);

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

        public View DrawerContentView
        {
            get { return (View)GetValue(DrawerContentViewProperty); }
            set { SetValue(DrawerContentViewProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
    }
}

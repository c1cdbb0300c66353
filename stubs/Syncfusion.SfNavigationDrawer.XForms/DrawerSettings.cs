// Stand-in for Syncfusion's DrawerSettings: the secondary drawer of an SfNavigationDrawer, with
// its edge, size, content and whether it is open.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class DrawerSettings : BindableObject
    {
        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(DrawerSettings));

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DrawerSettings), false);

        public Position Position { get; set; }

        /// <summary>
        /// Stored only: this stub's drawer fills the whole layout, while Syncfusion's secondary
        /// drawer takes this width.
        /// </summary>
        public double DrawerWidth { get; set; }

        public double DrawerHeaderHeight { get; set; }

        public double DrawerFooterHeight { get; set; }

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

// Stand-in for Syncfusion's drawer position: the edge of the page that a drawer opens from.
namespace Syncfusion.SfNavigationDrawer.XForms
{
    public enum Position
    {
        Left,
        Right,
        Top
    }
}

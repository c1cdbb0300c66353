// Stand-in for Syncfusion's PDF viewer toolbar settings: whether the viewer shows its toolbar.
namespace Syncfusion.SfPdfViewer.XForms
{
    public class Toolbar
    {
        public bool Enabled { get; set; } = true;
    }
}

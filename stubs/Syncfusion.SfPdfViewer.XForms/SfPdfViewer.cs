// Stand-in for Syncfusion's SfPdfViewer: a Xamarin.Forms view that loads a PDF document from a
// stream, with its zoom and toolbar settings. It reads the whole document and raises
// DocumentLoaded; a stream that is not a PDF document (no "%PDF-" header) is refused.
using System;
using System.IO;
using System.Text;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty ZoomPercentageProperty =
            BindableProperty.Create(nameof(ZoomPercentage), typeof(double), typeof(SfPdfViewer), 100d);

        public static readonly BindableProperty ToolbarProperty =
            BindableProperty.Create(nameof(Toolbar), typeof(Toolbar), typeof(SfPdfViewer));

        public event EventHandler DocumentLoaded;

        public double ZoomPercentage
        {
            get { return (double)GetValue(ZoomPercentageProperty); }
            set { SetValue(ZoomPercentageProperty, value); }
        }

        public Toolbar Toolbar
        {
            get { return (Toolbar)GetValue(ToolbarProperty); }
            set { SetValue(ToolbarProperty, value); }
        }

        public void LoadDocument(Stream stream)
        {
            byte[] document;
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                document = memory.ToArray();
            }

            var header = Encoding.ASCII.GetBytes("%PDF-");
            if (document.Length < header.Length || !document.AsSpan(0, header.Length).SequenceEqual(header))
            {
                throw new InvalidDataException("The stream holds no PDF document.");
            }

            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}

// Stand-in for Syncfusion's SfPdfViewer: a Xamarin.Forms view that loads a PDF document from a
// stream, with its zoom and toolbar settings. It reads the whole document, counts its pages, reads
// the text that its uncompressed content streams show with Tj (a line each) for the screen, and
// raises DocumentLoaded; a stream that is not a PDF document (no "%PDF-" header) is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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

        public int PageCount { get; private set; }

        /// <summary>
        /// The text lines of the loaded document, in the order its content streams write them.
        /// </summary>
        public IReadOnlyList<string> TextLines { get; private set; } = new List<string>();

        public void LoadDocument(Stream stream)
        {
            byte[] document;
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                document = memory.ToArray();
            }

            // One character per byte; the text that the uncompressed content streams show with Tj.
            string text = Encoding.Latin1.GetString(document);
            if (!text.StartsWith("%PDF-", StringComparison.Ordinal))
            {
                throw new InvalidDataException("The stream holds no PDF document.");
            }

            TextLines = Regex.Matches(text, @"\(((?:\\.|[^\\)])*)\)\s*Tj").Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")).ToList();
            PageCount = Regex.Matches(text, @"/Type\s*/Page\b").Count;
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}

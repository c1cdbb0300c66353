// Stand-in for Syncfusion's SfPdfViewer: a Xamarin.Forms view that loads a PDF document from a
// stream, with its zoom and toolbar settings. It reads the whole document, counts its pages, reads
// the text that its uncompressed content streams write (the string operands of Tj, TJ, ' and ",
// one line per text position: Td, TD, T*, Tm, ET) for the screen, and raises DocumentLoaded; a
// stream that is not a PDF document (no "%PDF-" header) is refused.
using System;
using System.Collections.Generic;
using System.IO;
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

        public static readonly BindableProperty PageCountProperty =
            BindableProperty.Create(nameof(PageCount), typeof(int), typeof(SfPdfViewer), 0);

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

        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            private set { SetValue(PageCountProperty, value); }
        }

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

            var header = Encoding.ASCII.GetBytes("%PDF-");
            if (document.Length < header.Length || !document.AsSpan(0, header.Length).SequenceEqual(header))
            {
                throw new InvalidDataException("The stream holds no PDF document.");
            }

            // One character per byte, so that stream lengths counted in bytes hold.
            string text = Encoding.Latin1.GetString(document);
            var lines = new List<string>();
            foreach (Match content in Regex.Matches(text, @"/Length (\d+)\s*>>\s*stream\r?\n"))
            {
                int length = int.Parse(content.Groups[1].Value);
                int start = content.Index + content.Length;
                if (start + length <= text.Length)
                {
                    ReadText(text.Substring(start, length), lines);
                }
            }

            TextLines = lines;
            PageCount = Regex.Matches(text, @"/Type\s*/Page\b").Count;
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the lines that the text operators of one content stream write.
        /// </summary>
        private static void ReadText(string content, List<string> lines)
        {
            var line = new StringBuilder();
            var strings = new List<string>();
            int i = 0;
            while (i < content.Length)
            {
                char c = content[i];
                if (c == '(')
                {
                    strings.Add(ReadString(content, ref i));
                    continue;
                }

                if (char.IsWhiteSpace(c) || c == '[' || c == ']')
                {
                    i++;
                    continue;
                }

                int start = i++;
                while (i < content.Length && !char.IsWhiteSpace(content[i]) && "()[]/".IndexOf(content[i]) < 0)
                {
                    i++;
                }

                string token = content.Substring(start, i - start);
                if (token == "'" || token == "\"" || token == "Td" || token == "TD" || token == "T*" || token == "Tm" || token == "ET")
                {
                    EndLine(line, lines);
                }

                if (token == "Tj" || token == "TJ" || token == "'" || token == "\"")
                {
                    strings.ForEach(s => line.Append(s));
                }

                // Numbers and names are operands; any other token is an operator, which takes them.
                if (!char.IsDigit(c) && c != '-' && c != '+' && c != '.' && c != '/')
                {
                    strings.Clear();
                }
            }

            EndLine(line, lines);
        }

        /// <summary>
        /// Reads a literal string, (...) with balanced parentheses and backslash escapes, from its
        /// opening parenthesis on.
        /// </summary>
        private static string ReadString(string content, ref int i)
        {
            var read = new StringBuilder();
            int depth = 0;
            for (i++; i < content.Length; i++)
            {
                char c = content[i];
                if (c == '\\' && i + 1 < content.Length)
                {
                    c = content[++i];
                    int octal = 0, digits = 0;
                    while (digits < 3 && i < content.Length && content[i] >= '0' && content[i] <= '7')
                    {
                        octal = octal * 8 + content[i++] - '0';
                        digits++;
                    }

                    if (digits > 0)
                    {
                        read.Append((char)octal);
                        i--;
                    }
                    else if (c != '\n' && c != '\r')
                    {
                        read.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c == 'b' ? '\b' : c == 'f' ? '\f' : c);
                    }

                    continue;
                }

                if (c == ')' && depth-- == 0)
                {
                    i++;
                    break;
                }

                depth += c == '(' ? 1 : 0;
                read.Append(c);
            }

            return read.ToString();
        }

        private static void EndLine(StringBuilder line, List<string> lines)
        {
            if (line.Length > 0)
            {
                lines.Add(line.ToString());
                line.Clear();
            }
        }
    }
}

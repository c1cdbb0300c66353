// Stand-in for the cloud: the download center's floor plan, a one-page PDF written on request that
// names the station, its address and the plan asked for.
using System.Collections.Generic;
using System.Text;

namespace CloudServer
{
    public static class PlanPdf
    {
        public static byte[] Create(string stationName, string address, string plan)
        {
            var content = "BT /F1 20 Tf 56 780 Td (" + Escape(stationName) + ") Tj 0 -28 Td /F1 12 Tf (" + Escape(address) +
                          ") Tj 0 -20 Td (" + Escape(plan) + ") Tj ET\n56 120 483 600 re S\n";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "endstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");

            // One byte per character (Latin-1), so the offsets counted in characters hold in bytes.
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        private static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (var c in text ?? string.Empty)
            {
                if (c == '\\' || c == '(' || c == ')')
                    escaped.Append('\\');
                escaped.Append(c > 255 ? '?' : c);
            }
            return escaped.ToString();
        }
    }
}

// Replacement for ComponentOne's printable C1FlexGrid, written from this project's callers: HTML/RTF/PDF export, printing, images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace C1.Win.C1FlexGrid
{
    /// <summary>Print settings of a grid: the PrintDocument used by PrintGrid and the header/footer fonts.</summary>
    public partial class GridPrinter
    {
        private PrintDocument _printDocument = new PrintDocument();

        /// <summary>
        /// The document PrintGrid prints. Mono leaves PageSettings.PrintableArea empty; it is given the paper's size
        /// here (Windows reports the paper less the printer's hard margins, which Mono takes as 0).
        /// </summary>
        public PrintDocument PrintDocument
        {
            get
            {
                PageSettings settings = _printDocument.DefaultPageSettings;
                System.Reflection.FieldInfo area = typeof(PageSettings).GetField("printableArea", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (area != null && settings.PrintableArea.IsEmpty)
                {
                    area.SetValue(settings, new RectangleF(0, 0, settings.PaperSize.Width, settings.PaperSize.Height));
                }
                return _printDocument;
            }
            set { _printDocument = value; }
        }
        public Font HeaderFont { get; set; }
        public Font FooterFont { get; set; }
    }

    public partial class C1FlexGridPrintable : C1FlexGrid
    {
        public GridPrinter PrintParameters { get; } = new GridPrinter();

        private List<int> PrintRows(out List<int> header)
        {
            List<int> rows = ExportRows(true, true);
            header = rows.FindAll(r => r < Rows.Fixed);
            rows.RemoveAll(r => r < Rows.Fixed);
            return rows;
        }

        private static string Html(string s) { return WebUtility.HtmlEncode(s).Replace("\n", "<br/>"); }

        /// <summary>Writes the shown cells as an HTML table.</summary>
        public void ExportToHtml(string fileName)
        {
            List<int> rows = ExportRows(true, true), cols = ExportCols(true, true);
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"/><title>").Append(Html(Name)).Append("</title></head><body>\r\n");
            sb.Append("<table style=\"border-collapse:collapse;font-family:").Append(Html(Font.Name)).Append(";font-size:").Append(Font.SizeInPoints).Append("pt\">\r\n");
            foreach (int r in rows)
            {
                sb.Append("<tr>");
                for (int j = 0; j < cols.Count; j++)
                {
                    int c = cols[j], span = MergeSpan(r, j, cols);
                    if (span == 0) continue;
                    CellStyle st = ResolveStyle(r, c);
                    int h = HAlign(r, c, st);
                    sb.Append(r < Rows.Fixed ? "<th" : "<td");
                    if (span > 1) sb.Append(" colspan=\"").Append(span).Append('"');
                    sb.Append(" style=\"border:1px solid #c0c0c0;padding:1px 4px;text-align:").Append(h == 2 ? "right" : h == 1 ? "center" : "left")
                        .Append(";background:").Append(HtmlColor(st.BackColor)).Append(";color:").Append(HtmlColor(st.ForeColor));
                    if (st.Font.Bold || Rows[r].IsSubtotal) sb.Append(";font-weight:bold");
                    sb.Append("\">").Append(Html(GetDataDisplay(r, c))).Append(r < Rows.Fixed ? "</th>" : "</td>");
                }
                sb.Append("</tr>\r\n");
            }
            sb.Append("</table>\r\n</body></html>\r\n");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static string HtmlColor(Color c) { return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2"); }

        // 0 left, 1 center, 2 right (General: numbers right).
        private int HAlign(int r, int c, CellStyle st)
        {
            int h = (int)st.TextAlign / 3;
            if (h == 3)
            {
                object v = GetData(r, c);
                return r >= Rows.Fixed && c >= Cols.Fixed && !(v is string) && TryNumber(v, out decimal _) ? 2 : 0;
            }
            return h;
        }

        // How many of the written columns from index j the cell at (r, cols[j]) covers; 0 when an earlier written column holds it.
        private int MergeSpan(int r, int j, List<int> cols)
        {
            CellRange m = GetMergedRange(r, cols[j], false);
            if (m.IsSingleCell) return 1;
            if (cols.FindIndex(x => x >= m.LeftCol) != j) return 0;
            int span = 1;
            while (j + span < cols.Count && cols[j + span] <= m.RightCol) span++;
            return span;
        }

        private static string Rtf(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s)
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch == '\n') sb.Append("\\line ");
                else if (ch == '\r') continue;
                else if (ch > 127) sb.Append("\\u").Append((int)(short)ch).Append('?');
                else sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>Writes the shown cells as an RTF table.</summary>
        public void ExportToRtf(string fileName)
        {
            List<int> rows = ExportRows(true, true), cols = ExportCols(true, true);
            StringBuilder sb = new StringBuilder();
            sb.Append("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 ").Append(Rtf(Font.Name)).Append(";}}\r\n\\fs").Append((int)(Font.SizeInPoints * 2)).Append("\r\n");
            foreach (int r in rows)
            {
                sb.Append("\\trowd\\trgaph60");
                int x = 0;
                int[] spans = new int[cols.Count];
                for (int j = 0; j < cols.Count; j++)
                {
                    spans[j] = MergeSpan(r, j, cols);
                    x += Cols[cols[j]].WidthDisplay * 15;
                    // horizontally merged cells: first \clmgf, the rest \clmrg
                    string merge = spans[j] > 1 ? "\\clmgf" : spans[j] == 0 ? "\\clmrg" : "";
                    sb.Append(merge).Append("\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs\\cellx").Append(x);
                }
                sb.Append("\r\n");
                bool bold = r < Rows.Fixed || Rows[r].IsSubtotal;
                for (int j = 0; j < cols.Count; j++)
                {
                    int c = cols[j];
                    int ha = HAlign(r, c, ResolveStyle(r, c));
                    sb.Append("\\pard\\intbl").Append(ha == 2 ? "\\qr " : ha == 1 ? "\\qc " : "\\ql ");
                    sb.Append(bold ? "{\\b " : "{").Append(spans[j] == 0 ? "" : Rtf(GetDataDisplay(r, c))).Append("}\\cell\r\n");
                }
                sb.Append("\\row\r\n");
            }
            sb.Append("\\pard\\par}\r\n");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            File.WriteAllText(fileName, sb.ToString(), Encoding.ASCII);
        }

        /// <summary>Writes the shown cells as a PDF (PDFsharp), scaled to the page width, header rows repeated on each page.</summary>
        public void ExportToPdf(string fileName)
        {
            PdfFonts.Install();
            List<int> body = PrintRows(out List<int> header), cols = ExportCols(true, true);
            float totalW = 0;
            foreach (int c in cols) totalW += Cols[c].WidthDisplay * 0.75f;
            PdfDocument doc = new PdfDocument();
            doc.Info.Title = Name;
            bool landscape = totalW > 595 - 60;
            double pageW = landscape ? 842 : 595, pageH = landscape ? 595 : 842, margin = 30;
            double k = Math.Min(1.0, (pageW - 2 * margin) / Math.Max(1, totalW));
            int next = 0;
            do
            {
                PdfPage page = doc.AddPage();
                page.Width = XUnit.FromPoint(pageW);
                page.Height = XUnit.FromPoint(pageH);
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    double y = margin;
                    foreach (int r in header) y = PdfRow(g, r, cols, y, k, margin);
                    int onPage = 0;
                    while (next < body.Count)
                    {
                        double h = Rows[body[next]].HeightDisplay * 0.75 * k;
                        if (y + h > pageH - margin && onPage > 0) break;
                        y = PdfRow(g, body[next++], cols, y, k, margin);
                        onPage++;
                    }
                }
            }
            while (next < body.Count);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            doc.Save(fileName);
        }

        private double PdfRow(XGraphics g, int r, List<int> cols, double y, double k, double x0)
        {
            double h = Rows[r].HeightDisplay * 0.75 * k, x = x0;
            XPen pen = new XPen(XColor.FromArgb(192, 192, 192), 0.5);
            for (int j = 0; j < cols.Count; j++)
            {
                int c = cols[j];
                double w = Cols[c].WidthDisplay * 0.75 * k;
                int span = MergeSpan(r, j, cols);
                if (span == 0) { x += w; continue; }
                for (int n = j + 1; n < j + span; n++) w += Cols[cols[n]].WidthDisplay * 0.75 * k;
                CellStyle st = ResolveStyle(r, c);
                XRect rc = new XRect(x, y, w, h);
                if (st.BackColor.ToArgb() != Color.White.ToArgb()) g.DrawRectangle(new XSolidBrush(XColor.FromArgb(st.BackColor.ToArgb())), rc);
                g.DrawRectangle(pen, rc);
                string text = GetDataDisplay(r, c);
                if (text.Length > 0)
                {
                    bool bold = st.Font.Bold || r < Rows.Fixed || Rows[r].IsSubtotal;
                    XFont f = new XFont(PdfFonts.Family, Math.Max(4, st.Font.SizeInPoints * k), bold ? XFontStyleEx.Bold : XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
                    while (text.Length > 1 && g.MeasureString(text, f).Width > w - 3) text = text.Substring(0, text.Length - 1);
                    XRect tr = new XRect(x + 1.5, y, Math.Max(0, w - 3), h);
                    int ha = HAlign(r, c, st);
                    g.DrawString(text, f, new XSolidBrush(XColor.FromArgb(st.ForeColor.ToArgb())), tr, ha == 2 ? XStringFormats.CenterRight : ha == 1 ? XStringFormats.Center : XStringFormats.CenterLeft);
                }
                x += w;
            }
            return y + h;
        }

        /// <summary>Asks for a file name and saves the grid in the format its extension names.</summary>
        public void ExportTo()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Excel 97-2003 (*.xls)|*.xls|Excel (*.xlsx)|*.xlsx|Comma separated (*.csv)|*.csv|Text (*.txt)|*.txt|HTML (*.htm)|*.htm;*.html|PDF (*.pdf)|*.pdf|RTF (*.rtf)|*.rtf";
                dlg.FileName = Name;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;
                ExportToFile(dlg.FileName);
            }
        }

        internal void ExportToFile(string fileName)
        {
            FileFlags flags = FileFlags.IncludeFixedCells | FileFlags.VisibleOnly;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".xlsx": SaveExcel(fileName, "", flags | FileFlags.OpenXml); break;
                case ".csv": SaveGrid(fileName, FileFormatEnum.TextComma, flags | FileFlags.Formatted); break;
                case ".txt": SaveGrid(fileName, FileFormatEnum.TextTab, flags | FileFlags.Formatted); break;
                case ".htm": case ".html": ExportToHtml(fileName); break;
                case ".pdf": ExportToPdf(fileName); break;
                case ".rtf": ExportToRtf(fileName); break;
                default: SaveExcel(fileName, "", flags); break;
            }
        }

        /// <summary>
        /// Prints the shown cells through PrintParameters.PrintDocument, page by page, scaled to the page width unless
        /// ActualSize; header and footer are lines of left\tcenter\tright text where {0} is the page and {1} the page count.
        /// </summary>
        public bool PrintGrid(string docName, PrintGridFlags flags, string header, string footer)
        {
            PrintDocument pd = PrintParameters.PrintDocument;
            pd.DocumentName = docName ?? "";
            List<int> body = PrintRows(out List<int> fixedRows), cols = ExportCols(true, true);
            List<Span> cs = new List<Span>();
            int totalW = 0;
            foreach (int c in cols) { cs.Add(new Span(c, totalW, Cols[c].WidthDisplay)); totalW += Cols[c].WidthDisplay; }
            List<int> starts = null;
            List<List<Span>> bands = null;
            int page = 0;
            Font hf = PrintParameters.HeaderFont ?? Font, ff = PrintParameters.FooterFont ?? Font;
            PrintEventHandler begin = (s, e) => { page = 0; starts = null; };
            // Each page is drawn on a 150 dpi bitmap in screen-pixel units, then placed in the margins (Mono's
            // printer Graphics loses text laid out in rectangles).
            PrintPageEventHandler print = (s, e) =>
            {
                Rectangle m = e.MarginBounds;
                float dpi = 150f / 96f;
                int pw = (int)(m.Width * 0.96f), ph = (int)(m.Height * 0.96f);
                using (Bitmap bmp = new Bitmap(Math.Max(1, (int)(pw * dpi)), Math.Max(1, (int)(ph * dpi))))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(dpi, dpi);
                    float k = (flags & PrintGridFlags.ActualSize) != 0 ? 1f : Math.Min(1f, (float)pw / Math.Max(1, totalW));
                    float hh = BandHeight(g, header, hf), fh = BandHeight(g, footer, ff);
                    float fixedH = 0;
                    foreach (int r in fixedRows) fixedH += Rows[r].HeightDisplay;
                    if (starts == null)
                    {
                        // At actual size the columns past the page width go on further pages, the fixed columns repeated on each.
                        bands = new List<List<Span>>();
                        List<Span> fixedCols = cs.FindAll(x => x.Index < Cols.Fixed), band = null;
                        int bx = 0;
                        foreach (Span col in cs)
                        {
                            if (col.Index < Cols.Fixed) continue;
                            if (band == null || k == 1 && bx + col.Size > pw && band.Count > fixedCols.Count)
                            {
                                bands.Add(band = new List<Span>());
                                bx = 0;
                                foreach (Span f in fixedCols) { band.Add(new Span(f.Index, bx, f.Size)); bx += f.Size; }
                            }
                            band.Add(new Span(col.Index, bx, col.Size));
                            bx += col.Size;
                        }
                        if (bands.Count == 0) bands.Add(cs);
                        float avail = Math.Max(10, (ph - hh - fh) / k - fixedH);
                        starts = new List<int> { 0 };
                        float used = 0;
                        for (int i = 0; i < body.Count; i++)
                        {
                            int h = Rows[body[i]].HeightDisplay;
                            if (used + h > avail && used > 0) { starts.Add(i); used = 0; }
                            used += h;
                        }
                    }
                    int rowPage = page % starts.Count, pages = starts.Count * bands.Count;
                    int from = starts[rowPage], to = rowPage + 1 < starts.Count ? starts[rowPage + 1] : body.Count;
                    DrawBand(g, header, hf, new RectangleF(0, 0, pw, hh), page + 1, pages);
                    List<Span> rs = new List<Span>();
                    int y = 0;
                    foreach (int r in fixedRows) { rs.Add(new Span(r, y, Rows[r].HeightDisplay)); y += Rows[r].HeightDisplay; }
                    for (int i = from; i < to; i++) { int r = body[i]; rs.Add(new Span(r, y, Rows[r].HeightDisplay)); y += Rows[r].HeightDisplay; }
                    var state = g.Save();
                    g.TranslateTransform(0, hh);
                    g.ScaleTransform(k, k);
                    DrawCells(g, rs, bands[page / starts.Count], false);
                    g.Restore(state);
                    DrawBand(g, footer, ff, new RectangleF(0, ph - fh, pw, fh), page + 1, pages);
                    e.Graphics.DrawImage(bmp, m);
                }
                page++;
                e.HasMorePages = page < starts.Count * bands.Count;
            };
            // Mono's preview draws each page on the paper's portrait size: a landscape page is previewed on the paper turned.
            QueryPageSettingsEventHandler query = (s, e) =>
            {
                if (!pd.PrintController.IsPreview || !e.PageSettings.Landscape) return;
                e.PageSettings.PaperSize = new PaperSize(e.PageSettings.PaperSize.PaperName, e.PageSettings.PaperSize.Height, e.PageSettings.PaperSize.Width);
                e.PageSettings.Landscape = false;
            };
            pd.BeginPrint += begin;
            pd.PrintPage += print;
            pd.QueryPageSettings += query;
            try
            {
                if ((flags & PrintGridFlags.ShowPreviewDialog) != 0)
                {
                    using (PrintPreviewDialog dlg = new PrintPreviewDialog { Document = pd, Width = 900, Height = 700 })
                    {
                        dlg.ShowDialog(FindForm());
                    }
                }
                else
                {
                    pd.Print();
                }
            }
            finally
            {
                pd.BeginPrint -= begin;
                pd.PrintPage -= print;
                pd.QueryPageSettings -= query;
            }
            return true;
        }

        private static float BandHeight(Graphics g, string text, Font font)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            return text.Split('\n').Length * font.GetHeight(g) + 4;
        }

        private static void DrawBand(Graphics g, string text, Font font, RectangleF area, int page, int pages)
        {
            if (string.IsNullOrEmpty(text)) return;
            float lh = font.GetHeight(g), y = area.Top;
            foreach (string line in text.Replace("\r", "").Split('\n'))
            {
                string[] parts = line.Split('\t');
                StringAlignment[] align = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
                for (int i = 0; i < parts.Length && i < 3; i++)
                {
                    string s = parts[i];
                    try { s = string.Format(s, page, pages); } catch (FormatException) { }
                    using (StringFormat sf = new StringFormat { Alignment = align[i], FormatFlags = StringFormatFlags.NoWrap })
                    {
                        g.DrawString(s, font, Brushes.Black, new RectangleF(area.Left, y, area.Width, lh), sf);
                    }
                }
                y += lh;
            }
        }
    }

    /// <summary>PDFsharp font resolver: DejaVu Sans (Debian's fonts-dejavu-core) on Linux, Arial on Windows.</summary>
    internal partial class PdfFonts : IFontResolver
    {
        internal const string Family = "GridSans";
        private static bool _installed;
        private static readonly string[][] Files =
        {
            new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") },
            new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf") }
        };

        internal static void Install()
        {
            if (_installed) return;
            _installed = true;
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PdfFonts();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "GridSans-Bold" : "GridSans-Regular");
        }

        public byte[] GetFont(string faceName)
        {
            foreach (string f in Files[faceName.EndsWith("Bold") ? 1 : 0])
            {
                if (File.Exists(f)) return File.ReadAllBytes(f);
            }
            throw new FileNotFoundException("No TrueType font for PDF export (install fonts-dejavu-core).");
        }
    }
}

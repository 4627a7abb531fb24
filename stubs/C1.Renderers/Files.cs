// Plain stand-in for ComponentOne's report and preview renderers: the file writers behind Export and RenderToFile.
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace C1.C1Preview
{
    internal static class Files
    {
        /// <summary>The path with Windows separators turned into this system's.</summary>
        internal static string Local(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>A file to write: the path made local, its folder created when missing.</summary>
        internal static string Target(string path)
        {
            string local = Local(path);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(local)));
            return local;
        }

        internal static string Text(object value)
        {
            if (value is DateTime && ((DateTime)value).TimeOfDay == TimeSpan.Zero)
            {
                return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
            }
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal static string Delimited(DataTable table, string separator)
        {
            Func<string, string> quote = s => s.IndexOfAny(new[] { '"', ',', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
            StringBuilder text = new StringBuilder();
            string[] cells = new string[table.Columns.Count];
            for (int c = 0; c < cells.Length; c++)
            {
                cells[c] = quote(table.Columns[c].Caption);
            }
            text.AppendLine(string.Join(separator, cells));
            foreach (DataRow row in table.Rows)
            {
                for (int c = 0; c < cells.Length; c++)
                {
                    cells[c] = quote(Text(row[c]));
                }
                text.AppendLine(string.Join(separator, cells));
            }
            return text.ToString();
        }

        /// <summary>The title, then the captions and rows in space-padded columns.</summary>
        internal static string PlainText(DataTable table, string title)
        {
            int[] widths = new int[table.Columns.Count];
            for (int c = 0; c < widths.Length; c++)
            {
                widths[c] = table.Columns[c].Caption.Length;
                foreach (DataRow row in table.Rows)
                {
                    widths[c] = Math.Max(widths[c], Text(row[c]).Length);
                }
            }
            StringBuilder text = new StringBuilder(title + Environment.NewLine + Environment.NewLine);
            for (int r = -1; r < table.Rows.Count; r++)
            {
                for (int c = 0; c < widths.Length; c++)
                {
                    text.Append((r < 0 ? table.Columns[c].Caption : Text(table.Rows[r][c])).PadRight(widths[c] + 2));
                }
                text.AppendLine();
            }
            return text.ToString();
        }

        internal static string Rtf(DataTable table, string title)
        {
            Func<string, string> escape = s =>
            {
                StringBuilder e = new StringBuilder();
                foreach (char ch in s)
                {
                    if (ch == '\\' || ch == '{' || ch == '}') { e.Append('\\').Append(ch); }
                    else if (ch > 127) { e.Append("\\u" + (short)ch + "?"); }
                    else if (ch == '\n') { e.Append("\\line "); }
                    else if (ch != '\r') { e.Append(ch); }
                }
                return e.ToString();
            };
            int cellWidth = table.Columns.Count == 0 ? 1 : 10000 / table.Columns.Count;
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs18\r\n");
            rtf.Append("{\\b\\fs26 " + escape(title) + "\\par}\\par\r\n");
            for (int r = -1; r < table.Rows.Count; r++)
            {
                rtf.Append("\\trowd\\trgaph60");
                for (int c = 1; c <= table.Columns.Count; c++)
                {
                    rtf.Append("\\clbrdrb\\brdrs\\cellx" + c * cellWidth);
                }
                rtf.Append(r < 0 ? "\\b " : "\\b0 ");
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    rtf.Append("\\intbl " + escape(r < 0 ? table.Columns[c].Caption : Text(table.Rows[r][c])) + "\\cell ");
                }
                rtf.Append("\\row\r\n");
            }
            return rtf.Append("\\b0}").ToString();
        }

        /// <summary>One sheet with a caption row and the records, as .xls (HSSF) or .xlsx (XSSF).</summary>
        internal static void WriteWorkbook(string path, DataTable table, string sheetName, bool xls)
        {
            IWorkbook book = xls ? (IWorkbook)new NPOI.HSSF.UserModel.HSSFWorkbook() : new NPOI.XSSF.UserModel.XSSFWorkbook();
            string name = string.IsNullOrWhiteSpace(sheetName) ? "Report" : sheetName;
            foreach (char bad in @"\/?*[]:")
            {
                name = name.Replace(bad, ' ');
            }
            ISheet sheet = book.CreateSheet(name.Length > 31 ? name.Substring(0, 31) : name);
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(table.Columns[c].Caption);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                IRow line = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    object value = table.Rows[r][c];
                    ICell cell = line.CreateCell(c);
                    if (value is DateTime)
                    {
                        cell.SetCellValue(((DateTime)value).ToString("g", CultureInfo.CurrentCulture));
                    }
                    else if (value != null && value != DBNull.Value && (value.GetType().IsPrimitive || value is decimal) && !(value is bool) && !(value is char))
                    {
                        cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        cell.SetCellValue(Text(value));
                    }
                }
            }
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }

        /// <summary>Each page of the document drawn as a picture on a PDF page of the same size.</summary>
        internal static void WritePdf(string path, C1PrintDocument document)
        {
            Size page = C1.Win.C1Preview.C1PreviewPane.PageSize;
            Rectangle bounds = C1.Win.C1Preview.C1PreviewPane.PageBounds;
            const int scale = 2;
            using (PdfDocument pdf = new PdfDocument())
            {
                int count = document.PageCount(bounds);
                for (int i = 0; i < count; i++)
                {
                    using (Bitmap bitmap = new Bitmap(page.Width * scale, page.Height * scale))
                    using (MemoryStream png = new MemoryStream())
                    {
                        bitmap.SetResolution(100 * scale, 100 * scale);
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            g.Clear(Color.White);
                            g.ScaleTransform(scale, scale);
                            document.DrawPage(g, bounds, i);
                        }
                        bitmap.Save(png, ImageFormat.Png);
                        png.Position = 0;
                        PdfPage pdfPage = pdf.AddPage();
                        pdfPage.Width = XUnit.FromInch(page.Width / 100.0);
                        pdfPage.Height = XUnit.FromInch(page.Height / 100.0);
                        using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                        using (XImage image = XImage.FromStream(png))
                        {
                            gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                        }
                    }
                }
                pdf.Save(path);
            }
        }
    }
}

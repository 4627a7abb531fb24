using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;

namespace BaseForms
{
    /// <summary>Prints or previews a print format (a Report) with data, or the grid of a pivot page.</summary>
    public static class PrintData
    {
        /// <summary>
        /// Prints (or previews) a print format with the data: the table the format's RecordSource names, else the
        /// first table that is not the parameter table tblValues. A dot-matrix or thermal format is printed as
        /// plain text through the spooler (its preview shows that text).
        /// </summary>
        /// <param name="copies">Copies to print (at least 1).</param>
        /// <param name="tranId">The transaction printed (0 for a report); kept in the document's name.</param>
        /// <param name="collate">Collate the copies.</param>
        /// <param name="printerSettings">The printer to use (null: the default printer).</param>
        /// <param name="printerName">A printer name that overrides printerSettings ("" for none).</param>
        /// <param name="extraFields">Tables joined to the data for the format's extra fields (may be null).</param>
        public static void Print(Report report, bool isPrintPreview, string tranAlias, int copies, long tranId, bool collate,
            PrinterSettings printerSettings, string printerName, DataSet data, DataSet extraFields)
        {
            DataSet lvData = data ?? new DataSet();
            if (extraFields != null)
            {
                foreach (DataTable lvExtra in extraFields.Tables)
                {
                    if (!lvData.Tables.Contains(lvExtra.TableName))
                    {
                        lvData.Tables.Add(lvExtra.Copy());
                    }
                }
            }
            DataTable lvTable = null;
            string lvSource = report.c1Report1.DataSource.RecordSource;
            if (!string.IsNullOrEmpty(lvSource) && lvData.Tables.Contains(lvSource))
            {
                lvTable = lvData.Tables[lvSource];
            }
            foreach (DataTable lvCandidate in lvData.Tables)
            {
                if (lvTable == null && lvCandidate.TableName != "tblValues")
                {
                    lvTable = lvCandidate;
                }
            }
            report.c1Report1.DataSource.ConnectionString = null;
            report.c1Report1.DataSource.Recordset = lvTable ?? new DataTable();
            ProvidStrConnToExtraFields(report);

            PrinterSettings lvSettings = printerSettings ?? new PrinterSettings();
            if (!string.IsNullOrEmpty(printerName))
            {
                lvSettings.PrinterName = printerName;
            }
            lvSettings.Copies = (short)(copies > 0 ? copies : report.Copies);
            lvSettings.Collate = collate;

            if (report.IsDotMatrix || report.IsThermal)
            {
                string lvText = TableText(report.c1Report1.ReportName, lvTable);
                if (isPrintPreview)
                {
                    report.txtDosPreview.Text = lvText;
                    report.c1PrintPreviewControl1.Visible = false;
                    report.txtDosPreview.Visible = true;
                    report.ShowDialog();
                }
                else
                {
                    for (int i = 0; i < lvSettings.Copies; i++)
                    {
                        RawPrinterHelper.SendStringToPrinter(lvSettings.PrinterName, lvText);
                    }
                }
                return;
            }
            if (isPrintPreview && !report.IsDirectPrint)
            {
                report.ShowReport();
                report.ShowDialog();
                return;
            }
            PrintDocument lvDocument = report.c1Report1.Document;
            lvDocument.DocumentName = tranAlias + (tranId != 0 ? " " + tranId : "") + " " + report.FormatName;
            lvDocument.PrinterSettings = lvSettings;
            lvDocument.Print();
        }

        /// <summary>
        /// Would give the format's extra fields (sub-reports with their own record sources) the report's
        /// connection. The report stand-in has no sub-reports and takes its records from memory
        /// (DataSource.Recordset), so there is nothing to connect.
        /// </summary>
        public static void ProvidStrConnToExtraFields(Report report)
        {
        }

        /// <summary>Prints the grid of a pivot page with a header and a footer to the default printer.</summary>
        /// <param name="fitToWidth">Shrinks the columns to the page width.</param>
        public static void Print(C1OlapPage page, string header, string footer, string reportName, bool fitToWidth)
        {
            using (PrintDocument lvDocument = GridDocument(page.OlapGrid, header, footer, reportName, fitToWidth))
            {
                lvDocument.Print();
            }
        }

        /// <summary>Shows the print preview of a pivot page's grid.</summary>
        public static void PrintPreview(C1OlapPage page, string header, string footer, string reportName, bool fitToWidth)
        {
            using (PrintDocument lvDocument = GridDocument(page.OlapGrid, header, footer, reportName, fitToWidth))
            using (PrintPreviewDialog lvPreview = new PrintPreviewDialog())
            {
                lvPreview.Name = "PrintPreview";
                lvPreview.Text = reportName;
                lvPreview.Document = lvDocument;
                lvPreview.Width = 900;
                lvPreview.Height = 650;
                lvPreview.ShowDialog();
            }
        }

        /// <summary>A document of the grid's shown cells: header lines, the fixed rows repeated on each page, footer and page number.</summary>
        internal static PrintDocument GridDocument(C1FlexGridBase grid, string header, string footer, string reportName, bool fitToWidth)
        {
            PrintDocument lvDocument = new PrintDocument();
            lvDocument.DocumentName = reportName;
            int lvRow = 0;
            int lvPage = 0;
            lvDocument.BeginPrint += (s, e) => { lvRow = grid.Rows.Fixed; lvPage = 0; };
            lvDocument.PrintPage += (s, e) =>
            {
                lvPage++;
                // Mono's printer Graphics sets text at points (fonts at their size in pixels) but lines in the page unit (1/100 inch): drawn in points scaled to hundredths, both land together (font heights taken at 100 dpi). The preview's bitmap has no such fault.
                if (!lvDocument.PrintController.IsPreview)
                {
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    e.Graphics.ScaleTransform(0.72f, 0.72f);
                }
                Rectangle lvBounds = e.MarginBounds;
                using (Font lvFont = new Font(FontFamily.GenericSansSerif, 8f))
                using (Font lvBold = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold))
                using (Font lvTitle = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
                {
                    float lvY = lvBounds.Top;
                    foreach (string lvLine in (header ?? "").Replace("\r", "").Split('\n'))
                    {
                        if (lvLine.Trim() != "")
                        {
                            e.Graphics.DrawString(lvLine, lvTitle, Brushes.Black, lvBounds.Left, lvY);
                            lvY += lvTitle.GetHeight(100) + 2;
                        }
                    }
                    float lvLineHeight = lvFont.GetHeight(100) + 3;
                    float lvFooterHeight = lvLineHeight * 2;

                    float lvScale = 1f;
                    float lvTotal = 0;
                    for (int c = 0; c < grid.Cols.Count; c++)
                    {
                        if (grid.Cols[c].Visible)
                        {
                            lvTotal += ColumnWidth(grid, c);
                        }
                    }
                    if (fitToWidth && lvTotal > lvBounds.Width)
                    {
                        lvScale = lvBounds.Width / lvTotal;
                    }
                    // The fixed rows head every page.
                    for (int r = 0; r < grid.Rows.Fixed; r++)
                    {
                        DrawRow(e.Graphics, grid, r, lvBounds.Left, lvY, lvScale, lvLineHeight, lvBold);
                        lvY += lvLineHeight;
                    }
                    e.Graphics.DrawLine(Pens.Black, lvBounds.Left, lvY, lvBounds.Right, lvY);
                    while (lvRow < grid.Rows.Count && lvY + lvLineHeight <= lvBounds.Bottom - lvFooterHeight)
                    {
                        if (grid.Rows[lvRow].Visible)
                        {
                            DrawRow(e.Graphics, grid, lvRow, lvBounds.Left, lvY, lvScale, lvLineHeight, lvFont);
                            lvY += lvLineHeight;
                        }
                        lvRow++;
                    }
                    float lvFooterY = lvBounds.Bottom - lvFooterHeight;
                    e.Graphics.DrawString(((footer ?? "").Replace("\r", "").Replace("\n", "  ")).Trim(), lvFont, Brushes.Black, lvBounds.Left, lvFooterY);
                    e.Graphics.DrawString("Page " + lvPage, lvFont, Brushes.Black, lvBounds.Right - 60, lvFooterY + lvLineHeight);
                }
                e.HasMorePages = lvRow < grid.Rows.Count;
            };
            return lvDocument;
        }

        private static float ColumnWidth(C1FlexGridBase grid, int col)
        {
            int lvWidth = grid.Cols[col].Width;
            return lvWidth > 0 ? lvWidth : 80;
        }

        private static void DrawRow(Graphics g, C1FlexGridBase grid, int row, float x, float y, float scale, float height, Font font)
        {
            for (int c = 0; c < grid.Cols.Count; c++)
            {
                if (!grid.Cols[c].Visible)
                {
                    continue;
                }
                float lvWidth = ColumnWidth(grid, c) * scale;
                // Cut to the column and drawn at a point: Mono's printer graphics drop text laid out in a rectangle.
                string lvText = grid.GetDataDisplay(row, c);
                while (lvText.Length > 1 && g.MeasureString(lvText, font).Width > lvWidth - 3)
                {
                    lvText = lvText.Substring(0, lvText.Length - 1);
                }
                g.DrawString(lvText, font, Brushes.Black, x, y);
                x += lvWidth;
            }
        }

        /// <summary>The records as fixed-width text lines, as a dot-matrix or thermal printer prints them.</summary>
        private static string TableText(string title, DataTable table)
        {
            StringBuilder lvText = new StringBuilder();
            lvText.AppendLine(title);
            if (table == null || table.Columns.Count == 0)
            {
                return lvText.ToString();
            }
            int[] lvWidths = new int[table.Columns.Count];
            for (int c = 0; c < table.Columns.Count; c++)
            {
                lvWidths[c] = table.Columns[c].Caption.Length;
                foreach (DataRow lvRow in table.Rows)
                {
                    lvWidths[c] = Math.Min(30, Math.Max(lvWidths[c], Convert.ToString(lvRow[c]).Length));
                }
            }
            AppendLine(lvText, lvWidths, c => table.Columns[c].Caption);
            lvText.AppendLine(new string('-', Math.Max(1, Sum(lvWidths) + lvWidths.Length - 1)));
            foreach (DataRow lvRow in table.Rows)
            {
                AppendLine(lvText, lvWidths, c => Convert.ToString(lvRow[c]));
            }
            return lvText.ToString();
        }

        private static void AppendLine(StringBuilder text, int[] widths, Func<int, string> cell)
        {
            for (int c = 0; c < widths.Length; c++)
            {
                string lvValue = cell(c) ?? "";
                text.Append((lvValue.Length > widths[c] ? lvValue.Substring(0, widths[c]) : lvValue.PadRight(widths[c])) + (c < widths.Length - 1 ? " " : ""));
            }
            text.AppendLine();
        }

        private static int Sum(int[] values)
        {
            int lvSum = 0;
            foreach (int lvValue in values)
            {
                lvSum += lvValue;
            }
            return lvSum;
        }
    }
}

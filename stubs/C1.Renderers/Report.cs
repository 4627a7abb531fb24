// Plain stand-in for ComponentOne's C1Report renderer, written from this project's callers.
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using C1.C1Preview;

namespace C1.Win.C1Report
{
    /// <summary>Where a report's records come from; Recordset (a DataTable, DataView or DataSet) is what is rendered.</summary>
    public partial class DataSource
    {
        public string ConnectionString { get; set; } = "";
        public string RecordSource { get; set; } = "";
        public object Recordset { get; set; }
    }
}

namespace C1.C1Report
{
    public enum FileFormatEnum { CommaSeparated, Excel, Excelx, HTML, OpenXml, PDF, RTF, Text, XML, Xml }

    /// <summary>
    /// A report: a definition loaded from a report XML, whose records (DataSource.Recordset) are
    /// laid out as a titled table for preview, printing and the files RenderToFile writes.
    /// </summary>
    public partial class C1Report
    {
        private const int TitleHeight = 28, LineHeight = 16;
        private PrintDocument _document;
        private ReportPages _pages;
        private string _title;
        private object _cacheSource;
        private int _cacheCount;
        private DataTable _cache;
        /// <summary>The definition's fields: column name, caption and width.</summary>
        private Tuple<string, string, int>[] _fields = new Tuple<string, string, int>[0];

        public C1.Win.C1Report.DataSource DataSource { get; } = new C1.Win.C1Report.DataSource();
        public string ReportName { get; set; } = "";

        /// <summary>A printable document of the report's pages.</summary>
        public PrintDocument Document
        {
            get { return _document ?? (_document = Pages.CreatePrintDocument()); }
        }

        /// <summary>The report's pages as a document, for the preview pane, the PDF writer and the HTML exporter.</summary>
        internal C1PrintDocument Pages
        {
            get { return _pages ?? (_pages = new ReportPages(this)); }
        }

        /// <summary>Loads the named report from a report definition file, or from the definition XML itself.</summary>
        public void Load(string fileName, string reportName)
        {
            string xml = fileName.TrimStart().StartsWith("<") ? fileName : File.ReadAllText(Files.Local(fileName));
            XElement[] reports = XDocument.Parse(xml).Descendants("Report").ToArray();
            XElement report = reports.FirstOrDefault(r => string.Equals((string)r.Element("Name"), reportName, StringComparison.OrdinalIgnoreCase))
                ?? reports.FirstOrDefault();
            if (report == null)
            {
                throw new ArgumentException("The definition holds no report.", nameof(fileName));
            }
            ReportName = (string)report.Element("Name") ?? reportName ?? "";
            _title = (string)report.Element("Title");
            _cache = null;
            _fields = report.Descendants("Field")
                .Where(f => !string.IsNullOrEmpty((string)f.Element("Name")))
                .Select(f => Tuple.Create((string)f.Element("Name"), (string)f.Element("Text") ?? (string)f.Element("Name"), (int?)f.Element("Width") ?? 0))
                .ToArray();
            XElement source = report.Element("DataSource");
            if (source != null)
            {
                DataSource.ConnectionString = (string)source.Element("ConnectionString") ?? "";
                DataSource.RecordSource = (string)source.Element("RecordSource") ?? "";
            }
        }

        /// <summary>Pages are laid out from the current records when drawn, printed or written.</summary>
        public void Render()
        {
        }

        /// <summary>Writes the report's records to fileName in the given format.</summary>
        public void RenderToFile(string fileName, FileFormatEnum format)
        {
            // Every format here is written from the records table rather than from a rendered
            // report, so the CSV, text, RTF, XML and workbook files hold the data rows, not the
            // report layout that C1Report exports.
            string path = Files.Target(fileName);
            DataTable table = Records;
            switch (format)
            {
                case FileFormatEnum.CommaSeparated:
                    File.WriteAllText(path, Files.Delimited(table, ","), Encoding.UTF8);
                    break;
                case FileFormatEnum.Text:
                    File.WriteAllText(path, Files.PlainText(table, Heading), Encoding.UTF8);
                    break;
                case FileFormatEnum.HTML:
                    new C1.C1Preview.Export.HtmlExporter { Document = Pages }.Export(path);
                    break;
                case FileFormatEnum.PDF:
                    Files.WritePdf(path, Pages);
                    break;
                case FileFormatEnum.RTF:
                    File.WriteAllText(path, Files.Rtf(table, Heading), Encoding.ASCII);
                    break;
                case FileFormatEnum.XML:
                case FileFormatEnum.Xml:
                    DataSet set = new DataSet(string.IsNullOrEmpty(ReportName) ? "Report" : XmlName(ReportName));
                    set.Tables.Add(table.Copy());
                    set.WriteXml(path, XmlWriteMode.WriteSchema);
                    break;
                default:
                    Files.WriteWorkbook(path, table, ReportName, format == FileFormatEnum.Excel);
                    break;
            }
        }

        /// <summary>The records to render, as a table (empty when no recordset is set).</summary>
        internal DataTable Records
        {
            get
            {
                object source = DataSource.Recordset;
                int count = source is DataTable ? ((DataTable)source).Rows.Count : source is DataView ? ((DataView)source).Count : -1;
                if (_cache != null && ReferenceEquals(source, _cacheSource) && count == _cacheCount && count >= 0)
                {
                    return _cache;
                }
                _cacheSource = source;
                _cacheCount = count;
                return _cache = ReadRecords(source);
            }
        }

        private DataTable ReadRecords(object source)
        {
            DataTable table = source as DataTable ?? (source as DataView)?.ToTable()
                ?? ((source as DataSet)?.Tables.Count > 0 ? ((DataSet)source).Tables[0] : null);
            table = table ?? new DataTable("Report");
            Tuple<string, string, int>[] fields = _fields.Where(f => table.Columns.Contains(f.Item1)).ToArray();
            if (fields.Length == 0)
            {
                return table;
            }
            // Only the definition's fields, in its order, under its captions.
            DataTable shown = new DataTable(table.TableName);
            foreach (Tuple<string, string, int> field in fields)
            {
                DataColumn column = shown.Columns.Add(field.Item1, table.Columns[field.Item1].DataType);
                column.Caption = field.Item2;
                column.ExtendedProperties["Width"] = field.Item3;
            }
            foreach (DataRow row in table.Rows)
            {
                shown.Rows.Add(fields.Select(f => row[f.Item1]).ToArray());
            }
            return shown;
        }

        /// <summary>The heading: the definition's title, else the report name.</summary>
        private string Heading
        {
            get { return string.IsNullOrEmpty(_title) ? ReportName : _title; }
        }

        private static string XmlName(string name)
        {
            return System.Xml.XmlConvert.EncodeLocalName(name.Replace(' ', '_'));
        }

        internal string HtmlBody(string imageDirectory, string imageFolder)
        {
            DataTable table = Records;
            StringBuilder html = new StringBuilder();
            html.AppendLine("<h2>" + WebUtility.HtmlEncode(Heading) + "</h2>");
            html.AppendLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            html.Append("<tr>");
            foreach (DataColumn column in table.Columns)
            {
                html.Append("<th>" + WebUtility.HtmlEncode(column.Caption) + "</th>");
            }
            html.AppendLine("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                {
                    html.Append("<td>" + WebUtility.HtmlEncode(Files.Text(row[column])) + "</td>");
                }
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table>");
            return html.ToString();
        }

        private static int RowsPerPage(Rectangle bounds)
        {
            return Math.Max(1, (bounds.Height - TitleHeight - LineHeight) / LineHeight);
        }

        internal int PageCount(Rectangle bounds)
        {
            return Math.Max(1, (Records.Rows.Count + RowsPerPage(bounds) - 1) / RowsPerPage(bounds));
        }

        /// <summary>Draws the title, the column captions and this page's share of the rows.</summary>
        internal void DrawPage(Graphics g, Rectangle bounds, int page)
        {
            // The records are laid out as one plain table under a title, whatever sections, fonts
            // or field positions the definition holds; C1Report itself renders the definition's
            // layout, so preview, print and PDF or HTML output from this stub do not match its
            // pages.
            DataTable table = Records;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Font bold = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold))
            using (Font title = new Font(FontFamily.GenericSansSerif, 13f, FontStyle.Bold))
            {
                g.DrawString(Heading, title, Brushes.Black, bounds.X, bounds.Y);
                int columns = table.Columns.Count;
                if (columns == 0)
                {
                    return;
                }
                float[] widths = new float[columns];
                float total = 0;
                for (int c = 0; c < columns; c++)
                {
                    int length = table.Columns[c].Caption.Length;
                    foreach (DataRow row in table.Rows)
                    {
                        length = Math.Max(length, Math.Min(40, Files.Text(row[c]).Length));
                    }
                    object width = table.Columns[c].ExtendedProperties["Width"];
                    widths[c] = width is int && (int)width > 0 ? (int)width : Math.Max(3, length) * 100;
                    total += widths[c];
                }
                int y = bounds.Y + TitleHeight;
                int first = page * RowsPerPage(bounds);
                for (int r = first - 1; r < Math.Min(table.Rows.Count, first + RowsPerPage(bounds)); r++)
                {
                    float x = bounds.X;
                    for (int c = 0; c < columns; c++)
                    {
                        float width = widths[c] / total * bounds.Width;
                        string text = r < first ? table.Columns[c].Caption : Files.Text(table.Rows[r][c]);
                        // Cut to the column and drawn at a point: Mono's printer graphics drop text laid out in a rectangle.
                        Font cell = r < first ? bold : font;
                        while (text.Length > 1 && g.MeasureString(text, cell).Width > width - 4)
                        {
                            text = text.Substring(0, text.Length - 1);
                        }
                        g.DrawString(text, cell, Brushes.Black, x, y);
                        x += width;
                    }
                    if (r < first)
                    {
                        g.DrawLine(Pens.Black, bounds.X, y + LineHeight - 1, bounds.Right, y + LineHeight - 1);
                    }
                    y += LineHeight;
                }
            }
        }
    }

    /// <summary>A report's pages seen as a document (a report is not a C1PrintDocument).</summary>
    internal sealed class ReportPages : C1PrintDocument
    {
        private readonly C1Report _report;

        internal ReportPages(C1Report report)
        {
            _report = report;
        }

        internal override string HtmlBody(string imageDirectory, string imageFolder)
        {
            return _report.HtmlBody(imageDirectory, imageFolder);
        }

        internal override int PageCount(Rectangle bounds)
        {
            return _report.PageCount(bounds);
        }

        internal override void DrawPage(Graphics g, Rectangle bounds, int page)
        {
            _report.DrawPage(g, bounds, page);
        }
    }
}

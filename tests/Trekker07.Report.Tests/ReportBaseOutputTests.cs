/*
 * Each test builds the report window through FormHarness and returns at once when
 * TestHost.RunsHere is false. OpenViewed runs View, waits for data, then clears messages and
 * folders so that only the test's own actions are checked. Shortcuts are pressed by calling the
 * protected OnKeyDown through reflection, and buttons by PerformClick. Results are read back as
 * files: exports in BRIRONEXTemp through Exported, prints from the cups-pdf folder through
 * Printed, workbooks through NPOI, and PDFs through the pdftotext and pdftoppm tools. Shown
 * messages collect in FormHarness.Messages, and forms are closed in finally blocks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using BrironexControls;
using NPOI.SS.UserModel;
using ReportBase;
using SystemClass;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// frmReportBase's ways of getting a viewed report out: print, preview, print options, template, formats,
    /// export, upload, e-mail and scheduled runs, started from the buttons and shortcuts of the window Program creates.
    /// </summary>
    public partial class ReportBaseOutputTests
    {
        /// <summary>
        /// The form's caption, and so the base name of every export in BRIRONEXTemp and, with
        /// "Schedule" appended, of the kept schedule parameters.
        /// </summary>
        private const string Caption = "Product Wise Sale";

        /// <summary>
        /// xUnit makes a new instance for each test, so Prepare runs before every test.
        /// </summary>
        public ReportBaseOutputTests() => TestHost.Prepare();

        /// <summary>
        /// Rebuilt from Application.StartupPath on each use; exports, and uploads before they move,
        /// are written here.
        /// </summary>
        private static string TempFolder => Path.Combine(Application.StartupPath, "BRIRONEXTemp");
        private static string UploadFolder => Path.Combine(Application.StartupPath, "Upload");
        /// <summary>
        /// The ~/PDF folder, where Printed looks for the PDFs the printer produces.
        /// </summary>
        private static string PrintFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>Opens the report in the view given, runs View and leaves the report's control focused.</summary>
        private static frmReportBase OpenViewed(string view = "R", Action<frmReportBase> setup = null)
        {
            // The arguments have the same shape as the command line given to Program.CreateForm in
            // Create: report, view letter and caption.
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", view, Caption);
            // The setup runs before View, so its settings shape the data that View loads.
            setup?.Invoke(form);
            form.btnView.PerformClick();
            // What counts as shown depends on the view: the pivot's grid, the preview control read
            // from a private field, or fdgRpt.
            Control shown = view == "A" ? Field<BrironexOLAPPage>(form, "olapRpt").OlapGrid : view == "P" ? Field<Control>(form, "rptControl") : form.fdgRpt;
            // The wait ends when the preview has a document or the grid has at least two rows past
            // its fixed rows; with one fixed row that means at least three rows.
            Assert.True(FormHarness.PumpUntil(() => view == "P" ? ((C1PrintPreviewControl)shown).Document != null
                : ((C1FlexGridBase)shown).Rows.Count > ((C1FlexGridBase)shown).Rows.Fixed + 1));
            // A short extra pump lets the events queued by loading run before focus is set.
            FormHarness.Pump(100);
            shown.Focus();
            // Cleared last, so messages and files produced by loading do not count in the test's
            // checks.
            FormHarness.Messages.Clear();
            EmptyFolders();
            return form;
        }

        /// <summary>An empty BRIRONEXTemp (the folder the application's install provides) and no upload folder.</summary>
        private static void EmptyFolders()
        {
            // BRIRONEXTemp is recreated empty because exports write into it; the upload folder is
            // left absent so tests can see whether an upload created it.
            if (Directory.Exists(TempFolder)) Directory.Delete(TempFolder, true);
            Directory.CreateDirectory(TempFolder);
            if (Directory.Exists(UploadFolder)) Directory.Delete(UploadFolder, true);
        }

        /// <summary>The window as Program creates it, set up by the caller (as the scheduler does) before it loads.</summary>
        private static frmReportBase Create(Action<frmReportBase> setup)
        {
            // A fresh store for this form; Outbox reads queued messages from it.
            FormHarness.NewStore();
            FormHarness.Messages.Clear();
            // Message boxes are replaced by a recorder that always answers OK, so nothing modal
            // stops the test.
            GlobalError.MessageShower = (text, caption, buttons) => { FormHarness.Messages.Add(text); return DialogResult.OK; };
            frmReportBase form = (frmReportBase)Trekker07.Report.Program.CreateForm(new[] { "ProdWiseSale", "R", Caption });
            // The setup runs before Show, so the form's load already sees the schedule flags.
            setup(form);
            form.Show();
            FormHarness.Pump(300);
            return form;
        }

        /// <summary>
        /// Reads a field of frmReportBase by name, whatever its access; an unknown name makes
        /// GetField return null, so GetValue throws.
        /// </summary>
        private static T Field<T>(object form, string name) =>
            (T)typeof(frmReportBase).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);

        /// <summary>Presses a shortcut on the window (its KeyDown handler).</summary>
        private static void Press(Form form, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(keys) });

        /// <summary>Runs an export or upload; under Mono opening the written file (Process.Start) may throw out of it.</summary>
        private static void Run(Action action)
        {
            // Only Win32Exception is swallowed; any other exception still fails the test.
            try { action(); }
            catch (Win32Exception) { }
        }

        /// <summary>The file the export wrote into BRIRONEXTemp.</summary>
        private static string Exported(string extension) => Path.Combine(TempFolder, Caption + extension);

        /// <summary>The PDF the printer writes after <paramref name="since"/> (cups-pdf into ~/PDF).</summary>
        private static string Printed(DateTime since)
        {
            // cups-pdf rewrites the same file name for every job: keep a copy of the finished file.
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Polls for up to 90 seconds; on timeout the assertion fails with "nothing printed".
            Assert.True(FormHarness.PumpUntil(() =>
            {
                // The newest PDF written at or after since; callers set since one second before
                // the press, so a coarse file time stamp still counts.
                FileInfo file = Directory.Exists(PrintFolder) ? new DirectoryInfo(PrintFolder).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc >= since).OrderBy(f => f.LastWriteTimeUtc).LastOrDefault() : null;
                // An empty file, or one written less than 500 ms ago, may still be being written,
                // so the poll waits.
                if (file == null || file.Length == 0 || DateTime.UtcNow - file.LastWriteTimeUtc < TimeSpan.FromMilliseconds(500)) return false;
                // The copy fails while the printer still holds the file; returning false retries
                // on the next poll.
                try { File.Copy(file.FullName, copy, true); return true; }
                catch (IOException) { return false; }
            }, 90000), "nothing printed");
            return copy;
        }

        private static void AssertInk(string pdf)
        {
            double ink = RowsInk(pdf);
            // At least 3% of the sampled pixels must be dark; for example, 600 dark of 19188 gives
            // 0.031 and passes.
            Assert.True(ink > 0.03, "no rows printed: " + ink);
        }

        /// <summary>
        /// The share of dark pixels in the middle of the first page (where the rows are, below the header lines). The
        /// grid's pages reach the printer as pictures, so their text cannot be read back from the PDF.
        /// </summary>
        private static double RowsInk(string pdf)
        {
            // A unique base name; with -singlefile, pdftoppm appends ".pgm" to it and adds no page
            // number.
            string pgm = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Page 1 only, in gray at 20 dpi, which keeps the pixel count small.
            Process.Start(new ProcessStartInfo("pdftoppm", "-gray -r 20 -f 1 -l 1 -singlefile \"" + pdf + "\" \"" + pgm + "\"") { UseShellExecute = false }).WaitForExit();
            byte[] data = File.ReadAllBytes(pgm + ".pgm");
            File.Delete(pgm + ".pgm");
            // A binary PGM starts "P5", width, height and max value. Only tokens 1 and 2 are used,
            // so pixel bytes caught in the 20-byte read do no harm.
            string[] head = System.Text.Encoding.ASCII.GetString(data, 0, 20).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The header's length is never parsed: with one byte per pixel, the pixels are the
            // last width*height bytes of the file.
            int width = int.Parse(head[1]), height = int.Parse(head[2]), offset = data.Length - width * height;
            int from = height / 4, to = height * 3 / 4;
            // Counts bytes below 230 of 255 in the middle half of the rows; for a height of 165
            // that is rows 41 to 122, each width bytes long.
            return (double)Enumerable.Range(from * width, (to - from) * width).Count(i => data[offset + i] < 230) / ((to - from) * width);
        }

        private static string PdfText(string path, string options = "-layout")
        {
            // "-" makes pdftotext write the text to standard output instead of a file.
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", options + " \"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a full pipe cannot leave
                // both processes waiting.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>The centres (in points) of the printed words reading <paramref name="word"/> (pdftotext -bbox).</summary>
        private static PointF[] Words(string pdf, string word) =>
            System.Text.RegularExpressions.Regex.Matches(PdfText(pdf, "-bbox"), "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">" + word + "<")
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups.Cast<System.Text.RegularExpressions.Group>().Skip(1).Select(g => float.Parse(g.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
                .Select(b => new PointF((b[0] + b[2]) / 2, (b[1] + b[3]) / 2)).ToArray();

        /// <summary>The first data row's product as the grid shows it, and the grid's shown rows.</summary>
        private static string FirstProduct(frmReportBase form) =>
            Convert.ToString(form.fdgRpt[Enumerable.Range(form.fdgRpt.Rows.Fixed, form.fdgRpt.Rows.Count).First(r => !form.fdgRpt.Rows[r].IsNode), "Product"]);

        private static ISheet Sheet(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                // WorkbookFactory picks HSSF for .xls and XSSF for .xlsx from the contents; the
                // whole workbook is loaded, so the stream can close on return.
                return WorkbookFactory.Create(stream).GetSheetAt(0);
            }
        }

        private static string SheetText(ISheet sheet)
        {
            DataFormatter format = new DataFormatter();
            // Rows 0 to LastRowNum inclusive; GetRow returns null for rows never written, and
            // those are skipped. Each cell is formatted as shown and joined by tabs.
            return string.Join("\n", Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                .Where(r => r != null).Select(r => string.Join("\t", r.Cells.Select(c => format.FormatCellValue(c)))));
        }

        #region Print and preview

        [Fact]
        public void AltPPrintsTheGridWithTitleHeadersAndRows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The window starts one second before the press, so a print whose time stamp is
                // rounded down is still found.
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                string pdf = Printed(since);
                AssertInk(pdf);
                // At actual size the columns past the page's width (Amount) go on a second page.
                Assert.Equal(2, PdfText(pdf).Count(c => c == '\f'));
                // No message means neither an error nor a warning was shown during the print.
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltPPrintsThePivotAndTheReportPreview()
        {
            if (!TestHost.RunsHere()) return;
            foreach (string view in new[] { "A", "P" })
            {
                frmReportBase form = OpenViewed(view);
                try
                {
                    // The report's loaded DataSet is read through reflection; its first row
                    // supplies text that must appear in the print.
                    DataTable records = ((DataSet)typeof(frmReportBase).GetField("dsReport", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form)).Tables[0];
                    DateTime since = DateTime.UtcNow.AddSeconds(-1);
                    Press(form, Keys.Alt | Keys.P);
                    string text = PdfText(Printed(since));
                    Assert.Contains(view == "A" ? Caption : "Product Wise Sale", text);
                    // The pivot prints the Category values and the preview prints the Party values
                    // of the same first record.
                    Assert.Contains(Convert.ToString(records.Rows[0][view == "A" ? "Category" : "Party"]), text);
                    // The last column lands inside the page (Mono's printer set text 1.39 times too far out).
                    Assert.Contains("Amount", text);
                    Assert.Empty(FormHarness.Messages);
                }
                finally
                {
                    FormHarness.Close(form);
                }
            }
        }

        [Fact]
        public void AltVShowsThePrintPreviewOfTheGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                int pages = 0;
                Size page = Size.Empty;
                FormHarness.OnDialog<PrintPreviewDialog>(d =>
                {
                    // -1 marks a dialog opened without a document, which the assertion on pages
                    // rejects.
                    pages = d.PrintPreviewControl.Document == null ? -1 : 1;
                    // The landscape page is previewed whole (Mono's preview draws on the paper's portrait size).
                    System.Drawing.Printing.PreviewPrintController preview = new System.Drawing.Printing.PreviewPrintController();
                    // PreviewPrintController renders the pages into images instead of sending them
                    // to a printer, so the first page's image size can be measured.
                    d.Document.PrintController = preview;
                    d.Document.Print();
                    page = preview.GetPreviewPageInfo()[0].Image.Size;
                    // Closing inside the handler lets the modal preview return, so Press returns.
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.V);
                Assert.Equal(1, pages);
                Assert.True(page.Width > page.Height, "preview page " + page);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void DotMatrixPreviewShowsTheTextLayoutAndPrintSendsItRaw()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                form.IsDotMatrix = true;
                string product = FirstProduct(form), preview = string.Join("\n", DotMatrixPreviewLines(form));
                // Each column is cut to its share of the printer's line.
                Assert.Contains(product.Substring(0, 8), preview);

                // The raw text job reaches the printer queue (cups-pdf cannot lay out raw text: a blank page).
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                // Only the arrival of a file is checked (Printed asserts within 90 seconds); its
                // ink is not, because the page comes out blank.
                Printed(since);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltOCarriesThePrintOptionsIntoTheNextPrint()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // Queued before Alt+O so the options dialog is filled in and confirmed as soon as
                // it opens.
                FormHarness.OnDialog<frmPrintoptions>(d =>
                {
                    ((RadioButton)d.Controls["rbThermal"]).Checked = true;
                    ((NumericUpDown)d.Controls["nudLeft"]).Value = 3;
                    ((Button)d.Controls["btnOK"]).PerformClick();
                });
                Press(form, Keys.Alt | Keys.O);
                Assert.True(form.IsThermal);
                Assert.Equal(3, form.LeftMargin);

                // The next preview is the thermal printer's text layout, not the grid's picture.
                string preview = string.Join("\n", DotMatrixPreviewLines(form));
                Assert.Contains(FirstProduct(form).Substring(0, 8), preview);
                // The hidden ID column takes no place on the page.
                Assert.DoesNotMatch(@"\bID\b", preview);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GroupWisePrintGoesThroughTheFlexPrintDocument()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // A report grouped as a derived report groups it (the overload that keeps the groups in Tag).
                form.GroupData(form.fdgRpt, new[] { "Category" }, "", new[] { "Amount" }, new[] { "Amount" }, true);
                form.IsPrintGroupWs = true;
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                string text = PdfText(Printed(since));
                Assert.Contains(Caption, text);
                // The first Category of the grid's current table must appear among the printed
                // group headings.
                Assert.Contains(Convert.ToString(((DataSet)form.fdgRpt.DataSource).Tables[form.fdgRpt.DataMember].Rows[0]["Category"]), text);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltNOpensTheTemplateWithTheGridPicture()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The template dialog is accepted with whatever it selects by default.
                FormHarness.OnDialog<Trekker07.TextEditor.Dialogs.OpenDialog>(d => d.AcceptButton.PerformClick());
                Press(form, Keys.Alt | Keys.N);
                // Single fails unless exactly one editor window is open.
                Trekker07.TextEditor.frmTextEditor editor = Application.OpenForms.OfType<Trekker07.TextEditor.frmTextEditor>().Single();
                string text = string.Join("\n", AllControls(editor).OfType<TextBox>().Select(t => t.Text));
                // The "$Grid$" placeholder must have been replaced in every text box.
                Assert.DoesNotContain("$Grid$", text);
                Image picture = AllControls(editor).OfType<PictureBox>().Single().Image;
                // The picture must be the grid's own image, compared by size.
                Assert.Equal(form.fdgRpt.CreateImage().Size, picture.Size);
                // Closed here because the finally block closes only the report window.
                editor.Close();
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>
        /// Depth first: each control comes before its own descendants.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        [Fact]
        public void CtrlFPrintsAndCtrlIPreviewsTheReportInItsFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The format is chosen by its value, which here equals the caption.
                form.cboFormat.SelectedValue = "Product Wise Sale";
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Control | Keys.F);
                string text = PdfText(Printed(since));
                Assert.Contains(Caption, text);
                Assert.Contains(Convert.ToString(((DataSet)typeof(frmReportBase).GetField("dsReport", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form)).Tables[0].Rows[0]["Party"]), text);
                // Amounts and their caption whole, not cut by text set 1.39 times too far out.
                Assert.Contains("2800", text);
                Assert.Contains("Amount", text);

                string previewed = null;
                FormHarness.OnDialog<BaseForms.Report>(d =>
                {
                    previewed = Convert.ToString(((DataTable)d.c1Report1.DataSource.Recordset).Rows[0]["Product"]);
                    d.Close();
                });
                Press(form, Keys.Control | Keys.I);
                Assert.Equal(Convert.ToString(((DataSet)typeof(frmReportBase).GetField("dsReport", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form)).Tables[0].Rows[0]["Product"]), previewed);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltCPrintsTheChart()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The user puts the cursor on an amount and shows the graph.
                form.fdgRpt.Row = form.fdgRpt.Rows.Fixed;
                form.fdgRpt.Col = form.fdgRpt.Cols["Amount"].Index;
                Field<C1.Win.C1Ribbon.RibbonButton>(form, "tsbChart").PerformClick();
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.C);
                string pdf = Printed(since);
                AssertInk(pdf);
                // The X axis's title lands beside the axis's labels, not 1.39 times too far out.
                PointF title = Words(pdf, "Location").First();
                // The distance is the sum of x and y gaps; a title at (300, 500) and a label at
                // (320, 480) give 40 and pass.
                Assert.Contains(Words(pdf, "(?:Store|Outlet|Warehouse)"), p => Math.Abs(p.X - title.X) + Math.Abs(p.Y - title.Y) < 50);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region Export

        [Fact]
        public void AltTAndAltUOpenTheExportAndUploadDropDowns()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // Each shortcut is paired with the ribbon drop-down it must open.
                foreach (var shortcut in new[] { Tuple.Create(Keys.Alt | Keys.T, form.tsbExport), Tuple.Create(Keys.Alt | Keys.U, form.rsbUpload) })
                {
                    Press(form, shortcut.Item1);
                    // Waits up to five seconds for the drop-down to open.
                    Assert.True(FormHarness.PumpUntil(() => shortcut.Item2.DroppedDown, 5000));
                    Assert.Equal("rtabView", shortcut.Item2.Tab.Name);
                    // Closed again so the next shortcut opens its own drop-down.
                    shortcut.Item2.DroppedDown = false;
                }
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportXlsWritesTheShownGridWithTheReportHeader()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // Run swallows the Win32Exception that opening the written file may throw.
                Run(form.tsbExportExcel.PerformClick);
                string text = SheetText(Sheet(Exported(".xls")));
                Assert.Contains(Caption, text);
                Assert.Contains(form.fdgRpt.Cols["Product"].Caption, text);
                Assert.Contains(FirstProduct(form), text);
                // Opening the file fails under Mono: the user sees the exception's message.
                Assert.Equal(new[] { "Access denied" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportXlsxWritesAnOpenXmlWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The grid's context menu starts the same export as the ribbon.
                Run(Field<ToolStripMenuItem>(form, "CTMSItemExcelx").PerformClick);
                ISheet sheet = Sheet(Exported(".xlsx"));
                // An XSSF sheet proves an Open XML workbook; a BIFF .xls would load as HSSF.
                Assert.IsType<NPOI.XSSF.UserModel.XSSFSheet>(sheet);
                Assert.Contains(FirstProduct(form), SheetText(sheet));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportTextWritesCommaSeparatedRows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportText.PerformClick);
                string[] lines = File.ReadAllLines(Exported(".csv"));
                // At least one line holds the first product together with a comma, and another
                // holds the caption.
                Assert.Contains(lines, l => l.Contains(FirstProduct(form)) && l.Contains(","));
                Assert.Contains(lines, l => l.Contains(Caption));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportPdfWritesTheGridAsPdf()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportPDF.PerformClick);
                string text = PdfText(Exported(".pdf"));
                Assert.Contains(form.fdgRpt.Cols["Product"].Caption, text);
                Assert.Contains(FirstProduct(form), text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportHtmlWritesATableOfTheGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportHTML.PerformClick);
                string html = File.ReadAllText(Exported(".htm"));
                Assert.Contains("<table", html);
                // Encoded because characters such as '&' in the product are written as entities.
                Assert.Contains(System.Net.WebUtility.HtmlEncode(FirstProduct(form)), html);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportXmlWritesTheDataSetWithItsSchema()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportXML.PerformClick);
                DataSet read = new DataSet();
                read.ReadXml(Exported(".xml"));
                DataTable shown = ((DataSet)form.fdgRpt.DataSource).Tables[form.fdgRpt.DataMember];
                Assert.Equal(shown.Rows.Count, read.Tables[0].Rows.Count);
                // The Product column's type only survives the round trip if the schema was written
                // with the data.
                Assert.Equal(shown.Columns["Product"].DataType, read.Tables[0].Columns["Product"].DataType);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportRtfWritesTheGridAsRichText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(Field<ToolStripMenuItem>(form, "CTMSItemRTF").PerformClick);
                string rtf = File.ReadAllText(Exported(".rtf"));
                Assert.StartsWith("{\\rtf", rtf);
                Assert.Contains(FirstProduct(form), rtf);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AdvancedOptionsSavesInTheFormatTheChosenNameGives()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // The extension alone tells the export which format to write.
                string path = Path.Combine(FormHarness.Store, Guid.NewGuid().ToString("N") + ".xlsx");
                AnswerSave(path);
                form.tsbExportAdvanceOptions.PerformClick();
                Assert.Contains(FirstProduct(form), SheetText(Sheet(path)));
                // "ExpSucc" is the one message the successful export shows.
                Assert.Equal(new[] { "ExpSucc" }, FormHarness.Messages);
                File.Delete(path);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportsFromThePivotWriteThePivotGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("A");
            try
            {
                C1FlexGridBase pivot = Field<BrironexOLAPPage>(form, "olapRpt").OlapGrid;
                // The first data row's first cell, which every pivot export must contain.
                string cell = Convert.ToString(pivot[pivot.Rows.Fixed, 0]);
                Run(form.tsbExportExcel.PerformClick);
                Assert.Contains(cell, SheetText(Sheet(Exported(".xls"))));
                Run(form.tsbExportExcelx.PerformClick);
                Assert.Contains(cell, SheetText(Sheet(Exported(".xlsx"))));
                Run(form.tsbExportText.PerformClick);
                Assert.Contains(cell, File.ReadAllText(Exported(".csv")));
                Run(form.tsbExportRTF.PerformClick);
                Assert.Contains(cell, File.ReadAllText(Exported(".rtf")));
                Run(form.tsbExportXML.PerformClick);
                // ReadSchema is returned only when the file carries an inline schema.
                Assert.True(new DataSet().ReadXml(Exported(".xml")) == XmlReadMode.ReadSchema);
                // The pivot's PDF holds the grid's picture.
                Run(form.tsbExportPDF.PerformClick);
                Assert.StartsWith("%PDF", File.ReadAllText(Exported(".pdf")));
                // HTML has no pivot branch.
                FormHarness.Messages.Clear();
                // Not wrapped in Run, since no file is written and none is opened.
                form.tsbExportHTML.PerformClick();
                Assert.Equal(new[] { "NoDataExp" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportsFromTheReportPreviewRenderTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                // The expected text comes from the first record the preview renders.
                DataTable records = ((DataSet)typeof(frmReportBase).GetField("dsReport", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form)).Tables[0];
                string product = Convert.ToString(records.Rows[0]["Product"]);
                Run(form.tsbExportExcel.PerformClick);
                Assert.Contains(product, SheetText(Sheet(Exported(".xls"))));
                Run(form.tsbExportExcelx.PerformClick);
                Assert.StartsWith("PK", File.ReadAllText(Exported(".xlsx"))); // an Open XML package, not a BIFF workbook
                Assert.Contains(product, SheetText(Sheet(Exported(".xlsx"))));
                Run(form.tsbExportText.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".csv")));
                Run(form.tsbExportRTF.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".rtf")));
                Run(form.tsbExportXML.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".xml")));
                Run(form.tsbExportHTML.PerformClick);
                Assert.Contains(System.Net.WebUtility.HtmlEncode(product), File.ReadAllText(Exported(".htm")));
                Run(form.tsbExportPDF.PerformClick);
                Assert.StartsWith("%PDF", File.ReadAllText(Exported(".pdf")));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportOrUploadOfAnEmptyReportShowsTheNoDataMessageAndWritesNothing()
        {
            if (!TestHost.RunsHere()) return;
            // Opened without View, so the grid stays empty; focus and the folders are set by hand
            // because OpenViewed is not used.
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", Caption);
            try
            {
                form.fdgRpt.Focus();
                EmptyFolders();
                form.tsbExportExcel.PerformClick();
                form.rbtnUploadXML.PerformClick();
                // One message for each action, in order: the export's, then the upload's.
                Assert.Equal(new[] { "NoDataExp", "NoDataUpld" }, FormHarness.Messages);
                // The PDF export of an empty grid ends without a message.
                form.tsbExportPDF.PerformClick();
                Assert.Equal(2, FormHarness.Messages.Count);
                // Nothing was written, and the upload folder was never created.
                Assert.Empty(Directory.GetFiles(TempFolder));
                Assert.False(Directory.Exists(UploadFolder));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region Upload

        [Fact]
        public void UploadsArriveUnderTheirNameAndTheLocalCopyIsDeleted()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                // Each upload button with the extension it must give; RTF alone is upper case.
                foreach (var upload in new[] { Tuple.Create(form.rbtnUploadExcel, ".xls"), Tuple.Create(form.rbtnUploadExcelx, ".xlsx"),
                    Tuple.Create(form.rbtnUploadXML, ".xml"), Tuple.Create(form.rbtnUploadRTF, ".RTF"), Tuple.Create(form.rbtnUploadPDF, ".pdf"), Tuple.Create(form.rbtnUploadHTML, ".htm") })
                {
                    upload.Item1.PerformClick();
                    Assert.True(File.Exists(Path.Combine(UploadFolder, name + upload.Item2)), name + upload.Item2);
                }
                // The uploaded .xls and .pdf are opened to show that they hold the grid's data.
                Assert.Contains(FirstProduct(form), SheetText(Sheet(Path.Combine(UploadFolder, name + ".xls"))));
                Assert.Contains(FirstProduct(form), PdfText(Path.Combine(UploadFolder, name + ".pdf")));
                // Every local copy in BRIRONEXTemp is deleted after its upload.
                Assert.Empty(Directory.GetFiles(TempFolder));
                Assert.Equal(Enumerable.Repeat("Uploaded", 6), FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void UploadsFromTheReportPreviewAreNamedByTheirFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                form.rbtnUploadXML.PerformClick();
                form.rbtnUploadRTF.PerformClick();
                form.rbtnUploadHTML.PerformClick();
                // The XML upload keeps its schema, the RTF is rich text and the HTML holds a
                // table, each under the caption's name.
                Assert.True(new DataSet().ReadXml(Path.Combine(UploadFolder, name + ".xml")) == XmlReadMode.ReadSchema);
                Assert.StartsWith("{\\rtf", File.ReadAllText(Path.Combine(UploadFolder, name + ".RTF")));
                Assert.Contains("<table", File.ReadAllText(Path.Combine(UploadFolder, name + ".htm")));
                // Exactly the three pressed uploads arrive.
                Assert.Equal(3, Directory.GetFiles(UploadFolder).Length);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region E-mail and schedule

        /// <summary>The messages queued in the server replacement's Outbox, with their attachment files.</summary>
        private static DataRow[] Outbox()
        {
            // Each XML file in the store's Outbox is one queued message, read from the first row
            // of its first table; with no folder the result is empty.
            string folder = Path.Combine(FormHarness.Store, "Outbox");
            if (!Directory.Exists(folder)) return new DataRow[0];
            return Directory.GetFiles(folder, "*.xml").Select(f =>
            {
                DataSet ds = new DataSet();
                ds.ReadXml(f);
                return ds.Tables[0].Rows[0];
            }).ToArray();
        }

        [Fact]
        public void AltAOpensTheMailWithTheAttachmentAndSendingQueuesIt()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // Set before Alt+A so the mail is built with a PDF attachment.
                form.AttachmentType = "PDF";
                string attached = null;
                FormHarness.OnDialog<frmMail>(d =>
                {
                    // The attachment label is read before Send, while the dialog still shows it.
                    attached = d.Controls["lblAttachment"].Text;
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                Press(form, Keys.Alt | Keys.A);
                Assert.EndsWith(".pdf", attached);
                DataRow mail = Outbox().Single();
                Assert.Equal("buyer@example.com", mail["SendTo"]);
                // The Attachment column holds a file name relative to the Outbox folder.
                string file = Path.Combine(FormHarness.Store, "Outbox", Convert.ToString(mail["Attachment"]));
                Assert.Contains(FirstProduct(form), PdfText(file));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void MailFromTheReportPreviewAttachesTheRenderedReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                FormHarness.OnDialog<frmMail>(d =>
                {
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                form.tsbEmail.PerformClick();
                // No message may appear, and exactly one mail is queued with an HTML attachment.
                Assert.Empty(FormHarness.Messages);
                DataRow mail = Outbox().Single();
                Assert.Contains("<table", File.ReadAllText(Path.Combine(FormHarness.Store, "Outbox", Convert.ToString(mail["Attachment"]))));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ToScheduleReportKeepsTheParametersAndCloses()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = Create(f => f.ToScheduleReport = true);
            // "O&K" is the caption the view button takes in schedule mode; '&' marks the mnemonic.
            Assert.Equal("O&K", form.btnView.Text);
            form.btnView.PerformClick();
            // Passes whether the form disposes itself or only hides.
            Assert.True(FormHarness.PumpUntil(() => form.IsDisposed || !form.Visible));
            // The parameters stay in the form's dsParameter for the scheduler; none go to the server.
            DataTable kept = form.dsParameter.Tables[0];
            // The parameters are kept under the caption plus "Schedule", for example "Product Wise
            // SaleSchedule", including the TabIndex row.
            Assert.Contains(kept.Rows.Cast<DataRow>(), r => (string)r["ReptName"] == Caption + "Schedule" && (string)r["ParameterName"] == "TabIndex");
            // The server's store returns no rows for that name, so nothing was sent to it.
            Assert.Equal(0, new wsTrekkerWinServices.wsGeneralService().GetRptParameter(Caption + "Schedule").Tables[0].Rows.Count);
        }

        [Fact]
        public void ScheduleReportQueuesTheMailWithItsAttachmentOrTheSms()
        {
            if (!TestHost.RunsHere()) return;
            // 'E' queues an e-mail and 'S' an SMS; each gets its own form.
            foreach (char flag in new[] { 'E', 'S' })
            {
                frmReportBase form = Create(f =>
                {
                    f.ScheduleReport = true;
                    f.MailFlag = flag;
                    f.RptName = Caption;
                    f.ScheduleID = 7;
                    f.ScheduleEMailID = "boss@example.com";
                    f.ScheduleMobileNo = "9999999999";
                    f.AttachmentType = "XLS";
                    f.ScheduleStartDate = DateTime.Today;
                });
                form.btnView.PerformClick();
                // Waits up to ten seconds for the scheduled run to queue its message.
                Assert.True(FormHarness.PumpUntil(() => Outbox().Length > 0, 10000));
                DataRow mail = Outbox().Single();
                // The message's type is the MailFlag letter.
                Assert.Equal(flag.ToString(), mail["MessageType"]);
                if (flag == 'E')
                {
                    Assert.Equal("boss@example.com", mail["SendTo"]);
                    // The e-mail carries the XLS attachment, so its Attachment field is not empty.
                    Assert.NotEqual("", mail["Attachment"]);
                }
                else
                {
                    // The SMS goes to the mobile number.
                    Assert.Equal("9999999999", mail["SendTo"]);
                }
                // The scheduled run may already have closed the form.
                if (!form.IsDisposed) FormHarness.Close(form);
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void ExportAndUploadNamesFollowTheCaptionAndTheFormat()
        {
            if (!TestHost.RunsHere()) return;
            // The caption contains ':', '/' and '.', all of which the names replace.
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Stock: 2/3.1");
            try
            {
                form.fdgRpt.Focus();
                // The method is private, so it is called through reflection; it stores its result
                // in form.Path.
                typeof(frmReportBase).GetMethod("GetFileNameToExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ".csv" });
                // "Stock: 2/3.1" becomes "Stock  2 3 1", with two spaces because the ':' turns
                // into a space beside the existing one.
                Assert.Equal(General.gblstrExecutableDir + "\\BRIRONEXTemp\\Stock  2 3 1.csv", form.Path);
                string caption = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                // Each format name with the extension it must give; RTF is the one upper-case
                // extension.
                foreach (var format in new[] { Tuple.Create("XML", ".xml"), Tuple.Create("Excel", ".xls"), Tuple.Create("Excelx", ".xlsx"), Tuple.Create("RTF", ".RTF"),
                    Tuple.Create("PDF", ".pdf"), Tuple.Create("HTML", ".htm"), Tuple.Create("Text", ".csv") })
                {
                    form.GetFileNameAndPath(out string name, out string path, format.Item1);
                    Assert.Equal(caption + format.Item2, name);
                    Assert.Equal(General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + name, path);
                }
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void SetGridForExportAddsTheHeaderAndDesetGridPutsTheGridBack()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                C1FlexGrid grid = form.fdgRpt;
                // A text picture of the grid: rows joined by '|', cells by ',', hidden columns
                // marked '~', then '#' and the fixed-row count, for example
                // "Product,ID~|Tea,1~#1".
                Func<string> shown = () => string.Join("|", Enumerable.Range(0, grid.Rows.Count).Select(r =>
                    string.Join(",", Enumerable.Range(0, grid.Cols.Count).Select(c => grid.GetDataDisplay(r, c) + (grid.Cols[c].Visible ? "" : "~"))))) + "#" + grid.Rows.Fixed;
                string before = shown();
                form.SetGridForExportToExcel(grid);
                // The fixed-row count after '#' in the picture taken earlier; the new count must
                // exceed it by NoOfLineInHeader, so 1 fixed row with 3 header lines gives 4.
                Assert.Equal(form.NoOfLineInHeader, grid.Rows.Fixed - int.Parse(before.Substring(before.LastIndexOf('#') + 1)));
                // One of the added header rows must show the caption in the visible column the
                // form chose.
                Assert.Contains(Enumerable.Range(0, form.NoOfLineInHeader), r => Convert.ToString(grid[r, form.VisibleColumnIndex]).Contains(Caption));
                form.DesetGrid(grid);
                // DesetGrid must restore the text, the hidden columns and the fixed-row count
                // exactly.
                Assert.Equal(before, shown());
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion
    }
}

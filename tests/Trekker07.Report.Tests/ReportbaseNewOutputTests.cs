/*
 * Drives frmReportbaseNew through every way a viewed report can leave the form, then checks what
 * reaches disk, the outbox, the PDF printer queue or the captured message list. OpenViewed
 * prepares the grid view, while OpenAs and OpenViewedAs set scheduler fields or pick the pivot or
 * preview view; all of them empty SWILTemp and clear FormHarness.Messages, so each job is judged
 * only on its own output. Jobs are started by button clicks, context-menu items or keys sent
 * through OnKeyDown, and dialogs are answered through FormHarness.OnDialog handlers registered
 * before the job starts. Results are read back with NPOI, DataSet.ReadXml, pdftotext or pdfinfo.
 * Every test returns early when TestHost.RunsHere is false and closes the form in a finally block.
 */
using System;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1FlexGrid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Trekker07;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// frmReportbaseNew as Program opens it ("New"), with the report viewed: every way of getting it out
    /// (print, preview, export, upload, e-mail, schedule).
    /// </summary>
    public partial class ReportbaseNewOutputTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so TestHost.Prepare runs before each one.
        /// </summary>
        public ReportbaseNewOutputTests() => TestHost.Prepare();

        /// <summary>
        /// The local export folder beside the program: Written and the export checks look here, and
        /// OpenViewed and OpenAs rebuild it empty before a job runs.
        /// </summary>
        private static string Temp => Path.Combine(Application.StartupPath, "SWILTemp");
        /// <summary>
        /// The folder the upload jobs write into; OpenViewed deletes it and does not recreate it,
        /// so its absence means nothing has been uploaded.
        /// </summary>
        private static string UploadFolder => Path.Combine(Application.StartupPath, "Upload");

        /// <summary>Opens the report, views it and puts the focus on the grid, as a user does before exporting.</summary>
        private static frmReportbaseNew OpenViewed()
        {
            // Opened with the argument "New", the way Program opens this report.
            frmReportbaseNew form = FormHarness.Open<frmReportbaseNew>("New");
            form.btnView.PerformClick();
            // Viewing finishes while messages are pumped. The wait ends once the grid has at least
            // one row past its fixed rows and btnView is enabled again; a false result means it
            // timed out, and the test fails here.
            Assert.True(FormHarness.PumpUntil(() => form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed && form.btnView.Enabled));
            // The export and upload jobs run with the grid as the active control, as it is after a
            // user clicks into it.
            form.ActiveControl = form.fdgRpt;
            // Messages shown while viewing are dropped, so later assertions see only what the job
            // under test shows.
            FormHarness.Messages.Clear();
            foreach (string folder in new[] { Temp, UploadFolder })
            {
                // Removed recursively so that a file left by an earlier test cannot satisfy
                // Written's rule of exactly one file.
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(Temp);
            return form;
        }

        /// <summary>The caption of the grid's product column and the product its first data row shows.</summary>
        private static (string caption, string value) Shown(BrironexFlexGrid grid)
        {
            // The column is looked up by its key, so the check still works if the column moves.
            Column product = grid.Cols["Product"];
            // Rows.Fixed is the index of the first data row. GetDataDisplay gives the formatted
            // text the user sees, and an export is expected to carry that text rather than the raw
            // cell value.
            return (product.Caption, grid.GetDataDisplay(grid.Rows.Fixed, product.Index));
        }

        /// <summary>The only file the job wrote into SWILTemp.</summary>
        private static string Written(string extension)
        {
            // Matched by extension only, so the job is free to choose the base name.
            string[] files = Directory.GetFiles(Temp, "*" + extension);
            // On failure, the message lists every file in SWILTemp and every captured message,
            // which shows what the job wrote or said instead.
            Assert.True(files.Length == 1, string.Join(", ", Directory.GetFiles(Temp)) + " | " + string.Join(" | ", FormHarness.Messages));
            return files[0];
        }

        private static string Run(string program, string arguments)
        {
            // Standard output is redirected so the tool's text comes back as a string; redirection
            // requires UseShellExecute to be false.
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, because waiting first can hang
                // once the tool fills the output pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// -layout keeps table columns on their lines, and the trailing - sends the text to
        /// standard output, which Run returns. The quotes keep a path with spaces as one argument.
        /// </summary>
        private static string PdfText(string file) => Run("pdftotext", "-layout \"" + file + "\" -");

        private static string CellTexts(IWorkbook book)
        {
            // Only the first sheet is read; the exports checked here put the report there.
            ISheet sheet = book.GetSheetAt(0);
            // Rows run from 0 to LastRowNum inclusive, and GetRow gives null for rows never
            // written, so those are skipped. Every cell's ToString is joined with |, so a Contains
            // check can find a caption or value anywhere in the sheet.
            return string.Join("|", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null)
                .SelectMany(r => r.Cells).Select(c => c.ToString()));
        }

        /// <summary>Under Mono Process.Start(file) throws: the user sees the export error "Access denied" after the file is written.</summary>
        private static void AssertOpenedOrToldWhy()
        {
            // Holds when there are no messages at all, because Assert.All passes on an empty list;
            // any message that does appear must be the Access denied one.
            Assert.All(FormHarness.Messages, m => Assert.Contains("Access denied", m));
        }

        /// <summary>
        /// OnKeyDown is protected, so it is called by reflection. The call dispatches to the form's
        /// own override and KeyDown handlers, as if the keys had been pressed while the form had
        /// focus.
        /// </summary>
        private static void Key(Form form, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(keys) });

        /// <summary>A context-menu item of the form (they are private fields).</summary>
        private static ToolStripMenuItem MenuItem(frmReportbaseNew form, string name) =>
            (ToolStripMenuItem)typeof(frmReportbaseNew).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>The newest file the PDF printer queue wrote after <paramref name="since"/>, waited for; null if none.</summary>
        private static string Printed(DateTime since)
        {
            // The PDF printer queue writes into a PDF folder under the user's profile.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // cups-pdf rewrites the same file name for every job: keep a copy of the finished file.
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Polls for up to 90000 ms while the message loop keeps running, so the print job can
            // finish.
            bool printed = FormHarness.PumpUntil(() =>
            {
                // Only non-empty PDFs written at or after since are counted; of those, the most
                // recently written is taken.
                FileInfo newest = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc >= since && f.Length > 0)
                    .OrderBy(f => f.LastWriteTimeUtc).LastOrDefault() : null;
                // A file written within the last second may still be growing, so it is accepted
                // only after 1000 ms without a write.
                if (newest == null || DateTime.UtcNow - newest.LastWriteTimeUtc < TimeSpan.FromMilliseconds(1000)) return false;
                // The copy can fail while the queue still holds the file open; an IOException just
                // means trying again on the next poll.
                try { File.Copy(newest.FullName, copy, true); return true; }
                catch (IOException) { return false; }
            }, 90000);
            // Null after a timeout; Pages then fails on its NotNull check.
            return printed ? copy : null;
        }

        /// <summary>Uploads through the button: the file arrives under the name GetFileNameAndPath gives and no local copy stays.</summary>
        private static string Upload(frmReportbaseNew form, BrironexRibbonButton button, string extension)
        {
            button.PerformClick();
            // Builds the name the job is expected to use: the caption with each /, : and . turned
            // into a space, then the extension. For example, "Stock 1.2" with ".pdf" gives "Stock
            // 1 2.pdf".
            string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ") + extension;
            // Upload must hold exactly this one file; a missing folder counts as holding none.
            Assert.Equal(new[] { name }, Directory.Exists(UploadFolder) ? Directory.GetFiles(UploadFolder).Select(Path.GetFileName).ToArray() : new string[0]);
            // SWILTemp must be empty as well, and the only message the user sees is Uploaded.
            Assert.Empty(Directory.GetFiles(Temp));
            Assert.Equal(new[] { "Uploaded" }, FormHarness.Messages);
            // Returned as text for the text formats; the binary formats are read again from Upload
            // by their callers.
            return File.ReadAllText(Path.Combine(UploadFolder, name));
        }

        /// <summary>Pages of a PDF whose text is drawn as pictures (Mono's printing, the report stand-in's PDF).</summary>
        private static int Pages(string pdf)
        {
            Assert.NotNull(pdf);
            // pdfinfo prints one "key: value" line per field. Exactly one line must start with
            // Pages:, or Single throws.
            string line = Run("pdfinfo", "\"" + pdf + "\"").Split('\n').Single(l => l.StartsWith("Pages:"));
            // "Pages:" is six characters long, so Substring(6) leaves the padded count; for
            // example, "Pages:          3" trims to "3" and parses as 3.
            return int.Parse(line.Substring(6).Trim());
        }

        /// <summary>Opens the report as Program creates it, with the fields a scheduler sets before showing it.</summary>
        private static frmReportbaseNew OpenAs(Action<frmReportbaseNew> setUp)
        {
            // A fresh store, so outbox messages and saved parameters from earlier tests are not
            // there.
            FormHarness.NewStore();
            FormHarness.Messages.Clear();
            // Every message box is recorded into FormHarness.Messages and answered with OK, so no
            // box blocks the test.
            SystemClass.GlobalError.MessageShower = (text, caption, buttons) => { FormHarness.Messages.Add(text); return DialogResult.OK; };
            frmReportbaseNew form = (frmReportbaseNew)Program.CreateForm(new[] { "New" });
            // setUp runs between creation and Show, so the scheduler fields are set before any
            // code that runs when the form is shown.
            setUp(form);
            form.Show();
            // Gives the form 300 ms of message pumping to finish loading.
            FormHarness.Pump(300);
            // SWILTemp is rebuilt after Show, so anything written while the form loaded does not
            // count toward Written.
            if (Directory.Exists(Temp)) Directory.Delete(Temp, true);
            Directory.CreateDirectory(Temp);
            return form;
        }

        /// <summary>The queued messages (an attached .xml lies beside them).</summary>
        private static DataRow[] Outbox() =>
            Directory.GetFiles(Path.Combine(FormHarness.Store, "Outbox"), "*.xml").Select(f => { DataSet d = new DataSet(); d.ReadXml(f); return d; })
                .Where(d => d.DataSetName == "OutboxMessage").Select(d => d.Tables[0].Rows[0]).ToArray();

        /// <summary>
        /// Walks the whole control tree below parent depth-first, each control before its children;
        /// parent itself is not included.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Opens the report in the pivot ('A') or report-designer ('P') view, views it and focuses the pivot grid or the preview.</summary>
        private static frmReportbaseNew OpenViewedAs(char viewType)
        {
            // The view type is set through OpenAs, before the form is shown.
            frmReportbaseNew form = OpenAs(f => f.ViewType = viewType);
            form.btnView.PerformClick();
            // These views are judged finished when btnView is enabled again and dsReport has been
            // set, rather than by counting fdgRpt rows.
            Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && form.dsReport != null));
            // A further 300 ms lets the chosen view draw.
            FormHarness.Pump(300);
            if (viewType == 'A')
            {
                // The inner OLAP grid takes the keyboard focus, while the pivot page itself
                // becomes the form's active control.
                Pivot(form).OlapGrid.Focus();
                form.ActiveControl = Pivot(form);
            }
            else
            {
                // The report-designer view is represented by the rptControl preview.
                form.ActiveControl = Field<C1.Win.C1Preview.C1PrintPreviewControl>(form, "rptControl");
            }
            FormHarness.Messages.Clear();
            return form;
        }

        /// <summary>
        /// The pivot page is held in the form's olapRpt field.
        /// </summary>
        private static BrironexOLAPPage Pivot(frmReportbaseNew form) => Field<BrironexOLAPPage>(form, "olapRpt");

        /// <summary>
        /// GetField searches only frmReportbaseNew itself, so a private field declared on a base
        /// form cannot be found this way; that is why the ribbon lookup further down goes through
        /// frmBaseC1Form.
        /// </summary>
        private static T Field<T>(frmReportbaseNew form, string name) =>
            (T)typeof(frmReportbaseNew).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>A text the pivot grid shows in its data rows.</summary>
        private static string PivotText(BrironexOLAPPage page)
        {
            C1FlexGrid grid = page.OlapGrid;
            // Scans the data rows in order, across every column including the fixed ones, and
            // returns the first trimmed text longer than two characters, which skips blanks and
            // very short cells.
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                for (int c = 0; c < grid.Cols.Count; c++)
                    if (grid.GetDataDisplay(r, c).Trim().Length > 2) return grid.GetDataDisplay(r, c).Trim();
            // Reached only when no data cell holds such a text.
            throw new InvalidOperationException("The pivot shows nothing.");
        }

        /// <summary>
        /// Runs an export from the 'P' preview. Several of those branches call Process.Start(file) with no catch: under
        /// Mono it throws out of the click (the user sees Mono's unhandled-exception dialog) after the file is written.
        /// </summary>
        private static void FromPreview(Action click)
        {
            // Record.Exception returns whatever the click throws, or null when it throws nothing.
            Exception e = Record.Exception(click);
            // Only a Win32Exception, the kind Process.Start raises, is let through; any other
            // exception fails the test with its full text as the message.
            Assert.True(e == null || e is System.ComponentModel.Win32Exception, e?.ToString());
        }

        /// <summary>
        /// Read from dsReport rather than from a grid, since the 'P' view shows a preview; the cast
        /// requires the first row's Product to be a string.
        /// </summary>
        private static string FirstProduct(frmReportbaseNew form) => (string)form.dsReport.Tables[0].Rows[0]["Product"];

        /// <summary>
        /// Set one second back, so Printed still accepts a file whose time stamp is up to a second
        /// behind the moment the job was started.
        /// </summary>
        private static DateTime Now() => DateTime.UtcNow.AddSeconds(-1);

        [Fact]
        public void ExportToXlsWritesTheShownGrid()
        {
            // Returns at once, and so passes, when TestHost.RunsHere says this host cannot run the
            // form.
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Captured before the export, so the file is compared with what the user saw.
                var shown = Shown(form.fdgRpt);
                form.tsbExportExcel.PerformClick();
                string file = Written(".xls");
                // The name is ReportName with every dot turned into a space, plus .xls; for
                // example, "Stock 1.2" gives "Stock 1 2.xls".
                Assert.Equal(form.ReportName.Replace(".", " ") + ".xls", Path.GetFileName(file));
                string cells;
                // HSSFWorkbook parses the binary Excel format, so a file of another kind under the
                // .xls name fails here.
                using (FileStream s = File.OpenRead(file)) cells = CellTexts(new HSSFWorkbook(s));
                Assert.Contains(shown.caption, cells);
                Assert.Contains(shown.value, cells);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToXlsxWritesARealWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportExcelx.PerformClick();
                string cells;
                // XSSFWorkbook parses only an OOXML package, so the file must be a genuine .xlsx.
                using (FileStream s = File.OpenRead(Written(".xlsx"))) cells = CellTexts(new XSSFWorkbook(s));
                Assert.Contains(shown.caption, cells);
                Assert.Contains(shown.value, cells);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToTextWritesCommaSeparatedRows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportText.PerformClick();
                string[] lines = File.ReadAllLines(Written(".csv"));
                // The caption must be a whole comma-separated field of some line, not merely part
                // of one.
                Assert.Contains(lines, l => l.Split(',').Contains(shown.caption));
                // The value must share a line with at least one comma, so it sits inside a record
                // rather than on a line of its own.
                Assert.Contains(lines, l => l.Contains(shown.value) && l.Contains(","));
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToPdfWritesTheShownGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportPDF.PerformClick();
                // pdftotext extracts only real text, so the caption and value must be written as
                // text in the PDF.
                string text = PdfText(Written(".pdf"));
                Assert.Contains(shown.caption, text);
                Assert.Contains(shown.value, text);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToHtmlWritesATable()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportHTML.PerformClick();
                string html = File.ReadAllText(Written(".htm"));
                // Matched case-insensitively, so <TABLE also counts.
                Assert.Contains("<table", html, StringComparison.OrdinalIgnoreCase);
                // The value is HTML-encoded first, because characters such as & appear encoded in
                // the page.
                Assert.Contains(System.Net.WebUtility.HtmlEncode(shown.value), html);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToXmlWritesTheReportRecords()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportXML.PerformClick();
                DataSet written = new DataSet();
                written.ReadXml(Written(".xml"));
                // The records are expected in the first table of the written data set.
                DataTable table = written.Tables[0];
                // One record per data row of the grid: the total row count minus the fixed header
                // rows.
                Assert.Equal(form.fdgRpt.Rows.Count - form.fdgRpt.Rows.Fixed, table.Rows.Count);
                // Some record must hold the shown product as one whole field.
                Assert.Contains(table.Rows.Cast<DataRow>(), r => r.ItemArray.Contains(shown.value));
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportToRtfWritesARichTextTable()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                var shown = Shown(form.fdgRpt);
                form.tsbExportRTF.PerformClick();
                string rtf = File.ReadAllText(Written(".rtf"));
                // Every RTF document begins with the {\rtf header.
                Assert.StartsWith("{\\rtf", rtf);
                Assert.Contains(shown.value, rtf);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadXlsSendsTheWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Upload has already checked the name, both folders and the message; the workbook
                // is then opened again from Upload.
                Upload(form, form.rbtnUploadExcel, ".xls");
                // After Upload's checks the folder holds exactly one file, so index 0 is that
                // file.
                using (FileStream s = File.OpenRead(Directory.GetFiles(UploadFolder)[0]))
                    Assert.Contains(Shown(form.fdgRpt).value, CellTexts(new HSSFWorkbook(s)));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadXlsxSendsARealWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                Upload(form, form.rbtnUploadExcelx, ".xlsx");
                using (FileStream s = File.OpenRead(Directory.GetFiles(UploadFolder)[0]))
                    Assert.Contains(Shown(form.fdgRpt).value, CellTexts(new XSSFWorkbook(s)));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadXmlSendsTheRecords()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // The uploaded XML text must contain the shown product.
                Assert.Contains(Shown(form.fdgRpt).value, Upload(form, form.rbtnUploadXML, ".xml"));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadRtfSendsRichText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // This upload uses the upper-case .RTF extension, unlike the .rtf of the local
                // export.
                string rtf = Upload(form, form.rbtnUploadRTF, ".RTF");
                Assert.StartsWith("{\\rtf", rtf);
                Assert.Contains(Shown(form.fdgRpt).value, rtf);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadPdfSendsThePdf()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                Upload(form, form.rbtnUploadPDF, ".pdf");
                Assert.Contains(Shown(form.fdgRpt).value, PdfText(Directory.GetFiles(UploadFolder)[0]));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void UploadHtmlSendsTheTable()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // As with the export, the value is compared in its HTML-encoded form.
                Assert.Contains(System.Net.WebUtility.HtmlEncode(Shown(form.fdgRpt).value), Upload(form, form.rbtnUploadHTML, ".htm"));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void EmailQueuesTheReportWithItsAttachment()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                string attached = null;
                // Runs when frmMail opens: it records the attachment label, fills in a recipient
                // and presses Send, so the key call returns with the message queued.
                FormHarness.OnDialog<BaseForms.frmMail>(d =>
                {
                    attached = d.Controls["lblAttachment"].Text;
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                // Alt+A starts the e-mail job.
                Key(form, Keys.Alt | Keys.A);
                // The label begins with "Attachment: " followed by ReportName.
                Assert.StartsWith("Attachment: " + form.ReportName, attached);
                string outbox = Path.Combine(FormHarness.Store, "Outbox");
                // Single requires that the job queued exactly one message.
                DataRow row = Outbox().Single();
                Assert.Equal("buyer@example.com", row["SendTo"]);
                // Attachment holds a name relative to the Outbox folder, and that file must read
                // as a binary workbook holding the shown value.
                using (FileStream s = File.OpenRead(Path.Combine(outbox, (string)row["Attachment"])))
                    Assert.Contains(Shown(form.fdgRpt).value, CellTexts(new HSSFWorkbook(s)));
                // Sending must finish without any message box.
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PrintSendsTheGridToThePrinter()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Taken before the key is sent, so only files printed by this job count.
                DateTime since = Now();
                // Alt+P prints the grid.
                Key(form, Keys.Alt | Keys.P);
                // pdfinfo must report at least one page in the copy Printed kept.
                Assert.True(Pages(Printed(since)) >= 1);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewShowsTheGridInAPreviewWindow()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                string document = null;
                // The preview is closed from inside its handler once its document name is
                // recorded, so the key call returns.
                FormHarness.OnDialog<PrintPreviewDialog>(d => { document = d.Document.DocumentName; d.Close(); });
                // Alt+V opens the preview.
                Key(form, Keys.Alt | Keys.V);
                Assert.Equal(form.ReportName, document);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void EmptyReportIsRefusedAndNothingIsWritten()
        {
            if (!TestHost.RunsHere()) return;
            // OpenViewed is not used here because its wait requires data rows, and this report
            // will have none.
            frmReportbaseNew form = FormHarness.Open<frmReportbaseNew>("New");
            try
            {
                // From and to are set to the same day, one with no records, so viewing leaves the
                // grid without data rows.
                form.dtpFromDate.Value = form.dtpToDate.Value = new DateTime(2030, 1, 1);
                form.btnView.PerformClick();
                // Only btnView's return to enabled is awaited, since no rows will arrive.
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled));
                form.ActiveControl = form.fdgRpt;
                Directory.CreateDirectory(Temp);
                foreach (string f in Directory.GetFiles(Temp)) File.Delete(f);
                FormHarness.Messages.Clear();
                form.tsbExportExcel.PerformClick();
                form.tsbExportPDF.PerformClick();
                form.rbtnUploadHTML.PerformClick();
                form.tsbPrint.PerformClick();
                // One message per refused job, in click order: both exports show NoDataExp, the
                // upload shows NoDataUpld and printing shows PrintData.
                Assert.Equal(new[] { "NoDataExp", "NoDataExp", "NoDataUpld", "PrintData" }, FormHarness.Messages);
                // None of the refused jobs wrote a file.
                Assert.Empty(Directory.GetFiles(Temp));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void DotMatrixPrintSpoolsTheGridAsText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Switches printing to the dot-matrix route.
                form.IsDotMatrix = true;
                DateTime since = Now();
                form.tsbPrint.PerformClick();
                // Only the existence of a printed file is required here; its pages are not
                // counted.
                Assert.NotNull(Printed(since));
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ThermalPreviewShowsTheTextToPrint()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                form.IsThermal = true;
                string text = null;
                // The text is captured only while txtDosPreview is visible; otherwise it stays
                // null, and the Contains checks below then fail.
                FormHarness.OnDialog<BaseForms.Report>(d => { text = d.txtDosPreview.Visible ? d.txtDosPreview.Text : null; d.Close(); });
                form.tsbPreview.PerformClick();
                // The columns are cut to fit the printer's characters per line (NoOfCols).
                Assert.Contains(form.ReportName.Trim(), text);
                // Only the first seven characters are searched for; the value must be at least
                // seven characters long, or Substring throws.
                Assert.Contains(Shown(form.fdgRpt).value.Substring(0, 7), text);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void GroupedPrintAndPreviewUseTheGroupedDocument()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Groups the grid on the Product column before grouped printing is switched on.
                form.GroupData(form.fdgRpt, new[] { "Product" }, "Product", new[] { "Qty", "Amount" }, new[] { "Qty", "Amount" }, true);
                // With this flag set, both preview and print use the grouped document.
                form.IsPrintGroupWs = true;
                string title = null;
                FormHarness.OnDialog<PrintPreviewDialog>(d => { title = d.Document.DocumentName; d.Close(); });
                form.tsbPreview.PerformClick();
                // The grouped document is named Stock Ledger rather than ReportName, which tells
                // it apart from the plain grid preview.
                Assert.Equal("Stock Ledger", title);
                DateTime since = Now();
                // The same flag routes printing through the grouped document, which must yield at
                // least one page.
                form.tsbPrint.PerformClick();
                Assert.True(Pages(Printed(since)) >= 1);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PrintOptionsAreCopiedToTheReportAndSaved()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Answers the print options dialog: dot-matrix is chosen, landscape is ticked,
                // then OK is pressed.
                FormHarness.OnDialog<BaseForms.frmPrintoptions>(d =>
                {
                    ((RadioButton)d.Controls["rbDotMatrix"]).Checked = true;
                    ((CheckBox)d.Controls["chkLandscape"]).Checked = true;
                    ((Button)d.Controls["btnOK"]).PerformClick();
                });
                // Alt+O opens the print options.
                Key(form, Keys.Alt | Keys.O);
                Assert.True(form.IsDotMatrix);
                // A landscape page is reported as IsPortrait being false.
                Assert.False(form.IsPortrait);
                // The format that the next preview saves under the same key leaves the options saved.
                FormHarness.OnDialog<BaseForms.Report>(d => d.Close());
                form.cboFormat.SelectedValue = "Product Wise Sale";
                Key(form, Keys.Control | Keys.I);
                DataTable saved = new wsTrekkerWinServices.wsGeneralService().GetRptParameter(form.ReportName).Tables[0];
                // IsDotMatrix must be saved with a value that converts to true.
                Assert.Contains(saved.Rows.Cast<DataRow>(), r => (string)r["ParameterName"] == "IsDotMatrix" && Convert.ToBoolean(r["ParameterValue"]));
                // The chosen format is saved under cboFormat alongside it.
                Assert.Contains(saved.Rows.Cast<DataRow>(), r => (string)r["ParameterName"] == "cboFormat");
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PrintTemplateOpensTheEditorWithTheGridPicture()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // The OpenDialog is accepted with whatever choice it starts with.
                FormHarness.OnDialog<Trekker07.TextEditor.Dialogs.OpenDialog>(d => ((Button)d.AcceptButton).PerformClick());
                // Alt+N opens the print template editor.
                Key(form, Keys.Alt | Keys.N);
                // Single requires that exactly one editor is open.
                Form editor = Application.OpenForms.OfType<Trekker07.TextEditor.frmTextEditor>().Single();
                Control[] all = Descendants(editor).ToArray();
                Image picture = all.OfType<PictureBox>().Single().Image;
                // The editor's only picture must be the same size as a freshly made image of the
                // grid.
                Assert.Equal(form.fdgRpt.CreateImage().Size, picture.Size);
                string text = string.Join("\n", all.OfType<TextBox>().Select(t => t.Text));
                Assert.Contains("Please find the report below.", text);
                // The $Grid$ placeholder must no longer appear in any text box.
                Assert.DoesNotContain("$Grid$", text);
                // Closed here, since the finally block closes only the report form.
                editor.Close();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewInAFormatShowsTheReportRecords()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                DataTable records = null;
                // Captures the records the Report dialog's c1Report1 is bound to, then closes the
                // dialog.
                FormHarness.OnDialog<BaseForms.Report>(d => { records = (DataTable)d.c1Report1.DataSource.Recordset; d.Close(); });
                form.cboFormat.SelectedValue = "Product Wise Sale";
                Key(form, Keys.Control | Keys.I);
                // One record per dsReport row.
                Assert.Equal(form.dsReport.Tables[0].Rows.Count, records.Rows.Count);
                DateTime since = Now();
                // Prints in the chosen format, which must yield at least one page.
                form.rbtnPrintFormat.PerformClick();
                Assert.True(Pages(Printed(since)) >= 1);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PrintChartPrintsTheGraph()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                DateTime since = Now();
                // Alt+C prints the chart.
                Key(form, Keys.Alt | Keys.C);
                Assert.True(Pages(Printed(since)) >= 1);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ToScheduleReportKeepsTheParametersAndCloses()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f => f.ToScheduleReport = true);
            try
            {
                // In schedule-setup mode btnView is relabelled O&K; the & makes K its access key.
                Assert.Equal("O&K", form.btnView.Text);
                form.chkShowVirtual.Checked = true;
                // Pressing O&K keeps the parameters instead of viewing.
                form.btnView.PerformClick();
                FormHarness.Pump(200);
                // The form hides itself afterwards.
                Assert.False(form.Visible);
                // The ticked box is kept as a row of dsParameter's first table; Single requires
                // exactly one such row.
                DataRow kept = form.dsParameter.Tables[0].Select("ParameterName = 'chkShowVirtual'").Single();
                // The row is filed under ReptName RptName followed by "Schedule".
                Assert.Equal(form.RptName + "Schedule", kept["ReptName"]);
                // The value is stored as the text "True".
                Assert.Equal("True", kept["ParameterValue"]);
                // Nothing is saved through the service under the schedule name; the parameters
                // stay in dsParameter.
                Assert.Empty(new wsTrekkerWinServices.wsGeneralService().GetRptParameter(form.RptName + "Schedule").Tables[0].Rows);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ScheduleReportRunsAndQueuesTheMail()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f =>
            {
                // The fields a scheduler sets for a mailed run; MailFlag 'E' selects e-mail.
                f.ScheduleReport = true;
                f.ScheduleID = 7;
                f.ScheduleEMailID = "boss@example.com";
                f.MailFlag = 'E';
                f.PartyFlagForMail = 'C';
            });
            try
            {
                // With ScheduleReport set, the view click also queues the mail, with no dialog to
                // answer.
                form.btnView.PerformClick();
                DataRow mail = Outbox().Single();
                // All fields are compared as text: ScheduleID 7 is stored as "7", and MailFlag E
                // and PartyFlagForMail C as one-letter strings.
                Assert.Equal(new object[] { "E", "boss@example.com", "7", "C" }, new[] { mail["MessageType"], mail["SendTo"], mail["ScheduleID"], mail["PartyFlag"] });
                using (FileStream s = File.OpenRead(Path.Combine(FormHarness.Store, "Outbox", (string)mail["Attachment"])))
                    Assert.Contains(Shown(form.fdgRpt).value, CellTexts(new HSSFWorkbook(s)));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ScheduleReportQueuesTheSms()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f =>
            {
                f.ScheduleReport = true;
                f.ScheduleMobileNo = "9800000000";
                // MailFlag 'S' selects an SMS to ScheduleMobileNo carrying Message.
                f.MailFlag = 'S';
                f.Message = "Sales are in";
            });
            try
            {
                form.btnView.PerformClick();
                DataRow sms = Outbox().Single();
                // An SMS carries the message text and an empty Attachment.
                Assert.Equal(new object[] { "S", "9800000000", "Sales are in", "" }, new[] { sms["MessageType"], sms["SendTo"], sms["Message"], sms["Attachment"] });
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ContextMenuItemsStartTheSameJobsAsTheButtons()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // The context-menu item must write an .xls, just as tsbExportExcel does.
                MenuItem(form, "CTMSItemExcel").PerformClick();
                Assert.EndsWith(".xls", Written(".xls"));
                string document = null;
                FormHarness.OnDialog<PrintPreviewDialog>(d => { document = d.Document.DocumentName; d.Close(); });
                // The preview item must open the same document as Alt+V.
                MenuItem(form, "CTMSItemPreview").PerformClick();
                Assert.Equal(form.ReportName, document);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AdvancedOptionsSaveInTheChosenFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // The chosen file lies inside SWILTemp.
                string file = Path.Combine(Temp, "Chosen.xlsx");
                AnswerSave(file);
                form.tsbExportAdvanceOptions.PerformClick();
                // Written finds the chosen file as the only .xlsx in SWILTemp.
                using (FileStream s = File.OpenRead(Written(".xlsx"))) Assert.Contains(Shown(form.fdgRpt).value, CellTexts(new XSSFWorkbook(s)));
                // ExpSucc is the only message shown.
                Assert.Equal(new[] { "ExpSucc" }, FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PivotExportToXlsWritesThePivot()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('A');
            try
            {
                // Taken from the pivot grid before the export, so the file is compared with what
                // the user saw.
                string shown = PivotText(Pivot(form));
                form.tsbExportExcel.PerformClick();
                using (FileStream s = File.OpenRead(Written(".xls"))) Assert.Contains(shown, CellTexts(new HSSFWorkbook(s)));
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PivotExportToXlsxWritesARealWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('A');
            try
            {
                string shown = PivotText(Pivot(form));
                form.tsbExportExcelx.PerformClick();
                using (FileStream s = File.OpenRead(Written(".xlsx"))) Assert.Contains(shown, CellTexts(new XSSFWorkbook(s)));
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PivotExportToTextAndRtfWriteThePivotAsText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('A');
            try
            {
                string shown = PivotText(Pivot(form));
                // The text export of the pivot must contain the shown text.
                form.tsbExportText.PerformClick();
                Assert.Contains(shown, File.ReadAllText(Written(".csv")));
                // Both forms save the pivot's RTF as tab-separated text (SaveGrid TextTab) under the .rtf name.
                form.tsbExportRTF.PerformClick();
                // The shown text must be followed by a tab, which proves tab-separated output
                // rather than RTF markup.
                Assert.Contains(shown + "\t", File.ReadAllText(Written(".rtf")));
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PivotExportToXmlWritesTheRawRecords()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('A');
            try
            {
                form.tsbExportXML.PerformClick();
                DataSet written = new DataSet();
                written.ReadXml(Written(".xml"));
                // The XML holds records rather than pivot cells: its row count equals dsReport's
                // row count.
                Assert.Equal(form.dsReport.Tables[0].Rows.Count, written.Tables[0].Rows.Count);
                AssertOpenedOrToldWhy();
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PivotHasNoPdfExport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('A');
            try
            {
                form.tsbExportPDF.PerformClick();
                // The pivot view refuses a PDF with SelectGrid and writes nothing.
                Assert.Equal(new[] { "SelectGrid" }, FormHarness.Messages);
                Assert.Empty(Directory.GetFiles(Temp));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ScheduledPivotMailsThePivotWithThePartyFlagForMail()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f =>
            {
                f.ViewType = 'A';
                f.ScheduleReport = true;
                f.ScheduleEMailID = "boss@example.com";
                f.MailFlag = 'E';
                f.PartyFlagForMail = 'C';
                // PartyFlag is V while PartyFlagForMail is C, so the mail below shows which of the
                // two is used.
                f.PartyFlag = "V";
            });
            try
            {
                form.btnView.PerformClick();
                DataRow mail = Outbox().Single();
                // The mail's PartyFlag is C, taken from PartyFlagForMail rather than from
                // PartyFlag's V.
                Assert.Equal(new object[] { "E", "boss@example.com", "C" }, new[] { mail["MessageType"], mail["SendTo"], mail["PartyFlag"] });
                using (FileStream s = File.OpenRead(Path.Combine(FormHarness.Store, "Outbox", (string)mail["Attachment"])))
                    Assert.Contains(PivotText(Pivot(form)), CellTexts(new HSSFWorkbook(s)));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewExportToXlsAndXlsxWriteRealWorkbooks()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                // Method groups are passed in so FromPreview can let through a Win32Exception
                // thrown after the file is written.
                FromPreview(form.tsbExportExcel.PerformClick);
                using (FileStream s = File.OpenRead(Written(".xls"))) Assert.Contains(FirstProduct(form), CellTexts(new HSSFWorkbook(s)));
                FromPreview(form.tsbExportExcelx.PerformClick);
                using (FileStream s = File.OpenRead(Written(".xlsx"))) Assert.Contains(FirstProduct(form), CellTexts(new XSSFWorkbook(s)));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewExportToTextXmlAndRtfWriteTheRecords()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                FromPreview(form.tsbExportText.PerformClick);
                Assert.Contains(FirstProduct(form), File.ReadAllText(Written(".csv")));
                FromPreview(form.tsbExportXML.PerformClick);
                DataSet written = new DataSet();
                written.ReadXml(Written(".xml"));
                // The XML holds one record per dsReport row.
                Assert.Equal(form.dsReport.Tables[0].Rows.Count, written.Tables[0].Rows.Count);
                FromPreview(form.tsbExportRTF.PerformClick);
                string rtf = File.ReadAllText(Written(".rtf"));
                Assert.StartsWith("{\\rtf", rtf);
                Assert.Contains(FirstProduct(form), rtf);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewExportToPdfAndHtmlWriteTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                FromPreview(form.tsbExportPDF.PerformClick);
                // The report stand-in writes its pages as pictures.
                Assert.True(Pages(Written(".pdf")) >= 1);
                FromPreview(form.tsbExportHTML.PerformClick);
                // The HTML must contain the first product, encoded.
                Assert.Contains(System.Net.WebUtility.HtmlEncode(FirstProduct(form)), File.ReadAllText(Written(".htm")));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewEmailAttachesTheReportAsHtml()
        {
            if (!TestHost.RunsHere()) return;
            // The 'P' send path writes to .\SWILTemp, relative to the folder the program is started from.
            Environment.CurrentDirectory = Application.StartupPath;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                FormHarness.OnDialog<BaseForms.frmMail>(d =>
                {
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                form.tsbEmail.PerformClick();
                DataRow mail = Outbox().Single();
                // From the 'P' view the attachment is HTML.
                Assert.EndsWith(".htm", (string)mail["Attachment"]);
                Assert.Contains(System.Net.WebUtility.HtmlEncode(FirstProduct(form)), File.ReadAllText(Path.Combine(FormHarness.Store, "Outbox", (string)mail["Attachment"])));
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void ExportAndUploadShortcutsOpenTheirMenusOnTheViewTab()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Alt+T must drop down the export menu.
                Key(form, Keys.Alt | Keys.T);
                // Pumping lets the dropdown open before its state is read.
                FormHarness.Pump(200);
                Assert.True(form.tsbExport.DroppedDown);
                // Closed again before the next key is sent.
                form.tsbExport.DroppedDown = false;
                Key(form, Keys.Alt | Keys.U);
                FormHarness.Pump(200);
                Assert.True(form.rsbUpload.DroppedDown);
                // The ribbon is a non-public field of frmBaseC1Form, so it is read through that
                // type; after Alt+U the View tab must be the selected tab.
                Assert.Same(form.rtabView, ((C1.Win.C1Ribbon.C1Ribbon)typeof(BaseForms.frmBaseC1Form).GetField("rbnBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).SelectedTab);
                form.rsbUpload.DroppedDown = false;
            }
            finally { FormHarness.Close(form); }
        }

        // The rules the jobs rest on

        [Fact]
        public void UploadNamesCarryTheirFormatsExtension()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // A caption containing each of the characters the name rule replaces.
                form.Text = "Sales 1.2/3: East";
                // Each format name is paired with its extension: RTF is upper case, HTML gives
                // .htm and Text gives .csv.
                var expected = new[] { ("XML", ".xml"), ("Excel", ".xls"), ("Excelx", ".xlsx"), ("RTF", ".RTF"), ("PDF", ".pdf"), ("HTML", ".htm"), ("Text", ".csv") };
                foreach (var (format, extension) in expected)
                {
                    form.GetFileNameAndPath(out string name, out string path, format);
                    // Each of ., / and : becomes a space, so "Sales 1.2/3: East" becomes "Sales 1
                    // 2 3  East", with two spaces where ": " stood.
                    Assert.Equal("Sales 1 2 3  East" + extension, name);
                    // The path is StartupPath, then \SWILTemp\, then the name.
                    Assert.Equal(Application.StartupPath + @"\SWILTemp\" + name, path);
                }
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AnExportAfterAnUploadStaysLocal()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                form.rbtnUploadExcel.PerformClick();
                form.tsbExportExcel.PerformClick();
                // The upload leaves its one file in Upload, and the export that follows writes
                // only into SWILTemp.
                Assert.Single(Directory.GetFiles(UploadFolder));
                Assert.Single(Directory.GetFiles(Temp, "*.xls"));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void WithoutThePrintRightNothingLeavesTheReport()
        {
            if (!TestHost.RunsHere()) return;
            // Before Show, the rights row keyed by the form's Tag (read as a long) has
            // RightLockPrint set to false, so the form comes up without the print right.
            frmReportbaseNew form = OpenAs(f => SystemClass.General.gbldsRights.Tables[0].Rows.Find(Convert.ToInt64(f.Tag))["RightLockPrint"] = false);
            try
            {
                // E-mail, export and upload must all be disabled.
                Assert.False(form.tsbEmail.Enabled || form.tsbExport.Enabled || form.rsbUpload.Enabled);
                // The matching context-menu items must be disabled too.
                Assert.False(MenuItem(form, "CTMSItemEmail").Enabled || MenuItem(form, "CTMSItemExport").Enabled);
                // Alt+A must not open frmMail.
                Key(form, Keys.Alt | Keys.A);
                Assert.Empty(Application.OpenForms.OfType<BaseForms.frmMail>());
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void TheMailAttachmentFollowsTheAttachmentType()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // ScheduleReport makes SendData queue straight to the outbox without opening
                // frmMail.
                form.ScheduleReport = true;
                foreach (string type in new[] { "HTM", "PDF", "RTF", "XLS", "TXT", "XML", "" })
                {
                    form.AttachmentType = type;
                    // Each type in turn is sent from the grid, with an empty second argument.
                    form.SendData(form.fdgRpt, "");
                }
                string[] attached = Outbox().OrderBy(r => (string)r["Attachment"]).Select(r => Path.GetExtension((string)r["Attachment"])).ToArray();
                // Each type maps to its lower-case extension, and the empty type falls back to
                // .xls; both lists are sorted, so the queue order does not matter.
                Assert.Equal(new[] { ".htm", ".pdf", ".rtf", ".xls", ".txt", ".xml", ".xls" }.OrderBy(e => e), attached.OrderBy(e => e));
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AnExportKeepsEveryCaptionAndLeavesTheGridAsItWas()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                C1FlexGrid grid = form.fdgRpt;
                // A snapshot of every displayed cell, plus the fixed-row count and whether column
                // 0 is visible, so any change the export makes to the grid and does not undo shows
                // up in the comparison.
                Func<string> screen = () => string.Join("|", Enumerable.Range(0, grid.Rows.Count).SelectMany(r => Enumerable.Range(0, grid.Cols.Count).Select(c => grid.GetDataDisplay(r, c))))
                    + grid.Rows.Fixed + grid.Cols[0].Visible;
                string before = screen();
                // The captions are the row-0 texts of the visible, non-fixed columns, in column
                // order, with blanks dropped.
                string[] captions = Enumerable.Range(grid.Cols.Fixed, grid.Cols.Count - grid.Cols.Fixed).Where(c => grid.Cols[c].Visible)
                    .Select(c => grid.GetDataDisplay(0, c)).Where(t => t != "").ToArray();
                form.tsbExportExcel.PerformClick();
                // The grid must look exactly as it did before the export.
                Assert.Equal(before, screen());
                using (FileStream s = File.OpenRead(Written(".xls")))
                {
                    ISheet sheet = new HSSFWorkbook(s).GetSheetAt(0);
                    // The caption row is the first sheet row that holds the last caption as a
                    // whole cell.
                    IRow captionRow = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r != null && r.Cells.Any(c => c.ToString() == captions.Last()));
                    // Its non-blank cells must equal the captions exactly and in order, so no
                    // caption is dropped, added or moved.
                    Assert.Equal(captions, captionRow.Cells.Select(c => c.ToString()).Where(t => t != "").ToArray());
                }
            }
            finally { FormHarness.Close(form); }
        }
    }
}

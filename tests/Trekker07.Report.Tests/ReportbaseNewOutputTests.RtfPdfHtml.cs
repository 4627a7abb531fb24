/*
 * Tests the RTF, PDF and HTML exports and uploads of frmReportbaseNew by blocking the target path,
 * either with a directory of that name, which makes any write throw, or with an exclusive
 * FileStream. Uploads must fail with one message each and never report "Uploaded", while a normal
 * export must retry through the save dialog. A preview-view export must report its failure as a
 * single message. Two further checks cover the preview view: print and preview keys pressed before
 * anything is viewed open no dialog, and each upload carries its format's signature or the
 * report's content.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrironexControls;
using Trekker07;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>The RTF, PDF and HTML exports and uploads of frmReportbaseNew when the save fails or goes elsewhere.</summary>
    public partial class ReportbaseNewOutputTests
    {
        [Fact]
        public void AnUploadWhoseSaveFailsUploadsNothing()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Each entry pairs an upload button with the extension of the file it saves.
                foreach (var (button, extension) in new[] { (form.rbtnUploadRTF, ".RTF"), (form.rbtnUploadPDF, ".pdf"), (form.rbtnUploadHTML, ".htm") })
                {
                    // A folder holds the upload file's place: the save throws (UnauthorizedAccessException).
                    Directory.CreateDirectory(Path.Combine(Temp, Clean(form.Text) + extension));
                    // The folders stay in Temp after the test, but each has a different extension,
                    // so one cannot block another format's upload.
                    button.PerformClick();
                }
                // Three failed saves give exactly three messages, one per format.
                Assert.Equal(3, FormHarness.Messages.Count);
                Assert.DoesNotContain("Uploaded", FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AnExportRetriedInTheSaveDialogWritesTheChosenFile()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                foreach (var (button, extension) in new[] { (form.tsbExportRTF, ".rtf"), (form.tsbExportPDF, ".pdf"), (form.tsbExportHTML, ".htm") })
                {
                    string file = Path.Combine(Temp, "Chosen" + extension);
                    // The answer is queued before the click, for the save dialog that follows the
                    // failed first write.
                    AnswerSave(file);
                    // The export's file is open in another program: the first save throws an IOException.
                    using (new FileStream(Path.Combine(Temp, form.ReportName.Replace(".", " ") + extension), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                        button.PerformClick();
                    // FileShare.None blocks even readers until the stream is disposed; the chosen
                    // file is checked after that.
                    Assert.True(File.Exists(file), string.Join(", ", Directory.GetFiles(Temp)));
                }
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void APreviewExportToABlockedFileIsReported()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                foreach (var (button, extension) in new[] { (form.tsbExportRTF, ".rtf"), (form.tsbExportPDF, ".pdf"), (form.tsbExportHTML, ".htm") })
                {
                    // A folder holds the export file's place: the render throws (UnauthorizedAccessException).
                    Directory.CreateDirectory(Path.Combine(Temp, form.ReportName + extension));
                    // Only the messages from this render are counted.
                    FormHarness.Messages.Clear();
                    button.PerformClick();
                    Assert.Single(FormHarness.Messages);
                }
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PrintAndPreviewBeforeViewInThePViewDoNothing()
        {
            if (!TestHost.RunsHere()) return;
            // ViewType is set to 'P' but the report is never viewed, so the keys arrive before
            // anything has been rendered.
            frmReportbaseNew form = OpenAs(f => f.ViewType = 'P');
            try
            {
                Key(form, Keys.Alt | Keys.P);
                Key(form, Keys.Alt | Keys.V);
                // Neither Alt+P nor Alt+V may leave a PrintPreviewDialog among the open forms.
                Assert.Empty(Application.OpenForms.OfType<PrintPreviewDialog>());
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewUploadsCarryTheirFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                // The upload folder is emptied before each format, so Upload finds only the file
                // that format just wrote.
                if (Directory.Exists(UploadFolder)) Directory.Delete(UploadFolder, true);
                // RTF documents begin with "{\rtf" and PDF files with "%PDF", so these checks
                // confirm the format and not just that a file exists.
                Assert.StartsWith("{\\rtf", Upload(form, form.rbtnUploadRTF, ".RTF"));
                Directory.Delete(UploadFolder, true);
                FormHarness.Messages.Clear();
                Assert.StartsWith("%PDF", Upload(form, form.rbtnUploadPDF, ".pdf"));
                Directory.Delete(UploadFolder, true);
                FormHarness.Messages.Clear();
                // The product name is HTML-encoded because characters such as & or < appear
                // encoded in the HTML.
                Assert.Contains(System.Net.WebUtility.HtmlEncode(FirstProduct(form)), Upload(form, form.rbtnUploadHTML, ".htm"));
            }
            finally { FormHarness.Close(form); }
        }
    }
}

/*
 * Drives frmReportbaseNew's Excel, xlsx, CSV and XML export and upload buttons while the test
 * itself holds a file of the same name open in Temp, so the form's first write to that name cannot
 * succeed. Locked and Clean build that name and hold the file, and AnswerSave or a cancel handler
 * is queued with FormHarness before each click so the modal dialog the click raises gets answered.
 * Each test opens a viewed form and closes it in finally, even when an assertion fails. The checks
 * are whether a file exists in Temp, what FormHarness.Messages recorded, and what the XML file
 * holds once read back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Trekker07;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportbaseNew's Excel, xlsx, text and XML export and upload when the file can't be written.</summary>
    public partial class ReportbaseNewOutputTests
    {
        /// <summary>A file in SWILTemp held open for reading (others may read it, not write it) by another program, here this test.</summary>
        private static FileStream Locked(string name)
        {
            string file = Path.Combine(Temp, name);
            // The file is created only when it is missing, so FileMode.Open below always has
            // something to open, and existing content is left alone.
            if (!File.Exists(file)) File.WriteAllText(file, "stale");
            // While this stream lives, any attempt to open the file for writing fails with a
            // sharing violation; callers release it with using.
            return new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Slashes, colons and dots become spaces, so "Q1.2/3" becomes "Q1 2 3"; the lock works
        /// only if this is the exact name the export tries to write.
        /// </summary>
        private static string Clean(string name) => name.Replace("/", " ").Replace(":", " ").Replace(".", " ");

        /// <summary>Answers the next save dialog (Mono's file dialog): its editable file-name box, then its accept (Save) button.</summary>
        private static void AnswerSave(string path) => FormHarness.OnDialog<Form>(d =>
        {
            // DropDownList combos cannot take typed text, so the first other combo box is taken as
            // the name box; First throws if the dialog has none.
            Descendants(d).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            ((Button)d.AcceptButton).PerformClick();
        });

        [Fact]
        public void ExportToAnOpenFileSavesTheFileChosenInTheDialog()
        {
            // Where the host cannot run the form, the test returns early and passes without
            // checking anything.
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Each format's button click is paired with its file extension, so one loop covers
                // all four exports.
                var exports = new (Action click, string extension)[]
                {
                    (form.tsbExportExcel.PerformClick, ".xls"), (form.tsbExportExcelx.PerformClick, ".xlsx"),
                    (form.tsbExportText.PerformClick, ".csv"), (form.tsbExportXML.PerformClick, ".xml"),
                };
                foreach (var (click, extension) in exports)
                {
                    string chosen = Path.Combine(Temp, "Chosen" + extension);
                    // The lock lasts only through the click, including the dialog it raises, and
                    // is released before the file check.
                    using (Locked(Clean(form.ReportName) + extension))
                    {
                        // The answer must be queued before the click, because the click blocks
                        // until the save dialog closes.
                        AnswerSave(chosen);
                        click();
                    }
                    // If the check fails, the message lists the files in Temp to show where the
                    // export actually wrote.
                    Assert.True(File.Exists(chosen), string.Join(", ", Directory.GetFiles(Temp)));
                }
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AnUploadWhoseFileCouldNotBeSavedIsNotSent()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // Text upload has no button here, so ExportUpLoadTextData(true) is called
                // directly.
                var uploads = new (Action click, string extension)[]
                {
                    (form.rbtnUploadExcel.PerformClick, ".xls"), (form.rbtnUploadExcelx.PerformClick, ".xlsx"),
                    (form.rbtnUploadXML.PerformClick, ".xml"), (() => form.ExportUpLoadTextData(true), ".csv"),
                };
                foreach (var (click, extension) in uploads)
                {
                    // An earlier file of that name is open elsewhere; the user cancels the dialog that offers another place.
                    using (Locked(Clean(form.Text) + extension))
                    {
                        FormHarness.OnDialog<Form>(d => ((Button)d.CancelButton).PerformClick());
                        click();
                    }
                }
                // One check after all four clicks: no recorded message may be "Uploaded".
                Assert.DoesNotContain("Uploaded", FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void PreviewExportToAnOpenFileIsReported()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewedAs('P');
            try
            {
                var exports = new (Action click, string extension)[]
                {
                    (form.tsbExportExcel.PerformClick, ".xls"), (form.tsbExportExcelx.PerformClick, ".xlsx"),
                    (form.tsbExportText.PerformClick, ".csv"), (form.tsbExportXML.PerformClick, ".xml"),
                };
                foreach (var (click, extension) in exports)
                {
                    // Clearing the messages for each format means Single counts only the messages
                    // from this click.
                    FormHarness.Messages.Clear();
                    using (Locked(Clean(form.ReportName) + extension))
                        Assert.Null(Record.Exception(click));
                    Assert.Single(FormHarness.Messages);
                }
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void XmlExportWritesTheTableTheGridNowShows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenViewed();
            try
            {
                // The first export uses the full table, and then the grid is switched to a one-row
                // copy.
                form.tsbExportXML.PerformClick();
                // Clone copies only the schema, and ImportRow copies row 0, so the report needs at
                // least one row.
                DataTable first = form.dsReport.Tables[0].Clone();
                first.ImportRow(form.dsReport.Tables[0].Rows[0]);
                form.fdgRpt.DataSource = first;
                form.tsbExportXML.PerformClick();
                DataSet written = new DataSet();
                // A single row read back shows the second export followed the grid's current
                // DataSource rather than dsReport.
                written.ReadXml(Written(".xml"));
                Assert.Single(written.Tables[0].Rows);
            }
            finally { FormHarness.Close(form); }
        }
    }
}

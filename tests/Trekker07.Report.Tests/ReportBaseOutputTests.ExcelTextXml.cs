/*
 * Each test opens a viewed report through OpenViewed, which empties BRIRONEXTemp and clears
 * FormHarness.Messages. The test then spoils the target file or swaps what an export reads, and
 * presses an export or upload button. A write is made to fail either by creating a folder under
 * the exact file name or by holding the file open with FileShare.None. Both must happen after
 * OpenViewed, since its EmptyFolders call would remove them. The checks read FormHarness.Messages,
 * the grid's fixed-row count and the written files, and every form is closed in a finally block
 * even when an assertion fails.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1FlexGrid;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportBase's Excel, text and XML exports and uploads when a write fails or the grid's source changes.</summary>
    public partial class ReportBaseOutputTests
    {
        [Fact]
        public void UploadWhoseSaveFailsUploadsNothingAndPutsTheGridBack()
        {
            if (!TestHost.RunsHere()) return;
            // "Raw" is not a view the form knows: it opens the pivot ("A") and then selects the
            // pivot's raw-data tab, so the upload starts from that grid.
            foreach (string view in new[] { "R", "A", "Raw", "P" })
            {
                frmReportBase form = OpenViewed(view == "Raw" ? "A" : view);
                try
                {
                    BrironexOLAPPage olap = Field<BrironexOLAPPage>(form, "olapRpt");
                    if (view == "Raw")
                    {
                        // Tab index 2 holds RawDataGrid; the assertion below proves the pivot grid
                        // is really out of sight before the upload runs.
                        olap.TabControl.SelectedIndex = 2;
                        FormHarness.Pump(100);
                        olap.RawDataGrid.Focus();
                        Assert.False(olap.OlapGrid.Visible);
                    }
                    // The report preview ("P") has no grid, so for it the fixed-row check at the
                    // end is skipped.
                    C1FlexGridBase grid = view == "R" ? form.fdgRpt : view == "A" ? olap.OlapGrid : view == "Raw" ? (C1FlexGridBase)olap.RawDataGrid : null;
                    // Saved before the upload so the last assertion can show that the header rows
                    // added for the file are taken out again when the save fails.
                    int fixedRows = grid == null ? 0 : grid.Rows.Fixed;
                    // A folder holds the upload file's name, so writing it fails (UnauthorizedAccessException).
                    string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    Directory.CreateDirectory(Path.Combine(TempFolder, name + ".xls"));
                    Directory.CreateDirectory(Path.Combine(TempFolder, name + ".xml"));
                    form.rbtnUploadExcel.PerformClick();
                    if (view != "A") form.rbtnUploadXML.PerformClick();
                    // No "Uploaded" message, but at least one message (the error) must have been
                    // shown.
                    Assert.DoesNotContain("Uploaded", FormHarness.Messages);
                    Assert.NotEmpty(FormHarness.Messages);
                    if (grid != null) Assert.Equal(fixedRows, grid.Rows.Fixed);
                }
                finally
                {
                    FormHarness.Close(form);
                }
            }
        }

        [Fact]
        public void ExportXmlWritesTheTableTheGridShowsNow()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                // A first export is made before the source changes, so the second must follow the
                // grid's new table and not repeat what was written before.
                Run(form.tsbExportXML.PerformClick);
                // The report shows one table of its data instead of the whole DataSet.
                DataTable table = ((DataSet)form.fdgRpt.DataSource).Tables[form.fdgRpt.DataMember].Copy();
                table.TableName = "Shown";
                table.Rows.RemoveAt(0);
                form.fdgRpt.DataSource = table;
                // Focus is set again because the exports act on the report's focused control, as
                // OpenViewed leaves it.
                form.fdgRpt.Focus();
                Run(form.tsbExportXML.PerformClick);
                DataSet read = new DataSet();
                read.ReadXml(Exported(".xml"));
                Assert.Equal("Shown", read.Tables[0].TableName);
                Assert.Equal(table.Rows.Count, read.Tables[0].Rows.Count);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void RtfExportWhoseWriteFailsPutsTheGridBack()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                int fixedRows = form.fdgRpt.Rows.Fixed;
                // The RTF file takes ReportName, falling back to the caption when ReportName is
                // empty, with the same character replacements.
                string name = (form.ReportName == "" ? form.Text : form.ReportName).Replace("/", " ").Replace(":", " ").Replace(".", " ");
                Directory.CreateDirectory(Path.Combine(TempFolder, name + ".rtf"));
                form.ExportRtfData(form.fdgRpt, false);
                Assert.Single(FormHarness.Messages);
                Assert.Equal(fixedRows, form.fdgRpt.Rows.Fixed);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportToALockedFileSavesUnderTheNameChosenInTheDialog()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                foreach (var export in new[] { System.Tuple.Create(form.tsbExportExcel, ".xls"), System.Tuple.Create(form.tsbExportText, ".csv"), System.Tuple.Create(form.tsbExportXML, ".xml") })
                {
                    // A unique name under the harness store, so the file can only exist if the
                    // export used the name typed into the dialog.
                    string chosen = Path.Combine(FormHarness.Store, System.Guid.NewGuid().ToString("N") + export.Item2);
                    // The last export is still open elsewhere: the user picks another name, with its extension, in the save dialog.
                    using (new FileStream(Exported(export.Item2), FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // The answer is queued before the click because the save dialog is modal
                        // and would block the click.
                        AnswerSave(chosen);
                        Run(export.Item1.PerformClick);
                    }
                    Assert.True(File.Exists(chosen), chosen);
                    File.Delete(chosen);
                }
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportFromTheReportPreviewToATakenNameReportsTheError()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                foreach (var export in new[] { System.Tuple.Create(form.tsbExportExcel, ".xls"), System.Tuple.Create(form.tsbExportText, ".csv"), System.Tuple.Create(form.tsbExportXML, ".xml") })
                {
                    // A folder holds the export file's name, so writing it fails (UnauthorizedAccessException).
                    Directory.CreateDirectory(Exported(export.Item2));
                    // Cleared for each format, so each failing export must show exactly one
                    // message of its own.
                    FormHarness.Messages.Clear();
                    export.Item1.PerformClick();
                    Assert.Single(FormHarness.Messages);
                }
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

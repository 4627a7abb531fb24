/*
 * Adds helpers for the whole partial class: LockFiles and Unlock hold files open with
 * FileShare.None, and AnswerSave queues a reply to the next save dialog. The tests here lock the
 * exact file names an export or upload will write, press the buttons, and check either that the
 * file went to the dialog's chosen path or that messages, not uploads, resulted. Locks are taken
 * after OpenViewed, whose EmptyFolders would otherwise delete them. The finally blocks release the
 * locks before closing the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Ribbon;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>RTF, PDF, HTML and xlsx export and upload of frmReportBase when the file cannot be written first.</summary>
    public partial class ReportBaseOutputTests
    {
        /// <summary>
        /// Holds the files of those names in BRIRONEXTemp open, as a file open elsewhere is: writing them throws an
        /// IOException (a sharing violation).
        /// </summary>
        private static FileStream[] LockFiles(params string[] names) =>
            names.Select(n => new FileStream(Path.Combine(TempFolder, n), FileMode.Create, FileAccess.ReadWrite, FileShare.None)).ToArray();

        /// <summary>
        /// Accepts null because a finally block may run before LockFiles has assigned the array.
        /// </summary>
        private static void Unlock(FileStream[] files)
        {
            foreach (FileStream file in files ?? new FileStream[0]) file.Dispose();
        }

        /// <summary>Answers the next save dialog (Mono's file dialog): Save with <paramref name="path"/>, or Cancel when null.</summary>
        private static void AnswerSave(string path) => FormHarness.OnDialog<Form>(d =>
        {
            // The save dialog's file-name field is taken to be its first editable (DropDown) combo
            // box; First throws if the dialog has none.
            if (path != null) AllControls(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            // The '&' mnemonic markers are stripped before the button caption is compared with
            // "Save" or "Cancel".
            AllControls(d).OfType<Button>().First(b => b.Text.Replace("&", "") == (path != null ? "Save" : "Cancel")).PerformClick();
        });

        [Fact]
        public void ExportToALockedFileWritesWhereTheSaveDialogSays()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            FileStream[] locked = null;
            try
            {
                // These are the names Exported builds from Caption, so every export below first
                // meets a locked file.
                locked = LockFiles(Caption + ".pdf", Caption + ".htm", Caption + ".rtf", Caption + ".xlsx");
                foreach (var export in new[] { Tuple.Create(form.tsbExportPDF, ".pdf"), Tuple.Create(form.tsbExportHTML, ".htm"),
                    Tuple.Create(form.tsbExportRTF, ".rtf"), Tuple.Create(form.tsbExportExcelx, ".xlsx") })
                {
                    string chosen = Path.Combine(FormHarness.Store, Guid.NewGuid().ToString("N") + export.Item2);
                    // Each answer serves only the next dialog, so one is queued for every export.
                    AnswerSave(chosen);
                    Run(export.Item1.PerformClick);
                    Assert.True(File.Exists(chosen), chosen);
                    File.Delete(chosen);
                }
            }
            finally
            {
                Unlock(locked);
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void UploadWhoseFileCannotBeWrittenUploadsNothing()
        {
            if (!TestHost.RunsHere()) return;
            foreach (string view in new[] { "R", "A", "P" })
            {
                frmReportBase form = OpenViewed(view);
                FileStream[] locked = null;
                try
                {
                    string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    // ".RTF" is upper case as the upload names it; on a case-sensitive file system
                    // a lower-case lock would be a different file.
                    locked = LockFiles(name + ".xlsx", name + ".RTF", name + ".pdf", name + ".htm");
                    // The pivot has no HTML branch.
                    foreach (RibbonButton upload in new[] { form.rbtnUploadExcelx, form.rbtnUploadRTF, form.rbtnUploadPDF, form.rbtnUploadHTML }.Take(view == "A" ? 3 : 4))
                    {
                        // Cancels any save dialog the failed upload opens, so no other path can
                        // receive the file.
                        AnswerSave(null);
                        upload.PerformClick();
                    }
                    Assert.DoesNotContain("Uploaded", FormHarness.Messages);
                }
                finally
                {
                    Unlock(locked);
                    FormHarness.Close(form);
                }
            }
        }

        [Fact]
        public void PdfExportOfThePivotsRawDataWritesAPdf()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("A");
            try
            {
                BrironexOLAPPage page = Field<BrironexOLAPPage>(form, "olapRpt");
                // Tab 2 is the raw-data tab; focusing its grid makes it the control the PDF export
                // uses.
                page.TabControl.SelectedIndex = 2;
                page.RawDataGrid.Focus();
                Run(form.tsbExportPDF.PerformClick);
                // Only the PDF header bytes are checked, since the file is read as text.
                Assert.StartsWith("%PDF", File.ReadAllText(Exported(".pdf")));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportFromTheReportPreviewToALockedFileReportsTheError()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            FileStream[] locked = null;
            try
            {
                locked = LockFiles(Caption + ".rtf", Caption + ".xlsx", Caption + ".pdf", Caption + ".htm");
                // These are not wrapped in Run: the writes fail, so no written file is opened.
                foreach (RibbonButton export in new[] { form.tsbExportRTF, form.tsbExportExcelx, form.tsbExportPDF, form.tsbExportHTML })
                    export.PerformClick();
                // One error message for each of the four locked exports, counted from the empty
                // list OpenViewed leaves.
                Assert.Equal(4, FormHarness.Messages.Count);
            }
            finally
            {
                Unlock(locked);
                FormHarness.Close(form);
            }
        }
    }
}

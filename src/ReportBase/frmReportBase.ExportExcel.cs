/*
 * Exports the data behind the form's focused control to an Excel .xls file. It either opens the
 * file locally or, when IsFromUpload is true, uploads it through UIGeneral.UploadOnWeb and then
 * deletes it. ExportUpLoadExcelData first prepares an export name. On multi-tab forms it then
 * moves focus onto a BrironexFlexGrid inside the active tab, so that ActiveControl points at it.
 * It picks a branch by the exact runtime type of ActiveControl: a plain grid, an OLAP page (its
 * pivot grid or its raw-data grid, whichever is visible and bound), or a print preview whose
 * document is rendered instead. Grid saves sit between SetGridForExportToExcel and DesetGrid and
 * get one retry through dlgSave after an IOException; save errors are reported through
 * SystemClass.GlobalError rather than thrown.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using BaseForms;
using C1.C1Preview;
using C1.C1Report;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using BrironexControls;
using SystemClass;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        #region Export

        /// <summary>
        /// IsFromUpload chooses the target. False saves to Path and opens the file; true saves to
        /// UploadPath from GetFileNameAndPath, uploads it, then deletes it. Nothing is returned,
        /// and the outcome reaches the user only through GlobalError messages.
        /// </summary>
        public void ExportUpLoadExcelData(bool IsFromUpload)
        {
            // The filter and Extn stay set on dlgSave, so they are in place when the dialog is
            // shown again after an IOException in any branch below.
            dlgSave.Filter = "Excel Files(*.xls)|";
            string Extn;
            // Extn is reused by the ChangeExtension calls in the local export retry paths.
            Extn = ".xls";
            // Called before any control is inspected, so it runs even when the export later stops
            // with a no-data or select-grid message.
            GetFileNameToExport(Extn);

            // On forms with several tabs the focused control can be the tab container rather than
            // a grid, so the loop below looks for a grid inside it.
            if (IsMultiTabPage)
            {
                // Exact type tests: only these two classes start the search, not classes derived
                // from them.
                if (ActiveControl.GetType() == typeof(BrironexTabControl) || ActiveControl.GetType() == typeof(BrironexTabPage))
                {
                    // The foreach reads ActiveControl.Controls once at the start, so focusing a
                    // grid inside the loop does not switch the collection being walked. If several
                    // grids qualify, the last one that accepts focus ends up as ActiveControl.
                    foreach (Control con in ActiveControl.Controls)
                    {
                        if (con is BrironexFlexGrid)
                        {
                            // Giving the grid focus makes it the form's ActiveControl, which is
                            // what the type tests below read.
                            con.Focus();
                        }
                        else if(con is TabPage)
                        {
                            // Hidden pages are skipped, so a grid on a tab the user is not looking
                            // at is not picked.
                            if(con.Visible)
                            {
                                foreach(Control con1 in con.Controls)
                                {
                                    if (con1 is BrironexFlexGrid)
                                    {
                                        // Same focus step for a grid nested one level deeper,
                                        // inside a visible TabPage.
                                        con1.Focus();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            {
                // This block runs whether or not the tab search above ran. The type test is exact,
                // so a class derived from BrironexFlexGrid does not match here.
                if (ActiveControl.GetType() == typeof(BrironexFlexGrid))
                {
                    // DataSource is kept as object because three kinds of source are accepted in
                    // the test below.
                    object DS = (((BrironexFlexGrid)ActiveControl).DataSource);

                    if (DS != null)
                    {
                        // && binds tighter than ||, so there are three alternatives: a DataSet (or
                        // subclass) whose table named by the grid's DataMember has rows, a
                        // DataTable (or subclass) with rows, or an exact DataView whose underlying
                        // Table has rows. A DataTable with 0 rows fails all three and falls
                        // through to the no-data message. A DataView is judged by its whole table,
                        // so a view filtered down to zero rows over a non-empty table still
                        // passes.
                        if ((DS.GetType().IsSubclassOf(typeof(DataSet)) || DS.GetType() == typeof(DataSet)) && ((System.Data.DataSet)DS).Tables[((BrironexFlexGrid)ActiveControl).DataMember].Rows.Count > 0 ||
                            (DS.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || DS.GetType() == typeof(System.Data.DataTable)) && ((System.Data.DataTable)DS).Rows.Count > 0 ||
                            DS.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)((BrironexControls.BrironexFlexGrid)ActiveControl).DataSource).Table.Rows.Count > 0)
                        {
                            // DesetGrid is called on the same grid after both save branches, so
                            // this pair must stay together on every path that reaches a save.
                            SetGridForExportToExcel((C1FlexGrid)ActiveControl);
                            
                            
                            // Local export: the file is written to Path and then opened.
                            if (!IsFromUpload)
                            {
                                try
                                {
                                    ((BrironexFlexGrid)ActiveControl).SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    // Process.Start on a file path opens it with the program
                                    // associated with .xls. It runs only after SaveExcel returned,
                                    // because a save exception jumps past it.
                                    Process.Start(Path);
                                }
                                catch (System.IO.IOException ex)
                                {
                                    // An IOException, such as one caused by the target file still
                                    // being open in another program, leads to one retry under a
                                    // name from dlgSave. Choosing Cancel ends the export with no
                                    // message.
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {

                                            // The extension is given to the chosen Path before the
                                            // retry, e.g. Sales and Sales.xls both become Sales.xls.
                                            Path = System.IO.Path.ChangeExtension(Path, Extn);
                                            try
                                            {
                                                ((BrironexFlexGrid)ActiveControl).SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                                Process.Start(Path);
                                            }
                                            catch (Exception exp)
                                            {
                                                // A failed retry is logged with the first
                                                // IOException ex as the exception and the retry's
                                                // message as the text.
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        // Covers a failure while showing the dialog itself; the
                                        // original IOException is passed here too.
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any non-IO failure of the first save, or a failure of
                                    // Process.Start, is reported with no retry.
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                            }
                            else
                            {

                                // UploadFormat is set before GetFileNameAndPath, which receives it
                                // as the third argument and fills UploadFileName and UploadPath
                                // through out parameters.
                                UploadFormat = "Excel";
                                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                                // Saved is the only gate for the upload step, since every save
                                // error below is caught and not rethrown.
                                bool Saved = false;
                                try
                                {
                                    ((BrironexFlexGrid)ActiveControl).SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    // Reached only when SaveExcel returns without throwing.
                                    Saved = true;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {
                                            // UploadPath takes Path as it stands, without the
                                            // ChangeExtension step used by the local export retry.
                                            UploadPath = Path;
                                            try
                                            {
                                                ((BrironexFlexGrid)ActiveControl).SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                                Saved = true;
                                            }
                                            catch (Exception exp)
                                            {
                                                // As in the export branch, the first IOException is
                                                // logged with the retry's message.
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Non-IO failures of the upload save get no retry and leave
                                    // Saved false.
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }

                                // The saved file exists only to be uploaded, so it is deleted
                                // right after UploadOnWeb. The order must stay upload first, then
                                // delete. Nothing is uploaded when no save succeeded.
                                if (Saved)
                                {
                                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);

                                    System.IO.File.Delete(UploadPath);

                                    SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }
                            }

                            // Reached after either branch, whether the save succeeded, failed or
                            // was cancelled, because the save errors above are caught.
                            DesetGrid((C1FlexGrid)ActiveControl);
                            // Returning here keeps the no-data message below from appearing after
                            // a finished export.
                            return;


                        }
                    }
                    // Reached when DataSource is null or none of the row tests passed. The message
                    // key differs for upload and export. The caption is the form title cut to 30
                    // characters: a 45-character title shows its first 30, a 12-character title
                    // shows in full, and Math.Min keeps Substring from throwing on short titles.
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);


                    // Stops here, so the OLAP and preview checks below never run for a plain grid.
                    return;

                }
                {

                    // Exact type test, as for the grid. The pivot grid is tried first, then the
                    // raw-data grid, and each must be visible and have a data source.
                    if (ActiveControl.GetType() == typeof(BrironexOLAPPage))
                    {
                        // Only a null check is made here: unlike the plain grid, no row count is
                        // tested, so an empty but bound OlapGrid is still saved.
                        if (((BrironexOLAPPage)ActiveControl).OlapGrid.Visible && ((BrironexOLAPPage)ActiveControl).OlapGrid.DataSource != null)
                        {
                            // The CellRangeCollection returned here is kept and handed back to
                            // DesetGrid; this is the only branch that passes it on.
                            CellRangeCollection colCr = SetGridForExportToExcel(((BrironexOLAPPage)ActiveControl).OlapGrid);

                            if (!IsFromUpload)
                            {
                                // The flags add SaveMergedRanges and NoFreezing to the plain
                                // grid's set, so merged cells of the pivot layout are written as
                                // merged ranges and frozen panes are left out of the file.
                                try
                                {
                                    ((BrironexOLAPPage)ActiveControl).OlapGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.NoFreezing);
                                    Process.Start(Path);
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {

                                            // Same extension step as the grid branch before the
                                            // retry.
                                            Path = System.IO.Path.ChangeExtension(Path, Extn);
                                            try
                                            {
                                                ((BrironexOLAPPage)ActiveControl).OlapGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.NoFreezing);
                                                Process.Start(Path);
                                            }
                                            catch (Exception exp)
                                            {
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }

                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                            }
                            else
                            {

                                // Same upload sequence as the plain grid, using the OLAP flags.
                                UploadFormat = "Excel";
                                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                                bool Saved = false;
                                try
                                {
                                    ((BrironexOLAPPage)ActiveControl).OlapGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.NoFreezing);
                                    Saved = true;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {
                                            // Path is copied unchanged here as well, as in the
                                            // grid upload retry.
                                            UploadPath = Path;
                                            try
                                            {
                                                ((BrironexOLAPPage)ActiveControl).OlapGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.NoFreezing);
                                                Saved = true;
                                            }
                                            catch (Exception exp)
                                            {
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }

                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                                // Upload and delete happen only after a successful save, and in
                                // that order, as in the grid branch.
                                if (Saved)
                                {
                                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);

                                    System.IO.File.Delete(UploadPath);

                                    SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }
                            }

                            // colCr from SetGridForExportToExcel is passed back together with the
                            // grid.
                            DesetGrid(((BrironexOLAPPage)ActiveControl).OlapGrid, colCr);
                            return;

                        }
                        else if (((BrironexOLAPPage)ActiveControl).RawDataGrid.Visible && ((BrironexOLAPPage)ActiveControl).RawDataGrid.DataSource != null)
                        {
                            // The returned ranges are discarded here, and DesetGrid is later
                            // called with the grid alone, as for the plain grid.
                            SetGridForExportToExcel(((BrironexOLAPPage)ActiveControl).RawDataGrid);

                            // Raw data is saved with the plain grid's flags, without the
                            // merged-range and freezing options used for the pivot grid.
                            if (IsFromUpload == false)
                            {
                                try
                                {
                                    ((BrironexOLAPPage)ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Process.Start(Path);
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {
                                            // Same extension step before the retry as in the other
                                            // local exports.
                                            Path = System.IO.Path.ChangeExtension(Path, Extn);
                                            try
                                            {
                                                ((BrironexOLAPPage)ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                                Process.Start(Path);
                                            }
                                            catch (Exception exp)
                                            {
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                            }
                            else
                            {

                                UploadFormat = "Excel";
                                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                                bool Saved = false;
                                try
                                {
                                    ((BrironexOLAPPage)ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {
                                            // Path is again taken without an extension change for
                                            // the upload retry.
                                            UploadPath = Path;
                                            try
                                            {

                                                ((BrironexOLAPPage)ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                                Saved = true;
                                            }
                                            catch (Exception exp)
                                            {
                                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exp.Message, "Export");
                                            }
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                                // Same gate, then upload, delete and confirmation, in that order.
                                if (Saved)
                                {
                                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);

                                    System.IO.File.Delete(UploadPath);

                                    SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }

                            }
                            // The one-argument DesetGrid matches the discarded result of
                            // SetGridForExportToExcel above.
                            DesetGrid(((BrironexOLAPPage)ActiveControl).RawDataGrid);
                            return;

                        }
                        {
                            // Runs when neither OLAP grid is both visible and bound; it shows the
                            // same no-data message with the same 30-character caption rule.
                            SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);


                            return;
                        }
                        }
                    else
                    {
                        // A print preview is exported by rendering its document, not a grid.
                        // Nothing is opened afterwards and no row count is checked.
                        if (ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
                        {
                            // No SetGridForExportToExcel or DesetGrid pairing is needed here,
                            // because no grid is involved.
                            C1PrintPreviewControl c1pre = (C1PrintPreviewControl)ActiveControl;

                            // Any exception here, IOException included, is reported without a
                            // retry dialog, unlike in the grid branches.
                            if (!IsFromUpload)
                            {
                                try
                                {
                                    // Exact type test: a C1Report is rendered with RenderToFile in
                                    // Excel format. Any other document is cast to C1PrintDocument
                                    // and exported; if the cast fails, the exception is caught
                                    // below.
                                    if (c1pre.Document.GetType() == typeof(C1Report))
                                    {
                                        ((C1Report)(c1pre.Document)).RenderToFile(Path, C1.C1Report.FileFormatEnum.Excel);
                                    }
                                    else
                                    {
                                        ((C1PrintDocument)(c1pre.Document)).Export(Path, true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                            }
                            else
                            {
                                UploadFormat = "Excel";
                                // Same naming step as the grid uploads.
                                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                                bool Saved = false;
                                try
                                {
                                    if (c1pre.Document.GetType() == typeof(C1Report))
                                    {
                                        ((C1Report)(c1pre.Document)).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excel);
                                    }
                                    else
                                    {
                                        ((C1PrintDocument)(c1pre.Document)).Export(UploadPath, true);
                                    }
                                    // Set only when rendering or exporting returned without
                                    // throwing.
                                    Saved = true;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    try
                                    {
                                        if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                        {
                                            // The retry below has no try of its own, so a failure
                                            // in it is reported by the outer catch with the
                                            // retry's message, and Saved stays false.
                                            UploadPath = Path;

                                            if (c1pre.Document.GetType() == typeof(C1Report))
                                            {
                                                ((C1Report)(c1pre.Document)).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excel);
                                            }
                                            else
                                            {
                                                ((C1PrintDocument)(c1pre.Document)).Export(UploadPath, true);
                                            }
                                            // Set only after the retry completed without throwing.
                                            Saved = true;
                                        }
                                    }
                                    catch (Exception exdlgShow)
                                    {
                                        SystemClass.GlobalError.ErrorHandling(100, ex, true, exdlgShow.Message, "Export");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                                }
                                // As in the grid branches, the file is uploaded, then deleted,
                                // then the confirmation is shown.
                                if (Saved)
                                {
                                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);

                                    System.IO.File.Delete(UploadPath);

                                    SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }
                            }
                        }
                        else
                        {
                            // Reached when ActiveControl matches none of the exact types above.
                            // This includes a tab control whose search found no grid, and a class
                            // derived from one of those types.
                            SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                        }
                    }
                }
            }
        }
        #endregion

    }
}

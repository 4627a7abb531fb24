/*
 * Writes the form's active view to an .xlsx file with one of two renderers: C1FlexGrid.SaveExcel
 * for the flat grid and the two OLAP grids, or C1Report.RenderToFile for the report preview. Each
 * grid branch calls SetGridForExportToExcel before saving and DesetGrid once the save, its error
 * handling and any upload have run. The form fields Path, UploadPath, UploadFileName and
 * UploadFormat carry file names between GetFileNameToExport, GetFileNameAndPath, the dlgSave
 * dialog and the save calls. In every branch except the preview's open path, an IOException on the
 * first write leads to one retry at a file picked in dlgSave, and other failures go to
 * GlobalError.ErrorHandling.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BrironexControls;
using System.IO;
using System.Drawing.Printing;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;
using C1.Win.C1Preview;
using BaseForms;
using C1.C1Report;
using C1.Win.C1Report;
using System.Drawing.Imaging;
using C1.Win.C1Chart;


namespace Trekker07
{
    public partial class frmReportbaseNew:BaseForms.frmBaseC1Form
    {

        /// <summary>
        /// Exports the active grid, pivot view, raw-data grid or report preview to an .xlsx
        /// workbook. It then either opens the file locally or, when IsFromUpload is set, uploads it
        /// and deletes the local copy. Dispatch is by the exact runtime type of ActiveControl, so a
        /// subclass of BrironexFlexGrid or of the preview control falls through to the "SelectGrid"
        /// message.
        /// </summary>
        public void ExportUpLoadExcelxData()
        {
            // dlgSave is only shown on the IOException retries below, but its Filter and the
            // DefaultExtension string are shared by all branches.
            dlgSave.Filter = "Excel Files(*.xlsx)|";
            string DefaultExtension = ".xlsx";
            // GetFileNameToExport runs before the control type is checked, so it also runs when
            // the method ends at the SelectGrid or no-data messages; the open paths below write to
            // Path without setting it themselves.
            GetFileNameToExport(DefaultExtension);

            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid) )
            {
                BrironexFlexGrid tempgrid;
                tempgrid = (BrironexFlexGrid)this.ActiveControl;
                // A grid with no DataSource gets the same no-data message as an empty grid, with
                // the key chosen by IsFromUpload.
                if (tempgrid.DataSource != null)
                {
                    // Because && binds tighter than ||, this is three alternatives: a DataSet or
                    // DataSet subclass whose table named by DataMember has rows, an exact
                    // DataTable with rows, or an exact DataView whose underlying Table has rows.
                    // For a DataView the rows of its Table are counted, not the rows of the view,
                    // so a view filtered to nothing over a non-empty table still passes. A
                    // DataTable with 0 rows fails all three and leads to NoDataExp or NoDataUpld.
                    if (((tempgrid.DataSource.GetType() == typeof(System.Data.DataSet)) || (tempgrid.DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet)))) && ((DataSet)tempgrid.DataSource).Tables[tempgrid.DataMember].Rows.Count > 0 || (tempgrid.DataSource.GetType() == typeof(System.Data.DataTable)) && ((DataTable)tempgrid.DataSource).Rows.Count > 0 || (tempgrid.DataSource.GetType() == typeof(System.Data.DataView)) && ((DataView)tempgrid.DataSource).Table.Rows.Count > 0)
                    {
                        // The return value is not kept here; only the pivot branch keeps the
                        // CellRangeCollection and passes it back to DesetGrid.
                        SetGridForExportToExcel(tempgrid);

                        // The open path writes to Path and hands the file to the shell, while the
                        // upload path writes to UploadPath.
                        if (!IsFromUpload)
                        {
                            try
                            {
                                // IncludeFixedCells writes the fixed header rows and columns, and
                                // VisibleOnly leaves out hidden rows and columns.
                                tempgrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                // Process.Start on a document path opens it with the application
                                // the system associates with .xlsx; if it fails, the file is
                                // already written and the general handler below reports the error.
                                System.Diagnostics.Process.Start(Path);
                            }
                            catch (IOException excIO)
                            {
                                // An IOException, for example from a target file locked by another
                                // process, leads to one retry at a user-chosen file; cancelling
                                // the dialog ends the branch without a message.
                                try
                                {
                                    // ShowDialog(this) makes the form the owner of the modal
                                    // dialog; any result other than OK skips the retry.
                                    if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The dialog filter carries no pattern, so the extension
                                        // is set here on the file chosen in the dialog (Path), so
                                        // "Report" and "Report.xlsx" both become "Report.xlsx".
                                        Path = System.IO.Path.ChangeExtension(Path, DefaultExtension);

                                        tempgrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        System.Diagnostics.Process.Start(Path);
                                    }
                                }
                                catch (Exception Exc)
                                {
                                    // The report carries the first IOException, while the message
                                    // text comes from the retry's exception.
                                    SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                                }
                            }
                            catch (Exception Exc)
                            {
                                // Other exceptions, including those from Process.Start, are
                                // reported without a retry.
                                SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                            }
                        }
                        else
                        {
                            // The format string is stored in the form field UploadFormat and
                            // passed to GetFileNameAndPath, which fills the upload name and the
                            // local path to write through its out parameters.
                            UploadFormat = "Excelx";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);


                            // Saved is local to each branch and is set only after the write
                            // returns, so a cancelled retry dialog also leaves it false.
                            bool Saved = false;
                            try
                            {
                                // The upload write goes to UploadPath, not Path; Path is used only
                                // if the retry dialog is shown.
                                tempgrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                Saved = true;

                            }
                            catch (IOException excIO)
                            {
                                try
                                {
                                    // Unlike the open path, this retry does not apply
                                    // ChangeExtension, so the file keeps whatever extension the
                                    // user typed in the dialog.
                                    if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The retry uploads from Path, the name picked in the
                                        // dialog (its FileOk handler sets Path).
                                        UploadPath = Path;

                                        tempgrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        Saved = true;
                                    }
                                }
                                catch (Exception Exc)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                                }
                            }
                            catch (Exception Exc)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                            }

                            // Upload and delete run after the try blocks, only when the save (or
                            // its retry) wrote the file; a failed save is only reported.
                            if (Saved)
                            {
                                // UploadOnWeb gets the UploadFileName from GetFileNameAndPath even
                                // after a retry, so the upload keeps the generated name while the
                                // content comes from the dialog-chosen file.
                                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                // The delete removes whichever local file was written, including
                                // one chosen in the retry dialog. If UploadOnWeb throws, this
                                // line, the "Uploaded" message and DesetGrid below are skipped,
                                // because this block has no handler.
                                File.Delete(UploadPath);
                                SystemClass.GlobalError.Show("Uploaded", "Reports", System.Windows.Forms.MessageBoxButtons.OK);
                            }
                        }
                        // This is the counterpart to SetGridForExportToExcel and runs on both
                        // paths once the save, retry and upload steps are finished.
                        DesetGrid(tempgrid);
                    }
                    else
                    {
                        if (IsFromUpload == true)
                        {
                            // The form title is cut to at most 30 characters for the message;
                            // Math.Min keeps Substring in range, so a 12-character title passes
                            // whole and a 45-character one is cut to its first 30.
                            SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        else
                        {
                            SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                }
                else
                {
                    if (IsFromUpload == true)
                    {
                        SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
            }
            else if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // Inside an OLAP page the export follows focus: the pivot grid is checked first,
                // then the raw-data grid. If neither has focus with a non-null DataSource, the
                // no-data message is shown; unlike the flat grid, no row count is checked here.
                if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Focused && ((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
                {
                    // The collection returned here is kept so it can be handed back to DesetGrid
                    // at the end of this branch.
                    CellRangeCollection cellrangecollection = SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).OlapGrid);

                    // Pivot saves add SaveMergedRanges and LoadMergedRanges to the two flags used
                    // for the flat grid, so merged ranges in the pivot layout are included; the
                    // raw-data grid below uses only the two plain flags.
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (IOException excIO)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // This is the same extension step as the flat-grid retry, so a
                                    // name typed without an extension still ends in .xlsx.
                                    Path = System.IO.Path.ChangeExtension(Path, DefaultExtension);

                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges);
                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (Exception Exc)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                            }
                        }
                        catch (Exception Exc)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                        }
                    }
                    else
                    {
                        UploadFormat = "Excelx";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges);
                            Saved = true;

                        }
                        catch (IOException excIO)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // As in the flat-grid upload, the retry writes to the dialog's
                                    // Path as typed and uploads the file under the generated
                                    // UploadFileName.
                                    UploadPath = Path;

                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges);
                                    Saved = true;
                                }
                            }
                            catch (Exception Exc)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                            }
                        }
                        catch (Exception Exc)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                        }

                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                    // ActiveControl is read and cast again at each use in this branch, rather than
                    // held in a local as the flat-grid branch does with tempgrid.
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).OlapGrid, cellrangecollection);
                }
                else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Focused && ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
                {
                    // As with the flat grid, the return value is not kept, and DesetGrid below is
                    // called without a range collection.
                    SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (IOException excIO)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, DefaultExtension);

                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (Exception Exc)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                            }
                        }
                        catch (Exception Exc)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                        }
                    }
                    else
                    {
                        // The upload flow matches the pivot branch step for step, but SaveExcel
                        // uses only the two plain flags.
                        UploadFormat = "Excelx";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);


                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            Saved = true;

                        }
                        catch (IOException excIO)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (Exception Exc)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                            }
                        }
                        catch (Exception Exc)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                        }

                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                    // This runs for both paths after the save and any upload, as in the other grid
                    // branches.
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                }
                else
                {
                    if (IsFromUpload == true)
                    {
                        SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }

            }
            else if (this.ActiveControl.GetType() == typeof(C1PrintPreviewControl))
            {
                // The preview branch has no SetGridForExportToExcel/DesetGrid pair and no
                // row-count check.
                C1PrintPreviewControl c1prePreview;
                c1prePreview = (C1PrintPreviewControl)this.ActiveControl;

                if (!IsFromUpload)
                {
                    try
                    {
                        // The preview's Document is cast to C1Report. A preview showing any other
                        // document type throws an InvalidCastException here.
                        C1.C1Report.C1Report objReport = (C1.C1Report.C1Report)c1prePreview.Document;
                        // In the open path, the report render has no IOException retry, unlike the
                        // grid branches. Any exception is reported as in the other branches.
                        objReport.RenderToFile(Path, C1.C1Report.FileFormatEnum.Excelx);
                        System.Diagnostics.Process.Start(Path);
                    }
                    catch (Exception Exc)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                    }
                }
                else
                {
                    UploadFormat = "Excelx";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    // In the upload path the cast comes before the try, so an exception from it is
                    // not handled by the catches below.
                    C1.C1Report.C1Report objReport = (C1.C1Report.C1Report)c1prePreview.Document;
                    bool Saved = false;
                    try
                    {
                        // RenderToFile with FileFormatEnum.Excelx renders the report into an .xlsx
                        // workbook at UploadPath.
                        objReport.RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excelx);
                        Saved = true;

                    }
                    catch (IOException excIO)
                    {
                        try
                        {
                            if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                // As in the grid uploads, the dialog's Path is used as typed, with
                                // no ChangeExtension, before rendering again.
                                UploadPath = Path;
                                objReport.RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excelx);
                                Saved = true;
                            }
                        }
                        catch (Exception Exc)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, excIO, true, Exc.Message, "Export");
                        }
                    }
                    catch (Exception Exc)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, Exc, true, Exc.Message, "Export");
                    }

                    // The upload-then-delete step matches the grid branches, except that no
                    // DesetGrid call follows.
                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                // This is reached for any other active control, including a subclass of a handled
                // type. No file is written here, although GetFileNameToExport has already run.
                SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
            }

        }
    }
}

/*
 * Exports or uploads the data behind the form's active control as an .xlsx file.
 * ExportUpLoadExcelxData first tries, on multi-tab forms, to move focus onto a grid. It then
 * branches on the exact type of ActiveControl: a flex grid, an OLAP page's pivot or raw data grid,
 * or a print preview document. Grids are prepared with SetGridForExportToExcel before saving and
 * restored with DesetGrid after the save and any upload. For export the file goes to Path, and
 * grid exports are then opened; for upload it goes to a path from GetFileNameAndPath, is handed to
 * UIGeneral.UploadOnWeb and is deleted.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using BrironexControls;
using BaseForms;
using SystemClass;


using C1.Win.C1FlexGrid;
using C1.Win.Olap;
using C1.Win.C1Report;
using C1.C1Report;
using C1.C1Preview;
using C1.Win.C1Preview;

namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        public void ExportUpLoadExcelxData(bool IsFromUpload)
        {
            // In this method dlgSave is shown only in the retry paths below, after a first write
            // has failed with an IOException, so this filter applies to those retries.
            dlgSave.Filter = "Excel Files(*.xlsx)|";             // *.xlsx
            // Extn is passed to GetFileNameToExport and reused by the export retries, which force
            // it onto Path with ChangeExtension.
            string Extn = ".xlsx";
            GetFileNameToExport(Extn);


            // On multi-tab forms the focus may sit on the tab control or page rather than on a
            // grid. This block moves focus onto a grid so that the type checks below, which read
            // ActiveControl, can find it.
            if (IsMultiTabPage)
            {
                // The comparison is on the exact type, so a class derived from BrironexTabControl
                // or BrironexTabPage skips this block.
                if (ActiveControl.GetType() == typeof(BrironexTabControl) || ActiveControl.GetType() == typeof(BrironexTabPage))
                {
                    // Only direct children are searched, plus one level into visible tab pages, so
                    // a grid nested deeper is not reached. When more than one grid qualifies, each
                    // is focused in turn and the last one keeps the focus.
                    foreach (Control c in ActiveControl.Controls)
                    {
                        if (c is BrironexFlexGrid)
                        {
                            c.Focus();
                        }
                        else if (c is TabPage)
                        {
                            // Hidden pages are skipped; in a tab control that leaves the selected
                            // page, so its grid is the one focused.
                            if (c.Visible)
                            {
                                foreach (Control cc in c.Controls)
                                {
                                    if (cc is BrironexFlexGrid)
                                    {
                                        cc.Focus();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The same exact-type rule applies: a class derived from BrironexFlexGrid goes to the
            // "SelectGrid" message.
            if (ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                // DataSource may be a DataSet, DataTable or DataView. Any other non-null type,
                // such as a list, fails the row test below and gets the no-data message.
                object DataObject = ((BrironexFlexGrid)ActiveControl).DataSource;

                if (DataObject != null)
                {
                    // Because && binds tighter than ||, the test reads (DataSet and rows > 0) or
                    // (DataTable and rows > 0) or (DataView and rows > 0). For a DataSet the table
                    // is picked by the grid's DataMember. DataSet and DataTable also accept
                    // subclasses, while DataView must match exactly. For a DataView the count is
                    // taken from its underlying Table, so a view filtered down to zero rows still
                    // passes.
                    if (((DataObject.GetType().IsSubclassOf(typeof(DataSet))) ||
                        (DataObject.GetType() == typeof(DataSet))) &&
                        ((DataSet)DataObject).Tables[((BrironexFlexGrid)ActiveControl).DataMember].Rows.Count > 0 ||
                        ((DataObject.GetType().IsSubclassOf(typeof(DataTable))) ||
                        (DataObject.GetType() == typeof(DataTable))) && ((DataTable)DataObject).Rows.Count > 0 ||
                        (DataObject.GetType() == typeof(DataView) && ((DataView)((BrironexFlexGrid)ActiveControl).DataSource).Table.Rows.Count > 0))
                    {
                        // SetGridForExportToExcel is paired with the DesetGrid call further down,
                        // which runs after both the export and the upload path.
                        SetGridForExportToExcel((C1FlexGrid)ActiveControl);

                        if (!IsFromUpload)
                        {
                            // The first write keeps the fixed cells and only the visible rows and
                            // columns. Process.Start then opens the saved file with the program
                            // registered for its extension.
                            try
                            {
                                ((BrironexFlexGrid)ActiveControl).SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                System.Diagnostics.Process.Start(Path);
                            }
                            catch (System.IO.IOException EIO)
                            {
                                // An IOException, such as one raised when the target file is held
                                // by another program, gets one retry with a path chosen through
                                // dlgSave. Cancelling the dialog ends the export with no message.
                                try
                                {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The extension is given to Path before the retry, so a Path of
                                        // "C:\Temp\Pay" or "C:\Temp\Pay.xlsx" becomes "C:\Temp\Pay.xlsx".
                                        Path = System.IO.Path.ChangeExtension(Path, Extn);
                                        ((BrironexFlexGrid)ActiveControl).SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        System.Diagnostics.Process.Start(Path);
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    // A failure in the retry is reported with the first
                                    // IOException as the exception and the retry's message as the
                                    // text.
                                    GlobalError.ErrorHandling(100, EIO, true, Ex.Message, "Export");
                                }
                            }
                            catch (Exception Ex)
                            {
                                // Any other failure of the first attempt, including one from
                                // Process.Start, is reported once and not retried.
                                GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                            }
                        }
                        else
                        {
                            // Upload mode writes to a location from GetFileNameAndPath instead of
                            // Path, and passes the format name "Excelx" along.
                            UploadFormat = "Excelx";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                            // Saved stays false when the first write and any retry fail or the
                            // dialog is cancelled. This keeps the upload and delete steps from
                            // running on a file that was never written.
                            bool Saved = false;
                            try
                            {
                                ((BrironexFlexGrid)ActiveControl).SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                Saved = true;
                            }
                            catch (System.IO.IOException EIO)
                            {
                                try
                                {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The retry writes to Path as it stands, without the
                                        // ChangeExtension step used in the export retry.
                                        // UploadPath keeps that value for the upload and delete
                                        // that follow.
                                        UploadPath = Path;
                                        ((BrironexFlexGrid)ActiveControl).SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        Saved = true;
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    GlobalError.ErrorHandling(100, EIO, true, Ex.Message, "Export");
                                }
                            }
                            catch (Exception Ex)
                            {
                                GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                            }

                            // These three steps run only when a save succeeded. The local copy is
                            // deleted straight after the upload call returns.
                            if (Saved)
                            {
                                BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                System.IO.File.Delete(UploadPath);
                                GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }

                        }
                        // The grid is restored whether the write succeeded, was cancelled or
                        // failed, because every failure of the writes above is caught.
                        DesetGrid((C1FlexGrid)ActiveControl);
                    }
                    else
                    {
                        // The caption is the form's Text cut to at most 30 characters. Math.Min
                        // keeps Substring in range, so a 12-character title is used whole and a
                        // 45-character title gives its first 30.
                        GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }
                    // The method returns here in both cases, while the other branches reach the
                    // end of the method instead.
                    return;
                }
                else
                {
                    // A null DataSource gets the same message as a bound source with no rows.
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    return;
                }
            }
            else if (ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // The pivot grid is tried before the raw data grid. Only a grid that is visible
                // and has a DataSource is exported, and no row count is checked.
                if (((C1OlapPage)ActiveControl).OlapGrid.Visible == true && ((C1OlapPage)ActiveControl).OlapGrid.DataSource != null)
                {
                    // Unlike the flex grid path, this preparation returns a CellRangeCollection.
                    // It is handed back to the two-argument DesetGrid after the save.
                    CellRangeCollection c = SetGridForExportToExcel((((C1OlapPage)ActiveControl).OlapGrid));
                    if (!IsFromUpload)
                    {

                        // The pivot grid is saved with merged ranges kept and in Open XML form,
                        // flags the flex grid and raw data grid writes do not pass.
                        try
                        {
                            ((C1OlapPage)ActiveControl).OlapGrid.SaveExcel(Path,
                               FileFlags.VisibleOnly | FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.OpenXml);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (System.IO.IOException EIO)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, Extn);
                                    ((C1OlapPage)ActiveControl).OlapGrid.SaveExcel(Path,
                                       FileFlags.VisibleOnly | FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.OpenXml);

                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalError.ErrorHandling(100, EIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }
                    }
                    else
                    {
                        UploadFormat = "Excelx";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                        bool Saved = false;
                        try
                        {
                            ((C1OlapPage)ActiveControl).OlapGrid.SaveExcel(UploadPath,
                               FileFlags.VisibleOnly | FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.OpenXml);
                            Saved = true;

                        }
                        catch (System.IO.IOException EIO)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // As in the flex grid upload, the retry target is Path without
                                    // an extension change.
                                    UploadPath = Path;
                                    ((C1OlapPage)ActiveControl).OlapGrid.SaveExcel(UploadPath,
                                       FileFlags.VisibleOnly | FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.OpenXml);
                                    Saved = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalError.ErrorHandling(100, EIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }

                        if (Saved)
                        {
                            BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    DesetGrid(((C1OlapPage)ActiveControl).OlapGrid, c);
                }
                else if (((C1OlapPage)ActiveControl).RawDataGrid.Visible == true && ((C1OlapPage)ActiveControl).RawDataGrid.DataSource != null)
                {
                    // The raw data grid follows the flex grid pattern, with the same two flags and
                    // the one-argument DesetGrid.
                    SetGridForExportToExcel((((C1OlapPage)ActiveControl).RawDataGrid));
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((C1OlapPage)ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (System.IO.IOException EIO)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, Extn);
                                    ((C1OlapPage)ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalError.ErrorHandling(100, EIO, true, ex.Message, "Export");
                            }
                        }
                        catch (System.Exception Ex)
                        {
                            GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }
                    }
                    else
                    {
                        UploadFormat = "Excelx";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((C1OlapPage)ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            Saved = true;
                        }
                        catch (System.IO.IOException EIO)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((C1OlapPage)ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalError.ErrorHandling(100, EIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }

                        if (Saved)
                        {
                            BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }

                    DesetGrid(((C1OlapPage)ActiveControl).RawDataGrid);
                }
                else
                {
                    // Reached when neither grid is both visible and bound to a data source.
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    return;
                }
            }
            else if (ActiveControl.GetType() == typeof(C1PrintPreviewControl))
            {
                // A print preview has no grid, so SetGridForExportToExcel and DesetGrid are not
                // used in this branch.
                C1PrintPreviewControl cc = (C1PrintPreviewControl)ActiveControl;
                if (!IsFromUpload)
                {
                    // The comparison is on the exact type. A C1Report is rendered through
                    // RenderToFile as Open XML, and any other document is cast to C1PrintDocument.
                    // This branch writes the file but does not open it.
                    try
                    {
                        if (cc.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)cc.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.OpenXml);
                        }
                        else
                        {
                            ((C1PrintDocument)cc.Document).Export(Path, true);
                        }
                    }
                    catch (Exception Ex)
                    {
                        // In the export branch every failure, IOException included, goes straight
                        // to error handling, and only the upload branch retries.
                        GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                    }
                }
                else
                {
                    UploadFormat = "Excelx";
                    // Upload follows the same steps as the grid branches, with the document
                    // written by the same type test as in the export branch.
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        if (cc.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)cc.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.OpenXml);
                        }
                        else
                        {
                            ((C1PrintDocument)cc.Document).Export(UploadPath, true);
                        }
                        Saved = true;
                    }
                    catch (System.IO.IOException EIO)
                    {
                        try
                        {
                            if (DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                // The retry repeats the type test, so a C1Report is rendered again
                                // as Open XML and any other document is exported again to the new
                                // path.
                                UploadPath = Path;
                                if (cc.Document.GetType() == typeof(C1Report))
                                {
                                    ((C1Report)cc.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.OpenXml);
                                }
                                else
                                {
                                    ((C1PrintDocument)cc.Document).Export(UploadPath, true);
                                }
                                Saved = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalError.ErrorHandling(100, EIO, true, ex.Message, "Export");
                        }
                    }
                    catch (Exception Ex)
                    {
                        GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                    }

                    if (Saved)
                    {
                        BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        System.IO.File.Delete(UploadPath);
                        GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }




            }
            else
            {
                // This branch is also reached when ActiveControl is still a tab control or page
                // because none of its children held a grid to focus.
                GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
            }

        }
    }
}

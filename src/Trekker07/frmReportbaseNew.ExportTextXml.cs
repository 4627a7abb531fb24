/*
 * Exports the data behind the form's active control to a file, then either opens it locally or
 * uploads it and deletes the local copy. ExportUpLoadTextData writes comma-separated text and
 * ExportUpLoadXMLData writes XML. Each checks the exact runtime type of ActiveControl: a
 * BrironexFlexGrid, a BrironexOLAPPage or a C1PrintPreviewControl; any other type gets a message.
 * Text export puts a grid into export shape with SetGridForExportToExcel and restores it with
 * DesetGrid. XML export of grid data goes through the dsReportData and dtReportData fields to
 * XMLReportData, which does the writing. Local exports read the Path member after
 * GetFileNameToExport runs, and uploads get UploadFileName and UploadPath from GetFileNameAndPath
 * as out parameters.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.IO;
using BaseForms;
using GeneralClass;
using C1.Win.C1Preview;
using BrironexControls;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;
using C1.C1Report;
using C1.C1Preview;

namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {
        #region Methods

        /// <summary>
        /// Saves the active control's content as comma-separated text. With IsFromUpload false the
        /// file is written to Path and opened with the program the system associates with it. With
        /// true it is written to UploadPath, sent with UIGeneral.UploadOnWeb and then deleted. The
        /// parameter hides the form member of the same name, so here only the argument decides the
        /// mode.
        /// </summary>
        public void ExportUpLoadTextData(bool IsFromUpload)
        {
            // The filter is set before any branch, so every retry dialog in this method uses it,
            // including those in upload mode.
            dlgSave.Filter = "CSV Files(*.csv)|";
            string File_Extension = ".csv";
            // GetFileNameToExport runs in both modes and before the data check. Only the local
            // branches below read Path directly; the upload retries copy it into UploadPath.
            GetFileNameToExport(File_Extension);

            // GetType() is compared exactly, so a subclass of BrironexFlexGrid does not take this
            // branch and ends at the SelectGrid message at the bottom.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                if (((BrironexFlexGrid)this.ActiveControl).DataSource != null)
                {
                    // Data counts as present in three cases: a DataSet or subclass whose table
                    // named by DataMember has rows, a DataTable with rows, or a DataView whose
                    // underlying Table has rows. For a DataView the whole table is counted, so a
                    // view filtered down to no visible rows still passes. Zero rows or any other
                    // source type falls to the no-data message below.
                    if ((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataSet) || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(DataSet))) && ((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0 || (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataTable) && ((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0 || (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataView) && ((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0)))
                    {
                        // The grid is changed for the save here and handed back to DesetGrid
                        // further down. Both modes run through to that call before returning.
                        SetGridForExportToExcel((C1FlexGrid)this.ActiveControl);

                        if (IsFromUpload == false)
                        {
                            // IncludeFixedCells writes the fixed header rows and columns along
                            // with the data. VisibleOnly leaves hidden rows and columns out of the
                            // file.
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                // Process.Start on a file path opens it with the program
                                // associated with its extension. A failure here is caught by the
                                // general handler below, after the file has already been written.
                                Process.Start(Path);
                            }
                            catch (IOException exIO)
                            {
                                try
                                {
                                    if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                    {
                                        // After an IOException the user is asked for another file,
                                        // which is given the extension (unless it has it already)
                                        // before the save is retried. Cancelling the dialog skips
                                        // the retry and nothing is opened.
                                        Path = System.IO.Path.ChangeExtension(Path, File_Extension);
                                        ((BrironexFlexGrid)this.ActiveControl).SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                        Process.Start(Path);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // When the retry also fails, the first IOException is reported
                                    // together with the message of the second failure.
                                    SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any error other than IOException, including one raised by
                                // Process.Start, is reported with no retry dialog.
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                            }
                        }
                        else
                        {
                            // UploadFormat is set first because GetFileNameAndPath takes it as its
                            // third argument. That call returns the name used for the upload and
                            // the local path to write.
                            UploadFormat = "Text";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                            // Saved records whether a write finished. A cancelled dialog or a
                            // failed retry leaves it false, so nothing is uploaded or deleted.
                            bool Saved = false;
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                Saved = true;
                            }
                            catch (IOException exIO)
                            {
                                try
                                {
                                    if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                    {
                                        // The retry writes to the current Path value with no
                                        // ChangeExtension call, unlike the local branch.
                                        // UploadPath is overwritten so the upload and delete below
                                        // act on that same file.
                                        UploadPath = Path;
                                        ((BrironexFlexGrid)this.ActiveControl).SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                        Saved = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Saved stays false on this path, so the upload block is
                                    // skipped after the error is shown.
                                    SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                            }

                            // Upload and delete run after the try/catch when the save worked.
                            // The delete comes after the upload, so the local copy only goes once
                            // it has been sent.
                            if (Saved)
                            {
                                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                // The file written for upload is temporary and is removed here,
                                // including when the user picked it in the retry dialog.
                                File.Delete(UploadPath);
                                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }
                        }

                        // This is reached in both modes once the save attempt ends, including
                        // after a failure that the catches above have reported.
                        DesetGrid((C1FlexGrid)this.ActiveControl);
                        // Returning here keeps the no-data message below for the cases where the
                        // data check failed.
                        return;
                    }
                }

                if (IsFromUpload == false)
                {
                    // The caption is the form title cut to at most 30 characters. A 45-character
                    // title gives its first 30, a 12-character title is used whole, and Math.Min
                    // keeps Substring in range for short titles.
                    SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                else
                {
                    // Upload mode shows its own message key for the same no-data case.
                    SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                // Every BrironexFlexGrid case ends here, so the later type checks are never tried
                // for it.
                return;
            }

            // C1FlexGrid after OLAP Browse
            if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // The pivot grid is used when it is visible and bound, and only otherwise does the
                // raw-data grid get a turn. Neither branch counts rows, so a bound but empty grid
                // is still saved.
                if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Visible == true && ((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
                {
                    // For the pivot grid, SetGridForExportToExcel returns a CellRangeCollection
                    // that is kept and passed to the two-argument DesetGrid at the end.
                    CellRangeCollection cellColl = SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).OlapGrid);

                    if (IsFromUpload == false)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                            Process.Start(Path);
                        }
                        catch (IOException exIO)
                        {
                            try
                            {
                                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                {
                                    // This is the same retry as for the plain grid: the chosen
                                    // path is forced to .csv before saving again.
                                    Path = System.IO.Path.ChangeExtension(Path, File_Extension);
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                    Process.Start(Path);
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                        }
                    }
                    else
                    {
                        // The upload flow matches the plain grid's: name and path from
                        // GetFileNameAndPath, one retry on IOException, then upload and delete
                        // only when Saved is true.
                        UploadFormat = "Text";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                            Saved = true;
                        }
                        catch (IOException exIO)
                        {
                            try
                            {
                                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }

                    // The collection taken before the save is handed back here in both modes.
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).OlapGrid, cellColl);
                    return;
                }
                else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Visible == true && ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
                {
                    // The returned collection is not kept for the raw-data grid, and DesetGrid is
                    // later called without one.
                    SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);

                    if (IsFromUpload == false)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                            Process.Start(Path);
                        }
                        catch (IOException exIO)
                        {
                            try
                            {
                                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                {
                                    // As with the pivot grid, the retry path gets the .csv
                                    // extension before the second save.
                                    Path = System.IO.Path.ChangeExtension(Path, File_Extension);
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                    Process.Start(Path);
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                        }
                    }
                    else
                    {
                        // The upload steps are the same as for the pivot grid, only with
                        // RawDataGrid as the source.
                        UploadFormat = "Text";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                            Saved = true;
                        }
                        catch (IOException exIO)
                        {
                            try
                            {
                                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextComma, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }

                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    return;
                }

                // This is reached when the OLAP page has neither grid both visible and bound.
                if (IsFromUpload == false)
                {
                    SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                else
                {
                    SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                return;
            }

            else if (this.ActiveControl.GetType() == typeof(C1PrintPreviewControl))
            {
                // A preview holds a document that is either a C1Report or another kind, and the
                // code below chooses between them by exact type each time it writes.
                C1PrintPreviewControl c1PrintPreviewControl = (C1PrintPreviewControl)this.ActiveControl;

                if (IsFromUpload == false)
                {
                    // Unlike the grid branches, the local export here has no retry dialog. Any
                    // failure, an IOException included, goes to the single catch.
                    try
                    {
                        // A C1Report is rendered in its own text format. Any other document is
                        // cast to C1PrintDocument and exported, and a document of neither type
                        // throws InvalidCastException, which the catch reports.
                        if (c1PrintPreviewControl.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)c1PrintPreviewControl.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.Text);
                        }
                        else
                        {
                            ((C1.C1Preview.C1PrintDocument)c1PrintPreviewControl.Document).Export(Path, true);
                        }
                        // A failure to render or open is reported, as in the grid branches.
                        Process.Start(Path);
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }
                }
                else
                {
                    UploadFormat = "Text";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                    // Saved plays the same role as in the grid branches: only a finished render or
                    // export leads to the upload.
                    bool Saved = false;
                    try
                    {
                        if (c1PrintPreviewControl.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Text);
                        }
                        else
                        {
                            ((C1.C1Preview.C1PrintDocument)c1PrintPreviewControl.Document).Export(UploadPath, true);
                        }
                        Saved = true;
                    }
                    catch (IOException exIO)
                    {
                        try
                        {
                            // The retry repeats the same type choice and writes to the current
                            // Path value through UploadPath.
                            if (dlgSave.ShowDialog(this) == DialogResult.OK)
                            {
                                UploadPath = Path;
                                if (c1PrintPreviewControl.Document.GetType() == typeof(C1Report))
                                {
                                    ((C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Text);
                                }
                                else
                                {
                                    ((C1.C1Preview.C1PrintDocument)c1PrintPreviewControl.Document).Export(UploadPath, true);
                                }
                                Saved = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                        }
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }

                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }
                // No grid was changed for a preview, so nothing has to be restored before
                // returning.
                return;
            }

            // This is reached only when the active control is none of the three handled types.
            SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
        } // End method ExportUpLoadTextData(...)

        #region Export to Excel (via XML)

        /// <summary>
        /// Writes the active control's data as XML, either locally or for upload. Unlike the text
        /// export it takes no argument and reads the form member IsFromUpload, so that member has
        /// to be set before the call; XMLReportData reads it as well. Grid data is written straight
        /// from the bound source rather than from the grid's cells, so no SetGridForExportToExcel
        /// call is made. Preview documents are rendered in this method.
        /// </summary>
        public void ExportUpLoadXMLData()
        {
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                if (((BrironexFlexGrid)this.ActiveControl).DataSource != null)
                {
                    // This is the same data test as in the text export, so the same three source
                    // kinds with rows are accepted.
                    if ((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataSet) || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(DataSet))) && ((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0 || (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataTable) && ((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0 || (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataView) && ((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0)))
                    {
                        // These checks repeat the ones above and pick which field XMLReportData
                        // writes. XMLReportData tests dsReportData first, so a DataSet held there
                        // from an earlier export is dropped before this call sets dtReportData.
                        dsReportData = null;
                        if (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataSet) || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(DataSet)))
                        {
                            dsReportData = (DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource;
                        }
                        else if (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataTable))
                        {
                            dtReportData = (DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource;
                        }
                        else if (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(DataView))
                        {
                            // A DataView contributes its whole underlying Table, so rows hidden by
                            // the view's filter are still written to the XML.
                            dtReportData = ((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table;
                        }

                        // XMLReportData sets up its own dialog, path and mode, and receives its
                        // data only through the two fields set above.
                        XMLReportData();
                        return;
                    }
                }

                // The message key follows the IsFromUpload member rather than a parameter.
                if (IsFromUpload == false)
                {
                    SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                else
                {
                    SystemClass.GlobalError.Show("NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
                return;
            }


            // C1FlexGrid after OLAP Browse
            if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // Only the raw-data grid is exported as XML here. The pivot grid is not
                // considered, and neither visibility nor row count is checked.
                if ((((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource) != null)
                {
                    dsReportData = null;
                    if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource.GetType() == typeof(DataSet) || ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource.GetType().IsSubclassOf(typeof(DataSet)))
                    {
                        dsReportData = (DataSet)((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource;
                    }
                    else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource.GetType() == typeof(DataTable) || ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource.GetType().IsSubclassOf(typeof(DataTable)))
                    {
                        // Unlike the flex-grid branch, subclasses of DataTable are accepted here
                        // as well.
                        dtReportData = (DataTable)((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource;
                    }

                    XMLReportData();
                    return;
                }

                // This branch shows the export message in both modes.
                SystemClass.GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                return;
            }

            else if (this.ActiveControl.GetType() == typeof(C1PrintPreviewControl))
            {
                // Only the preview branch sets the XML filter and asks for a file name in this
                // method; for grids that is left to XMLReportData.
                dlgSave.Filter = "XML Files(*.xml)|";
                string File_Extension = ".xml";
                GetFileNameToExport(File_Extension);

                C1PrintPreviewControl c1PrintPreviewControl = (C1PrintPreviewControl)this.ActiveControl;

                // The document is cast to C1Report without a type check, so this branch expects a
                // report rather than a C1PrintDocument; a failed cast is reported as an error.
                if (IsFromUpload == false)
                {
                    // The local export writes the file but, unlike the other local exports, does
                    // not open it afterwards.
                    try
                    {
                        ((C1Report)c1PrintPreviewControl.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.Xml);
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }
                }
                else
                {
                    // The upload flow is as in the text export, with XML as the format given to
                    // GetFileNameAndPath.
                    UploadFormat = "XML";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        ((C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Xml);
                        Saved = true;
                    }
                    catch (IOException exIO)
                    {
                        try
                        {
                            if (dlgSave.ShowDialog(this) == DialogResult.OK)
                            {
                                // The retry writes to the current Path value without changing its
                                // extension, and the upload below then uses that file.
                                UploadPath = Path;
                                ((C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Xml);
                                Saved = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                        }
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }

                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }
                return;
            }

            // This is reached only for an active control that is none of the three handled types.
            SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
        } // End method ExportUpLoadXMLData()

        /// <summary>
        /// Writes dsReportData, or dtReportData when no DataSet is set, as XML with an inline
        /// schema. In local mode the file goes to Path and is opened; in upload mode it goes to
        /// UploadPath, is uploaded and is deleted. One of the two fields has to be set first, as
        /// ExportUpLoadXMLData does.
        /// </summary>
        private void XMLReportData()
        {
            if (IsFromUpload == false)
            {
                // The filter and extension are set only in local mode. The upload branch takes its
                // path from GetFileNameAndPath, and its retry dialog uses whatever filter was last
                // set on dlgSave.
                dlgSave.Filter = "XML Files(*.xml)|";
                string File_Extension = ".xml";
                GetFileNameToExport(File_Extension);
                try
                {
                    if (dsReportData != null)
                    {
                        // XmlWriteMode.WriteSchema writes the structure as an inline XSD schema
                        // ahead of the data, so column types can be restored when the file is read
                        // back with ReadXml.
                        dsReportData.WriteXml(Path, XmlWriteMode.WriteSchema);
                    }
                    else if (dtReportData != null)
                    {
                        dtReportData.WriteXml(Path, XmlWriteMode.WriteSchema);

                    }
                    // The written file is opened once the write returns, whichever of the two
                    // fields supplied it.
                    Process.Start(Path);
                }
                catch (IOException exIO)
                {
                    try
                    {
                        if (dlgSave.ShowDialog(this) == DialogResult.OK)
                        {
                            // The extension is given to the chosen file before the retry, the
                            // same way as in the CSV export.
                            Path = System.IO.Path.ChangeExtension(Path, File_Extension);
                            if (dsReportData != null)
                            {
                                dsReportData.WriteXml(Path, XmlWriteMode.WriteSchema);
                            }
                            else if (dtReportData != null)
                            {
                                dtReportData.WriteXml(Path, XmlWriteMode.WriteSchema);

                            }
                            Process.Start(Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first IOException is reported along with the retry's own error
                        // message.
                        SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                    }
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                }
            }
            else
            {
                // The upload file name and path come fresh from GetFileNameAndPath on each call.
                UploadFormat = "XML";
                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                bool Saved = false;
                try
                {
                    if (dsReportData != null)
                    {
                        dsReportData.WriteXml(UploadPath, XmlWriteMode.WriteSchema);
                    }
                    else if (dtReportData != null)
                    {
                        dtReportData.WriteXml(UploadPath, XmlWriteMode.WriteSchema);
                    }
                    // Saved becomes true once the write step returns without an exception.
                    Saved = true;
                }
                catch (IOException exIO)
                {
                    try
                    {
                        if (dlgSave.ShowDialog(this) == DialogResult.OK)
                        {
                            // As in the other upload retries, UploadPath takes the value of Path
                            // so the upload and delete below act on the retried file.
                            UploadPath = Path;
                            if (dsReportData != null)
                            {
                                dsReportData.WriteXml(UploadPath, XmlWriteMode.WriteSchema);
                            }
                            else if (dtReportData != null)
                            {
                                dtReportData.WriteXml(UploadPath, XmlWriteMode.WriteSchema);
                            }
                            Saved = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                    }
                }
                catch (Exception ex)
                {
                    // Non-IO errors are reported with no retry and leave Saved false, so no upload
                    // follows.
                    SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                }

                // As in the other upload paths, the upload runs after the save attempt only when
                // it worked, and the file is deleted right after.
                if (Saved)
                {
                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                    File.Delete(UploadPath);
                    SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                }
            }
        } // End method XMLReportData()

        #endregion 

        #endregion

    } // End class frmReportbaseNew
} // End Namespace Trekker07

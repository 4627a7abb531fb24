/*
 * Writes the data behind the form's active grid, OLAP page or print preview to a CSV or XML file
 * and then either opens that file or uploads it to the web. Both public methods first move focus
 * onto a grid when the form has several tabs. They then branch on the exact type of ActiveControl
 * and choose the output file through GetFileNameToExport or GetFileNameAndPath. When the first
 * write throws an IOException, they reopen dlgSave and try once more with Path. The XML grid
 * branches store their data in the dsReportData and dtReportData fields, which XMLReportData then
 * writes.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.Olap;
using BrironexControls;
namespace ReportBase
{
	/// <summary>
	/// Summary description for frmReportBase.
	/// </summary>
	public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        #region ExportUploadTextData
        /// <summary>
        /// Exports the active data as comma separated text. When IsFromUpload is false the file is
        /// written to Path and opened. When it is true the file is written to UploadPath, uploaded
        /// with UIGeneral.UploadOnWeb and then deleted. Every way out ends in a file, an error
        /// report or a message, and nothing is returned to the caller.
        /// </summary>
        public void ExportUpLoadTextData(bool IsFromUpload)
        {
            dlgSave.Filter = "CSV Files(*.csv)|";
            string FileType = ".csv";
            // The filter and FileType are set before any branch runs because every IOException
            // fallback below reopens dlgSave and gives the chosen Path the extension FileType.
            GetFileNameToExport(FileType);

            #region BrironexFlexGrid
            // On a form with several tabs, focus may still be on the tab control rather than on a
            // grid, and the type tests below work only on ActiveControl. This block moves focus
            // onto a grid before those tests run.
            if (IsMultiTabPage)
            {
                // Grids are looked for only when the focused control is itself a
                // BrironexTabControl or a BrironexTabPage. Any other control is left as it is for
                // the tests below.
                if (this.ActiveControl.GetType() == typeof(BrironexTabControl) || this.ActiveControl.GetType() == typeof(BrironexTabPage))
                {
                    foreach (Control ctrl in this.ActiveControl.Controls)
                    {
                        if (ctrl is BrironexFlexGrid) //Specify the exact grid to be exported to excel
                        {
                            // Focus makes the grid the form's ActiveControl. When several grids
                            // are found, each call replaces the one before, so the last grid that
                            // accepts focus is the one exported.
                            ctrl.Focus();
                        }
                        else if ((ctrl is TabPage) && ctrl.Visible == true)
                        {
                            // Only the controls directly on a visible tab page are searched, so
                            // grids on hidden pages or inside nested containers are not focused.
                            foreach (Control gr in ctrl.Controls)
                            {
                                if (gr is BrironexFlexGrid) //Specify the exact grid to be exported to excel
                                {
                                    gr.Focus();
                                }
                            }
                        }
                    }
                }
            }
            // The type checks here and below use GetType() ==, so a class derived from
            // BrironexFlexGrid, BrironexOLAPPage or C1PrintPreviewControl does not match and ends
            // at the SelectGrid message.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                // A null data source skips the row test and goes straight to the no-data message
                // after this block.
                object ds = ((BrironexFlexGrid)this.ActiveControl).DataSource;
                if (ds != null)
                {
                    // The grid is exported only if its source holds at least one row. A DataSet or
                    // a typed subclass is checked on the table named by DataMember, and a
                    // DataTable or subclass on its own rows. A DataView must be exactly that type
                    // and is checked on its Table's rows. For example, a DataView whose filter
                    // hides every row still passes when its table has 5 rows, but a DataTable with
                    // 0 rows fails.
                    if (((ds.GetType().IsSubclassOf(typeof(System.Data.DataSet)) || ds.GetType() == typeof(System.Data.DataSet)) && ((System.Data.DataSet)ds).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0)
                      || ((ds.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || ds.GetType() == typeof(System.Data.DataTable)) && ((System.Data.DataTable)ds).Rows.Count > 0 || ds.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0))
                    {
                        // The grid is prepared before any write, and DesetGrid below undoes this
                        // after both the export and the upload paths. The return value is not kept
                        // here, unlike in the OLAP branch.
                        SetGridForExportToExcel((C1FlexGrid)this.ActiveControl);
                        if (IsFromUpload == false)
                        {
                            #region If not being altered
                            // TextComma writes comma separated values. IncludeFixedCells adds the
                            // fixed header rows and columns, and VisibleOnly leaves out hidden
                            // rows and columns.
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                // Process.Start opens the new file with the program the shell
                                // associates with its extension.
                                System.Diagnostics.Process.Start(Path);
                            }
                            catch (System.IO.IOException ex)
                            {
                                // An IOException on the first write, such as the file being open
                                // in another program, lets the user pick another file through
                                // dlgSave. Cancelling the dialog exports nothing and reports
                                // nothing.
                                try
                                {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The extension is given to the chosen Path before the
                                        // second write, so report and report.csv become report.csv.
                                        Path = System.IO.Path.ChangeExtension(Path, FileType);
                                        ((BrironexFlexGrid)this.ActiveControl).SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        System.Diagnostics.Process.Start(Path);
                                    }
                                }
                                catch (System.Exception saveError)
                                {
                                    // The original IOException is reported, together with the
                                    // message of the error from the second attempt.
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                                }
                            }
                            catch (System.Exception error)
                            {
                                // Any other exception from the first write or from opening the
                                // file is reported, and no second attempt is made.
                                SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                            }
                            #endregion
                        }
                        else
                        {
                            #region If being Uploaded
                            // UploadFormat is a field that is set before GetFileNameAndPath so the
                            // upload name and path are built for text.
                            UploadFormat = "Text";
                            // Both out arguments are fields of the form, so the name and path stay
                            // set after this method returns.
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                            // Saved stays false unless one of the two writes finishes, so a failed
                            // write or a cancelled dialog uploads nothing.
                            bool Saved = false;
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                Saved = true;
                            }
                            catch (System.IO.IOException ex)
                            {
                                try
                                {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // In the retry, the upload file becomes Path. Unlike the
                                        // export retry, its extension is not changed.
                                        UploadPath = Path;
                                        ((BrironexFlexGrid)this.ActiveControl).SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                        Saved = true;
                                    }
                                }
                                catch (System.Exception saveError)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                                }
                            }
                            catch (System.Exception error)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                            }
                            // Only a finished write is uploaded. The local file is deleted right
                            // after the upload, so it exists only for the length of this call.
                            if (Saved)
                            {
                                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                System.IO.File.Delete(UploadPath);
                                SystemClass.GlobalError.Show("Uploaded", "Reports");
                            }
                            #endregion
                        }
                        // The grid is restored even when the write failed, because every exception
                        // above is caught inside the branches.
                        DesetGrid((C1FlexGrid)this.ActiveControl);
                        return;
                    }
                }
                // Grids without rows, including those with a null source, end here. The key
                // depends on the mode, and the title is cut to at most 30 characters with Math.Min
                // guarding shorter titles: a 45-character title sends its first 30 characters, and
                // a 12-character title is sent whole.
                SystemClass.GlobalError.Show(IsFromUpload == false ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            }
            #endregion
            #region Olap Page
            else if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                CellRangeCollection cr;
                // The pivot grid is tried first and the raw data grid second. Here a non-null
                // DataSource is enough, and rows are not counted as they are for a plain grid.
                if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Visible == true && ((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
                {
                    // The cell ranges returned by the preparation are kept so that DesetGrid can
                    // restore the pivot grid after the write.
                    cr = SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).OlapGrid);
                    if (IsFromUpload == false)
                    {
                        #region If not being altered
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (System.IO.IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, FileType);
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (System.Exception saveError)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                            }
                        }
                        catch (System.Exception error)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                        }
                        #endregion
                    }
                    else
                    {
                        #region If being Uploaded
                        UploadFormat = "Text";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            Saved = true;
                        }
                        catch (System.IO.IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (System.Exception saveError)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                            }
                        }
                        catch (System.Exception error)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports");
                        }
                        #endregion
                    }
                    // The saved ranges go back to DesetGrid together with the pivot grid. The raw
                    // grid branch below calls DesetGrid without ranges.
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).OlapGrid, cr);
                    return;
                }
                else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Visible == true && ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
                {
                    // The raw data grid is used only when the pivot grid is hidden or has no
                    // source and the raw grid is visible and bound.
                    SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    if (IsFromUpload == false)
                    {
                        #region If not being altered
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            System.Diagnostics.Process.Start(Path);
                        }
                        catch (System.IO.IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, FileType);
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    System.Diagnostics.Process.Start(Path);
                                }
                            }
                            catch (System.Exception saveError)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                            }
                        }
                        catch (System.Exception error)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                        }
                        #endregion
                    }
                    else
                    {
                        #region If being Uploaded
                        UploadFormat = "Text";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            Saved = true;
                        }
                        catch (System.IO.IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                                    Saved = true;
                                }
                            }
                            catch (System.Exception saveError)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                            }
                        }
                        catch (System.Exception error)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports");
                        }
                        #endregion
                    }
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    return;
                }
                // Neither grid of the OLAP page is both visible and bound, so nothing is written.
                SystemClass.GlobalError.Show(IsFromUpload == false ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            }
            #endregion
            #region Print Preview
            else if (this.ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
            {
                // A print preview is exported from its Document, not from a grid, and its file
                // goes to the Path chosen at the start of the method.
                C1PrintPreviewControl pp = (C1PrintPreviewControl)this.ActiveControl;
                if (IsFromUpload == false)
                {
                    #region If not being altered
                    try
                    {
                        // A C1Report is rendered as comma separated text. Any other document is
                        // cast to C1PrintDocument and exported through the Xls export provider
                        // over the whole range. A document of any other type fails the cast, and
                        // that error is reported below.
                        if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                            ((C1.C1Report.C1Report)pp.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.CommaSeparated);
                        else
                            ((C1.C1Preview.C1PrintDocument)pp.Document).Export(Path, C1.C1Preview.Export.ExportProviders.XlsExportProvider, C1.C1Preview.OutputRange.All, true);
                        // The file is opened only after the write has returned without an
                        // exception.
                        System.Diagnostics.Process.Start(Path);
                    }
                    catch (System.Exception error)
                    {
                        // This export has no retry through dlgSave. Every error, IOException
                        // included, is reported here.
                        SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                    }
                    #endregion
                }
                else
                {
                    #region Being Uploaded
                    UploadFormat = "Text";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        // For upload, the C1PrintDocument is exported with the two-argument Export
                        // overload, with no provider named. The C1Report path matches the export
                        // branch.
                        if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                            ((C1.C1Report.C1Report)pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.CommaSeparated);
                        else
                            ((C1.C1Preview.C1PrintDocument)pp.Document).Export(UploadPath, true);
                        Saved = true;
                    }
                    catch (System.IO.IOException ex)
                    {
                        try
                        {
                            if (DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                UploadPath = Path;
                                // The retry repeats the same type dispatch on the file now held in
                                // UploadPath.
                                if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                                    ((C1.C1Report.C1Report)pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.CommaSeparated);
                                else
                                    ((C1.C1Preview.C1PrintDocument)pp.Document).Export(UploadPath, true);
                                Saved = true;
                            }
                        }
                        catch (System.Exception saveError)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                        }
                    }
                    catch (System.Exception error)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                    }
                    // As in the grid branches, the local file is uploaded and deleted only after a
                    // write has finished.
                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        System.IO.File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports");
                    }
                    #endregion
                }
            }
            #endregion
            #region Unknown
            else
                SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            #endregion
        }
        #endregion
        #region ExportUploadXMLData
        /// <summary>
        /// Exports or uploads the active data as XML. Grid and OLAP data are handed to
        /// XMLReportData through the dsReportData and dtReportData fields, while a print preview is
        /// rendered here directly. No file name is chosen at this level for grids, because
        /// XMLReportData chooses it.
        /// </summary>
        public void ExportUpLoadXMLData(bool IsFromUpload)
        {
            #region BrironexFlexGrid
            // Focus is moved to a grid in the same way as in the text export, so that the type
            // tests below see a grid.
            if (IsMultiTabPage)
            {
                if (this.ActiveControl.GetType() == typeof(BrironexTabControl) || this.ActiveControl.GetType() == typeof(BrironexTabPage))
                {
                    foreach (Control ctrl in this.ActiveControl.Controls)
                    {
                        if (ctrl is BrironexFlexGrid) //Specify the exact grid to be exported to excel
                        {
                            ctrl.Focus();
                        }
                        else if ((ctrl is TabPage) && ctrl.Visible == true)
                        {
                            foreach (Control gr in ctrl.Controls)
                            {
                                if (gr is BrironexFlexGrid) //Specify the exact grid to be exported to excel
                                {
                                    gr.Focus();
                                }
                            }
                        }
                    }
                }
            }
            // The grid test and the row test below match the text export, so a grid with no rows
            // ends at the no-data message.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                object ds = ((BrironexFlexGrid)this.ActiveControl).DataSource;
                if (ds != null)
                {
                    // A DataView is accepted only as that exact type, while DataSet and DataTable
                    // subclasses are accepted as well.
                    if (((ds.GetType().IsSubclassOf(typeof(System.Data.DataSet)) || ds.GetType() == typeof(System.Data.DataSet)) && ((System.Data.DataSet)ds).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0)
                      || ((ds.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || ds.GetType() == typeof(System.Data.DataTable)) && ((System.Data.DataTable)ds).Rows.Count > 0 || ds.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0))
                    {
                        // For a DataView the whole underlying Table is kept, so rows hidden by the
                        // view's filter are written as well. The DataSet of an earlier export is
                        // dropped, or XMLReportData would write it instead of this grid's table.
                        dsReportData = null;
                        // A DataSet is stored in dsReportData. A DataTable or the table behind a
                        // DataView is stored in dtReportData, leaving dsReportData null so that
                        // XMLReportData writes the table.
                        if (ds.GetType().IsSubclassOf(typeof(System.Data.DataSet)) || ds.GetType() == typeof(System.Data.DataSet))
                            dsReportData = (System.Data.DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource;
                        else if (ds.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || ds.GetType() == typeof(System.Data.DataTable))
                            dtReportData = (System.Data.DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource;
                        else if (ds.GetType() == typeof(System.Data.DataView))
                            dtReportData = ((System.Data.DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table;

                        // XMLReportData reads only the two fields set above, so they must be
                        // assigned before this call.
                        XMLReportData(IsFromUpload);
                        return;
                    }
                }
                SystemClass.GlobalError.Show(IsFromUpload == false ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            }
            #endregion
            #region Olap Page
            else if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // On an OLAP page, the XML always comes from the raw data grid's source, whichever
                // grid is visible, and its rows are not counted.
                object ds = ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource;
                if (ds != null)
                {
                    // dsReportData is cleared before the dispatch for the same reason as in the
                    // grid branch. A source that is neither a DataSet nor a DataTable sets neither
                    // field here.
                    dsReportData = null;
                    if (ds.GetType().IsSubclassOf(typeof(System.Data.DataSet)) || ds.GetType() == typeof(System.Data.DataSet))
                        dsReportData = (System.Data.DataSet)((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource;
                    else if (ds.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || ds.GetType() == typeof(System.Data.DataTable))
                        dtReportData = (System.Data.DataTable)((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource;

                    // The data stored just above is written by XMLReportData, which also chooses
                    // the file.
                    XMLReportData(IsFromUpload);
                    return;
                }
                SystemClass.GlobalError.Show(IsFromUpload == false ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            }
            #endregion
            #region Print Preview
            else if (this.ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
            {
                // A print preview does not go through XMLReportData, so the XML filter and file
                // name are set here.
                dlgSave.Filter = "XML Files(*.xml)|";
                GetFileNameToExport(".xml");

                C1PrintPreviewControl pp = (C1PrintPreviewControl)this.ActiveControl;

                if (IsFromUpload == false)
                {
                    #region If not being altered
                    try
                    {
                        // A C1Report is rendered in its XML format. Any other document is cast to
                        // C1PrintDocument and exported with the two-argument overload, with no
                        // provider named.
                        if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                            ((C1.C1Report.C1Report)pp.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.XML);
                        else
                            ((C1.C1Preview.C1PrintDocument)pp.Document).Export(Path, true);
                    }
                    catch (System.Exception error)
                    {
                        // Unlike the grid path, this branch does not open the file and has no
                        // retry through dlgSave. Every error is reported here.
                        SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                    }
                    #endregion
                }
                else
                {
                    #region Being Uploaded
                    // The upload name and path are built for XML before the render writes to
                    // UploadPath.
                    UploadFormat = "XML";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                            ((C1.C1Report.C1Report)pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.XML);
                        else
                            ((C1.C1Preview.C1PrintDocument)pp.Document).Export(UploadPath, true);
                        Saved = true;
                    }
                    catch (System.IO.IOException ex)
                    {
                        try
                        {
                            if (DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                UploadPath = Path;
                                if (pp.Document.GetType() == typeof(C1.C1Report.C1Report))
                                    ((C1.C1Report.C1Report)pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.XML);
                                else
                                    ((C1.C1Preview.C1PrintDocument)pp.Document).Export(UploadPath, true);
                                Saved = true;
                            }
                        }
                        catch (System.Exception saveError)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                        }
                    }
                    catch (System.Exception error)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                    }
                    // The document is uploaded only after a render has finished, and the local
                    // file is removed afterwards.
                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        System.IO.File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports");
                    }
                    #endregion
                }
            }
            #endregion
            #region Unknown
            else
                SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)));
            #endregion
        }

        /// <summary>
        /// Writes whichever of dsReportData or dtReportData is set as XML, first to a file chosen
        /// for export or for upload. The callers fill those fields just before calling, and the
        /// method does not change them.
        /// </summary>
        private void XMLReportData(bool IsFromUpload)
        {
            if (IsFromUpload == false)
            {
                // The filter and FileType are set before GetFileNameToExport so that the retry
                // below can give the chosen Path the .xml extension.
                dlgSave.Filter = "XML Files(*.xml)|";
                string FileType = ".xml";
                GetFileNameToExport(FileType);
                try
                {
                    // dsReportData takes priority over dtReportData. WriteSchema puts the schema
                    // in front of the data, so reading the file back with ReadXml restores the
                    // column types as well as the values.
                    if (dsReportData != null)
                        dsReportData.WriteXml(Path, System.Data.XmlWriteMode.WriteSchema);
                    else if (dtReportData != null)
                        dtReportData.WriteXml(Path, System.Data.XmlWriteMode.WriteSchema);
                    // The file is opened with the program the shell associates with .xml once the
                    // write has returned.
                    System.Diagnostics.Process.Start(Path);
                }
                catch (System.IO.IOException ex)
                {
                    try
                    {
                        if (DialogResult.OK == dlgSave.ShowDialog(this))
                        {
                            // The retry changes the chosen Path to .xml, so a name such as data
                            // becomes data.xml before the second write.
                            Path = System.IO.Path.ChangeExtension(Path, FileType);
                            if (dsReportData != null)
                                dsReportData.WriteXml(Path, System.Data.XmlWriteMode.WriteSchema);
                            else if (dtReportData != null)
                                dtReportData.WriteXml(Path, System.Data.XmlWriteMode.WriteSchema);
                            System.Diagnostics.Process.Start(Path);
                        }
                    }
                    catch (System.Exception saveError)
                    {
                        // The first IOException is reported, carrying the message of the error
                        // from the retry.
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                    }
                }
                catch (System.Exception error)
                {
                    SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                }
            }
            else
            {
                #region If being Uploaded
                // For upload, GetFileNameAndPath builds the local name and path instead of
                // GetFileNameToExport.
                UploadFormat = "XML";
                GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                bool Saved = false;
                try
                {
                    if (dsReportData != null)
                        dsReportData.WriteXml(UploadPath, System.Data.XmlWriteMode.WriteSchema);
                    else if (dtReportData != null)
                        dtReportData.WriteXml(UploadPath, System.Data.XmlWriteMode.WriteSchema);
                    Saved = true;
                }
                catch (System.IO.IOException ex)
                {
                    try
                    {
                        if (DialogResult.OK == dlgSave.ShowDialog(this))
                        {
                            // The retry writes to Path without changing its extension, and the
                            // upload below uses that path.
                            UploadPath = Path;
                            if (dsReportData != null)
                                dsReportData.WriteXml(UploadPath, System.Data.XmlWriteMode.WriteSchema);
                            else if (dtReportData != null)
                                dtReportData.WriteXml(UploadPath, System.Data.XmlWriteMode.WriteSchema);
                            Saved = true;
                        }
                    }
                    catch (System.Exception saveError)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, saveError.Message, "Export");
                    }
                }
                catch (System.Exception error)
                {
                    SystemClass.GlobalError.ErrorHandling(100, error, true, error.Message, "Export");
                }
                // The upload runs only after one of the writes has finished. A cancelled dialog or
                // a failed write leaves Saved false and uploads nothing.
                if (Saved)
                {
                    UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                    // The local XML file is deleted right after the upload returns, so only the
                    // uploaded copy remains.
                    System.IO.File.Delete(UploadPath);
                    SystemClass.GlobalError.Show("Uploaded", "Reports");
                }
                #endregion
            }
        }
        #endregion
	}
}

/*
 * Exports whichever grid, OLAP grid or report preview has focus to an Excel file, then either
 * opens it locally or uploads it. Ribbon click handlers call the virtual Upload methods, which set
 * IsFromUpload and then call an export routine. ExportUpLoadExcelData, the routine shown here,
 * branches on the exact runtime type of ActiveControl. The local file path comes from
 * GetFileNameToExport, which writes the Path field. The upload name and path come from
 * GetFileNameAndPath instead. Grids are prepared by SetGridForExportToExcel before saving and
 * passed to DesetGrid afterwards, and an IOException on save lets the user pick another file
 * through dlgSave.
 */
using System;
using System.Data;
using System.Windows.Forms;

using BaseForms;
using BrironexControls;
using System.Diagnostics;
using System.IO;
using C1.Win.Olap;
using C1.Win.C1FlexGrid;
using C1.C1Preview;
using C1.Win.C1Preview;

using C1.C1Report;

using System.Drawing.Printing;

namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {
        /// <summary>
        /// Each ribbon button only forwards to its virtual Upload method, so a derived form that
        /// overrides that method changes what the button does without touching the handler.
        /// </summary>
        private void rbtnUploadRTF_Click(object sender, EventArgs e)
        {
            UploadRTF();
        }
        private void rbtnUploadExcel_Click(object sender, EventArgs e)
        {
            UploadExcel();
        }
        private void rbtnUploadExcelx_Click(object sender, EventArgs e)
        {
            UploadExcelx();
        }
        private void rbtnUploadPDF_Click(object sender, EventArgs e)
        {
            UploadPDF();
        }
        private void rbtnUploadHTML_Click(object sender, EventArgs e)
        {
            UploadHTML();
        }

        /// <summary>
        /// Each Upload method sets IsFromUpload before calling its export routine, because the
        /// routine reads the flag to choose between uploading and saving then opening the file
        /// locally.
        /// </summary>
        public virtual void UploadXML()
        {
            IsFromUpload = true;
            ExportUpLoadXMLData();
        }

        public virtual void UploadRTF()
        {
            IsFromUpload = true;
            ExportUpLoadRTFData();
        }

        public virtual void UploadExcel()
        {
            IsFromUpload = true;
            ExportUpLoadExcelData();
        }

        public virtual void UploadExcelx()
        {
            IsFromUpload = true;
            ExportUpLoadExcelxData();
        }

        public virtual void UploadPDF()
        {
            IsFromUpload = true;
            ExportUpLoadPDFData();
        }

        public virtual void UploadHTML()
        {
            IsFromUpload = true;
            ExportUpLoadHTMLData();
        }

        /// <summary>
        /// Builds the upload file name from the form caption, adds the tab caption or grid name,
        /// and appends an extension chosen by Format. For example, caption "Stock: A", active grid
        /// "fdgDetail" not on a tab page, and Format "Excel" give "Stock  A(fdgDetail).xls".
        /// </summary>
        public void GetFileNameAndPath(out string FileName, out string FullPath, string Format)
        {
            FileName = "";
            FullPath = "";

            // Slashes, colons and dots would act as path separators, a drive separator or extra
            // extension dots in a file name, so each becomes a space; "Stock: A.B" becomes "Stock
            // A B".
            FileName = this.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");

            // ActiveControl and its Parent must be non-null here. The type tests are exact, so a
            // subclass of TabPage or BrironexFlexGrid does not match. The tab caption takes
            // priority, and a grid named fdgRpt adds no suffix.
            if (this.ActiveControl.Parent.GetType() == typeof(TabPage) || this.ActiveControl.Parent.GetType() == typeof(BrironexTabPage))
            {
                FileName += "(" + this.ActiveControl.Parent.Text + ")";
            }
            else if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid) && this.ActiveControl.Name != "fdgRpt")
            {
                FileName += "(" + this.ActiveControl.Name + ")";
            }

            // Format is compared case-sensitively, and "Text" maps to a .csv extension rather than
            // .txt.
            if (Format == "XML")
            {
                FileName = FileName + ".xml";
            }
            else if (Format == "Excel")
            {
                FileName = FileName + ".xls";
            }
            else if (Format == "Excelx")
            {
                FileName = FileName + ".xlsx";
            }
            else if (Format == "RTF")
            {
                FileName = FileName + ".RTF";
            }
            else if (Format == "PDF")
            {
                FileName = FileName + ".pdf";
            }
            else if (Format == "HTML")
            {
                FileName = FileName + ".htm";
            }
            else if (Format == "Text")
            {
                FileName = FileName + ".csv";
            }

            // Upload files are written to the SWILTemp folder under the executable's
            // directory; an unrecognised Format leaves the name without an extension.
            FullPath = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + FileName;
        }

        /// <summary>
        /// Sets the Path field used by the local export. When ReportName is empty it first takes
        /// the form caption, and the cleaned name is stored back into ReportName so later calls
        /// reuse it. Because the field named Path hides System.IO.Path inside this class, the code
        /// below calls System.IO.Path by its full name.
        /// </summary>
        private void GetFileNameToExport(string Extension)
        {
            if (ReportName == "")
            {
                ReportName = Text;
            }

            ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");

            Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + Extension;
        }

        /// <summary>
        /// Tests the active control in order: a BrironexFlexGrid, then a BrironexOLAPPage (its OLAP
        /// grid, then its raw data grid), then a report preview. Every branch ends in an export, an
        /// upload, an error report or a message box telling the user there is nothing to export or
        /// to select a grid.
        /// </summary>
        public void ExportUpLoadExcelData()
        {
            dlgSave.Filter = "Excel Files(*.xls)|";
            // The extension is reapplied after the save dialog so a name typed without ".xls"
            // still gets it.
            string Extension = ".xls";

            GetFileNameToExport(Extension);

            // This is an exact type match; a control derived from BrironexFlexGrid falls through
            // to the "SelectGrid" message.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                // && binds tighter than ||, so the test reads as: a non-null DataSource, and
                // either a DataSet (or subclass) whose DataMember table has rows, or a DataTable
                // with rows, or a DataView whose underlying Table has rows. For a DataView the
                // underlying table's rows are counted, not the rows visible through the view. Any
                // other source type fails the test and shows the no-data message.
                if (((BrironexFlexGrid)this.ActiveControl).DataSource != null
                    && ((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataSet)
                    || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet)))
                    && ((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0
                    || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataTable)
                    && ((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0
                    || ((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataView)
                    && ((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0))
                {
                    // SetGridForExportToExcel is paired with DesetGrid below. Both the local and
                    // upload paths catch their own exceptions, so DesetGrid still runs after a
                    // failed save.
                    SetGridForExportToExcel((C1FlexGrid)this.ActiveControl);
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((BrironexFlexGrid)this.ActiveControl).SaveExcel(Path, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                            // Process.Start hands the saved file to the shell, which opens it in
                            // the application associated with .xls.
                            Process.Start(Path);
                        }
                        catch (IOException ex)
                        {
                            // If the save raises an IOException, the user is offered the save
                            // dialog for a second attempt. A failure there is reported with the
                            // original IOException and the retry's message, and cancelling the
                            // dialog simply skips the save.
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // Path holds the file chosen in the dialog; it gets the
                                    // extension unless it already has it.
                                    Path = System.IO.Path.ChangeExtension(Path, Extension);
                                    ((BrironexFlexGrid)this.ActiveControl).SaveExcel(Path, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                                    Process.Start(Path);
                                }
                            }
                            catch (Exception exx)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exx.Message, "Export");
                            }                            
                        }
                        catch (Exception ex)
                        {
                            // Exceptions other than IOException get no retry and are only reported
                            // through the shared error handler with code 100.
                            SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                        }
                    }
                    else
                    {
                        // The upload takes its name from GetFileNameAndPath, not from Path, so the
                        // uploaded name reflects the caption plus the tab or grid name rather than
                        // ReportName. On a retry, UploadFileName is kept even though UploadPath
                        // changes, so the name sent to the server stays the same.
                        UploadFormat = "Excel";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexFlexGrid)this.ActiveControl).SaveExcel(UploadPath, 
                                FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                            Saved = true;
                        }
                        catch (IOException IoEx)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // On retry the upload uses Path, the file chosen in the
                                    // dialog (its FileOk handler sets Path).
                                    UploadPath = Path;
                                    ((BrironexFlexGrid)this.ActiveControl).SaveExcel(UploadPath, 
                                        FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                                    Saved = true;
                                }
                            }
                            catch (Exception Ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, IoEx, true, Ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }
                        // Upload, delete and the "Uploaded" message run only when the file was
                        // saved; a failed save or a cancelled retry dialog uploads nothing.
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            // The temporary file is removed once UploadOnWeb returns; it lives only in
                            // the SWILTemp folder.
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    DesetGrid((C1FlexGrid)this.ActiveControl);
                    return;
                }
                else
                {
                    // The message key depends on whether an upload or a local export was asked
                    // for. The caption is cut to at most 30 characters, so a 45-character form
                    // title shows only its first 30, and a shorter title shows whole.
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp",
                        Text.Substring(0, Math.Min(Text.Length, 30)),
                        MessageBoxButtons.OK);
                }
            }
            else if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // The OLAP grid is checked first, and only when it has focus. If it has focus but
                // no DataSource, control falls to the raw data grid test, which also fails unless
                // that grid has focus.
                if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Focused
                    && ((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
                {
                    // The collection returned here must be handed back to DesetGrid at the end of
                    // this branch. This is the only branch that saves with IncludeMergedRanges.
                    CellRangeCollection col = SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).OlapGrid);
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(Path, 
                                FileFlags.IncludeFixedCells
                                | FileFlags.VisibleOnly
                                | FileFlags.IncludeMergedRanges);
                            Process.Start(Path);
                        }
                        catch (IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // Same recovery as the plain grid: the chosen file gets the
                                    // Excel extension before the retry save and the shell open.
                                    Path = System.IO.Path.ChangeExtension(Path, Extension);
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(Path, 
                                        FileFlags.IncludeFixedCells
                                        | FileFlags.VisibleOnly
                                        | FileFlags.IncludeMergedRanges);
                                    Process.Start(Path);
                                }
                            }
                            catch (Exception exx)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exx.Message, "Export");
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
                            ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(UploadPath,
                                FileFlags.IncludeFixedCells
                                | FileFlags.VisibleOnly
                                | FileFlags.IncludeMergedRanges);
                            Saved = true;
                        }
                        catch (IOException IoEx)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // The retry takes the file chosen in the dialog, while
                                    // UploadFileName keeps the name built earlier.
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveExcel(UploadPath,
                                        FileFlags.IncludeFixedCells
                                        | FileFlags.VisibleOnly
                                        | FileFlags.IncludeMergedRanges);
                                    Saved = true;
                                }
                            }
                            catch (Exception Ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, IoEx, true, Ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName,UploadPath);
                            File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    DesetGrid(((BrironexOLAPPage)this.ActiveControl).OlapGrid, col);
                    return;
                }
                else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Focused
                        && ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
                {
                    // The raw data grid follows the plain grid's flow, with no merged ranges and
                    // no range collection to restore afterwards.
                    SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    if (!IsFromUpload)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                            Process.Start(Path);
                        }
                        catch (IOException ex)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, Extension);
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(Path, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                                    Process.Start(Path);
                                }
                            }
                            catch (Exception exx)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, exx.Message, "Export");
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
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                            Saved = true;
                        }
                        catch (IOException IoEx)
                        {
                            try
                            {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveExcel(UploadPath, FileFlags.VisibleOnly | FileFlags.IncludeFixedCells);
                                    Saved = true;
                                }
                            }
                            catch (Exception Ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, IoEx, true, Ex.Message, "Export");
                            }
                        }
                        catch (Exception Ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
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
                else
                {
                    // Reached when neither OLAP grid has focus with a data source, for example
                    // when focus sits on another control inside the page.
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp",
                        Text.Substring(0, Math.Min(Text.Length, 30)),
                        MessageBoxButtons.OK);
                }
            }
            else if (this.ActiveControl.GetType() == typeof(C1PrintPreviewControl))
            {
                // A preview needs no row check and no grid preparation. Its Document is cast to
                // C1Report, so a preview showing any other document type throws at the cast. That
                // exception is caught and reported in either path.
                C1PrintPreviewControl preview = (C1PrintPreviewControl)this.ActiveControl;
                if (!IsFromUpload)
                {
                    // Unlike the grid branches, the local preview export has no save-dialog retry;
                    // any exception, including an IOException, is only reported.
                    try
                    {
                        ((C1Report)preview.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.Excel);
                        Process.Start(Path);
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
                        ((C1Report)preview.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excel);
                        Saved = true;
                    }
                    catch (IOException IoEx)
                    {
                        // The upload path does retry on an IOException, rendering again to the
                        // file chosen in the dialog.
                        try
                        {
                            if (DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                UploadPath = Path;
                                ((C1Report)preview.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.Excel);
                                Saved = true;
                            }
                        }
                        catch (Exception Ex)
                        {
                            SystemClass.GlobalError.ErrorHandling(100, IoEx, true, Ex.Message, "Export");
                        }
                    }
                    catch (Exception Ex)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "Export");
                    }
                    if (Saved)
                    {
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                // Any other focused control gets a prompt to select a grid first, captioned with
                // the first 30 characters of the form title.
                SystemClass.GlobalError.Show("SelectGrid",
                    Text.Substring(0, Math.Min(Text.Length, 30)),
                    MessageBoxButtons.OK);
            }
        }
    }
}

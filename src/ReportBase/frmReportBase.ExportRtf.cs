/*
 * Exports the grid or report that has focus on this report form to an RTF-named file, then either
 * opens it locally or uploads it and deletes the local copy. The method picks its target by the
 * exact type of ActiveControl: a BrironexFlexGrid, one of the two grids of a BrironexOLAPPage, or
 * the document of a C1PrintPreviewControl. On a multi-tab form it may first move focus from a tab
 * control to a grid inside it. Grids are bracketed by SetGridForExportToExcel and DesetGrid so
 * that their export-time settings are undone afterwards. Most writes that fail with an IOException
 * show dlgSave once and retry, and write errors are reported through SystemClass.GlobalError.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UIGeneral = BaseForms.UIGeneral;
using System.Diagnostics;
using C1.C1Preview;
using C1.Win.Olap;
using BrironexControls;
using C1.Win.C1FlexGrid;
using C1.C1Report;
using C1.Win.C1Ribbon;

namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        //Method Common for both Export and Upload to Check Data Source and to Select a Path to Export
        public void ExportUpLoadRTFData(bool IsFromUpload)
        {

            // The filter is set here so that the retry dialogs shown further down open with it.
            dlgSave.Filter = "RTF Files(*.rtf)|";
            String DefaultExt = ".rtf";
            // DefaultExt is handed to GetFileNameToExport and reused by the local export retries,
            // which force Path to end in .rtf.
            GetFileNameToExport(DefaultExt);
            // On a multi-tab form the focused control may be the tab control itself. Focusing a
            // grid inside it lets the type checks below, which read ActiveControl again, find a
            // grid instead of falling through to the SelectGrid message.
            if (IsMultiTabPage == true)
            {
                // Both checks compare exact types, so a class derived from BrironexTabControl or
                // BrironexTabPage is not searched.
                if (this.ActiveControl.GetType() == typeof(BrironexControls.BrironexTabControl) || this.ActiveControl.GetType() == typeof(BrironexControls.BrironexTabPage))
                {
                    // The search covers direct children and the children of visible TabPages, one
                    // level deep. If several grids qualify, each gets Focus in turn, and the last
                    // one in Controls order is left focused.
                    foreach (System.Windows.Forms.Control c in this.ActiveControl.Controls)
                    {
                        // The is test also matches subclasses of BrironexFlexGrid, while the grid
                        // branch below accepts only the exact BrironexFlexGrid type.
                        if (c is BrironexFlexGrid)
                        {
                            c.Focus();
                        } 
                        else if (c is System.Windows.Forms.TabPage && c.Visible == true)
                        {
                            // Grids on TabPages that are not visible are skipped.
                            foreach (System.Windows.Forms.Control c1 in c.Controls)
                            {
                                if (c1 is BrironexFlexGrid)
                                {
                                    c1.Focus();
                                }
                            }
                        }                       
                    }
                }
            }
            //BrironexFlexGrid
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
             // The DataSource is checked before SetGridForExportToExcel runs, so a grid with no
             // data is never changed.
             Object Gs =  ((BrironexControls.BrironexFlexGrid)this.ActiveControl).DataSource;
             // Three source shapes count as having data: a DataSet or subclass whose table named
             // by DataMember has rows, a DataTable or subclass with rows, or an exact DataView
             // whose underlying Table has rows. For a DataView the table's own row count is used,
             // not the rows left after the view's filter. For example, a DataSet with DataMember
             // "Orders" holding 3 rows passes, while 0 rows leads to the no-data message. Any
             // other source type, such as a list, also leads to that message.
             if (Gs != null &&
                 (((Gs.GetType().IsSubclassOf(typeof(System.Data.DataSet)) || Gs.GetType() == typeof(System.Data.DataSet)) && ((System.Data.DataSet)Gs).Tables[((BrironexControls.BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0)
                || ((Gs.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || Gs.GetType() == typeof(System.Data.DataTable)) && ((System.Data.DataTable)Gs).Rows.Count > 0)
                || (Gs.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)((BrironexControls.BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0)))
              {
                    // DesetGrid at the end of this branch undoes what this call sets. It runs
                    // whether or not the write succeeded, because write failures are caught in
                    // between.
                    SetGridForExportToExcel((BrironexControls.BrironexFlexGrid)this.ActiveControl);
                    // IsFromUpload chooses between writing to Path and opening the file, and
                    // writing to the upload path, sending the file and deleting it.
                    if (IsFromUpload == false)
                    {
                        // Process.Start runs only if ExportToRtf returned without throwing.
                        try
                        {
                            (((BrironexControls.BrironexFlexGrid)this.ActiveControl)).ExportToRtf(Path);
                            Process.Start(Path);
                        }
                        catch (System.IO.IOException Exp)
                        {
                            // An IOException, for instance from a locked target file, gets one
                            // retry, in which the user may pick another name through dlgSave.
                            try
                            {
                                // Cancelling the dialog ends the export with no file written and
                                // no message.
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // The extension is given to the current Path, for example
                                    // "C:\out\Sales" and "C:\out\Sales.rtf" become "C:\out\Sales.rtf".
                                    Path = System.IO.Path.ChangeExtension(Path, DefaultExt);
                                    (((BrironexControls.BrironexFlexGrid)this.ActiveControl)).ExportToRtf(Path);
                                    Process.Start(Path); // This line is to Open a file when
                                }
                            }
                            catch (Exception Exp1)
                            {
                                // The original IOException is reported together with the retry's
                                // message, so both failures show up in one error.
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            // Any exception other than IOException is reported once, with no
                            // dialog and no retry.
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                    }
                    else
                    {
                        // UploadFileName and UploadPath are passed as out arguments, so
                        // GetFileNameAndPath overwrites these form fields on every upload.
                        UploadFormat = "RTF";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        // Saved records whether the file reached disk. The upload and delete below
                        // depend on it rather than on which catch ran.
                        bool Saved = false;
                        try
                        {
                            (((BrironexControls.BrironexFlexGrid)this.ActiveControl)).ExportToRtf(UploadPath);
                            // Saved is set only after ExportToRtf returns, so a write that throws
                            // leaves it false.
                            Saved = true;
                        }
                        catch (System.IO.IOException Exp)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // The retry writes to Path rather than to the name from
                                    // GetFileNameAndPath. Unlike the export retry, it keeps
                                    // whatever extension Path already has. UploadFileName is left
                                    // as GetFileNameAndPath set it.
                                    UploadPath = Path ;
                                    (((BrironexControls.BrironexFlexGrid)this.ActiveControl)).ExportToRtf(UploadPath);
                                    Saved = true;
                                }
                            }
                            catch (Exception Exp1)
                            {
                                // Saved stays false here, so nothing is uploaded after this
                                // report.
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                        // This runs only when one of the two tries wrote the file.
                        if (Saved)
                        {
                            // The upload, delete and message sit outside the try blocks. An
                            // exception from UploadOnWeb therefore leaves this method before the
                            // local file is deleted and before DesetGrid runs.
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            // The local copy is removed only after UploadOnWeb has returned.
                            System.IO.File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    // ActiveControl is read again here rather than kept in a local, so the grid
                    // that is reset is whichever control is active once any dialog has closed.
                    DesetGrid((BrironexControls.BrironexFlexGrid)this.ActiveControl);
                }
                else
                {
                    // The caption is the form title cut to at most 30 characters. Math.Min keeps
                    // Substring in range, so a 12-character title is used whole and a 45-character
                    // one is cut to its first 30.
                    SystemClass.GlobalError.Show((IsFromUpload == false) ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            //BrironexOLAPPage
            else if (this.ActiveControl.GetType() == typeof(BrironexOLAPPage))
            {
                // Only the focused one of the page's two grids is exported. Unlike the flex grid
                // branch, a non-null DataSource is enough here, with no row count check.
                if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Focused == true && ((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
                {
                    // The CellRangeCollection returned for the OLAP grid is kept in Cr and handed
                    // back to DesetGrid at the end of this branch.
                    CellRangeCollection Cr = SetGridForExportToExcel(((BrironexControls.BrironexOLAPPage)this.ActiveControl).OlapGrid);
                    if (IsFromUpload == false)
                    {
                        // The grid is saved as tab-separated text, including its fixed cells,
                        // under the .rtf name in Path. The file is then opened as in the flex grid
                        // branch.
                        try
                        {
                            ((BrironexControls.BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            Process.Start(Path);
                        }
                        catch (System.IO.IOException Exp)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    // Path is forced to the .rtf extension just as in the flex
                                    // grid retry.
                                    Path = System.IO.Path.ChangeExtension(Path, DefaultExt);
                                    ((BrironexControls.BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                                    Process.Start(Path); // This line is to Open a file when
                                }
                            }
                            catch (Exception Exp1)
                            {
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                    }
                    else
                    {
                        // The upload repeats the flex grid sequence with SaveGrid in place of
                        // ExportToRtf. The retry writes to Path as it is, and the file is uploaded
                        // and deleted only when Saved is true.
                        UploadFormat = "RTF";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexControls.BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            Saved = true;
                        }
                        catch (System.IO.IOException Exp)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexControls.BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                                    Saved = true;
                                }
                            }
                            catch (Exception Exp1)
                            {
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    // Cr is passed back so that DesetGrid gets what SetGridForExportToExcel
                    // returned for this same grid.
                    DesetGrid((((BrironexControls.BrironexOLAPPage)this.ActiveControl)).OlapGrid, Cr);
                }
                else if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Focused == true && ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
                {
                    // The raw data grid is tried only when the OLAP grid is not focused or has no
                    // source. The return value of SetGridForExportToExcel is not kept, and
                    // DesetGrid below is called without ranges.
                    SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
                    if (IsFromUpload == false)
                    {
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            Process.Start(Path);
                        }
                        catch (System.IO.IOException Exp)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    Path = System.IO.Path.ChangeExtension(Path, DefaultExt);
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                                    Process.Start(Path); // This line is to Open a file when
                                }
                            }
                            catch (Exception Exp1)
                            {
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                    }
                    else
                    {
                        // This is the same upload sequence as for the OLAP grid, run against
                        // RawDataGrid.
                        UploadFormat = "RTF";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        bool Saved = false;
                        try
                        {
                            ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            Saved = true;
                        }
                        catch (System.IO.IOException Exp)
                        {
                            try
                            {
                                if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                {
                                    UploadPath = Path;
                                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                                    Saved = true;
                                }
                            }
                            catch (Exception Exp1)
                            {
                                SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                            }
                        }
                        catch (Exception Exp)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                        }
                        if (Saved)
                        {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            System.IO.File.Delete(UploadPath);
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                        }
                    }
                    DesetGrid((((BrironexControls.BrironexOLAPPage)this.ActiveControl)).RawDataGrid);
                }
                else
                {
                    // This is reached when neither grid of the OLAP page is focused with a
                    // non-null DataSource.
                    SystemClass.GlobalError.Show((IsFromUpload == false) ? "NoDataExp" : "NoDataUpld", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            //C1PrintPreviewControl
            else if (this.ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
            {
                // This branch works on the previewed document, so no grid is set up or reset and
                // no data check is made.
                C1.Win.C1Preview.C1PrintPreviewControl PreviewControl = (C1.Win.C1Preview.C1PrintPreviewControl)this.ActiveControl;
                if (IsFromUpload == false)
                {
                    try
                    {
                        // Only an exact C1Report is rendered through RenderToFile in RTF format.
                        // Any other document is cast to C1PrintDocument, so a document of some
                        // other type makes the cast throw, and the catch below reports it.
                        if (PreviewControl.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)PreviewControl.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.RTF);
                        }
                        else
                        {
                            ((C1PrintDocument)PreviewControl.Document).Export(Path, true);
                        }
                        // The file is opened only after the render or export has returned.
                        Process.Start(Path);
                    }
                    catch (Exception Exp)
                    {
                        // This local export has no IOException retry. Every failure, including a
                        // locked file, goes to this single report.
                        SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                    }
                }
                else
                {

                    // Unlike the local export above, the upload keeps the IOException retry
                    // through dlgSave.
                    UploadFormat = "RTF";                    
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        if (PreviewControl.Document.GetType() == typeof(C1Report))
                        {
                            ((C1Report)PreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.RTF);
                        }
                        else
                        {
                            ((C1PrintDocument)PreviewControl.Document).Export(UploadPath, true);
                        }
                        Saved = true;
                    }
                    catch (System.IO.IOException Exp)
                    {
                        try
                        {
                            if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                // As in the grid branches, the retry writes to Path with its
                                // extension unchanged.
                                UploadPath = Path ;
                                if (PreviewControl.Document.GetType() == typeof(C1Report))
                                {
                                    ((C1Report)PreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.RTF);
                                }
                                else
                                {
                                    ((C1PrintDocument)PreviewControl.Document).Export(UploadPath, true);
                                }
                                Saved = true;
                            }
                        }
                        catch (Exception Exp1)
                        {
                            SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp1.Message, "Export");
                        }
                    }
                    catch (Exception Exp)
                    {
                        SystemClass.GlobalError.ErrorHandling((long)100, Exp, true, Exp.Message, "Export");
                    }
                    // The upload runs only when the export or its retry wrote the file.
                    if (Saved)
                    {
                        // The upload, delete and confirmation follow the same order as in the grid
                        // branches.
                        UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        System.IO.File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                // Any other active control, including a tab control whose grid could not be
                // focused, gets the SelectGrid message, since every ActiveControl check above
                // compares exact types.
                SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
            }
        }
    }
}

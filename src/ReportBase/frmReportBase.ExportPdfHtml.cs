/*
 * Exports what the report form's active control shows to PDF or HTML. A local export saves the
 * file and opens it with its associated program. An upload writes a temporary file under
 * BRIRONEXTemp, passes it to UIGeneral.UploadOnWeb and deletes it. Each export method first moves
 * focus to a grid inside an active tab control, then branches on the exact type of ActiveControl:
 * a bound flex grid with rows, an OLAP page's pivot or raw grid (PDF only), or a print preview.
 * Grid branches place the write between SetGridForExportToExcel, which inserts caption rows and
 * hides column 0, and DesetGrid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BaseForms;
using C1.C1Preview;
using C1.C1Report;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.Olap;
using C1.Win.C1List;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace ReportBase
    {
    public partial class frmReportBase : BaseForms.frmBaseC1Form
        {

        #region PDF export of Grids, Reports and Sandwich

        /// <summary>
        /// PDF export of Grids, Reports and Sandwich
        /// </summary>
        public void ExportUpLoadPDFData(bool IsFromUpload)
            {
            // dlgSave, with this filter, is the dialog that the IOException retries below show
            // again.
            dlgSave.Filter = "PDF Files(*.pdf)|";
            string sExt = ".pdf"; // Now Deafault it is pdf, 
            // Called before any control is checked, on the upload path as well; Path is the target
            // of every local write below and the file that the upload retries fall back to.
            GetFileNameToExport(sExt); // open file for saving. 

            // Holds the grid's DataSource so its row count can be checked before anything is
            // written.
            object DGGetData;
            #region MultipleTabPages in Reports

            //It will check first, all existing controls in all tabpages within current form
            //and check if, one of the controls is a grid, thn it will take that grid to export
            if (IsMultiTabPage)
                if (ActiveControl.GetType() == typeof(BrironexControls.BrironexTabControl) ||
                    ActiveControl.GetType() == typeof(BrironexControls.BrironexTabPage))
                    {
                    // The foreach reads ActiveControl.Controls once, but each Focus call can
                    // change ActiveControl, so the last grid that takes focus (a direct child or
                    // one on a visible tab page) is the one the checks below see.
                    foreach (Control ctrl in ActiveControl.Controls)
                        {
                        if (ctrl is BrironexControls.BrironexFlexGrid)
                            ctrl.Focus();
                        else if (ctrl is TabPage && ctrl.Visible)
                            foreach (Control ctrVarOnTab in ctrl.Controls)
                                if (ctrVarOnTab is BrironexControls.BrironexFlexGrid)
                                    ctrVarOnTab.Focus();
                        }
                    }
            #endregion

            // Exact type match: a class derived from BrironexFlexGrid does not enter this branch
            // and goes to the else.
            if (ActiveControl.GetType() == typeof(BrironexControls.BrironexFlexGrid))
                {
                DGGetData = ((BrironexControls.BrironexFlexGrid) ActiveControl).DataSource;
                // Exports only when the source has at least one row. A DataSet or subclass is
                // checked through the table named by the grid's DataMember and a DataTable or
                // subclass directly. A DataView (exact type) is checked through its underlying
                // Table, so rows hidden by the view's filter still count.
                if ((DGGetData != null) &&
                    (((DGGetData.GetType().IsSubclassOf(typeof(System.Data.DataSet)) ||
                    (DGGetData.GetType()) == typeof(System.Data.DataSet))
                    && ((DataSet) DGGetData).Tables[((BrironexControls.BrironexFlexGrid) (ActiveControl)).DataMember].Rows.Count > 0) ||
                    ((DGGetData.GetType().IsSubclassOf(typeof(System.Data.DataTable)) || (DGGetData.GetType()) ==
                    typeof(System.Data.DataTable)) && ((DataTable) DGGetData).Rows.Count > 0)
                    || (DGGetData.GetType() == typeof(System.Data.DataView) &&
                    ((DataView) ((BrironexControls.BrironexFlexGrid) (ActiveControl)).DataSource).Table.Rows.Count > 0)
                    ))

                    {
                    // Adds the caption rows and hides column 0 on the live grid so the exported
                    // file carries the report header; DesetGrid below is reached on every path,
                    // since every exception in between is caught.
                    SetGridForExportToExcel((BrironexControls.BrironexFlexGrid) ActiveControl);

                    // Local export writes to Path and opens the file; upload writes a temporary
                    // file, uploads it and deletes it.
                    if (!IsFromUpload)
                        {
                        // An IOException, such as a file still open elsewhere, leads to one retry
                        // through the save dialog; any other exception is only reported and the
                        // file is not opened.
                        try
                            {
                            ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToPdf(Path);
                            //open saved document
                            System.Diagnostics.Process.Start(Path);
                            }

                        catch (IOException err)
                            {
                            try
                                {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))    //if file in use, save as
                                    {
                                    // The retry writes to the file chosen in the dialog (Path), with the .pdf
                                    // extension.
                                    Path = System.IO.Path.ChangeExtension(Path, sExt);
                                    ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToPdf(Path);
                                    //open saved document
                                    System.Diagnostics.Process.Start(Path);
                                    }
                                }

                            catch (Exception err2)
                                {
                                // Passes the first IOException together with the retry's message,
                                // so both failures reach the error handler.
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                }


                            }

                        catch (Exception err)
                            {
                            // A non-IO failure of the first write gets no retry, and Process.Start
                            // is never reached.
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        }
                    else
                        {
                        #region File to Upload
                        // UploadFormat "PDF" makes GetFileNameAndPath end the temporary name in
                        // .pdf.
                        UploadFormat = "PDF";
                        // UploadPath becomes the executable's BRIRONEXTemp folder plus a name
                        // built from the form caption and the active tab or grid.
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        // Starts false; only an ExportToPdf call that returns without throwing
                        // sets it.
                        bool Saved = false;
                        try
                            {
                            ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToPdf(UploadPath);
                            Saved = true;
                            }
                        catch (IOException err)
                            {
                            try
                                {
                                if (DialogResult.OK == dlgSave.ShowDialog(this))    //if file in use, save as
                                    {
                                    // The retry writes to Path, not to a new temporary name, so
                                    // that file is the one uploaded and then deleted, while
                                    // UploadFileName keeps the name built above.
                                    UploadPath = Path;
                                    ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToPdf(UploadPath);
                                    Saved = true;
                                    }
                                }

                            catch (Exception err2)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                }


                            }

                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        // Runs only when one of the export attempts wrote the file.
                        if (Saved)
                            {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            // The local file is removed once UploadOnWeb has returned, so nothing
                            // is left in the temporary folder.
                            File.Delete(UploadPath);

                            // Shown only after a saved file was handed to UploadOnWeb.
                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }

                        #endregion
                        }
                    // Paired with the SetGridForExportToExcel call above and reached on both the
                    // local and the upload path, whether or not the write succeeded.
                    DesetGrid((BrironexControls.BrironexFlexGrid) ActiveControl);





                    // This return sits inside the has-rows branch; a grid without rows skips it
                    // and reaches the end of the method.
                    return;
                    }
                }
            else
                {
                // OLAP page: the pivot grid is tried first, then the raw data grid, each only when
                // it has focus and a non-null DataSource.
                if (ActiveControl.GetType() == typeof(BrironexControls.BrironexOLAPPage))
                    {
                    if (((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.Focused &&
                        ((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.DataSource != null)
                        {
                        // This call takes the OLAP grid and returns a CellRangeCollection, which
                        // is handed to DesetGrid after the export.
                        CellRangeCollection tempColRangeColl =
                            SetGridForExportToExcel(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid);
                        if (!IsFromUpload)
                            {

                            try
                                {
                                // The pivot grid is saved as one picture from CreateImage, wrapped
                                // as a RenderImage in a new C1PrintDocument and exported to Path,
                                // so the PDF holds an image of the grid rather than its cell text.
                                new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.CreateImage()) } } }
                                    .Export(Path, true);
                                //open saved document
                                System.Diagnostics.Process.Start(Path);
                                }

                            catch (IOException err)
                                {
                                try
                                    {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                        {
                                        // Whatever name Path now holds gets the .pdf extension,
                                        // e.g. pivot.txt becomes pivot.pdf and pivot becomes
                                        // pivot.pdf.
                                        Path = System.IO.Path.ChangeExtension(Path, sExt);
                                        new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.CreateImage()) } } }
                                            .Export(Path, true);
                                        //open saved document
                                        System.Diagnostics.Process.Start(Path);
                                        }
                                    }

                                catch (Exception err2)
                                    {
                                    // As in the grid branch, the first IOException is reported
                                    // with the retry's message.
                                    SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                    }


                                }

                            catch (Exception err)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                                }
                            }
                        else
                            {
                            #region File to Upload
                            // Same temporary-file upload as the grid branch, but the content is
                            // the pivot grid's image.
                            UploadFormat = "PDF";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                            bool Saved = false;
                            try
                                {
                                // Same image export as the local path, written to the temporary
                                // UploadPath.
                                new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.CreateImage()) } } }
                                    .Export(UploadPath, true);
                                Saved = true;
                                }
                            catch (IOException err)
                                {
                                try
                                    {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                        {
                                        // The retry exports the image to Path, and that file is
                                        // then uploaded and deleted.
                                        UploadPath = Path;
                                        new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid.CreateImage()) } } }
                                            .Export(UploadPath, true);
                                        Saved = true;
                                        }
                                    }

                                catch (Exception err2)
                                    {
                                    SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                    }


                                }

                            catch (Exception err)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                                }

                            // The upload runs only if one of the two writes returned without an
                            // exception.
                            if (Saved)
                                {
                                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                File.Delete(UploadPath);


                                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }
                            #endregion
                            }
                         // Receives the ranges returned by SetGridForExportToExcel above and runs
                         // after the upload as well as after a local save.
                         DesetGrid(((BrironexControls.BrironexOLAPPage) ActiveControl).OlapGrid,  tempColRangeColl);




                        // Skips the raw-grid check and the no-data message below.
                        return;
                        }
                    // Reached only when the pivot grid was not focused or had no DataSource.
                    if (((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.Focused &&
                        ((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.DataSource != null)
                        {
                        // Unlike the pivot grid, no return value is kept here, and DesetGrid is
                        // later called with the raw grid alone.
                        SetGridForExportToExcel(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid);
                        if (!IsFromUpload)
                            {
                            // The grid's picture holds the added caption rows and leaves out column 0,
                            // which SetGridForExportToExcel hid.
                            try
                                {
                                new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.CreateImage()) } } }
                                    .Export(Path, true);
                                //open saved document
                                System.Diagnostics.Process.Start(Path);
                                }

                            catch (IOException err)
                                {
                                try
                                    {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                        {
                                        // The retry name gets the .pdf extension, as in the other
                                        // branches.
                                        Path = System.IO.Path.ChangeExtension(Path, sExt);
                                        new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.CreateImage()) } } }
                                            .Export(Path, true);
                                        //open saved document
                                        System.Diagnostics.Process.Start(Path);
                                        }
                                    }

                                catch (Exception err2)
                                    {
                                    // Reports the first IOException with the retry's message.
                                    SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                    }


                                }

                            catch (Exception err)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                                }
                            }
                        else
                            {
                            #region File to Upload
                            UploadFormat = "PDF";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                            bool Saved = false;
                            try
                                {
                                // Image of the raw grid, written to the temporary upload file.
                                new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.CreateImage()) } } }
                                    .Export(UploadPath, true);
                                Saved = true;
                                }
                            catch (IOException err)
                                {
                                try
                                    {
                                    if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                        {
                                        // UploadPath switches to Path, the file that is then
                                        // uploaded and deleted.
                                        UploadPath = Path;
                                        new C1PrintDocument { Body = { Children = { new RenderImage(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid.CreateImage()) } } }
                                            .Export(UploadPath, true);
                                        Saved = true;
                                        }
                                    }

                                catch (Exception err2)
                                    {
                                    SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                    }


                                }

                            catch (Exception err)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                                }

                            if (Saved)
                                {
                                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                File.Delete(UploadPath);

                                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                                }

                            #endregion
                            }
                        // Matches the one-argument SetGridForExportToExcel call above.
                        DesetGrid(((BrironexControls.BrironexOLAPPage) ActiveControl).RawDataGrid);




                        return;
                        }


                    // Neither OLAP grid qualified. The title is the form caption cut to at most 30
                    // characters: a 45-character caption gives its first 30, and a 12-character
                    // one stays whole. The message key depends on whether this was an upload.
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp",
                                 Text.Substring(0, Math.Min(Text.Length, 30)),MessageBoxButtons.OK);

                    return;
                    }

                // Print preview: the document it shows is written out directly, with no caption
                // rows added and no DesetGrid call.
                if (ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
                    {
                    // pp.Document decides the writer: a C1Report renders itself, and anything else
                    // goes through C1PrintDocument.Export.
                    var pp = (C1.Win.C1Preview.C1PrintPreviewControl) ActiveControl;
                    if (!IsFromUpload)
                        {
                        // A C1Report document is rendered to PDF. Any other document is cast to
                        // C1PrintDocument.
                        try
                            {
                            // The check is an exact type match, so only a document whose type is
                            // C1Report itself takes RenderToFile.
                            if (pp.Document.GetType() == typeof(C1Report))
                                ((C1Report) pp.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.PDF);
                            else
                                ((C1PrintDocument) pp.Document).Export(Path, true);
                            //open saved document
                            System.Diagnostics.Process.Start(Path);
                            }
                        catch (Exception err)
                            {
                            // Every failure, IOException included, ends here, so this local
                            // preview export has no save-as retry, unlike the upload path below.
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        }
                    else
                        {
                        #region File to Upload
                        // Same temporary-file upload as the grid branches, for the previewed
                        // document.
                        UploadFormat = "PDF";
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                        // Set only when RenderToFile or Export returns without throwing.
                        bool Saved = false;
                        try
                            {
                            if (pp.Document.GetType() == typeof(C1Report))
                                ((C1Report) pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.PDF);
                            else
                                ((C1PrintDocument) pp.Document).Export(UploadPath, true);
                            Saved = true;

                            }
                        catch (IOException err)
                            {
                            try
                                {
                                if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                    {
                                    // The retry writes the document again to Path, which is then
                                    // uploaded and deleted.
                                    UploadPath = Path;
                                    if (pp.Document.GetType() == typeof(C1Report))
                                        ((C1Report) pp.Document).RenderToFile(UploadPath,
                                                                              C1.C1Report.FileFormatEnum.PDF);
                                    else
                                        ((C1PrintDocument) pp.Document).Export(UploadPath, true);
                                    Saved = true;

                                    }
                                }

                            catch (Exception err2)
                                {
                                // Reports the first IOException with the retry's message.
                                SystemClass.GlobalError.ErrorHandling(100, err,true, err2.Message, "Export");
                                }


                            }

                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        
                         // Reached after both catches, so a failed write just skips the upload.
                         if (Saved)
                             {
                             UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                             File.Delete(UploadPath);

                             SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                             }

                        #endregion
                        }



                    // Returns after preview handling; the message below covers every other active
                    // control.
                    return;
                    }


                // Reached when ActiveControl is not a flex grid, OLAP page or print preview; the
                // title is the caption cut to 30 characters.
                SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp" ,
                                 Text.Substring(0, Math.Min(Text.Length, 30)), MessageBoxButtons.OK);


                }
            }

        #endregion

        #region HTML export of Grids, Reports and Sandwich

        /// <summary>
        /// HTML export of Grids, Reports and Sandwich
        /// </summary>
        public void ExportUpLoadHTMLData(bool IsFromUpload)
            {
            // Format name handed to GetFileNameAndPath, which maps "HTML" to the .htm extension.
            string sFormat = "HTML";

            object DGGetData;
            #region MultipleTabPages in Reports

            // Same focus pass as in the PDF export: the last grid to take focus becomes
            // ActiveControl.
            if (IsMultiTabPage)  //It will check first, all existing controls in all tabpages within current form
                //and check if, one of the controls is a grid, thn it will take that grid to export
                if (ActiveControl.GetType() == typeof(BrironexControls.BrironexTabControl) ||
                ActiveControl.GetType() == typeof(BrironexControls.BrironexTabPage))
                    {
                    foreach (Control ctrl in ActiveControl.Controls)
                        {
                        if (ctrl is BrironexControls.BrironexFlexGrid)
                            ctrl.Focus();
                        else if (ctrl is TabPage && ctrl.Visible)
                            foreach (Control ctrVarOnTab in ctrl.Controls)
                                if (ctrVarOnTab is BrironexControls.BrironexFlexGrid)
                                    ctrVarOnTab.Focus();
                        }
                    }
            #endregion
            // This method has no OLAP branch, so an active OLAP page falls through to the no-data
            // message.
            if (ActiveControl.GetType() == typeof(BrironexControls.BrironexFlexGrid))
                {
                DGGetData = ((BrironexControls.BrironexFlexGrid) ActiveControl).DataSource;
                // Same row test as the PDF export: a DataSet through its DataMember table, a
                // DataTable directly, or a DataView through its Table.
                if ((DGGetData != null) &&
                    (((DGGetData.GetType().IsSubclassOf(typeof(System.Data.DataSet)) ||
                    (DGGetData.GetType()) == typeof(System.Data.DataSet)) &&
                    ((DataSet) DGGetData).Tables[((BrironexControls.BrironexFlexGrid) (ActiveControl)).DataMember].Rows.Count > 0) ||
                    ((DGGetData.GetType().IsSubclassOf(typeof(System.Data.DataTable))
                    || (DGGetData.GetType()) == typeof(System.Data.DataTable)) && ((DataTable) DGGetData).Rows.Count > 0)
                    || (DGGetData.GetType() == typeof(System.Data.DataView) &&
                    ((DataView) ((BrironexControls.BrironexFlexGrid) (ActiveControl)).DataSource).Table.Rows.Count > 0)
                    ))

                    {
                    // Caption rows go into the grid before GetFileNameToExport runs below.
                    SetGridForExportToExcel((BrironexControls.BrironexFlexGrid) ActiveControl);
                    if (!IsFromUpload)
                        {
                        // Only the local path calls GetFileNameToExport in this branch; the upload
                        // path below reuses whatever Path already holds if it has to retry.
                        GetFileNameToExport(".htm"); // open file for saving. 
                        // An IOException gets one retry through the save dialog; other exceptions
                        // are only reported.
                        try
                            {
                            ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToHtml(Path);
                            //open saved document
                            System.Diagnostics.Process.Start(Path);
                            }

                        catch (IOException err)
                            {
                            try
                                {
                                if (dlgSave.ShowDialog(this) == DialogResult.OK) //if file in use, save as
                                    {
                                    // The retry name gets the .htm extension, e.g. summary becomes
                                    // summary.htm.
                                    Path = System.IO.Path.ChangeExtension(Path, ".htm");
                                    ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToHtml(Path);
                                    //open saved document
                                    System.Diagnostics.Process.Start(Path);
                                    }
                                }

                            catch (Exception err2)
                                {
                                // Reports the first IOException with the retry's message.
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                }


                            }

                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        }
                        #region File to Upload
                    else
                        {
                       
                        // UploadFormat is "HTML", so the temporary name ends in .htm.
                        UploadFormat = sFormat;
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                        
                        bool Saved = false;
                        try
                            {
                            ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToHtml(UploadPath);
                            Saved = true;
                            }

                        catch (IOException err)
                            {
                            try
                                {
                                if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                    {
                                    // The retry writes to Path, and that file is the one uploaded
                                    // and then deleted.
                                    UploadPath = Path;
                                    ((BrironexControls.BrironexFlexGrid) ActiveControl).ExportToHtml(UploadPath);
                                    Saved = true;

                                    }
                                }

                            catch (Exception err2)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                }


                            }

                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        // Upload happens only after a write returned without an exception.
                        if (Saved)
                            {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            // The temporary or retry file is removed once UploadOnWeb has
                            // returned.
                            File.Delete(UploadPath);

                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }

                        }
                    #endregion

                    // Paired with SetGridForExportToExcel above and runs on both the local and the
                    // upload path.
                    DesetGrid((BrironexControls.BrironexFlexGrid) ActiveControl);

                    return;
                    }
                }
            else
                {
                // Print preview branch: GetFileNameToExport runs here for uploads as well as local
                // saves.
                if (ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
                    {
                    GetFileNameToExport(".htm"); // open file for saving. 
                    var pp = (C1.Win.C1Preview.C1PrintPreviewControl) ActiveControl;
                    if (!IsFromUpload)
                        {
                        try
                            {
                            // A C1Report renders with FileFormatEnum.HTML and any other document
                            // goes through C1PrintDocument.Export to Path; as in the PDF export,
                            // every failure goes to one catch with no retry.
                            if (pp.Document.GetType() == typeof(C1Report))
                                ((C1Report) pp.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.HTML);
                            else
                                ((C1PrintDocument) pp.Document).Export(Path, true);
                            //open saved document
                            System.Diagnostics.Process.Start(Path);
                            }
                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }
                        }
                    else
                        {
                        #region File to Upload
                        // Same temporary-file upload as the grid branch, for the previewed
                        // document.
                        UploadFormat = sFormat;
                        GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);

                        bool Saved = false;
                        try
                            {
                            if (pp.Document.GetType() == typeof(C1Report))
                                ((C1Report) pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.HTML);
                            else
                                ((C1PrintDocument) pp.Document).Export(UploadPath, true);
                            Saved = true;

                            }
                        catch (IOException err)
                            {
                            try
                                {
                                if (DialogResult.OK == dlgSave.ShowDialog(this)) //if file in use, save as
                                    {
                                    // The retry writes the document to Path, which is then
                                    // uploaded and deleted.
                                    UploadPath = Path;
                                    if (pp.Document.GetType() == typeof(C1Report))
                                        ((C1Report) pp.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.HTML);
                                    else
                                        ((C1PrintDocument) pp.Document).Export(UploadPath, true);
                                    Saved = true;

                                    }
                                }

                            catch (Exception err2)
                                {
                                SystemClass.GlobalError.ErrorHandling( 100,err, true, err2.Message,"Export");
                                }


                            }

                        catch (Exception err)
                            {
                            SystemClass.GlobalError.ErrorHandling( 100,err, true, err.Message,"Export");
                            }

                        // The upload runs only if one of the writes returned without an exception.
                        if (Saved)
                            {
                            UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                            File.Delete(UploadPath);

                            SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }

                        #endregion
                        }


                    return;
                    }


                // Reached for any ActiveControl that is not a flex grid or print preview, OLAP
                // pages included; the title is the caption cut to 30 characters.
                SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp" ,
                                 Text.Substring(0, Math.Min(Text.Length, 30)), MessageBoxButtons.OK);

                
                }
            }
        #endregion

        #region GetFileNameAndPath
        /// <summary>
        /// GetFileNameAndPath
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FullPath"></param>
        /// <param name="Format"></param>
        public void GetFileNameAndPath(out string FileName, out string FullPath, string Format)
            {
            // Builds the temporary upload name from the form caption, an optional tab or grid
            // suffix and the extension for Format. FullPath puts it in BRIRONEXTemp.
            FileName = "";
            FullPath = "";
            // Slashes, colons and dots in the caption become spaces, so the only dot is the
            // extension added below; e.g. the caption "Sales 01/02: Q1." gives "Sales 01 02  Q1 "
            // with a trailing space.
            FileName = Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
            // When the active control sits directly on a TabPage or BrironexTabPage (exact types),
            // the page caption is added in brackets, e.g. "Sales (Summary)". Otherwise a flex grid
            // of exact type adds its control name, unless that name is fdgRpt.
            if (ActiveControl.Parent.GetType() == typeof(TabPage) || ActiveControl.Parent.GetType() == typeof(BrironexControls.BrironexTabPage))
                FileName += "(" + ActiveControl.Parent.Text + ")";
            else if (ActiveControl.GetType() == typeof(BrironexControls.BrironexFlexGrid) && ActiveControl.Name != "fdgRpt")
                FileName += "(" + ActiveControl.Name + ")";
            // Format must match one of these strings exactly, case included, and any other value,
            // such as "pdf", adds no extension. RTF gets the upper-case .RTF, and Text gets .csv.
            if (Format == "XML")
                FileName += ".xml";
            else if (Format == "Excel")
                FileName += ".xls";
            else if (Format == "Excelx")
                FileName += ".xlsx";
            else if (Format == "RTF")
                FileName += ".RTF";
            else if (Format == "PDF")
                FileName += ".pdf";
            else if (Format == "HTML")
                FileName += ".htm";
            else if (Format == "Text")
                FileName += ".csv";

            // The name goes under BRIRONEXTemp in the executable's directory, joined with
            // backslashes; the method only builds strings and touches no file.
            FullPath = SystemClass.General.gblstrExecutableDir  + "\\BRIRONEXTemp\\" + FileName;
            }


        #endregion

        #region Update Grid For Export Feature

        /// <summary>
        /// Makes room for the report's header lines in the fixed rows of the grid and fills them in:
        /// merged and centred over all columns when printing, otherwise in the first visible column on a grey background.
        /// The first column is hidden and the index of the first visible column is kept in VisibleColumnIndex.
        /// </summary>
        public void SetGridForExportToExcel(C1FlexGrid dg)
            {
            // tmp holds the caption lines, and the loops below index it from 0 to NoOfLineInHeader
            // - 1, so it needs at least that many entries.
            string[] tmp = SetNoOfLinesInHeader();
            // Column index where the non-print captions go; it is found during the row shift
            // below.
            var VisibleColumn = 0;
            // Each pass adds one fixed row and pushes all fixed-row contents down by one. Example:
            // with one fixed row holding column titles and two header lines, pass 1 moves the
            // titles from row 0 to row 1 and pass 2 moves them to row 2, leaving rows 0 and 1
            // empty for tmp[0] and tmp[1].
            for (int i = 0; i < NoOfLineInHeader; i++)
                {
                dg.Rows.Fixed = dg.Rows.Fixed + 1;
                // Walks from the bottom fixed row up, so each row's content has already been moved
                // down before the row above overwrites it.
                for (int j = dg.Rows.Fixed - 1; j >= 1; j--)
                    {
                    // Column 0 is skipped: it is not shifted and is hidden at the end.
                    for (int gdcols = 1; gdcols < dg.Cols.Count; gdcols++)
                        {
                        // Copy then clear, so after each pass row 0 is empty in columns 1 and up.
                        dg.SetData(j, gdcols, dg.GetData(j - 1, gdcols));
                        dg.SetData(j - 1, gdcols, "");
                        // VisibleColumn ends as the first visible column from index 1 on, and is found on
                        // the first pass. If there are no header lines or no such column it stays
                        // 0, and the non-print branch then writes the captions into column 0,
                        // which is hidden below.
                        if (dg.Cols[gdcols].Visible && VisibleColumn == 0)
                            VisibleColumn = gdcols;
                        }
                    }
                }
            // IsFromPrint chooses between centred merged captions and plain captions on grey rows.
            if (IsFromPrint)
                {
                // FixedOnly lets only fixed rows merge, so equal values in data cells stay in
                // separate cells.
                dg.AllowMerging = AllowMergingEnum.FixedOnly;
                for (int i = 0; i < NoOfLineInHeader; i++)
                    {
                    dg.Rows[i].AllowMerging = true;
                    // The range spans columns 1 to the last on caption row i; setting Data writes
                    // the caption into each of its cells, so the equal neighbours merge into one
                    // centred cell.
                    CellRange oMerge = dg.GetCellRange(i, 1, i, dg.Cols.Count - 1);
                    oMerge.Data = tmp[i];
                    oMerge.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                    }

                // With frozen columns, the caption cell at column index Frozen is cleared in each
                // caption row, which splits the run of equal cells at that column.
                if (dg.Cols.Frozen > 0)
                    for (int i = 0; i < NoOfLineInHeader; i++)
                        dg.SetData(i, dg.Cols.Frozen, "");
                // Resizes columns 1 through the last to fit their content after the captions are
                // in place.
                dg.AutoSizeCols(1, dg.Cols.Count - 1, 10);
                }
            else
                {
                // Non-print: each caption goes into the single cell at VisibleColumn, and its
                // whole row is drawn light grey.
                for (int i = 0; i < NoOfLineInHeader; i++)
                    {
                    dg.SetData(i, VisibleColumn, tmp[i]);
                    dg.Rows[i].StyleDisplay.BackColor = Color.LightGray;
                    }

                }
            // Keeps the caption column in VisibleColumnIndex for other code on the form.
            VisibleColumnIndex = VisibleColumn;
            // Column 0 is hidden on both branches, whatever the value of NoOfLineInHeader.
            dg.Cols[0].Visible = false;


        }

        #endregion

        }
    }

/*
 * Exports the form's active control to RTF or PDF, either opening the written file locally or
 * uploading it and then deleting the local copy. Each method sets the extension and the dlgSave
 * filter, then checks the exact runtime type of ActiveControl: a BrironexFlexGrid with rows, the
 * focused grid inside a BrironexOLAPPage (RTF only), or a C1PrintPreviewControl whose document is
 * a C1Report. IsFromUpload chooses the path: local export writes to Path and opens it through the
 * shell, while upload writes to UploadPath from GetFileNameAndPath, calls UIGeneral.UploadOnWeb,
 * then deletes the file. Grids are prepared with SetGridForExportToExcel before writing and
 * restored with DesetGrid afterwards. An IOException on a grid write, or on an upload render,
 * offers dlgSave for one retry.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1FlexGrid;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using BaseForms;
using C1.C1Report;
using C1.Win.Olap;
using C1.Win.C1Preview;
using C1.Win.C1Report;
using SystemClass;

namespace Trekker07
{
  public partial class frmReportbaseNew : frmBaseC1Form
  {
    /// <summary>
    /// The method stops at the first branch that matches. Each grid branch returns, either after
    /// its work or after the no-data message, so only other controls reach the preview check, and
    /// anything else gets "SelectGrid". ActiveControl must be non-null, because GetType is called
    /// on it before any check.
    /// </summary>
    public void ExportUpLoadRTFData()
    {
      dlgSave.Filter = "RTF Files(*.rtf)|";
      string _ext = ".rtf";
     
      // This call runs before the control-type checks, so it runs even when the method ends with
      // only a message.
      GetFileNameToExport(_ext);
      // The type must match exactly, so a subclass of BrironexFlexGrid goes to the "SelectGrid"
      // message at the end instead.
      if (ActiveControl.GetType() == typeof(BrironexFlexGrid))
      {
        // A null DataSource goes straight to the no-data message below.
        if (((BrironexFlexGrid)this.ActiveControl).DataSource != null)
        {
          // Precedence groups this as (DataSet or subclass, and the DataMember table has rows) or
          // (exact DataTable with rows) or (exact DataView whose Table has rows). The DataView
          // test counts the rows of the view's Table, not of the view itself. A DataSource of any
          // other type fails all three tests and gets the no-data message.
          if (((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataSet)) ||
              (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet)))) &&
             (((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0)
             ||
             ((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataTable)) &&
                (((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0)
              ||
             (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataView)) &&
             (((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0)))
          {
            // DesetGrid below restores the grid on every path that gets past this point: success,
            // retry or a caught failure.
            this.SetGridForExportToExcel((BrironexFlexGrid)this.ActiveControl);
            // Local export writes to Path and opens it. Upload writes to a generated UploadPath,
            // sends the file, then deletes it.
            if (!IsFromUpload)
            {
              try
              {
                ((BrironexFlexGrid)this.ActiveControl).ExportToRtf(Path);
                // Process.Start with a file path opens the file through the shell with the program
                // associated with its extension.
                System.Diagnostics.Process.Start(Path);

              }
              catch (IOException iOExp)
              {
                // After an IOException on the first write there is one retry, to a file picked in
                // dlgSave; cancelling ends with nothing written. If the retry also throws, the
                // handler gets the original IOException together with the second failure's
                // message.
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // Path holds the file chosen in the dialog; it gets the export's extension.
                    Path = System.IO.Path.ChangeExtension(Path, _ext);
                    ((BrironexFlexGrid)this.ActiveControl).ExportToRtf(Path);
                    System.Diagnostics.Process.Start(Path);

                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
            }
            else
            {
              // GetFileNameAndPath receives this format and fills the UploadFileName and
              // UploadPath fields through its out parameters.
              UploadFormat = "RTF";
              GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
              // Saved stays false when both attempts fail or the dialog is cancelled, and the
              // upload below is then skipped.
              bool Saved = false;
              try
              {
                ((BrironexFlexGrid)this.ActiveControl).ExportToRtf(UploadPath);
                Saved = true;
              }
              catch (IOException iOExp)
              {
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // UploadPath takes the dialog's file as it is. The upload and delete below
                    // then work on that file, while UploadFileName keeps its generated value.
                    UploadPath = Path;
                    ((BrironexFlexGrid)this.ActiveControl).ExportToRtf(UploadPath);
                    Saved = true;
                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
              // The upload, the delete and the "Uploaded" message run only when a save attempt
              // above succeeded.
              if (Saved)
              {
                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                // The file is deleted only after UploadOnWeb returns, so no local copy is left
                // after a completed upload.
                File.Delete(UploadPath);
                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
              }
            }
            // Returning here stops a grid that had data from falling through to the no-data
            // message.
            this.DesetGrid((BrironexFlexGrid)this.ActiveControl);
            return;
          }
        }
        // The caption is the form's Text cut to at most 30 characters: a 45-character title gives
        // its first 30, and a 12-character title is used whole. Math.Min keeps Substring in range
        // for short titles.
        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)),
                                           MessageBoxButtons.OK);
        return;
      }
      // Only the focused grid of the page is exported, checked as OlapGrid first and then
      // RawDataGrid. Here only a non-null DataSource is required; rows are not counted.
      if (ActiveControl.GetType() == typeof(BrironexOLAPPage))
      {
        if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.Focused)
        {
          if (((BrironexOLAPPage)this.ActiveControl).OlapGrid.DataSource != null)
          {
            // The returned CellRangeCollection is kept so that it can be handed to DesetGrid when
            // this grid is restored.
            CellRangeCollection _cr = this.SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).OlapGrid);
            if (!IsFromUpload)
            {
              // SaveGrid with TextTab writes tab-separated text, fixed cells included, to the path
              // chosen for this export; the file is then opened.
              try
              {
                ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                System.Diagnostics.Process.Start(Path);

              }
              catch (IOException iOExp)
              {
                try
                {
                  // As in the flex grid branch, one retry goes to the file picked in dlgSave.
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // Path holds the file chosen in the dialog; it gets the export's extension.
                    Path = System.IO.Path.ChangeExtension(Path, _ext);
                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                    System.Diagnostics.Process.Start(Path);

                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
            }
            else
            {
              // Same upload sequence as the flex grid, with SaveGrid writing tab-separated text to
              // UploadPath.
              UploadFormat = "RTF";
              GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
              bool Saved = false;
              try
              {
                ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                Saved = true;
              }
              catch (IOException iOExp)
              {
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    UploadPath = Path;
                    ((BrironexOLAPPage)this.ActiveControl).OlapGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                    Saved = true;
                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
              // The upload and delete run only after one of the two saves succeeded.
              if (Saved)
              {
                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                File.Delete(UploadPath);
                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
              }
            }
            // _cr from SetGridForExportToExcel goes back to DesetGrid, which the raw-data branch
            // does not do.
            this.DesetGrid(((BrironexOLAPPage)this.ActiveControl).OlapGrid, _cr);
            return;
          }
        }
        // This check is reached when OlapGrid is not focused or has no DataSource.
        if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.Focused)
        {
          if (((BrironexOLAPPage)this.ActiveControl).RawDataGrid.DataSource != null)
          {
            // Unlike the OlapGrid branch, the returned collection is not kept, and DesetGrid gets
            // only the grid.
            this.SetGridForExportToExcel(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
            if (!IsFromUpload)
            {
              try
              {
                ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                System.Diagnostics.Process.Start(Path);

              }
              catch (IOException iOExp)
              {
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // Path holds the file chosen in the dialog; it gets the export's extension.
                    Path = System.IO.Path.ChangeExtension(Path, _ext);
                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(Path, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                    System.Diagnostics.Process.Start(Path);

                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
            }
            else
            {
              // Same upload sequence as the other grids, with the upload path written as
              // tab-separated text.
              UploadFormat = "RTF";
              GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
              bool Saved = false;
              try
              {
                ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                Saved = true;
              }
              catch (IOException iOExp)
              {
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    UploadPath = Path;
                    ((BrironexOLAPPage)this.ActiveControl).RawDataGrid.SaveGrid(UploadPath, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                    Saved = true;
                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
              if (Saved)
              {
                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                File.Delete(UploadPath);
                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
              }
            }
            this.DesetGrid(((BrironexOLAPPage)this.ActiveControl).RawDataGrid);
            return;
          }
        }
        // Reached when neither inner grid is both focused and bound to a DataSource.
        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)),
                                           MessageBoxButtons.OK);
        return;
      }
      // The cast of Document to C1Report sits inside the try blocks, so a preview holding another
      // document type is reported through GlobalError.ErrorHandling. Unlike the grids, this branch
      // needs no prepare or restore step.
      if (ActiveControl.GetType() == typeof(C1PrintPreviewControl))
      {
        C1PrintPreviewControl _C1PPC = (C1PrintPreviewControl)this.ActiveControl;
        // As in the grid branches, an error is reported.
        if (!IsFromUpload)
        {
          // Local export has no dialog retry here: any failure, IOException included, goes
          // straight to the error handler.
          try
          {
            ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.RTF);
            System.Diagnostics.Process.Start(Path);
          }
          catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
        }
        else
        {
          UploadFormat = "RTF";
          GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
          // Saved stays false when the render fails or the retry dialog is cancelled, so nothing
          // is uploaded or deleted.
          bool Saved = false;
          try
          {
            ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.RTF);
            Saved = true;
          }
          catch (IOException iOExp)
          {
            try
            {
              if (DialogResult.OK == dlgSave.ShowDialog(this))
              {
                // The render is retried to the dialog's file as it is, and that file is then
                // uploaded and deleted.
                UploadPath = Path;
                ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.RTF);
                Saved = true;
              }
            }
            catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
          }
          catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
          // As with the grids, this runs only when the render succeeded.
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
        // Every other control type gets this message, including subclasses of the grid and preview
        // types, because the checks compare exact types.
        SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)),
                                          MessageBoxButtons.OK);
      }

    }
    /// <summary>
    /// Same flow as the RTF method, using ExportToPdf and RenderToFile with PDF. There is no OLAP
    /// branch, so an active BrironexOLAPPage gets "SelectGrid".
    /// </summary>
    public void ExportUpLoadPDFData()
    {
      dlgSave.Filter = "PDF Files(*.pdf)|";
      string _ext = ".pdf";
      // As in the RTF method, this runs before any control check, here with ".pdf".
      GetFileNameToExport(_ext);
      if (ActiveControl.GetType() == typeof(BrironexFlexGrid))
      {
        if (((BrironexFlexGrid)this.ActiveControl).DataSource != null)
        {
          // Same three-way data test as the RTF method: DataSet or subclass by DataMember table,
          // exact DataTable, or exact DataView by its Table's rows.
          if (((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataSet)) ||
              (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet)))) &&
             (((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0)
             ||
             ((((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataTable)) &&
                (((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0)
              ||
             (((BrironexFlexGrid)this.ActiveControl).DataSource.GetType() == typeof(System.Data.DataView)) &&
             (((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0)))
          {
            // The grid is prepared here and restored by DesetGrid before returning, whatever the
            // outcome of the write.
            this.SetGridForExportToExcel((BrironexFlexGrid)this.ActiveControl);
            if (!IsFromUpload)
            {
              try
              {
                ((BrironexFlexGrid)this.ActiveControl).ExportToPdf(Path);
                System.Diagnostics.Process.Start(Path);

              }
              catch (IOException iOExp)
              {
                try
                {
                  // One retry goes to the file picked in dlgSave. If it fails too, the original
                  // IOException is reported with the second failure's message.
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // Path holds the file chosen in the dialog; it gets the export's extension.
                    Path = System.IO.Path.ChangeExtension(Path, _ext);
                    ((BrironexFlexGrid)this.ActiveControl).ExportToPdf(Path);
                    System.Diagnostics.Process.Start(Path);

                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
            }
            else
            {
              // GetFileNameAndPath gets "PDF" and fills UploadFileName and UploadPath.
              UploadFormat = "PDF";
              GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
              bool Saved = false;
              try
              {
                ((BrironexFlexGrid)this.ActiveControl).ExportToPdf(UploadPath);
                Saved = true;
              }
              catch (IOException iOExp)
              {
                try
                {
                  if (DialogResult.OK == dlgSave.ShowDialog(this))
                  {
                    // UploadPath takes the dialog's file unchanged, and that is the file uploaded
                    // and deleted below.
                    UploadPath = Path;
                    ((BrironexFlexGrid)this.ActiveControl).ExportToPdf(UploadPath);
                    Saved = true;
                  }
                }
                catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
              }
              catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
              // The upload and delete run only when a save attempt succeeded.
              if (Saved)
              {
                UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                File.Delete(UploadPath);
                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
              }
            }
            // Restores the grid prepared above, then returns so the no-data message is not shown.
            this.DesetGrid((BrironexFlexGrid)this.ActiveControl);
            return;
          }
        }
        // The caption is cut to at most 30 characters, the same as in the RTF method.
        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)),
                                           MessageBoxButtons.OK);
        return;
      }
      if (ActiveControl.GetType() == typeof(C1PrintPreviewControl))
      {
        C1PrintPreviewControl _C1PPC = (C1PrintPreviewControl)this.ActiveControl;
        // As in the grid branch, an error is reported.
        if (!IsFromUpload)
        {
          // No retry on this path: any render failure goes to the error handler, and nothing is
          // opened.
          try
          {
            ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.PDF);
            System.Diagnostics.Process.Start(Path);
          }
          catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
        }
        else
        {
          UploadFormat = "PDF";
          GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
          // Saved gates the upload, so a failed or cancelled render sends nothing and deletes
          // nothing.
          bool Saved = false;
          try
          {
            ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.PDF);
            Saved = true;
          }
          catch (IOException iOExp)
          {
            try
            {
              if (DialogResult.OK == dlgSave.ShowDialog(this))
              {
                // The retry renders to the dialog's file without changing its extension.
                UploadPath = Path;
                ((C1.C1Report.C1Report)_C1PPC.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.PDF);
                Saved = true;
              }
            }
            catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, iOExp, true, eExp.Message, "Export"); }
          }
          catch (Exception eExp) { SystemClass.GlobalError.ErrorHandling(100, eExp, true, eExp.Message, "Export"); }
          // This runs only when the render succeeded.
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
        // Any control that is not a BrironexFlexGrid or C1PrintPreviewControl by exact type ends
        // here.
        SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)),
                                          MessageBoxButtons.OK);
      }
    }
  
  }
}

/*
 * Runs a report form's view cycle and sends or hands off the finished report. SetViewData disables
 * the form's controls and prepares state. It then either loads data on the calling thread for a
 * scheduled report, or starts bgWorker, whose completion handler calls RunWorkerCompleted.
 * RunWorkerCompleted binds the loaded dsReport to the grid, the OLAP page or the print preview
 * through PostSetViewData and re-enables the controls. For scheduled reports it also exports and
 * emails the result, or sends an SMS through objSendMail. The SendData overloads write a
 * time-stamped file under the SWILTemp folder and pass it to the scheduled-mail service or the
 * frmMail dialog. EnableControls remembers which controls it disabled so that the matching enable
 * call restores just those.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using BaseForms;
using SystemClass;
using GeneralClass;
using Trekker07.TextEditor;
using wsTrekkerWinServices;
using Trekker07.TextEditor.Dialogs;

namespace Trekker07
{
    public partial class frmReportbaseNew :BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// The disposed check stops a run that ends after the form was closed from touching the
        /// form's controls or starting a send.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.IsDisposed)
            {
                // The error message is shown first. The same error then also takes the
                // restore-and-return branch below, so a failed run shows one message and binds
                // nothing.
                if (e.Error != null)
                {
                    GlobalError.Show(e.Error.Message, "");
                }
                // A failed or cancelled run only restores the controls and hides the progress
                // panel. No data is bound and nothing is sent.
                if (e.Error != null || e.Cancelled)
                {
                    this.EnableControls(true);
                    this.gbGenerate.Visible = false;
                    this.gbGenerate.SendToBack();
                    return;
                }
                this.RunWorkerCompleted();
            }
        }

        /// <summary>
        /// Reached from the worker's completion handler and also called directly by SetViewData for
        /// scheduled reports, so both paths share the binding and sending below. The progress panel
        /// is hidden at the end whether the steps succeed or throw, because the hide lines sit
        /// outside the try.
        /// </summary>
        private void RunWorkerCompleted()
        {
            try
            {
                if (this.fdgRpt != null)
                {
                    // Grid redraw is suspended while data is bound and columns are set up. The
                    // matching EndUpdate runs below, or in the catch when a step throws.
                    this.fdgRpt.BeginUpdate();
                }
                PostSetViewData();
                EnableControls(true);
                // PostView runs only when this run's date check passed. PostSetViewData also
                // checks IsValidDate, so an invalid run binds nothing and posts nothing.
                if (IsValidDate)
                {
                    this.PostView();
                }
                else
                {
                    // Resetting the flag here means one failed date check does not carry over and
                    // block the next View.
                    IsValidDate = true;
                }

                if (ScheduleReport)
                {
                    if (MailFlag == 'E')
                    {
                        // The grid is tried first. The OLAP page is mailed only when the grid has
                        // no data source and ViewType is 'A'. With neither, the email branch sends
                        // nothing.
                        if (this.fdgRpt != null && this.fdgRpt.DataSource != null)
                        {
                            // Columns are set up before SendData exports, so the written file
                            // follows the report's column setup.
                            this.ReportbaseSetColumn(fdgRpt);
                            SendData(this.fdgRpt, "");
                        }
                        else if (this.ViewType == 'A' && this.olapRpt != null && this.olapRpt.DataSource != null)
                        {
                            this.OpenAnalysisDef();
                            SendData(this.olapRpt);
                        }
                    }
                    else
                    {
                        // Any MailFlag other than 'E' takes this branch. SendSMS builds its
                        // service call from the form's schedule fields and message.
                        SendSMS(this.dsReport);
                    }
                }

                if (this.fdgRpt != null)
                {
                    this.fdgRpt.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                // Ends the update begun above so the grid repaints after a failure as well as
                // after success.
                if (this.fdgRpt != null)
                {
                    this.fdgRpt.EndUpdate();
                }
                GlobalError.Show(ex.Message, this.ReportName);
                EnableControls(true);
            }

            // The panel is hidden after both the success path and the catch, so it never stays
            // over the report.
            this.gbGenerate.Visible = false;
            this.gbGenerate.SendToBack();
        }

        /// <summary>
        /// Mode 'S' tells wsMailScheduleForRpt to treat the target as a mobile number, where
        /// SendData passes 'E' with an email address. The text sent is Message, not
        /// ScheduleMessage.
        /// </summary>
        private void SendSMS(DataSet dsReport)
        {
            //assign blank to path to send sms to perticular string
            this.objSendMail.wsMailScheduleForRpt("", this.ScheduleID, this.ScheduleMobileNo, this.Message, this.ScheduleStartDate, 'S', FKPartyID, PartyFlagForMail, Environment.MachineName);
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// The controls and panel are restored before cancellation is requested, so the form is
        /// usable again without waiting for the worker to stop.
        /// </summary>
        private void btnCancelReport_Click(object sender, EventArgs e)
        {
            this.EnableControls(true);
            this.gbGenerate.Visible = false;
            this.gbGenerate.SendToBack();
            this.btnCancelReport.Enabled = false;
            // CancelAsync only sets the worker's cancel request. AbortWorker is called right after
            // it as a second step.
            this.bgWorker.CancelAsync();
            this.bgWorker.AbortWorker();
        }

        /// <summary>
        /// Asks for a template only when the grid's source holds at least one row. It loads the
        /// chosen document through objWsTextEditor.wsGetText and then reads dsText row 0 straight
        /// away, so it relies on that call having filled dsText. The file name, form id, content
        /// and image tag go back through the ref parameters. When the template has no $Grid$
        /// placeholder, a message is shown and no editor opens.
        /// </summary>
        private void GetReportImg(ref string strXHTML, ref Int64 formid, ref string strGridImg, ref string filename, BrironexFlexGrid objFdg)
        {
            // A DataSet or any subclass counts, with DataMember naming the table. A DataTable or a
            // DataView counts by its rows. Any other source type, or an empty one, shows the
            // PrintData message in the else branch.
            if (objFdg.DataSource != null &&
                ((objFdg.DataSource.GetType() == typeof(DataSet) || objFdg.DataSource.GetType().IsSubclassOf(typeof(DataSet))) && ((DataSet)objFdg.DataSource).Tables[objFdg.DataMember].Rows.Count > 0 ||
                objFdg.DataSource.GetType() == typeof(DataTable) && ((DataTable)objFdg.DataSource).Rows.Count > 0 ||
                objFdg.DataSource.GetType() == typeof(DataView) && ((DataView)objFdg.DataSource).Table.Rows.Count > 0))
            {
                using (OpenDialog frmOpenTemp = new OpenDialog('T'))
                {
                    frmOpenTemp.ShowDialog(this);
                    // When the dialog is closed without confirming, varOpen stays false and
                    // nothing else happens.
                    if (frmOpenTemp.varOpen == true)
                    {
                        filename = BrironexConvert.ToString(frmOpenTemp.cboFileName.Columns["FileName"].Value);
                        this.objWsTextEditor.wsGetText(filename, BrironexConvert.ToChar(frmOpenTemp.cboFileName.Columns["DocumentType"].Value));
                        formid = BrironexConvert.ToInt64(this.dsText.Tables[0].Rows[0]["FKFormID"]);
                        strXHTML = BrironexConvert.ToString(this.dsText.Tables[0].Rows[0]["DocContent"]);
                        if (strXHTML.Contains("$Grid$"))
                        {
                            // The grid image is put in a print document and exported to HTML only
                            // to get a PNG file on disk. The img tag later points at that PNG, not
                            // at TempHtml.htm.
                            C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
                            C1.C1Preview.RenderImage image = new C1.C1Preview.RenderImage(objFdg.CreateImage());
                            doc.Body.Children.Add(image);
                            doc.Generate();
                            C1.C1Preview.Export.HtmlExporter exporter = new C1.C1Preview.Export.HtmlExporter();
                            exporter.Document = doc;
                            exporter.ShowOptions = false;
                            exporter.Export(SystemClass.General.gblstrExecutableDir + @"\TempHtml.htm");

                            string imageFold = SystemClass.General.gblstrExecutableDir + @"\" + exporter.ImageFolder;
                            // The exporter's image folder can already hold numbered PNGs starting
                            // at 0. The loop finds the first missing number, then steps back one
                            // to use the highest existing file. With 0.png and 1.png present, the
                            // loop stops at 2 and 1.png is used. With none present, i becomes -1,
                            // the Exists check fails and no editor opens.
                            int i = 0;
                            string strpath = imageFold + @"\" + i + ".png";
                            while (System.IO.File.Exists(strpath))
                            {
                                i++;
                                strpath = imageFold + @"\" + i + ".png";
                            }
                            i--;
                            strpath = imageFold + @"\" + i + ".png";

                            if (System.IO.File.Exists(strpath))
                            {
                                // The tag uses the absolute local path, so the editor shows the
                                // image straight from disk.
                                strGridImg = "<img src=\"" + strpath + "\" border=0/>";
                                strXHTML = strXHTML.Replace("$Grid$", strGridImg);
                                objText = new frmTextEditor(strXHTML, filename, strpath, formid);
                                objText.MdiParent = this.MdiParent;
                                objText.Show();
                            }
                        }
                        else
                        {
                            GlobalError.Show("AnotherTempPrn", "Print Template", System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                }
            }
            else
            {
                GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Emails or schedules one grid as a file. The WMI query is used only to learn whether at
        /// least one printer is installed. Without one, no file is written and the PrnForEmail
        /// message is shown. The file name is ReportName plus two-digit day, month and year, then
        /// hour, minute, second and millisecond with no padding. At 9:07:03.045 the time part is
        /// 97345.
        /// </summary>
        public void SendData(BrironexFlexGrid dg, string Caption)
        {
            try
            {
                bool isPrinter = false;
                // Any failure connecting to WMI or querying printers throws into the catch below,
                // so nothing is exported.
                ManagementScope ms = new ManagementScope(@"\root\cimv2");
                ms.Connect();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Printer");

                foreach (ManagementObject printer in searcher.Get())
                {
                    isPrinter = true; ;
                    break;
                }

                if (isPrinter == true)
                {
                    string strFileName;
                    strFileName = ReportName + DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0')+ DateTime.Today.Date.Year.ToString().Remove(0,2).PadLeft(2, '0')+ DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString();
                    // Colons become spaces and slashes are removed before the name is placed in
                    // SWILTemp under the executable directory. The extension is added per format
                    // below.
                    strFileName = General.gblstrExecutableDir + @"\SWILTemp\" + strFileName.Replace(":", " ").Replace("/", "");

                    string strpath;
                    // Grid preparation is paired with DesetGrid after the switch, so the export
                    // sees the prepared grid and mailing happens after it is reset.
                    SetGridForExportToExcel(dg);


                    // AttachmentType picks the writer and extension. Any value not listed falls to
                    // Excel, the same as "XLS".
                    switch (this.AttachmentType)
                    {
                        case "HTM":
                            strpath = strFileName + ".htm";
                            dg.ExportToHtml(strpath);
                            break;
                        case "PDF":
                            strpath = strFileName + ".pdf";
                            dg.ExportToPdf(strpath);
                            break;
                        case "RTF":
                            strpath = strFileName + ".rtf";
                            dg.SaveGrid(strpath, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            break;
                        case "XLS":
                            strpath = strFileName + ".xls";
                            dg.SaveGrid(strpath, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);

                            break;
                        case "TXT":
                            strpath = strFileName + ".txt";
                            dg.SaveGrid(strpath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            break;
                        case "XML":
                            strpath = strFileName + ".xml";
                            // The XML case writes dsReport with its schema rather than the grid,
                            // so it carries every table and column of the dataset, not just the
                            // visible grid columns.
                            this.dsReport.WriteXml(strpath,XmlWriteMode.WriteSchema);
                            break;
                        default:
                            strpath = strFileName + ".xls";
                            dg.SaveGrid(strpath, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            break;
                    }
                    DesetGrid(dg);
                    // A scheduled run passes the file to the mail service with mode 'E',
                    // ScheduleEMailID and ScheduleMessage. An interactive run opens frmMail on the
                    // file instead.
                    if (ScheduleReport)
                    {
                        this.objSendMail.wsMailScheduleForRpt(strpath, this.ScheduleID, this.ScheduleEMailID, this.ScheduleMessage, this.ScheduleStartDate, 'E', FKPartyID, PartyFlagForMail, Environment.MachineName);
                    }
                    else
                    {
                        // PathExist false means the dialog found no file at the path, so the
                        // DataNtFound message is shown instead of the dialog.
                        BaseForms.frmMail objFrmMail = new BaseForms.frmMail(strpath);
                        if (objFrmMail.PathExist == true)
                        {
                            objFrmMail.ShowDialog(this);
                            objFrmMail.Close();
                        }
                        else
                        {
                            GlobalError.Show("DataNtFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                            return;
                        }


                    }
                }
                else
                {
                    GlobalError.Show("PrnForEmail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Every failure here, from WMI to export to the service call, goes to
                // ErrorHandling under the NtValid key with the method name for context.
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_SendData");
            }
        }

        /// <summary>
        /// This is the OLAP version of SendData. It always exports Excel, whatever AttachmentType
        /// holds.
        /// </summary>
        public void SendData(BrironexOLAPPage dg)
        {
            try
            {
                bool isPrinter = false;
                ManagementScope ms = new ManagementScope(@"\root\cimv2");
                ms.Connect();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Printer");

                foreach (ManagementObject printer in searcher.Get())
                {
                    isPrinter = true; ;
                    break;
                }

                if (isPrinter == true)
                {
                    string strFileName;
                    // ".xls" is added before the character replacements. Colons become spaces
                    // below, and slashes also become spaces, where the grid overload removes
                    // slashes.
                    strFileName = ReportName + DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + ".xls";

                    string FileName = strFileName.Replace(":", " ");
                    // The ranges returned by the setup are kept and passed to DesetGrid after
                    // mailing. In the grid overload the reset comes before mailing.
                    var ranges = SetGridForExportToExcel(dg.OlapGrid);
                    dg.OlapGrid.SaveGrid(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + FileName.Replace("/", " "), FileFormatEnum.Excel, FileFlags.IncludeFixedCells);

                    if (ScheduleReport)
                    {
                        // The path is rebuilt with the same replacements as the save call above.
                        // FileName already has colons replaced, so the result matches the saved
                        // file.
                        this.objSendMail.wsMailScheduleForRpt(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + FileName.Replace("/", " ").Replace(":", " "), this.ScheduleID, this.ScheduleEMailID, this.ScheduleMessage, this.ScheduleStartDate, 'E', FKPartyID, PartyFlagForMail, Environment.MachineName);
                    }
                    else
                    {
                        BaseForms.frmMail objFrmMail = new BaseForms.frmMail(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + FileName.Replace("/", " ").Replace(":", " "));
                        if (objFrmMail.PathExist == true)
                        {
                            objFrmMail.ShowDialog(this);
                            objFrmMail.Close();
                        }
                        else
                        {
                            GlobalError.Show("DataNtFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                            return;
                        }
                    }
                    // This reset comes after the mail call or dialog has finished.
                    DesetGrid(dg.OlapGrid, ranges);
                }
                else
                {
                    GlobalError.Show("PrnForEmail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_SendData");
            }

        }

        /// <summary>
        /// Mails a rendered report from a print preview. There is no printer check here, and the
        /// scheduled path is not used. The file name holds only two-digit day, month and year, so
        /// every export on the same day writes to the same path.
        /// </summary>
        public void SendData(C1.Win.C1Preview.C1PrintPreviewControl dg, string Caption)
        {
            try
            {
                string strFileName;
                // The Document is cast to C1Report before rendering to HTML. Any other document
                // type throws, and the catch shows the exception message.
                strFileName = DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + ".htm";

                ((C1.C1Report.C1Report)dg.Document).RenderToFile(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + strFileName, C1.C1Report.FileFormatEnum.HTML);

                BaseForms.frmMail objFrmMail = new BaseForms.frmMail(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + strFileName);
                if (objFrmMail.PathExist == true)
                {
                    objFrmMail.ShowDialog(this);
                    objFrmMail.Close();
                }
                else
                {
                    GlobalError.Show("NoDataFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                GlobalError.Show(ex.Message, "");
            }

        }

        /// <summary>
        /// Shows the print options dialog and copies each choice into the form's print fields.
        /// ShowOption's return value becomes IsDotMatrix. NoOfCols is replaced only when the dialog
        /// gives a positive count, so 0 keeps the earlier value.
        /// </summary>
        private void SetPrintOption()
        {
            frmPrintoptions objPrintOptions = new frmPrintoptions(true, ReportName, IsPrintGroupWsReq, this.IsPrintGroupWs);
            IsDotMatrix = objPrintOptions.ShowOption();
            if (objPrintOptions.NoOfCols > 0)
            {
                NoOfCols = objPrintOptions.NoOfCols;
            }
            IsThermal = objPrintOptions.IsThermal;
            CutCommand = objPrintOptions.CutCommand;
            dlgPrint = objPrintOptions.dlgPrint;
            PrintHeader = objPrintOptions.PrintHeader;
            this.IsPrintGroupWs = objPrintOptions.IsPrintGroupWs;
            this.PrintCompress = objPrintOptions.PrintCompress;
            // Orientation is read from the printer dialog just assigned above, so this line has to
            // stay after the dlgPrint assignment.
            IsPortrait = !this.dlgPrint.PrinterSettings.DefaultPageSettings.Landscape;
            LeftMargin = objPrintOptions.LeftMargin;
            RightMargin = objPrintOptions.RightMargin;
            this.PrintDate = objPrintOptions.PrintDate;
            this.PrintPageNo = objPrintOptions.PrintPageNo;
            this.PrintTime = objPrintOptions.PrintTime;
        }

        /// <summary>
        /// Controls are disabled for the duration of the run. A View pressed while a run is still
        /// going is ignored, so the running report's state is left alone.
        /// </summary>
        public void SetViewData()
        {
            if (this.bgWorker.IsBusy) return;
            EnableControls(false);
            PreSetViewData();

            // Scheduled reports skip the worker. ViewData runs on this thread and
            // RunWorkerCompleted is called directly, so the report is bound and sent before
            // SetViewData returns.
            if (ScheduleReport)
            {
                if (IsValidDate != false)
                {
                    ViewData();
                    this.RunWorkerCompleted();
                }
            }
            else
            {
                // When the worker is already busy, the controls just disabled are re-enabled and
                // no second run starts.
                if (!bgWorker.IsBusy)
                {
                    this.gbGenerate.Visible = true;
                    this.gbGenerate.BringToFront();
                    bgWorker.RunWorkerAsync();
                }
                else
                {
                    this.EnableControls(true);
                }
            }
        }

        /// <summary>
        /// Clears the graph table and axis column names and hides pbRpt. It reads the report type
        /// only when cboReportType is shown, then calls the PreViewData hook as the last step.
        /// </summary>
        private void PreSetViewData()
        {
            this.dtGraph.Clear();
            this.XAxisColumn = "";
            this.YAxisColumn = "";
            this.pbRpt.Visible = false;
            if (this.cboReportType.Visible == true)
            {
                GetReportType();
            }

            PreViewData();
        }

        /// <summary>
        /// Does nothing unless IsValidDate is true. ViewType 'A' binds table 0 to the OLAP page,
        /// 'R' binds the grid and 'P' builds a print report for the preview control. It then runs
        /// PostViewData, adjusts grid captions, and saves and reloads the report's stored
        /// parameters. Finally it places the footer.
        /// </summary>
        public void PostSetViewData()
        {
            if (IsValidDate == true)
            {
                if (this.ViewType == 'A')
                { if (this.dsReport != null) { this.olapRpt.DataSource = dsReport.Tables[0]; } }

                else if (this.ViewType == 'R')
                {
                    if (this.fdgRpt != null && this.dsReport != null && dsReport.Tables.Count > 0)
                    {
                        this.fdgRpt.BindData(this.dsReport, this.dsReport.Tables[0].TableName);
                        // When the data has an ImageID column, the grid switches to owner draw.
                        // The column is added at the end and named if the grid lacks it, then
                        // given its caption and layout. The last column is the one auto-sized,
                        // which is where a newly added ImageID column sits.
                        if (this.dsReport.Tables[0].Columns.Contains("ImageID"))
                        {
                            this.fdgRpt.DrawMode = DrawModeEnum.OwnerDraw;
                            if (!this.fdgRpt.Cols.Contains("ImageID"))
                            {
                                this.fdgRpt.Cols.Add(1);
                                this.fdgRpt.Cols[this.fdgRpt.Cols.Count - 1].Name = "ImageID";
                            }
                            this.fdgRpt.Cols["ImageID"].Caption = "Product Image";
                            this.fdgRpt.Cols["ImageID"].StyleNew.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
                            this.fdgRpt.Cols["ImageID"].ImageAndText = false;
                            this.fdgRpt.AutoSizeCol(this.fdgRpt.Cols.Count - 1);
                        }
                    }
                }

                else if (ViewType == 'P')
                {
                    // The connection string is cleared so the report is driven by the Recordset
                    // set next, table 0 of dsReport.
                    objReport = new BaseForms.Report("REPT", this.RptName, false, IsDotMatrix, 0, this.IsThermal);
                    this.objReport.c1Report1.DataSource.ConnectionString = null;
                    this.objReport.c1Report1.DataSource.Recordset = dsReport.Tables[0];
                    BaseForms.PrintData.ProvidStrConnToExtraFields(this.objReport);
                    this.rptControl.Document = this.objReport.c1Report1;
                }

                PostViewData();

                if (this.ViewType == 'R' && this.fdgRpt.Visible)
                {
                    if (this.fdgRpt.DataSource != null)
                    {
                        // Caption and date-format changes apply only when the bound table has
                        // rows. For a DataSet the check uses table 0.
                        if ((this.fdgRpt.DataSource != null && this.fdgRpt.DataSource.GetType() == typeof(DataTable) && ((DataTable)this.fdgRpt.DataSource).Rows.Count > 0) || ((this.fdgRpt.DataSource.GetType() == typeof(DataSet) || this.fdgRpt.DataSource.GetType().IsSubclassOf(typeof(DataSet))) && ((DataSet)this.fdgRpt.DataSource).Tables[0].Rows.Count > 0))
                        {
                            if (this.fdgRpt.Cols.Contains("VendorInvNo"))
                            {
                                this.fdgRpt.Cols["VendorInvNo"].Caption = "Ref No.";
                            }
                            if (this.fdgRpt.Cols.Contains("VendorInvDate"))
                            {
                                this.fdgRpt.Cols["VendorInvDate"].Caption = "Ref Date";
                            }
                            if (this.fdgRpt.Cols.Contains("DOW"))
                            {
                                this.fdgRpt.Cols["DOW"].Format = SystemClass.General.gblstrDateFormat;
                            }
                            if (this.fdgRpt.Cols.Contains("DOB"))
                            {
                                this.fdgRpt.Cols["DOB"].Format = SystemClass.General.gblstrDateFormat;
                            }

                            this.fdgRpt.Visible = true;
                        }
                        else if (fdgRpt.Rows.Count == fdgRpt.Rows.Fixed && this.fdgRpt.DataSource != null)
                        {
                            // When the grid shows only its fixed rows, the source's table is
                            // cleared by type. Any type that is neither a DataTable nor a DataView
                            // is cast to DataSet.
                            if (this.fdgRpt.DataSource.GetType() == typeof(DataTable))
                            {
                                ((DataTable)this.fdgRpt.DataSource).Clear();
                            }
                            else if (this.fdgRpt.DataSource.GetType() == typeof(DataView))
                            {
                                ((DataView)this.fdgRpt.DataSource).Table.Clear();
                            }
                            else
                            {
                                ((DataSet)this.fdgRpt.DataSource).Tables[0].Clear();
                            }
                        }
                        this.SetGridLayoutAndProp();
                    }
                    this.pbRpt.Visible = false;
                }
                // With IsOnDoubleClick set, the current parameters are not saved, but the stored
                // ones are still read back below.
                if (this.IsOnDoubleClick == false)
                {
                    this.SaveParameters();
                }

                // The saved parameters for ReportName are read after saving, so stored values
                // override what SetPrintOption set. Rows are matched by ParameterName and unknown
                // names are skipped. OnColumn applies only when positive and PrinterName only when
                // non-empty. Every other listed name is assigned whatever its value converts to.
                this.dsParameter = this.objwsGeneral.GetRptParameter(this.ReportName);
                if (this.dsParameter.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i <= this.dsParameter.Tables[0].Rows.Count - 1; i++)
                    {
                        if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "OnColumn")
                        {
                            if (BrironexConvert.ToInt16(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]) > 0)
                            {
                                this.NoOfCols = BrironexConvert.ToInt16(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                            }
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrinterName")
                        {
                            if (BrironexConvert.ToString(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]) != "")
                            {
                                this.dlgPrint.PrinterSettings.PrinterName = BrironexConvert.ToString(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                            }

                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsDotMatrix")
                        {
                            this.IsDotMatrix = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);

                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsThermal")
                        {
                            this.IsThermal = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "CutCommand")
                        {
                            this.CutCommand = BrironexConvert.ToString(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintHeader")
                        {
                            this.PrintHeader = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"].ToString());
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsPortrait")
                        {
                            this.IsPortrait = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"].ToString());
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsPrintGroupWs")
                        {
                            this.IsPrintGroupWs = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintCompress")
                        {
                            this.PrintCompress = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "LeftMargin")
                        {
                            this.LeftMargin = BrironexConvert.ToInt32(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "RightMargin")
                        {
                            this.RightMargin = BrironexConvert.ToInt32(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintDate")
                        {
                            this.PrintDate = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintPageNo")
                        {
                            this.PrintPageNo = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                        else if (this.dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintTime")
                        {
                            this.PrintTime = BrironexConvert.ToBoolean(this.dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                    }
                }
                // The footer takes the location's text only when the location combo is shown and
                // holds a positive id.
                if (this.cboLocation.Visible == true)
                {
                    if (BrironexConvert.ToInt64(this.cboLocation.SelectedValue) > 0)
                    {
                        this.lblFooter.Text = this.cboLocation.SelectedItem;
                    }
                }

                if (this.ViewType == 'R')
                {
                    this.lblFooter.BringToFront();
                    // The footer sits 5 pixels below the grid's bottom edge. A grid at Y 40 with
                    // height 300 puts it at Y 345.
                    this.lblFooter.Location = new Point(0, BrironexConvert.ToInt16(this.fdgRpt.Size.Height) + BrironexConvert.ToInt16(this.fdgRpt.Location.Y) + 5);
                }
            }
        }

        /// <summary>
        /// Works only on the form's direct child controls. The disable call skips fdgRpt,
        /// tsRptBase, gbBase and controls already disabled, so the enable call does not turn on
        /// controls that were off before.
        /// </summary>
        private void EnableControls(bool IsEnable)
        {
            if (IsEnable == false)
            {
                // The array is sized to all child controls, and its unfilled slots stay null. Each
                // disable call replaces the list kept from the previous one.
                this.disabledControls = new System.Windows.Forms.Control[this.Controls.Count];
                int i = 0;
                foreach (System.Windows.Forms.Control ctl in this.Controls)
                {
                    if (ctl.Enabled == true && ctl.Name != "fdgRpt" && ctl.Name != "tsRptBase" && ctl.Name != this.gbBase.Name)
                    {
                        ctl.Enabled = IsEnable;
                        disabledControls[i] = ctl;
                        i++;
                    }
                }
            }
            else
            {
                // Only controls recorded by the last disable call are re-enabled. Null slots are
                // skipped.
                foreach (System.Windows.Forms.Control ctl in disabledControls)
                {
                    if (ctl != null)
                    {
                        ctl.Enabled = IsEnable;
                        // Focus is set on each control in turn, so the last recorded control ends
                        // up with the focus.
                        ctl.Focus();
                    }
                }
            }
        }

    }
}

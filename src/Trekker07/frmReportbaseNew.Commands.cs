/*
 * Handles the ribbon and keyboard commands of the report form and routes each one to the view
 * chosen by ViewType: 'R' for the flex grid fdgRpt, 'A' for the olap grid and 'P' for the loaded
 * report document. Format printing stores the chosen format and builds a fresh DataSet. That
 * DataSet holds a one-row tblValues table with the current ribbon filter inputs, followed by
 * copies of the report tables. The column option dialog writes the visible and print column lists
 * through objwsGeneral, keyed by grid and report name. BaseViewData checks the date range and the
 * report lock date before it calls SetViewData.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using SystemClass;
using GeneralClass;
using BrironexControls;
using wsTrekkerWinServices;
using BaseForms;
using ReportBase;
using Trekker07.Custom_Controls;

namespace Trekker07
{
	public partial class frmReportbaseNew:frmBaseC1Form
	{
		/// <summary>
		/// Focus goes to the ribbon and then to its first child control, so keyboard navigation
		/// starts in the filter area once the form is shown.
		/// </summary>
		private void frmReportbaseNew_Shown(object sender, EventArgs e)
		{
			rbnBase.Focus();
			if (rbnBase.Controls.Count > 0)
			{
				rbnBase.Controls[0].Focus();
			}
		}

        /// <summary>
        /// Runs before the focused control sees the key, and returning true consumes the key.
        /// Escape is checked for the chart first, so Escape closes an open chart even when the
        /// ribbon holds focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return acts like Tab only while the ribbon contains focus, so Return inside the grid
            // still reaches the base handling.
            if ((keyData == Keys.Tab || keyData == Keys.Return) && rbnBase.ContainsFocus)
            {
                SelectNextControl(this.ActiveControl, true, false, true, true);
                return true;
            }

            // Backward navigation is not limited to the ribbon; Shift+Tab moves to the previous
            // tab stop anywhere on the form, wrapping at the ends.
            if (keyData == (Keys.Tab | Keys.Shift))
            {
                SelectNextControl(this.ActiveControl, false, false, true, true);
                return true;
            }

            if (keyData == Keys.Escape && chtBase.Visible)
            {
                CloseGraph();
                return true;
            }
            // Escape from the ribbon hands focus to whichever view matches ViewType. Any other
            // ViewType falls back to fdgRpt, which may be null.
            if (keyData == Keys.Escape && rbnBase.ContainsFocus)
            {
                if (ViewType == 'A')
                {
                    olapRpt.Focus();
                }
                else if (ViewType == 'P')
                {
                    rptControl.Focus();
                }
                else
                {
                    if (fdgRpt != null)
                    {
                        fdgRpt.Focus();
                    }
                }
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
		public override void BaseInformation()
		{
			// HelpFormName is set before the base call, so the base routine sees it. An empty
			// RptName keeps the existing value.
			if (RptName != "")
			{
				this.HelpFormName = RptName;
			}
			base.BaseInformation();
		}
		
		private void tsbPrint_Click(System.Object sender, System.EventArgs e)
		{
			 PrintData(false);
		}
		private void tsbPrintTemplate_Click(System.Object sender, System.EventArgs e)
		{
			 PrintTemplate();
		}
		private void tsbPreview_Click(System.Object sender, System.EventArgs e)
		{
			PrintData(true);
		}
		private void tsbSaveColumn_Click(System.Object sender, System.EventArgs e)
		{
			this.SetGridLayOut();
		}
		private void tsbSetGridLayout_Click(System.Object sender, EventArgs e)
		{
			this.BaseSetColumns(sender, e);
		}
		private void tsbPrintOption_Click(System.Object sender, System.EventArgs e)
		{
			 this.SetPrintOption();
		}
		private void tsbEmail_Click(System.Object sender, System.EventArgs e)
		{
			this.EmailData(sender, e);
		}
		private void tsbExportExcel_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportExcelData(sender, e);
		}
		private void tsbExportExcelx_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportExcelxData(sender, e);
		}
		private void tsbExportText_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportTextData(sender, e);
		}
		private void tsbExportPDF_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportPdfData(sender, e);
		}
		private void tsbExportHTML_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportHtmlData(sender, e);
		}
		private void tsbExportXML_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportXmlData(sender, e);
		}
		private void tsbExportRTF_Click(System.Object sender, System.EventArgs e)
		{
			this.ExportRtfData(sender, e);
		}
		private void tsbExportAdvanceOptions_Click(System.Object sender, System.EventArgs e)
		{
			this.AdvancedOptionData(sender, e);
		}
		private void rbtnFind_Click(Object sender, EventArgs e)
		{
			this.FindData(sender,e);
		}
		private void dlgSave_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Records the file name chosen in the save dialog in Path, where the export routines
			// can pick it up.
			this.Path=this.dlgSave.FileName.ToString();
		}
        private void rbtnPrintChart_Click(Object sender, System.EventArgs e)
		{
			PrintChart();
		}
        private void rbtnPrintFormat_Click(Object sender, EventArgs e)
        {
            PrintFormat(false);
        }
        private void rbtnPreviewFormat_Click(Object sender, EventArgs e)
        {
            PrintFormat(true);
        }
        /// <summary>
        /// Requires report rows and a chosen format. SetFormatParam stores the choice first.
        /// SetParameterValues then adds tblValues to the new dsM before any report table is copied
        /// in. Each table is copied because a DataTable can belong to only one DataSet, and adding
        /// dsReport's own tables would throw. Any exception, including one from the service calls,
        /// ends in the catch message.
        /// </summary>
        public virtual void PrintFormat(bool IsPrintPreview)
        {
            try
            {
                if (dsReport != null && dsReport.Tables[0].Rows.Count > 0)
                {
                    if (cboFormat.SelectedItem != "")
                    {
                        SetFormatParam();
                        DataSet dsM = new DataSet();
                        SetParameterValues(dsM);
                        foreach (DataTable dt in dsReport.Tables)
                        {
                            dsM.Tables.Add(dt.Copy());
                        }
                        // The format is loaded under the "REPT" alias by its selected name.
                        // IsDotMatrix is passed along so the report can pick the matching printer
                        // mode.
                        BaseForms.Report objFormatReport = new BaseForms.Report("REPT", this.cboFormat.SelectedItem, false, IsDotMatrix);
                        BaseForms.PrintData.Print(objFormatReport, IsPrintPreview, "REPT", 1, 0, false, null, "", dsM, null);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show("Empty", "Format File", "Print Format");
                        return;
                    }
                }
                else
                {
                    SystemClass.GlobalError.Show("PrintData", "Report", MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("NtConReqField", ex, true, "Format not Contain Required Fields", "SetPrint");
            }
        }
        /// <summary>
        /// Clears every row of dsParameter and writes a single row: the report name, the combo's
        /// control name as the parameter name, the selected value as a string, and the current
        /// user. The row is then sent through wsSetRptParameter. Tables[0] must already have these
        /// columns.
        /// </summary>
        private void SetFormatParam()
        {
            dsParameter.Clear();
            
            DataRow dr = dsParameter.Tables[0].NewRow();
            dr["ReptName"] = ReportName;
            dr["ParameterName"] = cboFormat.Name;
            dr["ParameterValue"] = GeneralClass.BrironexConvert.ToString(cboFormat.SelectedValue);
            dr["FKUserID"] = General.gblstrUserID;
            dsParameter.Tables[0].Rows.Add(dr);
            objwsGeneral.wsSetRptParameter(dsParameter);
        }
        private void rbtnSetFormat_Click(Object sender, System.EventArgs e)
        {
            SetFormat();
        }
        private void SetFormat()
        {
            // SetHeaderForAnalysis may fill HeaderText from the date pickers as a side effect,
            // even though its return value is not used here.
            this.SetHeaderForAnalysis();
            if (this.cboFormat.SelectedItem != "")
            {
                // Looks up the format file for the "REPT" alias and the selected format, then
                // reads the Format column of the first returned row.
                DataSet ds= objwsGeneral.wsGetFormatFileByTranAlias("REPT", this.cboFormat.SelectedItem);
                string strFormat = ds.Tables[0].Rows[0]["Format"].ToString();
            }
           
        }
        /// <summary>
        /// Does nothing if tblValues already exists, so a DataSet is only filled once. Otherwise it
        /// walks the visible tabs, then the visible groups other than the format group, then the
        /// visible items, all in ribbon order. Each recognised input adds one string column holding
        /// its current state. Example: a visible checkbox followed by a text box gives columns
        /// Value1 and Value2. Reordering or hiding ribbon items therefore shifts which Value column
        /// a format reads.
        /// </summary>
        public void SetParameterValues(DataSet dsReportTemp)
        {
            if (!dsReportTemp.Tables.Contains("tblValues"))
            {
                DataTable dtVal = new DataTable();
                dtVal.TableName = "tblValues";
                dsReportTemp.Tables.Add(dtVal);
                DataRow drVal = dtVal.NewRow();
                dtVal.Rows.Add(drVal);
                // j starts at 1 and advances only when a column is added, so the column names run
                // without gaps.
                int j = 1;
                foreach (RibbonTab tabTemp in this.rbnBase.Tabs)
                {
                    if (tabTemp.Visible)
                    {
                        foreach (RibbonGroup objTemp in tabTemp.Groups)
                        {
                            if (objTemp.Visible && objTemp.Name != this.rgbFormat.Name)
                            {
                                foreach (RibbonItem item in objTemp.Items)
                                {
                                    if (item.Visible)
                                    {
                                        if (item is BrironexRibbonCheckBox)
                                        {
                                            DataColumn dc1 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc1);
                                            j++;
                                            drVal[dc1] = ((BrironexRibbonCheckBox)item).Checked;
                                        }
                                        else if (item is BrironexRibbonTextBox)
                                        {
                                            DataColumn dc2 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc2);
                                            j++;
                                            drVal[dc2] = ((BrironexRibbonTextBox)item).Text;
                                        }
                                        else if (item is BrironexRibbonComboBox)
                                        {
                                            DataColumn dc3 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc3);
                                            j++;
                                            drVal[dc3] = ((BrironexRibbonComboBox)item).Text;
                                        }
                                        else if (item is BrironexComboBoxHost)
                                        {
                                            DataColumn dc4 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc4);
                                            j++;
                                            drVal[dc4] = ((BrironexComboBoxHost)item).SelectedItem;
                                        }
                                        else if (item is BrironexRadioButtonHost)
                                        {
                                            DataColumn dc5 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc5);
                                            j++;
                                            drVal[dc5] = ((BrironexRadioButtonHost)item).Checked;
                                        }
                                        // A separate if chain begins here, so the host types below
                                        // are tested on their own and not as alternatives to the
                                        // ribbon types above.
                                        if (item is BrironexCheckBoxHost)
                                        {
                                            DataColumn dc7 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc7);
                                            j++;
                                            drVal[dc7] = ((BrironexCheckBoxHost)item).Checked;
                                        }
                                        else if (item is BrironexTextBoxHost)
                                        {
                                            DataColumn dc8 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc8);
                                            j++;
                                            drVal[dc8] = ((BrironexTextBoxHost)item).Text;
                                        }
                                        else if (item is RibbonDatePicker)
                                        {
                                            DataColumn dc10 = new DataColumn("Value" + j, System.Type.GetType("System.String"));

                                            dtVal.Columns.Add(dc10);
                                            j++;
                                            drVal[dc10] = ((RibbonDatePicker)item).Text;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
		private void	btnView_Click(Object sender, System.EventArgs e)
		{
            BaseViewData();
		}
        /// <summary>
        /// In schedule mode the filter parameters are saved and the form closes without loading
        /// data. Otherwise the graph state is reset and the cancel button enabled before
        /// validation. IsValidDate is set on every path, so later code can read the outcome.
        /// </summary>
        public void BaseViewData()
        {
            if (ToScheduleReport)
            {
                SaveParameters();
                this.Close();
                return;
            }
            rbnBase.Focus();
            this.GraphPressed = true;
            this.CTMSItemGraph.Checked = false;
            btnCancelReport.Enabled = true;
            if (IsfdgRptVisible)
            {
                this.fdgRpt.Visible = true;
            }
            // The From/To check applies only while the date range group is visible; without it,
            // loading goes ahead directly.
            if ((this.rgbDateRange.Visible && this.dtpFromDate.Value <= this.dtpToDate.Value)
                        || this.rgbDateRange.Visible == false)
            {
                if (this.rgbDateRange.Visible)
                {
                    // DateTime.MinValue means no lock date is set. With lock date D, a From date
                    // equal to D is rejected, and D plus one day is accepted.
                    if (General.gbldtRptLockDate.Date != DateTime.MinValue.Date)
                    {
                        if (BrironexConvert.ToDateTime(this.dtpFromDate.Value).Date <= General.gbldtRptLockDate.Date)
                        {
                            GlobalError.Show("RptSecChkFail", "Invalid Date", MessageBoxButtons.OK);
                            IsValidDate = false;
                            return;
                        }
                        else
                        {
                            IsValidDate = true;
                            SetViewData();
                            return;
                        }
                    }
                }
                IsValidDate = true;
                SetViewData();
                return;
            }
            IsValidDate = false;
            // Reached only when the date range is visible and From is later than To.
            GlobalError.Show("NtGrethen", "FromDate", "ToDate", "Invalid Date Range");
        }
		private void fdgRpt_BeforeDoubleClick(Object sender, C1.Win.C1FlexGrid.BeforeMouseDownEventArgs e)
		{
			// Cancels the grid's built-in double-click handling on cells and column headers. The
			// form's own response comes through fdgRpt_CallDoubleClick instead.
			C1.Win.C1FlexGrid.HitTestInfo objHTInfo;
			objHTInfo = fdgRpt.HitTest(e.X, e.Y);
			if (objHTInfo.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell || objHTInfo.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.ColumnHeader)
			{
				e.Cancel = true;
			}
		}
		private void fdgRpt_CallDoubleClick(Object sender, EventArgs e)
		{
			this.OnDoubleClick();
        }
        private void fdgRpt_MouseUp(Object sender, MouseEventArgs e)
        {
            this.frmReportbaseNew_MouseUp(sender, e);
        }
        private void fdgRpt_OwnerDrawCell(Object sender, OwnerDrawCellEventArgs e)
        {
            // Replaces the text of a non-blank ImageID cell in a data row with an image loaded by
            // that id. The row height is set to the global image size only when an image actually
            // loads. The ImageID column must exist in the first report table.
            if (dsReport!=null&&dsReport.Tables.Count > 0 && dsReport.Tables[0].Columns.Contains("ImageID") && e.Row >= fdgRpt.Rows.Fixed && e.Col == fdgRpt.Cols.IndexOf("ImageID") && BrironexConvert.ToString(fdgRpt[e.Row, e.Col]).Trim() != "")
            {
                e.Text = "";
                e.Image = UIGeneral.LoadImage(BrironexConvert.ToInt64(fdgRpt[e.Row, e.Col]), true);
                if (e.Image != null)
                {
                    fdgRpt.Rows[e.Row].Height = General.gblintImageSize;
                }
            }
            // Called for every cell, so overrides of OwnerDrawCell can draw on top of the image
            // handling above.
            this.OwnerDrawCell(sender, e);
        }
		private void fdgRpt_MouseDown(Object sender, MouseEventArgs e)
		{
			// Moves the current row to the row under the pointer, so handlers that run later in
			// the same click act on the clicked row.
			fdgRpt.Row = fdgRpt.MouseRow;
		}
		private void fdgRpt_BeforeSort(System.Object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			// Sorting is refused on columns that allow editing.
			if (fdgRpt.Cols[e.Col].AllowEditing==true)
				e.Cancel = true;
		}
		public virtual void SetFormLoad()
		{
		}
		public virtual void SetForm()
		{
		}
		/// <summary>
		/// 'R' prints the grid, 'A' prints the olap grid and 'P' prints the loaded report document;
		/// with IsPreview each is shown in a preview instead.
		/// </summary>
		public virtual void PrintData(bool IsPreview)
		{
			// Any ViewType other than 'R', 'A' or 'P' prints nothing.
			if (ViewType == 'R')
			{
				this.PrintData(fdgRpt, IsPreview);
			}
			else if (ViewType == 'A')
			{
				// Needs a data source and at least one non-fixed row. Rows.Count includes the
				// fixed header rows, so they are subtracted.
				if (olapRpt.OlapGrid.DataSource != null && olapRpt.OlapGrid.Rows.Count - olapRpt.OlapGrid.Rows.Fixed > 0)
				{
					string strRptHeader = this.SetHeaderForAnalysis();
					string strFooter = "";
					// No footer is added when the label is empty or still shows the literal text
					// "brironexLabel1".
					if (lblFooter.Text != "brironexLabel1" && lblFooter.Text != "")
					{
						strFooter = "Location: " + this.lblFooter.Text + NewLineAdd(1);
					}
                    try
                    {
                        // Dot matrix and thermal printers take the text printer path. Any
                        // exception in the three branches falls back to a print preview.
                        if (IsDotMatrix||IsThermal)
                        {
                            Pd_DosPrinterAnalysis(olapRpt.OlapGrid, IsPreview);
                        }
                        else if (IsPreview == true)
                        {
                            BaseForms.PrintData.PrintPreview(olapRpt, strRptHeader, strFooter, ReportName, true);
                        }
                        else
                        {
                            BaseForms.PrintData.Print(olapRpt, strRptHeader, strFooter, ReportName, true);
                        }
                    }
                    catch
                    {
                        BaseForms.PrintData.PrintPreview(olapRpt, strRptHeader, strFooter, ReportName, true);
                    }

				}
				else
				{
					// The message takes at most the first 30 characters of the form title;
					// Math.Min keeps Substring in range for shorter titles.
					SystemClass.GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
					return;
				}
			}
			else if (ViewType == 'P')
			{
				// Acts only when the report object, its C1 report and its document all exist.
				// Otherwise nothing happens and no message is shown.
				if (objReport != null && objReport.c1Report1 != null && objReport.c1Report1.Document != null)
				{
					if (IsPreview)
					{
						PrintPreviewDialog preDialog = new PrintPreviewDialog();
						preDialog.Document = objReport.c1Report1.Document;
						preDialog.ShowDialog(this);
					}
					else
					{
						objReport.c1Report1.Document.Print();
					}
				}
			}
		}
		/// <summary>
		/// Needs at least one non-fixed row. The print columns from dtColList are applied and the
		/// header is built before printing. SetColumn is called with the same list afterwards. If
		/// printing throws, the catch shows the printer message, logs the error, and the closing
		/// SetColumn call is skipped.
		/// </summary>
		public void PrintData(BrironexControls.BrironexFlexGrid dg, bool IsPreview)
		{
			string strRptHeader="";
			try
			{
				if (dg.DataSource!= null && dg.Rows.Count- dg.Rows.Fixed > 0)
				{
					this.ReportbaseSetColumn(dg);
					this.SetColumnPrint(dtColList, dg);
					strRptHeader =this.SetRptHeaderToPrint(dg);

					// A grid with a Tag goes to the grouped printing routines only when
					// IsPrintGroupWs is set; every other grid prints directly.
					if (dg.Tag == null || IsPrintGroupWs == false)
					{
                        if (IsDotMatrix || IsThermal)
                        {
                            try
                            {
                                // Grids with a VoucherNarration column get their row heights set
                                // before the text printer output.
                                if (dg.Cols.Contains("VoucherNarration"))
                                {
                                    SetGridRowsHeight(dg);
                                }
                                Pd_DosPrinter(dg, IsPreview);
                            }
                            catch
                            {
                                // A failure on the text printer path falls back to the grid's own
                                // preview dialog, as does a failed direct print below.
                                dg.PrintGrid(ReportName, PrintGridFlags.ShowPreviewDialog, strRptHeader, SetFooter());
                            }
                        }
                        else if (IsPreview)
                        {
                            dg.PrintGrid(ReportName, PrintGridFlags.ShowPreviewDialog, strRptHeader, SetFooter());
                        }
                        else
                        {
                            try
                            {
                                dg.PrintGrid(ReportName, PrintGridFlags.None, strRptHeader, SetFooter());
                            }
                            catch
                            {
                                dg.PrintGrid(ReportName, PrintGridFlags.ShowPreviewDialog, strRptHeader, SetFooter());
                            }
                        }
                       
					}
					else
					{
						if (IsPreview)
						{
							PrintPreviewDataGroupWs();
						}
						else
						{
							PrintDataGroupWs();
						}
					}
					this.SetColumn(dtColList, dg);
				}
				else
				{
					if (IsPreview)
					{
						SystemClass.GlobalError.Show("NoPrevw", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
					}
					else
					{
						SystemClass.GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
					}
				}
			}
			catch (Exception ex)
			{
				SystemClass.GlobalError.Show("PrnInstled", "Report Printing", MessageBoxButtons.OK);
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, false, ex.Message, "frmReportbase_PrintPreviewData");
			}
		}
		public virtual void PrintChart()
		{
			this.chtBase.PrintChart(C1.Win.C1Chart.PrintScaleEnum.PrintPreview);
		}
		/// <summary>
		/// HeaderText is built from the date pickers only while it is empty and the date range is
		/// visible, so later calls reuse the first header. The result is ReportName, one line break
		/// and the header.
		/// </summary>
		private string SetHeaderForAnalysis()
		{
			if (this.HeaderText == "" && this.rgbDateRange.Visible)
			{
				this.HeaderText = SetReportHeader(dtpFromDate, dtpToDate);
			}
			return ReportName + this.NewLineAdd(1) + this.HeaderText;
		}
		public virtual void PrintTemplate()
		{
			string strXHTML = "";
			long formid = 0;
			string strGridImg = "";
			string filename = "";
			// A new text editor service is created on each call, and dsText is taken from it.
			objWsTextEditor = new wsTrekkerWinServices.wsTextEditor();
			dsText = objWsTextEditor.dsText;
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			// The check compares exact types, so a control derived from BrironexFlexGrid is
			// rejected with the grid selection message.
			if (this.ActiveControl.GetType() == typeof(BrironexControls.BrironexFlexGrid))
			{
				GetReportImg(ref strXHTML, ref formid, ref strGridImg, ref filename, (BrironexControls.BrironexFlexGrid)this.ActiveControl);
			}
			else
			{
				SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
			}
		}
		public virtual void SetColumnData(Object sender, System.EventArgs e)
		{
            this.SetColumnData(this.Controls);
		}
		/// <summary>
		/// Nothing happens unless dtColList has more than one row. The RowFilter is cleared so the
		/// dialog lists every column. Save updates column visibility and stores comma-separated
		/// lists with a trailing comma, such as "Code,Name,", keyed by grid name plus report name.
		/// Restore deletes the stored document file and the parameters for the current user.
		/// </summary>
		public virtual void SetColumnData(BrironexControls.BrironexFlexGrid dgPOPrint)
		{
			if (dtColList.Rows.Count > 1)
			{
				string strPrint = "";
				string strDispalyColumns = "";
				dtColList.DefaultView.RowFilter = "";
				frmPrintOptionWindow frmPrintOptionWindowObj = new frmPrintOptionWindow(dtColList);
				frmPrintOptionWindowObj.ShowDialog(this);
				if (frmPrintOptionWindowObj.IsSave)
				{
					if (dgPOPrint.Cols.Count > 0)
					{
						//save gridsetting for user
						dtColList = frmPrintOptionWindowObj.GetMyTable();
						// Each row is wrapped in its own empty catch, so a row with a missing or
						// bad value is skipped and the remaining rows are still processed.
						foreach (DataRow dr in dtColList.Rows)
						{
							try{
							if (BrironexConvert.ToBoolean(dr["Visible"]) == true)
							{
								if (dgPOPrint.Cols.Contains(dr["FieldName"].ToString()))
								{
									// The name is matched with spaces removed and in upper case,
									// so "Sale Rate" becomes "SALERATE" and matches. Such a column
									// is shown only for admins or purchase managers, or when it is
									// already visible.
									if (dr["FieldName"].ToString().Replace(" ","").ToUpper().Contains("SALERATE") || dr["FieldName"].ToString().Replace(" ", "").ToUpper().Contains("COSTRATE"))
									{
										dgPOPrint.Cols[dr["FieldName"].ToString()].Visible = General.gblboolIsAdmin || General.gblboolIsPurchaseManager || dgPOPrint.Cols[dr["FieldName"].ToString()].Visible;
									}
									else
									{
										dgPOPrint.Cols[dr["FieldName"].ToString()].Visible = true;
									}
								}
								// A field goes into the display list when it is marked visible and
								// has a name and caption, even if the grid has no such column.
								if (this.ReportName != "" && dr["FieldName"].ToString() != "" && dr["Caption"].ToString() != "")
								{
									strDispalyColumns = strDispalyColumns + dr["FieldName"].ToString() + ",";
								}
							}
							else
							{
								if (dgPOPrint.Cols.Contains(dr["FieldName"].ToString()))
								{
									dgPOPrint.Cols[dr["FieldName"].ToString()].Visible = false;
								}
							}
							if (BrironexConvert.ToBoolean(dr["Print"]) == true && this.ReportName != "" && dr["FieldName"].ToString() != "" && dr["Caption"].ToString() != "")
							{
								strPrint = strPrint + dr["FieldName"].ToString() + ",";
							}
								}
								catch 
								{
								}
						}
						if (this.ReportName != "")
						{
							this.objwsGeneral.wsSetRptParameter(new string[] { "VisibleColumn" }, new object[] { strDispalyColumns }, dgPOPrint.Name + this.ReportName, frmPrintOptionWindowObj.SetAsDefault);
							this.objwsGeneral.wsSetRptParameter(new string[] { "PrintColumn" }, new object[] { strPrint }, dgPOPrint.Name + this.ReportName, frmPrintOptionWindowObj.SetAsDefault);
						}
						
					}
				}
				else if (frmPrintOptionWindowObj.IsRestore)
				{
					// The recent document key also includes the parent control's name, unlike the
					// parameter key below.
					this.objwsGeneral.wsDeleteRecentDocFile(dgPOPrint.Parent.Name + dgPOPrint.Name + this.ReportName);
					this.objwsGeneral.wsDeleteRptParameter(dgPOPrint.Name + this.ReportName, General.gblstrUserID);
				}
			}
		}
        /// <summary>
        /// The column list is rebuilt from the typed report schema before the dialog opens. On
        /// save, only the Visible flag decides the list, which is stored as VisibleColumn under
        /// ReportName alone and without SetAsDefault. Restore clears both stores under ReportName.
        /// </summary>
        public virtual void SetColumnData()
        {
            this.SetColumnList();
            if (dtColList.Rows.Count > 1)
            {
                string strPrint = "";
                dtColList.DefaultView.RowFilter = "";
                frmPrintOptionWindow frmPrintOptionWindowObj = new frmPrintOptionWindow(dtColList);
                frmPrintOptionWindowObj.ShowDialog(this);
                if (frmPrintOptionWindowObj.IsSave)
                {
                        //save gridsetting for user
                        dtColList = frmPrintOptionWindowObj.GetMyTable();
                        foreach (DataRow dr in dtColList.Rows)
                        {
                            try
                            {
                                
                                if (BrironexConvert.ToBoolean(dr["Visible"])==true && this.ReportName != "" && dr["FieldName"].ToString() != "" && dr["Caption"].ToString() != "")
                                {
                                    strPrint = strPrint + dr["FieldName"].ToString() + ",";
                                }
                            }
                            catch
                            {
                            }
                        }
                        if (this.ReportName != "")
                        {
                            this.objwsGeneral.wsSetRptParameter(new string[] { "VisibleColumn" }, new object[] { strPrint }, this.ReportName, false);
                         }

                    }
                else if (frmPrintOptionWindowObj.IsRestore)
                {
                    this.objwsGeneral.wsDeleteRecentDocFile(this.ReportName);
                    this.objwsGeneral.wsDeleteRptParameter(this.ReportName, General.gblstrUserID);
                }
            }
        }
        /// <summary>
        /// Adds one row per column of the dtProdWiseReport schema. The caption falls back to the
        /// column name, and the fifth value is whether the olap raw grid has that column. The
        /// values are positional, so their order must follow the column order of dtColList.
        /// </summary>
        public virtual void SetColumnList()
        {
            dtColList.Clear();
            ReportBase.dtProdWiseReport objTemp = new ReportBase.dtProdWiseReport();
            foreach (DataColumn dc in objTemp.Columns)
            {
                var newRow = new object[] { dc.ColumnName, dc.Caption == "" ? dc.ColumnName : dc.Caption, dc.MaxLength.ToString(), "",
                                                this.olapRpt.RawDataGrid.Cols.Contains(dc.ColumnName )==true?true:false,true,0,true};
                dtColList.Rows.Add(newRow);
            }
            objTemp = null;
        }
		/// <summary>
		/// Searches tab pages, tab controls and group boxes recursively and opens the column dialog
		/// for a focused grid that has a data source. Grids inside any other kind of container are
		/// not reached.
		/// </summary>
		public void SetColumnData(Control.ControlCollection conCollection)
		{
			foreach (Control c in conCollection)
			{
				if (c is BrironexControls.BrironexFlexGrid)
				{
					BrironexControls.BrironexFlexGrid dg = (BrironexControls.BrironexFlexGrid)c;
					if (c.Focused == true && dg.DataSource != null)
					{
                        ReportbaseSetColumn(dg);
						this.SetColumnData(dg);
					}
				}
				else if (c is TabPage)
				{
					SetColumnData(c.Controls);
				}
				else if (c is BrironexControls.BrironexTabControl)
				{
					SetColumnData(c.Controls);
				}
                else if (c is GroupBox)
                {
                    SetColumnData(c.Controls);
                }
			}
		}
		public virtual void EmailData(Object sender, System.EventArgs e)
		{
			this.SendData(sender, e);
		}
		public virtual void SendData(Object sender, System.EventArgs e)
		{
			// Sends fdgRpt, the olap control or the report control according to ViewType; any
			// other value sends nothing.
			if (ViewType == 'R')
			{
                SendData(fdgRpt, this.ReportName);
			}
			else if (ViewType == 'A')
			{
				this.SendData(olapRpt);
			}
			else if (ViewType == 'P')
			{
                SendData(rptControl, this.ReportName);
			}
		}
		public virtual void ExportExcelData(Object sender, EventArgs e)
		{
			// Each export clears IsFromUpload first, so the shared ExportUpLoad routines see a
			// user export and not an upload.
			IsFromUpload=false;
			this.ExportUpLoadExcelData();
		}
		public virtual void ExportExcelxData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadExcelxData();
		}
		public virtual void ExportTextData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			// The false argument is passed on to the text export routine.
			this.ExportUpLoadTextData(false);
		}
		public virtual void ExportPdfData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadPDFData();
		}
		public virtual void ExportHtmlData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadHTMLData();
		}
		public virtual void ExportXmlData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadXMLData();
		}
		public virtual void ExportRtfData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadRTFData();
		}
		/// <summary>
		/// Calls the same routines as ExportPdfData and ExportHtmlData.
		/// </summary>
		public virtual void ExportPDFData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadPDFData();
		}
		public virtual void ExportHTMLData(Object sender, EventArgs e)
		{
			IsFromUpload = false;
			this.ExportUpLoadHTMLData();
		}
		public virtual void AdvancedOptionData(Object sender, EventArgs e)
		{
			// Always works on fdgRpt, whatever the current ViewType.
			AdvancedOptionData(fdgRpt);
		}
		/// <summary>
		/// Empty hooks for derived report forms; they add no behaviour here.
		/// </summary>
		public virtual void ViewData()
		{
			
		}
		public virtual void PostViewData()
		{
			
		}
		public virtual void PostView()
		{
			
		}
        public virtual void PreViewData()
        {

        }
		public virtual void GraphData()
		{
			// The graph is always built from fdgRpt.
			SetGraphData(fdgRpt);
		}
	}
}

/*
 * Handles the ribbon-driven shell of a report form: keyboard focus between the ribbon and the
 * report view, moving parameter groups between ribbon tabs, routing toolbar and context-menu
 * commands, and starting a report run. A run starts at the View button and goes through
 * BaseViewData, which checks the date range and lock date and sets IsValidDate. SetViewData then
 * disables the parameter controls and calls PreSetViewData and PreViewData, which fill ValueArray.
 * Only after that does ViewData run, either directly for a scheduled report or through bgWorker.
 * Shared state such as ViewType ('A' analysis, 'R' grid, 'P' print view), ParamList, GroupList and
 * the ColumnStrPos/OrderByStrPos slots ties these steps together, so PreViewData must finish
 * before ViewData reads ValueArray.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using C1.Win.C1Report;
using SystemClass;
using BaseForms;
using GeneralClass;
using BrironexControls;
using C1.Win.C1Ribbon;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        #region Base Information

        /// <summary>
        /// Intercepts navigation keys before the focused control sees them. Returning true marks a
        /// key as handled, so base handling and the control itself never receive it. Any other key
        /// goes to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {            
            // Tab and Return move focus forward only while the ribbon holds focus. Elsewhere they
            // reach the focused control normally, so grid editing and text entry keep their usual
            // behaviour.
            if (keyData == Keys.Tab || keyData == Keys.Return)
            {
                if (rbnBase.ContainsFocus)
                {
                    this.SelectNextControl(this.ActiveControl, true, false, true, true);
                    return true;
                }
            }
            // Shift+Tab steps focus backwards from anywhere on the form, not only from the ribbon.
            if (keyData == (Keys.Shift | Keys.Tab))
            {
                this.SelectNextControl(this.ActiveControl, false, false, true, true);
                return true;
            }
            // The chart check comes before the ribbon check, so Escape closes a visible graph even
            // when the ribbon has focus.
            if (keyData == Keys.Escape && this.chtBase.Visible == true)
            {
                CloseGraph();
                return true;
            }
            // Escape from the ribbon returns focus to the view that matches ViewType: the OLAP
            // view for 'A', rptControl for 'P', otherwise the grid. The key counts as handled even
            // when the target control is null and nothing gets focus.
            if (keyData == Keys.Escape && rbnBase.ContainsFocus)
            {
                if (ViewType == 'A')
                {
                    if(olapRpt!=null)
                    olapRpt.Focus();
                }
                else if (ViewType == 'P')
                {
                    rptControl.Focus();
                }
                else
                {
                    if (fdgRpt != null)
                        fdgRpt.Focus();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Uses the report name as the help form name when one is set, before base setup runs.
        /// </summary>
        public override void BaseInformation()
        {
            if (RptName != "")
            {
                HelpFormName = RptName;
            }
            base.BaseInformation();
        }
               
        #endregion

        #region Base Functions

        /// <summary>
        /// Function to Get Location on User Rights
        /// </summary>
        public DataSet SetFilterLocation()
        {
            // Returns a one-table dataset with a single long PKID column. For an admin, or when
            // the user's location list is null, the table stays empty and strFilterLocation keeps
            // its previous value.
            DataSet dsFilterLocation = new DataSet();
            dsFilterLocation.Tables.Add();
            dsFilterLocation.Tables[0].Columns.Add("PKID", typeof(long));
            if (SystemClass.General.gblboolIsAdmin == false && SystemClass.General.gblstrUserLocationID != null)
            {
                Char[] Separator = new char[] { ',' };
                // For example, "3,7" gives two rows with PKID 3 and 7; empty entries are skipped.
                // Each entry is stored in a long column, so it must convert to a number.
                String[] strLocationArr = SystemClass.General.gblstrUserLocationID.Split(Separator, StringSplitOptions.RemoveEmptyEntries);
                foreach (String strLocation in strLocationArr)
                {
                    DataRow drFilter = dsFilterLocation.Tables[0].NewRow();
                    drFilter["PKID"] = strLocation;
                    dsFilterLocation.Tables[0].Rows.Add(drFilter);
                }
                // The location filter is stored as the dataset's XML, so only non-admin users with
                // a location list get a location filter string.
                strFilterLocation = dsFilterLocation.GetXml();
            }
            return dsFilterLocation;
        }

        /// <summary>
        /// Moves ribbon groups from the tab that currently holds the date range group to the newly
        /// selected tab, so one set of parameter controls follows the user between tabs. The view
        /// tab is ignored, and so is the tab already handled (pTabName), which keeps repeated
        /// change events from moving groups twice.
        /// </summary>
        public void rbnBase_SelectedTabChanged(object sender, EventArgs e)
        {
            string strParentTabName = String.Empty;
            string strTabName = Convert.ToString(rbnBase.SelectedTab.Name);
            if (strTabName != rtabView.Name && strTabName != pTabName)
            {
                pTabName = strTabName;
                strParentTabName = rgbDateRange.Tab.Name;
                var index = rbnBase.Tabs.IndexOf(strParentTabName);

                // Groups are first copied into an array because the tab's group collection is
                // changed while they are being moved. The array is sized before any removal, so
                // trailing slots can stay null; the null check further down skips them.
                RibbonGroup[] RGArr = new RibbonGroup[rgbDateRange.Tab.Groups.Count];
                int i = 0;
                RibbonTab ptab = rgbDateRange.Tab;
                RibbonTab ctab = rbnBase.SelectedTab;
                // The analysis tab switches to OLAP mode and adds the grid button to the view
                // group. Every other tab goes back to grid mode ('R') and removes that button.
                if (rtabAnalysis != null && ctab == rtabAnalysis)
                {
                    #region Analysis
                    ViewType = 'A';
                    rgbView.Items.Add(tsbGrid);
                    if (fdgRpt != null)
                        fdgRpt.Visible = false;
                    if (olapRpt != null)
                        olapRpt.Visible = true;
                    #endregion Analysis
                }
                else
                {
                    #region View
                    ViewType = 'R';
                    rgbView.Items.Remove(tsbGrid);
                    if (olapRpt != null)
                        olapRpt.Visible = false;
                    if (fdgRpt != null)
                        fdgRpt.Visible = true;
                    #endregion View
                }
                // In multi-tab reports each tab has its own parameter definition. GetParamDetail
                // reloads ParamList, ParamCount and both ValueArray slot positions for the
                // selected tab, and the group moves below follow that reloaded list.
                if (IsMultiTab == true)
                {
                    #region MultiTab

                    objRpt.GetParamDetail(strTabName, ref ParamList, ref ParamCount, ref ColumnStrPos, ref OrderByStrPos);

                    // The view group is taken off the old tab and added at the end of the new one.
                    ptab.Groups.Remove(this.rgbView);
                    ctab.Groups.Add(this.rgbView);
                    
                    // The date range group goes to the front of the new tab. Before that it is cut
                    // down to the from and to pickers.
                    if (ptab.Groups.Contains(rgbDateRange) == true)
                    {
                        RibbonItemCollection items = rgbDateRange.Items;
                        for (int j = items.Count - 1; j >= 0; j--)
                        {
                            // When the date group moves, only the from and to pickers stay in it
                            // (walked backwards, so removing an item skips none).
                            if (items[j].Name != dtpFromDate.Name && items[j].Name != dtpToDate.Name)
                                rgbDateRange.Items.Remove(items[j]);
                        }
                        ptab.Groups.Remove(rgbDateRange);
                        ctab.Groups.Insert(0, rgbDateRange);
                    }
                    foreach (RibbonGroup rgb in ptab.Groups)
                    {
                        RGArr[i] = rgb;
                        i++;
                    }
                    foreach (RibbonGroup rgb in RGArr)
                    {
                        if (rgb != null)
                        {
                            // A group belongs to a parameter when its name equals the parameter's
                            // RibbonGroup, or its ControlType when RibbonGroup is empty. Groups
                            // with no matching parameter stay on the old tab. A positive
                            // GroupSeqNo is used as the insert position only when it is less than
                            // the new tab's group count; otherwise the group goes just before the
                            // view group. For example, GroupSeqNo 2 with four groups already there
                            // inserts at position 2, but with two groups it lands before the view
                            // group.
                            General.ParamStr paramstr= ParamList.Find(x => (x.RibbonGroup == "" ? x.ControlType : x.RibbonGroup) == rgb.Name);
                            if (paramstr != null && !ctab.Groups.Contains(rgb.Name))
                            {
                                ptab.Groups.Remove(rgb);
                                if (paramstr.GroupSeqNo > 0 && ctab.Groups.Count > paramstr.GroupSeqNo)
                                    ctab.Groups.Insert(paramstr.GroupSeqNo, rgb);
                                else
                                    ctab.Groups.Insert(ctab.Groups.IndexOf(rgbView), rgb);
                            }
                        }
                    }
                    // The analysis group is added last on the analysis tab, after the parameter
                    // and view groups.
                    if (ctab == rtabAnalysis)
                    {
                        ctab.Groups.Add(rgbAnalysis);
                    }
                    // Controls are built after the groups are in place. The grid is renamed per
                    // tab (home keeps plain "fdgRpt"), and PreViewData builds its layout key from
                    // fdgRpt.Name, so each tab's grid keeps a separate layout.
                    CreateRibbonControls();
                    if(fdgRpt!=null)
                        fdgRpt.Name = "fdgRpt" + (ctab != rtabHome ? ctab.Name : "");
                    #endregion MultiTab
                }
                else
                {
                    // In single-tab mode every group moves to the new tab. The analysis group
                    // stays on the analysis tab when leaving it and is never added to the home
                    // tab.
                    foreach (RibbonGroup rgb in rgbDateRange.Tab.Groups)
                    {
                        RGArr[i] = rgb;
                        i++;
                    }
                    foreach (RibbonGroup rgb in RGArr)
                    {

                        if (rtabAnalysis != null && ptab == rtabAnalysis && rgb == rgbAnalysis)        //Keep Analysis Group on Analysis TabPage
                        {
                            //do nothing
                        }
                        else
                            ptab.Groups.Remove(rgb);


                        if (ctab == rtabHome && rgb == rgbAnalysis)
                        {
                            //do nothing
                        }
                        else
                        {
                            // On the analysis tab the product, area and station groups are hidden,
                            // and the other groups are inserted before the analysis group. The
                            // view group alone is appended after it. Those groups are made visible
                            // again on any other tab.
                            if (rtabAnalysis != null && ctab == rtabAnalysis)
                            {
                                #region Analysis
                                if (rgb.Name == "rgbProduct" || rgb.Name == "rgbArea" || rgb.Name == "rgbStation" || rgb.Name == "rgbAreaWp" || rgb.Name == "rgbStationWp")
                                {
                                    rgb.Visible = false;
                                }
                                if (rgb != rgbView)
                                    ctab.Groups.Insert(rtabAnalysis.Groups.IndexOf(rgbAnalysis), rgb);     //Insert Remaining Group before Analysis Group
                                else
                                    ctab.Groups.Add(rgb);
                                #endregion Analysis
                            }
                            else
                            {
                                if (rgb.Name == "rgbProduct" || rgb.Name == "rgbArea" || rgb.Name == "rgbStation" || rgb.Name == "rgbAreaWp" || rgb.Name == "rgbStationWp")
                                {
                                    rgb.Visible = true;
                                }
                                ctab.Groups.Add(rgb);        //Insert Remaining Group                                    
                            }
                        }
                    }
                }
                // After a tab switch on a loaded report, the current and previous group-on columns
                // are taken out of GroupList. Each array is read as null-terminated, so removal
                // stops at the first null entry.
                if (dsReport != null)
                {
                    if (PGroupOn != null && PGroupOn.Length > 0)
                    {
                        foreach (String item in PGroupOn)
                        {
                            if (item == null)
                                break;
                            GroupList.Remove(item);
                        }
                    }

                    if (GroupOn != null && GroupOn.Length > 0)
                    {
                        foreach (String item in GroupOn)
                        {
                            if (item == null)
                                break;
                            GroupList.Remove(item);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Both handlers do nothing once the date picker is disposed or when the form has no series
        /// button, so late combo events during teardown or on forms without series selection are
        /// ignored.
        /// </summary>
        private void frmReportBase_SelectionChangeCommit(object sender, EventArgs e)
        {
            if (dtpFromDate.IsDisposed == false && this.btnSeries != null)
            {
                GetTranName();
            }
        }

        private void frmReportBase_SelectionChangeCommitDtl(object sender, EventArgs e)
        {
            if (dtpFromDate.IsDisposed == false && this.btnSeries != null)
            {
                GetTranNameDtl();
            }
        }
        /// <summary>
        /// Clears any cached series filter and series data, so the series button reloads for the
        /// newly chosen transaction type. Columns 2 and 4 come from the cboTranType column layout.
        /// </summary>
        public void GetTranName()
        {
            this.btnSeries.strFilterSeries = ""; // To reset the filter.
            this.btnSeries.dsSeries = null; // To reset the Series.
            this.btnSeries.TranAlias = BrironexConvert.ToString(cboTranType.Columns[2].Value); // To set the Tran Alias, to get the series name.
            this.btnSeries.DocType = BrironexConvert.ToString(cboTranType.Columns[4].Value);
        }

        /// <summary>
        /// Detail variant of GetTranName. It also clears the button's filter table and reads fixed
        /// column positions 2, 3, 4, 8 and 9 of cboTranTypeDtl, so a change to that combo's column
        /// order changes these values.
        /// </summary>
        public void GetTranNameDtl()
        {
            this.btnSeries.strFilterSeries = ""; // To reset the filter.
            this.btnSeries.dsSeries = null; // To reset the Series.
            this.btnSeries.dtFilter = null; // To reset the Filter.
            TranAlias = BrironexConvert.ToString(cboTranTypeDtl.Columns[2].Value); //added for distinguish between Sales & PurchRetailInvoice
            ChlnTranAlias = BrironexConvert.ToString(cboTranTypeDtl.Columns[3].Value); //added for distinguish between SalesInvoice(WP) & SalesInvoice(NonWP)
            this.btnSeries.TranAlias = BrironexConvert.ToString(cboTranTypeDtl.Columns[4].Value); // To set the Tran Alias, to get the series name.
            this.btnSeries.DocType = BrironexConvert.ToString(cboTranTypeDtl.Columns[8].Value);
            OnlyCrNote = BrironexConvert.ToBoolean(cboTranTypeDtl.Columns[9].Value);
        }

        /// <summary>
        /// The toolbar and context-menu handlers share the same routines. The flag passed to
        /// PrintData and PrintFormat selects preview (true) or direct print (false).
        /// </summary>
        private void tsbPrint_Click(object sender, EventArgs e)
        {
            PrintData(false);
        }

        private void tsbPrintTemplate_Click(object sender, EventArgs e)
        {
            PrintTemplate();
        }

        private void tsbPreview_Click(object sender, EventArgs e)
        {
            PrintData(true);
        }

        private void tsbSaveGridLayout_Click(object sender, EventArgs e)
        {
            SaveGridLayout(this.Controls);
        }

        private void tsbSetGridLayout_Click(object sender, EventArgs e)
        {
            SetGridLayout(this.Controls);
        }

        private void tsbPrintOption_Click(object sender, EventArgs e)
        {
            SetPrintOption();
        }

        private void tsbEmail_Click(object sender, EventArgs e)
        {
            EmailData(sender, e);
        }

        private void tsbExportExcel_Click(object sender, EventArgs e)
        {
            ExportExcelData(sender, e);
        }

        private void tsbExportExcelx_Click(object sender, EventArgs e)
        {
            ExportExcelxData(sender, e);
        }

        private void tsbExportText_Click(object sender, EventArgs e)
        {
            ExportTextData(sender, e);
        }

        private void tsbExportPDF_Click(object sender, EventArgs e)
        {
            ExportPDFData(sender, e);
        }

        private void tsbExportHTML_Click(object sender, EventArgs e)
        {
            ExportHTMLData(sender, e);
        }

        private void tsbExportXML_Click(object sender, EventArgs e)
        {
            ExportXmlData(sender, e);
        }

        private void tsbExportRTF_Click(object sender, EventArgs e)
        {
            ExportRtfData(sender, e);
        }
        private void tsbExportAdvanceOptions_Click(object sender, EventArgs e)
        {
            AdvancedOptionData(sender, e);
        }

        private void rbtnFind_Click(object sender, EventArgs e)
        {
            FindData(sender, e);
        }

        /// <summary>
        /// Keeps the chosen save path in Path for the export routines.
        /// </summary>
        private void dlgSave_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Path = dlgSave.FileName.ToString();
        }

        private void rbtnPrintChart_Click(object sender, EventArgs e)
        {
            PrintChart();
        }

        private void rbtnPrintFormat_Click(object sender, EventArgs e)
        {
            PrintFormat(false);
        }

        private void rbtnPreviewFormat_Click(object sender, EventArgs e)
        {
            PrintFormat(true);
        }

        private void rbtnUploadXML_Click(object sender, EventArgs e)
        {
            UploadXML();
        }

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
        /// Prints the loaded report through a user-chosen format file. It needs rows in the first
        /// report table and a selected format. The chosen format is saved first; then a temporary
        /// dataset is built with tblValues followed by copies of every report table. Copies are
        /// needed because a DataTable can belong to only one DataSet.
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
                        DataSet dsReportTemp = new DataSet();
                        SetParameterValues(dsReportTemp);
                        foreach (DataTable dt in dsReport.Tables)
                        {
                            dsReportTemp.Tables.Add(dt.Copy());
                        }
                        BaseForms.Report doc = new BaseForms.Report("REPT", cboFormat.SelectedItem, false , IsDotMatrix);
                        BaseForms.PrintData.Print(doc, IsPrintPreview, "REPT", 1, 0, false, null, "", dsReportTemp,null);
                    }
                    else
                    {
                        // With no format selected, an "Empty" error is shown and nothing prints.
                        GlobalError.Show("Empty", "Format File", "Print Format");
                        return;
                    }
                }
                else
                {
                    // With no report rows, the user is told and nothing prints.
                    GlobalError.Show("PrintData", "Report", MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or printing the document is reported as the format
                // lacking required fields.
                GlobalError.ErrorHandling("NtConReqField", ex, true, "Format not Contain Required Fields", "SetPrint");
            }
        }

        /// <summary>
        /// Replaces dsParameter's rows with a single row: report name, the format combo's name as
        /// parameter name, its selected value and the current user. That row is passed to
        /// wsSetRptParameter.
        /// </summary>
        private void SetFormatParam()
        {
            dsParameter.Clear();
            DataRow drParameter = dsParameter.Tables[0].NewRow();
            drParameter["ReptName"] = ReportName;
            drParameter["ParameterName"] = cboFormat.Name;
            drParameter["ParameterValue"] = BrironexConvert.ToString(cboFormat.SelectedValue);
            drParameter["FKUserID"] = General.gblstrUserID;
            dsParameter.Tables[0].Rows.Add(drParameter);
            objwsGeneral.wsSetRptParameter(dsParameter);
        }

        /// <summary>
        /// Refreshes the analysis header and, when a format is selected, fetches that format file
        /// by name under the "REPT" alias.
        /// </summary>
        private void SetFormat()
        {
            SetHeaderForAnalysis();
            if (cboFormat.SelectedItem != "")
            {
                DataSet ds = objwsGeneral.wsGetFormatFileByTranAlias("REPT", cboFormat.SelectedItem);
                String Format = ds.Tables[0].Rows[0]["Format"].ToString();
            }
        }

        /// <summary>
        /// Adds a one-row tblValues table that holds the current parameter values for format
        /// templates. Every visible item of the handled types, on visible tabs and visible groups
        /// except the format group, gets a string column named Value1, Value2 and so on, in ribbon
        /// order. A template therefore reads parameters by position. For example, a visible check
        /// box followed by a text box gives Value1 "True" or "False" and Value2 the text.
        /// </summary>
        private void SetParameterValues(DataSet dsReportTemp)
        {
            if (!dsReportTemp.Tables.Contains("tblValues"))
            {
                DataTable dtValue = new DataTable();
                dtValue.TableName = "tblValues";
                dsReportTemp.Tables.Add(dtValue);
                DataRow dr = dtValue.NewRow();
                dtValue.Rows.Add(dr);

                int columnNo = 1;

                RibbonGroupCollection rgc;

                foreach (RibbonTab tab in rbnBase.Tabs)
                {
                    if (tab.Visible == true)
                    {
                        rgc = tab.Groups;
                        foreach (RibbonGroup rgb in rgc)
                        {
                            if (rgb.Visible == true && rgb.Name != rgbFormat.Name)
                            {
                                RibbonItemCollection ric = rgb.Items;
                                foreach (RibbonItem ribbonitem in ric)
                                {
                                    if (ribbonitem.Visible == true)
                                    {
                                        // Boolean and selected-item values go into string columns,
                                        // so they are stored in their text form.
                                        if (ribbonitem is BrironexRibbonCheckBox)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexRibbonCheckBox)ribbonitem).Checked;
                                        }
                                        else if (ribbonitem is BrironexRibbonTextBox)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexRibbonTextBox)ribbonitem).Text;
                                        }
                                        else if (ribbonitem is BrironexRibbonComboBox)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexRibbonComboBox)ribbonitem).Text;
                                        }
                                        else if (ribbonitem is BrironexComboBoxHost)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexComboBoxHost)ribbonitem).SelectedItem;
                                        }
                                        else if (ribbonitem is BrironexRadioButtonHost)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexRadioButtonHost)ribbonitem).Checked;
                                        }
                                        if (ribbonitem is BrironexCheckBoxHost)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexCheckBoxHost)ribbonitem).Checked;
                                        }
                                        else if (ribbonitem is BrironexTextBoxHost)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((BrironexTextBoxHost)ribbonitem).Text;
                                        }
                                        else if (ribbonitem is RibbonDatePicker)
                                        {
                                            DataColumn col = new DataColumn("Value" + columnNo, typeof(System.String));
                                            dtValue.Columns.Add(col);
                                            columnNo++;
                                            dtValue.Rows[0][col] = ((RibbonDatePicker)ribbonitem).Text;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Streamline

        /// <summary>
        /// The context-menu handlers mirror the toolbar buttons and call the same routines.
        /// </summary>
        private void CTMSItemPrint_Click(object sender, EventArgs e)
        {
            PrintData(false);
        }

        private void CTMSItemPreview_Click(object sender, EventArgs e)
        {
            PrintData(true);
        }

        private void CTMSItemPrintTemplate_Click(object sender, EventArgs e)
        {
            PrintTemplate();
        }

        private void CTMSItemSetColumn_Click(object sender, EventArgs e)
        {
            SetGridLayout(this.Controls);
        }

        private void CTMSItemLayout_Click(object sender, EventArgs e)
        {
            SaveGridLayout(this.Controls);
        }

        private void CTMSItemEmail_Click(object sender, EventArgs e)
        {
            EmailData(sender, e);
        }

        private void CTMSItemExcel_Click(object sender, EventArgs e)
        {
            ExportExcelData(sender, e);
        }

        private void CTMSItemExcelx_Click(object sender, EventArgs e)
        {
            ExportExcelxData(sender, e);
        }

        private void CTMSItemText_Click(object sender, EventArgs e)
        {
            ExportTextData(sender, e);
        }

        private void CTMSItemHTML_Click(object sender, EventArgs e)
        {
            ExportHTMLData(sender, e);
        }

        private void CTMSItemXML_Click(object sender, EventArgs e)
        {
            ExportXmlData(sender, e);
        }

        private void CTMSItemPdf_Click(object sender, EventArgs e)
        {
            ExportPDFData(sender, e);
        }

        private void CTMSItemRTF_Click(object sender, EventArgs e)
        {
            ExportRtfData(sender, e);
        }

        private void CTMSItemAdvanceOption_Click(object sender, EventArgs e)
        {
            AdvancedOptionData(sender, e);
        }

        /// <summary>
        /// GraphPressed is set by BaseViewData after each run. The first graph click after a run,
        /// or any click while the grid is visible, draws the graph and clears the flag; otherwise
        /// the click closes the graph. The menu check mark shows which happened.
        /// </summary>
        private void CTMSItemGraph_Click(object sender, EventArgs e)
        {
            if (GraphPressed == true || fdgRpt.Visible == true)
            {
                this.CTMSItemGraph.Checked = true;
                GraphPressed = false;
                GraphData();
            }
            else
            {
                this.CTMSItemGraph.Checked = false;
                CloseGraph();
            }
        }

        private void CTMSItemExit_Click(object sender, EventArgs e)
        {
            ExitData(sender, e);
        }

        private void CTMSItemFind_Click(object sender, EventArgs e)
        {
            FindData(sender, e);
        }

        private void CTMSItemRemove_Click(object sender, EventArgs e)
        {
            RemoveRow();
        }
        #endregion

        private void btnView_Click(object sender, EventArgs e)
        {
            BaseViewData();
        }
        
        /// <summary>
        /// Function to Validate Parameters and View Report Data
        /// </summary>        
        public void BaseViewData()
        {
            // When the form is only collecting parameters for a scheduled report, the parameters
            // are saved and the form closes without running the report.
            if (ToScheduleReport == true)
            {
                SaveParameters();
                this.Close();
            }
            else
            {
                // SDate records the run's start. GraphPressed is reset so the next graph command
                // draws from the new data.
                SDate = DateTime.Now;
                rbnBase.Focus();
                GraphPressed = true;
                this.CTMSItemGraph.Checked = false;
                btnCancelReport.Enabled = true;
                // Shows the OLAP view on the analysis tab and the grid elsewhere, hiding the other
                // one.
                if (IsfdgRptVisible == true)
                {
                    if (rtabAnalysis != null && rbnBase.SelectedTab.Name == rtabAnalysis.Name)
                    {
                        if (olapRpt != null)
                            olapRpt.Visible = true;
                        if (fdgRpt != null && fdgRpt.Visible == true)
                            fdgRpt.Visible = false;
                    }
                    else
                    {
                        fdgRpt.Visible = true;
                        if (olapRpt != null && olapRpt.Visible == true)
                            olapRpt.Visible = false;
                    }
                }
                // The run goes ahead when the date group is hidden or the from date is not after
                // the to date. When a report lock date is set (not MinValue), the from date must
                // also be strictly later than it. For example, with a lock date of 31 March, a
                // from date of 31 March is rejected and 1 April is accepted.
                if ((rgbDateRange.Visible == true && dtpFromDate.Value <= dtpToDate.Value) || rgbDateRange.Visible == false)
                {
                    if (rgbDateRange.Visible == true)
                    {
                        if (General.gbldtRptLockDate.Date != DateTime.MinValue.Date)
                        {
                            if (BrironexConvert.ToDateTime(dtpFromDate.Value).Date <= General.gbldtRptLockDate.Date)
                            {
                                GlobalError.Show("RptSecChkFail", "Invalid Date", MessageBoxButtons.OK);
                                IsValidDate = false;
                                return;
                            }
                            else
                            {
                                IsValidDate = true;
                                SetViewData();
                            }
                        }
                        else
                        {
                            IsValidDate = true;
                            SetViewData();
                        }
                    }
                    else
                    {
                        IsValidDate = true;
                        SetViewData();
                    }
                }
                else
                {
                    // A from date later than the to date blocks the run and leaves IsValidDate
                    // false.
                    IsValidDate = false;
                    GlobalError.Show("NtGrethen", "FromDate", "ToDate", "Invalid Date Range");
                }
            }
        }

        public void SetViewData()
        {
            // Parameter controls are disabled for the duration of the run. A View pressed while a
            // run is still going is ignored, so the running report's state is left alone.
            if (bgWorker.IsBusy) return;
            EnableControls(false);
            PreSetViewData();
            // A scheduled report runs ViewData and RunWorkerCompleted directly on the calling
            // thread. Otherwise the progress group is shown and bgWorker runs ViewData in the
            // background. When the date is invalid no run starts, so the controls are enabled
            // again at once.
            if (ScheduleReport == true)
            {
                if (IsValidDate == true)
                {
                    ViewData();
                    RunWorkerCompleted();
                }
            }
            else
            {
                if (IsValidDate == true && !bgWorker.IsBusy)
                {
                    gbGenerate.Visible = true;
                    gbGenerate.BringToFront();
                    bgWorker.RunWorkerAsync();
                }
                else
                    EnableControls(true);
            }
        }

        private void EnableControls(bool IsEnable)
        {
            if (IsEnable == false)
            {
                foreach (General.ParamStr pstr in ParamList)
                {
                    // Only parameters flagged Enabled that sit in a named group are toggled (an
                    // empty RibbonGroup names a group parameter or the date range, not an item).
                    // Their groups are looked up on the tab that holds the date range group (groups
                    // move with the selected tab), and the group and control names must exist there,
                    // or the indexer lookup fails.
                    if (pstr.Enabled == true && pstr.RibbonGroup != "")
                        rgbDateRange.Tab.Groups[pstr.RibbonGroup].Items[pstr.ControlName].Enabled = false;
                }
            }
            else
            {
                // Reverses the disabling above, for the same set of parameters.
                foreach (General.ParamStr pstr in ParamList)
                {
                    if (pstr.Enabled == true && pstr.RibbonGroup != "")
                        rgbDateRange.Tab.Groups[pstr.RibbonGroup].Items[pstr.ControlName].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Clears the previous run's graph data and axis columns, then builds the title from the
        /// report name, the report type when that combo exists, and a date header. The header
        /// covers one date when the from date is null and both dates otherwise. ReportName leaves
        /// out the date part because it also serves as a layout key.
        /// </summary>
        private void PreSetViewData()
        {
            dtGraph = new DataTable();
            XAxisColumn = "";
            YAxisColumn = "";
            this.Text = RptName + (cboReportType != null ? " (" + cboReportType.SelectedItem + ") " : "") + (rgbDateRange.Visible == true ? (dtpFromDate.ValueIsNull == true ? SetReportHeader(dtpToDate.Value) : SetReportHeader(dtpFromDate.Value, dtpToDate.Value)) : "");
            ReportName = RptName + (cboReportType != null ? " (" + cboReportType.SelectedItem + ") " : "");
            PreViewData();
        }

        /// <summary>
        /// Prepares a run only when the date check passed. It loads the series filter if none is
        /// set, reads the control values, and loads the column list for ReportFlag. The grid layout
        /// key is the grid's parent name, grid name, report name and flag, and it is skipped on
        /// multi-tab or multi-grid pages. Analysis uses the report name as its key. Print view
        /// builds a new Report and clears its data-source connection string.
        /// </summary>
        public virtual void PreViewData()
        {
            if (IsValidDate == true)
            {
                if (btnSeries != null)
                {
                    if (btnSeries.strFilterSeries == null || btnSeries.strFilterSeries == "")
                    {
                        btnSeries.GetFilter();
                    }
                }
                GetControlValues();
                ColumnList = objRpt.GetColumnList(ReportFlag);
                if (ViewType == 'R' && fdgRpt!=null)
                {
                    if (!IsMultiTabPage && !IsMultiGridPage)
                    {
                        ReportbaseSetColumn(fdgRpt.Parent.Name + fdgRpt.Name + ReportName + ReportFlag);
                    }
                }
                else if (ViewType == 'A')
                {
                    ReportbaseSetColumn(ReportName);
                }
                else if (ViewType == 'P')
                {
                    objReport = new BaseForms.Report("REPT", RptName, false, IsDotMatrix, 0,IsThermal);
                    objReport.c1Report1.DataSource.ConnectionString = null;
                }
                #region PostPreViewData
                PostPreViewData();
                #endregion PostPreViewData

                // A negative ColumnStrPos means the query has no column-list slot. The order-by
                // slot is filled only when grouping is present and the query has that slot.
                if (ColumnStrPos >= 0)
                    ValueArray[ColumnStrPos] = SetColumnString();

                // The order-by slot is written only when there is grouping and the position falls
                // inside ValueArray.
                if (GroupList != null && GroupList.Count > 0 && OrderByStrPos >= 0 && OrderByStrPos < ValueArray.Length)
                    ValueArray[OrderByStrPos] = SetOrderByString();
            }
        }

        /// <summary>
        /// Empty hook for derived forms. It runs after the view-specific setup and before the
        /// column and order-by strings go into ValueArray, so an override can still change what
        /// those strings are built from.
        /// </summary>
        public virtual void PostPreViewData()
        {
           
        }

        /// <summary>
        /// Runs ViewData on the background worker's thread, not the UI thread, when SetViewData
        /// starts the worker.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ViewData();
        }

        #endregion Base Functions

    }
}

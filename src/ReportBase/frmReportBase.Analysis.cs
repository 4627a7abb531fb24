/*
 * Saves, lists, reloads, deletes and exports the analysis view definitions of a report. It also
 * shows selection statistics and images on the OLAP grid, switches its totals modes, and pages and
 * redraws the chart. Each view definition (olapRpt.ViewDefinition) is stored through objwsGeneral
 * under the key RptName plus a chosen name, and cboOpen lists those names. Save, import and remove
 * each refresh that list through SetcboOpenDropDown. The chart code shares FromRowIndex,
 * ToRowIndex, IsAllData, XAxisColumn and YAxisColumn, and every redraw goes through
 * SetChartDefaultViewData. The public Set…Filter methods look up a ribbon filter control through
 * ParamList and pass it a key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using BaseForms;
using GeneralClass;
using SystemClass;
using BrironexControls;
using C1.Win.C1Ribbon;
using C1.Win.C1List;
using C1.Win.C1FlexGrid;
using C1.Win.C1Report;
using C1.Win.C1Chart;

namespace ReportBase
{
  public partial class frmReportBase : BaseForms.frmBaseC1Form
  {
        #region ProtectedMethod

        /// <summary>
        /// Makes the toggle buttons of one split button act as a radio group by releasing every
        /// item except the pressed one. Every item in btnGroup.Items must be a
        /// BrironexRibbonToggleButton, or the cast in the loop throws.
        /// </summary>
        protected void SetOtherButtons(BrironexRibbonToggleButton btnPressed, RibbonSplitButton btnGroup)
        {
            foreach (BrironexRibbonToggleButton btn in btnGroup.Items)
            {
                if (btn != btnPressed)
                {
                    btn.Pressed = false;
                }
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Delegates entirely to CloseGraph.
        /// </summary>
        void tsmNormal_Click(object sender, EventArgs e)
        {
            CloseGraph();
        }

        /// <summary>
        /// The saved-definition list is fetched only when the drop-down opens without a data
        /// source; afterwards save, import and remove refresh it directly.
        /// </summary>
        private void cboOpen_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cboOpen.Datasource == null)
            {
                SetcboOpenDropDown();
            }
        }

        /// <summary>
        /// Rebinds cboOpen to the first table GetRptDef returns for this report name, so at least
        /// one table must come back or Tables[0] throws.
        /// </summary>
        private void SetcboOpenDropDown()
        {
            DataSet dstTemp = objwsGeneral.GetRptDef(this.RptName);
            cboOpen.Datasource = dstTemp.Tables[0];
            // The returned table must contain a ParameterName column or this indexer fails; it is
            // hidden so only the other columns show.
            cboOpen.Splits[0].DisplayColumns["ParameterName"].Visible = false;
            cboOpen.ExtendRightColumn = true;
            cboOpen.Control.ComboBox.FilterOnKeyPress = false;
        }

        /// <summary>
        /// Stores the live view definition as one "ReportDef" parameter under RptName plus the
        /// txtSave text. For example, RptName "Sales" and text "Q1" give the key "SalesQ1"; an
        /// empty text stores under RptName alone.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (olapRpt != null)
            {
                string[] strParam = { "ReportDef" };
                object[] strValue = { this.olapRpt.ViewDefinition };
                this.objwsGeneral.wsSetRptParameter(strParam, strValue, this.RptName + this.txtSave.TextBox.Text, false);

                // Refreshes cboOpen so a newly saved name appears at once.
                SetcboOpenDropDown();
            }
            else
            {
                SystemClass.GlobalError.Show("NoDataFound", RptName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes a one-row XML file with ReportDef, ReportName and FileName columns. The
        /// definition written is the current olapRpt.ViewDefinition, while FileName records the
        /// name selected in cboOpen.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            if (cboOpen.SelectedItem.ToString().Length > 0)
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                if (DialogResult.OK == dlgSave.ShowDialog(this))
                {
                    // The chosen path is kept in the form's Path field, which btnImport_Click also
                    // sets.
                    this.Path = dlgSave.FileName.ToString();
                    DataSet dsTemp = new DataSet();
                    DataTable dtTemp = new DataTable();
                    dsTemp.Tables.Add(dtTemp);
                    dtTemp.Columns.Add("ReportDef", typeof(string));
                    dtTemp.Columns.Add("ReportName", typeof(string));
                    dtTemp.Columns.Add("FileName", typeof(string));
                    DataRow drTemp = dtTemp.NewRow();
                    drTemp["ReportDef"] = olapRpt.ViewDefinition;
                    drTemp["ReportName"] = RptName;
                    drTemp["FileName"] = cboOpen.SelectedItem.ToString();
                    dtTemp.Rows.Add(drTemp);
                    // WriteXml with only a path writes no schema, so the file holds plain elements
                    // named after the three columns, which the import reads back by those names.
                    dsTemp.WriteXml(this.Path);
                }
            }
            else
            {
                SystemClass.GlobalError.Show("RptName");
            }
        }

        /// <summary>
        /// Reads an exported file, takes ReportDef from its first row and stores it under RptName
        /// plus a name. The name is the txtSave text, or the file's FileName when that text is
        /// empty. For example, FileName "Q1", empty txtSave and RptName "Sales" store under
        /// "SalesQ1".
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            if (DialogResult.OK == dlgOpen.ShowDialog(this))
            {
                this.Path = dlgOpen.FileName.ToString();
                DataSet dsTemp = new DataSet();
                // Prohibiting DTD processing and clearing the resolver stops the reader from
                // handling DTDs or fetching external resources while the file is read.
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(this.Path, xmlSettings))
                {
                    dsTemp.ReadXml(xmlReader);
                }
                // A file with no table or no rows is ignored with no message.
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    string[] strParm = { "ReportDef" };
                    string[] strValue = { GeneralClass.BrironexConvert.ToString(dsTemp.Tables[0].Rows[0]["ReportDef"]) };
                    string strFile = "";
                    if (this.txtSave.TextBox.Text.Length == 0)
                    {
                        strFile = GeneralClass.BrironexConvert.ToString(dsTemp.Tables[0].Rows[0]["FileName"]);
                    }
                    else
                    {
                        strFile = txtSave.TextBox.Text;
                    }

                    // Fetches what is already stored under the target key to decide whether the
                    // import would overwrite it.
                    DataSet dstParameter = objwsGeneral.GetRptParameter(RptName + strFile, 0);

                    if (dstParameter.Tables.Count > 0 && dstParameter.Tables[0].Rows.Count > 0)
                    {
                        // Only a stored ReportDef row counts as an existing definition; other
                        // parameters under the same key do not trigger the prompt.
                        DataRow[] drParameters = dstParameter.Tables[0].Select("ParameterName ='ReportDef'");

                        if (drParameters.Length > 0)
                        {
                            // Answering No leaves the stored definition untouched and shows
                            // nothing further.
                            if (SystemClass.GlobalError.Show("ExistWntCont", "Import", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                            {
                                objwsGeneral.wsSetRptParameter(strParm, strValue, RptName + strFile, false);
                                SystemClass.GlobalError.Show("ImpSucc", "Import ", MessageBoxButtons.OK);
                                SetcboOpenDropDown();
                            }
                        }
                        else
                        {
                            objwsGeneral.wsSetRptParameter(strParm, strValue, RptName + strFile, false);
                            SystemClass.GlobalError.Show("ImpSucc", "Import ", MessageBoxButtons.OK);
                            SetcboOpenDropDown();
                        }
                    }
                    else
                    {
                        // No parameter rows exist under the key at all, so the definition is
                        // stored without asking.
                        objwsGeneral.wsSetRptParameter(strParm, strValue, RptName + strFile, false);

                        SystemClass.GlobalError.Show("ImpSucc", "Ledger Account Export ", MessageBoxButtons.OK);
                        SetcboOpenDropDown();
                    }
                }
            }
        }


        /// <summary>
        /// A stored definition is applied only when the OLAP control exists and its raw data grid
        /// is bound.
        /// </summary>
        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            if (olapRpt != null && olapRpt.RawDataGrid.DataSource != null)
            {
                OpenAnalysisDef();
            }
            else
            {
                SystemClass.GlobalError.Show("NoDataFound", RptName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Applies the stored ReportDef value for RptName plus the selected name to the OLAP view.
        /// A missing row or an empty value changes nothing. A failing assignment is reported
        /// through ErrorHandling with the exception message instead of being thrown further.
        /// </summary>
        private void OpenAnalysisDef()
        {
            DataSet dstTemp = objwsGeneral.GetRptParameter(RptName + cboOpen.SelectedItem.ToString(), 0);
            if (dstTemp.Tables.Count > 0 && dstTemp.Tables[0].Rows.Count > 0)
            {
                DataRow[] drParameters = dstTemp.Tables[0].Select("ParameterName ='ReportDef'");

                if (drParameters.Length > 0)
                {
                    if (GeneralClass.BrironexConvert.ToString(drParameters[0]["ParameterValue"]) != string.Empty)
                    {
                        try
                        {
                            olapRpt.ViewDefinition = GeneralClass.BrironexConvert.ToString(drParameters[0]["ParameterValue"]);
                        }

                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling("InvalidRepDef", ex, true, ex.Message, "frmReportBase_OpenAnalysis", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the stored entry for RptName plus the selected name for the current user without
        /// asking, then refreshes the list.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            objwsGeneral.wsDeleteRptParameter(this.RptName + cboOpen.SelectedItem.ToString(), SystemClass.General.gblstrUserID);

            SetcboOpenDropDown();
        }

        private void OlapGrid_SelChange(object sender, EventArgs e)
        {
            double intCounter;
            decimal curAve;
            // Count and average are appended to the selection label only when several cells are
            // selected. The average is rounded with BrironexConvert.Round.
            if (olapRpt.OlapGrid.Selection.IsSingleCell == false)
            {
                // Count and Average are FlexGrid aggregates over the current selection. For
                // example, four selected cells holding 2, 4, 6 and 8 append ", Count = 4, Avgerage
                // = 5" to the label's existing text.
                intCounter = olapRpt.OlapGrid.Aggregate(C1.Win.C1FlexGrid.AggregateEnum.Count, olapRpt.OlapGrid.Selection);
                curAve = GeneralClass.BrironexConvert.Round(olapRpt.OlapGrid.Aggregate(C1.Win.C1FlexGrid.AggregateEnum.Average, olapRpt.OlapGrid.Selection));
                olapRpt.LabelSelection.Text = olapRpt.LabelSelection.Text + ", Count = " + GeneralClass.BrironexConvert.ToString(intCounter) + ", Avgerage = " + GeneralClass.BrironexConvert.ToString(curAve);
            }
        }
        /// <summary>
        /// Draws an image in place of the text in the ImageID row-field column. This needs report
        /// data with an ImageID column, data rows below the fixed rows, a non-fixed cell, and
        /// ImageID among the row fields. The cell's column index is compared with ImageID's
        /// position in RowFields, so a match requires the row-field columns to take the first grid
        /// columns in RowFields order.
        /// </summary>
        private void OlapGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (dsReport!=null && dsReport.Tables.Count > 0 && dsReport.Tables[0].Columns.Contains("ImageID")
              && olapRpt.OlapGrid.Rows.Count > olapRpt.OlapGrid.Rows.Fixed
              && e.Row >= olapRpt.OlapGrid.Rows.Fixed
              && olapRpt.OlapEngine.RowFields.IndexOf("ImageID") >= 0
                &&  e.Col == olapRpt.OlapEngine.RowFields.IndexOf("ImageID"))
            {
                if (GeneralClass.BrironexConvert.ToString(olapRpt.OlapGrid[e.Row, e.Col]).Trim() != "")
                {
                    e.Text = "";
                    // The cell value is read as an Int64 id for LoadImage. A row is resized to
                    // gblintImageSize only when an image comes back; blank cells keep normal text
                    // drawing.
                    e.Image = UIGeneral.LoadImage(GeneralClass.BrironexConvert.ToInt64(olapRpt.OlapGrid[e.Row, e.Col]), true);
                    if (e.Image != null)
                    {
                        olapRpt.OlapGrid.Rows[e.Row].Height = SystemClass.General.gblintImageSize;
                    }
                }
            }
        }

        private void btnShowZeros_Click(object sender, EventArgs e)
        {
            // Copies the toggle's pressed state into the OLAP engine's ShowZeros setting.
            this.olapRpt.OlapEngine.ShowZeros = this.btnShowZeros.Pressed;
        }

        /// <summary>
        /// Each totals handler presses its own button so that a repeated click cannot leave the
        /// group with none pressed. It then sets the engine's totals mode and releases the other
        /// buttons of its split button: tsbTotalRows for rows, tsbTotalCols for columns.
        /// </summary>
        private void btnRowGrandTotals_Click(object sender, EventArgs e)
        {
            this.btnRowGrandTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.GrandTotals;
            SetOtherButtons(this.btnRowGrandTotals, this.tsbTotalRows);
        }

        private void btnRowSubtotals_Click(object sender, EventArgs e)
        {
            this.btnRowSubtotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.Subtotals;
            SetOtherButtons(this.btnRowSubtotals, this.tsbTotalRows);
        }

        private void btnRowNoTotals_Click(object sender, EventArgs e)
        {
            this.btnRowNoTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.NoTotals;
            SetOtherButtons(this.btnRowNoTotals, this.tsbTotalRows);
        }

        private void btnColGrandTotals_Click(object sender, EventArgs e)
        {
            this.btnColGrandTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.GrandTotals;
            SetOtherButtons(this.btnColGrandTotals, this.tsbTotalCols);
        }

        private void btnColSubtotals_Click(object sender, EventArgs e)
        {
            this.btnColSubtotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.Subtotals;
            SetOtherButtons(this.btnColSubtotals, this.tsbTotalCols);
        }

        private void btnColNoTotals_Click(object sender, EventArgs e)
        {
            this.btnColNoTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.NoTotals;
            SetOtherButtons(this.btnColNoTotals, this.tsbTotalCols);
        }

        #region GetParameters (Action call from MainMenu)

        /// <summary>
        /// Each setter finds the ParamList entry with a given ControlType, takes the ribbon item at
        /// that entry's tab, group and control name, casts it to the matching host type and applies
        /// PKID. With no such entry nothing happens; an item of another type makes the cast throw.
        /// </summary>
        public void SetMarketingFilter(long PKID)
        {
            SystemClass.General.ParamStr objTemp = null;
            objTemp = this.ParamList.Find(x => x.ControlType == "btnProductFilter");
            if (objTemp != null)
            {
                Trekker07.Custom_Controls.btnProductFilterHost btnFilter = (Trekker07.Custom_Controls.btnProductFilterHost)rbnBase.Tabs[objTemp.RibbonTab].Groups[objTemp.RibbonGroup].Items[objTemp.ControlName];
                // The marketing host takes the key as a string in MarketingTree before a
                // parameterless SetFilter, unlike the other hosts, which take PKID directly.
                btnFilter.MarketingTree = GeneralClass.BrironexConvert.ToString(PKID);
                btnFilter.SetFilter();
            }
        }

        /// <summary>
        /// Same lookup as SetMarketingFilter, with ControlType "btnCustomerFilter", passing PKID to
        /// SetFilter.
        /// </summary>
        public void SetCustomerFilter(long PKID)
        {
            SystemClass.General.ParamStr objTemp = null;
            objTemp = this.ParamList.Find(x => x.ControlType == "btnCustomerFilter");
            if (objTemp != null)
            {
                Trekker07.Custom_Controls.btnCustomerFilterHost btnFilter = (Trekker07.Custom_Controls.btnCustomerFilterHost)this.rbnBase.Tabs[objTemp.RibbonTab].Groups[objTemp.RibbonGroup].Items[objTemp.ControlName];
                btnFilter.SetFilter(PKID);
            }
        }

        /// <summary>
        /// Same lookup with ControlType "btnVendorFilter".
        /// </summary>
        public void SetVendorFilter(long PKID)
        {
            SystemClass.General.ParamStr objTemp = null;
            objTemp = this.ParamList.Find(x => x.ControlType == "btnVendorFilter");
            if (objTemp != null)
            {
                Trekker07.Custom_Controls.btnVendorFilterHost btnFilter = (Trekker07.Custom_Controls.btnVendorFilterHost)this.rbnBase.Tabs[objTemp.RibbonTab].Groups[objTemp.RibbonGroup].Items[objTemp.ControlName];
                btnFilter.SetFilter(PKID);
            }
        }

        /// <summary>
        /// Same lookup with ControlType "btnAccountFilter".
        /// </summary>
        public void SetAccountFilter(long PKID)
        {
            SystemClass.General.ParamStr objTemp = null;
            objTemp = this.ParamList.Find(x => x.ControlType == "btnAccountFilter");
            if (objTemp != null)
            {
                Trekker07.Custom_Controls.btnAccountFilterHost btnFilter = (Trekker07.Custom_Controls.btnAccountFilterHost)this.rbnBase.Tabs[objTemp.RibbonTab].Groups[objTemp.RibbonGroup].Items[objTemp.ControlName];
                btnFilter.SetFilter(PKID);
            }
        }

        /// <summary>
        /// Same lookup; its ControlType is "btnReferBy", without the Filter suffix the other
        /// setters use.
        /// </summary>
        public void SetReferByFilter(long PKID)
        {
            SystemClass.General.ParamStr objTemp = null;
            objTemp = this.ParamList.Find(x => x.ControlType == "btnReferBy");
            if (objTemp != null)
            {
                Trekker07.Custom_Controls.btnReferByHost btnFilter = (Trekker07.Custom_Controls.btnReferByHost)this.rbnBase.Tabs[objTemp.RibbonTab].Groups[objTemp.RibbonGroup].Items[objTemp.ControlName];
                btnFilter.SetFilter(PKID);
            }
        }

        #endregion

        #endregion

        #region Charts

        #region Base

        /// <summary>
        /// Moves the chart window forward by 20 rows when dtGraph has rows beyond ToRowIndex. With
        /// 45 rows and a window of 0–20, the window becomes 20–40, then 40–60; at that point 45
        /// &gt; 60 fails and only the message shows.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            //not show all
            IsAllData = false;
            // IsAllData is already false here, so when this check fails the flag stays cleared
            // even though the chart is not redrawn.
            if (dtGraph.Rows.Count > ToRowIndex)
            {
                FromRowIndex = ToRowIndex;
                ToRowIndex += 20;
            }
            else
            {
                SystemClass.GlobalError.Show("NoDataShow", this.ReportName, MessageBoxButtons.OK);
                return;
            }

            SetChartDefaultViewData();
        }

        /// <summary>
        /// Moves back one 20-row window only when ToRowIndex is at least 40. A window of 20–40
        /// becomes 0–20, while a window of 0–20 only shows the message. The new start is computed
        /// from the old start, so it assumes the window is 20 rows wide.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            //not show all
            IsAllData = false;
            if (ToRowIndex >= 40)
            {
                ToRowIndex = FromRowIndex;
                FromRowIndex = ToRowIndex - 20;
            }
            else
            {
                SystemClass.GlobalError.Show("NoDataShow", this.ReportName, MessageBoxButtons.OK);
                return;
            }
            SetChartDefaultViewData();
        }

        /// <summary>
        /// The window indices are left as they were, so Next and Previous continue from the last
        /// window.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            IsAllData = true;
            SetChartDefaultViewData();
        }

        /// <summary>
        /// A non-empty selection stores the axis column. The chart data is then rebuilt before the
        /// redraw, so the chart source reflects the new axis.
        /// </summary>
        private void cboYAxis_SelectedValueChanged(object sender, EventArgs e)
        {
            if (GeneralClass.BrironexConvert.ToString(cboYAxis.SelectedValue).Length > 0)
            {
                YAxisColumn = GeneralClass.BrironexConvert.ToString(cboYAxis.SelectedValue);

                SetDataToChart();
                SetChartDefaultViewData();
            }
        }

        /// <summary>
        /// Same sequence as the Y combo, for the X axis column.
        /// </summary>
        private void cboXAxis_SelectedValueChanged(object sender, EventArgs e)
        {
            if (GeneralClass.BrironexConvert.ToString(cboXAxis.SelectedValue).Length > 0)
            {
                XAxisColumn = GeneralClass.BrironexConvert.ToString(cboXAxis.SelectedValue);

                SetDataToChart();
                SetChartDefaultViewData();
            }
        }

        void SetDataToChart()
        {
            // A non-empty list of grouped columns in fdgRpt.Tag selects the grouped chart data path.
            // A null or empty Tag selects the ungrouped path.
            if (fdgRpt.Tag != null && ((IList)fdgRpt.Tag).Count > 0)
            {
                // Tag is cast to IList here, so it must hold a list when it is not null.
                GroupGridChartData(fdgRpt);
            }
            else
            {
                UnGroupedGridChartData(fdgRpt);
            }
        }

        /// <summary>
        /// Binds chtBase to the default view of the table SetChartDataSource returns, then calls
        /// PostGraphDataSet. It then draws with the first pressed chart type, checked in the order
        /// Pie, Area, Bar, Column, Line, Scatter. With none pressed, only the data is rebound.
        /// </summary>
        void SetChartDefaultViewData()
        {
            chtBase.DataSource = SetChartDataSource().DefaultView;
            PostGraphDataSet(fdgRpt);

            if (btnChartPie.Pressed)
            {
                PieChart();
                // Pie is the only type with an extra setup call after it is drawn.
                SetPieChart();
                return;
            }

            if (btnChartArea.Pressed)
            {
                AreaChart();
                return;
            }

            if (btnChartBar.Pressed)
            {
                BarChart();
                return;
            }

            if (btnChartColumn.Pressed)
            {
                ColumnChart();
                return;
            }

            if (btnChartLine.Pressed)
            {
                LineChart();
                return;
            }

            if (btnChartScatter.Pressed)
            {
                ScatterChart();
                return;
            }
        }

        private void btnSaveChartAxis_Click(object sender, EventArgs e)
        {
            // Clone copies the parameter table structure without its rows, so only the XAxis and
            // YAxis rows added next are sent to the service.
            DataSet dstParameter = this.dsParameter.Clone();
            SetParameterRow(dstParameter, "XAxis", XAxisColumn);
            SetParameterRow(dstParameter, "YAxis", YAxisColumn);
            
            objwsGeneral.wsSetRptParameter(dstParameter);
        }

        private void btnRestoreAxis_Click(object sender, EventArgs e)
        {
            // Deletes the current user's graph parameters stored under "RptGraph" plus RptName,
            // with "Schedule" appended for scheduled reports; RptName "Sales" gives
            // "RptGraphSalesSchedule". The combos and chart are not reset here.
            objwsGeneral.wsDeleteRptParameter("RptGraph" + this.RptName + (ToScheduleReport ? "Schedule" : ""), SystemClass.General.gblstrUserID);
        }

        #endregion

        /// <summary>
        /// Rebuilds both axis combos in AddItem mode from the visible columns whose AxisForGraph is
        /// a lowercase 'x' or 'y'. Each item is "FieldName;Caption", split into a value column and
        /// a caption column; FieldName "Qty" with Caption "Quantity" gives the value Qty shown as
        /// Quantity. Columns with an empty AxisForGraph are skipped.
        /// </summary>
        public virtual void SetXYAxisControls()
        {
            cboXAxis.ClearItems();
            cboYAxis.ClearItems();

            cboXAxis.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            cboYAxis.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            cboYAxis.SelectedValueIsInt = false;
            cboXAxis.SelectedValueIsInt = false;

            foreach (SystemClass.General.ColumnStr objColumn in ColumnList)
            {
                if (objColumn.Visible && GeneralClass.BrironexConvert.ToChar(objColumn.AxisForGraph) != '\0')
                {

                    if (GeneralClass.BrironexConvert.ToChar(objColumn.AxisForGraph) == 'x')
                    {
                        cboXAxis.AddItem(objColumn.FieldName + ";" + objColumn.Caption);
                    }

                    if (GeneralClass.BrironexConvert.ToChar(objColumn.AxisForGraph) == 'y')
                    {
                        cboYAxis.AddItem(objColumn.FieldName + ";" + objColumn.Caption);
                    }
                }
            }

            // The current XAxisColumn, when it is not among the marked columns, is listed with its
            // grid caption so the combo can show it. That column must exist in fdgRpt.
            if (!ColumnList.Exists(c => c.FieldName == XAxisColumn && c.Visible && GeneralClass.BrironexConvert.ToChar(c.AxisForGraph) == 'x'))
            {
                // The caption comes from fdgRpt.Cols, so XAxisColumn must name an existing grid
                // column or this indexer fails.
                cboXAxis.AddItem(GeneralClass.BrironexConvert.ToString(XAxisColumn) + ";" + GeneralClass.BrironexConvert.ToString(fdgRpt.Cols[XAxisColumn].Caption));
            }

            // The first item column becomes the hidden value member and the second the displayed
            // member, so SelectedValue returns the field name.
            cboXAxis.ValueMember = cboXAxis.Splits[0].DisplayColumns[0].Name;
            cboXAxis.Splits[0].DisplayColumns[0].Visible = false;
            cboXAxis.Splits[0].DisplayColumns[1].ColumnDivider.Style = C1.Win.C1List.LineStyleEnum.None;

            cboXAxis.DisplayMember = cboXAxis.Splits[0].DisplayColumns[1].Name;

            if (!ColumnList.Exists(c => c.FieldName == YAxisColumn && c.Visible && GeneralClass.BrironexConvert.ToChar(c.AxisForGraph) == 'y'))
            {
                // Same rule for the Y axis: a current YAxisColumn outside the marked columns is
                // listed using its fdgRpt caption.
                cboYAxis.AddItem(GeneralClass.BrironexConvert.ToString(YAxisColumn) + ";" + GeneralClass.BrironexConvert.ToString(fdgRpt.Cols[YAxisColumn].Caption));
            }

            cboYAxis.ValueMember = cboYAxis.Splits[0].DisplayColumns[0].Name;
            cboYAxis.Splits[0].DisplayColumns[0].Visible = false;
            cboYAxis.Splits[0].DisplayColumns[1].ColumnDivider.Style = C1.Win.C1List.LineStyleEnum.None;

            cboYAxis.DisplayMember = cboYAxis.Splits[0].DisplayColumns[1].Name;
        }
        #endregion

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}

/*
 * Finishes a report run on the UI thread once the background worker returns. On success, derived
 * forms can first reshape the data, and print settings and user-defined expression columns are
 * loaded. The result DataSet is then bound to the view that ViewType selects: the OLAP control for
 * 'A', one or more flex grids for 'R', or the report preview for 'P'. Grid columns are described
 * by ColumnList, which is built from the table schema when it is empty and then overlaid with a
 * saved layout before BindfdgData binds it. Virtual hooks let derived report forms step in at
 * fixed points, and scheduled runs then mail or text the result.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.C1Chart;
using C1.Win.C1Report;
using C1.Win.Olap;
using BaseForms;
using GeneralClass;
using SystemClass;
using BrironexControls;
using Trekker07.Custom_Controls;
using ColumnStr = SystemClass.General.ColumnStr;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.IsDisposed)   // Repoter is Closed, after async methods are Processed. so this lock is added.
            {
                // On failure the progress box is hidden and the controls are re-enabled before the
                // message is shown, so the form is usable again. The cancelled branch is empty
                // because btnCancelReport_Click restores the UI itself.
                if (e.Error != null)
                {
                    gbGenerate.Visible = false;
                    gbGenerate.SendToBack();
                    EnableControls(true);
                    SystemClass.GlobalError.Show(e.Error.Message, "");
                }
                else if (e.Cancelled == true)
                {

                }
                else
                {
                    RunWorkerCompleted();
                }
            }
        }

        /// <summary>
        /// The hook PrePostSetViewData runs before PostSetViewData, so a derived form can change
        /// dsReport before it is bound. Controls are re-enabled before PostView runs.
        /// </summary>
        private void RunWorkerCompleted()
        {
            try
            {
                PrePostSetViewData();
                PostSetViewData();
                EnableControls(true);
                // A false IsValidDate skips PostView for this run only and is reset to true, so
                // the next run starts valid.
                if (IsValidDate == true)
                {
                    PostView();
                }
                else { IsValidDate = true; }
                // A scheduled run delivers its result. MailFlag 'E' mails the main grid, after
                // reapplying its saved layout under the same parent+grid+ReportName+ReportFlag key
                // used when binding. In the analysis view it mails the OLAP control after
                // OpenAnalysisDef. Any other MailFlag sends dsReport by SMS.
                if (ScheduleReport == true)
                {
                    if (MailFlag == 'E')
                    {
                        if (fdgRpt != null && fdgRpt.DataSource != null)
                        {
                            ReportbaseSetColumn(fdgRpt.Parent.Name + fdgRpt.Name + ReportName + ReportFlag);
                            SendData(fdgRpt, "");
                        }
                        else if (ViewType == 'A' && olapRpt != null && olapRpt.DataSource != null)
                        {
                            OpenAnalysisDef();
                            SendData(olapRpt);
                        }
                    }
                    else { SendSMS(dsReport); }
                }

                // Elapsed seconds since SDate are rounded to two decimals and then cut to at most
                // four characters. For example, 12.347 becomes 12.35 and is shown as "12.3"; 3.5
                // is shown unchanged.
                string ExecTime = Math.Round(DateTime.Now.Subtract(SDate).TotalSeconds, 2).ToString();
                if (ExecTime.Length > 4)
                {
                    lblExecTime.Text = ExecTime.Substring(0, 4);
                }
                else
                {
                    lblExecTime.Text = ExecTime;
                }
            }
            catch (Exception ex)
            {
                // Any failure while binding, mailing or timing is reported with ReportName as the
                // title.
                SystemClass.GlobalError.Show(ex.Message, ReportName);
            }
            // These two lines sit after the try/catch, so the progress box is hidden whether or
            // not binding threw.
            gbGenerate.Visible = false;
            gbGenerate.SendToBack();
        }

        /// <summary>
        /// The UI is restored here, immediately, rather than in the completed handler, whose
        /// cancelled branch does nothing. The worker is asked to cancel and is then aborted.
        /// </summary>
        private void btnCancelReport_Click(object sender, EventArgs e)
        {
            EnableControls(true);
            gbGenerate.Visible = false;
            gbGenerate.SendToBack();
            btnCancelReport.Enabled = false;
            bgWorker.CancelAsync();
            bgWorker.AbortWorker();
        }

        /// <summary>
        /// Calls, by reflection, the method named in ViewDataMethod on objRpt with ValueArray as
        /// its arguments, and casts the result to a DataSet. GetMethod without binding flags finds
        /// only public methods, so the name must match a single public method whose parameters fit
        /// ValueArray. If no method matches, GetMethod returns null and the call throws. The method
        /// is virtual so derived forms can load data another way.
        /// </summary>
        public virtual void ViewData()
        {
            dsReport = (DataSet)objRpt.GetType().GetMethod(ViewDataMethod).Invoke(objRpt, ValueArray);
        }

        public void PostSetViewData()
        {
            // Nothing is bound, grouped or saved when IsValidDate is false. Print parameters are
            // read first so later steps see them, and the user-defined columns are added only when
            // the result has at least one table.
            if (IsValidDate)
            {
                SetPrintParameters();
                if (dsReport != null && dsReport.Tables.Count > 0)
                {
                    SetudfCols(ReportName);
                }
                if (ViewType == 'A')
                {
                    // The OLAP control is created on first use only, then bound to the first
                    // table. Owner drawing is switched on when either image id column is present.
                    // The Find button is hidden because it applies to the flex grid views.
                    if (olapRpt == null)
                    {
                        CreateAnalysisControls();
                    }
                    if (dsReport != null)
                    {
                        olapRpt.DataSource = dsReport.Tables[0];
                        olapRpt.OlapGrid.Focus();
                        if (dsReport.Tables[0].Columns.Contains("ImageID") || dsReport.Tables[0].Columns.Contains("CUImageID"))
                        {
                            olapRpt.OlapGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
                        }
                        olapRpt.Visible = true;
                    }
                    rbtnFind.Visible = false;
                }
                else if (ViewType == 'R')
                {
                    // In the multi-tab layout the k-th grid in TabPageList is bound to the k-th
                    // table of dsReport, so the table order must follow the tab order. The result
                    // must also hold at least as many tables as there are tabs. Each grid's
                    // ColumnList is fetched by its parent's name; when none is stored, it is built
                    // from table k's schema with sequences starting at 0.
                    if (IsMultiTabPage)
                    {
                        int k = 0;
                        foreach (BrironexFlexGrid fdg in TabPageList)
                        {
                            ColumnList = objRpt.GetColumnList(ReportFlag, fdg.Parent.Name);
                            if (ColumnList == null || ColumnList.Count == 0)
                            {
                                SetColumnList(0, k);
                                PostSetColumnList(); // Sets Column Parameter
                            }
                            ReportbaseSetColumn(fdg.Parent.Name + fdg.Name + ReportName + ReportFlag);
                            if (dsReport != null)
                            {
                                BindfdgData(fdg, dsReport.Tables[k].TableName);
                            }
                            k++;
                        }
                    }
                    else if (IsMultiGridPage)
                    {
                        // In the multi-grid layout the grid-to-table pairing works the same way,
                        // but ColumnList is never built from the schema. A grid with no stored
                        // column list is bound with whatever GetColumnList returned.
                        int k = 0;
                        foreach (BrironexFlexGrid fdg in GridPageList)
                        {
                            ColumnList = objRpt.GetColumnList(ReportFlag, fdg.Parent.Name);
                            ReportbaseSetColumn(fdg.Parent.Name + fdg.Name + ReportName + ReportFlag);
                            if (dsReport != null)
                            {
                                BindfdgData(fdg, dsReport.Tables[k].TableName);
                            }
                            k++;
                        }
                    }
                    else
                    {
                        // For a single grid, the schema is read and the saved layout applied only
                        // while ColumnList is empty. A list already filled by a derived form is
                        // bound as it stands.
                        if (ColumnList == null || ColumnList.Count == 0)
                        {
                            SetColumnList(0);
                            PostSetColumnList(); // Sets Column Parameter
                            ReportbaseSetColumn(fdgRpt.Parent.Name + fdgRpt.Name + ReportName + ReportFlag);
                        }
                        if (dsReport != null && dsReport.Tables.Count > 0)
                        {
                            BindfdgData(fdgRpt, dsReport.Tables[0].TableName);
                        }
                    }
                }
                else if (ViewType == 'P' && dsReport != null && dsReport.Tables.Count > 0)
                {
                    // In the print view the first table becomes the report's recordset, the extra
                    // fields receive their connection, and the report is shown in the preview
                    // control.
                    objReport.c1Report1.DataSource.Recordset = dsReport.Tables[0];
                    BaseForms.PrintData.ProvidStrConnToExtraFields(objReport);
                    rptControl.Document = objReport.c1Report1;
                    rptControl.Focus();
                }
                // The PostViewData hook runs after binding and before grouping. For each grid,
                // ColumnList is reloaded before GroupData so that it matches the grid being
                // grouped.
                PostViewData();
                if (ViewType == 'R')
                {
                    if (fdgRpt != null)
                    {
                        if (IsMultiTabPage)
                        {
                            foreach (BrironexFlexGrid fdg in TabPageList)
                            {
                                ColumnList = objRpt.GetColumnList(ReportFlag, fdg.Parent.Name);
                                GroupData(fdg);
                            }
                        }
                        else if (IsMultiGridPage)
                        {
                            foreach (BrironexFlexGrid fdg in GridPageList)
                            {
                                ColumnList = objRpt.GetColumnList(ReportFlag, fdg.Parent.Name);
                                GroupData(fdg);
                            }
                        }
                        else
                        {
                            GroupData(fdgRpt);
                        }
                    }
                    lblFooter.BringToFront();
                    // Places the footer 5 pixels below the main grid's bottom edge. A grid at Y=40
                    // with height 300 puts the footer at (0, 345).
                    lblFooter.Location = new Point(0, (BrironexConvert.ToInt16(fdgRpt.Size.Height) + BrironexConvert.ToInt16(fdgRpt.Location.Y)) + 5);
                }
                // Runs started by a double-click do not save the entered parameters.
                if (IsOnDoubleClick == false)
                {
                    SaveParameters();
                }
            }
        }

        /// <summary>
        /// Binds only when the grid, the DataSet and the named table all exist. For each image id
        /// column in the table, the grid gets a named column if it lacks one, a caption, a centred
        /// background image with no text, and owner drawing. The last grid column is then
        /// autosized.
        /// </summary>
        private void BindfdgData(BrironexFlexGrid fdg, string TableName)
        {
            if (fdg != null && dsReport != null && dsReport.Tables.Contains(TableName))
            {
                fdg.BindData(ColumnList, dsReport, TableName);
                fdg.AutoSizeRows();
                fdg.Focus();
                if (dsReport.Tables[TableName].Columns.Contains("ImageID"))
                {
                    fdg.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
                    if (fdg.Cols.Contains("ImageID") == false)
                    {
                        fdg.Cols.Add(1);
                        fdg.Cols[fdg.Cols.Count - 1].Name = "ImageID";
                    }
                    fdg.Cols["ImageID"].Caption = "Product Image";
                    fdg.Cols["ImageID"].StyleNew.BackgroundImageLayout = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
                    fdg.Cols["ImageID"].ImageAndText = false;
                    fdg.AutoSizeCol(fdg.Cols.Count - 1);
                }
                if (dsReport.Tables[TableName].Columns.Contains("CUImageID"))
                {
                    fdg.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
                    if (fdg.Cols.Contains("CUImageID") == false)
                    {
                        fdg.Cols.Add(1);
                        fdg.Cols[fdg.Cols.Count - 1].Name = "CUImageID";
                    }
                    fdg.Cols["CUImageID"].Caption = "Customer Image";
                    fdg.Cols["CUImageID"].StyleNew.BackgroundImageLayout = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
                    fdg.Cols["CUImageID"].ImageAndText = false;
                    fdg.AutoSizeCol(fdg.Cols.Count - 1);
                }
                // Adds an unbound grid column for each user-defined field the grid does not
                // already show. Decimal fields are formatted with gblintAmountRoundOfFactor zeros
                // after the point: a factor of 2 gives "0.00". PadRight never shortens the string,
                // so a factor of 0 or less still gives "0.0".
                if (udfColumnList != null && udfColumnList.Tables.Count > 0)
                {
                    string ColName;
                    foreach (DataRow dr in udfColumnList.Tables[0].Rows)
                    {
                        ColName = BrironexConvert.ToString(dr["FieldName"]);
                        if (fdg.Cols.Contains(ColName) == false)
                        {
                            fdg.Cols.Add(1);
                            fdg.Cols[fdg.Cols.Count - 1].Name = ColName;
                            fdg.Cols[ColName].Caption = BrironexConvert.ToString(dr["Caption"]);
                            if (BrironexConvert.ToString(dr["DataType"]) == "System.Decimal")
                            {
                                fdg.Cols[ColName].Format = "0." + "0".PadRight(SystemClass.General.gblintAmountRoundOfFactor, '0');
                            }
                        }
                    }
                }
                rbtnFind.Visible = true;
            }
        }

        /// <summary>
        /// Appends one ColumnStr per column of table TableNo, numbering ColumnSeq from i upward.
        /// For columns Code, Name and Qty with i=0, the sequences are 0, 1 and 2. Existing entries
        /// are kept, not cleared. Captions pass through the language lookup and have &amp; escaped
        /// as &amp;amp;. Every column starts visible and printable, with width -1 and no totals.
        /// Nothing happens when the table index is out of range.
        /// </summary>
        public void SetColumnList(int i, int TableNo = 0)
        {
            if (dsReport != null && dsReport.Tables.Count > TableNo)
            {
                ColumnStr x;
                ColumnList = ColumnList ?? new System.Collections.Generic.List<ColumnStr>();
                foreach (DataColumn dc in dsReport.Tables[TableNo].Columns)
                {
                    x = new ColumnStr();
                    x.FieldName = dc.ColumnName;
                    x.Caption = General.GetLangCaptions(dc.Caption).Replace("&", "&amp;");
                    x.ColumnWidth = -1;
                    x.Visible = true;
                    x.Print = true;
                    x.ColumnType = "";
                    x.DataType = BrironexConvert.ToString(dc.DataType);
                    x.ColumnSeq = i++;
                    x.ShowTotal = false;
                    x.ShowGrandTotal = false;
                    x.AxisForGraph = DBNull.Value;
                    ColumnList.Add(x);
                }
            }
        }

        /// <summary>
        /// Hook that runs right after a column list is built from the schema and before the saved
        /// layout is applied. Derived forms can adjust the columns here.
        /// </summary>
        public virtual void PostSetColumnList()
        {
        }

        private void SetPrintParameters()
        {
            // Each parameter row for ReportName is mapped by ParameterName onto a print setting,
            // and names not listed here are ignored. When a name appears more than once, the later
            // row wins.
            dsParameter = objwsGeneral.GetRptParameter(ReportName);
            if (dsParameter.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsParameter.Tables[0].Rows.Count; i++)
                {
                    if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "OnColumn")
                    {
                        // OnColumn is applied only when it is above zero, and PrinterName only
                        // when it is non-empty. Otherwise the earlier values stay.
                        if (BrironexConvert.ToInt16(dsParameter.Tables[0].Rows[i]["ParameterValue"]) > 0)
                        {
                            NoOfCols = BrironexConvert.ToInt16(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrinterName")
                    {
                        if (BrironexConvert.ToString(dsParameter.Tables[0].Rows[i]["ParameterValue"]) != "")
                        {
                            dlgPrint.PrinterSettings.PrinterName = BrironexConvert.ToString(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                        }
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsDotMatrix")
                    {
                        IsDotMatrix = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsThermal")
                    {
                        IsThermal = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "CutCommand")
                    {
                        CutCommand = BrironexConvert.ToString(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintHeader")
                    {
                        PrintHeader = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"].ToString());
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsPortrait")
                    {
                        // An explicit IsPortrait row always switches off automatic landscape,
                        // whatever its value.
                        IsAutoLandscape = false;
                        IsPortrait = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"].ToString());
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "IsPrintGroupWs")
                    {
                        IsPrintGroupWs = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintCompress")
                    {
                        PrintCompress = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "LeftMargin")
                    {
                        LeftMargin = BrironexConvert.ToInt32(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "RightMargin")
                    {
                        RightMargin = BrironexConvert.ToInt32(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintDate")
                    {
                        PrintDate = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintPageNo")
                    {
                        PrintPageNo = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (dsParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintTime")
                    {
                        PrintTime = BrironexConvert.ToBoolean(dsParameter.Tables[0].Rows[i]["ParameterValue"]);
                    }
                }
            }
        }

        public virtual void PrePostSetViewData()
        {
        }

        public virtual void PostViewData()
        {
        }

        public virtual void PostView()
        {
        }

        /// <summary>
        /// GridName is the layout key, which callers build from the parent name, grid name,
        /// ReportName and ReportFlag. Saved settings are applied only when ReportName is non-empty.
        /// The group-column step at the end always runs and needs GroupList to be non-null.
        /// </summary>
        public virtual void ReportbaseSetColumn(string GridName)
        {
            if (ReportName != "")
            {
                DataRow[] dr;

                DataSet ds = objwsGeneral.wsGetGridLayouts(GridName, "fdgReport");
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataSet gdsHead;
                    gdsHead = new DataSet();
                    // A layout stored as DataSet XML is read back, and every ColumnList entry with
                    // a matching FieldName takes its saved visibility, print flag, sequence,
                    // width, totals and graph axis. Entries with no saved row keep their current
                    // values.
                    if (BrironexConvert.ToString(ds.Tables[0].Rows[0]["GridXMLFile"]).StartsWith("<NewDataSet>"))
                    {
                        StringReader sr = new StringReader(ds.Tables[0].Rows[0]["GridXMLFile"].ToString());
                        gdsHead.ReadXml(sr);
                        foreach (ColumnStr c in ColumnList)
                        {
                            // Single quotes are doubled so the filter stays valid for a field name
                            // such as Cust'Code.
                            dr = gdsHead.Tables[0].Select("FieldName='" + c.FieldName.Replace("'", "''") + "'");
                            if (dr != null && dr.Length > 0)
                            {
                                c.Visible = BrironexConvert.ToBoolean(dr[0]["Visible"]);
                                c.Print = BrironexConvert.ToBoolean(dr[0]["Print"]);
                                c.ColumnSeq = BrironexConvert.ToInt32(dr[0]["ColumnSeq"]);
                                c.ColumnWidth = BrironexConvert.ToInt32(dr[0]["ColumnWidth"]);
                                c.ShowTotal = BrironexConvert.ToBoolean(dr[0]["ShowTotal"]);
                                c.ShowGrandTotal = BrironexConvert.ToBoolean(dr[0]["ShowGrandTotal"]);
                                c.AxisForGraph = dr[0]["AxisForGraph"];
                            }
                        }
                    }
                    else if (!BrironexConvert.ToString(ds.Tables[0].Rows[0]["GridXMLFile"]).StartsWith("<NewDataSet/>") // or Any Other Extension to DataSet Table
                        && !BrironexConvert.ToString(ds.Tables[0].Rows[0]["GridXMLFile"]).StartsWith("<NewDataSet />") && !BrironexConvert.ToString(ds.Tables[0].Rows[0]["GridXMLFile"]).EndsWith("</NewDataSet>"))
                    {
                        // Empty DataSet forms, and any other text ending in </NewDataSet>, are
                        // skipped. All remaining layout text is passed to SetGridColProperties.
                        SetGridColProperties(BrironexConvert.ToString(ds.Tables[0].Rows[0]["GridXMLFile"]));
                    }
                }

                if (cboFormat != null)
                {
                    // The format combo is restored from the report parameter whose ParameterName
                    // equals the combo's control name. Its drop-down is prepared before the value
                    // is set.
                    dsParameter = objwsGeneral.GetRptParameter(ReportName);
                    if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count > 0)
                    {
                        dr = dsParameter.Tables[0].Select("ParameterName ='" + cboFormat.Name + "'");
                        if (dr.Length > 0)
                        {
                            cboFormat.SetDropDown();
                            cboFormat.SelectedValue = BrironexConvert.ToString(dr[0]["ParameterValue"]);
                        }
                    }
                }
            }

            // Common For All
            foreach (string GroupCol in GroupList)
            {
                // Every column named in GroupList, PGroupOn or GroupOn is forced visible, even if
                // the saved layout hid it. Null names and names missing from ColumnList are
                // skipped.
                ColumnStr objC1Column = ColumnList.Find(x => x.FieldName == GroupCol);
                if (objC1Column != null)
                {
                    if (objC1Column.Visible == false)
                    {
                        objC1Column.Visible = true;
                    }
                }
            }
            if (PGroupOn != null)
            {
                foreach (string GroupCol in PGroupOn)
                {
                    if (GroupCol != null)
                    {
                        ColumnStr objC1Column = ColumnList.Find(x => x.FieldName == GroupCol);
                        if (objC1Column != null)
                        {
                            if (objC1Column.Visible == false)
                            {
                                objC1Column.Visible = true;
                            }
                        }
                    }
                }
            }
            if (GroupOn != null)
            {
                foreach (string GroupCol in GroupOn)
                {
                    if (GroupCol != null)
                    {
                        ColumnStr objC1Column = ColumnList.Find(x => x.FieldName == GroupCol);
                        if (objC1Column != null)
                        {
                            if (objC1Column.Visible == false)
                            {
                                objC1Column.Visible = true;
                            }
                        }
                    }
                }
            }
            // Common Ends
        }

        /// <summary>
        /// Empties both axis combos and switches them to AddItem mode, so items are added one by
        /// one rather than bound to a data source.
        /// </summary>
        private void SetAxisCombo()
        {
            cboXAxis.ClearItems();
            cboXAxis.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            cboYAxis.ClearItems();
            cboYAxis.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
        }

        /// <summary>
        /// Nothing happens when the first table already has a udfCol1 column; udfColumnList then
        /// keeps whatever it held. Otherwise udfColumnList is cleared and refilled from the layout
        /// stored under GridName + "udfCols". Each row of that layout defines one derived column.
        /// </summary>
        private void SetudfCols(string GridName)
        {
            if (dsReport.Tables[0].Columns.Contains("udfCol1") == false)
            {
                if (udfColumnList == null)
                {
                    udfColumnList = new DataSet();
                }
                else
                {
                    udfColumnList.Clear();
                }
                DataSet ds;

                ds = objwsGeneral.wsGetGridLayouts(GridName + "udfCols", "fdgReport");
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    string ColName, ColValue;

                    StringReader sr = new StringReader(ds.Tables[0].Rows[0]["GridXMLFile"].ToString());
                    udfColumnList.ReadXml(sr);

                    // Get the UDF Cols
                    if (udfColumnList != null && udfColumnList.Tables.Count > 0)
                    {
                        foreach (DataRow dr in udfColumnList.Tables[0].Rows)
                        {
                            ColName = BrironexConvert.ToString(dr["FieldName"]);
                            // Division is guarded on the divisor. With ExpCol1=Sales and
                            // ExpCol2=Qty it yields "iif([Qty] > 0, ([Sales]/[Qty]), 0)", so a
                            // zero or negative Qty gives 0. Any other operator, such as "-", gives
                            // "[Sales]-[Qty]".
                            if (BrironexConvert.ToString(dr["ExpColFn"]) == "/")
                            {
                                ColValue = "iif([" + BrironexConvert.ToString(dr["ExpCol2"]) + "] > 0, " +
                                    "([" + BrironexConvert.ToString(dr["ExpCol1"]) + "]"
                                    + BrironexConvert.ToString(dr["ExpColFn"])
                                    + "[" + BrironexConvert.ToString(dr["ExpCol2"])
                                    + "]), 0)";
                            }
                            else
                            {
                                ColValue = "[" + BrironexConvert.ToString(dr["ExpCol1"])
                                    + "]" + BrironexConvert.ToString(dr["ExpColFn"])
                                    + "[" + BrironexConvert.ToString(dr["ExpCol2"]) + "]";
                            }
                            // The column is added only when both source columns exist in the first
                            // table. It is decimal when the definition says System.Decimal and a
                            // string column otherwise. The DataTable then computes its value for
                            // every row from the expression.
                            if (dsReport.Tables[0].Columns.Contains(BrironexConvert.ToString(dr["ExpCol1"])) == true &&
                                dsReport.Tables[0].Columns.Contains(BrironexConvert.ToString(dr["ExpCol2"])) == true)
                            {
                                if (BrironexConvert.ToString(dr["DataType"]) == "System.Decimal")
                                {
                                    dsReport.Tables[0].Columns.Add(ColName, typeof(decimal));
                                }
                                else
                                {
                                    dsReport.Tables[0].Columns.Add(ColName);
                                }
                                dsReport.Tables[0].Columns[ColName].Expression = ColValue;
                                dsReport.Tables[0].Columns[ColName].Caption = BrironexConvert.ToString(dr["Caption"]);
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Implements the report form's chart setup and closing, grid find and row removal, per-user column
 * layouts, and e-mailing the current report as a file. Layouts travel as XML: GetColumnXML writes
 * each entry of the shared ColumnList as a ColumnList element. SetGridLayout lets a dialog edit
 * that data as a table and saves the result through objwsGeneral, while SaveGridLayout stores the
 * grid's current order and widths under the same key. EmailData chooses a SendData overload from
 * ViewType. The grid and OLAP overloads need an installed printer, write a timestamped file in the
 * BRIRONEXTemp folder, then queue it through objSendMail or open frmMail. The control-collection
 * overloads walk tab pages, tab controls and group boxes recursively.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Management;
using C1.Win.C1Ribbon;
using BaseForms;
using BrironexControls;
using SystemClass;
using C1.Win.C1Preview;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;
using GeneralClass;




namespace ReportBase
{
    /// <summary>
    ///     ReportBase form
    /// </summary>
    public partial class frmReportBase : frmBaseC1Form
    {
        /// <summary>
        /// Switches the first chart group to a bar chart and binds its first series to the named
        /// columns. The axis titles come from the grid column captions, while the X and Y data
        /// fields take the column names themselves, so both names are expected as column names of
        /// fdgRpt.
        /// </summary>
        private void BarGraph(DataTable dtGraph, string XAxisColumn, string YAxisColumn, BrironexFlexGrid fdgRpt)
        {


            // Tooltips are switched on here; their text is supplied by chtBase_ShowTooltip.
            chtBase.ToolTip.Enabled = true;
            chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;

            chtBase.ChartArea.AxisX.Text = fdgRpt.Cols[XAxisColumn].Caption;
            chtBase.ChartArea.AxisY.Text = fdgRpt.Cols[YAxisColumn].Caption;
            chtBase.ChartGroups[0].ChartData.SeriesList[0].X.DataField = XAxisColumn;
            chtBase.ChartGroups[0].ChartData.SeriesList[0].Y.DataField = YAxisColumn;

            chtBase.ChartArea.AxisY.TickMinor = C1.Win.C1Chart.TickMarksEnum.None;
            chtBase.ChartArea.AxisX.AnnoVerticalText = true;


        }

        private void chtBase_ShowTooltip(object sender, C1.Win.C1Chart.ShowTooltipEventArgs e)
        {
            // Only points of the first series get a custom tooltip, taken from the chart label at
            // the same index as the point. This expects ChartLabels to hold one label per point in
            // point order, e.g. the point at index 3 shows the text of label 3.
            if (e.SeriesIndex == 0)
            {
                e.TooltipText = chtBase.ChartLabels.LabelsCollection[e.PointIndex].Text;

            }
        }

        /// <summary>
        /// Closes the graph and shows the report view again
        /// </summary>
        public virtual void CloseGraph()
        {
            // GraphPressed is set and the graph menu item unchecked before the chart and its
            // parameter box are hidden.
            GraphPressed = true;
            CTMSItemGraph.Checked = false;
            chtBase.Visible = false;
            gbChartParameter.Visible = false;
            // The report view is restored only when IsfdgRptVisible is set. With the Analysis
            // ribbon tab selected, the OLAP view is shown and the flat grid hidden; on any other
            // tab, or when the form has no Analysis tab, the grid is shown and the OLAP view
            // hidden. Only one of the two is left visible.
            if (IsfdgRptVisible)
            {
                if (rtabAnalysis != null && rbnBase.SelectedTab.Name == rtabAnalysis.Name)
                {
                    olapRpt.Visible = true;
                    if (fdgRpt != null)
                    {
                        if (fdgRpt.Visible)
                            fdgRpt.Visible = false;
                    }
                }
                else
                {
                    fdgRpt.Visible = true;
                    if (olapRpt != null)
                    {
                        if (olapRpt.Visible)
                            olapRpt.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// DoubleClick Event on Grid
        /// </summary>
        public virtual void OnDoubleClick()
        {

        }

        /// <summary>
        /// OwnerDrawCell Event on Grid
        /// </summary>
        public virtual void OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {

        }


        /// <summary>
        /// General FindData for find the start word of Column
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public override void FindData(object sender, EventArgs e)
        {
            // The toolbar Find here always targets the main grid fdgRpt; GetFocusedControl instead
            // opens it for whichever grid has focus.
            FindData(fdgRpt);
        }

        /// <summary>
        /// General ExitData for currnet form Close
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public virtual void ExitData(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Get the Current Active component in case of Multiple grid on TabPage
        /// </summary>
        /// <param name="conCollection">Form Control Collection</param>
        public virtual void GetFocusedControl(Control.ControlCollection conCollection)
        {
            // Searches depth-first and opens the find dialog for each focused grid it reaches.
            // Inside a BrironexGroupBox it checks grids and enters tab controls and tab pages. At
            // the current level it only enters tab pages and checks grids, so other containers,
            // including a plain GroupBox, are not searched.
            foreach (Control item in conCollection)
            {
                if (item is BrironexGroupBox)
                {


                    foreach (Control t in item.Controls)
                    {
                        if (t is BrironexFlexGrid)
                        {
                            BrironexFlexGrid fdgBase = (BrironexFlexGrid)t;
                            if (fdgBase.Focused)
                            {
                                FindData(fdgBase);
                            }
                        }
                        else if (t is BrironexTabControl)
                        {
                            GetFocusedControl(t.Controls);
                        }
                        else if (t is TabPage)
                        {
                            GetFocusedControl(t.Controls);
                        }

                    }
                }
                else if (item is TabPage)
                    GetFocusedControl(item.Controls);
                else if (item is BrironexFlexGrid)
                {
                    BrironexFlexGrid fdgBase = (BrironexFlexGrid)item;
                    if (fdgBase.Focused)
                    {
                        FindData(fdgBase);
                    }
                }
            }
        }

        /// <summary>
        /// FindData 
        /// </summary>
        /// <param name="dg">FlexGrid for finding the data</param>
        public virtual void FindData(BrironexFlexGrid dg)
        {
            // The dialog is modal over this form and is disposed explicitly, because closing a
            // form shown with ShowDialog does not dispose it.
            frmFind objFind = new frmFind(dg);
            objFind.ShowDialog(this);
            objFind.Dispose();
        }

        /// <summary>
        /// Reset the Value
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public virtual void ResetData(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// General SearchData for find the provided word in Column
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public virtual void SearchData(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// General RemoveRow for remove the Row from Grid
        /// </summary>
        /// <returns>bool</returns>
        public virtual bool RemoveRow()
        {
            bool Result = false;
            // A row is removed only when the grid is visible and the current row is a data row;
            // the result reports whether anything was removed.
            if (fdgRpt.Visible && fdgRpt.Row >= fdgRpt.Rows.Fixed && fdgRpt.Rows.Count >= fdgRpt.Row)
            {
                Result = true;
                // The current row is removed first and GroupData then runs on the shortened grid,
                // so its grouping is rebuilt without that row.
                fdgRpt.RemoveItem(fdgRpt.Row);
                GroupData(fdgRpt);
            }
            return Result;
        }

        /// <summary>
        /// Sent the Data as E-Mail Attachement
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public virtual void EmailData(object sender, EventArgs e)
        {
            // ViewType selects the source: 'R' the flexgrid report, 'A' the OLAP page, 'P' the
            // print preview; any other value sends nothing.
            if (ViewType == 'R')
            {
                // With multiple tab pages, each visible grid in TabPageList is sent separately,
                // giving one file and one mail step per grid. With multiple grid pages, only the
                // focused grid is sent.
                if (IsMultiTabPage)
                {
                    foreach (BrironexFlexGrid dg in TabPageList)
                    {
                        if (dg.Visible)
                        {
                            SendData(dg,ReportName);
                        }
                    }
                    return;
                }
                else if (IsMultiGridPage)
                {
                    foreach (BrironexFlexGrid dg in GridPageList)
                    {
                        if (dg.Focused)
                        {
                            SendData(dg, ReportName);
                        }
                    }
                    return;
                }
                // Both branches above return, so fdgRpt itself is sent only on a form with a
                // single grid.
                SendData(fdgRpt, ReportName);
            }
            else if (ViewType == 'A')
            {
                SendData(olapRpt);
            }
            else if (ViewType == 'P')
            {
                SendData(rptControl,ReportName);
            }
        }



        /// <summary>
        /// Used for Set Grid Layout
        /// </summary>
        /// <param name="conCollection">Control Collection</param>

        public virtual void SetGridLayout(Control.ControlCollection conCollection)
        {
            // Opens the layout dialog for each visible grid and visible OLAP page found while
            // walking tab pages, tab controls and group boxes.
            foreach (Control item in conCollection)
            {
                if (item is BrironexFlexGrid)
                {
                    if (item.Visible)
                    {
                        BrironexFlexGrid dgOth = (BrironexFlexGrid)item;
                        // The key joins the parent name, the grid name, ReportName and ReportFlag,
                        // e.g. grid dgMain on page tpSales of report Stock with flag X gives
                        // tpSalesdgMainStockX. The parent name also serves as the tab name for the
                        // column lookup.
                        SetGridLayout(dgOth.Parent.Name + dgOth.Name + ReportName + ReportFlag, dgOth.Parent.Name);
                    }
                }
                else if (item is BrironexOLAPPage)
                {
                    if (item.Visible)
                    {
                        // An OLAP page uses ReportName alone as its key and the default empty tab
                        // name.
                        SetGridLayout(ReportName);
                    }
                }
                else if (item is TabPage)
                {
                    SetGridLayout(item.Controls);
                }
                else if (item is BrironexTabControl)
                {
                    SetGridLayout(item.Controls);
                }
                else if (item is GroupBox)
                {
                    SetGridLayout(item.Controls);
                }
            }
        }

        /// <summary>
        /// Used for Set Grid Layout
        /// </summary>
        /// <param name="GridName">GridName e.g. dgColumn</param>
        public void SetGridLayout(string GridName, string TabName="")
        {

            // On multi-tab and multi-grid forms, ColumnList is first reloaded for ReportFlag and
            // the given tab name, and the grid columns are reapplied through ReportbaseSetColumn.
            // When both flags are set this runs twice with the same arguments; on other forms the
            // current ColumnList is used as is.
            if (IsMultiTabPage)  //TabBage Name must be provide any other grid of ReportBase Form
            {
                ColumnList = objRpt.GetColumnList(ReportFlag, TabName);
                ReportbaseSetColumn(GridName);
            }
            if (IsMultiGridPage)
            {
                ColumnList = objRpt.GetColumnList(ReportFlag, TabName);
                ReportbaseSetColumn(GridName);
            }

            if (ColumnList != null)
            {
                if (ColumnList.Count > 0)
                {
                    // The column list is serialised to XML and read back into a DataSet so the
                    // dialog can edit it as a table. Each element written by GetColumnXML becomes
                    // a row of Tables[0], and columns of type 'I' are left out.
                    StringBuilder strOutput = new StringBuilder("<NewDataSet>");
                    foreach (General.ColumnStr Column in ColumnList)
                    {
                        GetColumnXML(strOutput, Column);
                    }
                    strOutput.AppendLine("</NewDataSet>");


                    StringReader theReader = new StringReader(strOutput.ToString());

                    DataSet theDataSet = new DataSet();

                    theDataSet.ReadXml(theReader);
                    DataRow[] dr;

                    // The dialog edits theDataSet.Tables[0] in place; the save branch below reads
                    // the edited flags, order and widths back from that same table by FieldName.
                    frmPrintOptionWindow objPrint = new frmPrintOptionWindow(theDataSet.Tables[0], udfColumnList, true);
                    objPrint.ShowDialog(this);
                    if (objPrint.IsSave)
                    {
                        strOutput = new StringBuilder("<NewDataSet>");
                        foreach (General.ColumnStr Column in ColumnList)
                        {
                            // Values are copied back by FieldName, with single quotes doubled for
                            // the Select filter, e.g. Cust'No becomes FieldName='Cust''No'. A
                            // column with no matching row, such as one of type 'I', keeps its
                            // previous values.
                            dr = theDataSet.Tables[0].Select("FieldName='" + Column.FieldName.Replace("'", "''") + "'");
                            if (dr.Length > 0)
                            {
                                Column.Visible = BrironexConvert.ToBoolean(dr[0]["Visible"]);
                                Column.Print = BrironexConvert.ToBoolean(dr[0]["Print"]);
                                Column.ShowTotal = BrironexConvert.ToBoolean(dr[0]["ShowTotal"]);
                                Column.ShowGrandTotal = BrironexConvert.ToBoolean(dr[0]["ShowGrandTotal"]);
                                Column.AxisForGraph = dr[0]["AxisForGraph"];
                                Column.ColumnSeq = BrironexConvert.ToInt32(dr[0]["ColumnSeq"]);
                                Column.ColumnWidth = BrironexConvert.ToInt32(dr[0]["ColumnWidth"]);
                            }
                            GetColumnXML(strOutput, Column);
                        }
                        strOutput.AppendLine("</NewDataSet>");
                        // The updated list is saved under GridName with the dialog's default flag
                        // and role filter.
                        objwsGeneral.wsSaveGridLayouts(strOutput.ToString(), GridName, "fdgReport", objPrint.SetAsDefault, objPrint.strFilterRole);

                        strOutput = new StringBuilder("<NewDataSet>");
                        // Each non-null entry of ExpressionList becomes one udfCol element named
                        // from its array position. For example, entries at indices 0 and 2 with
                        // index 1 null give udfCol1 and udfCol3. Width 30, visible and printable
                        // are fixed, and every such column gets sequence ColumnList.Count + 1.
                        for (int i = 0; i < objPrint.ExpressionList.Length; i++)
                        {
                            if (objPrint.ExpressionList[i] != null)
                            {
                                General.ColumnStr Column = new General.ColumnStr();
                                strOutput.AppendLine("<udfCol>");
                                strOutput.AppendLine("<FieldName>udfCol" + (i + 1).ToString() + "</FieldName>");
                                // Entries 0, 1, 3, 4, 5 and 6 supply the caption, data type, graph
                                // axis, the two expression columns and the function; entry 2 feeds
                                // both total flags.
                                strOutput.AppendLine("<Caption>" + objPrint.ExpressionList[i][0].Replace("&", "&amp;") + "</Caption>");
                                strOutput.AppendLine("<ColumnWidth>" + (30) + "</ColumnWidth>");
                                strOutput.AppendLine("<Visible>" + (true) + "</Visible>");
                                strOutput.AppendLine("<Print>" + (true) + "</Print>");
                                strOutput.AppendLine("<DataType>" + BrironexConvert.ToString(objPrint.ExpressionList[i][1]) + "</DataType>");
                                strOutput.AppendLine("<ColumnSeq>" + (ColumnList.Count + 1) + "</ColumnSeq>");
                                strOutput.AppendLine("<ShowTotal>" + objPrint.ExpressionList[i][2] + "</ShowTotal>");
                                strOutput.AppendLine("<ShowGrandTotal>" + objPrint.ExpressionList[i][2] + "</ShowGrandTotal>");
                                strOutput.AppendLine("<AxisForGraph>" + objPrint.ExpressionList[i][3] + "</AxisForGraph>");
                                strOutput.AppendLine("<ExpCol1>" + objPrint.ExpressionList[i][4] + "</ExpCol1>");
                                strOutput.AppendLine("<ExpCol2>" + objPrint.ExpressionList[i][5] + "</ExpCol2>");
                                strOutput.AppendLine("<ExpColFn>" + objPrint.ExpressionList[i][6] + "</ExpColFn>");
                                strOutput.AppendLine("</udfCol>");
                            }
                        }
                        strOutput.AppendLine("</NewDataSet>");
                        // The expression columns are stored apart from the grid layout, under
                        // ReportName + udfCols, with the same default flag and role filter.
                        objwsGeneral.wsSaveGridLayouts(strOutput.ToString(), ReportName + "udfCols", "fdgReport", objPrint.SetAsDefault, objPrint.strFilterRole);
                    }
                    else if (objPrint.IsRestore)
                    {
                        // Restore deletes both stored records, the grid layout and the expression
                        // columns, passing the dialog's IsCustom and role filter.
                        objwsGeneral.wsGridLayoutsDelete(GridName, "fdgReport", false, objPrint.IsCustom, objPrint.strFilterRole);
                        objwsGeneral.wsGridLayoutsDelete(ReportName + "udfCols", "fdgReport", false, objPrint.IsCustom, objPrint.strFilterRole);
                    }
                    // The dialog is disposed whichever way it was closed, including when neither
                    // save nor restore was chosen.
                    objPrint.Dispose();
                }
            }
        }
        /// <summary>
        /// Used for Save the Current Grid Layout
        /// </summary>
        /// <param name="conCollection">Control Collection</param>
        public void SaveGridLayout(Control.ControlCollection conCollection)
        {
            // Saves every grid found, visible or not, while walking tab pages, tab controls and
            // group boxes, and also saves combo-box layouts hosted on a BrironexRibbon.
            foreach (Control item in conCollection)
            {
                if (item is BrironexFlexGrid)
                {
                    SaveGridLayout((BrironexFlexGrid)item);
                }
                else if (item is TabPage)
                {
                    SaveGridLayout(item.Controls);
                }
                else if (item is BrironexTabControl)
                {
                    SaveGridLayout(item.Controls);
                }
                else if (item is GroupBox)
                {
                    SaveGridLayout(item.Controls);
                }
                else if (item is BrironexRibbon)
                {
                    SaveGridLayout((BrironexRibbon)item);
                }
            }
            // The form position is stored and the confirmation shown once, at the end of the call
            // for the form's own controls, not for the nested containers.
            if (conCollection == Controls)
            {
                base.SetFormPosition();
                BrironexMessageBox objMsgBox = new BrironexMessageBox();
                objMsgBox.Show(GlobalError.GetMessage("LaySave"), "Save Layout", true);
            }
        }

        /// <summary>
        /// Used for Save the Current Grid Layout
        /// </summary>
        /// <param name="dgDtl">dgDtl FlexGrid</param>
        public void SaveGridLayout(BrironexFlexGrid dgDtl)
        {
            try
            {
                // Nothing is saved while ColumnList is null. Only visible columns that exist in
                // this grid take their position and width from it; all other columns keep their
                // stored values but are still written.
                if (ColumnList != null)
                {
                    StringBuilder strOutput = new StringBuilder("<NewDataSet>");
                    // ColumnList is the form's shared list and is changed in place, so a later
                    // grid saved in the same walk starts from the values an earlier grid wrote.
                    foreach (General.ColumnStr Column in ColumnList)
                    {
                        if (Column.Visible)
                        {
                            if (dgDtl.Cols.Contains(Column.FieldName))
                            {
                                // ColumnSeq becomes the column's SafeIndex. ColumnWidth becomes
                                // the displayed width divided by 6.5 and truncated, e.g. 130 gives
                                // 20 and 100 gives 15.
                                Column.ColumnSeq = dgDtl.Cols[Column.FieldName].SafeIndex;
                                Column.ColumnWidth = (int)(dgDtl.Cols[Column.FieldName].WidthDisplay / 6.5);
                            }
                        }
                        GetColumnXML(strOutput, Column);
                    }
                    strOutput.AppendLine("</NewDataSet>");
                    // The key is the given grid's parent name + grid name + ReportName + ReportFlag,
                    // the same composition SetGridLayout(ControlCollection) uses when the layout is loaded.
                    objwsGeneral.wsSaveGridLayouts(strOutput.ToString(), dgDtl.Parent.Name + dgDtl.Name + ReportName + ReportFlag, "fdgReport", false, "");
                }
            }
            catch (Exception e)
            {
                // A failure while building or saving is shown as a message rather than thrown, so
                // the caller's walk over the remaining controls continues.
                GlobalError.Show(e.Message, "Save Layout");
            }
        }

        /// <summary>
        /// Used for Save the Current Grid Layout
        /// </summary>
        /// <param name="objRbn">objRbn BrironexRibbon</param>
        public void SaveGridLayout(BrironexRibbon objRbn)
        {
            // Walks every tab, group and item. For each combo-box host, the combo is taken as the
            // second child control of the hosted control, and its layout is saved only when it has
            // a data source, keyed by RibbonHost and the combo's name.
            foreach (RibbonTab item in objRbn.Tabs)
            {
                foreach (RibbonGroup Group in item.Groups)
                {
                    foreach (RibbonItem objRbnItem in Group.Items)
                    {
                        if (objRbnItem is BrironexComboBoxHost)
                        {
                            if (((BrironexComboBox)(((BrironexComboBoxHost)objRbnItem).Control.Controls[1])).DataSource != null)
                            {
                                MemoryStream memStream = new MemoryStream();
                                ((BrironexComboBox)(((BrironexComboBoxHost)objRbnItem).Control.Controls[1])).SaveLayout(memStream);

                                // Writing the layout leaves the stream positioned at its end, so
                                // it is rewound before reading; otherwise the reader would return
                                // an empty string.
                                memStream.Position = 0;
                                StreamReader sReader = new StreamReader(memStream);
                                String layout = sReader.ReadToEnd();
                                objwsGeneral.wsSaveGridLayouts(layout, "RibbonHost", ((BrironexComboBox)(((BrironexComboBoxHost)objRbnItem).Control.Controls[1])).Name, false, "");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for get the Xml of Grid Column
        /// </summary>
        /// <param name="strOutput">current output xml</param>
        /// <param name="Column">Column</param>
        private void GetColumnXML(StringBuilder strOutput, General.ColumnStr Column)
        {
            // Columns of type 'I' produce no element, so they never reach the layout dialog or any
            // saved layout. Every other column is written as one ColumnList element; booleans
            // appear as True or False, and each element name becomes a DataSet column when read
            // back.
            if (BrironexConvert.ToChar(Column.ColumnType) != 'I')
            {
                strOutput.AppendLine("<ColumnList>");
                strOutput.AppendLine("<FieldName>" + Column.FieldName + "</FieldName>");
                // Captions pass through GetLangCaptions and have & written as &amp; so
                // DataSet.ReadXml can parse the result.
                strOutput.AppendLine("<Caption>" + General.GetLangCaptions(Column.Caption).Replace("&", "&amp;") + "</Caption>");
                strOutput.AppendLine("<ColumnWidth>" + Column.ColumnWidth + "</ColumnWidth>");
                strOutput.AppendLine("<Visible>" + Column.Visible + "</Visible>");
                strOutput.AppendLine("<Print>" + Column.Print + "</Print>");
                strOutput.AppendLine("<ColumnType>" + Column.ColumnType + "</ColumnType>");
                strOutput.AppendLine("<DataType>" + Column.DataType + "</DataType>");
                strOutput.AppendLine("<ColumnSeq>" + Column.ColumnSeq + "</ColumnSeq>");
                strOutput.AppendLine("<ShowTotal>" + Column.ShowTotal + "</ShowTotal>");
                strOutput.AppendLine("<ShowGrandTotal>" + Column.ShowGrandTotal + "</ShowGrandTotal>");
                strOutput.AppendLine("<AxisForGraph>" + Column.AxisForGraph + "</AxisForGraph>");
                strOutput.AppendLine("<IsMandatory>" + Column.IsMandatory + "</IsMandatory>");
                strOutput.AppendLine("</ColumnList>");
            }
        }

        /// <summary>
        /// Used for sent the ScheduleSMS
        /// </summary>
        /// <param name="dsReport">Report DataSaet</param>
        private void SendSMS(DataSet dsReport)
        {
            // Queues a scheduled SMS through objSendMail with an empty attachment path and flag
            // 'S', along with the schedule's mobile number, Message, the party and this machine's
            // name.
            objSendMail.wsMailScheduleForRpt("", ScheduleID, ScheduleMobileNo, Message, ScheduleStartDate, 'S', FKPartyID, BrironexConvert.ToChar(PartyFlag),System.Environment.MachineName);
        }

        /// <summary>
        /// Used for sent the all Attachement of Main data for Email
        /// </summary>
        /// <param name="dg">Grid Control</param>
        /// <param name="Caption">Caption of Report</param>
        public void SendData(BrironexFlexGrid dg, string Caption)
        {
            try
            {
                bool Printer = false;

                // A file is produced only when WMI lists at least one installed printer, and the
                // loop stops at the first result. With none, the PrnForEmail message is shown
                // instead.
                ManagementScope oMs = new ManagementScope("\\root\\cimv2");
                oMs.Connect();
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("Select * From Win32_Printer");

                foreach (ManagementObject oItem in oSearcher.Get())
                {
                    Printer = true;
                    break;
                }
                if (Printer)
                {

                    // The name is ReportName, then two-digit day and month and the last two digits
                    // of the year, then hour, minute, second and millisecond without padding. For
                    // example, hour 9, minute 7, second 3 and millisecond 45 append 97345.
                    string strPath = ReportName + DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + (DateTime.Now.Hour).ToString() + (DateTime.Now.Minute).ToString() + (DateTime.Now.Second).ToString() + (DateTime.Now.Millisecond).ToString();
                    // ':' and '/' are stripped from the name; files go to the BRIRONEXTemp folder
                    // under the executable directory.
                    strPath = General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strPath.Replace(":", " ").Replace("/", "");
                    // SetGridForExportToExcel prepares the grid before export, and DesetGrid
                    // undoes it once the file is written, before any mail step.
                    SetGridForExportToExcel(dg);
                    // AttachmentType picks the format and extension. HTM and PDF export the whole
                    // grid, while XLS and TXT save only visible cells plus fixed cells. RTF is
                    // saved as tab-separated text under an .rtf extension, XML writes the dsReport
                    // DataSet with its schema instead of the grid, and any other value falls back
                    // to Excel.
                    switch (AttachmentType)
                    {
                        case "HTM":
                            strPath = strPath + ".htm";
                            dg.ExportToHtml(strPath);
                            break;
                        case "PDF":
                            strPath = strPath + ".pdf";
                            dg.ExportToPdf(strPath);
                            break;
                        case "RTF":
                            strPath = strPath + ".rtf";
                            dg.SaveGrid(strPath, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
                            break;
                        case "XLS":
                            strPath = strPath + ".xls";
                            dg.SaveGrid(strPath, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            break;
                        case "TXT":
                            strPath = strPath + ".txt";
                            dg.SaveGrid(strPath, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            break;
                        case "XML":
                            strPath = strPath + ".xml";
                            dsReport.WriteXml(strPath, XmlWriteMode.WriteSchema);
                            break;
                        default:
                            strPath = strPath + ".xls";
                            dg.SaveGrid(strPath, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                            break;
                    }
                    DesetGrid(dg);
                    // Scheduled reports are queued through objSendMail with flag 'E', the
                    // schedule's address and message, and this machine's name. Otherwise frmMail
                    // opens with the file, and DataNtFound is shown when frmMail reports that the
                    // path does not exist.
                    if (ScheduleReport)
                    {
                        objSendMail.wsMailScheduleForRpt(strPath, ScheduleID, ScheduleEMailID, ScheduleMessage, ScheduleStartDate, 'E', FKPartyID, BrironexConvert.ToChar(PartyFlag), System.Environment.MachineName);
                    }
                    else
                    {
                        frmMail objMail = new frmMail(strPath);
                        if (objMail.PathExist)
                        {
                            objMail.ShowDialog(this);
                            objMail.Close();
                            objMail.Dispose();
                        }
                        else
                        {
                            GlobalError.Show("DataNtFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                            return;
                        }
                    }
                }
                else
                {
                    GlobalError.Show("PrnForEmail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Errors from WMI, the export or mailing are reported through
                // GlobalError.ErrorHandling under NtValid.
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_SendData");
            }
        }


        /// <summary>
        /// Used for sent the all Attachement of Main data for Email
        /// </summary>
        /// <param name="dg">OLap Page</param>
        public void SendData(BrironexOLAPPage dg)
        {
            // Follows the same flow as the grid overload, but the attachment is always an Excel
            // file of the OLAP page's grid.
            try
            {
                bool Printer = false;

                ManagementScope oMs = new ManagementScope("\\root\\cimv2");
                oMs.Connect();
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("Select * From Win32_Printer");
                foreach (ManagementObject oItem in oSearcher.Get())
                {
                    Printer = true;
                    break;
                }
                if (Printer)
                {
                    string strPath = ReportName + DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + (DateTime.Now.Hour).ToString() + (DateTime.Now.Minute).ToString() + (DateTime.Now.Second).ToString() + (DateTime.Now.Millisecond).ToString() + ".xls";
                    strPath = General.gblstrExecutableDir + "\\BRIRONEXTemp\\" +  strPath.Replace(":", " ").Replace("/", "");
                    // SetGridForExportToExcel returns the grid's merged ranges; DesetGrid takes
                    // them back after the mail step to restore the grid.
                    CellRangeCollection objMergedRanges=SetGridForExportToExcel(dg.OlapGrid);
                    dg.OlapGrid.SaveGrid(strPath, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);

                    if (ScheduleReport)
                    {
                        objSendMail.wsMailScheduleForRpt(strPath, ScheduleID, ScheduleEMailID, ScheduleMessage, ScheduleStartDate, 'E', FKPartyID, BrironexConvert.ToChar(PartyFlag),System.Environment.MachineName);
                    }
                    else
                    {
                        frmMail objMail = new frmMail(strPath);
                        if (objMail.PathExist)
                        {
                            objMail.ShowDialog(this);
                            objMail.Close();
                            objMail.Dispose();
                        }
                        else
                        {
                            GlobalError.Show("DataNtFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                            return;
                        }
                    }
                    DesetGrid(dg.OlapGrid,objMergedRanges);
                }
                else
                {
                    GlobalError.Show("PrnForEmail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_SendData");
            }
        }

        /// <summary>
        /// Used for sent the all Attachement of Report Rdlc for Email
        /// </summary>
        /// <param name="dg">Grid Control</param>
        /// <param name="Caption">Report Caption</param>
        public void SendData(C1PrintPreviewControl dg, string Caption)
        {
            // Renders the preview's document to HTML with no printer check, and the file name is
            // only the timestamp, without ReportName. Nothing is queued for a schedule here; the
            // file always goes to frmMail.
            try
            {
                string strPath = DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + (DateTime.Now.Hour).ToString() + (DateTime.Now.Minute).ToString() + (DateTime.Now.Second).ToString() + (DateTime.Now.Millisecond).ToString() + ".htm";
                ((C1.C1Report.C1Report)dg.Document).RenderToFile(General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strPath, C1.C1Report.FileFormatEnum.HTML);
                frmMail objMail = new frmMail(General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strPath);
                if (objMail.PathExist)
                {
                    objMail.ShowDialog(this);
                    objMail.Close();
                    objMail.Dispose();
                }
                else
                {
                    GlobalError.Show("NoDataFound", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                GlobalError.Show(ex.Message, "");
            }
        }

    }
}

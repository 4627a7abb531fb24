using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using GeneralClass;
using BrironexControls;
using wsTrekkerWinServices;

namespace Trekker07
{
    // This is the main form that the Report Base form is based on. It has properties declared
    // which are used in the form and a lot of presets are initilized for the toolbar buttons, which
    // do different things when clicked to help in reports (Eg, exporting report data to multiple data formats).
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Used to set the columns of the dataGraph which is being used for the XAxis and YAxis columns (Applied for bar graphs)
        /// </summary>
        /// <param name="fdgRpt"></param>
        protected  void SetGraphData(BrironexFlexGrid fdgRpt)
        {
            // Checking that the dataGraph tag is NOT null and dataGraph.DataSource is NOT null,
            // then carry on and go through the rest of the function.
            if (fdgRpt != null && fdgRpt.DataSource != null &&  fdgRpt.Rows.Count - fdgRpt.Rows.Fixed  > 0 && fdgRpt.Row> fdgRpt.Rows.Fixed-1)
            {
                // Both axis names are reset first, so a failed lookup below leaves them empty and
                // the method shows the "GraphAvail" message.
                XAxisColumn = "";
                YAxisColumn = "";

                // The graph table is rebuilt from scratch on every call: rows and columns are both
                // cleared, so its two columns always match the current axis names.
                dtGraph.Clear();
                dtGraph.Columns.Clear();
                // Tick labels are restored here because a previous call with more than 65 points
                // may have switched them off.
                chtBase.ChartArea.AxisX.TickLabels = TickLabelsEnum.NextToAxis;

                // A non-null Tag marks a tree grid. The Tag must then be a string array holding
                // one column name per node level, and the cast below fails otherwise.
                if (fdgRpt.Tag != null)
                {

                    if (fdgRpt.Rows[fdgRpt.Row].Node != null)
                    {

                        // The level and node type of the selected row decide which rows are
                        // plotted. Only rows with the same IsNode value and the same level go into
                        // the graph.
                        int CurrentNodeLevel = fdgRpt.Rows[fdgRpt.Row].Node.Level;
                        bool CurrentNodeType = fdgRpt.Rows[fdgRpt.Row].IsNode;
                        string SelectedParentName = "";


                        // Rows at level 0 have no parent filter. Deeper rows are limited to
                        // siblings whose parent has the same display text.
                        if (CurrentNodeLevel > 0)
                        {
                            if (fdgRpt.Rows[fdgRpt.Row].Node.Parent != null)
                            {
                                SelectedParentName = BrironexConvert.ToString(fdgRpt.Rows[fdgRpt.Row].Node.Parent.Data);
                            }
                        }


                        String[] Tagarr = (String[])fdgRpt.Tag;



                        // The label column is picked from the Tag by level: level 0 uses
                        // Tagarr[0], and any deeper level uses the entry one below it. For
                        // example, a selected row at level 2 reads Tagarr[1].
                        if (fdgRpt.Rows[fdgRpt.Row].Node.Level == 0)
                        {
                            XAxisColumn = Tagarr[fdgRpt.Rows[fdgRpt.Row].Node.Level];
                        }
                        else
                        {
                            XAxisColumn = Tagarr[fdgRpt.Rows[fdgRpt.Row].Node.Level - 1];
                        }


                        // The value column is the first visible decimal column at or to the right
                        // of the current column. If none exists, YAxisColumn stays empty and the
                        // graph is refused.
                        for (int i = fdgRpt.Col; i < fdgRpt.Cols.Count; i++)
                        {

                            if (fdgRpt.Cols[i].DataType == typeof(decimal) && fdgRpt.Cols[i].Visible)
                            {
                                YAxisColumn = fdgRpt.Cols[i].Name;
                                break;
                            }
                        }

                        if (XAxisColumn != null && XAxisColumn != "" && YAxisColumn != "")
                        {

                            dtGraph.Columns.Add(XAxisColumn);
                            dtGraph.Columns.Add(YAxisColumn, typeof(decimal));


                            for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count; i++)
                            {


                                if (fdgRpt.Rows[i].IsNode == CurrentNodeType && fdgRpt.Rows[i].Node.Level == CurrentNodeLevel)
                                {
                                    // Parents are matched by their display text, not by node
                                    // identity. Two different parent nodes with the same text
                                    // therefore both add their children.
                                    if (CurrentNodeLevel == 0 || (fdgRpt.Rows[i].Node.Parent != null && BrironexConvert.ToString(fdgRpt.Rows[i].Node.Parent.Data) == SelectedParentName))
                                    {
                                        System.Data.DataRow dr = dtGraph.NewRow();
                                        // The label comes from the tree column's display text, not
                                        // from the Tag column chosen above. That Tag column only
                                        // names the graph column.
                                        dr[XAxisColumn] = fdgRpt.GetDataDisplay(i, fdgRpt.Tree.Column);
                                        // Display text is converted back to decimal, so the
                                        // plotted value follows the grid's formatted text.
                                        dr[YAxisColumn] = BrironexConvert.ToDecimal(fdgRpt.GetDataDisplay(i, YAxisColumn));
                                        dtGraph.Rows.Add(dr);
                                    }

                                }

                            }

                            chtBase.DataSource = dtGraph;
                            // GraphPressed stops the bar setup from being reapplied, so a chart
                            // type the user has already changed is kept.
                            if (!GraphPressed)
                            {
                                BarGraph(dtGraph, XAxisColumn, YAxisColumn, fdgRpt);
                                // Above 65 points the chart becomes a line chart and the X tick
                                // labels are hidden, since bar labels would no longer fit.
                                if (dtGraph.Rows.Count > 65)
                                {
                                    LineChart();
                                    chtBase.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
                                }
                            }
                            // IsfdgRptVisible records that this method hid the grid. CloseGraph
                            // only shows the grid again when this flag is set.
                            if (fdgRpt.Visible)
                            {
                                fdgRpt.Visible = false;
                                IsfdgRptVisible = true;
                            }
                            chtBase.Visible = true;
                            chtBase.Focus();
                            // The series and labels are set last, after the data source and chart
                            // type are in place.
                            SetSeriesforBar();
                        }
                        else
                        {
                            // The form title passed to the message is cut to at most 30
                            // characters. Math.Min keeps Substring from throwing on shorter
                            // titles.
                            SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                            CTMSItemGraph.Checked = false;
                            GraphPressed = true;
                        }

                        // The tree branch always returns here. If the selected row has no node,
                        // the method falls out without any message.
                        return;
                    }
                }
                else
                {

                    // Flat grids use the current column as the label column unless that column
                    // holds decimals.
                    XAxisColumn = fdgRpt.Cols[fdgRpt.Col].Name;

                    if (fdgRpt.Cols[XAxisColumn].DataType == typeof(decimal))
                    {

                        // When the current column is a decimal, the search moves left for the
                        // nearest visible string or DateTime column. The loop stops at i > 0, so
                        // column 0 is never chosen. If no column matches, the decimal column
                        // itself stays as the label.
                        for (int i = fdgRpt.Col; i > 0; i--)
                        {

                            if (fdgRpt.Cols[i].DataType == typeof(string) || fdgRpt.Cols[i].DataType == typeof(System.DateTime))
                            {
                                if (fdgRpt.Cols[i].Visible)
                                {
                                    XAxisColumn = fdgRpt.Cols[i].Name;
                                    break;
                                }
                            }
                        }
                    }


                    // Y is never the X column, so a numeric X takes the next decimal column.
                    for (int i = fdgRpt.Col; i < fdgRpt.Cols.Count; i++)
                    {

                        if (fdgRpt.Cols[i].DataType == typeof(decimal) && fdgRpt.Cols[i].Visible && fdgRpt.Cols[i].Name != XAxisColumn)
                        {
                            YAxisColumn = fdgRpt.Cols[i].Name;
                            break;
                        }
                    }

                    if (XAxisColumn != null && XAxisColumn != "" && YAxisColumn != "")
                    {

                        dtGraph.Columns.Add(XAxisColumn);
                        dtGraph.Columns.Add(YAxisColumn, typeof(decimal));


                        for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count; i++)
                        {

                            // Only data rows are plotted. Subtotal node rows are skipped, so they
                            // do not appear as extra bars.
                            if (!fdgRpt.Rows[i].IsNode)
                            {
                                System.Data.DataRow dr = dtGraph.NewRow();
                                // Both values are read as display text, so dates and formatted
                                // strings appear on the axis exactly as shown in the grid.
                                dr[XAxisColumn] = fdgRpt.GetDataDisplay(i, XAxisColumn);
                                dr[YAxisColumn] = BrironexConvert.ToDecimal(fdgRpt.GetDataDisplay(i, YAxisColumn));
                                dtGraph.Rows.Add(dr);
                            }
                        }


                        chtBase.DataSource = dtGraph;
                        if (!GraphPressed)
                        {
                            BarGraph(dtGraph, XAxisColumn, YAxisColumn, fdgRpt);
                            if (dtGraph.Rows.Count > 65)
                            {
                                LineChart();
                                chtBase.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
                            }
                        }
                        if (fdgRpt.Visible)
                        {
                            fdgRpt.Visible = false;
                            IsfdgRptVisible = true;
                        }
                        chtBase.Visible = true;
                        chtBase.Focus();
                        SetSeriesforBar();
                        return;

                    }
                    else
                    {
                        SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                        CTMSItemGraph.Checked = false;
                        GraphPressed = true;
                    }

                }

            }
            else
            {
                // This branch is reached when there is no grid, no data source, no data rows, or
                // the cursor sits on a fixed row.
                SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                CTMSItemGraph.Checked = false;
                GraphPressed = true;
            }
        }

        /// <summary>
        /// Replaces whatever series the chart holds with seriesForBar, then adds one connected
        /// label per graph row.
        /// </summary>
        private void SetSeriesforBar()
        {

            chtBase.ChartGroups[0].ChartData.SeriesList.Clear();
            chtBase.ChartGroups[0].ChartData.SeriesList.Add(seriesForBar);
            chtBase.ChartLabels.LabelsCollection.Clear();
            for (int i = 0; i < dtGraph.Rows.Count; i++)
            {
                // Each label shows its point as "x = <label>" and "y = <value>" on two lines. The
                // same text is used as its tooltip.
                C1.Win.C1Chart.Label lb = chtBase.ChartLabels.LabelsCollection.AddNewLabel();
                lb.Text = "x = " + dtGraph.Rows[i][XAxisColumn] + "\r\ny = " + dtGraph.Rows[i][YAxisColumn];
                lb.TooltipText = lb.Text;
                lb.Compass = LabelCompassEnum.NorthEast;
                lb.Offset = 20;
                lb.Connected = true;
                lb.Visible = true;

                // Labels are attached by data index, so label i stays with point i of the graph
                // table. Adding or removing graph rows without rebuilding the labels would move
                // them onto the wrong points.
                lb.AttachMethod = AttachMethodEnum.DataIndex;
                AttachMethodData amd = lb.AttachMethodData;
                amd.GroupIndex = 0;
                amd.SeriesIndex = 0;
                amd.PointIndex = i;
            }
        }

        /// <summary>
        /// Turns the first chart group into a bar chart. The axis titles are taken from the grid
        /// column captions, and series 0 is bound to the two graph columns.
        /// </summary>
        private void BarGraph(System.Data.DataTable dtGraph, string XAxisColumn, string YAxisColumn, BrironexFlexGrid fdgRpt)
        {
            chtBase.ToolTip.Enabled = true;
            chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
            chtBase.ChartArea.AxisX.Text = fdgRpt.Cols[XAxisColumn].Caption;
            chtBase.ChartArea.AxisY.Text = fdgRpt.Cols[YAxisColumn].Caption;
            chtBase.ChartGroups[0].ChartData.SeriesList[0].X.DataField = XAxisColumn;
            chtBase.ChartGroups[0].ChartData.SeriesList[0].Y.DataField = YAxisColumn;
            chtBase.ChartArea.AxisY.TickMinor = TickMarksEnum.None;
            // Axis labels are drawn vertically so long category texts do not overlap.
            chtBase.ChartArea.AxisX.AnnoVerticalText = true;
        }

        private void chtBase_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {
        }

        /// <summary>
        /// Closes the graph
        /// </summary>
        public virtual void CloseGraph()
        {
            // Setting GraphPressed means the next SetGraphData call skips the bar setup.
            GraphPressed = true;
            CTMSItemGraph.Checked = false;
            chtBase.Visible = false;
            if (IsfdgRptVisible)
            {
                fdgRpt.Visible = true;
            }
        }

        /// <summary>
        /// Function which is overriden and no line of code is written in this function.
        /// </summary>
        public virtual void OnDoubleClick()
        {

        }

        /// <summary>
        /// Function which is overriden and no line of code is written in this function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OwnerDrawCell(Object sender, OwnerDrawCellEventArgs e)
        {

        }

        /// <summary>
        /// The main function which is the toolstrip button 'Find' which otherwise is redirected back to the other
        /// FindData function given below which passes in a parameter for the flexgrid which the function will search 
        /// on (this function only does allows searching on the default one)
        /// </summary>
        /// <param name="sender">The button calling the function</param>
        /// <param name="e">Event details</param>
        public override void FindData(Object sender, EventArgs e)
        {
            FindData(fdgRpt);
        }

        /// <summary>
        /// Used to get the control which is focused and then to search for the datagraph of that control for the data present in the cell.
        /// It is a recursive function.
        /// </summary>
        /// <param name="conCollection"></param>
        public virtual void GetFocusedControl(Control.ControlCollection conCollection)
        {
            BrironexFlexGrid fdgBase;
            // Walks the control tree and opens the find dialog for each focused grid it reaches.
            // Group boxes are searched one level deep, while tab controls and tab pages are
            // searched recursively. A grid nested deeper inside a group box is reached only
            // through a tab control or tab page.
            foreach (Control con in conCollection)
            {
                if (con is BrironexGroupBox)
                {
                    foreach (Control con1 in con.Controls)
                    {
                       
                        if (con1 is BrironexFlexGrid)
                        {
                            fdgBase = (BrironexFlexGrid)con1;
                            
                            if (fdgBase.Focused)
                            {
                                FindData(fdgBase);
                            }
                        }
                        else if (con1 is BrironexTabControl)
                        {
                            GetFocusedControl(con1.Controls);
                        }
                        else if (con1 is TabPage)
                        {
                            GetFocusedControl(con1.Controls);
                        }
                    }

                }
                else if (con is TabPage)
                {
                    GetFocusedControl(con.Controls);
                }
                else if (con is BrironexFlexGrid)
                {
                    fdgBase = (BrironexFlexGrid)con;
                    if (fdgBase.Focused)
                    {
                        FindData(fdgBase);
                    }

                }
            }
        }

        /// <summary>
        /// Overloaded function to the search data functionality of the module.
        /// </summary>
        /// <param name="dg">flexgrid within which to search data</param>
        public virtual void FindData(BrironexFlexGrid dg)
        {
            frmFind FindObj = new frmFind(dg);
            // The dialog is modal and owned by this form, so the find operation finishes before
            // control returns here.
            FindObj.ShowDialog(this);
        }


        /// <summary>
        /// Function used to export data from the module to excel document format.
        /// </summary>
        /// <param name="dg">Overloaded parameter of the function to include exporting from any flexgrid into excel.</param>
        /// <param name="SheetName">Parameter to name the worksheets created in excel</param>
        /// <param name="OpenExcel"></param>
        public virtual void ExportExcelData(BrironexFlexGrid dg,string SheetName,bool OpenExcel)
        {
            try
            {
                if (dg.DataSource != null)
                {
                    // The export only runs when data exists. For a DataSet, or any subclass, only
                    // Tables[0] is checked. For a DataView, the underlying table's row count is
                    // used, not the filtered view count.
                    if ((((dg.DataSource.GetType() == typeof(DataSet)) || dg.DataSource.GetType().IsSubclassOf(typeof(DataSet))) && ((DataSet)dg.DataSource).Tables[0].Rows.Count > 0) || (dg.DataSource.GetType() == typeof(DataTable) && ((DataTable)dg.DataSource).Rows.Count > 0 || dg.DataSource.GetType() == typeof(DataView) && ((DataView)dg.DataSource).Table.Rows.Count > 0))
                    {
                       
                        // The grid is prepared before saving and restored by DesetGrid afterwards.
                        // The catch block restores it too, so a failed save does not leave the
                        // grid in export layout.
                        SetGridForExportToExcel(dg);
                        // ReportName is a field. Once it is filled from the title it is kept for
                        // later exports, and cleaning it again causes no harm.
                        if (ReportName == "")
                        {
                            ReportName = this.Text;
                        }
                        // Slashes, colons and dots become spaces so the name stays a single file
                        // name with a single extension. For example, "Sales 01/02.v2" becomes
                        // "Sales 01 02 v2".
                        ReportName = ReportName.Replace("/", " ");
                        ReportName = ReportName.Replace(":", " ");
                        ReportName = ReportName.Replace(".", " ");

                        // Files go to SWILTemp under the executable folder with a fixed name
                        // per report. Exporting the same report again overwrites the earlier file.
                        Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + ".xls";
                        // Fixed cells are included so column headers are written, and only visible
                        // rows and columns are exported.
                        dg.SaveExcel(Path, SheetName, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                        if (OpenExcel)
                        {
                            // Process.Start opens the file with whatever program the shell has
                            // registered for .xls.
                            Process.Start(Path);
                        }
                        DesetGrid(dg);

                        
                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
                else
                {
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // The inner try discards any failure while restoring the grid, so the original
                // export error is the one reported.
                try
                {
                    DesetGrid(dg);
                }
                catch { }
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportExcelData");

            }
        }

        /// <summary>
        /// Function used to export data from the module to pdf document format.
        /// </summary>
        /// <param name="dg">Overloaded parameter of the function to include exporting from any flexgrid into pdf.</param>
        public virtual void ExportPdfData(BrironexFlexGrid dg)
        {
            try
            {
                if (dg.DataSource != null)
                {
                    if ((((dg.DataSource.GetType() == typeof(System.Data.DataSet)) || dg.DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet))) && ((System.Data.DataSet)dg.DataSource).Tables[0].Rows.Count > 0) || (dg.DataSource.GetType() == typeof(System.Data.DataTable) && ((System.Data.DataTable)dg.DataSource).Rows.Count > 0 || dg.DataSource.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)dg.DataSource).Table.Rows.Count > 0))
                    {
                        if (ReportName == "")
                        {
                            ReportName = this.Text;
                        }
                        ReportName = ReportName.Replace("/", " ");
                        ReportName = ReportName.Replace(":", " ");
                        ReportName = ReportName.Replace(".", " ");

                        Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + ".pdf";
                        dg.ExportToPdf(Path);
                        Process.Start(Path);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
                else
                {
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportPdfData");
            }

        }

        /// <summary>
        /// Function used to export xml data from the module to xml document format.
        /// </summary>
        /// <param name="ds">Parameter returned from call passes in the dataset to export.</param>
        public void ExportXmlData(DataSet ds)
        {
            try
            {
                if (ds != null)
                {
                    // Passes when either the first or the second table has rows, checking the
                    // table count first so the indexer does not throw.
                    if ((ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) || (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0))
                    {
                      

                        if (ReportName == "")
                        {
                            ReportName = this.Text;
                        }
                        ReportName = ReportName.Replace("/", " ");
                        ReportName = ReportName.Replace(":", " ");
                        ReportName = ReportName.Replace(".", " ");


                        Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + ".xml";
                        // The schema is written inline so column types survive when the file is
                        // read back into a DataSet.
                        ds.WriteXml(Path, System.Data.XmlWriteMode.WriteSchema);
                        Process.Start(Path);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
                else
                {
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportXmlData");
            }


        }

        /// <summary>
        /// Function used to export html data from the module to html document format.
        /// </summary>
        /// <param name="dg">Overloaded parameter of the function to include exporting from any flexgrid into html.</param>
        public void ExportHtmlData(BrironexFlexGrid dg)
        {
            try
            {
                if (dg.DataSource != null)
                {
                    if ((((dg.DataSource.GetType() == typeof(System.Data.DataSet)) || dg.DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet))) && ((System.Data.DataSet)dg.DataSource).Tables[0].Rows.Count > 0) || (dg.DataSource.GetType() == typeof(System.Data.DataTable) && ((System.Data.DataTable)dg.DataSource).Rows.Count > 0 || dg.DataSource.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)dg.DataSource).Table.Rows.Count > 0))
                    {
                     
                        if (ReportName == "")
                        {
                            ReportName = this.Text;
                        }
                        ReportName = ReportName.Replace("/", " ");
                        ReportName = ReportName.Replace(":", " ");
                        ReportName = ReportName.Replace(".", " ");
                       
                        Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + ".htm";
                        dg.ExportToHtml(Path);
                        Process.Start(Path);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
                else
                {
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportXmlData");
            }


        }

        /// <summary>
        /// Function used to export rtf data from the module to rtf document format.
        /// </summary>
        /// <param name="dg">Overloaded parameter of the function to include exporting from any flexgrid into rtf.</param>
        public void ExportRtfData(BrironexFlexGrid dg)
        {
            try
            {
                if (dg.DataSource != null)
                {
                    if ((((dg.DataSource.GetType() == typeof(System.Data.DataSet)) || dg.DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet))) && ((System.Data.DataSet)dg.DataSource).Tables[0].Rows.Count > 0) || (dg.DataSource.GetType() == typeof(System.Data.DataTable) && ((System.Data.DataTable)dg.DataSource).Rows.Count > 0 || dg.DataSource.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)dg.DataSource).Table.Rows.Count > 0))
                    {
                        // The RTF export uses the same grid preparation as Excel and restores the
                        // grid after the file is opened. Unlike Excel, there is no restore in the
                        // catch block.
                        SetGridForExportToExcel(dg);
                        if (ReportName == "")
                        {
                            ReportName = this.Text;
                        }
                        ReportName = ReportName.Replace("/", " ");
                        ReportName = ReportName.Replace(":", " ");
                        ReportName = ReportName.Replace(".", " ");

                        Path = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\" + ReportName + ".rtf";
                        dg.ExportToRtf(Path);
                        Process.Start(Path);
                       DesetGrid(dg);

                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
                else
                {
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportRtfData");
            }
        }

        /// <summary>
        /// Function used to provide advanced options for exporting the data in the module which is opened as a customized dialog which has various options available for 
        /// each exported data type.
        /// </summary>
        /// <param name="dg">Overloaded parameter which can take any data grid</param>
        public void AdvancedOptionData(BrironexFlexGrid dg)
        {
            try
            {
                // Runs only when the active control's type is exactly BrironexFlexGrid. When a
                // subclass or a container holds focus, nothing happens and no message is shown.
                if (ActiveControl.GetType() == typeof(BrironexFlexGrid))
                {
                    // The DataSet check uses the table named by DataMember rather than Tables[0].
                    if (((BrironexFlexGrid)ActiveControl).DataSource != null && (((((BrironexFlexGrid)ActiveControl).DataSource.GetType() == typeof(System.Data.DataSet)) || ((BrironexFlexGrid)ActiveControl).DataSource.GetType().IsSubclassOf(typeof(System.Data.DataSet))) && ((System.Data.DataSet)((BrironexFlexGrid)ActiveControl).DataSource).Tables[((BrironexFlexGrid)ActiveControl).DataMember].Rows.Count > 0 || (((BrironexFlexGrid)ActiveControl).DataSource.GetType() == typeof(System.Data.DataTable) && ((System.Data.DataTable)((BrironexFlexGrid)ActiveControl).DataSource).Rows.Count > 0 || ((BrironexFlexGrid)ActiveControl).DataSource.GetType() == typeof(System.Data.DataView) && ((System.Data.DataView)((BrironexFlexGrid)ActiveControl).DataSource).Table.Rows.Count > 0)))
                    {
                        // The row check reads the active grid, but dg is the grid exported.
                        dg.ExportTo();
                        SystemClass.GlobalError.Show("ExpSucc");
                    }
                    else
                    {
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }

                }
            }
            catch (Exception ex)
            {

                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_AdvancedOptionData");
            }



        }

        /// <summary>
        /// Virtual function which takes in the parameters sender of type System.Object and event ie of type EventArgs and
        /// is to be overridden if back button in the window is clicked, does nothing in the base class.
        /// </summary>
        /// <param name="sender">System.Object which is come from the button   </param>
        /// <param name="e">EventArgs which are the arguments of the event</param>
        public virtual void ResetData(Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Virtual function which takes in the parameters sender of type System.Object and event ie of type EventArgs and
        /// is to be overridden if any search button in the window is clicked, does nothing in the base class.
        /// </summary>
        /// <param name="sender">System.Object which is come from the button   </param>
        /// <param name="e">EventArgs which are the arguments of the event</param>
        public virtual void SearchData(Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Function implemented in the base class as a boolean valued virtual function which is used to remove different data rows based 
        /// on the report option clicked by the user (Eg: Remove a row when remove unused records is clicked).
        /// </summary>
        /// <returns>Boolean returns true if a row is remvoed else returns false.</returns>
        public virtual bool RemoveRow()
        {
            bool RVal = false;
            if (fdgRpt.Visible)
            {
                // Any data row can be removed; the fixed rows can't.
                if (fdgRpt.Row >= fdgRpt.Rows.Fixed && fdgRpt.Rows.Count >= fdgRpt.Row)
                {
                    RVal = true;
                    fdgRpt.RemoveItem(fdgRpt.Row);
                }
            }
            return RVal;
        }


        /// <summary>
        /// Runs on the background worker's thread. ViewData is only called when IsValidDate holds.
        /// </summary>
        private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (IsValidDate)
            {
                ViewData();
            }
        }

    }
}

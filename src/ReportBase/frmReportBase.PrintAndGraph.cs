/*
 * Prints and charts the report form's data, and draws images into grid cells. PrintData picks a
 * path by ViewType. The grid path first hides non-printing columns and fits widths to the page
 * with SetColumnsNHeaderToPrint, then prints or previews, then rebuilds the view through
 * ReSetColumnsAfterPrint. The analysis and formatted-report paths print their own documents.
 * Charting starts at SetGraphData, where SetAxisForGraph picks XAxisColumn and YAxisColumn from
 * saved report parameters or from the current cell. The grouped and ungrouped builders fill
 * dtGraph from grid rows, SetChartAllData sorts and numbers it, SetChartDataSource pages it and
 * PostGraphDataSet shows the chart, while a failed graph attempt sets GraphPressed so
 * PostGraphDataSet shows nothing.
 */
using BaseForms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.Olap;
using C1.Win.C1Ribbon;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.C1Preview;
using BrironexControls;
using System.IO;
using System.Collections;
using wsTrekkerWinServices;
using win = C1.C1Preview;
using C1.Win.C1Sizer;
using System.Drawing.Imaging;
using GeneralClass;

namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        #region "Constructor & Events"        
        /// <summary>
        /// Only non-node rows are handled here; group node rows are left to the grid's default
        /// drawing and never reach OwnerDrawCell. In data rows, a non-blank cell in the ImageID or
        /// CUImageID column is drawn with an image loaded from its numeric value, as long as
        /// dsReport's first table has that column. A loaded image sets the row to the global image
        /// height. Every non-node cell, with or without an image, is then passed on to
        /// OwnerDrawCell.
        /// </summary>
        protected void fdgRpt_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row >= 0)
            {
                if (!fdgRpt.Rows[e.Row].IsNode)
                {
                    // The Rows.Fixed check keeps header rows out of image loading, so header cells
                    // in these columns draw normally.
                    if (dsReport != null && dsReport.Tables.Count > 0 && dsReport.Tables[0].Columns.Contains("ImageID")
                        && e.Row >= fdgRpt.Rows.Fixed && e.Col == fdgRpt.Cols.IndexOf("ImageID")
                        && BrironexConvert.ToString(fdgRpt[e.Row, e.Col]).Trim() != "")
                    {
                        e.Image = UIGeneral.LoadImage(BrironexConvert.ToInt64(fdgRpt[e.Row, e.Col]), true);
                        if (e.Image != null)
                        {
                            // Height is set while painting, so a row grows only once one of its
                            // image cells is drawn with an image that loaded.
                            fdgRpt.Rows[e.Row].Height = SystemClass.General.gblintImageSize;
                        }
                    }
                    // A cell can match at most one of the two columns, so the two checks never
                    // both set e.Image for the same cell.
                    if (dsReport != null && dsReport.Tables.Count > 0 && dsReport.Tables[0].Columns.Contains("CUImageID")
                        && e.Row >= fdgRpt.Rows.Fixed && e.Col == fdgRpt.Cols.IndexOf("CUImageID")
                        && BrironexConvert.ToString(fdgRpt[e.Row, e.Col]).Trim() != "")
                    {
                        e.Image = UIGeneral.LoadCUImage(BrironexConvert.ToInt64(fdgRpt[e.Row, e.Col]));
                        if (e.Image != null)
                        {
                            fdgRpt.Rows[e.Row].Height = SystemClass.General.gblintImageSize;
                        }
                    }
                    OwnerDrawCell(sender, e);
                }
            }
        }
        /// <summary>
        /// Makes the row under the pointer current on any button press, so later actions that read
        /// fdgRpt.Row, such as SetGraphData and SetAxisForGraph, work on the clicked row.
        /// </summary>
        protected void fdgRpt_MouseDown(object sender, MouseEventArgs e)
        {
            fdgRpt.Row = fdgRpt.MouseRow;
        }
        /// <summary>
        /// The user cannot sort editable columns; other columns sort normally.
        /// </summary>
        protected void fdgRpt_BeforeSort(object sender, SortColEventArgs e)
        {
            if (fdgRpt.Cols[e.Col].AllowEditing)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Grouping is rebuilt through GroupData after each filter change.
        /// </summary>
        protected void fdgRpt_AfterFilter(object sender, EventArgs e)
        {
            GroupData(fdgRpt);
        }

        public virtual void SetFormLoad()
        {

        }
        public virtual void SetForm()
        {

        }
        public virtual void PrintData(bool IsPreview)
        {
            // 'R' prints the grid, 'A' prints the analysis only when olapRpt exists, and 'P'
            // prints the formatted report (with IsPreview, shows it in a preview). Any other
            // ViewType prints nothing.
            if (ViewType == 'R')
            {
                PrintData(fdgRpt, IsPreview);
            }
            else if (ViewType == 'A' && olapRpt != null)
            {
                PrintAnalysisData(IsPreview);
            }
            else if (ViewType == 'P')
            {
                // Preview needs a built report document; without one, a preview request falls
                // through to a direct print by PrintReportData.
                if (IsPreview && objReport != null && objReport.c1Report1 != null && objReport.c1Report1.Document != null)
                {
                    PrintPreviewDialog preDialog = new PrintPreviewDialog();
                    preDialog.Document = objReport.c1Report1.Document;
                    preDialog.ShowDialog(this);
                }
                else
                {
                    PrintReportData();
                }
            }
        }
        
        /// <summary>
        /// Prints or previews a grid only when it is bound and has at least one row below the fixed
        /// rows; otherwise it shows a message whose key depends on IsPreview. The plain grid branch
        /// is used unless the grid has a Tag and IsPrintGroupWs is set, in which case the group
        /// printing routines run instead. Any exception, including one from a fallback, is shown as
        /// a printer message and logged.
        /// </summary>
        public void PrintData(BrironexFlexGrid dg, bool IsPreview)
        {
            try
            {
                if (dg.DataSource != null && dg.Rows.Count - dg.Rows.Fixed > 0)
                {
                    // This runs before any printing because it hides non-printing columns and may
                    // shrink widths and fonts; ReSetColumnsAfterPrint rebuilds the view once
                    // printing returns.
                    String strCaption = SetColumnsNHeaderToPrint(dg);

                    if (dg.Tag == null || !IsPrintGroupWs)
                    {
                        // Dot-matrix and thermal output go through Pd_DosPrinter, and any failure
                        // there falls back to the grid's own preview dialog.
                        if (IsDotMatrix || IsThermal)
                        {
                            try
                            {
                                if (dg.Cols.Contains("VoucherNarration"))
                                {
                                    SetGridRowsHeight(dg);
                                }
                                Pd_DosPrinter(dg, IsPreview);
                            }
                            catch
                            {
                                dg.PrintGrid(this.ReportName, PrintGridFlags.ShowPreviewDialog, strCaption, SetFooter());
                            }
                        }
                        else
                        {
                            if (IsPreview)
                            {
                                dg.PrintGrid(this.ReportName, PrintGridFlags.ShowPreviewDialog, strCaption, SetFooter());
                            }
                            else
                            {
                                try
                                {
                                    // A direct print that throws is retried as a preview dialog,
                                    // so the output is still shown.
                                    dg.PrintGrid(this.ReportName, PrintGridFlags.ActualSize, strCaption, SetFooter());
                                }
                                catch
                                {
                                    dg.PrintGrid(this.ReportName, PrintGridFlags.ShowPreviewDialog, strCaption, SetFooter());
                                }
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
                    ReSetColumnsAfterPrint(dg);
                }
                else
                {
                    if (IsPreview)
                    {
                        // The title is cut to its first 30 characters. Math.Min keeps Substring in
                        // range, so a 12-character title passes whole.
                        SystemClass.GlobalError.Show("NoPrevw", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }
                    else
                    {
                        SystemClass.GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception Ex)
            {
                SystemClass.GlobalError.Show("PrnInstled", "Report Printing", MessageBoxButtons.OK);
                SystemClass.GlobalError.ErrorHandling("NtValid", Ex, false, Ex.Message, "frmReportbase_PrintPreviewData");
            }
        }
        /// <summary>
        /// Gets the grid ready for printing and returns the caption that SetRptHeaderToPrint builds
        /// from the total width of the displayed columns.
        /// </summary>
        private string SetColumnsNHeaderToPrint(BrironexFlexGrid dg)
        {
            decimal dblSize = 0;
            int rwCount = 0;
            // Columns marked not to print in ColumnList are hidden; entries whose field is not in
            // the grid are ignored.
            foreach (SystemClass.General.ColumnStr ColDt in ColumnList)
            {
                if (dg.Cols.Contains(ColDt.FieldName) && ColDt.Print == false)
                {
                    dg.Cols[ColDt.FieldName].Visible = false;
                }
            }
            // Only columns with a positive displayed width count toward the total that is compared
            // with the page.
            for (int i = 0; i < dg.Cols.Count; i++)
            {
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    dblSize += dg.Cols[i].WidthDisplay;
                    rwCount = rwCount + 1;
                }
            }
            String strCaption = SetRptHeaderToPrint(dg, dblSize);
            Decimal dblSplit = 0;
            float PrintableWidth;
            // In landscape, the printable area's Height is taken as the usable width.
            if (dg.PrintParameters.PrintDocument.DefaultPageSettings.Landscape == false )
            {
                PrintableWidth = dg.PrintParameters.PrintDocument.DefaultPageSettings.PrintableArea.Width;
            }
            else
            {
                PrintableWidth = dg.PrintParameters.PrintDocument.DefaultPageSettings.PrintableArea.Height;
            }
            dblSplit = (decimal)PrintableWidth;
            // Widths are scaled only when the total exceeds the page; otherwise columns, fonts and
            // row heights stay as they are.
            if (dblSize > dblSplit)
            {
                decimal x;
                // Every displayed column shrinks by the same ratio, rounded down. With a total of
                // 1000 and a page of 800, x is 0.8 and a column 150 wide becomes 120.
                x = dblSplit / dblSize;
                for (int i = 0; i < dg.Cols.Count; i++)
                {
                    if (dg.Cols[i].WidthDisplay > 0)
                    {
                        dg.Cols[i].WidthDisplay = (int)Math.Floor(dg.Cols[i].WidthDisplay * x);
                        if (dg.Cols[i].DataType == typeof(decimal))
                        {
                            int ScaledWidth;
                            ScaledWidth = dg.Cols[i].WidthDisplay;
                            // For decimal columns, AutoSizeCol measures the width the values need.
                            // The shortfall against the scaled width picks the font, and the
                            // scaled width is then put back.
                            dg.AutoSizeCol(i);
                            if (dg.Cols[i].WidthDisplay > ScaledWidth)
                            {
                                // A shortfall over 25 gives 5 points, over 15 gives 6, and
                                // anything else gives 7. For example, a column scaled to 80 that
                                // needs 100 is 20 short and gets 6 points. A column whose values
                                // fit its scaled width keeps its font.
                                if (dg.Cols[i].WidthDisplay - ScaledWidth > 25)
                                {
                                    dg.Cols[i].Style.Font = new Font("Microsoft Sans Serif", 5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                                }
                                else if ((dg.Cols[i].WidthDisplay - ScaledWidth > 15))
                                {
                                    dg.Cols[i].Style.Font = new Font("Microsoft Sans Serif", 6f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                                }
                                else
                                {
                                    dg.Cols[i].Style.Font = new Font("Microsoft Sans Serif", 7f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                                }
                                dg.Cols[i].WidthDisplay = ScaledWidth;
                            }
                        }
                    }
                }
                // Word wrap plus AutoSizeRows lets text in the narrowed columns wrap onto taller
                // rows instead of being cut off.
                dg.Styles.Normal.WordWrap = true;
                dg.AutoSizeRows();
            }
            return strCaption;
        }
        /// <summary>
        /// Restores the on-screen view after printing by running PostSetViewData, GroupData and
        /// PostView in that order.
        /// </summary>
        private void ReSetColumnsAfterPrint(BrironexFlexGrid dg)
        {

            PostSetViewData();
            GroupData(dg);
            PostView();
        }
        /// <summary>
        /// Prints or previews the analysis grid only when it has rows below the fixed rows;
        /// otherwise it shows the same message key as the grid path uses for printing.
        /// </summary>
        private void PrintAnalysisData(bool IsPreview)
        {
            if (olapRpt.OlapGrid.DataSource != null && olapRpt.OlapGrid.Rows.Count - olapRpt.OlapGrid.Rows.Fixed > 0)
            {
                String strCaption = SetHeaderForAnalysis();
                String strFooter = "";
                // "brironexLabel1" is the label's unset default, so like an empty label it adds no
                // location line.
                if (lblFooter.Text != "brironexLabel1" && lblFooter.Text != "")
                {
                    strFooter = "Location: " + lblFooter.Text + NewLineAdd(1);
                }
                // Any exception from the printer-specific path or the standard path falls back to
                // a preview of the analysis.
                try
                {
                    if (IsDotMatrix || IsThermal)
                    {
                        Pd_DosPrinterAnalysis(olapRpt.OlapGrid, IsPreview);
                    }
                    else
                    {
                        if (IsPreview)
                        {
                            BaseForms.PrintData.PrintPreview(olapRpt, strCaption, strFooter, ReportName, true);
                        }
                        else
                        {
                            BaseForms.PrintData.Print(olapRpt, strCaption, strFooter, ReportName, true);
                        }
                    }
                }
                catch
                {
                    BaseForms.PrintData.PrintPreview(olapRpt, strCaption, strFooter, ReportName, true);
                }
            }
            else
            {
                SystemClass.GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Prints the built report document when there is one. Otherwise it casts rptControl's
        /// Document to a C1Report and prints that report's document, showing a printer message if
        /// the cast or the print throws.
        /// </summary>
        private void PrintReportData()
        {
            if (objReport != null && objReport.c1Report1 != null && objReport.c1Report1.Document != null)
            {
                objReport.c1Report1.Document.Print();
            }
            else
            {
                try
                {
                    ((C1.C1Report.C1Report)rptControl.Document).Document.Print();
                }
                catch
                {
                    SystemClass.GlobalError.Show("PrnNtAvail", "Printer Not Found", MessageBoxButtons.OK);
                    return;
                }
            }
        }
        public virtual void PrintChart()
        {
            this.chtBase.PrintChart(PrintScaleEnum.PrintSize);
        }
        /// <summary>
        /// HeaderText is filled from the date pickers only when it is empty and the date range
        /// group is visible. The value is stored, so later calls reuse it. The caption is the
        /// report name, a line break from NewLineAdd(1), then the header.
        /// </summary>
        private string SetHeaderForAnalysis()
        {
            if (HeaderText == "" && rgbDateRange.Visible)
            {
                HeaderText = SetReportHeader(this.dtpFromDate, this.dtpToDate);
            }
            return ReportName + NewLineAdd(1) + HeaderText;
        }
        /// <summary>
        /// A new wsTextEditor supplies dsText first. The active grid is then passed to
        /// GetReportImg, with the four ref values starting empty or zero.
        /// </summary>
        public virtual void PrintTemplate()
        {
            string strReport = "";
            long intPara = 0;
            string strPara = "";
            string strPara1 = "";
            objWsTextEditor = new wsTextEditor();
            dsText = objWsTextEditor.dsText;
            MemoryStream strmImgInfo = new MemoryStream();
            // The type must match exactly. A control derived from BrironexFlexGrid falls through
            // to the "select grid" message.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                GetReportImg(ref strReport, ref intPara, ref strPara, ref strPara1, (BrironexControls.BrironexFlexGrid)this.ActiveControl);
            }
            else
            {
                SystemClass.GlobalError.Show("SelectGrid", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
            }
            strmImgInfo.Close();
        }

        #endregion
        #region "GraphData"
        /// <summary>
        /// Charts the main report grid; because the method is virtual, a derived form can override
        /// it to chart another grid.
        /// </summary>
        public virtual void GraphData()
        {
            SetGraphData(fdgRpt);
        }
        /// <summary>
        /// Graphing needs a bound grid with at least one row below the fixed rows and a current row
        /// that is not fixed; with one fixed row, Row must be 1 or more. Axis selection runs first,
        /// followed by SetXYAxisControls, SetDataToChart and SetChartDefaultViewData.
        /// </summary>
        protected void SetGraphData(BrironexFlexGrid fdgRpt)
        {
            if (fdgRpt != null && fdgRpt.DataSource != null && fdgRpt.Rows.Count - fdgRpt.Rows.Fixed
    > 0 && fdgRpt.Row > fdgRpt.Rows.Fixed - 1)
            {
                SetAxisForGraph(fdgRpt);
                SetXYAxisControls();
                SetDataToChart();
                SetChartDefaultViewData();
            }
            else
            {
                // On failure, the graph menu item is unchecked and GraphPressed is set, which
                // makes PostGraphDataSet skip showing the chart.
                SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                CTMSItemGraph.Checked = false;
                GraphPressed = true;
            }
        }
        /// <summary>
        /// Chooses XAxisColumn and YAxisColumn. A non-empty XAxis or YAxis value in the report's
        /// saved graph parameters wins over the grid layout. The parameter set is named RptGraph
        /// plus RptName, with Schedule added for scheduled reports. Without a saved value, the
        /// choice depends on whether the grid's Tag holds a non-empty grouping list.
        /// </summary>
        private void SetAxisForGraph(BrironexFlexGrid fdgRpt)
        {
            int intRow = fdgRpt.Row;

            dtGraph = new DataTable();
            chtBase.ChartArea.AxisX.TickLabels = TickLabelsEnum.ShowText;
            DataSet objDS = objwsGeneral.GetRptParameter("RptGraph" + RptName + (ToScheduleReport ? "Schedule" : ""));
            if (fdgRpt.Tag != null && ((IList)fdgRpt.Tag).Count > 0)
            {
                // In a grouped grid, axes are chosen only when the current row has a Node;
                // otherwise both keep their earlier values.
                if (fdgRpt.Rows[fdgRpt.Row].Node != null)
                {
                    IList arlList = ((IList)fdgRpt.Tag);
                    DataRow[] drArr = objDS.Tables[0].Select("ParameterName='XAxis'");
                    if (drArr.Length > 0 && BrironexConvert.ToString(drArr[0]["ParameterValue"]).Length > 0)
                    {
                        XAxisColumn = BrironexConvert.ToString(drArr[0]["ParameterValue"]);                       
                    }
                    else if (fdgRpt.Rows[fdgRpt.Row].Node.Level == 0)
                    {
                        XAxisColumn = BrironexConvert.ToString(arlList[fdgRpt.Rows[fdgRpt.Row].Node.Level]);
                    }
                    else
                    {
                        XAxisColumn = BrironexConvert.ToString(arlList[fdgRpt.Rows[fdgRpt.Row].Node.Level - 1]);
                    }

                    drArr = objDS.Tables[0].Select("ParameterName='YAxis'");
                    if (drArr.Length > 0 && BrironexConvert.ToString(drArr[0]["ParameterValue"]).Length > 0)
                    {
                        YAxisColumn = BrironexConvert.ToString(drArr[0]["ParameterValue"]);
                    }
                    else
                    {
                        // Without a saved Y, the first visible decimal column from the current
                        // column rightward is used; if none exists, YAxisColumn keeps its earlier
                        // value.
                        for (int i = fdgRpt.Col; i < fdgRpt.Cols.Count; i++)
                        {
                            if (fdgRpt.Cols[i].DataType == typeof(decimal) && fdgRpt.Cols[i].Visible)
                            {
                                YAxisColumn = fdgRpt.Cols[i].Name;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                DataRow[] drArr = objDS.Tables[0].Select("ParameterName='XAxis'");
                if (drArr.Length > 0 && BrironexConvert.ToString(drArr[0]["ParameterValue"]).Length > 0)
                {
                    XAxisColumn = BrironexConvert.ToString(drArr[0]["ParameterValue"]);
                }
                else
                {
                    // Without a saved X, the current column is used, but a decimal current column
                    // is replaced by the nearest visible string or DateTime column to its left.
                    // The scan stops at column 1, so column 0 is never chosen, and if nothing
                    // matches, X stays numeric. Example: with column 1 Name (string) and columns 2
                    // Qty and 3 Amount (decimal), the cursor on Amount gives X = Name and Y =
                    // Amount.
                    XAxisColumn = fdgRpt.Cols[fdgRpt.Col].Name;
                    if (fdgRpt.Cols[XAxisColumn].DataType == typeof(decimal))
                    {
                        for (int i = fdgRpt.Col; i > 0; i--)
                        {
                            if ((fdgRpt.Cols[i].DataType == typeof(string)) || fdgRpt.Cols[i].DataType == typeof(DateTime))
                            {
                                if (fdgRpt.Cols[i].Visible)
                                {
                                    XAxisColumn = fdgRpt.Cols[i].Name;
                                    break;
                                }
                            }
                        }
                    }
                }

                drArr = objDS.Tables[0].Select("ParameterName='YAxis'");
                if (drArr.Length > 0 && BrironexConvert.ToString(drArr[0]["ParameterValue"]).Length > 0)
                {
                    YAxisColumn = BrironexConvert.ToString(drArr[0]["ParameterValue"]);
                }
                else
                {
                    // Y is never the X column, so a numeric X takes the next decimal column.
                    for (int i = fdgRpt.Col; i < fdgRpt.Cols.Count; i++)
                    {
                        if (fdgRpt.Cols[i].DataType == typeof(decimal) && fdgRpt.Cols[i].Visible && fdgRpt.Cols[i].Name != XAxisColumn)
                        {
                            YAxisColumn = fdgRpt.Cols[i].Name;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds dtGraph from every non-node row of an ungrouped grid, provided both axis names
        /// are set. X holds display text and Y holds the Y cell's display text converted to
        /// decimal. XSortKey keeps the raw cell value, typed like the grid column, or as string if
        /// the column has no data type.
        /// </summary>
        private void UnGroupedGridChartData(BrironexFlexGrid fdgRpt)
        {
            if (XAxisColumn != null && XAxisColumn != "" && YAxisColumn != "")
            {
                dtGraph = new DataTable();
                dtGraph.Columns.Add(XAxisColumn);
                dtGraph.Columns.Add(YAxisColumn, typeof(decimal));
                dtGraph.Columns.Add("XSortKey", fdgRpt.Cols[XAxisColumn].DataType ?? typeof(string));
                for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count; i++)
                {
                    if (!fdgRpt.Rows[i].IsNode)
                    {
                        DataRow dr = dtGraph.NewRow();
                        dr[XAxisColumn] = fdgRpt.GetDataDisplay(i, XAxisColumn);
                        dr[YAxisColumn] = BrironexConvert.ToDecimal(fdgRpt.GetDataDisplay(i, YAxisColumn));
                        // A null cell is stored as DBNull, since a DataRow field takes DBNull
                        // rather than null.
                        dr["XSortKey"] = fdgRpt[i, XAxisColumn] ?? DBNull.Value;
                        dtGraph.Rows.Add(dr);
                    }
                }
                // Sorting and numbering must come first, because SetChartDataSource filters on the
                // RowIndex column that SetChartAllData adds.
                SetChartAllData();
                chtBase.DataSource = SetChartDataSource().DefaultView;
                PostGraphDataSet(fdgRpt);

            }
            else
            {
                SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                CTMSItemGraph.Checked = false;
                GraphPressed = true;
            }
        }

        /// <summary>
        /// Shows the chart only while GraphPressed is false. The data is drawn as a bar graph. When
        /// all data is shown and there are more than 65 rows, it switches to a line chart with X
        /// tick labels hidden, so 66 rows give a line while 65 stay as bars.
        /// </summary>
        private void PostGraphDataSet(BrironexFlexGrid fdgRpt)
        {
            if (GraphPressed == false)
            {
                BarGraph(dtGraph, XAxisColumn, YAxisColumn, fdgRpt);
                if (IsAllData && dtGraph.Rows.Count > 65)
                {
                    LineChart();
                    chtBase.ChartArea.AxisX.TickLabels = TickLabelsEnum.NoTickLabels;
                }
                // The grid is hidden only if it was visible, and IsfdgRptVisible records that it
                // was.
                if (fdgRpt.Visible)
                {
                    fdgRpt.Visible = false;
                    IsfdgRptVisible = true;
                }
                chtBase.Visible = true;
                if (BrironexConvert.ToString(XAxisColumn).Length > 0)
                {
                    cboXAxis.SelectedValue = XAxisColumn;
                }
                if (BrironexConvert.ToString(YAxisColumn).Length > 0)
                {
                    cboYAxis.SelectedValue = YAxisColumn;
                }
                gbChartParameter.Visible = true;
                chtBase.Focus();
                // Labels are rebuilt last, from dtGraph's current view.
                SetSeriesforBar();
            }
        }

        /// <summary>
        /// Builds dtGraph from the rows that sit beside the current row in the group tree. These
        /// are rows with the same node-or-not state and the same level and, below level 0, the same
        /// parent node text. With regions at level 0 and cities at level 1, a city row under the
        /// region North charts only North's cities. X comes from the tree column's display text,
        /// not from the cells of XAxisColumn.
        /// </summary>
        private void GroupGridChartData(BrironexFlexGrid fdgRpt)
        {
            if (XAxisColumn != null && XAxisColumn != "" && YAxisColumn != "")
            {
                dtGraph = new DataTable();
                int intSelectedRowLevel = fdgRpt.Rows[fdgRpt.Row].Node.Level;
                bool IsNodeRow = fdgRpt.Rows[fdgRpt.Row].IsNode;
                string strParentRowData = "";
                if (intSelectedRowLevel > 0 && fdgRpt.Rows[fdgRpt.Row].Node.Parent != null)
                {
                    strParentRowData = BrironexConvert.ToString(fdgRpt.Rows[fdgRpt.Row].Node.Parent.Data);
                }
                dtGraph.Columns.Add(XAxisColumn);
                dtGraph.Columns.Add(YAxisColumn, typeof(decimal));
                for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count; i++)
                {
                    if (fdgRpt.Rows[i].IsNode == IsNodeRow && fdgRpt.Rows[i].Node.Level == intSelectedRowLevel)
                    {
                        if (intSelectedRowLevel == 0 || (fdgRpt.Rows[i].Node.Parent != null && BrironexConvert.ToString(fdgRpt.Rows[i].Node.Parent.Data)
                            == strParentRowData))
                        {
                            DataRow dr = dtGraph.NewRow();
                            dr[XAxisColumn] = fdgRpt.GetDataDisplay(i, fdgRpt.Tree.Column);
                            dr[YAxisColumn] = BrironexConvert.ToDecimal(fdgRpt.GetDataDisplay(i, YAxisColumn));
                            dtGraph.Rows.Add(dr);
                        }
                    }
                }
                // These rows carry no XSortKey, so SetChartAllData sorts them by X display text.
                SetChartAllData();
            }
            else
            {
                SystemClass.GlobalError.Show("GraphAvail", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                CTMSItemGraph.Checked = false;
                GraphPressed = true;
            }
        }

        /// <summary>
        /// Returns dtGraph after setting its view's filter. IsAllData keeps all rows; otherwise the
        /// view keeps the page from FromRowIndex up to but not including ToRowIndex, so 0 and 20
        /// keep rows 0 to 19. The page filter needs the RowIndex column, so it applies only after
        /// SetChartAllData has run.
        /// </summary>
        private DataTable SetChartDataSource()
        {
            if (IsAllData)
            {
                dtGraph.DefaultView.RowFilter = "";
            }
            else
            {
                if (dtGraph.DefaultView != null && dtGraph.DefaultView.Table.Columns.Contains("RowIndex"))
                {
                    dtGraph.DefaultView.RowFilter = "RowIndex>=" + FromRowIndex + " And RowIndex<" + ToRowIndex;
                }
            }
            return dtGraph;
        }
        private void SetChartAllData()
        {
            DataTable dt = new DataTable();
            // The X column holds display text; an ungrouped grid's rows sort by the grid's typed
            // value (XSortKey), so dates sort as dates. RowIndex then numbers rows 0..n-1 in that
            // sorted order, which is what the paging filter relies on.
            dtGraph.DefaultView.Sort = dtGraph.Columns.Contains("XSortKey") ? "XSortKey" : XAxisColumn;
            dt = dtGraph.DefaultView.ToTable();
            DataColumn dcNew = new DataColumn();
            dcNew.ColumnName = "RowIndex";
            dt.Columns.Add(dcNew);
            int Srno = 0;
            foreach (DataRow dr in dt.Rows)
            {
                dr["RowIndex"] = Srno++;
            }
            // dtGraph is replaced by a copy of the sorted table, so its rows are stored in sorted
            // order and its new view starts with no sort or filter.
            dtGraph = new DataTable();
            dtGraph = dt.Copy();
        }

        /// <summary>
        /// Puts seriesForBar back as the only series of chart group 0 and builds one label per row
        /// of dtGraph's filtered view, using a ToTable snapshot of that view.
        /// </summary>
        private void SetSeriesforBar()
        {
            DataTable dt = dtGraph.DefaultView.ToTable();
            chtBase.ChartGroups[0].ChartData.SeriesList.Clear();
            chtBase.ChartGroups[0].ChartData.SeriesList.Add(seriesForBar);
            chtBase.ChartLabels.LabelsCollection.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // One label per row of the current view, attached by point index to series 0 of
                // group 0 (seriesForBar, the only series). Label i matches point i only while the
                // chart shows rows in the same view order.
                C1.Win.C1Chart.Label lb = chtBase.ChartLabels.LabelsCollection.AddNewLabel();
                // The label shows the X value, then the Y value on a second line, and the same
                // text serves as its tooltip.
                lb.Text = "x = " + dt.Rows[i][XAxisColumn] + "\r\ny = " + dt.Rows[i][YAxisColumn];
                lb.TooltipText = lb.Text;
                lb.Compass = LabelCompassEnum.Center;
                lb.Offset = 20;
                lb.Connected = true;
                lb.Visible = true;
                lb.AttachMethod = AttachMethodEnum.DataIndex;
                AttachMethodData amd = lb.AttachMethodData;
                amd.GroupIndex = 0;
                amd.SeriesIndex = 0;
                amd.PointIndex = i;
            }
        }
        #endregion
    }
}

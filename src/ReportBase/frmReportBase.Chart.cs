/*
 * Moves a report's header lines into a grid's fixed rows for export or print and later moves them
 * back, and drives a chart from ribbon buttons. SetGridForExportToExcel and DesetGrid(C1OlapGrid,
 * ...) are a pair: the first grows the fixed area by NoOfLineInHeader rows, writes the header text
 * and returns the grid's merged ranges after clearing them; the second moves the fixed rows back
 * and re-adds those ranges. NoOfLineInHeader and VisibleColumnIndex must not change between the
 * two calls. Each chart method branches on ViewType: 'R' works on chtBase, 'A' on olapRpt, and any
 * other value changes no chart. Chart type and palette methods mark their button as pressed and
 * pass it with its group to SetOtherButtons.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using BaseForms;
using C1.Win.Olap;
using BrironexControls;
using GeneralClass;
using C1.Win.C1Report;
using C1.C1Report;
using System.Management;
using C1.Win.C1Sizer;
using C1.Win.C1Ribbon;
using C1.Win.C1List;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {

        /// <summary>
        /// Undoes a header insert on a flex grid by copying the first NoOfLineInHeader-fewer fixed
        /// rows back up from the bottom of the fixed area. Example: Fixed 5 and NoOfLineInHeader 3
        /// gives rows 4 and 3 copied into rows 1 and 0, then Fixed set back to 2.
        /// </summary>
        public void DesetGrid(C1FlexGrid dg)
        {
            // Number of fixed rows the grid had before the header lines were added. This is 2 in
            // the example above.
            int L_intOrigFixedRows = dg.Rows.Fixed - NoOfLineInHeader;

            int L_NoOfLineInHeader = NoOfLineInHeader;
            // Points at the lowest fixed row and moves up one row for each row copied. It ends at
            // NoOfLineInHeader - 1.
            int L_intDGLastIndex = dg.Rows.Fixed - 1;

            // Walks from the bottom up, so each original fixed row is read from its shifted
            // position before anything above it is written.
            for (int rowIdx = L_intOrigFixedRows - 1; rowIdx >= 0; rowIdx--)
            {
                // Starts at column 1, so column 0 keeps whatever it holds now.
                for (int colIdx = 1; colIdx < dg.Cols.Count; colIdx++)
                {
                    dg.SetData(rowIdx, colIdx, dg.GetData(L_intDGLastIndex, colIdx));
                }
                L_intDGLastIndex -= 1;
            }
            // Blanks the VisibleColumnIndex cell of rows from the original fixed count up to, but
            // not including, NoOfLineInHeader - 1. It runs only when NoOfLineInHeader exceeds the
            // original fixed count by two or more. Example: Fixed 4 and NoOfLineInHeader 3 give an
            // original count of 1, so only row 1 is blanked.
            for (int rowIdx = L_intOrigFixedRows; rowIdx < L_intDGLastIndex; rowIdx++)
            {
                dg.SetData(rowIdx, VisibleColumnIndex, "");
            }
            // Rows stay in the grid; only the fixed boundary moves, so the former header rows
            // become scrollable rows again.
            dg.Rows.Fixed = dg.Rows.Fixed - L_NoOfLineInHeader;
            // Column 0 is made visible again whatever its state was before.
            dg.Cols[0].Visible = true;
        }

       
        /// <summary>
        /// Shifts the fixed rows of an OLAP grid down to make room for the header lines and fills
        /// those lines in. For print, the lines are merged and centred across the columns;
        /// otherwise each line goes into the first visible column on a grey band. Returns the
        /// merged ranges as they were on entry, so DesetGrid can restore them.
        /// </summary>
        public CellRangeCollection SetGridForExportToExcel(C1OlapGrid dg)
        {
            // The returned array must hold at least NoOfLineInHeader entries, because both header
            // branches index it by row up to that count.
            string[] L_strHeaderAfterSetting = SetNoOfLinesInHeader();

            // Stays -1 unless the shift loop below visits at least one column.
            int VisibleColumn = -1;

            

            // Copies the merged ranges before the grid's own collection is cleared at the end.
            CellRangeCollection objMergedRanges = new CellRangeCollection(dg);

            foreach (CellRange cr in dg.MergedRanges)
            {
                objMergedRanges.Add(cr);
            }

            // Each pass adds one fixed row and moves every fixed row's content down by one,
            // leaving row 0 blank. Only fixed rows are moved, so the row newly taken into the
            // fixed area takes the content of the row above it. Example: one fixed row and two
            // header lines leave rows 0 and 1 blank and the old header in row 2.
            for (int rowIdx = 0; rowIdx < NoOfLineInHeader; rowIdx++)
            {
                // increase fixed rows by 1
                dg.Rows.Fixed += 1;
                // shift the grid
                for (int m = dg.Rows.Fixed - 1; m >= 1; m--)
                {
                    // The first visible column is recorded on the first inner pass. When Fixed
                    // starts at 0, the first outer pass has no inner pass, because m starts at 0.
                    for (int n = 0; n < dg.Cols.Count; n++)
                    {
                        dg.SetData(m, n, dg.GetData(m - 1, n));
                        dg.SetData(m - 1, n, "");
                        if (dg.Cols[n].Visible && VisibleColumn == -1)
                        {
                            VisibleColumn = n;
                        }
                    }
                }
            }
            // set Header
            if (IsFromPrint)
            {
                // With FixedOnly, equal adjacent cells merge only in fixed rows, so the data area
                // keeps its own layout.
                dg.AllowMerging = AllowMergingEnum.FixedOnly;
                for (int rowIdx = 0; rowIdx < NoOfLineInHeader; rowIdx++)
                {
                    dg.Rows[rowIdx].AllowMerging = true;
                    // The range covers columns 1 to the last column, so column 0 is left out of
                    // the merged header. Assigning Data to the range writes the same text into
                    // every cell, which is what lets the cells merge.
                    CellRange cr = dg.GetCellRange(rowIdx, 1, rowIdx, dg.Cols.Count - 1);
                    cr.Data = L_strHeaderAfterSetting[rowIdx];
                    cr.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                }
                // Set the blank cells to "" if any frozen column 
                if (dg.Cols.Frozen > 0)
                {
                    for (int rowIdx = 0; rowIdx < NoOfLineInHeader; rowIdx++)
                    {
                        // Blanking the cell at the Frozen index breaks the run of equal text
                        // there, so the merged header does not span that column.
                        dg.SetData(rowIdx, dg.Cols.Frozen, "");
                    }
                }
                dg.AutoSizeCols(1, dg.Cols.Count - 1, 10); // 10 is margin for manual resizing
            }
            else
            {
                // Without printing, each header line is written once in the first visible column
                // found while shifting.
                for (int rowIdx = 0; rowIdx < NoOfLineInHeader; rowIdx++)
                {

                    dg.SetData(rowIdx, VisibleColumn, L_strHeaderAfterSetting[rowIdx]);
                    dg.Rows[rowIdx].StyleDisplay.BackColor = Color.LightGray;
                }
                
            }
            // Kept in a field so DesetGrid knows which column held the header text.
            VisibleColumnIndex = VisibleColumn;

            // The grid keeps no custom merged ranges while the header is in place. The saved copy
            // is the only record of them.
            dg.MergedRanges.Clear();

            return objMergedRanges;

        }

        /// <summary>
        /// Reverses SetGridForExportToExcel on an OLAP grid using the same row arithmetic as the
        /// flex-grid DesetGrid. It copies every column from 0, and it leaves column visibility
        /// alone. It then appends the ranges that were returned by the export call.
        /// </summary>
        public void DesetGrid(C1OlapGrid dg, C1.Win.C1FlexGrid.CellRangeCollection objMergedRanges)
        {
            int L_intOrigFixedRows = dg.Rows.Fixed - NoOfLineInHeader;

           
            int L_NoOfLineInHeader = NoOfLineInHeader;
            int L_intDGLastIndex = dg.Rows.Fixed - 1;


            for (int rowIdx = L_intOrigFixedRows - 1; rowIdx >= 0; rowIdx--)
            {
                for (int colIdx = 0; colIdx < dg.Cols.Count; colIdx++)
                {
                    dg.SetData(rowIdx, colIdx, dg.GetData(L_intDGLastIndex, colIdx));
                }
                L_intDGLastIndex -= 1;
            }
            for (int rowIdx = L_intOrigFixedRows; rowIdx < L_intDGLastIndex; rowIdx++)
            {
                dg.SetData(rowIdx, VisibleColumnIndex, "");
            }
            dg.Rows.Fixed = dg.Rows.Fixed - L_NoOfLineInHeader;
            // The ranges are added on top of any ranges already present; the collection is not
            // cleared first.
            foreach (CellRange cr in objMergedRanges)
            {
                dg.MergedRanges.Add(cr);
            }
        }


        #region Chart Property

        /// <summary>
        /// Every button handler here only calls an internal virtual method, so the same action can
        /// run without a click or be overridden in a derived form.
        /// </summary>
        private void btnShowTitle_Click(object sender, EventArgs e)
        {
            ShowChartTitle();
        }
        internal virtual void ShowChartTitle()
        {
            // The title text is taken from ReportName each time, so a later change of ReportName
            // appears on the next toggle.
            if (ViewType == 'R')
            {
                if (btnShowTitle.Pressed == true)
                {
                    // An empty header text is how the title is hidden in the 'R' view.
                    chtBase.Header.Text = ReportName;
                }
                else
                {
                    chtBase.Header.Text = "";
                }
            }
            else if (ViewType == 'A')
            {
                // In the analysis view the OLAP chart has its own title switch, so no text is set.
                olapRpt.OlapChart.ShowTitle = btnShowTitle.Pressed; ;
            }
            return;
        }

        private void btnShowGridLines_Click(object sender, EventArgs e)
        {
            ShowChartGridLines();
        }

        internal virtual void ShowChartGridLines()
        {
            if (ViewType == 'R')
            {
                // Both axes follow the one button, so X and Y major grid lines are always shown or
                // hidden together.
                chtBase.ChartArea.AxisX.GridMajor.Visible = btnShowGridLines.Pressed;
                chtBase.ChartArea.AxisY.GridMajor.Visible = btnShowGridLines.Pressed; ;
            }
            else if (ViewType == 'A')
            {
                olapRpt.OlapChart.ShowGridLines = btnShowGridLines.Pressed;
            }
            return;
        }

        private void btnStacked_Click(object sender, EventArgs e)
        {
            StackedChart();
        }

        internal virtual void StackedChart()
        {
            if (ViewType == 'R')
            {
                if (btnStacked.Pressed == true)
                {
                    // Only chart group 0 is stacked or unstacked.
                    chtBase.ChartGroups[0].Stacked = true;
                }
                else
                {
                    chtBase.ChartGroups[0].Stacked = false;
                }
            }
            else if (ViewType == 'A')
            {
                olapRpt.OlapChart.Stacked = btnStacked.Pressed;
            }
            return;
        }

        private void btnTotalOnly_Click(object sender, EventArgs e)
        {
            ChartOnTotalOnly();
        }

        /// <summary>
        /// Has an effect only in the 'A' view; in the 'R' view the button changes nothing.
        /// </summary>
        internal virtual void ChartOnTotalOnly()
        {
            if (ViewType == 'A')
            {
                olapRpt.OlapChart.ChartTotals = btnTotalOnly.Pressed;
            }
        }

        private void tsbChart_Click(object sender, EventArgs e)
        {
            ChartClick();
        }

        /// <summary>
        /// In the 'R' view, either rebuilds and shows the graph or closes it, and keeps the menu
        /// item's check mark in step. Other views do nothing.
        /// </summary>
        internal virtual void ChartClick()
        {
            if (ViewType == 'R')
            {
                // The graph is rebuilt when a rebuild is pending or the grid fdgRpt is showing;
                // otherwise the click closes the graph.
                if (GraphPressed == true || fdgRpt.Visible == true)
                {
                    CTMSItemGraph.Checked = true;
                    // The flag is cleared before GraphData runs, so a rebuild requested once is
                    // done once.
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    CTMSItemGraph.Checked = false;
                    // The check mark is cleared as well, so the menu shows the graph as off.
                    CloseGraph();
                }
            }
            return;
        }

        private void btnChartBar_Click(object sender, EventArgs e)
        {
            BarChart();
        }

        /// <summary>
        /// All chart type methods follow the same steps in the 'R' view. If GraphPressed is set,
        /// the chart is rebuilt through GraphData and the flag is cleared; otherwise
        /// SetSeriesforBar runs (SetPieChart for the pie). Only then is the type set.
        /// </summary>
        internal virtual void BarChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartBar.Pressed = true;
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
                // Bar and Column both use the Bar type; only Inverted, which swaps the X and Y
                // axes, tells them apart.
                chtBase.ChartArea.Inverted = false;
                SetOtherButtons(btnChartBar, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                btnChartBar.Pressed = true;
                olapRpt.ChartType = C1.Win.Olap.ChartType.Bar;
                SetOtherButtons(btnChartBar, tsbChartType);
            }
        }
        private void btnChartColumn_Click(object sender, EventArgs e)
        {
            ColumnChart();
        }

        internal virtual void ColumnChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartColumn.Pressed = true;
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
                // Inverted true is the only difference from BarChart in the 'R' view.
                chtBase.ChartArea.Inverted = true;
                SetOtherButtons(btnChartColumn, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                btnChartColumn.Pressed = true;
                olapRpt.ChartType = C1.Win.Olap.ChartType.Column;
                SetOtherButtons(btnChartColumn, tsbChartType);
            }
        }

        private void btnChartArea_Click(object sender, EventArgs e)
        {
            AreaChart();
        }
        internal virtual void AreaChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartArea.Pressed = true;
                // Same steps as BarChart, with the Area type and axes not swapped.
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.Area;
                chtBase.ChartArea.Inverted = false;
                SetOtherButtons(btnChartArea, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                btnChartArea.Pressed = true;
                olapRpt.ChartType = C1.Win.Olap.ChartType.Area;
                SetOtherButtons(btnChartArea, tsbChartType);
            }
        }
        private void btnChartLine_Click(object sender, EventArgs e)
        {
            LineChart();
        }

        internal virtual void LineChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                // Unlike the other types, the button is left unpressed when IsAllData is set.
                btnChartLine.Pressed = !IsAllData;
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.XYPlot;
                // Line and scatter share the XYPlot type and differ only in this pattern. It is
                // set on the first series alone, so at least one series must exist.
                chtBase.ChartGroups[0].ChartData[0].LineStyle.Pattern = LinePatternEnum.Solid;
                chtBase.ChartArea.Inverted = false;
                SetOtherButtons(btnChartLine, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                btnChartLine.Pressed = true;
                olapRpt.ChartType = C1.Win.Olap.ChartType.Line;
                SetOtherButtons(btnChartLine, tsbChartType);
            }
        }

        private void btnChartScatter_Click(object sender, EventArgs e)
        {
            ScatterChart();
        }

        internal virtual void ScatterChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartScatter.Pressed = true;
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.XYPlot;
                // A pattern of None draws the points of the first series without joining lines.
                chtBase.ChartGroups[0].ChartData[0].LineStyle.Pattern = LinePatternEnum.None;
                chtBase.ChartArea.Inverted = false;
                SetOtherButtons(btnChartScatter, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                btnChartScatter.Pressed = true;
                olapRpt.ChartType = C1.Win.Olap.ChartType.Scatter;
                SetOtherButtons(btnChartScatter, tsbChartType);
            }
        }

        private void btnChartPie_Click(object sender, EventArgs e)
        {
            PieChart();
        }
        /// <summary>
        /// Unlike the other chart types, no Pressed state is set here. SetOtherButtons still
        /// updates the rest of the type group.
        /// </summary>
        internal virtual void PieChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed == true)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    // The pie needs one series per row, so it uses SetPieChart instead of
                    // SetSeriesforBar.
                    SetPieChart();
                }
                chtBase.ChartGroups[0].ChartType = Chart2DTypeEnum.Pie;
                SetOtherButtons(btnChartPie, tsbChartType);
            }
            else if (ViewType == 'A')
            {
                // The analysis view has no pie, so the user gets a message and the chart is
                // unchanged.
                MessageBox.Show("Pie Chart Not Available On Analysis");
            }
        }
        /// <summary>
        /// Rebuilds the 'R' chart as a pie, giving each row of dtGraph its own one-point series and
        /// its own connected label. An empty table leaves no series and no labels.
        /// </summary>
        private void SetPieChart()
        {
            ChartDataSeriesCollection objSeries = chtBase.ChartGroups[0].ChartData.SeriesList;
            // Clearing first drops the series of the previous chart type, so the pie holds only
            // the series added here.
            objSeries.Clear();
            // Build one series per row of the graph table,
            // each holding a single y value, so that together
            // they make up the pie
            DataTable dtPie = dtGraph.DefaultView.ToTable();
            // ToTable on the default view applies that view's row filter and sort, so the slices
            // follow what the view shows.
            for (int i = 0; i < dtPie.Rows.Count; i++)
            {
                ChartDataSeries cds = objSeries.AddNewSeries();
                // A single point per series makes each series one slice.
                cds.PointData.Length = 1;
                cds.Y[0] = dtPie.Rows[i][YAxisColumn];
                // Legend text takes the form "(x,y)" from the row's X and Y columns.
                cds.Label = "(" + dtPie.Rows[i][XAxisColumn] + "," + dtPie.Rows[i][YAxisColumn] + ")"; // Legend Label;
                cds.TooltipText = "(" + dtPie.Rows[i][XAxisColumn] + ")"; // Tooltip Label
            }

            // Label Style
            C1.Win.C1Chart.Style DefaultLabelStyle = chtBase.ChartLabels.DefaultLabelStyle;
            DefaultLabelStyle.Font = new Font("Tahoma", 7);
            DefaultLabelStyle.BackColor = SystemColors.Info;
            DefaultLabelStyle.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Solid;
            // create new labels for each series
            chtBase.ChartLabels.LabelsCollection.Clear();
            // Labels from an earlier pie are cleared just before this loop, so there is exactly
            // one label per new series.
            for (int i = 0; i < dtPie.Rows.Count; i++)
            {
                // Labels are built in the same row order as the series, so label i belongs to
                // series i.
                C1.Win.C1Chart.Label lblConn = chtBase.ChartLabels.LabelsCollection.AddNewLabel();
                lblConn.Text = "(" + dtPie.Rows[i][XAxisColumn] + "," + dtPie.Rows[i][YAxisColumn] + ")";
                lblConn.Compass = LabelCompassEnum.North;
                lblConn.Offset = 40;  // can be set between Labels
                lblConn.Connected = true;
                lblConn.Visible = true;
                lblConn.TooltipText = "(" + dtPie.Rows[i][XAxisColumn] + ")";
                // DataIndex attaches the label to a data point by group, series and point index,
                // set just below.
                lblConn.AttachMethod = AttachMethodEnum.DataIndex;
                lblConn.Style.Rotation = RotationEnum.Rotate270;
                C1.Win.C1Chart.AttachMethodData amd = lblConn.AttachMethodData;
                lblConn.Style.Autowrap = false;
                amd.GroupIndex = 0;
                // Series i holds row i, and point 0 is its only point.
                amd.SeriesIndex = i;
                amd.PointIndex = 0;
            }
        }

        #endregion

        #region Chart Palettes

        private void btnStanderd_Click(object sender, EventArgs e)
        {
            Standerd();
        }


        /// <summary>
        /// Sets the Standard palette on the chart of the current view. The button is marked pressed
        /// before the ViewType check, so it shows as pressed even when no chart changes.
        /// </summary>
        internal virtual void Standerd()
        {
            btnStanderd.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Standard;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Standard;
            }
            // Runs for every ViewType, so the rest of the palette group is updated even when
            // neither chart was changed.
            SetOtherButtons(btnStanderd, tsbPalette);
        }

        private void btnOffice_Click(object sender, EventArgs e)
        {
            Office();
        }

        /// <summary>
        /// Same steps as Standerd, with the Office palette.
        /// </summary>
        internal virtual void Office()
        {
            btnOffice.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Office;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Office;
            }
            SetOtherButtons(btnOffice, tsbPalette);
        }

        private void btnGrayScale_Click(object sender, EventArgs e)
        {
            GrayScale();
        }

        internal virtual void GrayScale()
        {
            btnGrayScale.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.GrayScale;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.GrayScale;
            }
            SetOtherButtons(btnGrayScale, tsbPalette);
        }

        private void btnApex_Click(object sender, EventArgs e)
        {
            Apex();
        }

        /// <summary>
        /// Same steps as Standerd; the 'R' chart takes the palette through ColorGeneration and the
        /// OLAP chart through Palette, both with the Apex value.
        /// </summary>
        internal virtual void Apex()
        {
            btnApex.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Apex;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Apex;
            }
            SetOtherButtons(btnApex, tsbPalette);
        }

        private void btnAspect_Click(object sender, EventArgs e)
        {
            Aspect();
        }

        internal virtual void Aspect()
        {
            btnAspect.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Aspect;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Aspect;
            }
            SetOtherButtons(btnAspect, tsbPalette);
        }

        private void btnCivic_Click(object sender, EventArgs e)
        {
            Civic();
        }

        internal virtual void Civic()
        {
            btnCivic.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Civic;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Civic;

            }
            SetOtherButtons(btnCivic, tsbPalette);
        }

        private void btnConcourse_Click(object sender, EventArgs e)
        {
            Concourse();
        }

        /// <summary>
        /// Same steps as Standerd, with the Concourse palette.
        /// </summary>
        internal virtual void Concourse()
        {
            btnConcourse.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Concourse;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Concourse;
            }
            SetOtherButtons(btnConcourse, tsbPalette);
        }

        private void btnEquity_Click(object sender, EventArgs e)
        {
            Equity();
        }

        internal virtual void Equity()
        {
            btnEquity.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Equity;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Equity;
            }
            SetOtherButtons(btnEquity, tsbPalette);
        }

        private void btnFlow_Click(object sender, EventArgs e)
        {
            Flow();
        }

        internal virtual void Flow()
        {
            btnFlow.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Flow;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Flow;
            }
            SetOtherButtons(btnFlow, tsbPalette);
        }

        private void btnFoundry_Click(object sender, EventArgs e)
        {
            Foundry();
        }

        internal virtual void Foundry()
        {
            btnFoundry.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Foundry;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Foundry;
            }
            SetOtherButtons(btnFoundry, tsbPalette);
        }

        private void btnMedian_Click(object sender, EventArgs e)
        {
            Median();
        }

        /// <summary>
        /// Same steps as Standerd, with the Median palette.
        /// </summary>
        internal virtual void Median()
        {
            btnMedian.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Median;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Median;
            }
            SetOtherButtons(btnMedian, tsbPalette);
        }

        private void btnMetro_Click(object sender, EventArgs e)
        {
            Metro();
        }

        internal virtual void Metro()
        {
            btnMetro.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Metro;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Metro;
            }
            SetOtherButtons(btnMetro, tsbPalette);
        }

        private void btnModule_Click(object sender, EventArgs e)
        {
            Module();
        }

        internal virtual void Module()
        {
            btnModule.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Module;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Module;
            }
            SetOtherButtons(btnModule, tsbPalette);
        }

        private void btnOpulent_Click(object sender, EventArgs e)
        {
            Opulent();
        }

        internal virtual void Opulent()
        {
            btnOpulent.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Opulent;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Opulent;
            }
            SetOtherButtons(btnOpulent, tsbPalette);
        }

        private void btnOriel_Click(object sender, EventArgs e)
        {
            Oriel();
        }

        /// <summary>
        /// Same steps as Standerd, with the Oriel palette.
        /// </summary>
        internal virtual void Oriel()
        {
            btnOriel.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Oriel;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Oriel;
            }
            SetOtherButtons(btnOriel, tsbPalette);
        }

        private void btnOrigin_Click(object sender, EventArgs e)
        {
            Origin();
        }

        internal virtual void Origin()
        {
            btnOrigin.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Origin;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Origin;
            }
            SetOtherButtons(btnOrigin, tsbPalette);
        }

        private void btnPaper_Click(object sender, EventArgs e)
        {
            Paper();
        }

        internal virtual void Paper()
        {
            btnPaper.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Paper;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Paper;
            }
            SetOtherButtons(btnPaper, tsbPalette);
        }

        private void btnSolstice_Click(object sender, EventArgs e)
        {
            Solstice();
        }

        internal virtual void Solstice()
        {
            btnSolstice.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Solstice;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Solstice;
            }
            SetOtherButtons(btnSolstice, tsbPalette);
        }

        private void btnTechnic_Click(object sender, EventArgs e)
        {
            Technic();
        }

        /// <summary>
        /// Same steps as Standerd, with the Technic palette.
        /// </summary>
        internal virtual void Technic()
        {
            btnTechnic.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Technic;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Technic;
            }
            SetOtherButtons(btnTechnic, tsbPalette);
        }

        private void btnTrek_Click(object sender, EventArgs e)
        {
            Trek();
        }

        internal virtual void Trek()
        {
            btnTrek.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Trek;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Trek;
            }
            SetOtherButtons(btnTrek, tsbPalette);
        }

        private void btnUrban_Click(object sender, EventArgs e)
        {
            Urban();
        }

        internal virtual void Urban()
        {
            btnUrban.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Urban;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Urban;
            }
            SetOtherButtons(btnUrban, tsbPalette);
        }

        private void btnVerve_Click(object sender, EventArgs e)
        {
            Verve();
        }

        /// <summary>
        /// Same steps as Standerd, with the Verve palette. It is the last entry of the palette
        /// group passed to SetOtherButtons here.
        /// </summary>
        internal virtual void Verve()
        {
            btnVerve.Pressed = true;
            if (ViewType == 'R')
            {
                chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Verve;
            }
            else if (ViewType == 'A')
            {
                olapRpt.Palette = C1.Win.C1Chart.ColorGeneration.Verve;
            }
            SetOtherButtons(btnVerve, tsbPalette);
        }
        

        #endregion

    }
}

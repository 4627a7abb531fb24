/*
 * Exports the report view that has focus to HTML, and drives the chart and palette ribbon buttons.
 * ExportUpLoadHTMLData branches on the type of ActiveControl: a BrironexFlexGrid bound to a
 * DataSet, DataTable or DataView that has rows, or a C1PrintPreviewControl whose Document is a
 * C1Report. IsFromUpload decides the outcome: either the file is written to Path and opened, or it
 * is written to UploadPath, uploaded and deleted. Most chart handlers forward to an internal
 * virtual method that edits chtBase when ViewType is 'R' and olapRpt when it is 'A'. Type and
 * palette buttons behave as one-of groups through SetOtherButtons.
 */
#region Using Directives

using BaseForms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BrironexControls;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#endregion

namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Method for Export to HTML Code Done HERE
        /// </summary>
        public void ExportUpLoadHTMLData()
        {
            // This is an exact type comparison, so a control derived from BrironexFlexGrid does
            // not match and nothing is exported.
            if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
            {
                // A grid with no DataSource gets the same "no data" message as a bound grid with
                // no rows, in the else at the end of this block.
                if (((BrironexFlexGrid)this.ActiveControl).DataSource != null)
                {
                    // Because && binds tighter than ||, three cases pass: a DataSet or a typed
                    // subclass whose table named by DataMember has rows; a DataSource whose exact
                    // type is DataTable with rows; or an exact DataView. For a DataView the count
                    // comes from the underlying Table.Rows, not from the rows the view shows, so a
                    // filter that hides every row still passes.
                    if (((((BrironexFlexGrid)this.ActiveControl).DataSource).GetType() == typeof(DataSet) ||
                        (((BrironexFlexGrid)this.ActiveControl).DataSource).GetType().IsSubclassOf(typeof(DataSet))) &&
                        (((DataSet)((BrironexFlexGrid)this.ActiveControl).DataSource).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember]).Rows.Count > 0 ||
                        ((((BrironexFlexGrid)this.ActiveControl).DataSource).GetType() == typeof(DataTable) &&
                        ((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0) ||
                        ((((BrironexFlexGrid)this.ActiveControl).DataSource).GetType() == typeof(DataView) &&
                        ((DataView)((BrironexFlexGrid)this.ActiveControl).DataSource).Table.Rows.Count > 0))
                    {
                        // Prepares the grid before any export and is paired with DesetGrid after
                        // both branches. Export exceptions are caught inside, so DesetGrid is
                        // still reached when the HTML write fails.
                        SetGridForExportToExcel((C1FlexGrid)this.ActiveControl);
                        if (!IsFromUpload)
                        {
                            // Path here is the form's own member, which hides System.IO.Path; that
                            // is why the retry below spells out System.IO.Path.ChangeExtension.
                            // The member is the target of the export and of the open.
                            GetFileNameToExport(".htm");
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).ExportToHtml(Path);
                                // Opens the written file with the shell's default handler for
                                // .htm, which is normally a browser.
                                Process.Start(Path);
                            }
                            catch (IOException exIO)
                            {
                                // Only an IOException from the first attempt leads to a second
                                // chance. The save dialog is shown, and if the user confirms, the
                                // export is retried once.
                                try
                                {
                                    if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // Forces the .htm extension onto Path before the retry.
                                        // For example, report.xls becomes report.htm and
                                        // report.htm stays unchanged.
                                        Path = System.IO.Path.ChangeExtension(Path, ".htm");
                                        ((BrironexFlexGrid)this.ActiveControl).ExportToHtml(Path);
                                        Process.Start(Path);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // When the retry also fails, the report carries the first
                                    // IOException together with the message of the second failure.
                                    SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any non-IO failure of the first attempt is reported without a
                                // retry, and nothing is opened.
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                            }
                        }
                        else
                        {
                            // The upload branch has its own target: GetFileNameAndPath fills
                            // UploadFileName and UploadPath through out parameters, based on the
                            // "HTML" format.
                            UploadFormat = "HTML";
                            GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                            // Saved becomes true only after an export call returns. It gates the
                            // upload so that a missing or partial file is never sent.
                            bool Saved = false;
                            try
                            {
                                ((BrironexFlexGrid)this.ActiveControl).ExportToHtml(UploadPath);
                                Saved = true;
                            }
                            catch (IOException exIO)
                            {
                                try
                                {
                                    if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                                    {
                                        // The retry writes to Path, the form member, not to the
                                        // path from GetFileNameAndPath. Copying it into UploadPath
                                        // first makes the upload and the delete act on the file
                                        // that was actually written. Unlike the local branch, no
                                        // extension is forced here.
                                        UploadPath = Path;
                                        ((BrironexFlexGrid)this.ActiveControl).ExportToHtml(UploadPath);
                                        Saved = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                            }
                            // The upload, delete and "Uploaded" message run only when the export
                            // above succeeded.
                            if (Saved)
                            {
                                // The upload, the delete and the message are outside any try. If
                                // UploadOnWeb throws, the file stays on disk and the exception
                                // propagates to the caller.
                                BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                                // The local file only serves the upload and is removed once
                                // UploadOnWeb returns.
                                File.Delete(UploadPath);
                                SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                            }
                        }
                        // Restores the grid after the export, whether or not the export or upload
                        // succeeded through the caught paths.
                        DesetGrid((C1FlexGrid)this.ActiveControl);
                    }
                    else
                    {
                        // The message key follows IsFromUpload. The caption is the form's Text cut
                        // to at most 30 characters: a 45-character title shows its first 30, and a
                        // 12-character title shows in full.
                        SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp"
                            , Text.Substring(0, Math.Min(Text.Length, 30)), MessageBoxButtons.OK);
                    }
                }
                else
                {
                    // Same message as the empty-rows case, here for a grid with no DataSource at
                    // all.
                    SystemClass.GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp"
                            , Text.Substring(0, Math.Min(Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            else if (this.ActiveControl.GetType() == typeof(C1.Win.C1Preview.C1PrintPreviewControl))
            {
                // The preview branch calls GetFileNameToExport even when uploading, so Path is set
                // before a retry in the upload branch copies it into UploadPath.
                GetFileNameToExport(".htm");
                C1.Win.C1Preview.C1PrintPreviewControl c1PrintPreviewControl = (C1.Win.C1Preview.C1PrintPreviewControl)this.ActiveControl;
                // Unlike the grid branch, a local render has no IOException retry: any failure,
                // including a Document that is not a C1Report and fails the cast, goes to the
                // single catch.
                if (!IsFromUpload)
                {
                    try
                    {
                        ((C1.C1Report.C1Report)c1PrintPreviewControl.Document).RenderToFile(Path, C1.C1Report.FileFormatEnum.HTML);
                        // Opens the rendered HTML with the shell's default handler, as in the grid
                        // branch.
                        System.Diagnostics.Process.Start(Path);
                    }
                    catch (Exception ex)
                    {
                        // Reports the render or open failure, and no file is opened.
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }
                }
                else
                {
                    // The upload flow mirrors the grid branch, but C1Report.RenderToFile produces
                    // the HTML instead of the grid's ExportToHtml.
                    UploadFormat = "HTML";
                    GetFileNameAndPath(out UploadFileName, out UploadPath, UploadFormat);
                    bool Saved = false;
                    try
                    {
                        ((C1.C1Report.C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.HTML);
                        // Set only after RenderToFile returns, so the upload below never runs on a
                        // failed render.
                        Saved = true;
                    }
                    catch (IOException exIO)
                    {
                        try
                        {
                            if (System.Windows.Forms.DialogResult.OK == dlgSave.ShowDialog(this))
                            {
                                // As in the grid branch, the retry target is Path, copied into
                                // UploadPath so that the upload and delete use the re-rendered
                                // file.
                                UploadPath = Path;
                                ((C1.C1Report.C1Report)c1PrintPreviewControl.Document).RenderToFile(UploadPath, C1.C1Report.FileFormatEnum.HTML);
                                Saved = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The original IOException is reported together with the message of
                            // the failed retry.
                            SystemClass.GlobalError.ErrorHandling(100, exIO, true, ex.Message, "Export");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Non-IO render failures skip the dialog and leave Saved false.
                        SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "Export");
                    }
                    // As in the grid branch, this runs only when rendering succeeded.
                    if (Saved)
                    {
                        // Not guarded by a try, so an upload failure skips the delete and the
                        // "Uploaded" message.
                        BaseForms.UIGeneral.UploadOnWeb(UploadFileName, UploadPath);
                        File.Delete(UploadPath);
                        SystemClass.GlobalError.Show("Uploaded", "Reports", MessageBoxButtons.OK);
                    }
                }
            }
        }

        #region "Buttons group [Chart Properties]"

        /// <summary>
        /// The handler only forwards to the internal virtual method, so derived forms can change
        /// the behavior and other code can apply the same setting without a click.
        /// </summary>
        private void btnShowTitle_Click(object sender, EventArgs e)
        {
            ShowChartTitle();
        }

        /// <summary>
        /// Reads the current Pressed state of btnShowTitle rather than toggling anything itself. In
        /// the 'R' view it sets the chart header text; in the 'A' view it sets the OLAP chart flag.
        /// Any other ViewType leaves both charts unchanged.
        /// </summary>
        internal virtual void ShowChartTitle()
        {
            if (ViewType == 'R')
            {
                // The header shows the report name while the button is pressed, and nothing
                // once it is released.
                if (btnShowTitle.Pressed)
                {
                    // The header is driven by text instead of a visibility flag: the report name
                    // shows the title and an empty string hides it.
                    chtBase.Header.Text = this.ReportName;
                }
                else
                {
                    chtBase.Header.Text = "";
                }
            }
            else if (ViewType == 'A')
            {
                // The OLAP chart exposes a boolean, so the pressed state maps onto it directly.
                olapRpt.OlapChart.ShowTitle = btnShowTitle.Pressed;
            }
        }

        /// <summary>
        /// Forwards to ShowChartGridLines, like the other chart property buttons.
        /// </summary>
        private void btnShowGridLines_Click(object sender, EventArgs e)
        {
            ShowChartGridLines();
        }

        /// <summary>
        /// In the 'R' view, one button controls the major grid lines of both axes, so X and Y are
        /// always switched together.
        /// </summary>
        internal virtual void ShowChartGridLines()
        {
            if (ViewType == 'R')
            {
                chtBase.ChartArea.AxisX.GridMajor.Visible = btnShowGridLines.Pressed;
                chtBase.ChartArea.AxisY.GridMajor.Visible = btnShowGridLines.Pressed;
            }
            else if (ViewType == 'A')
            {
                // The OLAP chart has a single grid-line flag that mirrors the button.
                olapRpt.OlapChart.ShowGridLines = btnShowGridLines.Pressed;
            }
        }

        private void btnStacked_Click(object sender, EventArgs e)
        {
            StackedChart();
        }

        /// <summary>
        /// Only the first chart group is stacked or unstacked; any further groups in chtBase keep
        /// their setting.
        /// </summary>
        internal virtual void StackedChart()
        {
            if (ViewType == 'R')
            {
                chtBase.ChartGroups[0].Stacked = btnStacked.Pressed;
            }
            else if (ViewType == 'A')
            {
                // The OLAP chart's Stacked flag follows the button directly.
                olapRpt.OlapChart.Stacked = btnStacked.Pressed;
            }
        }

        private void btnTotalOnly_Click(object sender, EventArgs e)
        {
            ChartOnTotalOnly();
        }

        /// <summary>
        /// Totals-only charting exists only for the OLAP view; in the 'R' view the button changes
        /// nothing.
        /// </summary>
        internal virtual void ChartOnTotalOnly()
        {
            if (ViewType == 'A')
            {
                olapRpt.OlapChart.ChartTotals = btnTotalOnly.Pressed;
            }
        }

        #endregion

        #region "Buttons group [Type](Contextmenu)"

        /// <summary>
        /// The context-menu chart item forwards to ChartClick.
        /// </summary>
        private void tsbChart_Click(object sender, EventArgs e)
        {
            ChartClick();
        }

        /// <summary>
        /// Switches the graph on or off in the 'R' view only. When GraphPressed is set or fdgRpt is
        /// visible, the graph is built with GraphData and the menu item is checked. Otherwise the
        /// menu item is unchecked and CloseGraph runs.
        /// </summary>
        internal virtual void ChartClick()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed || fdgRpt.Visible)
                {
                    CTMSItemGraph.Checked = true;
                    // GraphPressed is cleared before GraphData, so that the chart type methods
                    // below take their SetSeriesforBar path instead of calling GraphData again.
                    GraphPressed = false;
                    GraphData();
                    // If pie is the selected type, PieChart runs after GraphData so that the pie
                    // series are rebuilt from the new data.
                    if (btnChartPie.Pressed)
                    {
                        PieChart();
                    }
                }
                else
                {
                    CTMSItemGraph.Checked = false;
                    CloseGraph();
                }
            }
        }

        private void btnChartBar_Click(object sender, EventArgs e)
        {
            BarChart();
        }

        /// <summary>
        /// Every chart type method in the 'R' view follows one pattern. If GraphPressed is set, the
        /// flag is cleared and GraphData builds the graph; otherwise SetSeriesforBar re-prepares
        /// the existing series. Then the type is set and the sibling buttons are released.
        /// </summary>
        internal virtual void BarChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                // Pressed is set explicitly so that a click on the already active button, which
                // would toggle it off, still leaves exactly one type selected.
                btnChartBar.Pressed = true;
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
                // Inverted is reset here and in the Area, Line and Scatter methods, so leaving the
                // column view does not keep the axes swapped.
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
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartColumn.Pressed = true;
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
                // Column uses the same Bar type as BarChart and differs only by Inverted = true,
                // which swaps the X and Y axes.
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
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartArea.Pressed = true;
                // Area keeps the axes un-inverted like Bar, Line and Scatter.
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Area;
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
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartLine.Pressed = true;
                // Line and Scatter both use XYPlot and differ only in the line pattern of series
                // 0: Solid joins its points and None leaves them unconnected. Other series keep
                // whatever pattern they had.
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
                chtBase.ChartGroups[0].ChartData[0].LineStyle.Pattern = C1.Win.C1Chart.LinePatternEnum.Solid;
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
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                else
                {
                    SetSeriesforBar();
                }
                btnChartScatter.Pressed = true;
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
                // Scatter removes the connecting line of the first series only.
                chtBase.ChartGroups[0].ChartData[0].LineStyle.Pattern = C1.Win.C1Chart.LinePatternEnum.None;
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
        /// Pie exists only in the 'R' view. Unlike the other types, it never calls SetSeriesforBar;
        /// SetPieChart replaces the series instead. Inverted is left as it was.
        /// </summary>
        internal virtual void PieChart()
        {
            if (ViewType == 'R')
            {
                if (GraphPressed)
                {
                    GraphPressed = false;
                    GraphData();
                }
                btnChartPie.Pressed = true;
                chtBase.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Pie;
                SetPieChart();
                SetOtherButtons(btnChartPie, tsbChartType);
            }
        }

        /// <summary>
        /// Rebuilds the first chart group as a pie from dtGraph, with one series per row and one
        /// point per series. A row with "North" in XAxisColumn and 120 in YAxisColumn gives a slice
        /// of value 120 labelled "North,120". An empty dtGraph leaves the pie with no slices.
        /// </summary>
        private void SetPieChart()
        {
            // The existing series and labels are cleared first, so repeated calls do not add
            // duplicate slices.
            chtBase.ChartGroups[0].ChartData.SeriesList.Clear();
            chtBase.ChartLabels.LabelsCollection.Clear();
            C1.Win.C1Chart.ChartDataSeries cds;
            foreach (DataRow dr in dtGraph.Rows)
            {
                cds = chtBase.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                cds.PointData.Length = 1;
                // The raw column value is assigned, so the YAxisColumn values must be numeric for
                // the pie to chart them.
                cds.Y[0] = dr[YAxisColumn];
                cds.TooltipText = " {#TEXT}({%YVAL:0.00%})";
                // Wrapping the result in String.Format with "{0}" adds nothing to the concatenated
                // text; the label is simply x, a comma, then y.
                cds.Label = String.Format("{0}", dr[XAxisColumn] + "," + dr[YAxisColumn]);
                cds.DataLabel.Compass = C1.Win.C1Chart.LabelCompassEnum.Radial;
                cds.DataLabel.Offset = -5;
            }

            // DefaultLabelStyle is the chart's shared label style, so this font, color and border
            // apply to every chart label, not only the pie labels.
            C1.Win.C1Chart.Style style = chtBase.ChartLabels.DefaultLabelStyle;
            style.Font = new Font("Tahoma", 7);
            style.BackColor = SystemColors.Info;
            style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Raised;

            chtBase.Legend.Visible = true;
            // Sets the Concourse colors directly without pressing btnConcourse, so the palette
            // buttons can show a different palette than the pie uses.
            chtBase.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Concourse;
        }

        #endregion

        #region "Buttons group [Palette]"

        /// <summary>
        /// Each palette button forwards to a method of the same name.
        /// </summary>
        private void btnStanderd_Click(object sender, EventArgs e)
        {
            Standerd();
        }

        /// <summary>
        /// Every palette method presses its own button before checking ViewType, so the button
        /// changes even when ViewType is neither 'R' nor 'A'. It then applies the same
        /// ColorGeneration value to chtBase or to olapRpt.Palette and releases the other buttons in
        /// tsbPalette.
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
            SetOtherButtons(btnStanderd, tsbPalette);
        }

        private void btnOffice_Click(object sender, EventArgs e)
        {
            Office();
        }

        /// <summary>
        /// Same pattern as Standerd, with the Office palette.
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

        /// <summary>
        /// Same pattern, with the Civic palette.
        /// </summary>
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
        /// Same pattern; Concourse is also the palette that SetPieChart forces on the 'R' chart.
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

        /// <summary>
        /// Same pattern, with the Metro palette.
        /// </summary>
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

        /// <summary>
        /// Same pattern, with the Paper palette.
        /// </summary>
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
        /// The last palette method, following the same pattern with Verve.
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

        /// <summary>
        /// Gives a ribbon split button one-of behavior. It compares by reference, releases every
        /// item other than btnPressed, and never presses btnPressed itself, so callers set Pressed
        /// first. If btnPressed is not an item of btnGroup, every item ends up released.
        /// </summary>
        protected void SetOtherButtons(BrironexRibbonToggleButton btnPressed, RibbonSplitButton btnGroup)
        {
            // The foreach casts each item, so every item in the group must be a
            // BrironexRibbonToggleButton, or an InvalidCastException is thrown.
            foreach (BrironexRibbonToggleButton rb in btnGroup.Items)
            {
                if (rb != btnPressed)
                {
                    rb.Pressed = false;
                }
            }
        }


        #endregion

        #region "Contextmenu options"

        /// <summary>
        /// Returns to the normal view through CloseGraph, like the off branch of ChartClick, but
        /// leaves CTMSItemGraph.Checked unchanged.
        /// </summary>
        private void tsmNormal_Click(object sender, EventArgs e)
        {
            CloseGraph();
        }

        #endregion

        /// <summary>
        /// Unlike the other handlers there is no ViewType check: the OLAP engine's ShowZeros
        /// follows the button in any view.
        /// </summary>
        private void btnShowZeros_Click(object sender, EventArgs e)
        {
            olapRpt.OlapEngine.ShowZeros = btnShowZeros.Pressed;
        }

    }
}

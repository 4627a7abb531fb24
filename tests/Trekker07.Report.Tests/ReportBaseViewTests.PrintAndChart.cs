/*
 * Checks two parts of frmReportBase: the chart and the grid's painting. One test opens the chart
 * from a selected Amount cell, switches it to a pie and toggles its title. The other uses the
 * CellDrawingReport subclass, with a picture file on disk, to check that the grid still calls the
 * owner-draw override and sizes picture rows when no row is current. Both use the shared helpers
 * of the partial class (OpenAndView, Get, SelectAmount, ChartRows) and FormHarness to open, pump
 * and close forms. Each closes its form in finally, so the next test does not start with the form
 * still open.
 */
using System;
using System.IO;
using System.Linq;
using BrironexControls;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportBase's open chart following the chart buttons, and the grid's painting hooks.</summary>
    public partial class ReportBaseViewTests
    {
        [Fact]
        public void OpenChartTurnsToAPieOfTheRowsAndHidesItsTitle()
        {
            // When RunsHere is false the test returns at once and passes with no assertions.
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                C1Chart chart = Get<C1Chart>(form, "chtBase");
                // The cursor must be on a cell before the chart opens. Here it is the first data
                // row (the index just past the fixed rows) on Amount, so Amount becomes the
                // plotted value.
                SelectAmount(form, form.fdgRpt.Rows.Fixed);
                Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                Assert.True(chart.Visible);
                // The bars' labels sit on the bar series.
                Assert.NotEmpty(chart.ChartLabels.LabelsCollection.Cast<Label>());
                // Each label's series index must lie between 0 and the last series index, so every
                // label is attached to one of the bar series.
                Assert.All(chart.ChartLabels.LabelsCollection.Cast<Label>(), l => Assert.InRange(l.AttachMethodData.SeriesIndex, 0, chart.ChartGroups[0].ChartData.SeriesList.Count - 1));
                Action<string> click = name => Get<RibbonButton>(form, name).PerformClick();

                // A pie chosen while the bars are shown: one slice a row.
                click("btnChartPie");
                // This is read after the pie click, which rebuilds SeriesList with one series per
                // chart row. Each series is labelled "(location,amount)" from that row.
                ChartDataSeriesCollection series = chart.ChartGroups[0].ChartData.SeriesList;
                Assert.Equal(ChartRows(form).Count, series.Count);
                Assert.Equal("(" + ChartRows(form)[0]["StockLocation"] + "," + ChartRows(form)[0]["Amount"] + ")", series[0].Label);

                // btnShowTitle toggles the title. The first click sets the header to the form's
                // ReportName and the second clears it back to an empty string.
                click("btnShowTitle");
                Assert.Equal(Get<string>(form, "ReportName"), chart.Header.Text);
                click("btnShowTitle");
                Assert.Equal("", chart.Header.Text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>A report that draws some cells itself, as derived reports do.</summary>
        private class CellDrawingReport : DrillDownReport
        {
            /// <summary>
            /// Counts OwnerDrawCell calls, so the test can see that painting still reaches the
            /// override.
            /// </summary>
            public int DrawnCells;

            public override void OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
            {
                DrawnCells++;
            }
        }

        [Fact]
        public void GridWithNoCurrentRowStillDrawsItsPicturesAndOwnCells()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase plain = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Product Wise Sale");
            CellDrawingReport form = new CellDrawingReport { ReportFlag = plain.ReportFlag, ViewType = 'R', Text = plain.Text, Tag = plain.Tag };
            FormHarness.Close(plain);
            form.Show();
            try
            {
                Directory.CreateDirectory(Path.Combine(FormHarness.Store, "Images"));
                // The 90x90 image is saved as 7.png under the store's Images folder. This matches
                // the ImageID of 7 that DrillDownReport.ViewData puts on every record.
                new System.Drawing.Bitmap(90, 90).Save(Path.Combine(FormHarness.Store, "Images", "7.png"));
                form.btnView.PerformClick();
                BrironexFlexGrid grid = form.fdgRpt;
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && grid.Rows.Count > grid.Rows.Fixed));
                FormHarness.Pump(100);

                // Row -1 leaves the grid with no current row. Setting the first data row's height
                // to -1 forces the refresh to size that row again, to gblintImageSize.
                grid.Row = -1;
                int row = grid.Rows.Fixed;
                grid.Rows[row].Height = -1;
                form.DrawnCells = 0;
                grid.Refresh();
                Assert.True(form.DrawnCells > 0);
                Assert.Equal(SystemClass.General.gblintImageSize, grid.Rows[row].Height);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

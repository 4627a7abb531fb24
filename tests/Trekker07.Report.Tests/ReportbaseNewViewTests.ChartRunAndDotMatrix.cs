using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;
using Trekker07;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportbaseNew: the chart title, View pressed during a run, and the dot-matrix header of the grid and the pivot.</summary>
    public partial class ReportbaseNewViewTests
    {
        [Fact]
        public void ChartTitleTurnedOffLeavesNoHeader()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAndView();
            try
            {
                C1Chart chart = Field<C1Chart>(form, "chtBase");
                form.fdgRpt.Select(form.fdgRpt.Rows.Fixed, form.fdgRpt.Cols["Amount"].SafeIndex);
                Field<ToolStripMenuItem>(form, "CTMSItemGraph").PerformClick();
                Assert.True(chart.Visible);
                RibbonToggleButton title = Field<RibbonToggleButton>(form, "btnShowTitle");
                title.PerformClick();
                Assert.Equal(form.ReportName, chart.Header.Text);
                title.PerformClick();
                Assert.Equal("", chart.Header.Text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>A report whose query takes a while, as a large one does; it counts its preparing hook.</summary>
        private class SlowReport : frmProdWiseReportNew
        {
            public int Prepared;

            public override void PreViewData()
            {
                Prepared++;
            }

            public override void ViewData()
            {
                Thread.Sleep(2000);
                base.ViewData();
            }
        }

        [Fact]
        public void ViewPressedAgainDuringARunLeavesTheRunAlone()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.Close(FormHarness.Open<frmReportbaseNew>("New"));
            SlowReport form = new SlowReport { Tag = 100L };
            form.Show();
            try
            {
                form.btnView.PerformClick();
                Control[] disabled = form.Controls.Cast<Control>().Where(c => !c.Enabled).ToArray();
                Assert.NotEmpty(disabled);
                FormHarness.Pump(300);
                form.btnView.PerformClick();
                Assert.Equal(1, form.Prepared);
                Assert.All(disabled, c => Assert.False(c.Enabled));
                Assert.True(FormHarness.PumpUntil(() => form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed && form.btnView.Enabled));
                Assert.All(disabled, c => Assert.True(c.Enabled));
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>
        /// Dot-matrix text of a grid whose two-row header merges "Sale" over the last two columns, and whose only long
        /// caption is more than twice as long as its column: it goes on over two more lines, and the merged caption keeps the
        /// columns after it in place on those lines.
        /// </summary>
        [Fact]
        public void DotMatrixHeaderWrapsALongCaptionTwiceAndKeepsTheColumnsUnderAMergedCaption()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAndView();
            try
            {
                form.IsDotMatrix = true;
                BrironexFlexGrid grid = form.fdgRpt;
                int[] shown = Enumerable.Range(0, grid.Cols.Count).Where(c => grid.Cols[c].WidthDisplay > 0).ToArray();
                int left = shown[shown.Length - 2], right = shown[shown.Length - 1];
                grid.Rows.Fixed = 2;
                for (int c = 0; c < grid.Cols.Count; c++) grid[0, c] = grid[1, c] = "";
                // The only caption too long for its column, in both header rows.
                grid[0, shown[0]] = grid[1, shown[0]] = string.Join(" ", Enumerable.Repeat("Caption", 40));
                grid.Cols[right].Width = grid.Cols[left].Width;
                grid[0, left] = grid[0, right] = "Sale";
                grid.MergedRanges.Add(grid.GetCellRange(0, left, 0, right));

                AssertTwoWrappedHeaderRowsAsWideAsTheRows(form);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>The same in the analysis view: the pivot's two header rows, "Sale" merged over its value columns.</summary>
        [Fact]
        public void DotMatrixPivotHeaderWrapsALongCaptionTwiceAndKeepsTheColumnsUnderAMergedCaption()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.Close(FormHarness.Open<frmReportbaseNew>("New"));
            LongReport form = new LongReport { Tag = 100L, ViewType = 'A', DataRows = 5 };
            form.Show();
            try
            {
                form.IsDotMatrix = true;
                BrironexOLAPPage olap = Field<BrironexOLAPPage>(form, "olapRpt");
                Func<bool> viewed = () => ((System.Data.DataTable)olap.RawDataGrid.DataSource)?.Rows.Count == form.DataRows;
                DotMatrixPreview(form, viewed);
                olap.ViewDefinition = Definition("EntryNo", "Qty,Amount");
                FormHarness.Pump(500);
                C1.Win.C1FlexGrid.C1FlexGridBase grid = olap.OlapGrid;
                grid.Rows.Fixed = 2;
                for (int c = 0; c < grid.Cols.Count; c++) grid[1, c] = grid[0, c];
                grid[0, 1] = grid[1, 1] = string.Join(" ", Enumerable.Repeat("Caption", 40));
                grid.Cols[2].TextAlignFixed = grid.Cols[3].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
                grid[0, 2] = grid[0, 3] = "Sale";
                grid.MergedRanges.Add(grid.GetCellRange(0, 2, 0, 3));
                AssertTwoWrappedHeaderRowsAsWideAsTheRows(form);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>Previews the viewed report as dot-matrix text: two header rows, each with two continuation lines, all as wide as the rows.</summary>
        private static void AssertTwoWrappedHeaderRowsAsWideAsTheRows(frmReportbaseNew form)
        {
            string[] lines = DotMatrixPreviewLines(form);
            int[] rules = Enumerable.Range(0, lines.Length).Where(i => lines[i].StartsWith("___")).ToArray();
            string[] header = lines.Skip(rules[0] + 1).Take(rules[1] - rules[0] - 1).ToArray();
            Assert.True(header.Length == 6, string.Join("\n", lines));
            int width = lines[rules[1] + 1].Length;
            Assert.All(header, l => Assert.Equal(width, l.Length));
        }
    }
}

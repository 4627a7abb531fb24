using System;
using System.Linq;
using System.Windows.Forms;
using BrironexControls;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportBase's dot-matrix text layout: title lines, page length and wrapped column headers.</summary>
    public partial class ReportBaseOutputTests
    {
        /// <summary>The lines of the dot-matrix preview that Alt+V shows.</summary>
        private static string[] DotMatrixPreviewLines(frmReportBase form)
        {
            string preview = null;
            FormHarness.OnDialog<BaseForms.Report>(d =>
            {
                preview = d.txtDosPreview.Visible ? d.txtDosPreview.Text : null;
                d.Close();
            });
            Press(form, Keys.Alt | Keys.V);
            Assert.NotNull(preview);
            return preview.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void DotMatrixPreviewKeepsThePageLengthAndTheColumnsUnderATwoLineTitleAndAMergedCaption()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                form.IsDotMatrix = true;
                // A caption too long to share the line with the report name: the title takes two lines.
                form.HeaderText = "All locations, all customers and all products from April to December 2026";
                // A two-line header: "Sale" over Qty and Rate, the column captions below.
                BrironexFlexGrid grid = form.fdgRpt;
                grid.Rows.Fixed = 2;
                for (int c = 0; c < grid.Cols.Count; c++) grid[1, c] = grid[0, c];
                grid.Cols["Rate"].Width = grid.Cols["Qty"].Width;
                grid[0, grid.Cols["Qty"].Index] = grid[0, grid.Cols["Rate"].Index] = "Sale";
                grid.MergedRanges.Add(grid.GetCellRange(0, grid.Cols["Qty"].Index, 0, grid.Cols["Rate"].Index));

                string[] lines = DotMatrixPreviewLines(form);
                int[] rules = Enumerable.Range(0, lines.Length).Where(i => lines[i].StartsWith("_____")).ToArray();
                // Header lines (captions cut to their columns go on below) are as wide as the rows.
                int width = lines[rules[1] + 1].Length;
                Assert.All(lines.Skip(rules[0] + 1).Take(rules[1] - rules[0] - 1), l => Assert.Equal(width, l.Length));
                // The page is 65 lines long, the footer's rule the next.
                Assert.Equal(65, rules[2]);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

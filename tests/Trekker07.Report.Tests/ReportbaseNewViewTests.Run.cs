using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Chart;
using Trekker07;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportbaseNew: the run of a report and what is built from its grid (graph, layout, groups, text print, mail).</summary>
    public partial class ReportbaseNewViewTests
    {
        [Fact]
        public void GraphLabelsAreAttachedToTheChartedSeries()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAndView();
            try
            {
                C1Chart chart = Field<C1Chart>(form, "chtBase");
                form.fdgRpt.Select(form.fdgRpt.Rows.Fixed, form.fdgRpt.Cols["Amount"].SafeIndex);
                Field<ToolStripMenuItem>(form, "CTMSItemGraph").PerformClick();
                Assert.True(chart.Visible);
                C1.Win.C1Chart.Label[] labels = chart.ChartLabels.LabelsCollection.Cast<C1.Win.C1Chart.Label>().ToArray();
                Assert.Equal(form.fdgRpt.Rows.Count - form.fdgRpt.Rows.Fixed, labels.Length);
                Assert.All(labels, l => Assert.InRange(l.AttachMethodData.SeriesIndex, 0, chart.ChartGroups[0].ChartData.SeriesList.Count - 1));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AFailingStepAfterViewLeavesTheGridRedrawingAndTheFormUsable()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.Close(FormHarness.Open<frmReportbaseNew>("New"));
            FailingPostView form = new FailingPostView { Tag = 100L };
            form.Show();
            try
            {
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => FormHarness.Messages.Contains("Post view failed")));
                FormHarness.Pump(200);
                Assert.True(form.btnView.Enabled);
                Assert.False((bool)typeof(C1.Win.C1FlexGrid.C1FlexGridBase).GetProperty("IsUpdating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form.fdgRpt));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>A report whose step after View fails, as a derived report's PostView can.</summary>
        private class FailingPostView : frmProdWiseReportNew
        {
            public override void PostView()
            {
                throw new InvalidOperationException("Post view failed");
            }
        }

        [Fact]
        public void PreviewEmailFindsItsFileWhateverTheCurrentFolder()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = FormHarness.Open<frmReportbaseNew>("New", "P");
            try
            {
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => Field<C1.Win.C1Preview.C1PrintPreviewControl>(form, "rptControl").Document != null));
                foreach (string file in Directory.GetFiles(Path.Combine(Application.StartupPath, "SWILTemp"))) File.Delete(file);
                // A file dialog (or anything else) may have moved the current folder away from the program's.
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                FormHarness.Messages.Clear();
                string attached = null;
                FormHarness.OnDialog<BaseForms.frmMail>(d => { attached = Field<string>(d, "attachmentPath"); d.Close(); });
                form.tsbEmail.PerformClick();
                Assert.Empty(FormHarness.Messages);
                Assert.True(File.Exists(attached), attached);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>An older stored layout ("name:position," per column) that ends in the header height is applied.</summary>
        [Fact]
        public void SetGridColAppliesAnOlderLayoutThatEndsInTheHeaderHeight()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAndView();
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                string[] reversed = Enumerable.Range(1, grid.Cols.Count - 1).Select(c => grid.Cols[c].Name).Reverse().ToArray();
                new wsTrekkerWinServices.wsGeneralService().wsSaveGridProperties(string.Concat(reversed.Select((name, i) => name + ":" + (i + 1) + ",")) + "~20", "OldLayout");
                // Run aside, so that a read that never ends fails the test instead of hanging it.
                System.Threading.Thread read = new System.Threading.Thread(() => form.SetGridCol(grid, "OldLayout")) { IsBackground = true };
                read.Start();
                Assert.True(read.Join(30000), "SetGridCol did not return");
                Assert.Equal(reversed, Enumerable.Range(1, grid.Cols.Count - 1).Select(c => grid.Cols[c].Name));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>A bundle (product 10 of the store: one each of products 1 and 2) has no stock while a part has none.</summary>
        [Fact]
        public void ABundleWithAPartOutOfStockHasNoStock()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = FormHarness.Open<frmReportbaseNew>("New");
            try
            {
                DataSet stock = new DataSet();
                DataTable table = stock.Tables.Add();
                foreach (string column in new[] { "FKProdID", "IsVirtual", "Stock(Unit1)", "Stock", "ProdConv1", "SellLoose" })
                    table.Columns.Add(column, column == "SellLoose" ? typeof(bool) : typeof(decimal));
                table.Rows.Add(10m, 1m, 0m, 0m, 1m, false);
                table.Rows.Add(1m, 0m, 0m, 0m, 1m, false);
                table.Rows.Add(2m, 0m, 5m, 5m, 1m, false);
                form.GetVirtualItemStock(stock);
                Assert.Equal(new[] { 0m, 0m, 5m }, table.Rows.Cast<DataRow>().Select(r => (decimal)r["Stock"]));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>
        /// Dot-matrix text on a 40-character printer (report name and dates on two lines): the page footer comes after
        /// 65 lines, and the one row left after a full page goes on page 2 under the headings again.
        /// </summary>
        [Fact]
        public void DotMatrixPageThatLeavesOneRowContinuesOnTheNextPage()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.Close(FormHarness.Open<frmReportbaseNew>("New"));
            LongReport form = new LongReport { Tag = 100L, DataRows = 120 };
            form.Show();
            try
            {
                form.NoOfCols = 40;
                form.IsDotMatrix = true;
                form.PrintPageNo = true;
                string[] lines = DotMatrixPreview(form, () => form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed);
                int header = Array.FindAll(Enumerable.Range(0, lines.Length).ToArray(), i => lines[i].StartsWith("___"))[1] + 1;
                form.DataRows = 66 - header;
                lines = DotMatrixPreview(form, () => form.fdgRpt.Rows.Count - form.fdgRpt.Rows.Fixed == form.DataRows);
                Assert.True(lines[65].StartsWith("___"), string.Join("\n", lines));
                Assert.Contains(lines, l => l.Contains("Continued On 2"));
                string headings = lines[header - 2];
                Assert.Equal(2, lines.Count(l => l == headings));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>The same in the analysis view: a pivot page that leaves one row continues on the next page.</summary>
        [Fact]
        public void DotMatrixPivotPageThatLeavesOneRowContinuesOnTheNextPage()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.Close(FormHarness.Open<frmReportbaseNew>("New"));
            LongReport form = new LongReport { Tag = 100L, ViewType = 'A', DataRows = 120 };
            form.Show();
            try
            {
                form.IsDotMatrix = true;
                form.PrintPageNo = true;
                BrironexOLAPPage olap = Field<BrironexOLAPPage>(form, "olapRpt");
                Func<bool> viewed = () => ((DataTable)olap.RawDataGrid.DataSource)?.Rows.Count == form.DataRows;
                DotMatrixPreview(form, viewed);
                olap.ViewDefinition = Definition("EntryNo", "Amount");
                string[] lines = DotMatrixPreview(form, viewed);
                int header = Array.FindAll(Enumerable.Range(0, lines.Length).ToArray(), i => lines[i].StartsWith("___"))[1] + 1;
                int totals = olap.OlapGrid.Rows.Count - olap.OlapGrid.Rows.Fixed - form.DataRows;
                form.DataRows = 66 - header - totals;
                lines = DotMatrixPreview(form, viewed);
                Assert.Equal(66 - header, olap.OlapGrid.Rows.Count - olap.OlapGrid.Rows.Fixed);
                Assert.Contains(lines, l => l.Contains("Continued On 2"));
                string headings = lines[header - 2];
                Assert.Equal(2, lines.Count(l => l == headings));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>The report with as many rows as asked (the store's rows repeated under new entry numbers).</summary>
        private class LongReport : frmProdWiseReportNew
        {
            public int DataRows;

            public override void ViewData()
            {
                base.ViewData();
                DataTable table = dsReport.Tables[0];
                for (int k = 0; table.Rows.Count < DataRows; k++)
                {
                    DataRow copy = table.NewRow();
                    copy.ItemArray = table.Rows[k].ItemArray;
                    copy["EntryNo"] = "R" + k;
                    table.Rows.Add(copy);
                }
                while (table.Rows.Count > DataRows) table.Rows.RemoveAt(table.Rows.Count - 1);
            }
        }

        /// <summary>Views the report, then previews it as dot-matrix text and returns its lines.</summary>
        private static string[] DotMatrixPreview(frmReportbaseNew form, Func<bool> viewed)
        {
            form.btnView.PerformClick();
            Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && viewed()));
            return DotMatrixPreviewLines(form);
        }

        /// <summary>Previews the viewed report as dot-matrix text and returns its lines.</summary>
        private static string[] DotMatrixPreviewLines(frmReportbaseNew form)
        {
            string text = null;
            FormHarness.OnDialog<BaseForms.Report>(d => { text = d.txtDosPreview.Text; d.Close(); });
            form.tsbPreview.PerformClick();
            Assert.NotNull(text);
            return text.Replace("\r\n", "\n").Split('\n');
        }
    }
}

/*
 * Drives a live frmReportBase over the seed report "Product Wise Sale" (flag ProdWiseSale) through
 * the paths a user takes. These are find, the layout dialog and saved layouts, row removal, the
 * chart panel and its axis paging, the OLAP analysis tab and its saved views, the 'P' preview,
 * grid double-click and right-click, filtering, help and exit. Most controls are private, so the
 * helpers reach them by reflection: Get for fields, Call for methods, and Press for keys through
 * OnKeyDown. Dialogs are answered by FormHarness.OnDialog callbacks set up before the action that
 * opens them. What the form saves is read back through wsGeneralService calls.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportBase with the report on screen: find, layouts, remove row, graph, analysis, 'P' view, grid events.</summary>
    public partial class ReportBaseViewTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test, so TestHost.Prepare runs
        /// before each one.
        /// </summary>
        public ReportBaseViewTests() => TestHost.Prepare();

        /// <summary>Opens the seed report as Program does and runs View.</summary>
        private static frmReportBase OpenAndView(string viewType = "R", string sameStore = null)
        {
            // Only whether sameStore is null matters; its value is never read. With it set,
            // "-sameStore" comes first in the arguments. The tests that reopen a form after saving
            // pass it, and then check that what they saved is still there.
            frmReportBase form = sameStore == null ? FormHarness.Open<frmReportBase>("ProdWiseSale", viewType, "Product Wise Sale")
                : FormHarness.Open<frmReportBase>("-sameStore", "ProdWiseSale", viewType, "Product Wise Sale");
            form.btnView.PerformClick();
            // The wait ends once View has re-enabled its button. For the 'R' view it also waits
            // until the grid has at least one row past the fixed header rows. Other view types
            // wait only for the button.
            Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && (viewType != "R" || form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed)));
            // A short extra pump lets queued messages run before the test reads the form.
            FormHarness.Pump(100);
            return form;
        }

        /// <summary>A field of the form (most of its controls are not public).</summary>
        private static T Get<T>(object form, string name)
        {
            // Walks from the runtime type up through its base types, because GetField with
            // NonPublic does not return private fields declared on a base class. This lets
            // DrillDownReport and CellDrawingReport still reach frmReportBase's controls. The
            // first match wins, so a field in a derived class hides one of the same name further
            // up.
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(form);
            }
            // Reached only when no class in the chain declares the name, so a renamed control
            // makes the test fail at this point.
            throw new MissingFieldException(name);
        }

        /// <summary>Runs a private method of the form (a click handler, a chart step).</summary>
        private static object Call(object form, string name, params object[] args)
        {
            // Always searches frmReportBase, not the runtime type, and takes the first method
            // whose name and parameter count match the arguments. An exception thrown by the
            // handler comes back wrapped in TargetInvocationException.
            MethodInfo method = typeof(frmReportBase).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method.Invoke(form, args);
        }

        /// <summary>A key as the form's KeyDown (KeyPreview) receives it.</summary>
        private static void Press(Form form, Keys keys)
        {
            // Invokes Control.OnKeyDown directly, so the form's KeyDown handlers receive the key
            // without a real keystroke and without the window needing focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(keys) });
            FormHarness.Pump(50);
        }

        /// <summary>The row of the column chooser that shows a field.</summary>
        private static DataGridViewRow ChooserRow(Form dialog, string field)
        {
            // Searches the dialog and its children for dgvColumns and takes the first match. The
            // row is matched on the text of its FieldName cell, and First throws if the field has
            // no row.
            DataGridView grid = (DataGridView)dialog.Controls.Find("dgvColumns", true)[0];
            return grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells["FieldName"].Value) == field);
        }

        /// <summary>
        /// Finds the button by name anywhere in the dialog and clicks it; index 0 throws when no
        /// such button exists.
        /// </summary>
        private static void Click(Form dialog, string button)
        {
            ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
        }

        [Fact]
        public void FindMovesTheGridToTheCellHoldingTheText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                // The handler is set up before Alt+F opens frmFind. It types the text, runs Find
                // Next and closes the dialog, so control returns to the test.
                FormHarness.OnDialog<BaseForms.frmFind>(d =>
                {
                    d.Controls.Find("txtFind", true)[0].Text = "Olive Oil";
                    Click(d, "btnFindNext");
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.F);
                // Find Next moves the grid's current cell to the match. StartsWith allows that
                // cell to hold more than the searched text.
                Assert.StartsWith("Olive Oil", form.fdgRpt.GetDataDisplay(form.fdgRpt.Row, form.fdgRpt.Col));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void SetGridLayoutIsSavedOnTheServerUsedAtTheNextViewAndRestored()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                // In the layout dialog, the handler hides Brand, sets Amount's width to 30 and
                // moves Product up one place. It also fills the first expression row as a
                // calculated column, Amount / Qty captioned "Per Unit", and then saves.
                FormHarness.OnDialog<BaseForms.frmPrintOptionWindow>(d =>
                {
                    ChooserRow(d, "Brand").Cells["Visible"].Value = false;
                    ChooserRow(d, "Amount").Cells["ColumnWidth"].Value = "30";
                    DataGridView columns = (DataGridView)d.Controls.Find("dgvColumns", true)[0];
                    columns.CurrentCell = ChooserRow(d, "Product").Cells["Caption"];
                    Click(d, "btnUp");
                    DataGridViewRow calculated = ((DataGridView)d.Controls.Find("dgvExpressions", true)[0]).Rows[0];
                    calculated.Cells["Caption"].Value = "Per Unit";
                    calculated.Cells["ExpCol1"].Value = "Amount";
                    calculated.Cells["ExpColFn"].Value = "/";
                    calculated.Cells["ExpCol2"].Value = "Qty";
                    Click(d, "btnSave");
                });
                // Alt+G opens the dialog. The save writes the column list under the grid's key and
                // the calculated column under the key ending in udfCols.
                Press(form, Keys.Alt | Keys.G);
                Assert.Contains("<FieldName>Brand</FieldName>", SavedLayout());
                Assert.Contains("<ExpCol2>Qty</ExpCol2>", SavedLayout("Product Wise SaleudfCols"));
                // The saved layout takes effect only on the next View, so the wait is for the
                // calculated column udfCol1 to appear.
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && grid.Cols.Contains("udfCol1")));
                Assert.False(Shown(grid, "Brand"));
                // A width of 30 in the chooser becomes 30 × 6.5 = 195 pixels on the grid.
                Assert.Equal(195, grid.Cols["Amount"].Width);
                Assert.True(grid.Cols["Product"].Index < grid.Cols["Party"].Index);
                int row = grid.Rows.Fixed;
                // udfCol1 holds Amount divided by Qty for each row; the check uses the first data
                // row.
                Assert.Equal(Convert.ToDecimal(grid[row, "Amount"]) / Convert.ToDecimal(grid[row, "Qty"]), Convert.ToDecimal(grid[row, "udfCol1"]));

                // btnRestore deletes both saved layouts. After the next View, udfCol1 is gone,
                // Brand is shown again and Product is back after Party.
                FormHarness.OnDialog<BaseForms.frmPrintOptionWindow>(d => Click(d, "btnRestore"));
                Press(form, Keys.Alt | Keys.G);
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && !grid.Cols.Contains("udfCol1")));
                // The two reads joined together are empty only when neither key still has a saved
                // row.
                Assert.Equal("", SavedLayout() + SavedLayout("Product Wise SaleudfCols"));
                Assert.True(Shown(grid, "Brand"));
                Assert.True(grid.Cols["Product"].Index > grid.Cols["Party"].Index);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        private static bool Shown(BrironexFlexGrid grid, string column)
        {
            // Contains guards the name lookup, so a column the layout removed counts as not shown.
            return grid.Cols.Contains(column) && grid.Cols[column].Visible;
        }

        /// <summary>The layout the server keeps under a key (the report grid's by default), "" when none.</summary>
        private static string SavedLayout(string key = "gbBasefdgRptProduct Wise SaleProdWiseSale", string control = "fdgReport")
        {
            // Each returned row holds one GridXMLFile, and several rows are joined with line
            // breaks. An empty table gives "", which the restore checks rely on.
            DataTable layouts = new wsTrekkerWinServices.wsGeneralService().wsGetGridLayouts(key, control).Tables[0];
            return string.Join("\n", layouts.Rows.Cast<DataRow>().Select(r => r["GridXMLFile"]));
        }

        /// <summary>The drop-down of a ribbon combo (a parameter control made from the report definition).</summary>
        private static C1.Win.C1List.C1DisplayColumn ComboColumn(frmReportBase form, string combo, string column)
        {
            // Searches every group of every ribbon tab for a BrironexComboBoxHost with that name,
            // and First throws if there is none. The column is taken from the host's first split.
            BrironexComboBoxHost host = Get<C1Ribbon>(form, "rbnBase").Tabs.Cast<RibbonTab>().SelectMany(t => t.Groups.Cast<RibbonGroup>())
                .SelectMany(g => g.Items.Cast<RibbonItem>()).OfType<BrironexComboBoxHost>().First(h => h.Name == combo);
            return host.Splits[0].DisplayColumns[column];
        }

        [Fact]
        public void SaveLayoutKeepsColumnOrderWidthsAndComboLayoutsForTheNextOpening()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                // Moves Amount to column index 2, sets Party's display width to 85 and the
                // location combo's StockLocation column to 150. Alt+L then saves all three at
                // once.
                form.fdgRpt.Cols["Amount"].Move(2);
                form.fdgRpt.Cols["Party"].WidthDisplay = 85;
                ComboColumn(form, "cboLocation", "StockLocation").Width = 150;
                Press(form, Keys.Alt | Keys.L);
                Assert.Contains("<FieldName>Amount</FieldName>", SavedLayout());
                Assert.Equal(new[] { "LaySave" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
            // A second opening on the same store must find the saved order and both widths.
            // PKLocationID stays hidden in the combo even after the saved combo layout is applied.
            form = OpenAndView(sameStore: "yes");
            try
            {
                Assert.Equal(2, form.fdgRpt.Cols["Amount"].Index);
                Assert.Equal(85, form.fdgRpt.Cols["Party"].WidthDisplay);
                Assert.Equal(150, ComboColumn(form, "cboLocation", "StockLocation").Width);
                Assert.False(ComboColumn(form, "cboLocation", "PKLocationID").Visible);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void RemoveRowTakesTheRowOutAndTheTotalsFollow()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                int rows = grid.Rows.Count;
                // The first data row is the one removed. Its EntryNo and Amount, and the grand
                // total on the last row (a node row), are read before the removal.
                grid.Row = grid.Rows.Fixed;
                string removed = grid.GetDataDisplay(grid.Row, "EntryNo");
                decimal amount = Convert.ToDecimal(grid[grid.Row, "Amount"]);
                decimal total = Convert.ToDecimal(grid[rows - 1, "Amount"]);
                Assert.True(grid.Rows[rows - 1].IsNode);
                // The context-menu handler is called directly with the form as sender, and it acts
                // on the grid's current row.
                Call(form, "CTMSItemRemove_Click", form, EventArgs.Empty);
                Assert.Equal(rows - 1, grid.Rows.Count);
                // The grand total moves up to index rows - 2 and must drop by exactly the removed
                // Amount; for example, a total of 1000 less 150 gives 850.
                Assert.Equal(total - amount, Convert.ToDecimal(grid[rows - 2, "Amount"]));
                // No remaining data row may show the removed EntryNo, so this check relies on
                // EntryNo being unique in the seed data.
                Assert.DoesNotContain(Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed), r => grid.GetDataDisplay(r, "EntryNo") == removed);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
        /// <summary>The rows the chart is drawn from (its DataSource view).</summary>
        private static DataView ChartRows(frmReportBase form)
        {
            // The chart's DataSource is cast to a DataView, whose rows are the points of the
            // current chart page.
            return (DataView)Get<C1Chart>(form, "chtBase").DataSource;
        }

        /// <summary>Puts the cursor on a data row's Amount cell, as the user does before opening the graph.</summary>
        private static void SelectAmount(frmReportBase form, int row)
        {
            form.fdgRpt.Row = row;
            form.fdgRpt.Col = form.fdgRpt.Cols["Amount"].Index;
        }

        [Fact]
        public void GraphReplacesTheGridWithTheChartAndEscOrCloseGraphBringItBack()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                C1Chart chart = Get<C1Chart>(form, "chtBase");
                RibbonSplitButton tsbChart = Get<RibbonSplitButton>(form, "tsbChart");
                SelectAmount(form, form.fdgRpt.Rows.Fixed);
                // Alt+R only drops down the chart split button. The test closes the drop-down and
                // clicks the button itself to open the chart.
                Press(form, Keys.Alt | Keys.R);
                Assert.True(FormHarness.PumpUntil(() => tsbChart.DroppedDown));
                tsbChart.DroppedDown = false;
                tsbChart.PerformClick();
                Assert.True(chart.Visible);
                Assert.False(form.fdgRpt.Visible);
                // X: the text column left of the cursor (Location); Y: Amount; the first page of 20 points.
                Assert.Equal("StockLocation", chart.ChartGroups[0].ChartData.SeriesList[0].X.DataField);
                Assert.Equal(20, ChartRows(form).Count);
                Assert.Equal("Location", Get<BrironexComboBox>(form, "cboXAxis").Text);
                Assert.Equal("Amount", Get<BrironexComboBox>(form, "cboYAxis").Text);

                // Escape is passed to ProcessCmdKey together with an empty Message, and the return
                // value is ignored. Escape hides the chart and shows the grid again.
                typeof(frmReportBase).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { new Message(), Keys.Escape });
                Assert.False(chart.Visible);
                Assert.True(form.fdgRpt.Visible);

                // The context-menu Graph item and the Normal item are handlers called directly.
                // Normal closes the chart the same way Escape does.
                Call(form, "CTMSItemGraph_Click", form, EventArgs.Empty);
                Assert.True(chart.Visible);
                Call(form, "tsmNormal_Click", form, EventArgs.Empty);
                Assert.False(chart.Visible);
                Assert.True(form.fdgRpt.Visible);
                // No message box was recorded at any point along this path.
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ChartTypesPalettesAndOptionsChangeWhatTheChartHolds()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                C1Chart chart = Get<C1Chart>(form, "chtBase");
                ChartGroup group = chart.ChartGroups[0];
                // Straight after View, before any cell is clicked: X is the first scrollable column.
                Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                Assert.Equal(form.fdgRpt.Cols[form.fdgRpt.Cols.Fixed].Name, group.ChartData.SeriesList[0].X.DataField);
                Action<string> click = name => Get<RibbonButton>(form, name).PerformClick();

                // Column is drawn as a Bar chart with the chart area inverted, and Bar keeps that
                // type but turns the inversion off. Line and Scatter are both XYPlot and differ
                // only in the line pattern, Solid or None.
                click("btnChartColumn");
                Assert.Equal(Chart2DTypeEnum.Bar, group.ChartType);
                Assert.True(chart.ChartArea.Inverted);
                click("btnChartBar");
                Assert.False(chart.ChartArea.Inverted);
                click("btnChartArea");
                Assert.Equal(Chart2DTypeEnum.Area, group.ChartType);
                click("btnChartLine");
                Assert.Equal(Chart2DTypeEnum.XYPlot, group.ChartType);
                Assert.Equal(LinePatternEnum.Solid, group.ChartData[0].LineStyle.Pattern);
                click("btnChartScatter");
                Assert.Equal(LinePatternEnum.None, group.ChartData[0].LineStyle.Pattern);
                click("btnChartPie");
                Assert.Equal(Chart2DTypeEnum.Pie, group.ChartType);
                // The pie has one label per point. The first page holds 20 rows, so there are 20
                // labels.
                Assert.Equal(20, chart.ChartLabels.LabelsCollection.Count);

                // The palette buttons act as a group, so choosing Office releases the standard
                // palette toggle.
                click("btnOffice");
                Assert.Equal(ColorGeneration.Office, chart.ColorGeneration);
                Assert.False(Get<BrironexRibbonToggleButton>(form, "btnStanderd").Pressed);
                click("btnShowTitle");
                Assert.Equal(Get<string>(form, "ReportName"), chart.Header.Text);
                click("btnShowGridLines");
                Assert.True(chart.ChartArea.AxisX.GridMajor.Visible);
                click("btnStacked");
                Assert.True(group.Stacked);
                // Total Only leaves the chart type a pie.
                click("btnTotalOnly");
                Assert.Equal(Chart2DTypeEnum.Pie, group.ChartType);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AxisPanelPagesReAxesAndKeepsTheAxesOnTheServer()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                SelectAmount(form, form.fdgRpt.Rows.Fixed);
                Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                // Points are counted from data rows only; node rows such as the grand total are
                // skipped. Pages hold 20 points, so with 27 points Next shows 7, Previous shows
                // the first 20 again and All shows all 27. The check for Next needs between 21 and
                // 40 points.
                int points = Enumerable.Range(form.fdgRpt.Rows.Fixed, form.fdgRpt.Rows.Count - form.fdgRpt.Rows.Fixed).Count(r => !form.fdgRpt.Rows[r].IsNode);
                Get<Button>(form, "btnNext").PerformClick();
                Assert.Equal(points - 20, ChartRows(form).Count);
                Get<Button>(form, "btnPrevious").PerformClick();
                Assert.Equal(20, ChartRows(form).Count);
                Get<Button>(form, "btnAll").PerformClick();
                Assert.Equal(points, ChartRows(form).Count);

                BrironexComboBox xAxis = Get<BrironexComboBox>(form, "cboXAxis");
                // Setting the X axis combo rebinds the series' X field at once, without reopening
                // the chart.
                xAxis.SelectedValue = "Product";
                Assert.Equal("Product", Get<C1Chart>(form, "chtBase").ChartGroups[0].ChartData.SeriesList[0].X.DataField);
                // btnSaveChartAxis stores the axes as report parameters under "RptGraph" followed
                // by the report name. The XAxis parameter is read straight back from the server.
                Get<Button>(form, "btnSaveChartAxis").PerformClick();
                DataTable saved = new wsTrekkerWinServices.wsGeneralService().GetRptParameter("RptGraphProduct Wise Sale").Tables[0];
                Assert.Equal("Product", saved.Select("ParameterName = 'XAxis'")[0]["ParameterValue"]);
                // Closes the chart, reopens it from the Amount cell and returns the X axis the
                // panel chose. This lets the test compare the axis before and after a restore.
                Func<string> reopenedX = () =>
                {
                    form.CloseGraph();
                    SelectAmount(form, form.fdgRpt.Rows.Fixed);
                    Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                    return xAxis.SelectedValue as string;
                };
                Assert.Equal("Product", reopenedX());
                // Restore deletes every saved graph parameter. After that, reopening falls back to
                // the column left of the cursor, StockLocation.
                Get<Button>(form, "btnRestoreAxis").PerformClick();
                Assert.Equal(0, new wsTrekkerWinServices.wsGeneralService().GetRptParameter("RptGraphProduct Wise Sale").Tables[0].Rows.Count);
                Assert.Equal("StockLocation", reopenedX());
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GraphOfAGroupedGridChartsTheGroupTotals()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                // As a derived report groups its grid: by Category, totals of Amount.
                form.GroupData(grid, new[] { "Category" }, "Product", new[] { "Amount" }, new[] { "Amount" }, true);
                // The cursor is put on the first level-1 node, a category total, so the chart is
                // opened from a group row and not from a data row.
                int node = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).First(r => grid.Rows[r].IsNode && grid.Rows[r].Node.Level == 1);
                SelectAmount(form, node);
                Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                // Opening the chart from a node row must not record any message.
                Assert.Empty(FormHarness.Messages);
                Get<Button>(form, "btnAll").PerformClick();
                // Expected points: every level-1 node written as "category=amount" with two
                // decimals, then sorted so the chart's row order does not matter. At least two
                // categories are required, so the check compares more than one total.
                string[] totals = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].IsNode && grid.Rows[r].Node.Level == 1)
                    .Select(r => grid.GetDataDisplay(r, grid.Tree.Column) + "=" + Convert.ToDecimal(grid[r, "Amount"]).ToString("0.00")).OrderBy(t => t).ToArray();
                Assert.True(totals.Length > 1);
                Assert.Equal(totals, ChartRows(form).Cast<DataRowView>().Select(r => r["Category"] + "=" + Convert.ToDecimal(r["Amount"]).ToString("0.00")).OrderBy(t => t).ToArray());
                // The X axis switches to the grouping column.
                Assert.Equal("Category", Get<BrironexComboBox>(form, "cboXAxis").SelectedValue);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GraphOfAnUngroupedGridSortsDatesAsDates()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                form.fdgRpt.Row = form.fdgRpt.Rows.Fixed;
                // With the cursor on the first data row's EntryDate cell, the date column becomes
                // the X axis.
                form.fdgRpt.Col = form.fdgRpt.Cols["EntryDate"].Index;
                Get<RibbonSplitButton>(form, "tsbChart").PerformClick();
                Get<Button>(form, "btnAll").PerformClick();
                DataView rows = ChartRows(form);
                // The chart rows carry an XSortKey column of DateTime values. The points must come
                // in ascending order of those values, not in the order of the date text.
                DateTime[] dates = rows.Cast<DataRowView>().Select(r => (DateTime)r["XSortKey"]).ToArray();
                Assert.Equal(dates.OrderBy(d => d), dates);
                // The EntryDate shown on the chart point is the grid's display text, not a
                // reformatted date.
                Assert.Equal(form.fdgRpt.GetDataDisplay(form.fdgRpt.Rows.Fixed, "EntryDate"), rows[0]["EntryDate"]);
                Assert.Equal("Date", Get<BrironexComboBox>(form, "cboXAxis").Text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>Answers the next file dialog (Mono's own form) with a path.</summary>
        private static void OnFileDialog(string path)
        {
            // This is a System.Windows.Forms.Timer, so it ticks on the UI thread while the modal
            // dialog is open. It polls every 100 ms and disposes itself as soon as a dialog is
            // found, so each call answers one dialog only.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The dialog is taken to be the last visible open form whose type is in
                // System.Windows.Forms. The report's own forms are in other namespaces.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Namespace == "System.Windows.Forms");
                if (dialog == null) return;
                timer.Dispose();
                Control[] all = Descendants(dialog).ToArray();
                // Every plain ComboBox that accepts typing gets the path. Derived combo types and
                // drop-down-list combos are left unchanged.
                foreach (ComboBox name in all.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList))
                {
                    name.Text = path;
                }
                // The confirming button is matched on its text with the "&" accelerator removed,
                // so one search finds Save in the export dialog and Open in the import dialog.
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
            };
            timer.Start();
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            // Yields the controls depth-first, each parent before its children, through nested
            // iterators.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in Descendants(child)) yield return inner;
            }
        }

        [Fact]
        public void AnalysisTabShowsThePivotAndItsButtonsChangeIt()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Product Wise Sale");
            try
            {
                // Selecting the Analysis tab before View makes View fill the OLAP page instead of
                // the grid.
                Get<C1Ribbon>(form, "rbnBase").SelectedTab = Get<RibbonTab>(form, "rtabAnalysis");
                form.btnView.PerformClick();
                BrironexOLAPPage olap = null;
                // olapRpt is read inside the wait because the page exists only after View has
                // built it.
                Assert.True(FormHarness.PumpUntil(() => (olap = Get<BrironexOLAPPage>(form, "olapRpt")) != null && form.btnView.Enabled));
                Assert.True(olap.Visible);
                Assert.False(form.fdgRpt.Visible);
                Assert.Same(Get<DataSet>(form, "dsReport").Tables[0], olap.DataSource);
                Assert.True(olap.RawDataGrid.Rows.Count > 20);
                // Adding a row field and a value field builds the pivot. The ribbon buttons then
                // set ShowZeros, row and column totals, chart totals and chart type on that same
                // engine.
                olap.OlapEngine.RowFields.Add("Category");
                olap.OlapEngine.ValueFields.Add("Amount");
                Action<string> click = name => Get<RibbonButton>(form, name).PerformClick();
                click("btnShowZeros");
                Assert.True(olap.OlapEngine.ShowZeros);
                click("btnRowNoTotals");
                Assert.Equal(C1.Olap.ShowTotals.NoTotals, olap.OlapEngine.ShowTotalsRows);
                click("btnColSubtotals");
                Assert.Equal(C1.Olap.ShowTotals.Subtotals, olap.OlapEngine.ShowTotalsColumns);
                click("btnTotalOnly");
                Assert.True(olap.OlapChart.ChartTotals);
                click("btnChartArea");
                Assert.Equal(C1.Win.Olap.ChartType.Area, olap.ChartType);

                C1.Win.Olap.C1OlapGrid pivot = olap.OlapGrid;
                DataTable data = Get<DataSet>(form, "dsReport").Tables[0];
                // The pivot has one row per distinct Category in the report data, not counting
                // fixed rows.
                Assert.Equal(data.Rows.Cast<DataRow>().Select(r => r["Category"]).Distinct().Count(), pivot.Rows.Count - pivot.Rows.Fixed);
                // Selecting the last column across every data row makes the selection label show a
                // count equal to the number of category rows.
                pivot.Select(pivot.Rows.Fixed, pivot.Cols.Count - 1, pivot.Rows.Count - 1, pivot.Cols.Count - 1);
                Assert.Contains("Count = " + (pivot.Rows.Count - pivot.Rows.Fixed), olap.LabelSelection.Text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AnalysisViewsAreSavedOpenedRemovedExportedAndImportedThroughTheServer()
        {
            if (!TestHost.RunsHere()) return;
            // 'A' starts the form in analysis view, so OpenAndView waits only for the View button.
            frmReportBase form = OpenAndView("A");
            try
            {
                BrironexOLAPPage olap = Get<BrironexOLAPPage>(form, "olapRpt");
                Assert.Same(Get<DataSet>(form, "dsReport").Tables[0], olap.DataSource);
                BrironexComboBoxHost cboOpen = Get<BrironexComboBoxHost>(form, "cboOpen");
                RibbonTextBox txtSave = Get<RibbonTextBox>(form, "txtSave");
                Action<string> click = name => Get<BrironexButtonHost>(form, name).PerformClick();
                olap.OlapEngine.RowFields.Add("Category");
                olap.OlapEngine.ValueFields.Add("Amount");
                txtSave.Text = "ByCategory";
                // The view is saved on the server as a definition under the report name, and
                // SavedViews reads the names back.
                click("btnSave");
                Assert.Equal(new[] { "ByCategory" }, SavedViews());

                // Brand replaces Category, so opening the saved view visibly brings Category back
                // as the row field.
                olap.OlapEngine.RowFields.Clear();
                olap.OlapEngine.RowFields.Add("Brand");
                cboOpen.SelectedItem = "ByCategory";
                click("btnOpen");
                Assert.Equal("Category", olap.OlapEngine.RowFields[0].Name);

                string file = System.IO.Path.Combine(FormHarness.Store, "view.xml");
                // The file dialog's answer is set up before the click that shows the dialog. The
                // export writes XML that contains the view's name.
                OnFileDialog(file);
                click("btnExport");
                Assert.Contains("ByCategory", System.IO.File.ReadAllText(file));

                // Remove deletes the view from the server. txtSave is then emptied before the
                // import, and the imported view comes back as ByCategory.
                click("btnRemove");
                Assert.Empty(SavedViews());
                txtSave.Text = "";
                OnFileDialog(file);
                click("btnImport");
                Assert.Equal(new[] { "ByCategory" }, SavedViews());
                // Messages are cleared first, so the second import of a name already on the server
                // records exactly ExistWntCont and then ImpSucc.
                FormHarness.Messages.Clear();
                OnFileDialog(file);
                click("btnImport");
                Assert.Equal(new[] { "ExistWntCont", "ImpSucc" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        private static string[] SavedViews()
        {
            // Reads every definition stored for the report name and returns their ReportName
            // values. After saving one view, this is exactly that view's name.
            return new wsTrekkerWinServices.wsGeneralService().GetRptDef("Product Wise Sale").Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ReportName"])).ToArray();
        }

        [Fact]
        public void PViewShowsTheReportInThePreviewControl()
        {
            if (!TestHost.RunsHere()) return;
            // 'P' renders into the print preview control, whose C1Report document is bound to the
            // same table that View filled.
            frmReportBase form = OpenAndView("P");
            try
            {
                C1.Win.C1Preview.C1PrintPreviewControl preview = Get<C1.Win.C1Preview.C1PrintPreviewControl>(form, "rptControl");
                C1.C1Report.C1Report report = Assert.IsType<C1.C1Report.C1Report>(preview.Document);
                Assert.Same(Get<DataSet>(form, "dsReport").Tables[0], report.DataSource.Recordset);
                Assert.True(preview.Visible);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        /// <summary>A report that reacts to a double-click, as derived reports do.</summary>
        private class DrillDownReport : frmReportBase
        {
            /// <summary>
            /// Counts OnDoubleClick calls, so the test can tell a drill-down from an image preview.
            /// </summary>
            public int DoubleClicks;

            public override void OnDoubleClick()
            {
                DoubleClicks++;
            }

            /// <summary>Its records carry a product picture (ImageID 7).</summary>
            public override void ViewData()
            {
                // ImageID is added after base.ViewData has filled dsReport. It is an expression
                // column, so it holds 7 on every row.
                base.ViewData();
                dsReport.Tables[0].Columns.Add("ImageID", typeof(long), "7");
            }
        }

        [Fact]
        public void GridDoubleClickOpensTheImageOrTheDrillDownAndRightClickTheMenu()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase plain = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Product Wise Sale");
            DrillDownReport form = new DrillDownReport { ReportFlag = plain.ReportFlag, ViewType = 'R', Text = plain.Text, Tag = plain.Tag };
            FormHarness.Close(plain);
            form.Show();
            try
            {
                Directory.CreateDirectory(Path.Combine(FormHarness.Store, "Images"));
                new System.Drawing.Bitmap(90, 90).Save(Path.Combine(FormHarness.Store, "Images", "7.png"));
                form.btnView.PerformClick();
                BrironexFlexGrid grid = form.fdgRpt;
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && grid.Rows.Count > grid.Rows.Fixed));
                grid.Row = grid.Rows.Fixed;
                grid.Col = grid.Cols["Product"].Index;
                // On the Product cell, the double-click reaches the derived OnDoubleClick.
                Call(form, "fdgRpt_CallDoubleClick", grid, EventArgs.Empty);
                Assert.Equal(1, form.DoubleClicks);

                // The picture's row takes the session's image size.
                grid.Col = grid.Cols["ImageID"].Index;
                // Refreshing repaints the grid, and painting sets the picture row's height to
                // gblintImageSize.
                grid.Refresh();
                Assert.True(SystemClass.General.gblintImageSize > 0);
                Assert.Equal(SystemClass.General.gblintImageSize, grid.Rows[grid.Row].Height);
                bool previewed = false;
                FormHarness.OnDialog<frmImagePreview>(d => { previewed = true; d.Close(); });
                // On the ImageID cell, the double-click opens frmImagePreview instead of calling
                // OnDoubleClick, so the count stays at 1.
                Call(form, "fdgRpt_CallDoubleClick", grid, EventArgs.Empty);
                Assert.True(previewed);
                Assert.Equal(1, form.DoubleClicks);

                // A right mouse-up over the grid shows the CTMSRptBase menu with its Remove item.
                // The menu is closed before the form.
                Call(form, "fdgRpt_MouseUp", grid, new MouseEventArgs(MouseButtons.Right, 1, 50, 50, 0));
                Assert.True(FormHarness.PumpUntil(() => form.CTMSRptBase.Visible));
                Assert.True(Get<ToolStripItem>(form, "CTMSItemRemove").Visible);
                form.CTMSRptBase.Close();
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void FilteringTheGridRegroupsIt()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                int rows = grid.Rows.Count;
                // The first data row is hidden and then the AfterFilter handler is called, so the
                // form regroups only the rows still visible.
                grid.Rows[grid.Rows.Fixed].Visible = false;
                Call(form, "fdgRpt_AfterFilter", grid, EventArgs.Empty);
                // The grand total is built again and counts only the rows still shown.
                Assert.Equal(rows, grid.Rows.Count);
                // The sum covers every data row except the last one (the total) and skips hidden
                // rows.
                decimal shown = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed - 1)
                    .Where(r => grid.Rows[r].Visible).Sum(r => Convert.ToDecimal(grid[r, "Amount"]));
                Assert.Equal(shown, Convert.ToDecimal(grid[grid.Rows.Count - 1, "Amount"]));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void HelpExitAndEscInTheRibbon()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                // (Xvfb has no window manager, so no window is active and the help names no report.)
                Press(form, Keys.Alt | Keys.H);
                Form help = Application.OpenForms.OfType<frmHelp>().Single();
                Assert.True(help.Visible);
                help.Close();

                C1Ribbon ribbon = Get<C1Ribbon>(form, "rbnBase");
                // Focus is moved into the ribbon first. Escape from there sends focus back to the
                // report grid.
                form.Activate();
                ribbon.Focus();
                FormHarness.Pump(100);
                Assert.True(ribbon.ContainsFocus);
                typeof(frmReportBase).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { new Message(), Keys.Escape });
                FormHarness.Pump(100);
                Assert.True(form.fdgRpt.ContainsFocus);

                // Alt+X closes the form, and either disposed or hidden passes. The finally block
                // still calls Close.
                Press(form, Keys.Alt | Keys.X);
                Assert.True(form.IsDisposed || !form.Visible);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        // The rules the jobs rest on.

        [Fact]
        public void AnalysisDefinitionComesBackFromTheServerInANewWindow()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView("A");
            try
            {
                // Started as 'A', the Grid button (totals, zeros) is on the ribbon.
                Assert.Contains(Get<RibbonItem>(form, "tsbGrid"), Get<RibbonGroup>(form, "rgbView").Items.Cast<RibbonItem>());
                BrironexOLAPPage olap = Get<BrironexOLAPPage>(form, "olapRpt");
                // Row, column and value fields, ShowZeros and no column totals are saved together
                // as BrandByCategory before the form is closed.
                olap.OlapEngine.RowFields.Add("Brand");
                olap.OlapEngine.ColumnFields.Add("Category");
                olap.OlapEngine.ValueFields.Add("Qty");
                Get<RibbonButton>(form, "btnShowZeros").PerformClick();
                Get<RibbonButton>(form, "btnColNoTotals").PerformClick();
                Get<RibbonTextBox>(form, "txtSave").Text = "BrandByCategory";
                Get<BrironexButtonHost>(form, "btnSave").PerformClick();
            }
            finally
            {
                FormHarness.Close(form);
            }
            // A new form on the same store must rebuild every one of those settings from the saved
            // definition.
            form = OpenAndView("A", sameStore: "yes");
            try
            {
                BrironexOLAPPage olap = Get<BrironexOLAPPage>(form, "olapRpt");
                Get<BrironexComboBoxHost>(form, "cboOpen").SelectedItem = "BrandByCategory";
                Get<BrironexButtonHost>(form, "btnOpen").PerformClick();
                Assert.Equal("Brand|Category|Qty", olap.OlapEngine.RowFields[0].Name + "|" + olap.OlapEngine.ColumnFields[0].Name + "|" + olap.OlapEngine.ValueFields[0].Name);
                Assert.True(olap.OlapEngine.ShowZeros);
                Assert.Equal(C1.Olap.ShowTotals.NoTotals, olap.OlapEngine.ShowTotalsColumns);
                // The opened view is the current one: a change shows in what is saved next.
                Get<RibbonButton>(form, "btnRowSubtotals").PerformClick();
                Assert.Contains("ShowTotalsRows=\"Subtotals\"", olap.ViewDefinition);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GridLayoutStringIsReadBackAndRewrittenAsTheColumnList()
        {
            if (!TestHost.RunsHere()) return;
            // A new store, so the older layout string is the only layout saved for this grid.
            FormHarness.NewStore();
            // An older layout: "Name:Seq:Width," entries, widths in pixels.
            new wsTrekkerWinServices.wsGeneralService().wsSaveGridLayouts("Amount:1:650,Party:2,", "gbBasefdgRptProduct Wise SaleProdWiseSale", "fdgReport", false, "");
            frmReportBase form = OpenAndView(sameStore: "yes");
            try
            {
                BrironexFlexGrid grid = form.fdgRpt;
                // The old string's 650 is applied directly as pixels.
                Assert.Equal(650, grid.Cols["Amount"].Width);
                Assert.True(grid.Cols["Amount"].Index < grid.Cols["Party"].Index);
                // Read back, it is saved again as the column list (widths in units of 6.5 pixels).
                string saved = SavedLayout();
                Assert.StartsWith("<NewDataSet>", saved);
                DataSet layout = new DataSet();
                layout.ReadXml(new System.IO.StringReader(saved));
                DataRow amount = layout.Tables[0].Select("FieldName = 'Amount'")[0];
                // 650 / 6.5 = 100, saved as text, together with the sequence 1 from
                // "Amount:1:650".
                Assert.Equal("100", amount["ColumnWidth"]);
                Assert.Equal("1", amount["ColumnSeq"]);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

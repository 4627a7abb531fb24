// Plain stand-in for ComponentOne's C1Olap pivot page, grid, chart and engine, written from this project's callers.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Olap;
using C1.Win.C1Chart;

namespace C1.Olap
{
    public enum ShowTotals { GrandTotals, Subtotals, NoTotals }

    public partial class C1OlapField
    {
        public C1OlapField(string name)
        {
            Name = name;
            Caption = name;
        }

        public string Name { get; }
        public string Caption { get; set; }
    }

    /// <summary>A list of pivot fields, looked up by name.</summary>
    public partial class C1OlapFieldList : Collection<C1OlapField>
    {
        /// <summary>The most fields the list takes; -1 means no limit.</summary>
        public int MaxItems { get; set; } = -1;

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(this[i].Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public C1OlapField Add(string name)
        {
            C1OlapField field = new C1OlapField(name);
            Add(field);
            return field;
        }

        protected override void InsertItem(int index, C1OlapField item)
        {
            if (MaxItems < 0 || Count < MaxItems)
            {
                base.InsertItem(index, item);
            }
        }
    }

    /// <summary>Keeps the pivot settings and the field lists of the bound table.</summary>
    public partial class C1OlapEngine
    {
        private object _dataSource;
        private bool _showZeros;
        private ShowTotals _showTotalsRows = ShowTotals.GrandTotals;
        private ShowTotals _showTotalsColumns = ShowTotals.GrandTotals;

        public event EventHandler Updated;

        public C1OlapFieldList Fields { get; } = new C1OlapFieldList();
        public C1OlapFieldList RowFields { get; } = new C1OlapFieldList();
        public C1OlapFieldList ColumnFields { get; } = new C1OlapFieldList();
        public C1OlapFieldList ValueFields { get; } = new C1OlapFieldList();

        public bool ShowZeros
        {
            get { return _showZeros; }
            set { _showZeros = value; OnUpdated(); }
        }

        public ShowTotals ShowTotalsRows
        {
            get { return _showTotalsRows; }
            set { _showTotalsRows = value; OnUpdated(); }
        }

        public ShowTotals ShowTotalsColumns
        {
            get { return _showTotalsColumns; }
            set { _showTotalsColumns = value; OnUpdated(); }
        }

        /// <summary>A DataTable or DataView; setting it lists its columns in Fields.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Fields.Clear();
                DataTable table = Table;
                if (table != null)
                {
                    foreach (DataColumn column in table.Columns)
                    {
                        Fields.Add(column.ColumnName);
                    }
                }
                OnUpdated();
            }
        }

        internal DataTable Table
        {
            get { return _dataSource as DataTable ?? (_dataSource as DataView)?.Table ?? ((_dataSource as DataSet)?.Tables.Count > 0 ? ((DataSet)_dataSource).Tables[0] : null); }
        }

        internal void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace C1.Win.Olap
{
    public enum ChartType { Bar, Column, Area, Line, Scatter }

    /// <summary>The pivot grid: a FlexGrid showing the pivot of the page's source rows (Fill).</summary>
    public partial class C1OlapGrid : C1.Win.C1FlexGrid.C1FlexGrid
    {
        public new bool AllowSorting
        {
            get { return base.AllowSorting != C1.Win.C1FlexGrid.AllowSortingEnum.None; }
            set { base.AllowSorting = value ? C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn : C1.Win.C1FlexGrid.AllowSortingEnum.None; }
        }
    }

    /// <summary>The pivot chart: the sum of each value field for each value of the first row field.</summary>
    public partial class C1OlapChart : C1.Win.C1Chart.C1Chart
    {
        private ChartType _chartType = ChartType.Column;
        private bool _chartTotals;
        private C1OlapEngine _engine;

        public C1OlapChart()
        {
            ChartType = ChartType.Column;
        }

        public bool ShowTitle
        {
            get { return Header.Visible; }
            set { Header.Visible = value; Invalidate(); }
        }

        public bool ShowGridLines
        {
            get { return ChartArea.AxisY.GridMajor.Visible; }
            set { ChartArea.AxisX.GridMajor.Visible = value; ChartArea.AxisY.GridMajor.Visible = value; Invalidate(); }
        }

        public bool Stacked
        {
            get { return ChartGroups[0].Stacked; }
            set { ChartGroups[0].Stacked = value; Invalidate(); }
        }

        /// <summary>Charts one series of the totals of all value fields instead of one series per field.</summary>
        public bool ChartTotals
        {
            get { return _chartTotals; }
            set
            {
                _chartTotals = value;
                if (_engine != null)
                {
                    Fill(_engine);
                }
            }
        }

        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                _chartType = value;
                ChartGroups[0].ChartType = value == ChartType.Area ? Chart2DTypeEnum.Area : value == ChartType.Line || value == ChartType.Scatter ? Chart2DTypeEnum.XYPlot : Chart2DTypeEnum.Bar;
                ChartArea.Inverted = value == ChartType.Bar;
                foreach (ChartDataSeries series in ChartGroups[0].ChartData.SeriesList)
                {
                    series.LineStyle.Pattern = value == ChartType.Scatter ? LinePatternEnum.None : LinePatternEnum.Solid;
                }
                Invalidate();
            }
        }

        public ColorGeneration Palette
        {
            get { return ColorGeneration; }
            set { ColorGeneration = value; }
        }

        /// <summary>Rebuilds the series from the engine's table and field lists.</summary>
        internal void Fill(C1OlapEngine engine)
        {
            _engine = engine;
            ChartDataSeriesCollection list = ChartGroups[0].ChartData.SeriesList;
            list.Clear();
            DataTable table = engine.Table;
            if (table != null)
            {
                // Without field lists: the text column with the fewest repeated values by the last numeric column.
                DataColumn[] columns = table.Columns.Cast<DataColumn>().ToArray();
                Func<DataColumn, bool> numeric = c => c.DataType.IsPrimitive || c.DataType == typeof(decimal);
                Func<DataColumn, int> distinct = c => table.Rows.Cast<DataRow>().Select(r => r[c]).Distinct().Count();
                string category = engine.RowFields.Count > 0 ? engine.RowFields[0].Name
                    : columns.Where(c => c.DataType == typeof(string)).OrderBy(c => distinct(c) < 2 ? int.MaxValue : distinct(c)).Select(c => c.ColumnName).FirstOrDefault();
                string[] values = (engine.ValueFields.Count > 0 ? engine.ValueFields.Select(f => f.Name) : columns.Where(numeric).Reverse().Take(1).Select(c => c.ColumnName))
                    .Where(table.Columns.Contains).ToArray();
                var groups = table.Rows.Cast<DataRow>().GroupBy(r => category != null && table.Columns.Contains(category) ? Convert.ToString(r[category]) : "").ToArray();
                foreach (string[] names in values.Length == 0 ? new string[0][] : _chartTotals ? new[] { values } : values.Select(v => new[] { v }))
                {
                    ChartDataSeries series = list.AddNewSeries();
                    series.Label = _chartTotals ? "Total" : names[0];
                    series.LineStyle.Pattern = _chartType == ChartType.Scatter ? LinePatternEnum.None : LinePatternEnum.Solid;
                    for (int k = 0; k < groups.Length; k++)
                    {
                        series.X[k] = groups[k].Key;
                        series.Y[k] = groups[k].Sum(r => names.Sum(n => ToDouble(r[n])));
                    }
                }
                Header.Text = string.Join(", ", values) + (category == null ? "" : " by " + category);
            }
            Legend.Visible = list.Count > 1;
            Invalidate();
        }
    }

    /// <summary>
    /// The pivot page: a tool strip, a tab control with the pivot grid, the chart and the raw data,
    /// and a status label; it binds its grids to the source table and keeps the view definition.
    /// </summary>
    public partial class C1OlapPage : UserControl
    {
        private object _dataSource;
        private string _viewDefinition;

        public C1OlapPage()
        {
            TabControl = new TabControl { Dock = DockStyle.Fill };
            ToolStrip = new ToolStrip { Dock = DockStyle.Top };
            LabelSelection = new System.Windows.Forms.Label { Dock = DockStyle.Bottom, Height = 18 };
            OlapGrid = new C1OlapGrid { Dock = DockStyle.Fill };
            OlapChart = new C1OlapChart { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.White };
            RawDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid { Dock = DockStyle.Fill };
            AddPage("Grid", OlapGrid);
            AddPage("Chart", OlapChart);
            AddPage("Raw Data", RawDataGrid);
            Controls.Add(TabControl);
            Controls.Add(ToolStrip);
            Controls.Add(LabelSelection);
            OlapEngine.Updated += (s, e) => Refill();
            // Subscribed before any caller's handler, so callers add to a fresh selection text.
            OlapGrid.SelChange += (s, e) => LabelSelection.Text = OlapGrid.Selection.IsSingleCell ? ""
                : "Sum = " + OlapGrid.Aggregate(C1.Win.C1FlexGrid.AggregateEnum.Sum, OlapGrid.Selection).ToString("#,##0.##", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>Raised after the source or the view changes.</summary>
        public event EventHandler Updated;

        public TabControl TabControl { get; }
        public ToolStrip ToolStrip { get; }
        public System.Windows.Forms.Label LabelSelection { get; }
        public C1OlapGrid OlapGrid { get; }
        public C1OlapChart OlapChart { get; }
        public C1.Win.C1FlexGrid.C1FlexGrid RawDataGrid { get; }
        public C1OlapEngine OlapEngine { get; } = new C1OlapEngine();

        public ChartType ChartType
        {
            get { return OlapChart.ChartType; }
            set { OlapChart.ChartType = value; }
        }

        public ColorGeneration Palette
        {
            get { return OlapChart.Palette; }
            set { OlapChart.Palette = value; }
        }

        /// <summary>A DataTable (or DataView/DataSet); both grids are bound to it.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                object rows = value is DataSet && ((DataSet)value).Tables.Count > 0 ? ((DataSet)value).Tables[0] : value;
                RawDataGrid.DataSource = rows;
                OlapGrid.DataSource = rows;
                OlapEngine.DataSource = rows;
            }
        }

        /// <summary>
        /// The view as an XML string. A definition in the form this page writes is applied (field
        /// lists and settings) and read back as the current view; any other is read back unchanged.
        /// </summary>
        public string ViewDefinition
        {
            get { return _viewDefinition ?? WriteView(); }
            set
            {
                _viewDefinition = value;
                if (!string.IsNullOrEmpty(value) && ReadView(value))
                {
                    _viewDefinition = null;
                }
            }
        }

        private void AddPage(string text, Control content)
        {
            TabPage page = new TabPage(text);
            page.Controls.Add(content);
            TabControl.TabPages.Add(page);
        }

        private void Refill()
        {
            OlapChart.Fill(OlapEngine);
            OlapGrid.Fill(OlapEngine, RawDataGrid.DataSource);
            LabelSelection.Text = OlapEngine.Table == null ? "" : OlapEngine.Table.Rows.Count + " records";
            Updated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The field lists (comma-separated names) and the engine and chart settings, as attributes of one element.</summary>
        private string WriteView()
        {
            Func<C1OlapFieldList, string> names = list => string.Join(",", list.Select(f => f.Name));
            return new XElement("C1OlapPage",
                new XAttribute("RowFields", names(OlapEngine.RowFields)), new XAttribute("ColumnFields", names(OlapEngine.ColumnFields)),
                new XAttribute("ValueFields", names(OlapEngine.ValueFields)), new XAttribute("Fields", names(OlapEngine.Fields)),
                new XAttribute("ShowZeros", OlapEngine.ShowZeros), new XAttribute("ShowTotalsRows", OlapEngine.ShowTotalsRows),
                new XAttribute("ShowTotalsColumns", OlapEngine.ShowTotalsColumns), new XAttribute("ChartType", OlapChart.ChartType),
                new XAttribute("Palette", OlapChart.Palette), new XAttribute("ShowTitle", OlapChart.ShowTitle),
                new XAttribute("ShowGridLines", OlapChart.ShowGridLines), new XAttribute("Stacked", OlapChart.Stacked),
                new XAttribute("ChartTotals", OlapChart.ChartTotals)).ToString();
        }

        private bool ReadView(string xml)
        {
            XElement view;
            try
            {
                view = XElement.Parse(xml);
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            if (view.Name != "C1OlapPage")
            {
                return false;
            }
            Action<string, C1OlapFieldList> readFields = (name, fields) =>
            {
                if (view.Attribute(name) != null)
                {
                    fields.Clear();
                    foreach (string field in ((string)view.Attribute(name)).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        fields.Add(field);
                    }
                }
            };
            readFields("RowFields", OlapEngine.RowFields);
            readFields("ColumnFields", OlapEngine.ColumnFields);
            readFields("ValueFields", OlapEngine.ValueFields);
            ChartType type;
            ColorGeneration palette;
            ShowTotals totals;
            if (Enum.TryParse((string)view.Attribute("ChartType"), out type)) { OlapChart.ChartType = type; }
            if (Enum.TryParse((string)view.Attribute("Palette"), out palette)) { OlapChart.Palette = palette; }
            if (Enum.TryParse((string)view.Attribute("ShowTotalsRows"), out totals)) { OlapEngine.ShowTotalsRows = totals; }
            if (Enum.TryParse((string)view.Attribute("ShowTotalsColumns"), out totals)) { OlapEngine.ShowTotalsColumns = totals; }
            OlapChart.ShowTitle = (bool?)view.Attribute("ShowTitle") ?? OlapChart.ShowTitle;
            OlapChart.ShowGridLines = (bool?)view.Attribute("ShowGridLines") ?? OlapChart.ShowGridLines;
            OlapChart.Stacked = (bool?)view.Attribute("Stacked") ?? OlapChart.Stacked;
            OlapChart.ChartTotals = (bool?)view.Attribute("ChartTotals") ?? OlapChart.ChartTotals;
            OlapEngine.ShowZeros = (bool?)view.Attribute("ShowZeros") ?? OlapEngine.ShowZeros;
            return true;
        }
    }
}

// Plain stand-in for ComponentOne's C1Chart renderer, written from this project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Only four of C1Chart's 2D chart types exist here. C1Chart also offers types such as Bubble,
    /// Polar, Radar, HiLo and Step.
    /// </summary>
    public enum Chart2DTypeEnum { XYPlot, Pie, Bar, Area }

    public enum LabelCompassEnum { Center, North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest, Radial }

    public enum LinePatternEnum { Solid, None, Dash, Dot }

    public enum RotationEnum { Rotate0, Rotate90, Rotate180, Rotate270 }

    public enum TickLabelsEnum { None, NextToAxis, ShowText, NoTickLabels }

    public enum TickMarksEnum { None, Cross, Inside, Outside }

    public enum AttachMethodEnum { Coordinate, DataCoordinate, DataIndex }

    public enum BorderStyleEnum { None, Solid, Raised }

    public enum PrintScaleEnum { PrintSize, PrintPreview }

    public enum ColorGeneration
    {
        Standard, Office, GrayScale, Apex, Aspect, Civic, Concourse, Equity, Flow, Foundry, Median,
        Metro, Module, Opulent, Oriel, Origin, Paper, Solstice, Technic, Trek, Urban, Verve
    }

    /// <summary>A list of data values (X, Y or the point count of a series); setting an index past the end grows it.</summary>
    public partial class ChartDataArray
    {
        private readonly List<object> _values = new List<object>();
        private readonly Action<int> _onLength;

        internal ChartDataArray(Action<int> onLength = null)
        {
            _onLength = onLength;
        }

        /// <summary>Name of the column of the chart's DataSource that supplies the values.</summary>
        public string DataField { get; set; }

        public int Length
        {
            get { return _values.Count; }
            set
            {
                Resize(value);
                _onLength?.Invoke(value);
            }
        }

        public object this[int index]
        {
            get { return index >= 0 && index < _values.Count ? _values[index] : null; }
            set
            {
                if (index >= _values.Count)
                {
                    Resize(index + 1);
                }
                _values[index] = value;
            }
        }

        internal void Resize(int length)
        {
            while (_values.Count < length)
            {
                _values.Add(null);
            }
            if (_values.Count > length)
            {
                _values.RemoveRange(length, _values.Count - length);
            }
        }
    }

    public partial class LineStyle
    {
        public LinePatternEnum Pattern { get; set; } = LinePatternEnum.Solid;
    }

    public partial class DataLabel
    {
        public LabelCompassEnum Compass { get; set; } = LabelCompassEnum.North;
        public int Offset { get; set; }
    }

    public partial class ChartDataSeries
    {
        public ChartDataSeries()
        {
            X = new ChartDataArray();
            Y = new ChartDataArray();
            PointData = new ChartDataArray(n => { X.Resize(n); Y.Resize(n); });
        }

        public ChartDataArray X { get; }
        public ChartDataArray Y { get; }
        /// <summary>The point count of the series: setting its Length sizes X and Y.</summary>
        public ChartDataArray PointData { get; }
        public string Label { get; set; } = "";
        public bool LegendEntry { get; set; } = true;
        public string TooltipText { get; set; } = "";
        public LineStyle LineStyle { get; } = new LineStyle();
        public DataLabel DataLabel { get; } = new DataLabel();
    }

    public partial class ChartDataSeriesCollection : List<ChartDataSeries>
    {
        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries series = new ChartDataSeries();
            Add(series);
            return series;
        }
    }

    public partial class ChartData
    {
        public ChartDataSeriesCollection SeriesList { get; } = new ChartDataSeriesCollection();

        public ChartDataSeries this[int index]
        {
            get { return SeriesList[index]; }
        }
    }

    public partial class ChartGroup
    {
        public Chart2DTypeEnum ChartType { get; set; } = Chart2DTypeEnum.XYPlot;
        public bool Stacked { get; set; }
        public ChartData ChartData { get; } = new ChartData();
    }

    public partial class ChartGroups
    {
        /// <summary>
        /// C1Chart draws both groups. This stub reads and draws group 0 only, so series added to
        /// ChartGroups[1] never appear.
        /// </summary>
        private readonly ChartGroup[] _groups = { new ChartGroup(), new ChartGroup() };

        public ChartGroup this[int index]
        {
            get { return _groups[index]; }
        }
    }

    public partial class GridLines
    {
        public bool Visible { get; set; }
    }

    public partial class Axis
    {
        public string Text { get; set; } = "";
        public TickLabelsEnum TickLabels { get; set; } = TickLabelsEnum.NextToAxis;
        public TickMarksEnum TickMinor { get; set; } = TickMarksEnum.Outside;
        public bool AnnoVerticalText { get; set; }
        public GridLines GridMajor { get; } = new GridLines();
    }

    public partial class Area
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        /// <summary>Swaps the axes: bars are drawn horizontally.</summary>
        public bool Inverted { get; set; }
    }

    public partial class Title
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public partial class Legend
    {
        public bool Visible { get; set; }
    }

    public partial class Border
    {
        public BorderStyleEnum BorderStyle { get; set; } = BorderStyleEnum.None;
    }

    public partial class Style
    {
        public Font Font { get; set; }
        public Color BackColor { get; set; } = Color.Transparent;
        public Border Border { get; } = new Border();
        public RotationEnum Rotation { get; set; } = RotationEnum.Rotate0;
        public bool Autowrap { get; set; } = true;
    }

    public partial class AttachMethodData
    {
        public int GroupIndex { get; set; }
        public int SeriesIndex { get; set; }
        public int PointIndex { get; set; }
    }

    public partial class Label
    {
        public string Text { get; set; } = "";
        public string TooltipText { get; set; } = "";
        public LabelCompassEnum Compass { get; set; } = LabelCompassEnum.North;
        public int Offset { get; set; }
        public bool Connected { get; set; }
        public bool Visible { get; set; }
        public AttachMethodEnum AttachMethod { get; set; } = AttachMethodEnum.Coordinate;
        public AttachMethodData AttachMethodData { get; } = new AttachMethodData();
        public Style Style { get; } = new Style();
    }

    public partial class LabelsCollection : List<Label>
    {
        public Label AddNewLabel()
        {
            Label label = new Label();
            Add(label);
            return label;
        }
    }

    public partial class ChartLabels
    {
        public Style DefaultLabelStyle { get; } = new Style();
        public LabelsCollection LabelsCollection { get; } = new LabelsCollection();
    }

    public partial class ChartToolTip
    {
        public bool Enabled { get; set; }
    }

    public partial class ShowTooltipEventArgs : EventArgs
    {
        public ShowTooltipEventArgs(int seriesIndex, int pointIndex, string tooltipText)
        {
            SeriesIndex = seriesIndex;
            PointIndex = pointIndex;
            TooltipText = tooltipText;
        }

        public int SeriesIndex { get; }
        public int PointIndex { get; }
        public string TooltipText { get; set; }
    }

    public delegate void ShowTooltipEventHandler(object sender, ShowTooltipEventArgs e);

    /// <summary>
    /// A chart control that keeps what the code sets and draws the first chart group's series as
    /// bars, lines, areas or a pie, on screen and on the printer.
    /// </summary>
    public partial class C1Chart : Control, ISupportInitialize
    {
        private readonly List<Tuple<RectangleF, int, int>> _hits = new List<Tuple<RectangleF, int, int>>();
        private readonly System.Windows.Forms.ToolTip _tip = new System.Windows.Forms.ToolTip();
        private Tuple<RectangleF, int, int> _lastHit;
        private readonly Timer _watch = new Timer { Interval = 300 };
        private object _dataSource;
        private ColorGeneration _colorGeneration = ColorGeneration.Standard;
        private string _painted;

        public C1Chart()
        {
            ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            // The settings objects do not report changes, so the chart repaints when their state differs from the last painting.
            _watch.Tick += (s, e) =>
            {
                if (Visible && State() != _painted)
                {
                    Invalidate();
                }
            };
            _watch.Start();
        }

        public event ShowTooltipEventHandler ShowTooltip;

        public ChartGroups ChartGroups { get; } = new ChartGroups();
        public Area ChartArea { get; } = new Area();
        public Title Header { get; } = new Title();
        public Legend Legend { get; } = new Legend();
        public ChartLabels ChartLabels { get; } = new ChartLabels();
        public ChartToolTip ToolTip { get; } = new ChartToolTip();
        /// <summary>The designer's serialized settings, kept as given.</summary>
        public string PropBag { get; set; } = "";

        public ColorGeneration ColorGeneration
        {
            get { return _colorGeneration; }
            set { _colorGeneration = value; Invalidate(); }
        }

        /// <summary>A DataTable or DataView whose columns the series name in X.DataField and Y.DataField.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Invalidate(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        /// <summary>Prints the chart on the default printer: at its on-screen size, or scaled to the page.</summary>
        public void PrintChart(PrintScaleEnum scale)
        {
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = string.IsNullOrEmpty(Header.Text) ? Name : Header.Text;
                document.PrintPage += (s, e) =>
                {
                    // Mono's printer Graphics sets text at points (fonts at their size in pixels) but lines in the page unit (1/100 inch): drawn in points scaled to hundredths, both land together.
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    e.Graphics.ScaleTransform(0.72f, 0.72f);
                    Rectangle bounds = e.MarginBounds;
                    if (scale == PrintScaleEnum.PrintSize && Width > 0 && Height > 0)
                    {
                        bounds = new Rectangle(bounds.X, bounds.Y, Math.Min(Width, bounds.Width), Math.Min(Height, bounds.Height));
                    }
                    Draw(e.Graphics, bounds, Color.White, Color.Black, null);
                };
                document.Print();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _watch.Dispose();
                _tip.Dispose();
            }
            base.Dispose(disposing);
        }

        private string State()
        {
            ChartGroup group = ChartGroups[0];
            DataView view = _dataSource as DataView ?? (_dataSource as DataTable)?.DefaultView;
            return string.Join("|", group.ChartType, group.Stacked, ChartArea.Inverted, ChartArea.AxisX.Text, ChartArea.AxisY.Text, ChartArea.AxisX.TickLabels,
                ChartArea.AxisX.AnnoVerticalText, ChartArea.AxisY.GridMajor.Visible, Header.Text, Header.Visible, Legend.Visible, _colorGeneration,
                view?.Count, view?.RowFilter, ChartLabels.LabelsCollection.Count, string.Join(",", group.ChartData.SeriesList.Select(x => x.GetHashCode() + ":" + x.Y.Length + x.LineStyle.Pattern)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _painted = State();
            _hits.Clear();
            Color fore = BackColor.GetBrightness() < 0.5f ? Color.White : Color.Black;
            Draw(e.Graphics, ClientRectangle, BackColor, fore, _hits);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!ToolTip.Enabled)
            {
                return;
            }
            Tuple<RectangleF, int, int> hit = _hits.Find(h => h.Item1.Contains(e.Location));
            if (hit == _lastHit)
            {
                return;
            }
            _lastHit = hit;
            if (hit == null)
            {
                _tip.Hide(this);
                return;
            }
            ShowTooltipEventArgs args = new ShowTooltipEventArgs(hit.Item2, hit.Item3, ExpandTooltip(hit.Item2, hit.Item3));
            ShowTooltip?.Invoke(this, args);
            if (!string.IsNullOrEmpty(args.TooltipText))
            {
                _tip.Show(args.TooltipText, this, e.X + 12, e.Y + 12);
            }
        }

        /// <summary>The series' tooltip with {#TEXT}, {#XVAL}, {#YVAL} and {%YVAL:format} filled in.</summary>
        private string ExpandTooltip(int series, int point)
        {
            List<SeriesValues> all = ReadSeries();
            if (series >= all.Count || point >= all[series].Y.Count)
            {
                return "";
            }
            SeriesValues values = all[series];
            double y = values.Y[point], total = all.Sum(v => v.Y.Sum(Math.Abs));
            string text = values.Series.TooltipText ?? "";
            text = text.Replace("{#TEXT}", values.Series.Label).Replace("{#XVAL}", values.X[point]).Replace("{#YVAL}", y.ToString(CultureInfo.CurrentCulture));
            return Regex.Replace(text, @"\{%YVAL(?::([^}]*))?\}", m => (total == 0 ? 0 : Math.Abs(y) / total).ToString(m.Groups[1].Success ? m.Groups[1].Value : "0%", CultureInfo.CurrentCulture));
        }

        private sealed class SeriesValues
        {
            public ChartDataSeries Series;
            public readonly List<string> X = new List<string>();
            public readonly List<double> Y = new List<double>();
        }

        /// <summary>Reads each series of group 0 from the DataSource columns it names, or from its own arrays.</summary>
        private List<SeriesValues> ReadSeries()
        {
            List<SeriesValues> result = new List<SeriesValues>();
            DataView view = _dataSource as DataView ?? (_dataSource as DataTable)?.DefaultView;
            foreach (ChartDataSeries series in ChartGroups[0].ChartData.SeriesList)
            {
                SeriesValues values = new SeriesValues { Series = series };
                if (view != null && !string.IsNullOrEmpty(series.Y.DataField) && view.Table.Columns.Contains(series.Y.DataField))
                {
                    bool hasX = !string.IsNullOrEmpty(series.X.DataField) && view.Table.Columns.Contains(series.X.DataField);
                    for (int i = 0; i < view.Count; i++)
                    {
                        values.X.Add(hasX ? Convert.ToString(view[i][series.X.DataField]) : (i + 1).ToString());
                        values.Y.Add(ToDouble(view[i][series.Y.DataField]));
                    }
                }
                else
                {
                    for (int i = 0; i < series.Y.Length; i++)
                    {
                        values.X.Add(series.X[i] == null ? (i + 1).ToString() : Convert.ToString(series.X[i]));
                        values.Y.Add(ToDouble(series.Y[i]));
                    }
                }
                result.Add(values);
            }
            return result;
        }

        internal static double ToDouble(object value)
        {
            double d;
            return value == null || value == DBNull.Value || !double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? 0 : d;
        }

        private Color ColorOf(int index)
        {
            if (_colorGeneration == ColorGeneration.GrayScale)
            {
                int gray = 40 + index % 8 * 25;
                return Color.FromArgb(gray, gray, gray);
            }
            // Colors are computed from the enum value's position and the series index, and
            // GrayScale steps through eight grays. C1Chart instead takes them from fixed palettes
            // named by ColorGeneration.
            double h = ((int)_colorGeneration * 47 + index * 137) % 360 / 60.0, x = 1 - Math.Abs(h % 2 - 1);
            double[] rgb = h < 1 ? new[] { 1, x, 0 } : h < 2 ? new[] { x, 1, 0 } : h < 3 ? new[] { 0, 1, x } : h < 4 ? new[] { 0, x, 1 } : h < 5 ? new[] { x, 0, 1 } : new[] { 1, 0, x };
            return Color.FromArgb(40 + (int)(rgb[0] * 170), 40 + (int)(rgb[1] * 170), 40 + (int)(rgb[2] * 170));
        }

        private static void DrawRotated(Graphics g, string text, Font font, Brush brush, float x, float y, float angle)
        {
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.TranslateTransform(x, y);
            g.RotateTransform(angle);
            g.DrawString(text, font, brush, 0, 0);
            g.Restore(state);
        }

        /// <summary>Draws the header, legend, series and attached labels into bounds; records hit areas when asked.</summary>
        private void Draw(Graphics g, Rectangle bounds, Color back, Color fore, List<Tuple<RectangleF, int, int>> hits)
        {
            List<SeriesValues> all = ReadSeries();
            Dictionary<long, PointF> anchors = new Dictionary<long, PointF>();
            using (SolidBrush backBrush = new SolidBrush(back))
            using (SolidBrush foreBrush = new SolidBrush(fore))
            using (Pen forePen = new Pen(fore))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Font titleFont = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                g.FillRectangle(backBrush, bounds);
                Rectangle plot = Rectangle.Inflate(bounds, -10, -10);
                if (Header.Visible && !string.IsNullOrEmpty(Header.Text))
                {
                    g.DrawString(Header.Text, titleFont, foreBrush, bounds.X + (bounds.Width - g.MeasureString(Header.Text, titleFont).Width) / 2, plot.Y);
                    plot = new Rectangle(plot.X, plot.Y + 24, plot.Width, plot.Height - 24);
                }
                if (Legend.Visible)
                {
                    plot.Width -= 150;
                    for (int i = 0; i < all.Count; i++)
                    {
                        using (SolidBrush brush = new SolidBrush(ColorOf(i)))
                        {
                            g.FillRectangle(brush, plot.Right + 8, plot.Y + i * 16 + 2, 10, 10);
                        }
                        g.DrawString(all[i].Series.Label, font, foreBrush, plot.Right + 22, plot.Y + i * 16);
                    }
                }
                if (plot.Width < 80 || plot.Height < 80)
                {
                    return;
                }
                if (ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
                {
                    DrawPie(g, plot, all, anchors, hits);
                }
                else
                {
                    DrawXY(g, plot, all, font, foreBrush, forePen, anchors, hits);
                }
                // Every label is drawn with DefaultLabelStyle's font and back color. Each label's
                // own Style is ignored, as are the style's Border, Rotation and Autowrap, all of
                // which C1Chart applies.
                Style style = ChartLabels.DefaultLabelStyle;
                foreach (Label label in ChartLabels.LabelsCollection)
                {
                    PointF at;
                    AttachMethodData a = label.AttachMethodData;
                    // Only visible DataIndex labels on group 0 are drawn, always centered above
                    // their point whatever Compass says. C1Chart also places Coordinate and
                    // DataCoordinate labels and honours Compass.
                    if (label.Visible && label.AttachMethod == AttachMethodEnum.DataIndex && a.GroupIndex == 0
                        && anchors.TryGetValue(((long)a.SeriesIndex << 32) + a.PointIndex, out at))
                    {
                        SizeF size = g.MeasureString(label.Text, style.Font ?? font);
                        RectangleF box = new RectangleF(at.X - size.Width / 2, at.Y - size.Height - label.Offset / 4f, size.Width, size.Height);
                        if (label.Connected)
                        {
                            g.DrawLine(forePen, at, new PointF(at.X, box.Bottom));
                        }
                        using (SolidBrush brush = new SolidBrush(style.BackColor))
                        {
                            g.FillRectangle(brush, box);
                        }
                        g.DrawString(label.Text, style.Font ?? font, foreBrush, box.Location);
                    }
                }
            }
        }

        private void DrawPie(Graphics g, Rectangle plot, List<SeriesValues> all, Dictionary<long, PointF> anchors, List<Tuple<RectangleF, int, int>> hits)
        {
            double total = all.Sum(v => v.Y.Sum(Math.Abs));
            int diameter = Math.Min(plot.Width, plot.Height) - 20, slice = 0;
            Rectangle circle = new Rectangle(plot.X + (plot.Width - diameter) / 2, plot.Y + (plot.Height - diameter) / 2, diameter, diameter);
            float start = -90;
            for (int s = 0; s < all.Count && total > 0; s++)
            {
                for (int p = 0; p < all[s].Y.Count; p++)
                {
                    float sweep = (float)(Math.Abs(all[s].Y[p]) / total * 360);
                    using (SolidBrush brush = new SolidBrush(ColorOf(slice++)))
                    {
                        g.FillPie(brush, circle, start, sweep);
                    }
                    double mid = (start + sweep / 2) * Math.PI / 180;
                    PointF at = new PointF(circle.X + diameter / 2f + (float)Math.Cos(mid) * diameter / 3f, circle.Y + diameter / 2f + (float)Math.Sin(mid) * diameter / 3f);
                    anchors[((long)s << 32) + p] = at;
                    hits?.Add(Tuple.Create(new RectangleF(at.X - 10, at.Y - 10, 20, 20), s, p));
                    start += sweep;
                }
            }
        }

        /// <summary>Bars, areas or lines over the categories; Inverted lays the categories down the side.</summary>
        private void DrawXY(Graphics g, Rectangle plot, List<SeriesValues> all, Font font, Brush foreBrush, Pen forePen, Dictionary<long, PointF> anchors, List<Tuple<RectangleF, int, int>> hits)
        {
            ChartGroup group = ChartGroups[0];
            bool inverted = ChartArea.Inverted, stacked = group.Stacked && group.ChartType != Chart2DTypeEnum.XYPlot;
            int points = all.Count == 0 ? 0 : all.Max(v => v.Y.Count);
            double min = 0, max = 0;
            double[] up = new double[points], down = new double[points];
            foreach (SeriesValues v in all)
            {
                for (int p = 0; p < v.Y.Count; p++)
                {
                    double top = stacked ? (v.Y[p] >= 0 ? up[p] += v.Y[p] : down[p] += v.Y[p]) : v.Y[p];
                    max = Math.Max(max, top);
                    min = Math.Min(min, top);
                }
            }
            max = max == min ? min + 1 : max;
            Rectangle area = new Rectangle(plot.X + 60, plot.Y, plot.Width - 60, plot.Height - 50);
            float length = inverted ? area.Width : area.Height, across = inverted ? area.Height : area.Width;
            float slot = points == 0 ? 0 : across / points;
            // c runs along the categories, v up the values, both from the axes' corner
            Func<double, float> V = d => (float)((d - min) / (max - min) * length);
            Func<float, float, PointF> At = (c, v) => inverted ? new PointF(area.X + v, area.Y + c) : new PointF(area.X + c, area.Bottom - v);
            using (Pen gridPen = new Pen(Color.FromArgb(90, forePen.Color)))
            {
                for (int t = 0; t <= 4; t++)
                {
                    double d = min + (max - min) * t / 4;
                    PointF a = At(0, V(d));
                    if (ChartArea.AxisY.GridMajor.Visible)
                    {
                        g.DrawLine(gridPen, a, At(across, V(d)));
                    }
                    g.DrawString(d.ToString("#,##0.##", CultureInfo.CurrentCulture), font, foreBrush, inverted ? a.X - 10 : plot.X + 14, inverted ? area.Bottom + 2 : a.Y - 6);
                }
            }
            g.DrawRectangle(forePen, area);
            g.DrawString(ChartArea.AxisX.Text, font, foreBrush, area.X + area.Width / 2f, plot.Bottom - 14);
            DrawRotated(g, ChartArea.AxisY.Text, font, foreBrush, plot.X, area.Y + area.Height / 2f + g.MeasureString(ChartArea.AxisY.Text, font).Width / 2, -90);
            up = new double[points];
            down = new double[points];
            for (int s = 0; s < all.Count; s++)
            {
                List<PointF> line = new List<PointF>();
                using (SolidBrush brush = new SolidBrush(ColorOf(s)))
                using (Pen pen = new Pen(ColorOf(s), 2))
                {
                    for (int p = 0; p < all[s].Y.Count; p++)
                    {
                        double from = 0, to = all[s].Y[p];
                        if (stacked)
                        {
                            double[] stack = to >= 0 ? up : down;
                            from = stack[p];
                            to = stack[p] += to;
                        }
                        float c = slot * (p + 0.5f);
                        PointF point = At(c, V(to));
                        line.Add(point);
                        anchors[((long)s << 32) + p] = point;
                        RectangleF hit = new RectangleF(point.X - 5, point.Y - 5, 10, 10);
                        if (group.ChartType == Chart2DTypeEnum.Bar)
                        {
                            float width = slot * 0.8f / (stacked ? 1 : all.Count), start = c - slot * 0.4f + (stacked ? 0 : width * s);
                            PointF a = At(start, V(from)), b = At(start + width, V(to));
                            hit = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                            g.FillRectangle(brush, hit);
                        }
                        hits?.Add(Tuple.Create(hit, s, p));
                    }
                    if (group.ChartType == Chart2DTypeEnum.Area && line.Count > 1)
                    {
                        line.Add(At(slot * (line.Count - 0.5f), V(Math.Max(min, 0))));
                        line.Add(At(slot * 0.5f, V(Math.Max(min, 0))));
                        g.FillPolygon(brush, line.ToArray());
                    }
                    else if (group.ChartType == Chart2DTypeEnum.XYPlot)
                    {
                        if (all[s].Series.LineStyle.Pattern != LinePatternEnum.None && line.Count > 1)
                        {
                            g.DrawLines(pen, line.ToArray());
                        }
                        line.ForEach(point => g.FillEllipse(brush, point.X - 3, point.Y - 3, 6, 6));
                    }
                }
            }
            TickLabelsEnum ticks = ChartArea.AxisX.TickLabels;
            if (ticks == TickLabelsEnum.None || ticks == TickLabelsEnum.NoTickLabels || all.Count == 0)
            {
                return;
            }
            float room = inverted || ChartArea.AxisX.AnnoVerticalText ? 14 : all[0].X.Take(200).Select(x => g.MeasureString(x, font).Width + 6).DefaultIfEmpty(14).Max();
            int step = Math.Max(1, (int)Math.Ceiling(points * room / Math.Max(1, across)));
            for (int p = 0; p < all[0].X.Count; p += step)
            {
                PointF at = At(slot * (p + 0.5f), 0);
                string text = all[0].X[p];
                if (inverted)
                {
                    g.DrawString(text, font, foreBrush, new RectangleF(plot.X, at.Y - 6, 58, 12));
                }
                else if (ChartArea.AxisX.AnnoVerticalText)
                {
                    DrawRotated(g, text, font, foreBrush, at.X + 6, at.Y + 2, 90);
                }
                else
                {
                    g.DrawString(text, font, foreBrush, at.X - g.MeasureString(text, font).Width / 2, at.Y + 2);
                }
            }
        }
    }
}

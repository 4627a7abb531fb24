// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: cell styles, borders, cell ranges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    /// <summary>A style whose unset values come from its base style (finally from Styles.Normal and the grid's font).</summary>
    public partial class CellStyle
    {
        internal C1FlexGridBase Grid;
        internal CellStyle BaseStyle;
        private Font _font;
        private Color? _backColor, _foreColor;
        internal TextAlignEnum? TextAlignValue;
        private bool? _wordWrap;
        private string _format;
        private ImageAlignEnum? _imageLayout;

        internal CellStyle(C1FlexGridBase grid, CellStyle baseStyle)
        {
            Grid = grid;
            BaseStyle = baseStyle;
            Border = new CellBorder(this);
        }

        public string Name { get; internal set; } = "";
        public CellBorder Border { get; }

        private CellStyle Parent { get { return BaseStyle ?? (Grid != null && this != Grid.Styles.Normal ? Grid.Styles.Normal : null); } }

        public Font Font { get { return _font ?? Parent?.Font ?? Grid?.Font ?? Control_DefaultFont; } set { _font = value; Grid?.LayoutChanged(); } }

        public Color BackColor { get { return _backColor ?? Parent?.BackColor ?? (Grid != null ? Grid.BackColor : SystemColors.Window); } set { _backColor = value; Grid?.Invalidate(); } }

        public Color ForeColor { get { return _foreColor ?? Parent?.ForeColor ?? SystemColors.WindowText; } set { _foreColor = value; Grid?.Invalidate(); } }

        public TextAlignEnum TextAlign { get { return TextAlignValue ?? Parent?.TextAlign ?? TextAlignEnum.GeneralCenter; } set { TextAlignValue = value; Grid?.Invalidate(); } }

        public bool WordWrap { get { return _wordWrap ?? Parent?.WordWrap ?? false; } set { _wordWrap = value; Grid?.Invalidate(); } }

        public string Format { get { return _format ?? Parent?.Format ?? ""; } set { _format = value; Grid?.Invalidate(); } }

        public ImageAlignEnum BackgroundImageLayout { get { return _imageLayout ?? Parent?.BackgroundImageLayout ?? ImageAlignEnum.CenterCenter; } set { _imageLayout = value; Grid?.Invalidate(); } }

        internal bool HasOwnBackColor { get { return _backColor.HasValue; } }

        /// <summary>A style taking each unset value of this one from the given fallback.</summary>
        internal CellStyle Over(CellStyle fallback)
        {
            if (fallback == null) return this;
            CellStyle s = new CellStyle(Grid, fallback);
            s._font = _font; s._backColor = _backColor; s._foreColor = _foreColor; s.TextAlignValue = TextAlignValue;
            s._wordWrap = _wordWrap; s._format = _format; s._imageLayout = _imageLayout;
            s.Border.CopyOwn(Border);
            s.BaseStyle = fallback;
            return s;
        }

        private static readonly Font Control_DefaultFont = System.Windows.Forms.Control.DefaultFont;
    }

    public partial class CellBorder
    {
        private readonly CellStyle _owner;
        private BorderStyleEnum? _style;
        private Color? _color;
        private int? _width;
        internal CellBorder(CellStyle owner) { _owner = owner; }

        private CellBorder Parent
        {
            get
            {
                CellStyle p = _owner.BaseStyle ?? (_owner.Grid != null && _owner != _owner.Grid.Styles.Normal ? _owner.Grid.Styles.Normal : null);
                return p?.Border;
            }
        }

        public BorderStyleEnum Style { get { return _style ?? Parent?.Style ?? BorderStyleEnum.Flat; } set { _style = value; _owner.Grid?.Invalidate(); } }

        public Color Color { get { return _color ?? Parent?.Color ?? Color.FromArgb(220, 220, 220); } set { _color = value; _owner.Grid?.Invalidate(); } }

        public int Width { get { return _width ?? Parent?.Width ?? 1; } set { _width = value; _owner.Grid?.Invalidate(); } }

        internal void CopyOwn(CellBorder b) { _style = b._style; _color = b._color; _width = b._width; }
    }

    public partial class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> _styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
        private readonly C1FlexGridBase _grid;

        internal CellStyleCollection(C1FlexGridBase grid)
        {
            _grid = grid;
            Normal = Add("Normal", null);
            Normal.Border.Style = BorderStyleEnum.Flat;
            Fixed = Add("Fixed", Normal);
            Fixed.BackColor = SystemColors.Control;
            Fixed.Border.Color = Color.FromArgb(160, 160, 160);
            Highlight = Add("Highlight", Normal);
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            Focus = Add("Focus", Normal);
            GrandTotal = Add("GrandTotal", Normal);
            GrandTotal.BackColor = Color.Black;
            GrandTotal.ForeColor = Color.White;
            Color[] levels = { Color.FromArgb(64, 64, 128), Color.FromArgb(96, 96, 160), Color.FromArgb(200, 200, 230), Color.FromArgb(220, 220, 240), Color.FromArgb(235, 235, 250), Color.FromArgb(245, 245, 255) };
            for (int i = 0; i < levels.Length; i++)
            {
                CellStyle s = Add("Subtotal" + i, Normal);
                s.BackColor = levels[i];
                s.ForeColor = i < 2 ? Color.White : Color.Black;
            }
        }

        /// <summary>
        /// This stub creates only Normal, Fixed, Highlight, Focus, GrandTotal and Subtotal0 to
        /// Subtotal5, so the name indexer gives null for any other built-in name. C1FlexGrid also
        /// has built-in styles such as Alternate, EmptyArea, Editor, Frozen, NewRow and Search.
        /// </summary>
        public CellStyle Normal { get; }
        public CellStyle Fixed { get; }
        public CellStyle Highlight { get; }
        public CellStyle Focus { get; }
        public CellStyle GrandTotal { get; }

        public CellStyle this[string name]
        {
            get { return _styles.TryGetValue(name, out CellStyle s) ? s : null; }
        }

        public CellStyle Add(string name, CellStyle basedOn)
        {
            CellStyle s = new CellStyle(_grid, basedOn) { Name = name };
            _styles[name] = s;
            return s;
        }
    }

    /// <summary>A block of cells (r1, c1)-(r2, c2) of a grid.</summary>
    public partial struct CellRange
    {
        internal C1FlexGridBase Grid;
        public int r1, c1, r2, c2;

        internal CellRange(C1FlexGridBase grid, int row1, int col1, int row2, int col2)
        {
            Grid = grid;
            r1 = row1; c1 = col1; r2 = row2; c2 = col2;
        }

        public int TopRow { get { return Math.Min(r1, r2); } }
        public int BottomRow { get { return Math.Max(r1, r2); } }
        public int LeftCol { get { return Math.Min(c1, c2); } }
        public int RightCol { get { return Math.Max(c1, c2); } }
        public bool IsSingleCell { get { return r1 == r2 && c1 == c2; } }

        public bool Contains(int row, int col)
        {
            return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
        }

        /// <summary>The top-left value; setting it writes every cell of the range.</summary>
        public object Data
        {
            get { return Grid.GetData(TopRow, LeftCol); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        Grid.SetData(r, c, value);
            }
        }

        /// <summary>The range's own style, shared by all its cells (created on first use).</summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle s = Grid.GetCellStyle(TopRow, LeftCol);
                if (s == null)
                {
                    s = new CellStyle(Grid, null);
                    Style = s;
                }
                return s;
            }
        }

        public CellStyle Style
        {
            get { return Grid.GetCellStyle(TopRow, LeftCol); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        Grid.SetCellStyle(r, c, value);
            }
        }
    }

    public partial class CellRangeCollection : IEnumerable<CellRange>
    {
        private readonly C1FlexGridBase _grid;
        private readonly List<CellRange> _list = new List<CellRange>();

        public CellRangeCollection(C1FlexGridBase grid) { _grid = grid; }

        public int Count { get { return _list.Count; } }
        public CellRange this[int index] { get { return _list[index]; } }

        public int Add(CellRange range)
        {
            _list.Add(range);
            _grid?.Invalidate();
            return _list.Count - 1;
        }

        public void Clear() { _list.Clear(); _grid?.Invalidate(); }

        public IEnumerator<CellRange> GetEnumerator() { return new List<CellRange>(_list).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

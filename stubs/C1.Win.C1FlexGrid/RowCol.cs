// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: rows, columns, their collections and the outline tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    public partial class Column
    {
        internal C1FlexGridBase Grid;
        private string _caption = "";
        private int _width = -1;
        private bool _visible = true;
        private CellStyle _style;

        public string Name { get; set; } = "";
        /// <summary>Name of the bound data column, or null for an unbound column.</summary>
        internal string DataField;
        public Type DataType { get; set; } = typeof(object);
        public string Format { get; set; } = "";
        public bool AllowEditing { get; set; } = true;
        public bool AllowMerging { get; set; }
        public bool ImageAndText { get; set; } = true;
        public bool Selected { get; set; }
        internal TextAlignEnum? TextAlignFixedValue;

        /// <summary>The text of the first fixed row in this column (kept here while the grid has no fixed row).</summary>
        public string Caption
        {
            get
            {
                if (Grid != null && Grid.Rows.Fixed > 0 && Index >= 0)
                {
                    return Convert.ToString(Grid.GetData(0, Index)) ?? "";
                }
                return _caption;
            }
            set
            {
                _caption = value ?? "";
                if (Grid != null && Grid.Rows.Fixed > 0 && Index >= 0)
                {
                    Grid.SetData(0, Index, _caption);
                }
            }
        }

        public bool Visible { get { return _visible; } set { if (_visible != value) { _visible = value; Grid?.LayoutChanged(); } } }

        /// <summary>Width in pixels; -1 means the collection's DefaultSize.</summary>
        public int Width { get { return _width; } set { if (_width != value) { _width = value; Grid?.LayoutChanged(); } } }

        public int WidthDisplay { get { return !_visible ? 0 : _width < 0 ? (Grid != null ? Grid.Cols.DefaultSize : 75) : _width; } set { Width = Math.Max(0, value); } }

        /// <summary>
        /// Here Style never returns null: reading it creates the column's own style on first use,
        /// just as StyleNew does. In C1FlexGrid, Column.Style returns null until a custom style has
        /// been assigned or created through StyleNew.
        /// </summary>
        public CellStyle Style { get { return StyleNew; } set { _style = value; Grid?.Invalidate(); } }

        public CellStyle StyleNew => _style ?? (_style = new CellStyle(Grid, null));

        internal CellStyle OwnStyle { get { return _style; } }

        public TextAlignEnum TextAlign { get { return _style != null && _style.TextAlignValue.HasValue ? _style.TextAlignValue.Value : TextAlignEnum.GeneralCenter; } set { StyleNew.TextAlign = value; } }

        public TextAlignEnum TextAlignFixed { get { return TextAlignFixedValue ?? TextAlign; } set { TextAlignFixedValue = value; Grid?.Invalidate(); } }

        public int Index { get { return Grid == null ? -1 : Grid.Cols.IndexOf(this); } }
        public int SafeIndex { get { return Index; } }

        public void Move(int index)
        {
            Grid.Cols.Move(Index, index);
        }
    }

    public partial class Row
    {
        internal C1FlexGridBase Grid;
        internal readonly Dictionary<Column, object> Values = new Dictionary<Column, object>();
        private int _height = -1;
        private bool _visible = true;
        private CellStyle _style;
        // Outline data for subtotal rows.
        internal bool IsSubtotal;
        internal int Level;
        internal bool Collapsed;
        internal Row GroupFirst, GroupLast;

        /// <summary>The bound record (a DataRowView) or null for unbound and subtotal rows.</summary>
        public object DataSource { get; internal set; }
        public object UserData { get; set; }
        public bool AllowMerging { get; set; }

        /// <summary>
        /// IsNode can only be read in this stub, and it is true only for rows the stub marks as
        /// subtotals. C1FlexGrid lets callers set Row.IsNode, which turns any row into an outline
        /// node.
        /// </summary>
        public bool IsNode { get { return IsSubtotal; } }
        public Node Node { get { return new Node(this); } }

        public int Height { get { return _height; } set { if (_height != value) { _height = value; Grid?.LayoutChanged(); } } }

        public int HeightDisplay { get { return _height < 0 ? (Grid != null ? Grid.Rows.DefaultSize : 17) : _height; } set { Height = Math.Max(0, value); } }

        public bool Visible { get { return _visible; } set { if (_visible != value) { _visible = value; Grid?.LayoutChanged(); } } }

        /// <summary>False when hidden itself or inside a collapsed outline node.</summary>
        public bool IsVisible { get { return _visible && (Grid == null || !Grid.IsHiddenByTree(Index)); } }

        /// <summary>
        /// Like Column.Style, reading this creates the row's own style on first use. C1FlexGrid
        /// instead returns null for a row with no custom style.
        /// </summary>
        public CellStyle Style { get { return StyleNew; } set { _style = value; Grid?.Invalidate(); } }

        public CellStyle StyleNew => _style ?? (_style = new CellStyle(Grid, null));

        /// <summary>The row's own style (created on first use); what is set on it is what the row shows.</summary>
        public CellStyle StyleDisplay { get { return StyleNew; } }

        internal CellStyle OwnStyle { get { return _style; } }

        internal void ClearStyle() { _style = null; AllowMerging = false; }

        public int Index { get { return Grid == null ? -1 : Grid.Rows.IndexOf(this); } }
        public int SafeIndex { get { return Index; } }

    }

    /// <summary>Outline information of a row: subtotal rows are nodes; other rows report the level below their group.</summary>
    public partial class Node
    {
        private readonly Row _row;
        internal Node(Row row) { _row = row; }

        public Row Row { get { return _row; } }

        public int Level
        {
            get
            {
                if (_row.IsSubtotal)
                {
                    return _row.Level;
                }
                return _row.Grid == null ? 0 : _row.Grid.LevelOf(_row.Index);
            }
        }

        public Node Parent
        {
            get
            {
                Row parent = _row.Grid?.GetParentNodeRow(_row.Index);
                return parent == null ? null : new Node(parent);
            }
        }

        /// <summary>The value in the tree column of this row.</summary>
        public object Data
        {
            get
            {
                C1FlexGridBase g = _row.Grid;
                int col = g.Tree.Column >= 0 && g.Tree.Column < g.Cols.Count ? g.Tree.Column : g.Cols.Fixed;
                return col < g.Cols.Count ? g.GetData(_row.Index, col) : null;
            }
        }
    }

    public partial class GridTree
    {
        private readonly C1FlexGridBase _grid;
        private int _column = -1;
        private TreeStyleFlags _style = TreeStyleFlags.ButtonBar;
        internal GridTree(C1FlexGridBase grid) { _grid = grid; }

        public int Column { get { return _column; } set { _column = value; _grid.Invalidate(); } }

        public TreeStyleFlags Style { get { return _style; } set { _style = value; _grid.Invalidate(); } }

        /// <summary>Deepest level among the outline nodes (-1 without nodes).</summary>
        public int MaximumLevel
        {
            get
            {
                int max = -1;
                foreach (Row r in _grid.Rows)
                {
                    if (r.IsSubtotal && r.Level > max) max = r.Level;
                }
                return max;
            }
        }

        /// <summary>Expands nodes above the given level and collapses those at or below it.</summary>
        public void Show(int level)
        {
            foreach (Row r in _grid.Rows)
            {
                if (r.IsSubtotal) r.Collapsed = r.Level >= level;
            }
            _grid.LayoutChanged();
        }

        /// <summary>Resets the outline: every node is expanded again.</summary>
        public void Clear()
        {
            foreach (Row r in _grid.Rows)
            {
                r.Collapsed = false;
            }
            _grid.LayoutChanged();
        }
    }

    public partial class ColumnCollection : IEnumerable<Column>
    {
        private readonly C1FlexGridBase _grid;
        internal readonly List<Column> List = new List<Column>();
        private int _fixed = 1;
        private int _frozen;
        private int _defaultSize = 75;
        internal ColumnCollection(C1FlexGridBase grid) { _grid = grid; }

        public Column this[int index] { get { return List[index]; } }

        /// <summary>The column with that name; throws when there is none.</summary>
        public Column this[string name]
        {
            get
            {
                int i = IndexOf(name);
                if (i < 0) throw new ArgumentException("Column '" + name + "' not found.");
                return List[i];
            }
        }

        public int Count
        {
            get { return List.Count; }
            set
            {
                while (List.Count < value) Insert(List.Count);
                while (List.Count > Math.Max(0, value)) RemoveAt(List.Count - 1);
            }
        }

        public int Fixed
        {
            get { return _fixed; }
            set
            {
                _fixed = Math.Max(0, value);
                while (List.Count < _fixed) Insert(List.Count);
                _grid.LayoutChanged();
            }
        }

        public int Frozen { get { return _frozen; } set { _frozen = Math.Max(0, value); _grid.LayoutChanged(); } }

        public int DefaultSize { get { return _defaultSize; } set { _defaultSize = value; _grid.LayoutChanged(); } }

        public Column Add()
        {
            return Insert(List.Count);
        }

        /// <summary>Appends count unbound columns and returns the last one.</summary>
        public Column Add(int count)
        {
            Column c = null;
            for (int i = 0; i < count; i++) c = Add();
            return c;
        }

        public Column Insert(int index)
        {
            Column c = new Column { Grid = _grid };
            List.Insert(index, c);
            _grid.LayoutChanged();
            return c;
        }

        public void RemoveAt(int index)
        {
            if (index < 0) return;
            Column c = List[index];
            List.RemoveAt(index);
            foreach (Row r in _grid.Rows) r.Values.Remove(c);
            c.Grid = null;
            _grid.LayoutChanged();
        }

        public void Move(int from, int to)
        {
            if (from < 0 || to < 0 || from >= List.Count || from == to) return;
            Column c = List[from];
            List.RemoveAt(from);
            List.Insert(Math.Min(to, List.Count), c);
            _grid.ColumnMoved(from, to);
            _grid.LayoutChanged();
        }

        public int IndexOf(Column column) { return List.IndexOf(column); }

        public int IndexOf(string name)
        {
            if (name == null) return -1;
            for (int i = 0; i < List.Count; i++)
            {
                if (string.Equals(List[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        public bool Contains(string name) { return IndexOf(name) >= 0; }
        public bool Contains(Column column) { return List.Contains(column); }

        public IEnumerator<Column> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public partial class RowCollection : IEnumerable<Row>
    {
        private readonly C1FlexGridBase _grid;
        internal readonly List<Row> List = new List<Row>();
        private int _fixed = 1;
        private int _frozen;
        private int _defaultSize = 17;
        internal RowCollection(C1FlexGridBase grid) { _grid = grid; }

        public Row this[int index] { get { return List[index]; } }

        public int Count
        {
            get { return List.Count; }
            set
            {
                while (List.Count < value) Insert(List.Count);
                while (List.Count > Math.Max(0, value)) RemoveAt(List.Count - 1);
            }
        }

        /// <summary>
        /// Raising it inserts empty fixed rows at the end of the fixed area; lowering it removes the last fixed rows and
        /// clears the styles and merging of the fixed rows left (undoing title lines added for printing); data rows are kept.
        /// </summary>
        public int Fixed
        {
            get { return _fixed; }
            set
            {
                value = Math.Max(0, value);
                while (_fixed < value)
                {
                    List.Insert(Math.Min(_fixed, List.Count), new Row { Grid = _grid });
                    _fixed++;
                }
                if (_fixed > value)
                {
                    while (_fixed > value)
                    {
                        _fixed--;
                        if (_fixed < List.Count)
                        {
                            List[_fixed].Grid = null;
                            List.RemoveAt(_fixed);
                        }
                    }
                    for (int i = 0; i < _fixed && i < List.Count; i++) _grid.ClearRowStyles(List[i]);
                }
                _grid.LayoutChanged();
            }
        }

        public int Frozen { get { return _frozen; } set { _frozen = Math.Max(0, value); _grid.LayoutChanged(); } }

        public int DefaultSize { get { return _defaultSize; } set { _defaultSize = value; _grid.LayoutChanged(); } }

        public Row Add() { return Insert(List.Count); }

        public Row Insert(int index)
        {
            Row r = new Row { Grid = _grid };
            InsertRow(index, r);
            return r;
        }

        internal void InsertRow(int index, Row r)
        {
            r.Grid = _grid;
            List.Insert(index, r);
            _grid.LayoutChanged();
        }

        public void RemoveAt(int index)
        {
            if (index < 0 || index >= List.Count) return;
            List[index].Grid = null;
            List.RemoveAt(index);
            if (index < _fixed) _fixed--;
            _grid.LayoutChanged();
        }

        public int IndexOf(Row row)
        {
            int i = _grid.CachedIndex(row);
            return i >= -1 ? i : List.IndexOf(row);
        }

        public IEnumerator<Row> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }
}

// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: layout, painting, scrolling, mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        internal const int TreeIndent = 12;
        private HScrollBar _hsb;
        private VScrollBar _vsb;
        private int[] _rowY = new int[1], _colX = new int[1], _parentNode = new int[0];
        private bool[] _treeHidden = new bool[0];
        private bool _layoutDirty = true;
        private int _row = -1, _col = -1, _rowSel = -1, _colSel = -1;
        private Point _mouse = new Point(-1, -1);
        private bool _selecting;
        private int _sortCol = -1;
        private SortFlags _sortOrder;

        /// <summary>One painted line or column: its index, position and size.</summary>
        internal struct Span
        {
            public int Index, Pos, Size;
            public Span(int index, int pos, int size) { Index = index; Pos = pos; Size = size; }
        }

        private void InitScrollBars()
        {
            _hsb = new HScrollBar { Visible = false };
            _vsb = new VScrollBar { Visible = false };
            _hsb.ValueChanged += (s, e) => Invalidate();
            _vsb.ValueChanged += (s, e) => Invalidate();
            Controls.Add(_hsb);
            Controls.Add(_vsb);
        }

        internal void LayoutChanged()
        {
            _layoutDirty = true;
            if (_updating == 0)
            {
                UpdateScrollBars();
                Invalidate();
            }
        }

        private void EnsureLayout()
        {
            if (!_layoutDirty && _rowY.Length == Rows.Count + 1 && _colX.Length == Cols.Count + 1) return;
            _layoutDirty = false;
            int n = Rows.Count;
            _parentNode = new int[n];
            _treeHidden = new bool[n];
            int[] deepest = new int[n];
            for (int i = 0; i < n; i++) { _parentNode[i] = -1; deepest[i] = -1; }
            // Outline: each subtotal row covers the data rows of its group; nodes are visited from the outer level in.
            Dictionary<Row, int> index = _rowIndex = new Dictionary<Row, int>();
            List<int> nodes = new List<int>();
            for (int i = 0; i < n; i++)
            {
                index[Rows[i]] = i;
                if (Rows[i].IsSubtotal) nodes.Add(i);
            }
            nodes.Sort((a, b) => Rows[a].Level != Rows[b].Level ? Rows[a].Level.CompareTo(Rows[b].Level) : a.CompareTo(b));
            foreach (int nd in nodes)
            {
                Row node = Rows[nd];
                if (node.GroupFirst == null || !index.TryGetValue(node.GroupFirst, out int f) || !index.TryGetValue(node.GroupLast, out int l)) continue;
                int p = deepest[f];
                _parentNode[nd] = p;
                _treeHidden[nd] = p >= 0 && (_treeHidden[p] || Rows[p].Collapsed);
                for (int i = f; i <= l; i++)
                {
                    if (!Rows[i].IsSubtotal) deepest[i] = nd;
                }
            }
            for (int i = Rows.Fixed; i < n; i++)
            {
                if (Rows[i].IsSubtotal) continue;
                int p = deepest[i];
                _parentNode[i] = p;
                _treeHidden[i] = p >= 0 && (_treeHidden[p] || Rows[p].Collapsed);
            }
            _rowY = new int[n + 1];
            for (int i = 0; i < n; i++)
            {
                _rowY[i + 1] = _rowY[i] + (Rows[i].Visible && !_treeHidden[i] ? Rows[i].HeightDisplay : 0);
            }
            _colX = new int[Cols.Count + 1];
            for (int i = 0; i < Cols.Count; i++)
            {
                _colX[i + 1] = _colX[i] + (Cols[i].Visible ? Cols[i].WidthDisplay : 0);
            }
        }

        private Dictionary<Row, int> _rowIndex;

        /// <summary>Position of a row from the layout pass (-1 when it is not in the grid, -2 when the layout is out of date).</summary>
        internal int CachedIndex(Row row)
        {
            if (_layoutDirty || _rowIndex == null || _rowY.Length != Rows.Count + 1) return -2;
            return _rowIndex.TryGetValue(row, out int i) ? i : -1;
        }

        /// <summary>Outline level: a node's own level, or one below the group that holds the row.</summary>
        internal int LevelOf(int row)
        {
            EnsureLayout();
            if (Rows[row].IsSubtotal) return Rows[row].Level;
            return row < _parentNode.Length && _parentNode[row] >= 0 ? Rows[_parentNode[row]].Level + 1 : 0;
        }

        internal bool IsHiddenByTree(int row)
        {
            EnsureLayout();
            return row >= 0 && row < _treeHidden.Length && _treeHidden[row];
        }

        internal Row GetParentNodeRow(int row)
        {
            EnsureLayout();
            return row < 0 || row >= _parentNode.Length || _parentNode[row] < 0 ? null : Rows[_parentNode[row]];
        }

        private int FixedRowCount { get { return Math.Min(Rows.Count, Rows.Fixed + Rows.Frozen); } }
        private int FixedColCount { get { return Math.Min(Cols.Count, Cols.Fixed + Cols.Frozen); } }
        private int FixedHeight { get { EnsureLayout(); return _rowY[FixedRowCount]; } }
        private int FixedWidth { get { EnsureLayout(); return _colX[FixedColCount]; } }
        private int ScrollX { get { return _hsb.Visible ? _hsb.Value : 0; } }
        private int ScrollY { get { return _vsb.Visible ? _vsb.Value : 0; } }
        private Size DataSize { get { return new Size(ClientSize.Width - (_vsb.Visible ? _vsb.Width : 0), ClientSize.Height - (_hsb.Visible ? _hsb.Height : 0)); } }

        private void UpdateScrollBars()
        {
            if (_hsb == null) return;
            EnsureLayout();
            int contentW = _colX[Cols.Count] - FixedWidth, contentH = _rowY[Rows.Count] - FixedHeight;
            bool needV = false, needH = false;
            for (int pass = 0; pass < 2; pass++)
            {
                needV = contentH > ClientSize.Height - FixedHeight - (needH ? SystemInformation.HorizontalScrollBarHeight : 0);
                needH = contentW > ClientSize.Width - FixedWidth - (needV ? SystemInformation.VerticalScrollBarWidth : 0);
            }
            _vsb.Visible = needV;
            _hsb.Visible = needH;
            Size ds = DataSize;
            _vsb.Bounds = new Rectangle(ClientSize.Width - _vsb.Width, 0, _vsb.Width, ds.Height);
            _hsb.Bounds = new Rectangle(0, ClientSize.Height - _hsb.Height, ds.Width, _hsb.Height);
            SetBar(_vsb, contentH, Math.Max(1, ds.Height - FixedHeight), Rows.DefaultSize);
            SetBar(_hsb, contentW, Math.Max(1, ds.Width - FixedWidth), 20);
        }

        private static void SetBar(ScrollBar bar, int content, int page, int step)
        {
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content);
            bar.LargeChange = Math.Min(page, Math.Max(1, content));
            bar.SmallChange = step;
            bar.Value = Math.Max(0, Math.Min(bar.Value, Math.Max(0, content - page)));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        #region Painting

        /// <summary>The style a cell is drawn with: cell, row and column styles over the fixed, subtotal or normal style.</summary>
        internal CellStyle ResolveStyle(int row, int col)
        {
            Row r = Rows[row];
            CellStyle baseStyle;
            bool isFixed = row < Rows.Fixed || col < Cols.Fixed;
            if (isFixed) baseStyle = Styles.Fixed;
            else if (r.IsSubtotal) baseStyle = r.Level <= 0 ? Styles.GrandTotal : (Styles["Subtotal" + Math.Min(5, r.Level - 1)] ?? Styles.Normal);
            else baseStyle = Styles.Normal;
            CellStyle s = baseStyle;
            if (!isFixed && Cols[col].OwnStyle != null) s = Cols[col].OwnStyle.Over(s);
            if (r.OwnStyle != null) s = r.OwnStyle.Over(s);
            CellStyle cs = GetCellStyle(row, col);
            if (cs != null) s = cs.Over(s);
            return s;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureLayout();
            Graphics g = e.Graphics;
            Size ds = DataSize;
            g.FillRectangle(SystemColors.AppWorkspace == BackColor ? Brushes.Gray : new SolidBrush(BackColor), new Rectangle(Point.Empty, ClientSize));
            List<Span> fr = new List<Span>(), sr = new List<Span>(), fc = new List<Span>(), sc = new List<Span>();
            int fh = FixedHeight, fw = FixedWidth;
            for (int r = 0; r < FixedRowCount; r++) AddSpan(fr, r, _rowY[r], _rowY[r + 1] - _rowY[r]);
            for (int c = 0; c < FixedColCount; c++) AddSpan(fc, c, _colX[c], _colX[c + 1] - _colX[c]);
            int first = FirstAt(_rowY, FixedRowCount, Rows.Count, ScrollY + fh);
            for (int r = first; r < Rows.Count && _rowY[r] - ScrollY < ds.Height; r++) AddSpan(sr, r, _rowY[r] - ScrollY, _rowY[r + 1] - _rowY[r]);
            first = FirstAt(_colX, FixedColCount, Cols.Count, ScrollX + fw);
            for (int c = first; c < Cols.Count && _colX[c] - ScrollX < ds.Width; c++) AddSpan(sc, c, _colX[c] - ScrollX, _colX[c + 1] - _colX[c]);
            GraphicsState st = g.Save();
            g.SetClip(new Rectangle(fw, fh, ds.Width - fw, ds.Height - fh));
            DrawCells(g, sr, sc, true);
            g.SetClip(new Rectangle(0, fh, fw, ds.Height - fh));
            DrawCells(g, sr, fc, true);
            g.SetClip(new Rectangle(fw, 0, ds.Width - fw, fh));
            DrawCells(g, fr, sc, true);
            g.SetClip(new Rectangle(0, 0, fw, fh));
            DrawCells(g, fr, fc, true);
            g.Restore(st);
            base.OnPaint(e);
        }

        private static void AddSpan(List<Span> list, int index, int pos, int size)
        {
            if (size > 0) list.Add(new Span(index, pos, size));
        }

        // First index in [from, to) whose far edge passes pos (binary search on cumulative positions).
        private static int FirstAt(int[] edges, int from, int to, int pos)
        {
            int lo = from, hi = to;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (edges[mid + 1] <= pos) lo = mid + 1; else hi = mid;
            }
            return lo;
        }

        /// <summary>A picture of the grid's shown cells (at most 16000 pixels each way).</summary>
        public Image CreateImage()
        {
            List<int> rows = ExportRows(true, true), cols = ExportCols(true, true);
            List<Span> rs = new List<Span>(), cs = new List<Span>();
            int y = 0, x = 0;
            foreach (int r in rows) { int h = Rows[r].HeightDisplay; if (y + h > 16000) break; rs.Add(new Span(r, y, h)); y += h; }
            foreach (int c in cols) { int w = Cols[c].WidthDisplay; if (x + w > 16000) break; cs.Add(new Span(c, x, w)); x += w; }
            Bitmap bmp = new Bitmap(Math.Max(1, x), Math.Max(1, y));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                DrawCells(g, rs, cs, false);
            }
            return bmp;
        }

        /// <summary>Draws the given rows and columns (backgrounds, borders, images, then text) onto any Graphics.</summary>
        internal void DrawCells(Graphics g, List<Span> rows, List<Span> cols, bool screen)
        {
            if (rows.Count == 0 || cols.Count == 0) return;
            CellRange sel = Selection;
            bool merging = MergedRanges.Count > 0 || _allowMerging == AllowMergingEnum.Free || _allowMerging == AllowMergingEnum.FixedOnly;
            HashSet<long> done = new HashSet<long>();
            using (StringFormat sf = new StringFormat())
            {
                foreach (Span rs in rows)
                {
                    Row row = Rows[rs.Index];
                    List<KeyValuePair<Rectangle, Action>> texts = new List<KeyValuePair<Rectangle, Action>>();
                    for (int ci = 0; ci < cols.Count; ci++)
                    {
                        Span cs = cols[ci];
                        Rectangle rc = new Rectangle(cs.Pos, rs.Pos, cs.Size, rs.Size);
                        int r = rs.Index, c = cs.Index;
                        if (merging)
                        {
                            CellRange m = GetMergedRange(r, c, false);
                            if (!m.IsSingleCell)
                            {
                                long key = ((long)m.TopRow << 40) ^ ((long)m.LeftCol << 20) ^ ((long)m.BottomRow << 10) ^ m.RightCol;
                                if (!done.Add(key)) continue;
                                rc = SpanRect(rows, cols, m, rc);
                            }
                        }
                        CellStyle style = ResolveStyle(r, c);
                        string text = GetDataDisplay(r, c);
                        Image img = null;
                        bool fixedCell = r < Rows.Fixed || c < Cols.Fixed;
                        if (_drawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
                        {
                            OwnerDrawCellEventArgs oe = new OwnerDrawCellEventArgs(g, r, c, rc, text, null, style);
                            OwnerDrawCell(this, oe);
                            if (oe.Handled) continue;
                            text = oe.Text ?? "";
                            img = oe.Image;
                            style = oe.Style ?? style;
                        }
                        // Ranges are highlighted only while the grid has focus, unlike C1FlexGrid,
                        // whose default HighLight setting of Always keeps a selected range
                        // highlighted after focus moves away.
                        bool selected = screen && !fixedCell && !sel.IsSingleCell && sel.Contains(r, c) && Focused;
                        Color back = selected ? Styles.Highlight.BackColor : style.BackColor;
                        Color fore = selected ? Styles.Highlight.ForeColor : style.ForeColor;
                        using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, rc);
                        if (style.Border.Style != BorderStyleEnum.None)
                        {
                            using (Pen p = new Pen(style.Border.Color))
                            {
                                g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                                g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
                            }
                        }
                        Rectangle tr = Rectangle.Inflate(rc, -2, -1);
                        if (c == Tree.Column && r >= Rows.Fixed && (row.IsSubtotal || _parentNode.Length > r && _parentNode[r] >= 0))
                        {
                            int level = LevelOf(r);
                            int indent = Math.Max(0, level) * TreeIndent;
                            if (row.IsSubtotal && Tree.Style != TreeStyleFlags.None)
                            {
                                Rectangle box = new Rectangle(rc.Left + indent + 2, rc.Top + (rc.Height - 9) / 2, 8, 8);
                                using (Pen p = new Pen(fore))
                                {
                                    g.DrawRectangle(p, box);
                                    g.DrawLine(p, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                                    if (row.Collapsed) g.DrawLine(p, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                                }
                            }
                            tr = new Rectangle(tr.Left + indent + TreeIndent, tr.Top, Math.Max(0, tr.Width - indent - TreeIndent), tr.Height);
                        }
                        if (img != null)
                        {
                            float k = Math.Min(1f, Math.Min((float)rc.Width / img.Width, (float)rc.Height / img.Height));
                            int w = (int)(img.Width * k), h = (int)(img.Height * k);
                            g.DrawImage(img, rc.Left + (rc.Width - w) / 2, rc.Top + (rc.Height - h) / 2, w, h);
                            if (!Cols[c].ImageAndText) text = "";
                        }
                        if (screen && r == _row && c == _col && !fixedCell && Focused)
                        {
                            Rectangle fr = new Rectangle(rc.Left, rc.Top, rc.Width - 2, rc.Height - 2);
                            g.DrawRectangle(Pens.Black, fr);
                            if (Styles.Focus.Border.Style == BorderStyleEnum.Double) g.DrawRectangle(Pens.Black, Rectangle.Inflate(fr, -2, -2));
                        }
                        if (text.Length == 0) continue;
                        // Text may spill over the empty cells to its right (Spill, and Nodes for subtotal rows).
                        if (_allowMerging == AllowMergingEnum.Spill || (_allowMerging == AllowMergingEnum.Nodes && row.IsSubtotal))
                        {
                            for (int k = ci + 1; k < cols.Count && g.MeasureString(text, style.Font).Width > tr.Width; k++)
                            {
                                if (GetDataDisplay(r, cols[k].Index).Length > 0) break;
                                tr.Width += cols[k].Size;
                            }
                        }
                        object raw = GetData(r, c);
                        texts.Add(new KeyValuePair<Rectangle, Action>(tr, () => DrawText(g, sf, text, tr, style, fore, raw, fixedCell)));
                    }
                    foreach (KeyValuePair<Rectangle, Action> t in texts) t.Value();
                }
            }
        }

        private static Rectangle SpanRect(List<Span> rows, List<Span> cols, CellRange m, Rectangle fallback)
        {
            int x1 = int.MaxValue, x2 = int.MinValue, y1 = int.MaxValue, y2 = int.MinValue;
            foreach (Span c in cols) if (c.Index >= m.LeftCol && c.Index <= m.RightCol) { x1 = Math.Min(x1, c.Pos); x2 = Math.Max(x2, c.Pos + c.Size); }
            foreach (Span r in rows) if (r.Index >= m.TopRow && r.Index <= m.BottomRow) { y1 = Math.Min(y1, r.Pos); y2 = Math.Max(y2, r.Pos + r.Size); }
            return x1 > x2 || y1 > y2 ? fallback : new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        private static void DrawText(Graphics g, StringFormat sf, string text, Rectangle rc, CellStyle style, Color fore, object raw, bool fixedCell)
        {
            TextAlignEnum a = style.TextAlign;
            int h = (int)a / 3, v = (int)a % 3;
            if (h == 3) h = !fixedCell && !(raw is string) && TryNumber(raw, out decimal _) ? 2 : 0;
            sf.Alignment = h == 0 ? StringAlignment.Near : h == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.LineAlignment = v == 0 ? StringAlignment.Near : v == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.FormatFlags = style.WordWrap ? 0 : StringFormatFlags.NoWrap;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            using (SolidBrush b = new SolidBrush(fore)) g.DrawString(text, style.Font, b, rc, sf);
        }

        #endregion

        #region Selection and hit testing

        public int Row { get { return _row; } set { Select(value, _col < 0 ? Cols.Fixed : _col); } }

        public int Col { get { return _col; } set { Select(_row < 0 ? Rows.Fixed : _row, value); } }

        public CellRange Selection { get { return new CellRange(this, _row, _col, _rowSel, _colSel); } }

        public void Select(int row, int col) { Select(row, col, row, col); }

        public void Select(int row1, int col1, int row2, int col2)
        {
            int rmax = Rows.Count - 1, cmax = Cols.Count - 1;
            _row = Math.Max(-1, Math.Min(row1, rmax));
            _col = Math.Max(-1, Math.Min(col1, cmax));
            _rowSel = Math.Max(-1, Math.Min(row2, rmax));
            _colSel = Math.Max(-1, Math.Min(col2, cmax));
            ShowCell(_rowSel, _colSel);
            Invalidate();
            SelChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Scrolls so that the cell is in view.</summary>
        public void ShowCell(int row, int col)
        {
            EnsureLayout();
            Size ds = DataSize;
            if (row >= FixedRowCount && row < Rows.Count && _vsb.Visible)
            {
                int top = _rowY[row] - FixedHeight, bottom = _rowY[row + 1] - FixedHeight, page = ds.Height - FixedHeight;
                if (top < _vsb.Value) _vsb.Value = Math.Max(0, top);
                else if (bottom > _vsb.Value + page) _vsb.Value = Math.Min(Math.Max(0, _vsb.Maximum - _vsb.LargeChange + 1), bottom - page);
            }
            if (col >= FixedColCount && col < Cols.Count && _hsb.Visible)
            {
                int left = _colX[col] - FixedWidth, right = _colX[col + 1] - FixedWidth, page = ds.Width - FixedWidth;
                if (left < _hsb.Value) _hsb.Value = Math.Max(0, left);
                else if (right > _hsb.Value + page) _hsb.Value = Math.Min(Math.Max(0, _hsb.Maximum - _hsb.LargeChange + 1), right - page);
            }
        }

        /// <summary>The first visible scrollable column in view (-1 when there is none).</summary>
        public int LeftCol
        {
            get
            {
                EnsureLayout();
                for (int c = FixedColCount; c < Cols.Count; c++)
                {
                    if (_colX[c + 1] > _colX[c] && _colX[c + 1] - ScrollX > FixedWidth) return c;
                }
                return -1;
            }
            set
            {
                EnsureLayout();
                if (value >= FixedColCount && value < Cols.Count && _hsb.Visible) _hsb.Value = Math.Min(Math.Max(0, _hsb.Maximum - _hsb.LargeChange + 1), _colX[value] - FixedWidth);
            }
        }

        public int MouseRow { get { return HitTest(_mouse.X, _mouse.Y).Row; } }

        public HitTestInfo HitTest(Point pt) { return HitTest(pt.X, pt.Y); }

        public HitTestInfo HitTest(int x, int y)
        {
            EnsureLayout();
            Size ds = DataSize;
            if (x < 0 || y < 0 || x >= ds.Width || y >= ds.Height) return new HitTestInfo(HitTestTypeEnum.None, -1, -1);
            int col = x < FixedWidth ? FirstAt(_colX, 0, FixedColCount, x) : FirstAt(_colX, FixedColCount, Cols.Count, x + ScrollX);
            int row = y < FixedHeight ? FirstAt(_rowY, 0, FixedRowCount, y) : FirstAt(_rowY, FixedRowCount, Rows.Count, y + ScrollY);
            if (col >= Cols.Count || row >= Rows.Count) return new HitTestInfo(HitTestTypeEnum.None, row >= Rows.Count ? -1 : row, col >= Cols.Count ? -1 : col);
            HitTestTypeEnum t = row < Rows.Fixed ? (col < Cols.Fixed ? HitTestTypeEnum.FixedCell : HitTestTypeEnum.ColumnHeader)
                : (col < Cols.Fixed ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.Cell);
            return new HitTestInfo(t, row, col);
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            _mouse = e.Location;
            BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(e.Button, e.X, e.Y);
            BeforeMouseDown?.Invoke(this, be);
            if (!be.Cancel)
            {
                HitTestInfo ht = HitTest(e.X, e.Y);
                bool range = SelectionMode != SelectionModeEnum.Cell;
                if (e.Button == MouseButtons.Left)
                {
                    if (ht.Type == HitTestTypeEnum.ColumnHeader && AllowSorting != AllowSortingEnum.None)
                    {
                        SortFlags order = _sortCol == ht.Column && _sortOrder == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
                        SortColEventArgs se = new SortColEventArgs(ht.Column, order);
                        BeforeSort?.Invoke(this, se);
                        if (!se.Cancel)
                        {
                            _sortCol = ht.Column;
                            _sortOrder = se.Order;
                            if (!se.Handled) Sort(se.Order, ht.Column);
                        }
                    }
                    else if (ht.Type == HitTestTypeEnum.Cell)
                    {
                        Row row = Rows[ht.Row];
                        if (row.IsSubtotal && ht.Column == Tree.Column && Tree.Style != TreeStyleFlags.None
                            && e.X - (_colX[ht.Column] - (ht.Column < FixedColCount ? 0 : ScrollX)) < (row.Level + 1) * TreeIndent + 4)
                        {
                            row.Collapsed = !row.Collapsed;
                            LayoutChanged();
                        }
                        if ((ModifierKeys & Keys.Shift) != 0 && range) Select(_row, _col, ht.Row, ht.Column);
                        else Select(ht.Row, ht.Column);
                        _selecting = range;
                    }
                    else if (ht.Type == HitTestTypeEnum.RowHeader && range)
                    {
                        Select(ht.Row, Cols.Fixed, ht.Row, Cols.Count - 1);
                    }
                }
                else if (e.Button == MouseButtons.Right && ht.Type == HitTestTypeEnum.ColumnHeader && AllowFiltering)
                {
                    ShowFilterMenu(ht.Column, e.Location);
                }
            }
            base.OnMouseDown(e);
        }

        private void ShowFilterMenu(int col, Point at)
        {
            // Filtering here is a right-click menu listing up to 100 distinct display values plus
            // "(All)"; C1FlexGrid instead puts a filter icon in each column header that opens its
            // column filter editor.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("(All)", null, (s, a) => ApplyFilter(col, null));
            SortedSet<string> values = new SortedSet<string>();
            for (int r = Rows.Fixed; r < Rows.Count && values.Count < 100; r++)
            {
                if (!Rows[r].IsSubtotal) values.Add(GetDataDisplay(r, col));
            }
            foreach (string v in values)
            {
                menu.Items.Add(v.Length == 0 ? "(Blank)" : v, null, (s, a) => ApplyFilter(col, v));
            }
            menu.Show(this, at);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _mouse = e.Location;
            if (_selecting && e.Button == MouseButtons.Left)
            {
                HitTestInfo ht = HitTest(e.X, e.Y);
                if (ht.Type == HitTestTypeEnum.Cell && (ht.Row != _rowSel || ht.Column != _colSel)) Select(_row, _col, ht.Row, ht.Column);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _selecting = false;
            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(MouseButtons.Left, _mouse.X, _mouse.Y);
            BeforeDoubleClick?.Invoke(this, be);
            if (!be.Cancel)
            {
                HitTestInfo ht = HitTest(_mouse.X, _mouse.Y);
                if (ht.Row >= Rows.Fixed && ht.Row < Rows.Count && Rows[ht.Row].IsSubtotal)
                {
                    Rows[ht.Row].Collapsed = !Rows[ht.Row].Collapsed;
                    LayoutChanged();
                }
            }
            base.OnDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_vsb.Visible)
            {
                int v = _vsb.Value - Math.Sign(e.Delta) * 3 * Rows.DefaultSize;
                _vsb.Value = Math.Max(0, Math.Min(v, Math.Max(0, _vsb.Maximum - _vsb.LargeChange + 1)));
            }
            base.OnMouseWheel(e);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int r = e.Shift ? _rowSel : _row, c = e.Shift ? _colSel : _col;
            int page = Math.Max(1, (DataSize.Height - FixedHeight) / Math.Max(1, Rows.DefaultSize));
            switch (e.KeyCode)
            {
                case Keys.Up: r = NextVisibleRow(r, -1); break;
                case Keys.Down: r = NextVisibleRow(r, 1); break;
                case Keys.PageUp: for (int i = 0; i < page; i++) r = NextVisibleRow(r, -1); break;
                case Keys.PageDown: for (int i = 0; i < page; i++) r = NextVisibleRow(r, 1); break;
                case Keys.Left: c = Math.Max(Cols.Fixed, c - 1); break;
                case Keys.Right: c = Math.Min(Cols.Count - 1, c + 1); break;
                case Keys.Home: r = NextVisibleRow(Rows.Fixed - 1, 1); break;
                case Keys.End: r = NextVisibleRow(Rows.Count, -1); break;
                default: return;
            }
            if (e.Shift && SelectionMode != SelectionModeEnum.Cell) Select(_row, _col, r, c); else Select(r, c);
            e.Handled = true;
        }

        private int NextVisibleRow(int r, int step)
        {
            EnsureLayout();
            for (int i = r + step; i >= Rows.Fixed && i < Rows.Count; i += step)
            {
                if (_rowY[i + 1] > _rowY[i]) return i;
            }
            return Math.Max(Rows.Fixed, Math.Min(r, Rows.Count - 1));
        }

        #endregion
    }
}

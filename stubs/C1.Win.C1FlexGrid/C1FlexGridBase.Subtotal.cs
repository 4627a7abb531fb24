// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: subtotal (outline node) rows.
using System;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        // The group-on column of each subtotal level, so that inner levels group within outer ones.
        private readonly SortedDictionary<int, Column> _levelGroup = new SortedDictionary<int, Column>();

        /// <summary>AggregateEnum.Clear removes every subtotal row.</summary>
        public void Subtotal(AggregateEnum function)
        {
            if (function != AggregateEnum.Clear) return;
            for (int i = Rows.Count - 1; i >= Rows.Fixed; i--)
            {
                if (Rows[i].IsSubtotal)
                {
                    Rows.List[i].Grid = null;
                    Rows.List.RemoveAt(i);
                }
            }
            _levelGroup.Clear();
            _row = Math.Min(_row, Rows.Count - 1);
            _rowSel = _row;
            LayoutChanged();
        }

        public void Subtotal(AggregateEnum function, int level, string groupOn, string totalOn, string caption)
        {
            Subtotal(function, level, string.IsNullOrEmpty(groupOn) ? -1 : Cols.IndexOf(groupOn), string.IsNullOrEmpty(totalOn) ? -1 : Cols.IndexOf(totalOn), caption);
        }

        /// <summary>
        /// Adds (or completes) one subtotal row per group of data rows at the given level: a group ends where the
        /// groupOn column (or the group-on column of an outer level) changes; groupOn -1 makes one group of all rows.
        /// The row shows caption ({0} = the group value) in the tree column and the aggregate of totalOn.
        /// </summary>
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn, string caption)
        {
            if (function == AggregateEnum.Clear)
            {
                Subtotal(function);
                return;
            }
            Column gcol = groupOn >= 0 && groupOn < Cols.Count ? Cols[groupOn] : null;
            Column tcol = totalOn >= 0 && totalOn < Cols.Count ? Cols[totalOn] : null;
            _levelGroup[level] = gcol;
            List<Column> keys = new List<Column>();
            foreach (KeyValuePair<int, Column> kv in _levelGroup)
            {
                if (kv.Key > 0 && kv.Key <= level && kv.Value != null) keys.Add(kv.Value);
            }
            if (gcol == null) keys.Clear();

            // Runs of shown data rows with equal keys (hidden, e.g. filtered-out, rows are left out).
            List<List<Row>> groups = new List<List<Row>>();
            object[] last = null;
            for (int i = Rows.Fixed; i < Rows.Count; i++)
            {
                Row r = Rows[i];
                if (r.IsSubtotal || !r.Visible) continue;
                object[] k = new object[keys.Count];
                for (int j = 0; j < k.Length; j++) k[j] = GetValue(r, keys[j]);
                if (last == null || !SameKey(last, k)) groups.Add(new List<Row>());
                groups[groups.Count - 1].Add(r);
                last = k;
            }
            if (groups.Count == 0) return;

            Dictionary<Row, Row> existing = new Dictionary<Row, Row>();
            foreach (Row r in Rows)
            {
                if (r.IsSubtotal && r.Level == level && r.GroupFirst != null) existing[r.GroupFirst] = r;
            }
            int captionCol = Tree.Column >= Cols.Fixed && Tree.Column < Cols.Count ? Tree.Column : (gcol != null ? gcol.Index : FirstVisibleScrollCol());
            Dictionary<Row, Row> added = new Dictionary<Row, Row>();
            foreach (List<Row> grp in groups)
            {
                Row first = grp[0];
                if (!existing.TryGetValue(first, out Row node) || node.GroupLast != grp[grp.Count - 1])
                {
                    node = new Row { Grid = this, IsSubtotal = true, Level = level, GroupFirst = first, GroupLast = grp[grp.Count - 1] };
                    object gv = gcol != null ? GetValue(first, gcol) : null;
                    string text = caption ?? "";
                    try
                    {
                        text = string.Format(text, gcol != null ? GetDataDisplay(first.Index, gcol.Index) : "");
                    }
                    catch (FormatException)
                    {
                    }
                    if (gcol != null) node.Values[gcol] = gv;
                    if (captionCol >= 0) node.Values[Cols[captionCol]] = text;
                    added[SubtotalPosition == SubtotalPositionEnum.AboveData ? first : grp[grp.Count - 1]] = node;
                }
                if (tcol != null && function != AggregateEnum.None)
                {
                    node.Values[tcol] = AggregateRows(function, grp, tcol);
                }
            }
            if (added.Count > 0) InsertNodes(added, level);
            LayoutChanged();
        }

        // Puts each new node above its group's first row (or below its last row), outside any deeper subtotal rows already there.
        private void InsertNodes(Dictionary<Row, Row> added, int level)
        {
            List<Row> old = new List<Row>(Rows.List);
            List<Row> result = new List<Row>(old.Count + added.Count);
            bool above = SubtotalPosition == SubtotalPositionEnum.AboveData;
            List<Row> pending = new List<Row>();
            Row below = null;
            foreach (Row r in old)
            {
                bool deeper = r.IsSubtotal && r.Level > level;
                if (above)
                {
                    if (deeper) { pending.Add(r); continue; }
                    if (added.TryGetValue(r, out Row node)) result.Add(node);
                    result.AddRange(pending);
                    pending.Clear();
                    result.Add(r);
                }
                else
                {
                    if (below != null && !deeper)
                    {
                        result.Add(below);
                        below = null;
                    }
                    result.Add(r);
                    if (added.TryGetValue(r, out Row node)) below = node;
                }
            }
            result.AddRange(pending);
            if (below != null) result.Add(below);
            Rows.List.Clear();
            Rows.List.AddRange(result);
        }

        private static bool SameKey(object[] a, object[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (CompareValues(a[i], b[i]) != 0) return false;
            }
            return true;
        }

        private object AggregateRows(AggregateEnum function, List<Row> rows, Column col)
        {
            decimal sum = 0;
            int count = 0, numeric = 0;
            foreach (Row r in rows)
            {
                object v = GetValue(r, col);
                if (v == null) continue;
                count++;
                if (TryNumber(v, out decimal d))
                {
                    numeric++;
                    sum += d;
                }
            }
            switch (function)
            {
                case AggregateEnum.Count: return count;
                case AggregateEnum.Average: return numeric == 0 ? 0m : sum / numeric;
                // Any function other than Count and Average gives the sum of the numeric values in
                // this stub, unlike C1FlexGrid, which computes the named aggregate, such as Max or
                // Min.
                default: return sum;
            }
        }

        private int FirstVisibleScrollCol()
        {
            for (int c = Cols.Fixed; c < Cols.Count; c++)
            {
                if (Cols[c].Visible) return c;
            }
            return Cols.Count > Cols.Fixed ? Cols.Fixed : -1;
        }
    }
}

// Plain stand-in for ComponentOne's C1OlapGrid: the pivot table it shows, written from this project's callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using C1.Olap;

namespace C1.Win.Olap
{
    public partial class C1OlapGrid
    {
        /// <summary>
        /// Shows the engine's pivot: one row per value of the row fields, one column per value field (per value of
        /// the column fields, with a total column each), the sums of the source rows; a grand-total row unless
        /// ShowTotalsRows is NoTotals; cells without source rows empty unless ShowZeros. Without value fields the
        /// source rows are shown as they are.
        /// </summary>
        internal void Fill(C1OlapEngine engine, object rows)
        {
            DataTable table = engine.Table;
            string[] rowFields = engine.RowFields.Select(f => f.Name).Where(n => table != null && table.Columns.Contains(n)).ToArray();
            string[] colFields = engine.ColumnFields.Select(f => f.Name).Where(n => table != null && table.Columns.Contains(n)).ToArray();
            string[] values = engine.ValueFields.Select(f => f.Name).Where(n => table != null && table.Columns.Contains(n)).ToArray();
            if (values.Length == 0)
            {
                DataSource = rows;
                return;
            }
            Func<DataRow, string[], string> key = (r, fields) => string.Join(" / ", fields.Select(f => Convert.ToString(r[f])));
            string[] colKeys = colFields.Length == 0 ? new[] { "" } : table.Rows.Cast<DataRow>().Select(r => key(r, colFields)).Distinct().OrderBy(k => k).ToArray();
            bool colTotals = colFields.Length > 0 && engine.ShowTotalsColumns != ShowTotals.NoTotals;
            DataTable pivot = new DataTable("Pivot");
            foreach (string field in rowFields)
            {
                pivot.Columns.Add(field, typeof(string));
            }
            List<Tuple<string, string>> cells = new List<Tuple<string, string>>();
            foreach (string colKey in colKeys.Concat(colTotals ? new[] { (string)null } : new string[0]))
            {
                foreach (string value in values)
                {
                    cells.Add(Tuple.Create(colKey, value));
                    pivot.Columns.Add(colKey == null ? "Total " + value : colKey == "" ? value : colKey + " - " + value, typeof(decimal));
                }
            }
            var groups = table.Rows.Cast<DataRow>().GroupBy(r => key(r, rowFields)).OrderBy(g => g.Key).ToList();
            Action<IEnumerable<DataRow>, object[]> add = (source, heads) =>
            {
                object[] items = new object[pivot.Columns.Count];
                heads.CopyTo(items, 0);
                for (int i = 0; i < cells.Count; i++)
                {
                    DataRow[] inCell = source.Where(r => cells[i].Item1 == null || key(r, colFields) == cells[i].Item1).ToArray();
                    items[rowFields.Length + i] = inCell.Length == 0 && !engine.ShowZeros ? (object)DBNull.Value : inCell.Sum(r => (decimal)C1.Win.C1Chart.C1Chart.ToDouble(r[cells[i].Item2]));
                }
                pivot.Rows.Add(items);
            };
            foreach (var group in groups)
            {
                add(group, rowFields.Select(f => (object)Convert.ToString(group.First()[f])).ToArray());
            }
            if (engine.ShowTotalsRows != ShowTotals.NoTotals)
            {
                add(table.Rows.Cast<DataRow>(), rowFields.Length == 0 ? new object[0] : new object[] { "Grand Total" });
            }
            DataSource = pivot;
        }
    }
}

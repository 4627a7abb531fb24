// BrironexControls: the report grid on the C1FlexGridPrintable replacement: binding with the report's
// column list, and the double-click the reports drill down from.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SystemClass;

namespace BrironexControls
{
    public class BrironexFlexGrid : C1FlexGridPrintable
    {
        /// <summary>Pixels per unit of General.ColumnStr.ColumnWidth (the forms save WidthDisplay / 6.5).</summary>
        private const double WidthUnit = 6.5;

        private Point lastMouseDown;

        public delegate void MyEventHandlerOnDoubliCkick(object sender, EventArgs e);

        /// <summary>
        /// Raised by a double-click on a data cell (not on the fixed rows or columns), whether or not a
        /// BeforeDoubleClick handler cancelled the grid's own double-click handling.
        /// </summary>
        public event MyEventHandlerOnDoubliCkick CallDoubleClick;

        /// <summary>Shows the table of the data set: dates in the session's date format, numbers in its number format, columns sized to fit.</summary>
        public void BindData(DataSet dataSet, string tableName)
        {
            BeginUpdate();
            try
            {
                DataSource = null;
                DataMember = tableName ?? "";
                DataSource = dataSet;
                for (int lvCol = Cols.Fixed; lvCol < Cols.Count; lvCol++)
                {
                    Column lvColumn = Cols[lvCol];
                    if (lvColumn.DataType == typeof(DateTime))
                    {
                        lvColumn.Format = General.gblstrDateFormat;
                    }
                    else if (lvColumn.DataType == typeof(decimal) || lvColumn.DataType == typeof(double) || lvColumn.DataType == typeof(float))
                    {
                        lvColumn.Format = General.gblstrNumberFormat;
                    }
                }
                AutoSizeCols();
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Binds as BindData(dataSet, tableName), then applies the report's column list to the columns it names:
        /// caption, visibility, width (ColumnWidth units of 6.5 px; 0 or less fits the caption and data), order by
        /// ColumnSeq, and for "System.Decimal" the amount format of General.gblintAmountRoundOfFactor decimals.
        /// </summary>
        public void BindData(List<General.ColumnStr> columnList, DataSet dataSet, string tableName)
        {
            BindData(dataSet, tableName);
            if (columnList == null || columnList.Count == 0)
            {
                return;
            }
            BeginUpdate();
            try
            {
                List<General.ColumnStr> lvOrdered = SortBySeq(columnList);
                int lvPosition = Cols.Fixed;
                foreach (General.ColumnStr lvColumnStr in lvOrdered)
                {
                    if (lvColumnStr == null || string.IsNullOrEmpty(lvColumnStr.FieldName) || !Cols.Contains(lvColumnStr.FieldName))
                    {
                        continue;
                    }
                    Column lvColumn = Cols[lvColumnStr.FieldName];
                    if (lvColumn.Index != lvPosition)
                    {
                        Cols.Move(lvColumn.Index, lvPosition);
                    }
                    lvPosition++;
                    if (!string.IsNullOrEmpty(lvColumnStr.Caption))
                    {
                        lvColumn.Caption = lvColumnStr.Caption.Replace("&amp;", "&");
                    }
                    lvColumn.Visible = lvColumnStr.Visible;
                    if (lvColumnStr.DataType == "System.Decimal")
                    {
                        lvColumn.Format = "0." + "0".PadRight(General.gblintAmountRoundOfFactor, '0');
                    }
                    if (lvColumnStr.ColumnWidth > 0)
                    {
                        lvColumn.Width = (int)Math.Ceiling(lvColumnStr.ColumnWidth * WidthUnit);
                    }
                    else
                    {
                        AutoSizeCol(lvColumn.Index);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>The list ordered by ColumnSeq; equal numbers keep the list's order.</summary>
        private static List<General.ColumnStr> SortBySeq(List<General.ColumnStr> list)
        {
            List<KeyValuePair<int, General.ColumnStr>> lvKeyed = new List<KeyValuePair<int, General.ColumnStr>>();
            for (int i = 0; i < list.Count; i++)
            {
                lvKeyed.Add(new KeyValuePair<int, General.ColumnStr>(i, list[i]));
            }
            lvKeyed.Sort(delegate (KeyValuePair<int, General.ColumnStr> a, KeyValuePair<int, General.ColumnStr> b)
            {
                int lvSeqA = a.Value == null ? int.MaxValue : a.Value.ColumnSeq;
                int lvSeqB = b.Value == null ? int.MaxValue : b.Value.ColumnSeq;
                return lvSeqA != lvSeqB ? lvSeqA.CompareTo(lvSeqB) : a.Key.CompareTo(b.Key);
            });
            List<General.ColumnStr> lvResult = new List<General.ColumnStr>();
            foreach (KeyValuePair<int, General.ColumnStr> lvPair in lvKeyed)
            {
                lvResult.Add(lvPair.Value);
            }
            return lvResult;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            lastMouseDown = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            HitTestInfo lvHit = HitTest(lastMouseDown.X, lastMouseDown.Y);
            if (lvHit.Type == HitTestTypeEnum.Cell && lvHit.Row >= Rows.Fixed && lvHit.Column >= Cols.Fixed)
            {
                CallDoubleClick?.Invoke(this, e);
            }
        }
    }
}

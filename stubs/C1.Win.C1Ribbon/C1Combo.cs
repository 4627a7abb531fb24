// Replacement for ComponentOne's C1Combo (C1.Win.C1List), written from this project's callers:
// a multi-column drop-down list over a DataTable/DataView, or filled item by item (DataMode AddItem).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1List
{
    public enum DataModeEnum
    {
        Normal,
        AddItem
    }

    public enum ComboStyleEnum
    {
        DropdownCombo,
        SimpleCombo,
        DropdownList
    }

    public enum LineStyleEnum
    {
        None,
        Single,
        Double
    }

    public partial class GridLines
    {
        public LineStyleEnum Style { get; set; } = LineStyleEnum.Single;
    }

    /// <summary>A column of the list; Value is its value in the selected row.</summary>
    public partial class C1DataColumn
    {
        private readonly C1Combo owner;

        internal C1DataColumn(C1Combo owner, string name)
        {
            this.owner = owner;
            DataField = name;
            Caption = name;
        }

        public string DataField { get; private set; }

        public string Caption { get; set; }

        public object Value
        {
            get { return owner.CellValue(owner.SelectedIndex, DataField); }
        }
    }

    public partial class C1DataColumnCollection : IEnumerable<C1DataColumn>
    {
        internal readonly List<C1DataColumn> List = new List<C1DataColumn>();

        public int Count
        {
            get { return List.Count; }
        }

        public C1DataColumn this[int index]
        {
            get { return List[index]; }
        }

        public C1DataColumn this[string name]
        {
            get { return List.Find(c => string.Equals(c.DataField, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<C1DataColumn> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    /// <summary>How a column shows in the drop-down: Visible, Width, divider.</summary>
    public partial class C1DisplayColumn
    {
        private readonly C1Combo owner;
        private bool visible = true;
        private int width = 100;

        internal C1DisplayColumn(C1Combo owner, C1DataColumn column)
        {
            this.owner = owner;
            DataColumn = column;
            ColumnDivider = new GridLines();
        }

        public C1DataColumn DataColumn { get; private set; }

        /// <summary>The column's field name (what DisplayMember and ValueMember take).</summary>
        public string Name
        {
            get { return DataColumn.DataField; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; owner.RefreshList(); }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(0, value); owner.RefreshList(); }
        }

        public GridLines ColumnDivider { get; private set; }
    }

    public partial class C1DisplayColumnCollection : IEnumerable<C1DisplayColumn>
    {
        internal readonly List<C1DisplayColumn> List = new List<C1DisplayColumn>();

        public int Count
        {
            get { return List.Count; }
        }

        public C1DisplayColumn this[int index]
        {
            get { return List[index]; }
        }

        public C1DisplayColumn this[string name]
        {
            get { return List.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<C1DisplayColumn> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    public partial class Split
    {
        internal Split()
        {
            DisplayColumns = new C1DisplayColumnCollection();
        }

        public C1DisplayColumnCollection DisplayColumns { get; private set; }
    }

    public partial class SplitCollection
    {
        private readonly Split split = new Split();

        public int Count
        {
            get { return 1; }
        }

        public Split this[int index]
        {
            get { return split; }
        }
    }

    /// <summary>
    /// The combo: a WinForms ComboBox whose list rows are the rows of the data (a DataView over
    /// DataSource, or an own table in AddItem mode); the drop-down shows the visible columns.
    /// </summary>
    public partial class C1Combo : UserControl
    {
        private readonly ComboBox combo = new ComboBox();
        private DataTable itemTable;
        private DataView view;
        private object dataSource;
        private DataModeEnum dataMode = DataModeEnum.Normal;
        private string displayMember = "";
        private string valueMember = "";
        private ComboStyleEnum comboStyle = ComboStyleEnum.DropdownCombo;
        private bool filling;

        public C1Combo()
        {
            Columns = new C1DataColumnCollection();
            Splits = new SplitCollection();
            combo.Dock = DockStyle.Fill;
            combo.DrawMode = DrawMode.OwnerDrawFixed;
            combo.DrawItem += DrawListItem;
            combo.DropDown += delegate
            {
                CancelEventArgs e = new CancelEventArgs();
                OnBeforeOpen(e);
                if (e.Cancel)
                {
                    combo.DroppedDown = false;
                }
            };
            combo.SelectedIndexChanged += delegate
            {
                if (!filling)
                {
                    OnSelectedValueChanged(EventArgs.Empty);
                }
            };
            combo.SelectionChangeCommitted += delegate { OnSelectionChangeCommitted(EventArgs.Empty); };
            combo.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
            Controls.Add(combo);
            Size = new Size(121, combo.Height);
        }

        public event CancelEventHandler BeforeOpen;

        public event EventHandler SelectedValueChanged;

        public event EventHandler SelectionChangeCommitted;

        public C1DataColumnCollection Columns { get; private set; }

        public SplitCollection Splits { get; private set; }

        public bool ColumnHeaders { get; set; } = true;

        /// <summary>The last visible column takes the rest of the drop-down's width.</summary>
        public bool ExtendRightColumn { get; set; }

        /// <summary>A DataTable, DataView or DataSet (its first table); null empties the list.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                dataMode = DataModeEnum.Normal;
                DataView v = null;
                if (value is DataView)
                {
                    v = (DataView)value;
                }
                else if (value is DataTable)
                {
                    v = new DataView((DataTable)value);
                }
                else if (value is DataSet && ((DataSet)value).Tables.Count > 0)
                {
                    // In this stub a DataSet always binds its first table, and the stub has no
                    // DataMember property; ComponentOne's C1Combo picks the table of a DataSet by
                    // its DataMember.
                    v = new DataView(((DataSet)value).Tables[0]);
                }
                Bind(v);
            }
        }

        public DataModeEnum DataMode
        {
            get { return dataMode; }
            set
            {
                dataMode = value;
                if (value == DataModeEnum.AddItem)
                {
                    dataSource = null;
                    if (itemTable == null)
                    {
                        itemTable = new DataTable("Items");
                    }
                    Bind(new DataView(itemTable));
                }
            }
        }

        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value ?? ""; RefreshList(); }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value ?? ""; }
        }

        public ComboStyleEnum ComboStyle
        {
            get { return comboStyle; }
            set
            {
                comboStyle = value;
                combo.DropDownStyle = value == ComboStyleEnum.DropdownList ? ComboBoxStyle.DropDownList
                    : value == ComboStyleEnum.SimpleCombo ? ComboBoxStyle.Simple : ComboBoxStyle.DropDown;
            }
        }

        public ComboStyleEnum DropDownStyle
        {
            get { return ComboStyle; }
            set { ComboStyle = value; }
        }

        public int ListCount
        {
            get { return view == null ? 0 : view.Count; }
        }

        public int SelectedIndex
        {
            get { return combo.SelectedIndex; }
            set { combo.SelectedIndex = value >= 0 && value < combo.Items.Count ? value : -1; }
        }

        /// <summary>The ValueMember cell (else the displayed cell) of the selected row; set selects the first row holding it.</summary>
        public object SelectedValue
        {
            get { return CellValue(SelectedIndex, ValueColumn()); }
            set
            {
                string key = Convert.ToString(value);
                string col = ValueColumn();
                for (int i = 0; i < ListCount; i++)
                {
                    if (Convert.ToString(CellValue(i, col)) == key)
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        public override string Text
        {
            get { return combo.Text; }
            set
            {
                int i = -1;
                for (int r = 0; r < ListCount && i < 0; r++)
                {
                    if (RowText(r) == (value ?? ""))
                    {
                        i = r;
                    }
                }
                if (i >= 0)
                {
                    SelectedIndex = i;
                }
                else if (comboStyle != ComboStyleEnum.DropdownList)
                {
                    combo.Text = value ?? "";
                }
            }
        }

        /// <summary>Adds a row in AddItem mode: fields separated by ';' (columns are added as needed).</summary>
        public void AddItem(string item)
        {
            if (dataMode != DataModeEnum.AddItem)
            {
                DataMode = DataModeEnum.AddItem;
            }
            string[] fields = (item ?? "").Split(';');
            if (itemTable.Columns.Count < fields.Length)
            {
                while (itemTable.Columns.Count < fields.Length)
                {
                    itemTable.Columns.Add("Column" + itemTable.Columns.Count, typeof(string));
                }
                SyncColumns();
            }
            itemTable.Rows.Add(fields);
        }

        /// <summary>Removes the AddItem rows (the columns stay).</summary>
        public void ClearItems()
        {
            if (itemTable != null)
            {
                itemTable.Rows.Clear();
            }
        }

        /// <summary>Writes the columns' display settings (name, visible, width) as XML.</summary>
        public void SaveLayout(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("Layout");
                w.WriteAttributeString("Name", Name);
                foreach (C1DisplayColumn c in Splits[0].DisplayColumns)
                {
                    w.WriteStartElement("Column");
                    w.WriteAttributeString("Name", c.Name);
                    w.WriteAttributeString("Visible", c.Visible ? "1" : "0");
                    w.WriteAttributeString("Width", c.Width.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        protected virtual void OnBeforeOpen(CancelEventArgs e)
        {
            BeforeOpen?.Invoke(this, e);
        }

        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            SelectedValueChanged?.Invoke(this, e);
        }

        protected virtual void OnSelectionChangeCommitted(EventArgs e)
        {
            SelectionChangeCommitted?.Invoke(this, e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            combo.Font = Font;
            Height = combo.Height;
        }

        internal object CellValue(int row, string column)
        {
            if (view == null || row < 0 || row >= view.Count || column == null || !view.Table.Columns.Contains(column))
            {
                return null;
            }
            return view[row][column];
        }

        private string ValueColumn()
        {
            return valueMember.Length > 0 ? valueMember : DisplayColumn();
        }

        private string DisplayColumn()
        {
            if (displayMember.Length > 0)
            {
                return displayMember;
            }
            foreach (C1DisplayColumn c in Splits[0].DisplayColumns)
            {
                if (c.Visible)
                {
                    return c.Name;
                }
            }
            return Columns.Count > 0 ? Columns[0].DataField : null;
        }

        private string RowText(int row)
        {
            return Convert.ToString(CellValue(row, DisplayColumn()));
        }

        private void Bind(DataView v)
        {
            if (view != null)
            {
                view.ListChanged -= ViewListChanged;
            }
            view = v;
            if (view != null)
            {
                view.ListChanged += ViewListChanged;
            }
            SyncColumns();
        }

        private void ViewListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                SyncColumns();
            }
            else
            {
                RefreshList();
            }
        }

        /// <summary>Makes Columns and DisplayColumns follow the data's columns, keeping settings by name.</summary>
        private void SyncColumns()
        {
            C1DisplayColumnCollection display = Splits[0].DisplayColumns;
            List<C1DisplayColumn> old = new List<C1DisplayColumn>(display.List);
            Columns.List.Clear();
            display.List.Clear();
            if (view != null)
            {
                foreach (DataColumn dc in view.Table.Columns)
                {
                    C1DisplayColumn keep = old.Find(c => c.Name == dc.ColumnName);
                    C1DataColumn col = keep != null ? keep.DataColumn : new C1DataColumn(this, dc.ColumnName);
                    Columns.List.Add(col);
                    display.List.Add(keep ?? new C1DisplayColumn(this, col));
                }
            }
            RefreshList();
        }

        /// <summary>Refills the ComboBox with one entry per row, keeping the selected row.</summary>
        internal void RefreshList()
        {
            int selected = combo.SelectedIndex;
            string before = Convert.ToString(SelectedValue);
            filling = true;
            try
            {
                combo.BeginUpdate();
                combo.Items.Clear();
                for (int i = 0; i < ListCount; i++)
                {
                    combo.Items.Add(RowText(i));
                }
                combo.EndUpdate();
                int width = 0;
                foreach (C1DisplayColumn c in Splits[0].DisplayColumns)
                {
                    width += c.Visible ? c.Width : 0;
                }
                combo.DropDownWidth = Math.Max(Math.Max(1, Width), width);
                combo.SelectedIndex = selected < combo.Items.Count ? selected : -1;
            }
            finally
            {
                filling = false;
            }
            if (before != Convert.ToString(SelectedValue))
            {
                OnSelectedValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>Draws a row: the visible columns side by side in the list, the displayed text in the edit area.</summary>
        private void DrawListItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= ListCount)
            {
                return;
            }
            Color fore = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : SystemColors.WindowText;
            List<C1DisplayColumn> visible = Splits[0].DisplayColumns.List.FindAll(c => c.Visible);
            if ((e.State & DrawItemState.ComboBoxEdit) != 0 || visible.Count < 2)
            {
                TextRenderer.DrawText(e.Graphics, RowText(e.Index), e.Font, e.Bounds, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                return;
            }
            int x = e.Bounds.X;
            for (int i = 0; i < visible.Count; i++)
            {
                C1DisplayColumn c = visible[i];
                int w = (i == visible.Count - 1 && ExtendRightColumn) ? Math.Max(c.Width, e.Bounds.Right - x) : c.Width;
                Rectangle cell = new Rectangle(x, e.Bounds.Y, w, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, Convert.ToString(CellValue(e.Index, c.Name)), e.Font, cell, fore,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (c.ColumnDivider.Style != LineStyleEnum.None)
                {
                    using (Pen pen = new Pen(SystemColors.ControlDark))
                    {
                        e.Graphics.DrawLine(pen, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom);
                    }
                }
                x += w;
            }
        }
    }
}

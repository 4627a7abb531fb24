using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// The tick list shared by the selection and filter dialogs: a grid over a DataTable whose bool column
    /// "CheckIt" holds the ticks, with the caption columns given as { field, caption, width } rows.
    /// </summary>
    internal class CheckListGrid : DataGridView
    {
        public const string CheckColumn = "CheckIt";

        public CheckListGrid()
        {
            Name = "dgvList";
            Dock = DockStyle.Fill;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            // A tick is committed at once, so the table holds it even before the cell is left.
            CurrentCellDirtyStateChanged += (s, e) => { if (IsCurrentCellDirty) CommitEdit(DataGridViewDataErrorContexts.Commit); };
            DataError += (s, e) => { e.ThrowException = false; };
        }

        /// <summary>Adds the CheckIt column (unticked) when the table has none; DBNull ticks become false.</summary>
        public static void EnsureCheckColumn(DataTable table)
        {
            if (!table.Columns.Contains(CheckColumn))
            {
                table.Columns.Add(CheckColumn, typeof(bool));
            }
            foreach (DataRow lvRow in table.Rows)
            {
                if (lvRow.RowState != DataRowState.Deleted && lvRow[CheckColumn] == DBNull.Value)
                {
                    lvRow[CheckColumn] = false;
                }
            }
        }

        /// <summary>Shows the table: the tick column first, then the caption columns (all columns when none are given).</summary>
        public void Bind(DataTable table, string[,] captionList)
        {
            EnsureCheckColumn(table);
            Columns.Clear();
            DataGridViewCheckBoxColumn lvCheck = new DataGridViewCheckBoxColumn();
            lvCheck.Name = CheckColumn;
            lvCheck.DataPropertyName = CheckColumn;
            lvCheck.HeaderText = "";
            lvCheck.Width = 30;
            Columns.Add(lvCheck);
            if (captionList != null && captionList.GetLength(0) > 0)
            {
                for (int i = 0; i < captionList.GetLength(0); i++)
                {
                    int lvWidth;
                    int.TryParse(captionList.GetLength(1) > 2 ? captionList[i, 2] : "", out lvWidth);
                    AddText(captionList[i, 0], captionList.GetLength(1) > 1 ? captionList[i, 1] : captionList[i, 0], lvWidth);
                }
            }
            else
            {
                foreach (DataColumn lvColumn in table.Columns)
                {
                    if (lvColumn.ColumnName != CheckColumn)
                    {
                        AddText(lvColumn.ColumnName, lvColumn.Caption, 0);
                    }
                }
            }
            DataSource = table;
        }

        private void AddText(string field, string caption, int width)
        {
            DataGridViewTextBoxColumn lvColumn = new DataGridViewTextBoxColumn();
            lvColumn.Name = field;
            lvColumn.DataPropertyName = field;
            lvColumn.HeaderText = caption;
            lvColumn.ReadOnly = true;
            lvColumn.Width = width > 0 ? width : 150;
            Columns.Add(lvColumn);
        }

        /// <summary>Ticks or clears every row of the bound table.</summary>
        public void SetAll(bool value)
        {
            EndEdit();
            DataTable lvTable = DataSource as DataTable;
            if (lvTable == null)
            {
                return;
            }
            foreach (DataRow lvRow in lvTable.Rows)
            {
                if (lvRow.RowState != DataRowState.Deleted)
                {
                    lvRow[CheckColumn] = value;
                }
            }
        }

        /// <summary>Ends any edit so that the last tick is in the table.</summary>
        public void Commit()
        {
            EndEdit();
            if (BindingContext != null && DataSource != null)
            {
                BindingContext[DataSource].EndCurrentEdit();
            }
        }

        /// <summary>The ticked rows of a table with a CheckIt column.</summary>
        public static DataRow[] Ticked(DataTable table)
        {
            if (table == null || !table.Columns.Contains(CheckColumn))
            {
                return new DataRow[0];
            }
            return table.Select(CheckColumn + " = True");
        }

        /// <summary>Buttons All / None / OK / Cancel docked at the bottom of a dialog; OK runs onOk before closing.</summary>
        public static Panel Buttons(Form form, CheckListGrid grid, Action onOk)
        {
            FlowLayoutPanel lvPanel = new FlowLayoutPanel();
            lvPanel.Dock = DockStyle.Bottom;
            lvPanel.Height = 34;
            lvPanel.FlowDirection = FlowDirection.RightToLeft;
            Button lvCancel = NewButton("btnCancel", "Cancel");
            lvCancel.DialogResult = DialogResult.Cancel;
            Button lvOk = NewButton("btnOK", "OK");
            lvOk.Click += (s, e) =>
            {
                grid.Commit();
                onOk();
                form.DialogResult = DialogResult.OK;
                form.Close();
            };
            Button lvNone = NewButton("btnNone", "None");
            lvNone.Click += (s, e) => grid.SetAll(false);
            Button lvAll = NewButton("btnAll", "All");
            lvAll.Click += (s, e) => grid.SetAll(true);
            lvPanel.Controls.AddRange(new Control[] { lvCancel, lvOk, lvNone, lvAll });
            form.AcceptButton = lvOk;
            form.CancelButton = lvCancel;
            return lvPanel;
        }

        internal static Button NewButton(string name, string text)
        {
            Button lvButton = new Button();
            lvButton.Name = name;
            lvButton.Text = text;
            lvButton.Width = 75;
            return lvButton;
        }
    }
}

/*
 * Copies a column table into an editable grid and keeps each shown row's DataRow in its Tag, so
 * rows can be reordered freely and still be written back. The caller shows the form and then reads
 * IsSave or IsRestore and the public option fields; on save it gets the table through GetMyTable,
 * which is the same object it passed in. SaveAndClose is the only path that changes the table: it
 * writes the cells into the tagged rows, renumbers their order, then rebuilds the table's rows in
 * the shown order. The optional calculated-column grid always has one row per slot; it is filled
 * from saved udfCol rows and read back into ExpressionList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// The column chooser. Lists the rows of a column table (FieldName, Caption, width, Visible, Print, totals …)
    /// for editing: flags as tick boxes, caption and width as text, order with Up/Down. Save writes the edits
    /// back into the same table (in the shown order, renumbering ColumnSeq/ColumnPosition) and sets IsSave;
    /// Restore sets IsRestore. With calculated columns on, up to five columns "Col1 op Col2" are kept in
    /// ExpressionList (slot i = udfCol(i+1): caption, data type, total, axis, Col1, Col2, operator).
    /// </summary>
    public class frmPrintOptionWindow : Form
    {
        /// <summary>
        /// Fixed number of calculated-column slots; the expression grid always has this many rows
        /// and ExpressionList this many entries.
        /// </summary>
        private const int ExpressionSlots = 5;
        /// <summary>
        /// Table columns shown as tick boxes; their values are read and written back as booleans.
        /// </summary>
        private static readonly string[] FlagColumns = { "Visible", "Print", "ShowTotal", "ShowGrandTotal", "AllowFocus", "Locked" };
        /// <summary>
        /// Table columns shown as text; a table column in neither list is not shown and never
        /// written back.
        /// </summary>
        private static readonly string[] TextColumns = { "FieldName", "Caption", "ColumnWidth", "FieldWidth", "AxisForGraph" };

        /// <summary>
        /// The caller's table, edited in place by SaveAndClose.
        /// </summary>
        private readonly DataTable dtColumns;
        private readonly DataGridView dgvColumns;
        /// <summary>
        /// Null unless the form was made with calculated columns; SaveAndClose tests it to decide
        /// whether to fill ExpressionList.
        /// </summary>
        private readonly DataGridView dgvExpressions;
        private readonly CheckBox chkSetAsDefault;
        private readonly CheckBox chkCustom;
        private readonly TextBox txtRole;

        public bool IsSave;
        public bool IsRestore;
        public bool SetAsDefault;
        /// <summary>Restore removes the role's default layout (true) rather than the user's own (as the server reads it).</summary>
        public bool IsCustom;
        /// <summary>The role a default layout is saved for ("" = everyone).</summary>
        public string strFilterRole = "";
        /// <summary>The calculated columns by slot; a slot without a column is null.</summary>
        public string[][] ExpressionList = new string[ExpressionSlots][];

        /// <summary>
        /// Without calculated columns dgvExpressions stays null and every ExpressionList slot stays
        /// null.
        /// </summary>
        public frmPrintOptionWindow(DataTable columnTable) : this(columnTable, null, false)
        {
        }

        /// <param name="udfColumns">Saved calculated columns (udfCol rows: FieldName, Caption, DataType, ShowTotal, AxisForGraph, ExpCol1, ExpCol2, ExpColFn).</param>
        /// <param name="withExpressions">Shows the calculated-column list.</param>
        public frmPrintOptionWindow(DataTable columnTable, DataSet udfColumns, bool withExpressions)
        {
            dtColumns = columnTable;
            Name = "frmPrintOptionWindow";
            Text = "Set Columns";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Size = new Size(640, withExpressions ? 560 : 440);

            dgvColumns = NewGrid("dgvColumns");
            dgvColumns.AllowUserToAddRows = false;
            // Grid columns follow the table's own column order, taking only names found in
            // FlagColumns or TextColumns.
            foreach (DataColumn lvColumn in dtColumns.Columns)
            {
                string lvName = lvColumn.ColumnName;
                DataGridViewColumn lvShown;
                if (Array.IndexOf(FlagColumns, lvName) >= 0)
                {
                    lvShown = new DataGridViewCheckBoxColumn { Width = 60 };
                }
                else if (Array.IndexOf(TextColumns, lvName) >= 0)
                {
                    // FieldName is read-only, and SaveAndClose uses that flag to skip it when
                    // writing back.
                    lvShown = new DataGridViewTextBoxColumn { Width = lvName == "Caption" || lvName == "FieldName" ? 140 : 70, ReadOnly = lvName == "FieldName" };
                }
                else
                {
                    continue;
                }
                lvShown.Name = lvName;
                lvShown.HeaderText = lvName;
                dgvColumns.Columns.Add(lvShown);
            }
            foreach (DataRow lvRow in dtColumns.Rows)
            {
                // Deleted rows cannot be read, so they get no grid row; since SaveAndClose
                // rebuilds the table from the grid rows only, they are not re-added.
                if (lvRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                int lvIndex = dgvColumns.Rows.Add();
                DataGridViewRow lvShownRow = dgvColumns.Rows[lvIndex];
                // The DataRow rides in Tag, so a shown row keeps its link to the data however it
                // is moved.
                lvShownRow.Tag = lvRow;
                foreach (DataGridViewColumn lvColumn in dgvColumns.Columns)
                {
                    object lvValue = lvRow[lvColumn.Name];
                    // Tick-box cells get a bool and the others get the value as text, so DBNull
                    // shows as an empty cell.
                    lvShownRow.Cells[lvColumn.Index].Value = lvColumn is DataGridViewCheckBoxColumn ? (object)GeneralClass.BrironexConvert.ToBoolean(lvValue) : Convert.ToString(lvValue);
                }
                // A mandatory column stays visible.
                if (dtColumns.Columns.Contains("IsMandatory") && GeneralClass.BrironexConvert.ToBoolean(lvRow["IsMandatory"]) && dgvColumns.Columns.Contains("Visible"))
                {
                    lvShownRow.Cells["Visible"].Value = true;
                    // Only the cell, not the column, is read-only, so SaveAndClose still writes
                    // its true back into the row.
                    lvShownRow.Cells["Visible"].ReadOnly = true;
                }
            }

            Panel lvButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64, FlowDirection = FlowDirection.LeftToRight };
            Button btnUp = CheckListGrid.NewButton("btnUp", "Up");
            btnUp.Click += (s, e) => MoveRow(-1);
            Button btnDown = CheckListGrid.NewButton("btnDown", "Down");
            btnDown.Click += (s, e) => MoveRow(1);
            chkSetAsDefault = new CheckBox { Name = "chkSetAsDefault", Text = "Set as default", AutoSize = true };
            chkCustom = new CheckBox { Name = "chkCustom", Text = "Role default", AutoSize = true };
            Label lblRole = new Label { Text = "Role:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            txtRole = new TextBox { Name = "txtRole", Width = 80 };
            Button btnSave = CheckListGrid.NewButton("btnSave", "Save");
            btnSave.Click += (s, e) => SaveAndClose();
            Button btnRestore = CheckListGrid.NewButton("btnRestore", "Restore");
            // Restore copies the option boxes but leaves the table unchanged; the caller acts on
            // IsRestore.
            btnRestore.Click += (s, e) => { ReadOptions(); IsRestore = true; DialogResult = DialogResult.OK; Close(); };
            Button btnCancel = CheckListGrid.NewButton("btnCancel", "Cancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            lvButtons.Controls.AddRange(new Control[] { btnUp, btnDown, chkSetAsDefault, chkCustom, lblRole, txtRole, btnSave, btnRestore, btnCancel });
            CancelButton = btnCancel;

            // Added before the bottom-docked controls, so its Fill takes the space they leave.
            Controls.Add(dgvColumns);
            if (withExpressions)
            {
                dgvExpressions = NewGrid("dgvExpressions");
                dgvExpressions.Dock = DockStyle.Bottom;
                dgvExpressions.Height = 150;
                dgvExpressions.AllowUserToAddRows = false;
                // The leading blank entry lets a slot's column be left empty, which SaveAndClose
                // treats as an unused slot.
                List<string> lvFields = new List<string> { "" };
                foreach (DataRow lvRow in dtColumns.Rows)
                {
                    // The FieldName check sits inside the loop, so a table without that column
                    // gives lists holding only the blank choice.
                    if (lvRow.RowState != DataRowState.Deleted && dtColumns.Columns.Contains("FieldName"))
                    {
                        lvFields.Add(Convert.ToString(lvRow["FieldName"]));
                    }
                }
                dgvExpressions.Columns.Add(new DataGridViewTextBoxColumn { Name = "Caption", HeaderText = "Calculated column", Width = 130 });
                dgvExpressions.Columns.Add(NewCombo("ExpCol1", "Column 1", lvFields.ToArray()));
                dgvExpressions.Columns.Add(NewCombo("ExpColFn", "Op", new[] { "", "+", "-", "*", "/" }));
                dgvExpressions.Columns.Add(NewCombo("ExpCol2", "Column 2", lvFields.ToArray()));
                dgvExpressions.Columns.Add(NewCombo("DataType", "Type", new[] { "System.Decimal", "System.String" }));
                dgvExpressions.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ShowTotal", HeaderText = "Total", Width = 45 });
                dgvExpressions.Columns.Add(new DataGridViewTextBoxColumn { Name = "AxisForGraph", HeaderText = "Axis", Width = 45 });
                // One row per slot, in slot order (row index = slot number minus one), all blank
                // with the decimal type preselected.
                for (int i = 0; i < ExpressionSlots; i++)
                {
                    dgvExpressions.Rows.Add("", "", "", "", "System.Decimal", false, "");
                }
                LoadExpressions(udfColumns, lvFields);
                Controls.Add(dgvExpressions);
            }
            Controls.Add(lvButtons);
        }

        private static DataGridView NewGrid(string name)
        {
            DataGridView lvGrid = new DataGridView
            {
                Name = name,
                Dock = DockStyle.Fill,
                RowHeadersVisible = false,
                AllowUserToDeleteRows = false,
                BackgroundColor = SystemColors.Window,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                MultiSelect = false,
            };
            // Cell value errors, such as a value missing from a combo list, are ignored instead of
            // thrown.
            lvGrid.DataError += (s, e) => { e.ThrowException = false; };
            return lvGrid;
        }

        private static DataGridViewComboBoxColumn NewCombo(string name, string header, string[] items)
        {
            DataGridViewComboBoxColumn lvCombo = new DataGridViewComboBoxColumn { Name = name, HeaderText = header, Width = name == "ExpColFn" ? 45 : 110 };
            lvCombo.Items.AddRange(items);
            return lvCombo;
        }

        /// <summary>Fills the slots from the saved udfColN rows (slot N-1).</summary>
        private void LoadExpressions(DataSet udfColumns, List<string> fields)
        {
            // Needs a first table with a FieldName column; otherwise every slot stays blank.
            if (udfColumns == null || udfColumns.Tables.Count == 0 || !udfColumns.Tables[0].Columns.Contains("FieldName"))
            {
                return;
            }
            DataTable lvUdf = udfColumns.Tables[0];
            foreach (DataRow lvRow in lvUdf.Rows)
            {
                int lvSlot;
                // The slot number is the FieldName with "udfCol" removed: "udfCol3" gives slot 3
                // and grid row 2. A name that does not parse, or falls outside 1 to 5, is skipped;
                // a later row for the same slot overwrites an earlier one.
                if (!int.TryParse(Convert.ToString(lvRow["FieldName"]).Replace("udfCol", ""), out lvSlot) || lvSlot < 1 || lvSlot > ExpressionSlots)
                {
                    continue;
                }
                DataGridViewRow lvShown = dgvExpressions.Rows[lvSlot - 1];
                foreach (string lvName in new[] { "Caption", "ExpCol1", "ExpColFn", "ExpCol2", "DataType", "AxisForGraph" })
                {
                    if (lvUdf.Columns.Contains(lvName))
                    {
                        string lvValue = Convert.ToString(lvRow[lvName]);
                        DataGridViewComboBoxColumn lvCombo = dgvExpressions.Columns[lvName] as DataGridViewComboBoxColumn;
                        // A saved value missing from the combo's list is added first, because a
                        // combo cell can only show listed values.
                        if (lvCombo != null && !lvCombo.Items.Contains(lvValue))
                        {
                            lvCombo.Items.Add(lvValue);
                        }
                        lvShown.Cells[lvName].Value = lvValue;
                    }
                }
                if (lvUdf.Columns.Contains("ShowTotal"))
                {
                    lvShown.Cells["ShowTotal"].Value = GeneralClass.BrironexConvert.ToBoolean(lvRow["ShowTotal"]);
                }
            }
        }

        /// <summary>
        /// Moves the current row one place up (-1) or down (+1) and keeps the same column selected;
        /// with no current cell, or at either end, nothing happens.
        /// </summary>
        private void MoveRow(int step)
        {
            if (dgvColumns.CurrentCell == null)
            {
                return;
            }
            int lvIndex = dgvColumns.CurrentCell.RowIndex;
            int lvColumn = dgvColumns.CurrentCell.ColumnIndex;
            int lvTarget = lvIndex + step;
            if (lvTarget < 0 || lvTarget >= dgvColumns.Rows.Count)
            {
                return;
            }
            // Commits any pending cell edit before the row is taken out.
            dgvColumns.EndEdit();
            DataGridViewRow lvRow = dgvColumns.Rows[lvIndex];
            // The same row object is removed and reinserted, so its cells and Tag move with it.
            dgvColumns.Rows.RemoveAt(lvIndex);
            dgvColumns.Rows.Insert(lvTarget, lvRow);
            dgvColumns.CurrentCell = dgvColumns.Rows[lvTarget].Cells[lvColumn];
        }

        /// <summary>
        /// Copies the option boxes into the public fields; both Save and Restore call it before
        /// closing.
        /// </summary>
        private void ReadOptions()
        {
            SetAsDefault = chkSetAsDefault.Checked;
            IsCustom = chkCustom.Checked;
            strFilterRole = txtRole.Text.Trim();
        }

        private void SaveAndClose()
        {
            // Commits the cell still being edited so its value is read below.
            dgvColumns.EndEdit();
            ReadOptions();
            // The edits go back into the caller's table, its rows re-added in the shown order.
            List<object[]> lvOrdered = new List<object[]>();
            int lvSeq = 1;
            // Walks the rows in shown order, so lvSeq numbers them 1, 2, 3 … as they now stand.
            foreach (DataGridViewRow lvShown in dgvColumns.Rows)
            {
                DataRow lvRow = (DataRow)lvShown.Tag;
                foreach (DataGridViewColumn lvColumn in dgvColumns.Columns)
                {
                    // Read-only columns such as FieldName are not written back.
                    if (lvColumn.ReadOnly)
                    {
                        continue;
                    }
                    object lvValue = lvShown.Cells[lvColumn.Index].Value;
                    // Text cells go through ToColumnValue to match the table column's type.
                    lvRow[lvColumn.Name] = lvColumn is DataGridViewCheckBoxColumn ? (object)GeneralClass.BrironexConvert.ToBoolean(lvValue) : ToColumnValue(lvRow.Table.Columns[lvColumn.Name], lvValue);
                }
                foreach (string lvSeqColumn in new[] { "ColumnSeq", "ColumnPosition" })
                {
                    if (dtColumns.Columns.Contains(lvSeqColumn))
                    {
                        // Both order columns get the same number when present; for example, the
                        // third shown row gets 3 in ColumnSeq and ColumnPosition.
                        lvRow[lvSeqColumn] = ToColumnValue(dtColumns.Columns[lvSeqColumn], lvSeq);
                    }
                }
                lvSeq++;
                // ItemArray copies the values out, because the rows themselves are removed next.
                lvOrdered.Add(lvRow.ItemArray);
            }
            // Clearing and re-adding puts the rows in the new order; the re-added rows are new
            // DataRow objects in the Added state.
            dtColumns.Rows.Clear();
            foreach (object[] lvItems in lvOrdered)
            {
                dtColumns.Rows.Add(lvItems);
            }
            if (dgvExpressions != null)
            {
                dgvExpressions.EndEdit();
                // Starts from all-null slots, so a slot the user cleared comes back as null.
                ExpressionList = new string[ExpressionSlots][];
                for (int i = 0; i < ExpressionSlots; i++)
                {
                    DataGridViewCellCollection lvCells = dgvExpressions.Rows[i].Cells;
                    string lvCaption = Convert.ToString(lvCells["Caption"].Value).Trim();
                    string lvCol1 = Convert.ToString(lvCells["ExpCol1"].Value);
                    string lvFn = Convert.ToString(lvCells["ExpColFn"].Value);
                    string lvCol2 = Convert.ToString(lvCells["ExpCol2"].Value);
                    // A slot counts only when the caption, both columns and the operator are all
                    // set; otherwise it stays null.
                    if (lvCaption == "" || lvCol1 == "" || lvFn == "" || lvCol2 == "")
                    {
                        continue;
                    }
                    // ShowTotal is kept as the text of a bool, "True" or "False".
                    ExpressionList[i] = new[]
                    {
                        lvCaption, Convert.ToString(lvCells["DataType"].Value), GeneralClass.BrironexConvert.ToBoolean(lvCells["ShowTotal"].Value).ToString(),
                        Convert.ToString(lvCells["AxisForGraph"].Value), lvCol1, lvCol2, lvFn,
                    };
                }
            }
            IsSave = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Converts cell text for a table column. String columns get the text as is; for other
        /// types blank text becomes DBNull, and anything else goes through Convert.ChangeType with
        /// the current culture. Example: "120" into an Int32 column gives 120.
        /// </summary>
        private static object ToColumnValue(DataColumn column, object value)
        {
            string lvText = Convert.ToString(value);
            if (column.DataType == typeof(string))
            {
                return lvText;
            }
            if (lvText == "")
            {
                return DBNull.Value;
            }
            return Convert.ChangeType(lvText, column.DataType);
        }

        /// <summary>The column table with the saved edits.</summary>
        public DataTable GetMyTable()
        {
            return dtColumns;
        }
    }
}

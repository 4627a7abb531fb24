/*
 * Searches a grid for typed text and moves the selection to the next match. The constructor builds
 * the dialog and wires Find Next, by click or by Enter through AcceptButton, to FindNext. FindNext
 * reads the grid's current Row and Col on every call. Because a hit becomes the current cell,
 * pressing again carries on past it with no state kept in the form. The grid selection and the
 * result label are the only outputs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BaseForms
{
    /// <summary>
    /// Finds text in the shown cells of a grid: Find Next searches from the cell after the current one, row by
    /// row over the visible columns, wraps round once, and moves the grid to the cell found.
    /// </summary>
    public class frmFind : Form
    {
        /// <summary>
        /// The searched grid; when it is null FindNext returns false without touching the label.
        /// </summary>
        private readonly C1FlexGridBase grid;
        private readonly TextBox txtFind;
        private readonly CheckBox chkMatchCase;
        private readonly CheckBox chkWholeCell;
        private readonly Label lblResult;

        public frmFind(C1FlexGridBase grid)
        {
            this.grid = grid;
            Name = "frmFind";
            Text = "Find";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);

            Label lblFind = new Label { Text = "Find what:", Location = new Point(10, 14), AutoSize = true };
            txtFind = new TextBox { Name = "txtFind", Location = new Point(80, 10), Width = 180 };
            chkMatchCase = new CheckBox { Name = "chkMatchCase", Text = "Match case", Location = new Point(80, 38), AutoSize = true };
            chkWholeCell = new CheckBox { Name = "chkWholeCell", Text = "Whole cell", Location = new Point(180, 38), AutoSize = true };
            lblResult = new Label { Name = "lblResult", Location = new Point(10, 80), Size = new Size(250, 20) };
            Button btnFindNext = new Button { Name = "btnFindNext", Text = "Find &Next", Location = new Point(272, 8), Width = 80 };
            Button btnClose = new Button { Name = "btnClose", Text = "Close", Location = new Point(272, 38), Width = 80, DialogResult = DialogResult.Cancel };
            btnFindNext.Click += (s, e) => FindNext();
            Controls.AddRange(new Control[] { lblFind, txtFind, chkMatchCase, chkWholeCell, lblResult, btnFindNext, btnClose });
            // Enter in the text box runs the search and Escape closes the dialog, through
            // CancelButton.
            AcceptButton = btnFindNext;
            CancelButton = btnClose;
        }

        /// <summary>Moves the grid to the next cell holding the text; false (and "Not found") when there is none.</summary>
        private bool FindNext()
        {
            string lvText = txtFind.Text;
            // An empty search text returns at once and leaves the label as it was, so an earlier
            // result message stays shown.
            if (grid == null || lvText == "")
            {
                return false;
            }
            // Fixed (header) rows and columns are skipped: counting starts at the first non-fixed
            // index of each.
            int lvFirstRow = grid.Rows.Fixed;
            int lvFirstCol = grid.Cols.Fixed;
            int lvRows = grid.Rows.Count - lvFirstRow;
            int lvCols = grid.Cols.Count - lvFirstCol;
            // A grid with no scrollable rows or columns is reported as not found.
            if (lvRows <= 0 || lvCols <= 0)
            {
                lblResult.Text = "Not found";
                return false;
            }
            // Cells are numbered row by row from the first scrollable cell; the search starts after the current one.
            int lvStart = 0;
            // When the current cell lies in the fixed area, or none is set, the search starts at
            // the first scrollable cell.
            if (grid.Row >= lvFirstRow && grid.Col >= lvFirstCol)
            {
                // Example: Rows.Fixed 1, Cols.Fixed 1, 4 scrollable columns, current cell at row
                // 3, col 2: start = (3-1)*4 + (2-1) + 1 = 10.
                lvStart = (grid.Row - lvFirstRow) * lvCols + (grid.Col - lvFirstCol) + 1;
            }
            // Match case picks an ordinal comparison and otherwise an ordinal one ignoring case,
            // so no culture rules apply either way.
            StringComparison lvCompare = chkMatchCase.Checked ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int lvTotal = lvRows * lvCols;
            for (int i = 0; i < lvTotal; i++)
            {
                // The modulo wraps past the last cell back to the first, and the loop runs exactly
                // lvTotal times, so each cell is tested once and the current cell last. Example:
                // 12 cells, start 10, order 10, 11, 0, 1 … 9.
                int lvCell = (lvStart + i) % lvTotal;
                int lvRow = lvFirstRow + lvCell / lvCols;
                int lvCol = lvFirstCol + lvCell % lvCols;
                // Cells in hidden rows or columns are never matched.
                if (!grid.Rows[lvRow].Visible || !grid.Cols[lvCol].Visible)
                {
                    continue;
                }
                // Matches the displayed (formatted) text, not the stored value; a null display
                // counts as empty.
                string lvValue = grid.GetDataDisplay(lvRow, lvCol) ?? "";
                // Whole cell compares both sides trimmed; otherwise the untrimmed text may appear
                // anywhere in the cell.
                bool lvFound = chkWholeCell.Checked ? string.Equals(lvValue.Trim(), lvText.Trim(), lvCompare) : lvValue.IndexOf(lvText, lvCompare) >= 0;
                if (lvFound)
                {
                    // Select makes the hit the current cell that the next search starts after;
                    // ShowCell scrolls it into view.
                    grid.Select(lvRow, lvCol);
                    grid.ShowCell(lvRow, lvCol);
                    lblResult.Text = "";
                    return true;
                }
            }
            lblResult.Text = "Not found";
            return false;
        }
    }
}

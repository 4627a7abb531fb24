// BrironexControls: a PrintDocument that prints report grids one after another under a title.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.C1FlexGrid;

namespace BrironexControls
{
    /// <summary>
    /// Prints the visible rows and columns of each grid as they are when the document is made (the forms
    /// restore the grids right after): cells merged across a row print as one, subtotal rows in bold, the
    /// fixed rows again at the top of every page, and a row whose UserData is "*" ends its page (group-wise
    /// printing). A grid wider than the page is scaled down to fit.
    /// </summary>
    public class FlexPrintDocument : PrintDocument
    {
        /// <summary>
        /// One captured cell: its display text, how many visible columns it covers, and the
        /// horizontal alignment it prints with.
        /// </summary>
        private sealed class PrintCell
        {
            public string Text;
            public int Span;
            public StringAlignment Alignment;
        }

        /// <summary>
        /// One captured row. Cells has one slot per visible column, and the slots covered by a
        /// wider cell to their left stay null. Height is in the grid's display units and is scaled
        /// only when drawn.
        /// </summary>
        private sealed class PrintRow
        {
            public PrintCell[] Cells;
            public int Height;
            public bool Bold;
            public bool BreakAfter;
            /// <summary>A fixed row made of one cell across the whole width (a header line): printed without borders.</summary>
            public bool IsBanner;
        }

        /// <summary>
        /// The snapshot of one grid. Widths holds the display widths of the visible columns in
        /// order, and TotalWidth is their sum, which decides the page scale. FixedRows are drawn
        /// again at the top of every page the grid reaches.
        /// </summary>
        private sealed class PrintGrid
        {
            public int[] Widths;
            public int TotalWidth;
            public Font Font;
            public readonly List<PrintRow> FixedRows = new List<PrintRow>();
            public readonly List<PrintRow> Rows = new List<PrintRow>();
        }

        private readonly string title;
        private readonly List<PrintGrid> grids = new List<PrintGrid>();
        /// <summary>
        /// gridIndex and rowIndex mark where the next page resumes: the grid being printed and its
        /// next body row. OnBeginPrint resets them, together with pageNumber.
        /// </summary>
        private int gridIndex;
        private int rowIndex;
        private int pageNumber;

        public FlexPrintDocument(string title, C1FlexGridBase grid) : this(title, new object[] { grid })
        {
        }

        /// <summary>The grids (C1FlexGridBase items, such as BrironexFlexGrid) in printing order.</summary>
        public FlexPrintDocument(string title, ICollection grids)
        {
            // A null title becomes empty, so no title line prints. Items that are not grids are
            // skipped, and so is a null collection; with no grids the document prints one page
            // with only its footer.
            this.title = title ?? "";
            DocumentName = this.title;
            if (grids != null)
            {
                foreach (object lvItem in grids)
                {
                    C1FlexGridBase lvGrid = lvItem as C1FlexGridBase;
                    if (lvGrid != null)
                    {
                        // Each grid is captured at once, so later changes to the grid do not reach
                        // the printout.
                        this.grids.Add(Capture(lvGrid));
                    }
                }
            }
        }

        private static PrintGrid Capture(C1FlexGridBase grid)
        {
            PrintGrid lvPrint = new PrintGrid();
            // The font is cloned so the snapshot keeps its own copy, from which DrawRow makes its
            // scaled fonts.
            lvPrint.Font = (Font)grid.Font.Clone();
            List<int> lvColumns = new List<int>();
            // Only columns that are visible and have a display width print; their indices into
            // grid.Cols are kept in lvColumns.
            for (int c = 0; c < grid.Cols.Count; c++)
            {
                if (grid.Cols[c].Visible && grid.Cols[c].WidthDisplay > 0)
                {
                    lvColumns.Add(c);
                }
            }
            lvPrint.Widths = new int[lvColumns.Count];
            StringAlignment[] lvAlign = new StringAlignment[lvColumns.Count];
            for (int i = 0; i < lvColumns.Count; i++)
            {
                Column lvColumn = grid.Cols[lvColumns[i]];
                lvPrint.Widths[i] = lvColumn.WidthDisplay;
                lvPrint.TotalWidth += lvColumn.WidthDisplay;
                lvAlign[i] = Alignment(lvColumn.TextAlign, lvColumn.DataType);
            }
            for (int r = 0; r < grid.Rows.Count; r++)
            {
                Row lvRow = grid.Rows[r];
                // Fixed rows are captured even when hidden; other hidden rows are skipped.
                bool lvFixed = r < grid.Rows.Fixed;
                if (!lvFixed && !lvRow.IsVisible)
                {
                    continue;
                }
                PrintRow lvPrintRow = new PrintRow();
                lvPrintRow.Cells = new PrintCell[lvColumns.Count];
                // At least 1, so every captured row takes some height on the page.
                lvPrintRow.Height = Math.Max(lvRow.HeightDisplay, 1);
                // Node rows (the grid's subtotal rows) print bold.
                lvPrintRow.Bold = lvRow.IsNode;
                // Only body rows can end a page. UserData is compared as a string, so null or any
                // other value means no break.
                lvPrintRow.BreakAfter = !lvFixed && Convert.ToString(lvRow.UserData) == "*";
                for (int i = 0; i < lvColumns.Count; i++)
                {
                    // Example: with visible columns 0, 2, 3 and 5 and a merged range over columns
                    // 2 to 4 in this row, the cell at i = 1 gets Span 2, because column 3 is
                    // inside the range and column 5 is not. Slot 2 stays null and the loop
                    // continues at i = 3.
                    CellRange lvRange = grid.GetMergedRange(r, lvColumns[i]);
                    PrintCell lvCell = new PrintCell();
                    lvCell.Text = grid.GetDataDisplay(r, lvColumns[i]);
                    lvCell.Span = 1;
                    // Fixed (header) cells are always centred; body cells use their column's
                    // alignment.
                    lvCell.Alignment = lvFixed ? StringAlignment.Center : lvAlign[i];
                    // Visible columns after this one inside the same merged block print as part of it.
                    while (i + lvCell.Span < lvColumns.Count && lvColumns[i + lvCell.Span] <= lvRange.RightCol && lvRange.LeftCol <= lvColumns[i])
                    {
                        lvCell.Span++;
                    }
                    lvPrintRow.Cells[i] = lvCell;
                    // Skips the slots the span covers; with the loop's own increment, the next
                    // slot looked at is i + Span.
                    i += lvCell.Span - 1;
                }
                // A fixed row is a banner only when its first cell covers every visible column;
                // with a single visible column no row is a banner.
                lvPrintRow.IsBanner = lvFixed && lvColumns.Count > 1 && lvPrintRow.Cells[0].Span == lvColumns.Count;
                (lvFixed ? lvPrint.FixedRows : lvPrint.Rows).Add(lvPrintRow);
            }
            return lvPrint;
        }

        /// <summary>
        /// Maps the nine explicit alignments to horizontal ones, dropping the vertical part. Any
        /// other value, such as General, falls through to the data-type rule below.
        /// </summary>
        private static StringAlignment Alignment(TextAlignEnum align, Type dataType)
        {
            switch (align)
            {
                case TextAlignEnum.LeftTop:
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.LeftBottom:
                    return StringAlignment.Near;
                case TextAlignEnum.CenterTop:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.CenterBottom:
                    return StringAlignment.Center;
                case TextAlignEnum.RightTop:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.RightBottom:
                    return StringAlignment.Far;
            }
            // General: numbers to the right, the rest to the left.
            bool lvNumber = dataType == typeof(decimal) || dataType == typeof(double) || dataType == typeof(float)
                || dataType == typeof(int) || dataType == typeof(long) || dataType == typeof(short);
            // Dates, strings and any type not listed above print to the left.
            return lvNumber ? StringAlignment.Far : StringAlignment.Near;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            // The reset lets the same document be printed again, for example after a preview,
            // starting at the first grid and page 1.
            gridIndex = 0;
            rowIndex = 0;
            pageNumber = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Graphics g = e.Graphics;
            Rectangle lvBounds = e.MarginBounds;
            // The page number is counted before anything is drawn, so the first page is 1.
            pageNumber++;
            float lvY = lvBounds.Top;
            using (Font lvSmall = new Font(FontFamily.GenericSansSerif, 8f))
            {
                // The footer sits just below the bottom margin, right-aligned, in the same place
                // on every page.
                DrawText(g, "Page " + pageNumber, lvSmall, new RectangleF(lvBounds.Left, lvBounds.Bottom + 4, lvBounds.Width, lvSmall.GetHeight(g) + 2), StringAlignment.Far);
            }
            // The title prints on the first page only, centred and wrapped to the margin width;
            // the grids start 6 units below it.
            if (pageNumber == 1 && title.Length > 0)
            {
                using (Font lvTitle = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold))
                {
                    SizeF lvSize = g.MeasureString(title, lvTitle, lvBounds.Width);
                    DrawText(g, title, lvTitle, new RectangleF(lvBounds.Left, lvY, lvBounds.Width, lvSize.Height), StringAlignment.Center);
                    lvY += lvSize.Height + 6;
                }
            }
            // Set once the fixed rows of any grid are drawn on this page. Until then the page is
            // not broken, so a grid always starts even when its header and first row do not fit.
            bool lvPrintedAny = false;
            while (gridIndex < grids.Count)
            {
                PrintGrid lvGrid = grids[gridIndex];
                // Scale only shrinks: a grid 1000 wide on a 750-wide margin prints at 0.75, so a
                // 20-high row takes 15. A narrower grid prints at 1.
                float lvScale = lvGrid.TotalWidth > lvBounds.Width ? (float)lvBounds.Width / lvGrid.TotalWidth : 1f;
                float lvFixedHeight = 0;
                foreach (PrintRow lvRow in lvGrid.FixedRows)
                {
                    lvFixedHeight += lvRow.Height * lvScale;
                }
                // Zero when the grid has no body rows left, as for a grid that has none at all.
                float lvFirstHeight = rowIndex < lvGrid.Rows.Count ? lvGrid.Rows[rowIndex].Height * lvScale : 0;
                // A further grid starts on a new page when its header and first row would not fit
                // below what is already printed.
                if (lvPrintedAny && lvY + lvFixedHeight + lvFirstHeight > lvBounds.Bottom)
                {
                    e.HasMorePages = true;
                    return;
                }
                // The header rows are drawn again on every page the grid continues on, because
                // each new page re-enters this loop at the same gridIndex.
                foreach (PrintRow lvRow in lvGrid.FixedRows)
                {
                    lvY = DrawRow(g, lvGrid, lvRow, lvBounds.Left, lvY, lvScale, true);
                }
                lvPrintedAny = true;
                while (rowIndex < lvGrid.Rows.Count)
                {
                    PrintRow lvRow = lvGrid.Rows[rowIndex];
                    float lvHeight = lvRow.Height * lvScale;
                    // A row that does not fit ends the page only when lvY is already past the top
                    // margin plus the header height (with 1 unit of slack), that is, when
                    // something besides the header is on the page. Otherwise the row is drawn
                    // anyway, so every page makes progress.
                    if (lvY + lvHeight > lvBounds.Bottom && lvY > lvBounds.Top + lvFixedHeight + 1)
                    {
                        e.HasMorePages = true;
                        return;
                    }
                    lvY = DrawRow(g, lvGrid, lvRow, lvBounds.Left, lvY, lvScale, false);
                    rowIndex++;
                    // A group break ends the page after this row, except after the very last row
                    // of the last grid, where no next page follows.
                    if (lvRow.BreakAfter && (rowIndex < lvGrid.Rows.Count || gridIndex < grids.Count - 1))
                    {
                        // The break came on this grid's last row, so the grid is left here,
                        // because the return below skips the advance at the end of the outer loop.
                        if (rowIndex >= lvGrid.Rows.Count)
                        {
                            gridIndex++;
                            rowIndex = 0;
                        }
                        e.HasMorePages = true;
                        return;
                    }
                }
                gridIndex++;
                rowIndex = 0;
                // Leaves 12 units of space between consecutive grids on the same page.
                lvY += 12;
            }
            // Reached only when every grid has been printed.
            e.HasMorePages = false;
        }

        /// <summary>
        /// Draws one row from left to right and returns the y just below it. Each cell's width is
        /// the sum of the scaled widths of the columns it spans, so x stays right when null slots
        /// are skipped.
        /// </summary>
        private static float DrawRow(Graphics g, PrintGrid grid, PrintRow row, float left, float y, float scale, bool isFixed)
        {
            float lvHeight = row.Height * scale;
            float lvX = left;
            // The font shrinks with the scale so the text keeps its proportion to the cells; it is
            // created for each row and disposed afterwards.
            using (Font lvFont = new Font(grid.Font.FontFamily, grid.Font.SizeInPoints * scale, row.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point))
            {
                for (int i = 0; i < row.Cells.Length; i++)
                {
                    PrintCell lvCell = row.Cells[i];
                    if (lvCell == null)
                    {
                        continue;
                    }
                    float lvWidth = 0;
                    for (int k = i; k < i + lvCell.Span; k++)
                    {
                        lvWidth += grid.Widths[k] * scale;
                    }
                    RectangleF lvRect = new RectangleF(lvX, y, lvWidth, lvHeight);
                    // Header cells get a grey fill, and all cells except banners get a grey
                    // border; banners print their text only.
                    if (isFixed && !row.IsBanner)
                    {
                        g.FillRectangle(Brushes.Gainsboro, lvRect);
                    }
                    if (!row.IsBanner)
                    {
                        g.DrawRectangle(Pens.Gray, lvRect.X, lvRect.Y, lvRect.Width, lvRect.Height);
                    }
                    // The text is inset 2 units on each side, and its width is kept at least 1.
                    DrawText(g, lvCell.Text ?? "", lvFont, new RectangleF(lvRect.X + 2, lvRect.Y, Math.Max(lvRect.Width - 4, 1), lvRect.Height), lvCell.Alignment);
                    lvX += lvWidth;
                }
            }
            return y + lvHeight;
        }
    
        /// <summary>
        /// One line of text cut to the width of <paramref name="area"/>, aligned in it and centred vertically. Drawn at a
        /// point: Mono's printer graphics drop text laid out in a rectangle.
        /// </summary>
        private static void DrawText(Graphics g, string text, Font font, RectangleF area, StringAlignment alignment)
        {
            // Carriage returns are dropped and line feeds become spaces, so the text stays on one
            // line.
            text = text.Replace("\r", "").Replace("\n", " ");
            // Removes the last character until the text fits; one character is always kept, even
            // when it is wider than the area.
            while (text.Length > 1 && g.MeasureString(text, font).Width > area.Width)
            {
                text = text.Substring(0, text.Length - 1);
            }
            SizeF lvSize = g.MeasureString(text, font);
            // Near, Center and Far place the measured text at the left, middle or right of the
            // area. A single character wider than the area can start left of it.
            float lvX = alignment == StringAlignment.Near ? area.Left : alignment == StringAlignment.Center ? area.Left + (area.Width - lvSize.Width) / 2 : area.Right - lvSize.Width;
            g.DrawString(text, font, Brushes.Black, lvX, area.Top + (area.Height - lvSize.Height) / 2);
        }
}
}

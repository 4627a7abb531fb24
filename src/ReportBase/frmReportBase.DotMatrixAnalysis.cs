/*
 * Renders the report grid as fixed-width text for a character printer or an on-screen text
 * preview, and saves the visible ribbon inputs as report parameters. Pd_DosPrinterAnalysis scales
 * each column's pixel width to a share of the character line, lays out the fixed header rows once
 * into a repeatable block, then streams the visible data rows. It adds page footers and repeats
 * that block on each new page when printing to a dot-matrix printer. The finished text goes either
 * to PrintStringToPrinter, which picks a printer through WMI or a print dialog, or to a modal
 * preview form. SaveParameters walks the ribbon and calls SetParameterRow for each savable item to
 * fill dsParameter. Unless a schedule is being built, it then posts dsParameter through the web
 * service.
 */
#region Using Directives

using System;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;
using C1.Win.C1Report;
using SystemClass;
using BrironexControls;
using GeneralClass;
using System.Management;

#endregion


namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        #region Dos Printer Analysis

        /// <summary>
        /// Builds the whole printout as one string and then prints or previews it. The fixed rows
        /// go into objBuilder and the visible data rows into objBuilder1. With IsPreview false it
        /// also adds the tear-off feeds and the COMP/COMP_OFF codes, which the preview leaves out.
        /// The thermal cut command is appended in both cases.
        /// </summary>
        private void Pd_DosPrinterAnalysis(C1OlapGrid dg, bool IsPreview)
        {
            //dg as collection
            int PageNo = 1;
            // LineNo counts the lines on the current page, including the company header, and
            // drives the page break at 65.
            int LineNo = 0;
            int AddSpaces = 0;
            // LineWidth is the usable character count. Every grid line is filled to LineWidth - 1
            // characters and every rule is LineWidth - 2 underscores.
            int LineWidth = NoOfCols;
            string s = "";
            string Str;

            // objBuilder holds the repeatable page header: title, footer label, rules and fixed
            // rows. objBuilder1 is the full output; it gets the company header once and a copy of
            // objBuilder again after each page break.
            System.Text.StringBuilder objBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder objBuilder1 = new System.Text.StringBuilder();
            // FixedPrintLine counts only the lines held in objBuilder, so a new page can restart
            // LineNo at the size of the repeated block.
            int FixedPrintLine = 0;
            decimal TotalWidth = new decimal(0);
            decimal PixelsPerChar = new decimal(0);
            int Chars = 0;
            int VisibleCols = 0;
            int ExtraChars = 0;
            // LoopColForExtraChar counts the visible columns already laid out in the current line,
            // so the first visible column can be found and given ExtraChars.
            int LoopColForExtraChar = 0;
            string suffixS = "";


            if (PrintCompress)
            {
                // Compressed print fits more characters per line; for NoOfCols 80 the width
                // becomes 136.
                LineWidth = (int)(NoOfCols * 1.7);
            }
            // The company header is kept apart in Str because it is written only once at the top
            // of the output, not after each page break.
            Str = GetCompanyHeader();
            // The page count starts at the header's own line count so the page break includes it.
            LineNo = NoOfLineInHeader;
            if (!IsPreview)
            {
                if (SystemClass.General.gblboolUseZeroTearFacility)
                {
                    // The same configured line count is read again at the end of the job.
                    int NoOfLineToMove = GeneralClass.BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                    int r = 0;
                    // The reverse feed is 36 per line to move: one ESC "j" 216 step per six lines
                    // (the quotient), then ESC "j" with the remainder. For example, 3 lines give
                    // 108 and 8 lines one step and 72, as many lines as are fed forward at the end.
                    int Steps = System.Math.DivRem(36 * NoOfLineToMove, 216, out r);
                    // This prepends the escape sequences and a line break to the company header,
                    // so the header is one line longer and LineNo has to count it.
                    Str = ((char)27).ToString() + "j" + ((char)r).ToString() + "\r\n" + Str;
                    for (int k = 0; k < Steps; k++)
                    {
                        Str = (char)27 + "j" + (char)216 + Str;
                    }
                    LineNo = LineNo + 1;
                }
            }
            // The page header block starts with a blank line. Every line added to objBuilder bumps
            // LineNo and FixedPrintLine together, which keeps FixedPrintLine equal to the block's
            // line count.
            objBuilder.AppendLine("");
            LineNo = LineNo + 1;
            FixedPrintLine = FixedPrintLine + 1;

            // When the header text already includes the report name it is used alone, so the name
            // is not printed twice.
            if (HeaderText.Contains(ReportName))
            {
                objBuilder.AppendLine(GetCenterAllignString(HeaderText.Trim()));
            }
            else
            {
                // Otherwise the name and header text are joined with a space and trimmed, so an
                // empty HeaderText leaves just the name.
                objBuilder.AppendLine(GetCenterAllignString((ReportName + " " + HeaderText).Trim()));
            }
            LineNo = LineNo + 1;
            FixedPrintLine = FixedPrintLine + 1;


            // The footer label is printed under the title only when it is non-empty, which is why
            // its line counters move inside the branch.
            if (lblFooter.Text != "")
            {
                objBuilder.AppendLine(lblFooter.Text);
                LineNo = LineNo + 1;
                FixedPrintLine = FixedPrintLine + 1;
            }

            objBuilder.AppendLine("");
            LineNo = LineNo + 1;
            FixedPrintLine = FixedPrintLine + 1;

            // A rule of LineWidth - 2 underscores, for example 78 on an 80-character line.
            objBuilder.Append("_".PadRight(LineWidth - 2, '_') + "\r\n");
            LineNo = LineNo + 1;
            FixedPrintLine = FixedPrintLine + 1;

            #region Calculating No of Char. for each col.
            //Calculating Total width of cols.

            for (int i = 0; i < dg.Cols.Count; i++)
            {
                // Columns with zero display width are hidden and take no space on paper; they are
                // left out of both the width total and the visible count.
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    TotalWidth = TotalWidth + dg.Cols[i].WidthDisplay;
                    VisibleCols = VisibleCols + 1;
                }
            }
            //Calculating No of px for 1 char.
            PixelsPerChar = TotalWidth / (LineWidth - 1);
            //Now calculate No of char for each col.
            for (int i = 0; i < dg.Cols.Count; i++)
            {
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    Chars = Chars + (int)(dg.Cols[i].WidthDisplay / PixelsPerChar);
                }
            }
            // Worked example: three visible columns of 100, 200 and 100 pixels on an 80-character
            // line. TotalWidth 400 gives PixelsPerChar 400/79, about 5.06. The columns truncate to
            // 19, 39 and 19 characters, and the 2 characters lost to truncation become ExtraChars.
            ExtraChars = (LineWidth - 1) - Chars;
            #endregion
            // Continue is the number of extra lines needed for fixed-row text that overflows its
            // column: 1 when some cell is longer than its width, 2 when some cell is longer than
            // twice its width. It only ever rises, keeps its value across fixed rows, and text
            // longer than three widths is cut.
            int Continue = 0;

            #region Fixed Row

            // Fixed rows form the column heading that is repeated on every page.
            for (int i = 0; i < dg.Rows.Fixed; i++)
            {
                s = "";
                // With a tree outline, MaximumLevel + 1 spaces are reserved in the header. This
                // matches the indent given to non-node data rows.
                if (dg.Tree.MaximumLevel > 0)
                {
                    AddSpaces = dg.Tree.MaximumLevel + 1;
                }
                LoopColForExtraChar = 0;

                #region Row Data

                for (int j = 0; j <= dg.Cols.Count - 1; j++)
                {
                    if (dg.Cols[j].WidthDisplay > 0)
                    {
                        // Each visible column is laid out the same way in every pass: its
                        // truncated width, minus one for the separating space (the counter is
                        // below VisibleCols for each visible column), plus ExtraChars on the first
                        // one. In the example above the widths become 20, 38 and 18 plus three
                        // spaces, which is 79 characters, or LineWidth - 1.
                        Chars = (int)(dg.Cols[j].WidthDisplay / PixelsPerChar);
                        if (LoopColForExtraChar < VisibleCols)
                        {
                            Chars = Chars - 1;
                            suffixS = " ";
                        }
                        else
                        {
                            suffixS = "";
                        }
                        if (LoopColForExtraChar == 0)
                        {
                            Chars = Chars + ExtraChars;
                        }
                        LoopColForExtraChar = LoopColForExtraChar + 1;

                        // A column whose width works out to zero or less prints nothing, not even
                        // its separator.
                        if (Chars > 0)
                        {
                            if (dg[i, j] != null)
                            {
                                // logic for Merge Column & Alignment
                                if (dg.Cols[j].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                    || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftTop
                                    || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom
                                    || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter)
                                {
                                    // The reserved indent comes out of this cell's width and is
                                    // written after the text. It is then cleared so only the first
                                    // left-aligned header cell written on the line gets it.
                                    Chars = Chars - AddSpaces;
                                    s = s + (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).PadRight(Chars).Substring(0, Chars) +
                                        "".PadRight(AddSpaces, ' ') + suffixS);
                                    AddSpaces = 0;

                                    // Overflowing text raises Continue so the rest prints on
                                    // continuation lines below. For width 10, a 15-character
                                    // caption needs 1 more line and a 22-character one needs 2.
                                    if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > Chars)
                                    {
                                        if (Continue == 1)
                                        {
                                            if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (Chars * 2))
                                            {
                                                Continue = 2;
                                            }
                                        }
                                        else if (Continue == 0)
                                        {
                                            Continue = BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (Chars * 2) ? 2 : 1;
                                        }
                                    }

                                }
                                else
                                {
                                    // A right- or centre-aligned header cell that spans several
                                    // columns is printed once, at the leftmost column of the span,
                                    // as a caption centred over the next row's values in those
                                    // columns. The other columns of the span add nothing to the
                                    // line.
                                    CellRange rgCellRange = dg.GetMergedRange(i, j, false);
                                    if (!rgCellRange.IsSingleCell && rgCellRange.LeftCol != rgCellRange.RightCol)
                                    {
                                        if (j == rgCellRange.LeftCol)
                                        {
                                            string s1 = "";
                                            string s2 = "";
                                            // s1 is the row below (i + 1) as it would print across
                                            // the span, each column cut to the current column's
                                            // width Chars. It is never printed; it only gives the
                                            // target length and the positions of any '|' for the
                                            // caption.
                                            for (int k = rgCellRange.LeftCol; k <= rgCellRange.RightCol; k++)
                                            {
                                                if (dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftTop
                                                   || dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom
                                                   || dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter)
                                                {
                                                    s1 = s1 + dg.GetDataDisplay(i + 1, k).ToString().PadRight(Chars).Substring(0, Chars) + suffixS;
                                                }
                                                else
                                                {
                                                    s1 = s1 + dg.GetDataDisplay(i + 1, k).ToString().PadLeft(Chars).Substring(0, Chars) + suffixS;
                                                }
                                            }
                                            // The caption is first cut to the current column's
                                            // width, so a long caption is shortened before
                                            // centring.
                                            s2 = dg.GetDataDisplay(i, j).ToString().PadLeft(Chars).Substring(0, Chars) + suffixS;
                                            // m is the exact half of the length gap and Centre its
                                            // truncated half, so m - Centre is 0.5 exactly when
                                            // the gap is odd. Gap 28: 14 spaces on each side give
                                            // s1's length. Gap 29: 14 on each side plus suffixS, a
                                            // space, makes up the odd character.
                                            decimal m = BrironexConvert.ToDecimal(s1.Length - s2.Length) / 2;
                                            int Centre = (s1.Length - s2.Length) / 2;
                                            if (m - Centre > 0)
                                            {
                                                s2 = ("").PadLeft((Centre > 0 ? Centre : 0), ' ') + s2.Replace("|", "") + ("").PadRight((Centre > 0 ? Centre : 0), ' ') + suffixS;
                                            }
                                            else
                                            {
                                                // For an even gap, each '|' found in s1 after its
                                                // first character is inserted into the caption at
                                                // the same index. The caption is then cut or padded
                                                // to s1's length so the span keeps its width.
                                                s2 = ("").PadLeft((Centre > 0 ? Centre : 0), ' ') + s2.Replace("|", "") + ("").PadRight((Centre > 0 ? Centre : 0), ' ');
                                                int Location = 0;
                                                while (s1 != "")
                                                {
                                                    if (s1.IndexOf("|", Location) > 0)
                                                    {
                                                        s2 = s2.Insert(s1.IndexOf("|", Location), "|");
                                                        Location = s1.IndexOf("|", Location) + 1;
                                                    }
                                                    else
                                                    {
                                                        if (s2.Length > s1.Length)
                                                        {
                                                            s2 = s2.Substring(0, s1.Length);
                                                        }
                                                        else if (s2.Length < s1.Length)
                                                        {
                                                            s2 = s2 + ("").PadRight((s1.Length - s2.Length > 0 ? s1.Length - s2.Length : 0), ' ');
                                                        }
                                                        s1 = "";
                                                    }
                                                }
                                            }
                                            s = s + s2;
                                        }
                                    }
                                    else
                                    {
                                        // Single-column right- or centre-aligned header text is
                                        // right-justified and cut to width, with the same overflow
                                        // count as the left-aligned branch.
                                        s = s + dg.GetDataDisplay(i, j).ToString().PadLeft(Chars).Substring(0, Chars) + suffixS;
                                        if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > Chars)
                                        {
                                            if (Continue == 1)
                                            {
                                                if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (Chars * 2))
                                                {
                                                    Continue = 2;
                                                }
                                            }
                                            else if (Continue == 0)
                                            {
                                                Continue = BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (Chars * 2) ? 2 : 1;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A null header cell prints as blanks of its width, keeping the
                                // later columns in place.
                                s = s + (" ").PadRight(Chars).Substring(0, Chars) + suffixS;
                            }
                        }
                    }
                }
                #endregion
                // Each header line ends in CRLF and is counted in both counters.
                objBuilder.Append(s.Substring(0, s.Length) + "\r\n");
                FixedPrintLine = FixedPrintLine + 1;
                LineNo = LineNo + 1;

                // Continuation lines repeat the same column layout for the same fixed row i,
                // printing slice j of each overflowing text.
                if (Continue > 0)
                {
                    for (int j = 1; j <= Continue; j++)
                    {
                        s = "";
                        LoopColForExtraChar = 0;

                        #region Row Data

                        for (int k = 0; k <= dg.Cols.Count - 1; k++)
                        {
                            if (dg.Cols[k].WidthDisplay > 0)
                            {
                                Chars = (int)(dg.Cols[k].WidthDisplay / PixelsPerChar);
                                if (LoopColForExtraChar < VisibleCols)
                                {
                                    Chars = Chars - 1;
                                    suffixS = " ";
                                }
                                else
                                {
                                    suffixS = "";
                                }
                                if (LoopColForExtraChar == 0)
                                {
                                    Chars = Chars + ExtraChars;
                                }
                                LoopColForExtraChar = LoopColForExtraChar + 1;

                                if (Chars > 0)
                                {
                                    if (dg[i, k] != null)
                                    {
                                        CellRange rgCellRange = dg.GetMergedRange(i, k, false);
                                        if (rgCellRange.IsSingleCell || rgCellRange.LeftCol == rgCellRange.RightCol)
                                        {
                                            // logic for Merge Column & Alignment
                                            if (dg.Cols[k].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                                || dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftTop
                                                || dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom
                                                || dg.Cols[k].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter)
                                            {
                                                Chars = Chars - AddSpaces;
                                                // Slice j is characters Chars*j up to Chars*(j+1) of
                                                // the text, padded to that length. With Chars 10,
                                                // 'Opening Balance Amount' prints 'Opening Ba', then
                                                // 'lance Amou', then 'nt' followed by blanks.
                                                s = s + (BrironexConvert.ToString(dg.GetDataDisplay(i, k)).PadRight(Chars * (j + 1), ' ').Substring(Chars * j, Chars) +
                                                    "".PadRight(AddSpaces, ' ') + suffixS);
                                                AddSpaces = 0;
                                            }
                                            else
                                            {
                                                // Right-aligned slices are trimmed and
                                                // right-justified, so a short last slice sits at the
                                                // right edge of the column.
                                                s = s + dg.GetDataDisplay(i, k).ToString().PadRight(Chars * (j + 1)).Substring(Chars * j, Chars).Trim().PadLeft(Chars, ' ') + suffixS;
                                            }
                                        }
                                        else
                                        {
                                            // Merged header cells write only blanks of their width
                                            // on continuation lines.
                                            s = s + (" ").PadRight(Chars).Substring(0, Chars) + suffixS;
                                        }
                                    }
                                    else
                                    {
                                        s = s + (" ").PadRight(Chars).Substring(0, Chars) + suffixS;
                                    }
                                }
                            }
                        }
                        #endregion

                        objBuilder.Append(s.Substring(0, s.Length) + "\r\n");
                        FixedPrintLine = FixedPrintLine + 1;
                        LineNo = LineNo + 1;
                    }
                }
            }
            #endregion
            // Closing rule of the header block. The block is now complete and is copied into the
            // output here and again after each page break.
            objBuilder.Append("_".PadRight(LineWidth - 2, '_') + "\r\n");
            FixedPrintLine = FixedPrintLine + 1;
            LineNo = LineNo + 1;

            #region Preview
            //For Printing Selected Text in Thermal Printer
            objBuilder1.Append(Str);
            // COMP is written after the company header and before the header block; COMP_OFF is
            // written near the end, so only the text between them is framed by these codes.
            if (!IsPreview && PrintCompress)
            {
                objBuilder1.Append(COMP);
            }
            objBuilder1.Append(objBuilder);
            #endregion

            #region Row Content
            // Data rows start after the fixed rows. Hidden rows are skipped and do not count
            // toward the page.
            for (int i = dg.Rows.Fixed; i <= dg.Rows.Count - 1; i++)
            {
                if (dg.Rows[i].IsVisible == true)
                {
                    s = "";
                    // AddSpaces and the column counter reset for each row, because indentation
                    // depends on each row's own tree level.
                    AddSpaces = 0;
                    LoopColForExtraChar = 0;
                    for (int j = 0; j < dg.Cols.Count; j++)
                    {
                        if (dg.Cols[j].WidthDisplay > 0)
                        {
                            // Same width rule as the header rows, so data columns sit under their
                            // headings.
                            Chars = (int)(dg.Cols[j].WidthDisplay / PixelsPerChar);
                            if (LoopColForExtraChar < VisibleCols)
                            {
                                Chars = Chars - 1;
                                suffixS = " ";
                            }
                            else
                            {
                                suffixS = "";
                            }
                            if (LoopColForExtraChar == 0)
                            {
                                Chars = Chars + ExtraChars;
                            }
                            LoopColForExtraChar = LoopColForExtraChar + 1;


                            // A data cell spanning several columns is printed once at its leftmost
                            // column, widened by the truncated widths of the other spanned columns
                            // without their -1. That equals their widths plus separators in the
                            // normal layout, so the line length is unchanged. The rest of the span
                            // get Chars 0 and print nothing, though they still advance the column
                            // counter.
                            CellRange rgCellRange = dg.GetMergedRange(i, j, false);
                            if (!rgCellRange.IsSingleCell && rgCellRange.LeftCol != rgCellRange.RightCol)
                            {
                                if (j == rgCellRange.LeftCol)
                                {
                                    for (int k = rgCellRange.LeftCol + 1; k <= rgCellRange.RightCol; k++)
                                    {
                                        Chars = Chars + (int)(dg.Cols[k].WidthDisplay / PixelsPerChar);
                                    }
                                }
                                else
                                {
                                    Chars = 0;
                                }
                            }

                            if (Chars > 0)
                            {
                                if (dg[i, j] != null)
                                {
                                    // logic for Merge Column & Alignment
                                    if (dg.Cols[j].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                       || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftTop
                                       || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom
                                       || dg.Cols[j].TextAlign == C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter)
                                    {
                                        // Only the first cell written on the line gets the indent:
                                        // node rows by their own level, other rows by MaximumLevel
                                        // + 1 when the grid has a tree. The indent comes out of
                                        // that cell's width, so the line length is unchanged.
                                        if (s == "")
                                        {
                                            if (dg.Rows[i].IsNode)
                                            {
                                                AddSpaces = dg.Rows[i].Node.Level;
                                            }
                                            else if (dg.Tree.MaximumLevel > 0)
                                            {
                                                AddSpaces = dg.Tree.MaximumLevel + 1;
                                            }
                                            s = "".PadRight(AddSpaces, ' ');
                                            Chars = Chars - AddSpaces;
                                        }

                                        s = s + (dg.GetDataDisplay(i, j).ToString().PadRight(Chars).Substring(0, Chars) + suffixS);
                                        AddSpaces = 0;
                                    }
                                    else
                                    {
                                        // Other alignments are right-justified and cut to width.
                                        s = s + dg.GetDataDisplay(i, j).ToString().PadLeft(Chars).Substring(0, Chars) + suffixS;
                                    }
                                }
                                else
                                {
                                    // An empty cell keeps its width in blanks so the following
                                    // columns stay aligned.
                                    s = s + ("").PadRight(Chars).Substring(0, Chars) + suffixS;
                                }
                            }
                        }
                    }
                    // Data rows go straight to objBuilder1 and count only toward LineNo.
                    objBuilder1.Append(s.Substring(0, s.Length) + "\r\n");
                    LineNo = LineNo + 1;

                    #region Multiple No Of Page

                    // On a dot-matrix job a page ends when LineNo reaches 65. It gets a rule, a
                    // footer line, blank lines, an optional 'Continued On' line, and then the
                    // header block again for the next page.
                    if (IsDotMatrix && LineNo == 65)
                    {
                        objBuilder1.AppendLine("_".PadRight(LineWidth - 2, '_'));
                        // The footer depends on PrintDate, PrintTime and PrintPageNo. The date is
                        // entry 10 and the time entry 107 of the current moment's format list.
                        // With PrintTime but no PrintDate, no time is printed.
                        if (PrintDate && PrintPageNo && PrintTime)
                        {
                            objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNo);
                        }
                        else if (PrintDate && PrintTime)
                        {
                            objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107]);
                        }
                        else if (PrintDate && PrintPageNo)
                        {
                            objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNo);
                        }
                        else if (PrintDate)
                        {
                            objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10]);
                        }
                        else if (PrintPageNo)
                        {
                            objBuilder1.AppendLine("Page No:" + PageNo);
                        }
                        else
                        {
                            objBuilder1.AppendLine("");
                        }

                        objBuilder1.AppendLine("");
                        PageNo = PageNo + 1;
                        // The check for more rows counts hidden rows too.
                        if (i + 1 < dg.Rows.Count)
                        {
                            if (PrintPageNo)
                            {
                                // The notice is right-justified to LineWidth - 1; for page 2 it
                                // reads 'Continued On 2.......'.
                                objBuilder1.AppendLine(("Continued On " + PageNo + ".......").PadLeft(LineWidth - 1));
                            }
                        }
                        else
                        {
                            objBuilder1.AppendLine("");
                        }
                        objBuilder1.AppendLine("");
                        objBuilder1.AppendLine("");
                        objBuilder1.AppendLine("");
                        if (i + 1 < dg.Rows.Count)
                        {
                            // The new page starts with the header block only, not the company
                            // header, so LineNo restarts at FixedPrintLine.
                            objBuilder1.Append(objBuilder);
                            LineNo = FixedPrintLine;
                        }
                    }
                    #endregion
                }
            }
            if (IsDotMatrix)
            {
                if (LineNo <= 66)
                {
                    for (int i = LineNo; i < 65; i++)
                    {
                        objBuilder1.AppendLine("");
                    }
                    objBuilder1.AppendLine("_".PadRight(LineWidth - 2, '_'));
                    if (PrintDate && PrintPageNo && PrintTime)
                    {
                        objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNo);
                    }
                    else if (PrintDate && PrintTime)
                    {
                        objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107]);
                    }
                    else if (PrintDate && PrintPageNo)
                    {
                        objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNo);
                    }
                    else if (PrintDate)
                    {
                        objBuilder1.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10]);
                    }
                    else if (PrintPageNo)
                    {
                        objBuilder1.AppendLine("Page No:" + PageNo);
                    }
                    else
                    {
                        objBuilder1.AppendLine("");
                    }
                    objBuilder1.AppendLine("");
                    objBuilder1.AppendLine("");
                    objBuilder1.AppendLine("");
                    objBuilder1.AppendLine("");
                    objBuilder1.AppendLine("");
                }
            }
            #endregion

            #region Tear Facility
            // Runs only for a real print, under the same condition that added the reverse feed to
            // Str.
            if (!IsPreview && SystemClass.General.gblboolUseZeroTearFacility)
            {
                for (int q = GeneralClass.BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward), r = 0; r < q; r++)
                {
                    objBuilder1.Append("\r\n");
                }
            }
            #endregion

            // COMP_OFF is written only when COMP was written at the start, under the same
            // condition.
            if (!IsPreview && PrintCompress)
            {
                objBuilder1.Append(COMP_OFF);
            }
            if (IsThermal)
            {
                // CutCommand is a list of decimal character codes joined by '+'; each part before
                // a '+' is converted to the character with that code. For '1+2+3', the characters
                // with codes 1 and 2 are appended and then the text '3' as written. A string that
                // starts with '+' is also appended as written.
                string Command = CutCommand;
                int z = 0;
                while (Command != "")
                {
                    z = Command.IndexOf("+");
                    if (z > 0)
                    {
                        objBuilder1.Append(BrironexConvert.ToString((char)(BrironexConvert.ToInt32(Command.Substring(0, z)))));
                        Command = Command.Substring(z + 1);
                    }
                    else
                    {
                        objBuilder1.Append(BrironexConvert.ToString(Command));
                        Command = "";
                    }
                }
            }
            #region Printing
            // A real print sends the whole text in one call. A preview shows it in the Report
            // form's text box instead of its print preview control, modally, and disposes the form
            // when it closes.
            if (IsPreview == false)
            {
                PrintStringToPrinter(objBuilder1.ToString());
            }
            else
            {
                BaseForms.Report objReport = new BaseForms.Report();
                objReport.txtDosPreview.Text = BrironexConvert.ToString(objBuilder1);
                objReport.c1PrintPreviewControl1.Visible = false;
                objReport.txtDosPreview.Visible = true;
                objReport.ShowDialog(this);
                objReport.Dispose();
                objReport = null;
            }

            #endregion
        }

        /// <summary>
        /// Picks a printer and hands it the text through RawPrinterHelper. It uses the configured
        /// name in gblstrDotMatrixPort, or else the Windows default printer, and falls back to a
        /// print dialog when the name is empty or matches no installed printer.
        /// </summary>
        private void PrintStringToPrinter(String PrintString)
        {
            int flg = 0;
            // Win32_Printer lists the installed printers through WMI; each Get() call runs the
            // query again.
            System.Management.ManagementObjectSearcher objMOS = new System.Management.ManagementObjectSearcher("Select * From Win32_Printer");
            string s = SystemClass.General.gblstrDotMatrixPort;// this printer name we get from Setting form 
            if (s == "")// mean option Auto is enable
            {
                if (SystemClass.General.gblstrDotMatrixPort == "" || SystemClass.General.gblstrDotMatrixPort == "LPT1")
                {
                    // If more than one printer reports Default, the last one found is used.
                    foreach (System.Management.ManagementObject objMgmt in objMOS.Get())
                    {
                        if (GeneralClass.BrironexConvert.ToBoolean(objMgmt.GetPropertyValue("Default")))
                        {
                            s = objMgmt.GetPropertyValue("Name").ToString();
                        }
                    }
                }
                else
                {
                    s = SystemClass.General.gblstrDotMatrixPort;
                }
            }
            if (s != "")
            {
                // flg counts the installed printers whose Name equals s exactly; the comparison is
                // case-sensitive.
                foreach (System.Management.ManagementObject objMgmt in objMOS.Get())
                {
                    if (s == objMgmt.GetPropertyValue("Name").ToString())
                    {
                        flg = flg + 1;
                    }
                }
            }
            // If the dialog is cancelled, s keeps its earlier value, so an unmatched configured
            // name is still used. The error shows only when no name was found at all.
            if (flg == 0 || s == "")
            {
                System.Windows.Forms.PrintDialog dlgSettings = new System.Windows.Forms.PrintDialog();
                if (DialogResult.OK == dlgSettings.ShowDialog())
                {
                    s = dlgSettings.PrinterSettings.PrinterName;
                }
            }
            if (s != "")
            {
                RawPrinterHelper.SendStringToPrinter(s, PrintString);
            }
            else
            {
                // Nothing is printed when no printer name is known.
                SystemClass.GlobalError.Show("PrnNtPossi");
            }
        }



        #endregion

        #region Report Parameter
        /// <summary>
        /// Saves the current ribbon selections as report parameters. dsParameter is cleared, then
        /// one row is added for each visible, named, savable item in the visible groups of visible
        /// tabs.
        /// </summary>
        public void SaveParameters()
        {

            dsParameter.Clear();
            foreach (RibbonTab tab in rbnBase.Tabs)
            {
                if (tab.Visible == true)
                {
                    foreach (RibbonGroup grp in tab.Groups)
                    {
                        if (grp.Visible == true)
                        {
                            // The item's type decides how its value becomes text. Only the first
                            // matching type in this chain is used, so each item yields at most one
                            // row.
                            foreach (RibbonItem item in grp.Items)
                            {
                                if (item.Visible == true && GeneralClass.BrironexConvert.ToString(item.Name) != "")
                                {
                                    if (item is BrironexRibbonCheckBox)
                                    {
                                        if (((BrironexRibbonCheckBox)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexRibbonCheckBox)item).Checked));
                                        }
                                    }
                                    else if (item is BrironexRibbonTextBox)
                                    {
                                        if (((BrironexRibbonTextBox)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, ((BrironexRibbonTextBox)item).Text);
                                        }
                                    }
                                    else if (item is BrironexRibbonComboBox)
                                    {
                                        if (((BrironexRibbonComboBox)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexRibbonComboBox)item).Text));
                                        }
                                    }
                                    else if (item is BrironexComboBoxHost)
                                    {
                                        if (((BrironexComboBoxHost)item).IsSave)
                                        {
                                            // A combo with a ValueMember stores its SelectedValue;
                                            // otherwise it stores its SelectedItem converted to
                                            // text.
                                            if (((BrironexComboBoxHost)item).ValueMember != "")
                                            {
                                                SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexComboBoxHost)item).SelectedValue));
                                            }
                                            else
                                            {
                                                SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexComboBoxHost)item).SelectedItem));
                                            }
                                        }
                                    }
                                    else if (item is BrironexRadioButtonHost)
                                    {
                                        if (((BrironexRadioButtonHost)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexRadioButtonHost)item).Checked));
                                        }
                                    }
                                    else if (item is BrironexRibbonToggleButton)
                                    {
                                        if (((BrironexRibbonToggleButton)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexRibbonToggleButton)item).Pressed));
                                        }
                                    }
                                    else if (item is BrironexCheckBoxHost)
                                    {
                                        if (((BrironexCheckBoxHost)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexCheckBoxHost)item).Checked));
                                        }
                                    }
                                    else if (item is BrironexTextBoxHost)
                                    {
                                        // Text box hosts are also saved while scheduling, even
                                        // when IsSave is false.
                                        if (ToScheduleReport || ((BrironexTextBoxHost)item).IsSave)
                                        {
                                            SetParameterRow(item.Name, BrironexConvert.ToString(((BrironexTextBoxHost)item).Text));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A scheduled report also records which ribbon tab is selected, under the name
            // TabIndex.
            if (ToScheduleReport)
            {
                SetParameterRow("TabIndex", rbnBase.SelectedTabIndex.ToString());
            }
            // Only the interactive case posts the rows through wsSetRptParameter; when scheduling
            // they are only collected in dsParameter.
            if (!ToScheduleReport)
            {
                objwsGeneral.wsSetRptParameter(dsParameter);
            }
        }

        /// <summary>
        /// Appends one parameter row to dsParameter.Tables[0], which needs ReptName, ParameterName,
        /// ParameterValue and FKUserID columns. The report key is RptName plus a view suffix and an
        /// optional schedule suffix: RptName 'Stock', ViewType 'A' and scheduling give
        /// 'StockAnalysisSchedule'. Any ViewType other than 'A' or 'P' adds no view suffix. Rows
        /// are not checked for duplicates.
        /// </summary>
        private void SetParameterRow(string rgbItemName, string rgbItemValue)
        {
            DataRow thisRow = dsParameter.Tables[0].NewRow();
            thisRow["ReptName"] = RptName + (ViewType == 'A' ? "Analysis" : (ViewType == 'P' ? "Preview" : "")) + (ToScheduleReport ? "Schedule" : "");
            thisRow["ParameterName"] = rgbItemName;
            thisRow["ParameterValue"] = rgbItemValue;
            thisRow["FKUserID"] = SystemClass.General.gblstrUserID;
            dsParameter.Tables[0].Rows.Add(thisRow);
        }
        /// <summary>
        /// Same row layout for a caller-supplied DataSet, keyed 'RptGraph' + RptName + optional
        /// 'Schedule' with no view suffix. For example, RptName 'Stock' without scheduling gives
        /// 'RptGraphStock'.
        /// </summary>
        private void SetParameterRow(DataSet ds, string rgbItemName, string rgbItemValue)
        {
            DataRow thisRow = ds.Tables[0].NewRow();
            thisRow["ReptName"] = "RptGraph" + RptName + (ToScheduleReport ? "Schedule" : "");
            thisRow["ParameterName"] = rgbItemName;
            thisRow["ParameterValue"] = rgbItemValue;
            thisRow["FKUserID"] = SystemClass.General.gblstrUserID;
            ds.Tables[0].Rows.Add(thisRow);
        }
        #endregion

    }
}

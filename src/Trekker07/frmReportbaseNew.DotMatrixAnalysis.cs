/*
 * Turns the visible contents of a C1 OLAP grid into fixed-width plain text for a dot-matrix or
 * thermal printer, or shows that text in a preview dialog. It also holds the report form's filter
 * button handlers. Pd_DosPrinterAnalysis scales each visible column's display width to a character
 * count, builds a header block from the title, the footer label, rules and the grid's fixed rows,
 * and then appends the data rows. On dot-matrix output it closes a page with a footer every 65
 * lines and repeats the header block. PrintStringToPrinter finds a Windows printer through WMI or
 * a print dialog and hands it the finished text. The filter handlers open selection forms and copy
 * their results back into the form's shared filter fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Runtime.InteropServices;
using BaseForms;
using BrironexControls;
using GeneralClass;
using C1.C1Report;
using C1.Win.C1FlexGrid;
using C1.Win.Olap;
namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        #region -- Old Report Implimentation --

        /// <summary>
        /// Writes every visible column of dg, the fixed rows as a header and the visible scrollable
        /// rows as data. With IsPreview true the text is shown in a Report dialog and not printed.
        /// Preview also leaves out the zero-tear feeds and the compress codes, but the thermal cut
        /// codes are still added.
        /// </summary>
        private void Pd_DosPrinterAnalysis(C1OlapGrid dg, Boolean IsPreview)
        {
            // PageNo is printed in footers and goes up after each page break. NoOfLinesPrinted
            // counts only the lines in retString, the header block that is repeated on every page.
            // TotalLines counts every line on the current page and drives the 65-line page break.
            int PageNo = 1;
            int NoOfLinesPrinted = 0;
            int TreeIndent = 0;
            // TotalPrintWidth is the number of characters per line. Rules use TotalPrintWidth - 2
            // characters, and grid rows are sized to fill TotalPrintWidth - 1.
            int TotalPrintWidth = NoOfCols;
            string strRow = "";
            string strHeader;

            StringBuilder retString = new StringBuilder();
            StringBuilder PrintString = new StringBuilder();
            int TotalLines = 0;

            decimal ACTUALRATIO = 0, GridWidth = 0;
            int PRINTRATIO = 0;
            int EXTRACOLS = 0;
            int WIDTHCOUNT = 0;
            int WIDTHADJUST = 0;
            string strSeparator = "";

            if (PrintCompress)
            {
                // Compressed print fits about 1.7 times as many characters on a line. For example,
                // NoOfCols 80 gives (int)136.0 = 136.
                TotalPrintWidth = (int)(NoOfCols*1.7);
            }
            strHeader = GetCompanyHeader();

            // The company header is taken to fill NoOfLineInHeader lines. That header appears only
            // on the first page, so the count is not restored after a page break.
            TotalLines = NoOfLineInHeader;

            if (!IsPreview)
            {
                if (SystemClass.General.gblboolUseZeroTearFacility)
                {
                    // The same configured line count is used again at the end to feed the paper
                    // forward, so the reverse feed here and that forward feed match.
                    int NoOfLines = GeneralClass.BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                    int RemainderPixel;
                    // The reverse feed is 36 per configured line: one ESC "j" 216 step per six
                    // lines (the quotient), then ESC "j" with the remainder. For example, 10 lines
                    // give 360, one 216 step and 144, the same ten lines fed forward at the end.
                    int Steps = Math.DivRem(36 * NoOfLines, 216, out RemainderPixel);
                    // The ESC "j" sequences go in front of the company header so they reach the
                    // printer first. The extra CRLF adds one line, and TotalLines counts it.
                    strHeader = (char)27 + "j" + (char)RemainderPixel + "\r\n" + strHeader;
                    for (int k = 0; k < Steps; k++)
                    {
                        strHeader = (char)27 + "j" + 'Ø' + strHeader;
                    }
                    TotalLines += 1;
                }
            }
            // From here every line goes into retString and is counted in NoOfLinesPrinted, because
            // retString is appended again at the top of each later page.
            retString.AppendLine("");
            TotalLines += 1;
            NoOfLinesPrinted += 1;

            // When HeaderText already holds the report name, it is printed alone. Otherwise the
            // name is put in front. For example, ReportName "Sales" with HeaderText "April" is
            // centred as "Sales April".
            if (HeaderText.Contains(ReportName))
            {
                retString.AppendLine(GetCenterAllignString(HeaderText.Trim()));
            }
            else
            {
                retString.AppendLine(GetCenterAllignString((ReportName +" "+ HeaderText).Trim()));                
            }
            TotalLines += 1;
            NoOfLinesPrinted += 1;

            // The footer label takes a line under the title only when it has text. An empty label
            // adds no line and no count.
            if (lblFooter.Text != "")
            {
                retString.AppendLine(lblFooter.Text);
                TotalLines += 1;
                NoOfLinesPrinted += 1;
            }

            retString.AppendLine("");
            TotalLines += 1;
            NoOfLinesPrinted += 1;
            // "_".PadRight(n, '_') yields n underscores. With TotalPrintWidth 80 the rule is 78
            // characters long.
            retString.Append("_".PadRight(TotalPrintWidth - 2, '_') + "\r\n");
            TotalLines += 1;
            NoOfLinesPrinted += 1;

            //-----------LOGIC TO COMPRESS PRINT----------*****************-------------
            for (int i = 0; i < dg.Cols.Count; i++)
            {
                // A column is visible only when WidthDisplay is positive. Every loop below uses
                // this same test, so hidden columns never take up space. WIDTHCOUNT is the number
                // of visible columns.
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    GridWidth = GridWidth + dg.Cols[i].WidthDisplay;
                    WIDTHCOUNT += 1;
                }
            }
            // ACTUALRATIO is the number of grid width units per printed character. Visible widths
            // totalling 900 across 91 usable characters (TotalPrintWidth 92) give about 9.89
            // units per character. If every column is hidden, GridWidth is zero, so ACTUALRATIO is
            // zero and the divisions below would throw.
            ACTUALRATIO = GridWidth / (TotalPrintWidth - 1);
            for (int i = 0; i < dg.Cols.Count; i++)
            {
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    PRINTRATIO += (int)(dg.Cols[i].WidthDisplay / ACTUALRATIO);
                }
            }
            // EXTRACOLS is the width lost when each column's share is truncated, and it is given
            // to the first visible column so rows fill the line. For example, widths 250, 250 and
            // 100 with TotalPrintWidth 81 give a ratio of 600/80 = 7.5. The shares are 33, 33 and
            // 13, which sum to 79, so EXTRACOLS = 80 - 79 = 1.
            EXTRACOLS = TotalPrintWidth - 1 - PRINTRATIO;
            //------------------END OF LOGIC---------------

            int MultiLines = 0;

            //-------------------FIXED ROWS---------------------------

            for (int i = 0; i < dg.Rows.Fixed; i++)
            {
                // Each fixed row gives one main line, built in strRow, and possibly continuation
                // lines after it.
                strRow = "";

                // When the grid has tree levels, fixed rows keep MaximumLevel + 1 blanks after the
                // first left-aligned cell. That cell's width is cut by the same amount so the line
                // length does not change. TreeIndent is then set to zero, so later cells on the
                // row get no indent.
                if (dg.Tree.MaximumLevel > 0)
                {
                    TreeIndent = (dg.Tree.MaximumLevel + 1);
                }

                // WIDTHADJUST counts the visible columns already placed on this line. It is zero
                // only for the first visible column, which is the one that receives EXTRACOLS.
                WIDTHADJUST = 0;
                for (int j = 0; j <= dg.Cols.Count - 1; j++)
                {
                    if (dg.Cols[j].WidthDisplay > 0)
                    {
                        PRINTRATIO = (int)(dg.Cols[j].WidthDisplay / ACTUALRATIO);
                        // WIDTHADJUST is tested before it is increased, so during this loop it
                        // runs from 0 to WIDTHCOUNT - 1. A column in this branch gives up one
                        // character for its trailing space separator.
                        if (WIDTHADJUST < WIDTHCOUNT)
                        {
                            PRINTRATIO -= 1;
                            strSeparator = " ";
                        }
                        else
                        {
                            strSeparator = "";
                        }

                        if (WIDTHADJUST == 0)
                        {
                            PRINTRATIO += EXTRACOLS;
                        }
                        WIDTHADJUST += 1;

                        // A column whose scaled width ends at zero or below adds nothing to the
                        // line, not even a separator.
                        if (PRINTRATIO > 0)
                        {
                            // A null cell prints as blanks of the column's width, so the columns
                            // after it stay aligned.
                            if (dg[i, j] != null)
                            {
                                // Left-aligned columns, and columns whose fixed alignment is
                                // GeneralCenter, pad on the right. All other single cells pad on
                                // the left, which right-aligns numbers and captions.
                                if (dg.Cols[j].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftTop
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftBottom
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftCenter)
                                {
                                    PRINTRATIO -= TreeIndent;
                                    // PadRight followed by Substring(0, PRINTRATIO) always yields
                                    // exactly PRINTRATIO characters. Longer text is cut here and
                                    // its remainder goes on the continuation lines.
                                    strRow = strRow + BrironexConvert.ToString(dg.GetDataDisplay(i, j)).PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + "".PadRight(TreeIndent, ' ') + strSeparator;
                                    TreeIndent = 0;
                                    // Text longer than the column turns on continuation lines.
                                    // MultiLines is 1 when the text overflows once, and 2 when it
                                    // is more than twice the width. No more than two extra lines
                                    // are ever printed.
                                    if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > PRINTRATIO)
                                    {
                                        if (MultiLines == 1 && BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (PRINTRATIO * 2))
                                        {
                                            MultiLines = 2;
                                        }
                                        else if (MultiLines == 0)
                                        {
                                            MultiLines = BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (PRINTRATIO * 2) ? 2 : 1;
                                        }
                                    }
                                }
                                else
                                {
                                    // A caption merged across several columns is written only when
                                    // j is the range's leftmost column. The other columns in the
                                    // range add nothing to the main line.
                                    CellRange rng = dg.GetMergedRange(i, j, false);
                                    if (rng.IsSingleCell == false && rng.LeftCol != rng.RightCol)
                                    {
                                        if (j == rng.LeftCol)
                                        {
                                            // strOneLineUp rebuilds the row below (i + 1) for the
                                            // columns under the merged caption. Each cell is cut
                                            // to the current PRINTRATIO, so its length sets the
                                            // span that the caption is centred across.
                                            string strOneLineUp = "";
                                            string strStringMerged = "";
                                            for (int k = rng.LeftCol; k <= rng.RightCol; k++)
                                            {
                                                if (dg.Cols[k].TextAlign == TextAlignEnum.LeftTop
                                                    || dg.Cols[k].TextAlign == TextAlignEnum.LeftBottom
                                                    || dg.Cols[k].TextAlign == TextAlignEnum.LeftCenter)
                                                {
                                                    strOneLineUp = strOneLineUp
                                                        + dg.GetDataDisplay(i + 1, k).ToString().PadRight(PRINTRATIO).Substring(0, PRINTRATIO)
                                                        + strSeparator;
                                                }
                                                else
                                                {
                                                    strOneLineUp = strOneLineUp
                                                        + dg.GetDataDisplay(i + 1, k).ToString().PadLeft(PRINTRATIO).Substring(0, PRINTRATIO)
                                                        + strSeparator;
                                                }
                                            }
                                            // The caption is first right-aligned in a single
                                            // column's width. The spaces computed next then centre
                                            // it over the whole span in strOneLineUp.
                                            strStringMerged = dg.GetDataDisplay(i, j).ToString().PadLeft(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;

                                            // The decimal and integer halves of the length
                                            // difference differ only when the difference is odd.
                                            // For example, 30 - 11 = 19 gives 9.5 and 9, which
                                            // takes the first branch. 31 - 11 = 20 gives 10 and
                                            // 10, which takes the second.
                                            Decimal dicSpaceCounter = BrironexConvert.ToDecimal(strOneLineUp.Length - strStringMerged.Length) / 2;

                                            int iNoOfSpace = ((strOneLineUp.Length - strStringMerged.Length) / 2);
                                            if (dicSpaceCounter - iNoOfSpace > 0)
                                            {

                                                // For an odd difference the caption gets equal
                                                // padding on both sides plus a separator, with any
                                                // '|' removed. It is not trimmed to the span's
                                                // length.
                                                strStringMerged = "".PadLeft(iNoOfSpace > 0 ? iNoOfSpace : 0, ' ')
                                                                    + strStringMerged.Replace("|", "")
                                                                    + "".PadRight(iNoOfSpace > 0 ? iNoOfSpace : 0, ' ') + strSeparator;
                                            }
                                            else
                                            {
                                                // For an even difference the caption is padded
                                                // equally on both sides. The loop below then copies
                                                // '|' characters from the row below into the same
                                                // positions and makes the result exactly as long as
                                                // strOneLineUp.
                                                strStringMerged = "".PadLeft(iNoOfSpace > 0 ? iNoOfSpace : 0, ' ')
                                                                + strStringMerged.Replace("|", "")
                                                                + "".PadRight(iNoOfSpace > 0 ? iNoOfSpace : 0, ' ');
                                                // IndexValue moves past each '|' that is found. When
                                                // no '|' is found after position 0, the length is
                                                // matched and strOneLineUp is cleared, which ends
                                                // the loop.
                                                int IndexValue = 0;
                                                while (strOneLineUp != "")
                                                {
                                                    if (strOneLineUp.IndexOf("|", IndexValue) > 0)
                                                    {
                                                        strStringMerged = strStringMerged.Insert(strOneLineUp.IndexOf("|", IndexValue), "|");
                                                        IndexValue = strOneLineUp.IndexOf("|", IndexValue) + 1;
                                                    }
                                                    else
                                                    {
                                                        if (strStringMerged.Length > strOneLineUp.Length)
                                                        {
                                                            strStringMerged = strStringMerged.Substring(0, strOneLineUp.Length);
                                                        }
                                                        else if (strStringMerged.Length < strOneLineUp.Length)
                                                        {
                                                            strStringMerged = strStringMerged + "".PadRight((strOneLineUp.Length - strStringMerged.Length) > 0 ? (strOneLineUp.Length - strStringMerged.Length) : 0, ' ');
                                                        }
                                                        strOneLineUp = "";
                                                    }
                                                }
                                            }
                                            strRow += strStringMerged;
                                        }
                                    }
                                    else
                                    {
                                        // A single-cell caption that is not left-aligned is
                                        // right-aligned and cut to the column width. Like
                                        // left-aligned text, it sets MultiLines when it overflows.
                                        strRow = strRow + dg.GetDataDisplay(i, j).ToString().PadLeft(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                        if (BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > PRINTRATIO)
                                        {
                                            if (MultiLines == 1 && BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (PRINTRATIO * 2))
                                            {
                                                MultiLines = 2;
                                            }
                                            else if (MultiLines == 0)
                                            {
                                                MultiLines = BrironexConvert.ToString(dg.GetDataDisplay(i, j)).Length > (PRINTRATIO * 2) ? 2 : 1;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                strRow = strRow + " ".PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                            }
                        }
                    }
                }
                // Substring(0, strRow.Length) is the whole row. Each line ends with CRLF, the line
                // ending the printer stream uses throughout.
                retString.Append(strRow.Substring(0, strRow.Length) + "\r\n");
                NoOfLinesPrinted += 1;
                TotalLines += 1;
                // MultiLines is declared outside the row loop and is never set back to zero. Once
                // one fixed row overflows, every later fixed row also gets continuation lines,
                // which are blank where nothing overflows.
                if (MultiLines > 0)
                {
                    // For each continuation line m, characters PRINTRATIO*m through
                    // PRINTRATIO*(m+1) of each cell are printed. Padding to PRINTRATIO*(m+1) first
                    // keeps Substring in range for short text. Merged header cells write only
                    // blanks of their width on continuation lines.
                    for (int m = 1; m <= MultiLines; m++)
                    {
                        strRow = "";
                        // Column widths are worked out again exactly as for the main line, so
                        // continuation text sits under the same columns.
                        WIDTHADJUST = 0;
                        for (int j = 0; j <= dg.Cols.Count - 1; j++)
                        {
                            if (dg.Cols[j].WidthDisplay > 0)
                            {
                                PRINTRATIO = (int)(dg.Cols[j].WidthDisplay / ACTUALRATIO);
                                if (WIDTHADJUST < WIDTHCOUNT)
                                {
                                    PRINTRATIO -= 1;
                                    strSeparator = " ";
                                }
                                else
                                {
                                    strSeparator = "";
                                }

                                if (WIDTHADJUST == 0)
                                {
                                    PRINTRATIO += EXTRACOLS;
                                }
                                WIDTHADJUST += 1;

                                if (PRINTRATIO > 0)
                                {
                                    if (dg[i, j] != null)
                                    {
                                        CellRange rng = dg.GetMergedRange(i, j, false);
                                        // Only unmerged cells carry continued text. A caption
                                        // merged across columns already used its whole span on the
                                        // main line.
                                        if (rng.IsSingleCell || rng.LeftCol == rng.RightCol)
                                        {
                                            if (dg.Cols[j].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                               || dg.Cols[j].TextAlign == TextAlignEnum.LeftTop
                                               || dg.Cols[j].TextAlign == TextAlignEnum.LeftBottom
                                               || dg.Cols[j].TextAlign == TextAlignEnum.LeftCenter)
                                            {
                                                PRINTRATIO -= TreeIndent;
                                                // For example, with PRINTRATIO 10 and a 25-character
                                                // caption, m = 1 takes characters 10 to 19. For m =
                                                // 2 the text is padded to 30 and characters 20 to 24
                                                // come out, followed by five blanks.
                                                strRow = strRow + BrironexConvert.ToString(dg.GetDataDisplay(i, j)).PadRight(PRINTRATIO * (m + 1), ' ').Substring(PRINTRATIO * m, PRINTRATIO) + "".PadRight(TreeIndent, ' ') + strSeparator;
                                                TreeIndent = 0;
                                            }
                                            else
                                            {
                                                // Right-aligned pieces are trimmed and padded on the
                                                // left again, so a short last piece sits at the
                                                // right edge of its column.
                                                strRow = strRow + dg.GetDataDisplay(i, j).ToString().PadRight(PRINTRATIO * (m + 1)).Substring(PRINTRATIO * m, PRINTRATIO).Trim().PadLeft(PRINTRATIO, ' ') + strSeparator;
                                            }
                                        }
                                        else
                                        {
                                            strRow = strRow + " ".PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                        }
                                    }
                                    else
                                    {
                                        strRow = strRow + " ".PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                    }
                                }
                            }
                        }
                        retString.Append(strRow.Substring(0, strRow.Length) + "\r\n");
                        NoOfLinesPrinted += 1;
                        TotalLines += 1;
                    }
                }
            }
            //---------------END OF FIXED ROWS------------------------

            retString.Append("_".PadRight(TotalPrintWidth - 2, '_') + "\r\n");
            TotalLines += 1;
            NoOfLinesPrinted += 1;

            // The company header goes first, with any reverse-feed codes in front of it. Next
            // comes the compress code when printing compressed, and after it the header block.
            // Only retString is repeated on later pages.
            PrintString.Append(strHeader);
            if (!IsPreview && PrintCompress)
            {
                // COMP and COMP_OFF are control strings held by the form. They wrap everything
                // after the company header when printing compressed and not previewing.
                PrintString.Append(COMP);
            }
            PrintString.Append(retString);

            //--------------------UNFIXED ROWS-----------------------

            for (int i = dg.Rows.Fixed; i <= dg.Rows.Count - 1; i++)
            {
                // Hidden rows, such as those under collapsed tree nodes, are skipped and not
                // counted toward the page length.
                if (dg.Rows[i].IsVisible)
                {
                    strRow = "";
                    // Data rows start with no indent and no columns placed. TreeIndent is set only
                    // when the row's first text cell is written.
                    TreeIndent = 0;
                    WIDTHADJUST = 0;
                    for (int j = 0; j < dg.Cols.Count; j++)
                    {
                        if (dg.Cols[j].WidthDisplay > 0)
                        {
                            PRINTRATIO = ((int)(dg.Cols[j].WidthDisplay / ACTUALRATIO)) - 1;
                            PRINTRATIO = ((int)(dg.Cols[j].WidthDisplay / ACTUALRATIO));
                            if (WIDTHADJUST < WIDTHCOUNT)
                            {
                                PRINTRATIO -= 1;
                                strSeparator = " ";
                            }
                            else
                            {
                                strSeparator = "";
                            }

                            if (WIDTHADJUST == 0)
                            {
                                PRINTRATIO += EXTRACOLS;
                            }
                            WIDTHADJUST += 1;

                            CellRange rng = dg.GetMergedRange(i, j, false);

                            // For a range merged across columns, the leftmost column also takes
                            // the scaled widths of the other columns in the range. It already gave
                            // up one character for its separator, and each of the others would
                            // have printed width - 1 plus a separator, so the line length does not
                            // change. The other columns of the range get width 0, so they write
                            // nothing.
                            if (rng.IsSingleCell == false && rng.LeftCol != rng.RightCol)
                            {
                                if (j == rng.LeftCol)
                                {
                                    for (int k = rng.LeftCol + 1; k <= rng.RightCol; k++)
                                    {
                                        PRINTRATIO += ((int)(dg.Cols[k].WidthDisplay / ACTUALRATIO));
                                    }
                                }
                                else
                                {
                                    PRINTRATIO = 0;
                                }
                            }

                            if (PRINTRATIO > 0)
                            {
                                if (dg[i, j] != null)
                                {
                                    if (dg.Cols[j].TextAlignFixed == C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftTop
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftBottom
                                    || dg.Cols[j].TextAlign == TextAlignEnum.LeftCenter)
                                    {
                                        // The indent is applied only when strRow is still empty,
                                        // which means the first visible column is left-aligned. A
                                        // row that starts with a right-aligned cell gets no
                                        // indent.
                                        if (strRow == "")
                                        {
                                            if (dg.Rows[i].IsNode)
                                            {
                                                // A tree node is indented by its level. For example,
                                                // level 2 gives two blanks and the cell loses two
                                                // characters. Rows that are not nodes in a grid with
                                                // levels get MaximumLevel + 1 blanks, which puts
                                                // them past every node.
                                                TreeIndent = dg.Rows[i].Node.Level;
                                            }
                                            else
                                            {
                                                if (dg.Tree.MaximumLevel > 0)
                                                {
                                                    TreeIndent = (dg.Tree.MaximumLevel + 1);
                                                }
                                            }
                                            strRow = "".PadRight(TreeIndent, ' ');
                                            PRINTRATIO -= TreeIndent;
                                        }
                                        // Data cells are cut to the column width and get no
                                        // continuation lines, unlike the fixed rows.
                                        strRow = strRow + dg.GetDataDisplay(i, j).ToString().PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                        TreeIndent = 0;
                                    }
                                    else
                                    {
                                        strRow = strRow + dg.GetDataDisplay(i, j).ToString().PadLeft(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                    }
                                }
                                else
                                {
                                    strRow = strRow + "".PadRight(PRINTRATIO).Substring(0, PRINTRATIO) + strSeparator;
                                }
                            }
                        }
                    }
                    // Data rows go straight into PrintString because they are not repeated. Only
                    // TotalLines counts them.
                    PrintString.Append(strRow.Substring(0, strRow.Length) + "\r\n");
                    TotalLines += 1;

                    // Paging applies only to dot-matrix output. Any other printer gets one
                    // continuous block with no footers or repeated headers.
                    if (IsDotMatrix)
                    {
                        // The footer is written when the page count reaches exactly 65. The count
                        // grows by one per visible row and is reset after each break.
                        if (TotalLines == 65)
                        {
                            PrintString.AppendLine("_".PadRight(TotalPrintWidth - 2, '_'));
                            // The footer text depends on which of PrintDate, PrintTime and
                            // PrintPageNo are set. The date and time parts are two fixed entries
                            // of the current culture's DateTime.GetDateTimeFormats list.
                            if (PrintDate && PrintPageNo && PrintTime)
                            {
                                PrintString.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNo);
                            }
                            else if (PrintDate && PrintTime)
                            {
                                PrintString.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + ", " + System.DateTime.Now.GetDateTimeFormats()[107]);
                            }
                            else if (PrintDate && PrintPageNo)
                            {
                                PrintString.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNo);
                            }
                            else if (PrintDate)
                            {
                                PrintString.AppendLine("Date: " + System.DateTime.Now.GetDateTimeFormats()[10]);
                            }
                            else if (PrintPageNo)
                            {
                                PrintString.AppendLine("Page No:" + PageNo);
                            }
                            else
                            {
                                PrintString.AppendLine("");
                            }

                            PrintString.AppendLine("");
                            PageNo++;
                            // The "Continued On" note uses the next page number, right-aligned to
                            // TotalPrintWidth - 1. It is written only when PrintPageNo is set and
                            // more grid rows follow by index, visible or not. Otherwise a blank
                            // line takes its place.
                            if (i + 1 < dg.Rows.Count)
                            {
                                if (PrintPageNo)
                                {
                                    PrintString.AppendLine(("Continued On " + PageNo.ToString() + ".......").PadLeft(TotalPrintWidth - 1));
                                }
                            }
                            else
                            {
                                PrintString.AppendLine("");
                            }
                            PrintString.AppendLine("");
                            PrintString.AppendLine("");
                            PrintString.AppendLine("");
                            // A new page starts with the header block again, and TotalLines
                            // becomes NoOfLinesPrinted, the number of lines that block holds.
                            if (i + 1 < dg.Rows.Count)
                            {
                                PrintString.Append(retString);
                                TotalLines = NoOfLinesPrinted;
                            }
                        }
                    }
                }
            }
            if (IsDotMatrix)
            {
                if (TotalLines <= 66)
                {
                    // For example, if TotalLines is 40, this writes 25 blank lines before the
                    // closing rule.
                    for (; TotalLines < 65; TotalLines++)
                    {
                        PrintString.AppendLine("");
                    }
                    PrintString.AppendLine("_".PadRight(TotalPrintWidth - 2, '_'));
                    if (PrintDate && PrintPageNo && PrintTime)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNo);
                    }
                    else if (PrintDate && PrintTime)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107]);
                    }
                    else if (PrintDate && PrintPageNo)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNo);
                    }
                    else if (PrintDate)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10]);
                    }
                    else if (PrintPageNo)
                    {
                        PrintString.AppendLine("Page No:" + PageNo);
                    }
                    else
                    {
                        PrintString.AppendLine("");
                    }
                    PrintString.AppendLine("");
                    PrintString.AppendLine("");
                    PrintString.AppendLine("");
                    PrintString.AppendLine("");
                    PrintString.AppendLine("");
                }
            }

            // After the content, the paper is fed forward by the same number of lines as the
            // reverse feed at the start.
            if (!IsPreview)
            {
                if (SystemClass.General.gblboolUseZeroTearFacility)
                {
                    int LinesForTear = GeneralClass.BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);

                    for (int o = 0; o < LinesForTear; o++)
                    {
                        PrintString.Append("\r\n");
                    }
                }
            }

            // COMP_OFF comes after the forward feed, so the tear feed is also printed in
            // compressed mode.
            if (!IsPreview && PrintCompress)
            {
                PrintString.Append(COMP_OFF);
            }

            string strCustomCommand;
            int index;
            // CutCommand is split on '+'. Each piece before a '+' is read as a number and written
            // as that character code. The last piece, or the whole string when there is no '+'
            // after the first character, is appended as literal text. For example, "27+105" gives
            // character 27 followed by the text "105".
            if (IsThermal)
            {
                strCustomCommand = CutCommand;
                index = 0;
                while (strCustomCommand != "")
                {
                    index = strCustomCommand.IndexOf("+");
                    if (index > 0)
                    {
                        PrintString.Append(GeneralClass.BrironexConvert.ToString((char)GeneralClass.BrironexConvert.ToInt32(strCustomCommand.Substring(0, index))));
                        strCustomCommand = strCustomCommand.Substring(index + 1);
                    }
                    else
                    {
                        PrintString.Append(GeneralClass.BrironexConvert.ToString(strCustomCommand));
                        strCustomCommand = "";
                    }
                }
            }
            // Printing sends the text as one string. Preview puts the same text, control codes
            // included, into the Report form's text box and hides its print preview control.
            if (!IsPreview)
            {
                PrintStringToPrinter(PrintString.ToString());
            }
            else
            {
                BaseForms.Report ppDOS = new BaseForms.Report();
                ppDOS.txtDosPreview.Text = GeneralClass.BrironexConvert.ToString(PrintString);
                ppDOS.c1PrintPreviewControl1.Visible = false;
                ppDOS.txtDosPreview.Visible = true;
                ppDOS.ShowDialog(this);
            }
        }

        #endregion
        #region Print
        /// <summary>
        /// Finds a printer name and sends PrintString to it unchanged. The configured dot-matrix
        /// port value is used as the printer name. When it is empty, the default printer reported
        /// by WMI is used.
        /// </summary>
        private void PrintStringToPrinter(string PrintString)
        {
            int PrinterFound = 0;
            // Each Get() call on this Win32_Printer query lists the installed printers again. This
            // method calls it up to twice.
            ManagementObjectSearcher searcher =
                         new ManagementObjectSearcher("Select * From Win32_Printer");

            string DOSThermalPrinterName = SystemClass.General.gblstrDotMatrixPort;
            if (DOSThermalPrinterName == "")
            {
                if (SystemClass.General.gblstrDotMatrixPort == "" || SystemClass.General.gblstrDotMatrixPort == "LPT1")
                {
                    // Every printer whose Default property converts to true replaces the name, so
                    // the last such printer listed is used.
                    foreach (ManagementObject printer in searcher.Get())
                    {
                        if (GeneralClass.BrironexConvert.ToBoolean(printer.GetPropertyValue("Default")))
                        {
                            DOSThermalPrinterName = printer.GetPropertyValue("Name").ToString();
                        }
                    }
                }
                else
                {
                    DOSThermalPrinterName = SystemClass.General.gblstrDotMatrixPort;
                }
            }

            // PrinterFound counts the installed printers whose Name matches exactly. A configured
            // name with no matching printer leaves it at zero.
            if (DOSThermalPrinterName != "")
            {
                foreach (ManagementObject printer in searcher.Get())
                {
                    if (DOSThermalPrinterName == printer.GetPropertyValue("Name").ToString())
                    {
                        PrinterFound++;
                    }
                }
            }

            // When no match is found, the user picks a printer. If the dialog is cancelled the
            // name stays as it was, so an empty name leads to the error message and a non-empty
            // one is still passed on.
            if (PrinterFound == 0 || DOSThermalPrinterName=="")
            {
                System.Windows.Forms.PrintDialog pd2 = new System.Windows.Forms.PrintDialog();
                if (DialogResult.OK == pd2.ShowDialog())
                {
                    DOSThermalPrinterName = pd2.PrinterSettings.PrinterName;
                }
            }


            // An empty name shows the "PrnNtPossi" error through GlobalError and prints nothing.
            // Any other name goes to RawPrinterHelper.SendStringToPrinter.
            switch (DOSThermalPrinterName)
            {
                case "":
                    {
                        SystemClass.GlobalError.Show("PrnNtPossi");
                        break;
                    }
                default:
                    {
                        RawPrinterHelper.SendStringToPrinter(DOSThermalPrinterName, PrintString);
                        break;
                    }
            }
        }


        #endregion
        #region Events

        /// <summary>
        ///  Close the report preview form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnAccounts_Click(object sender, EventArgs e)
        {
            ActivateAccountFilter();
        }

        /// <summary>
        /// Loads the refer-by list for the current report and lets the user choose several entries.
        /// The choice is stored as the XML filter string strFilterReferBy.
        /// </summary>
        private void btnReferBy_Click(object sender, EventArgs e)
        {
            DataSet dsRefBy;

            // Receivables reports list only entries with ReferByFor 'C', and Payables reports only
            // those with 'V'. Other reports list every entry. A name containing both words takes
            // the Receivables branch.
            if (ReportName.Contains("Receivables"))
            {
                dsRefBy = objwsGeneral.wsGetList("tblReferBy_Mas", "PKReferID", "ReferBy", "ReferByFor", "ReferByFor='C'", false);
            }
            else if (ReportName.Contains("Payables"))
            {
                dsRefBy = objwsGeneral.wsGetList("tblReferBy_Mas", "PKReferID", "ReferBy", "ReferByFor", "ReferByFor='V'", false);
            }
            else
            {
                dsRefBy = objwsGeneral.wsGetList("tblReferBy_Mas", "PKReferID", "ReferBy", false);
            }
            if (dsRefBy.Tables.Count > 0 && dsRefBy.Tables[0].Rows.Count > 0)
            {
                string[,] arGrid = { { "ReferBy", "ReferBy", "200" } };
                // frmMultiSelectionBase.dsList is static and shared by all selection forms. Its
                // rows are cleared first so a selection made earlier elsewhere cannot become this
                // filter.
                if (BaseForms.frmMultiSelectionBase.dsList != null && BaseForms.frmMultiSelectionBase.dsList.Tables.Count > 0 && BaseForms.frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                {
                    BaseForms.frmMultiSelectionBase.dsList.Tables[0].Rows.Clear();
                }
                BaseForms.frmMultiSelectionBase fm = new BaseForms.frmMultiSelectionBase(dsRefBy, arGrid, "ReferBy", 350, 300, new Point(115, 130));
                fm.ShowDialog(this);
                // The filter is rebuilt only when the dialog leaves rows selected. If the
                // selection is empty, the previous strFilterReferBy and dtFilterReferBy are kept.
                if (BaseForms.frmMultiSelectionBase.dsList.Tables.Count > 0 && BaseForms.frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                {
                    strFilterReferBy = BaseForms.UIGeneral.GetXMLFromFilter(BaseForms.frmMultiSelectionBase.dsList, "Int", "PKReferID", ref dtFilterReferBy);
                }
            }
        }

        /// <summary>
        /// Opens the customer or vendor filter form, chosen by the button's caption. A caption
        /// other than Customer, Party or Vendor does nothing.
        /// </summary>
        private void btnCustomer_Click(object sender, EventArgs e)
        {
            // The nine tree selections are copied into the form and read back after it closes, so
            // choices stay in place the next time it opens.
            if (btnCustomer.Text == "Customer")
            {
                BaseForms.frmFilterCustomer frm = new BaseForms.frmFilterCustomer();
                frm.RegionTree = RegionTree;
                frm.AreaTree = AreaTree;
                frm.StationTree = StationTree;
                frm.LocalityTree = LocalityTree;
                frm.AcGroupTree = AcGroupTree;
                frm.ReferByTree = ReferByTree;
                frm.ReferByRegionTree = ReferByRegionTree;
                frm.ReferByAreaTree = ReferByAreaTree;
                frm.ReferByLocalityTree = ReferByLocalityTree;
                frm.ShowDialog(this);
                if (frm.dsFilterXml != null && frm.dsFilterXml.Tables.Count > 0)
                {
                    dtFilterParty = frm.dsFilterXml.Tables[0];
                }
                strFilterParty = frm.strFilterParty;
                RegionTree = frm.RegionTree;
                AreaTree = frm.AreaTree;
                StationTree = frm.StationTree;
                LocalityTree = frm.LocalityTree;
                AcGroupTree = frm.AcGroupTree;
                ReferByTree = frm.ReferByTree;
                ReferByRegionTree = frm.ReferByRegionTree;
                ReferByAreaTree = frm.ReferByAreaTree;
                ReferByLocalityTree = frm.ReferByLocalityTree;
            }
            if (btnCustomer.Text == "Party" || btnCustomer.Text == "Vendor")
            {
                // frm has the base type frmFilter, so the customer and vendor forms are set and
                // read through the same properties. Reports whose RptName contains "Sales" use the
                // customer form.
                BaseForms.frmFilter frm;
                if (RptName.Contains("Sales"))
                {
                    frm = new BaseForms.frmFilterCustomer();
                }
                else
                {
                    frm = new BaseForms.frmFilterVendor();
                }
                frm.RegionTree = RegionTree;
                frm.AreaTree = AreaTree;
                frm.StationTree = StationTree;
                frm.LocalityTree = LocalityTree;
                frm.AcGroupTree = AcGroupTree;
                frm.ReferByTree = ReferByTree;
                frm.ReferByRegionTree = ReferByRegionTree;
                frm.ReferByAreaTree = ReferByAreaTree;
                frm.ReferByLocalityTree = ReferByLocalityTree;
                frm.ShowDialog(this);
                // dtFilterParty is replaced only when the form returns a table. strFilterParty is
                // always overwritten by whatever the form holds.
                if (frm.dsFilterXml != null && frm.dsFilterXml.Tables.Count > 0)
                {
                    dtFilterParty = frm.dsFilterXml.Tables[0];
                }
                strFilterParty = frm.strFilterParty;
                RegionTree = frm.RegionTree;
                AreaTree = frm.AreaTree;
                StationTree = frm.StationTree;
                LocalityTree = frm.LocalityTree;
                AcGroupTree = frm.AcGroupTree;
                ReferByTree = frm.ReferByTree;
                ReferByRegionTree = frm.ReferByRegionTree;
                ReferByAreaTree = frm.ReferByAreaTree;
                ReferByLocalityTree = frm.ReferByLocalityTree;
            }
        }

        private void btnProduct_Click(object sender, EventArgs e)
        {
            ProductClick();
        }
        #endregion
    }
}

/*
 * Renders the report grid as fixed-width plain text, either for a character printer or for a text
 * preview. Pd_DosPrinter drives the whole job. It takes the branch header from GetCompanyHeader,
 * which centres each line with GetCenterAllignString and sets NoOfLineInHeader. It then builds the
 * title and column-heading block once and appends one line per visible data row. Column character
 * widths come from scaling each column's on-screen width to the print width, so columns line up
 * from row to row. Shared form state (NoOfCols, the print flags and the printer codes) decides
 * width, paging, compression and the trailing cut sequence, and the finished text goes either to
 * PrintStringToPrinter or to a modal preview window.
 */
using System;
using System.Text;
using GeneralClass;
using System.Windows.Forms;
using System.Data.OleDb;
using C1.Win.C1FlexGrid;
using BaseForms;

namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Builds the branch header from the global branch settings as centred, CRLF-terminated
        /// lines and counts them into NoOfLineInHeader. Pd_DosPrinter uses that count as the
        /// starting line count of the first page. The counter is reset here, so this must run
        /// before that value is read.
        /// </summary>
        string GetCompanyHeader()
        {
            string strLine = "";
            NoOfLineInHeader = 0;
            strLine = strLine + GetCenterAllignString(SystemClass.General.gblstrBranchName.Trim()) + NewLineAdd(1);
            NoOfLineInHeader++;
            // Only branch types "S" and "D" get a second line naming the company; any other type
            // skips both the line and the count.
            if (SystemClass.General.gblstrBranchType == "S")
            {
                strLine = strLine + GetCenterAllignString("Consignee Agent For " + SystemClass.General.gblstrCompanyName.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            else if (SystemClass.General.gblstrBranchType == "D")
            {
                strLine = strLine + GetCenterAllignString("Distributor For " + SystemClass.General.gblstrCompanyName.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }

            // Line breaks in the stored address become spaces so the address can be wrapped again
            // below. The pincode is appended right after the address unless it is "0".
            string strBranchAdd = SystemClass.General.gblstrBranchAdd.Trim().Replace("\r\n", " ") + (SystemClass.General.gblstrBranchPincode.Trim() != "0" ? SystemClass.General.gblstrBranchPincode.Trim() : "");
            // An address longer than NoOfCols is cut into pieces of NoOfCols - 1 characters, each
            // centred on its own line, until the rest fits. Example: NoOfCols = 80 and a
            // 150-character address give a 79-character line and then the remaining 71 characters,
            // two lines in all.
            while (strBranchAdd != "")
            {
                if (strBranchAdd.Length <= NoOfCols)
                {
                    strLine = strLine + GetCenterAllignString(strBranchAdd) + NewLineAdd(1);
                    strBranchAdd = "";
                }
                else
                {
                    strLine = strLine + GetCenterAllignString(strBranchAdd.Substring(0, NoOfCols - 1)) + NewLineAdd(1);
                    strBranchAdd = strBranchAdd.Substring(NoOfCols - 1);
                }
                NoOfLineInHeader++;
            }
            // Only one contact is printed: the office one, marked (O), when it is present,
            // otherwise the residence one, marked (R).
            if (SystemClass.General.gblstrBranchContact1.Trim() != "" || SystemClass.General.gblstrBranchContact2.Trim() != "")
            {
                strLine = strLine + GetCenterAllignString((SystemClass.General.gblstrBranchContact1.Trim() != "" ? "(O) " + SystemClass.General.gblstrBranchContact1.Trim() : (SystemClass.General.gblstrBranchContact2.Trim() ?? "") != "" ? "(R) " + SystemClass.General.gblstrBranchContact2.Trim() : "")) + NewLineAdd(1);
                NoOfLineInHeader++;

            }
            // A line is added whenever the value is non-empty, with the trimmed value after the
            // "Tin No." label.
            if (SystemClass.General.gblstrBranchLIC1 != "")
            {
                strLine = strLine + GetCenterAllignString("Tin No. " + SystemClass.General.gblstrBranchLIC1.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }

            return strLine;
        }

        /// <summary>
        /// Trims the text and left-pads it with half the unused width of NoOfCols, using integer
        /// division. No right padding is added, and text as wide as NoOfCols or wider comes back
        /// trimmed but unpadded. Example: NoOfCols = 80 and a 21-character line give (80 - 21) / 2
        /// = 29 leading spaces.
        /// </summary>
        string GetCenterAllignString(string strLine)
        {
            strLine = strLine.Trim();
            int CenterPlace = (NoOfCols - strLine.Length) / 2;
            if (CenterPlace > 0)
                strLine = "".PadLeft(CenterPlace, ' ') + strLine;
            return strLine;
        }

        /// <summary>
        /// Returns count tab characters, not spaces; a count of zero or less gives an empty string.
        /// </summary>
        public string SpaceAdd(int count)
        {
            string strReturn = "";
            for (int i = 0; i < count; i++)
            {
                strReturn += "\t";
            }
            return strReturn;
        }
        /// <summary>
        /// Returns count CRLF pairs; a count of zero or less gives an empty string.
        /// GetCompanyHeader uses it to end each header line.
        /// </summary>
        public string NewLineAdd(int count)
        {
            string strReturn = "";
            for (int i = 0; i < count; i++)
            {
                strReturn += "\r\n";
            }
            return strReturn;
        }

        /// <summary>
        /// Renders dg as text and either prints it (IsPreview false) or shows it in a preview
        /// window. The column-heading block in strRetLine is built first and reused after each page
        /// break, with LineCount holding its number of lines. RowsCount tracks the lines used on
        /// the current page for the 65-line dot-matrix paging. Zero tear feed and compression codes
        /// are added only when printing, while the thermal cut sequence is added in both modes.
        /// </summary>
        private void Pd_DosPrinter(BrironexControls.BrironexFlexGrid dg, bool IsPreview)
        {
            #region Varialble

            ///<Summary>Used For Print Page Number.</Summary>
            int PageNumber = 1;
            ///<Summary>Used For Count No. Of Rows.</Summary>
            int RowsCount = 0;
            ///<Summary>Used For Tree Level Find.</Summary>
            int Levelcount = 0;
            ///<Summary>Used For No. Of Cols.</Summary>
            int TotalPrintWidth = NoOfCols;
            ///<Summary>Contains New Line String.</Summary>
            string strLine = "";
            ///<Summary>Contains Company Header String.</Summary>
            string strCompanyHeader;
            ///<Summary>Contains the column header lines.</Summary>
            System.Text.StringBuilder strRetLine = new System.Text.StringBuilder();
            ///<Summary>Contains String.</Summary>
            System.Text.StringBuilder PrintString = new System.Text.StringBuilder();
            ///<Summary>Used For Count No. Of Columns In Normal Line.</Summary>
            int LineCount = 0;
            ///<Summary>Contains 1 character Width.</Summary>
            decimal OneCharacterWidth = 0;
            ///<Summary>Contains Grid Width.</Summary>
            decimal GridWidth = 0;
            ///<Summary>Contains Column width.</Summary>
            int ColWidth = 0;
            ///<Summary>Used For Count Total Visible Col.</Summary>
            int TotalVisibleCol = 0;
            ///<Summary>Contains Remaining Column Width.</Summary>
            int RemainingColWidth = 0;
            ///<Summary>Used For Count Visible Col.</Summary>
            int ActualVisibleCol = 0;
            ///<Summary>Used For Fill Space For Last Col.</Summary>
            string FillSpace = "";

            #endregion

            // Compressed print fits more characters on a line, so the text width grows by a factor
            // of 1.7. Example: NoOfCols = 80 gives 136. Titles and header lines are still centred
            // on NoOfCols.
            if (PrintCompress)
            {
                TotalPrintWidth = (int)(NoOfCols * 1.7);
            }

            //Get Company Header String From Header Function
            strCompanyHeader = GetCompanyHeader();
            // The first page already holds the branch header lines, so the line count starts from
            // them.
            RowsCount = NoOfLineInHeader;
            if (!IsPreview && SystemClass.General.gblboolUseZeroTearFacility)
            {
                // This configured number of lines sets both this reverse feed and the matching
                // forward feed added after the report.
                int i = BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                int m;
                // The reverse feed is 36 (one line) per line to move, sent as one ESC j 216 step
                // per six lines (the quotient) and ESC j with the remainder. Example: i = 8 gives
                // 288 = one 216 step plus 72, the same eight lines that are fed forward at the end.
                int q = Math.DivRem((36 * i), 216, out m);
                // Paper is fed back before the header prints. The CRLF after the steps takes a
                // row, which is why RowsCount goes up by one below.
                strCompanyHeader = (char)27 + "j" + (char)m + "\r\n" + strCompanyHeader;
                // Each full step is prepended in turn, so all q of them come before the remainder
                // step and its CRLF.
                for (int k = 0; k < q; k++)
                {
                    strCompanyHeader = (char)27 + "j" + (char)216 + strCompanyHeader;
                }
                RowsCount++;
            }

            //Normal Line
            strRetLine.AppendLine("");
            RowsCount++;
            LineCount++;
            // The report title takes one line when HeaderText already contains ReportName, or when
            // the name and header text fit together in NoOfCols. Otherwise the name and the header
            // text go on two centred lines.
            if (HeaderText.Contains(ReportName))
            {
                strRetLine.AppendLine(GetCenterAllignString(HeaderText.Trim()));
            }
            else
                if ((ReportName + " " + HeaderText).Trim().Length <= NoOfCols)
                {
                    strRetLine.AppendLine(GetCenterAllignString((ReportName + " " + HeaderText).Trim()));
                }
                else
                {
                    strRetLine.AppendLine(GetCenterAllignString(ReportName.Trim()));
                    strRetLine.AppendLine(GetCenterAllignString(HeaderText.Trim()));
                    RowsCount++;
                    LineCount++;
                }

            // This counts the title line appended above; the two-line case has already counted its
            // extra line inside its branch.
            RowsCount++;
            LineCount++;

            // The footer label text goes into the heading block as it is, without centring, so it
            // repeats on every page.
            if (lblFooter.Text != "")
            {
                strRetLine.AppendLine(lblFooter.Text);
                RowsCount++;
                LineCount++;
            }
            strRetLine.AppendLine("");
            RowsCount++;
            LineCount++;
            // The rule is TotalPrintWidth - 2 underscores, for example 78 when the width is 80.
            strRetLine.Append("_".PadRight(TotalPrintWidth - 2, '_') + "\r\n");
            RowsCount++;
            LineCount++;

            //CaLculate Each Character Width
            for (int i = 0; i < dg.Cols.Count; i++)
            {
                // Only columns with a positive display width are printed. Hidden and zero-width
                // columns are left out of both the total width and the visible-column count.
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    GridWidth = GridWidth + dg.Cols[i].WidthDisplay;
                    TotalVisibleCol++;
                }
            }
            // OneCharacterWidth is the number of display units that one printed character stands
            // for, so the visible columns together fill TotalPrintWidth - 1 characters.
            OneCharacterWidth = GridWidth / (TotalPrintWidth - 1);

            for (int i = 0; i < dg.Cols.Count; i++)
            {
                if (dg.Cols[i].WidthDisplay > 0)
                {
                    ColWidth = ColWidth + (int)(dg.Cols[i].WidthDisplay / OneCharacterWidth);
                }
            }
            // ColWidth here holds the sum of the rounded-down character widths, and the characters
            // lost to rounding become RemainingColWidth. The first visible column gets these on
            // every line, so each line comes out at TotalPrintWidth - 1 characters. Example: width
            // 80 and columns of 100, 150 and 250 units give 500 / 79 ≈ 6.33 units per character,
            // widths of 15, 23 and 39 (77 in all), and 2 spare characters for the first column.
            RemainingColWidth = (TotalPrintWidth - 1) - ColWidth;
            // WordWrapCount is the number of extra lines (0, 1 or 2) that a heading row needs for
            // text longer than its column. It is declared outside the row loop and not reset for
            // each row, so a later fixed row keeps at least the count of an earlier one.
            int WordWrapCount = 0;

            //Header Print
            for (int R = 0; R < dg.Rows.Fixed; R++)
            {
                strLine = "";
                // For a tree grid, Levelcount takes MaximumLevel + 1 characters from the first
                // left-aligned heading cell, and these are printed as blanks after its text. It is
                // cleared once used, so later cells get their full width.
                if (dg.Tree.MaximumLevel > 0)
                {
                    Levelcount = (dg.Tree.MaximumLevel + 1);
                }
                ActualVisibleCol = 0;

                for (int c = 0; c <= dg.Cols.Count - 1; c++)
                {
                    if (dg.Cols[c].WidthDisplay > 0)
                    {
                        ColWidth = (int)(dg.Cols[c].WidthDisplay / OneCharacterWidth);
                        // The test runs before ActualVisibleCol is incremented, so it holds for
                        // each visible column: every column gives one character to a trailing
                        // separator space.
                        if (ActualVisibleCol < TotalVisibleCol)
                        {
                            ColWidth = ColWidth - 1;
                            FillSpace = " ";
                        }
                        else
                        {
                            FillSpace = "";
                        }

                        if (ActualVisibleCol == 0)
                        {
                            ColWidth = ColWidth + RemainingColWidth;
                        }

                        ActualVisibleCol++;

                        // A column whose width drops to zero or below after the separator is
                        // skipped entirely, separator included.
                        if (ColWidth > 0)
                        {
                            if (dg[R, c] != null)
                            {
                                if (dg.Cols[c].TextAlign == TextAlignEnum.LeftBottom || dg.Cols[c].TextAlign == TextAlignEnum.LeftCenter || dg.Cols[c].TextAlign == TextAlignEnum.LeftTop)
                                {
                                    ColWidth = ColWidth - Levelcount;
                                    // PadRight followed by Substring forces the text to exactly
                                    // ColWidth characters and cuts longer text; the cut part is
                                    // printed on the wrap lines below.
                                    strLine = strLine + BrironexConvert.ToString(dg.GetDataDisplay(R, c)).PadRight(ColWidth).Substring(0, ColWidth) + "".PadRight(Levelcount,' ') + FillSpace;
                                    Levelcount = 0;
                                    // Text longer than ColWidth needs one extra line, and text
                                    // longer than twice ColWidth needs two. Within a row the count
                                    // only grows, from 0 to 1 or 2 or from 1 to 2, and text beyond
                                    // three column widths is not printed.
                                    if (BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > ColWidth)
                                    {
                                        if (WordWrapCount == 1 && BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > (ColWidth * 2))
                                        {
                                            WordWrapCount = 2;
                                        }
                                        else
                                            if (WordWrapCount == 0)
                                            {
                                                WordWrapCount = BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > (ColWidth * 2) ? 2 : 1;
                                            }
                                    }
                                }
                                else
                                {
                                    CellRange cr = dg.GetMergedRange(R, c, false);
                                    if (cr.IsSingleCell == false && cr.LeftCol != cr.RightCol)
                                    {
                                        // A merged heading is built only at its leftmost column;
                                        // the other columns of the merge add nothing to the line.
                                        if (c == cr.LeftCol)
                                        {
                                            string MargedStr = "";
                                            string FlatStr = "";
                                            // MargedStr lays out the merged columns as the row
                                            // below (R + 1) prints them, each sized with the left
                                            // column's ColWidth plus a separator. The merged
                                            // caption is then centred over that span and takes
                                            // over any "|" characters at the same positions.
                                            for (int i = cr.LeftCol; i <= cr.RightCol; i++)
                                            {
                                                if (dg.Cols[i].TextAlign == TextAlignEnum.LeftBottom || dg.Cols[i].TextAlign == TextAlignEnum.LeftCenter || dg.Cols[i].TextAlign == TextAlignEnum.LeftTop)
                                                {
                                                    MargedStr = MargedStr + dg.GetDataDisplay(R + 1, i).ToString().PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                                                }
                                                else
                                                {
                                                    MargedStr = MargedStr + dg.GetDataDisplay(R + 1, i).ToString().PadLeft(ColWidth).Substring(0, ColWidth) + FillSpace;
                                                }
                                            }
                                            FlatStr = dg.GetDataDisplay(R, c).ToString().PadLeft(ColWidth).Substring(0, ColWidth) + FillSpace;

                                            // dc and startspace are the same half difference, once
                                            // as a decimal and once as an int. They differ by 0.5
                                            // only when the difference is odd. Example: a span of
                                            // 22 and a caption of 11 give 5.5 and 5, so the odd
                                            // branch pads 5 on each side and adds FillSpace to
                                            // reach 22.
                                            decimal dc = (BrironexConvert.ToDecimal((MargedStr.Length - FlatStr.Length)) / 2);
                                            int startspace = (MargedStr.Length - FlatStr.Length) / 2;
                                            if ((dc - startspace) > 0)
                                            {
                                                FlatStr = "".PadLeft(startspace > 0 ? startspace : 0, ' ') + FlatStr.Replace("|", "") + ("".PadRight(startspace > 0 ? startspace : 0, ' ')) + FillSpace;
                                            }
                                            else
                                            {
                                                // For an even difference, the caption is padded
                                                // equally on both sides, for example 7 spaces each
                                                // side for a span of 24 and a caption of 10. Then
                                                // each "|" in MargedStr is inserted into FlatStr at
                                                // the same index, and the result is cut or padded to
                                                // MargedStr's length.
                                                FlatStr = "".PadLeft(startspace > 0 ? startspace : 0, ' ') + FlatStr.Replace("|", "") + ("".PadRight(startspace > 0 ? startspace : 0, ' '));

                                                int index = 0;
                                                while (MargedStr != "")
                                                {
                                                    // IndexOf returning 0 or -1 both end the walk, so a
                                                    // "|" at position 0 is not copied.
                                                    if (MargedStr.IndexOf("|", index) > 0)
                                                    {
                                                        FlatStr = FlatStr.Insert(MargedStr.IndexOf("|", index), "|");
                                                        index = MargedStr.IndexOf("|", index) + 1;
                                                    }
                                                    else
                                                    {
                                                        if(FlatStr.Length > MargedStr.Length)
                                                        FlatStr = FlatStr.Substring(0,MargedStr.Length);
                                                        else if(FlatStr.Length < MargedStr.Length)
                                                        {
                                                            FlatStr = FlatStr + "".PadRight(((MargedStr.Length - FlatStr.Length) > 0 ? (MargedStr.Length - FlatStr.Length) : 0), ' ');
                                                        }
                                                        MargedStr = "";
                                                    }
                                                }
                                            }
                                            strLine = strLine + FlatStr;
                                        }
                                    }
                                    else
                                    {
                                        // Right- or centre-aligned single cells are
                                        // right-justified into ColWidth, and the wrap count
                                        // follows the same rule as for left-aligned text.
                                        strLine = strLine + dg.GetDataDisplay(R, c).ToString().PadLeft(ColWidth).Substring(0, ColWidth) + FillSpace;
                                        if (BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > ColWidth)
                                        {
                                            if (WordWrapCount == 1 && BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > (ColWidth * 2))
                                            {
                                                WordWrapCount = 2;
                                            }
                                            else
                                                if (WordWrapCount == 0)
                                                {
                                                    WordWrapCount = BrironexConvert.ToString(dg.GetDataDisplay(R, c)).Length > (ColWidth * 2) ? 2 : 1;
                                                }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A null heading cell still takes its width in blanks, so the
                                // later columns stay aligned.
                                strLine = strLine + "".PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                            }
                        }
                    }

                }

                strRetLine.Append(strLine.Substring(0, strLine.Length) + "\r\n");
                LineCount++;
                RowsCount++;

                // Each extra line rc shows the next ColWidth characters of every wrapping cell.
                // Example: ColWidth 10 and a 25-character heading give characters 0–9 on the main
                // line, 10–19 for rc = 1, and 20–24 padded with blanks for rc = 2.
                if (WordWrapCount > 0)
                {
                    //Word Row Print A
                    for (int rc = 1; rc <= WordWrapCount; rc++)
                    {
                        strLine = "";
                        ActualVisibleCol = 0;

                        for (int cr = 0; cr <= dg.Cols.Count - 1; cr++)
                        {
                            if (dg.Cols[cr].WidthDisplay > 0)
                            {
                                // Widths are worked out exactly as for the main line, so the wrap
                                // lines line up with it.
                                ColWidth = (int)(dg.Cols[cr].WidthDisplay / OneCharacterWidth);
                                if (ActualVisibleCol < TotalVisibleCol)
                                {
                                    ColWidth = ColWidth - 1;
                                    FillSpace = " ";
                                }
                                else
                                {
                                    FillSpace = "";
                                }
                                if (ActualVisibleCol == 0)
                                {
                                    ColWidth = ColWidth + RemainingColWidth;
                                }
                                ActualVisibleCol++;

                                if (ColWidth > 0)
                                {
                                    if (dg[R, cr] != null)
                                    {
                                        CellRange MergedRange = dg.GetMergedRange(R, cr, false);
                                        // Merged headings are never wrapped: their columns add only
                                        // blanks of their width here, so later columns stay in place.
                                        if (MergedRange.IsSingleCell == true || MergedRange.LeftCol == MergedRange.RightCol)
                                        {
                                            if (dg.Cols[cr].TextAlign == TextAlignEnum.LeftBottom || dg.Cols[cr].TextAlign == TextAlignEnum.LeftCenter || dg.Cols[cr].TextAlign == TextAlignEnum.LeftTop)
                                            {
                                                ColWidth = ColWidth - Levelcount;
                                                // The text is padded to (rc + 1) column widths
                                                // before the piece at offset ColWidth * rc is taken,
                                                // so a piece past the end of the text comes out as
                                                // blanks.
                                                strLine = strLine + BrironexConvert.ToString(dg.GetDataDisplay(R, cr)).PadRight((ColWidth * (rc + 1)), ' ').Substring((ColWidth * rc), (ColWidth)) + "".PadRight(Levelcount,' ') + FillSpace;
                                                Levelcount = 0;
                                            }
                                            else
                                            {
                                                // Right-aligned pieces are trimmed and
                                                // right-justified again, so the blanks from padding
                                                // do not push them to the left.
                                                strLine = strLine + dg.GetDataDisplay(R, cr).ToString().PadRight((ColWidth * (rc + 1))).Substring((ColWidth * rc), (ColWidth)).Trim().PadLeft(ColWidth, ' ') + FillSpace;
                                            }
                                        }
                                        else
                                        {
                                            strLine = strLine + "".PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                                        }
                                    }
                                    else
                                    {
                                        strLine = strLine + "".PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                                    }
                                }
                            }

                        }

                        strRetLine.Append(strLine.Substring(0, strLine.Length) + "\r\n");
                        LineCount++;
                        RowsCount++;

                    }
                }

            }

            // The closing rule ends the heading block that is repeated on each page.
            strRetLine.Append("_".PadRight(TotalPrintWidth - 2, '_') + "\r\n");
            RowsCount++;
            LineCount++;
            PrintString.Append(strCompanyHeader);

            // The company header goes in before COMP, so it prints at normal width. The heading
            // block, the rows and any later pages follow in compressed mode until COMP_OFF at the
            // end.
            if (!IsPreview && PrintCompress)
                PrintString.Append(COMP);
            PrintString.Append(strRetLine);

            // Data rows start after the fixed rows; hidden rows are skipped and take no line on
            // the page.
            for (int R = dg.Rows.Fixed; R <= dg.Rows.Count - 1; R++)
            {
                if (dg.Rows[R].IsVisible)
                {
                    strLine = "";
                    Levelcount = 0;
                    ActualVisibleCol = 0;
                    for (int c = 0; c < dg.Cols.Count; c++)
                    {
                        if (dg.Cols[c].WidthDisplay > 0)
                        {
                            ColWidth = (int)(dg.Cols[c].WidthDisplay / OneCharacterWidth);
                            if (ActualVisibleCol < TotalVisibleCol)
                            {
                                ColWidth = ColWidth - 1;
                                FillSpace = " ";
                            }
                            else
                            {
                                FillSpace = "";
                            }
                            if (ActualVisibleCol == 0)
                            {
                                ColWidth = ColWidth + RemainingColWidth;
                            }
                            ActualVisibleCol++;
                            // In data rows a multi-column merge prints once, at its left column,
                            // with the rounded-down widths of the other merged columns added to
                            // it. Those columns get ColWidth 0 and print nothing. The line width
                            // stays the same, because each of them would otherwise have used its
                            // full width, separator included.
                            CellRange cr = dg.GetMergedRange(R, c, false);
                            if (cr.IsSingleCell == false && cr.LeftCol != cr.RightCol)
                            {
                                if (c == cr.LeftCol)
                                {
                                    for (int i = cr.LeftCol + 1; i <= cr.RightCol; i++)
                                    {
                                        ColWidth = ColWidth + (int)(dg.Cols[i].WidthDisplay / OneCharacterWidth);
                                    }
                                }
                                else
                                {
                                    ColWidth = 0;
                                }
                            }
                            if (ColWidth > 0)
                            {
                                if (dg[R, c] != null)
                                {
                                    if (dg.Cols[c].TextAlign == TextAlignEnum.LeftBottom || dg.Cols[c].TextAlign == TextAlignEnum.LeftCenter || dg.Cols[c].TextAlign == TextAlignEnum.LeftTop)
                                    {
                                        // Tree indentation goes only in front of the first printed
                                        // cell, and only when that cell is left-aligned. A node is
                                        // indented by its Level and any other row by MaximumLevel
                                        // + 1, and the cell loses the same number of characters,
                                        // so the width stays fixed.
                                        if (strLine == "")
                                        {
                                            if (dg.Rows[R].IsNode)
                                                Levelcount = dg.Rows[R].Node.Level;
                                            else
                                                if (dg.Tree.MaximumLevel > 0)
                                                {
                                                    Levelcount = dg.Tree.MaximumLevel + 1;
                                                }
                                            strLine = "".PadRight(Levelcount,' ');
                                            ColWidth = ColWidth - Levelcount;
                                        }
                                        strLine = strLine + dg.GetDataDisplay(R, c).ToString().PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                                        Levelcount = 0;
                                    }
                                    else
                                    {
                                        strLine = strLine + dg.GetDataDisplay(R, c).ToString().PadLeft(ColWidth).Substring(0, ColWidth) + FillSpace;
                                    }
                                }
                                else
                                {
                                    strLine = strLine + "".PadRight(ColWidth).Substring(0, ColWidth) + FillSpace;
                                }
                            }
                        }
                    }
                    // Data rows never wrap: each one takes exactly one line, with longer text cut
                    // at its column width.
                    PrintString.Append(strLine.Substring(0, strLine.Length) + "\r\n");
                    RowsCount++;
                    // With IsDotMatrix, a page is closed when the line count reaches exactly 65: a
                    // rule, a footer line, blank lines, then the heading block again. RowsCount
                    // restarts at LineCount because later pages carry the heading block but not
                    // the company header.
                    if (IsDotMatrix && RowsCount == 65)
                    {
                        PrintString.AppendLine("_".PadRight(TotalPrintWidth - 2, '_'));
                        // The footer shows the date and, depending on the print flags, the time
                        // and the page number; the time appears only together with the date. The
                        // date and time text comes from entries 10 and 107 of the current
                        // culture's GetDateTimeFormats list.
                        if (PrintDate && PrintPageNo && PrintTime)
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNumber.ToString());
                        else if (PrintDate && PrintTime)
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107]);
                        else if (PrintDate && PrintPageNo)
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNumber.ToString());
                        else if (PrintDate)
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10]);
                        else if (PrintPageNo)
                            PrintString.AppendLine("Page No:" + PageNumber.ToString());
                        else
                            PrintString.AppendLine("");

                        PrintString.AppendLine("");

                        // The page number goes up before the continued note, so the note names the
                        // next page.
                        PageNumber = PageNumber + 1;

                        // The "continued" note and the repeated column header are printed only
                        // when at least one row comes after this one.
                        if (R + 1 < dg.Rows.Count)
                        {
                            if (PrintPageNo)
                                PrintString.AppendLine(("Continued On " + PageNumber.ToString() + ".......").PadLeft(TotalPrintWidth - 1));
                        }
                        else
                        {
                            PrintString.AppendLine("");
                        }
                        PrintString.AppendLine("");
                        PrintString.AppendLine("");
                        PrintString.AppendLine("");
                        if (R + 1 < dg.Rows.Count)
                        {
                            PrintString.Append(strRetLine);
                            RowsCount = LineCount;
                        }
                    }
                }
            }

            if (IsDotMatrix && RowsCount <= 66)
            {
                for (; RowsCount < 65; RowsCount++)
                {
                    PrintString.AppendLine("");
                }
                PrintString.AppendLine("_".PadRight(TotalPrintWidth - 2, '_'));
                if (PrintDate && PrintPageNo && PrintTime)
                    PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + PageNumber.ToString());
                else if (PrintDate && PrintTime)
                    PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107]);
                else if (PrintDate && PrintPageNo)
                    PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + PageNumber.ToString());
                else if (PrintDate)
                    PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10]);
                else if (PrintPageNo)
                    PrintString.AppendLine("Page No:" + PageNumber.ToString());
                else
                    PrintString.AppendLine("");
                PrintString.AppendLine("");
                PrintString.AppendLine("");
                PrintString.AppendLine("");
                PrintString.AppendLine("");
                PrintString.AppendLine("");
            }

            // Feeds forward by the same configured number of lines as the reverse feed placed
            // before the header.
            if (!IsPreview && SystemClass.General.gblboolUseZeroTearFacility)
            {
                int i = BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                for (int k = 0; k < i; k++)
                {
                    PrintString.Append("\r\n");
                }
            }

            // Turns compression off after the last line, so later printer output is at normal
            // width.
            if (!IsPreview && PrintCompress)
                PrintString.Append(COMP_OFF);

            // CutCommand is read as character codes separated by "+". Each part before a "+" is
            // converted to an int and appended as that character, and the part after the last "+"
            // is appended as literal text. Example: "65+66+C" appends 'A', 'B' and then "C". A
            // string that starts with "+" or has no "+" is appended whole as text. This runs in
            // preview too.
            if (IsThermal)
            {
                string newstr = CutCommand;
                int index=0;
                while (newstr != "")
                {
                    index=newstr.IndexOf("+");
                    if(index > 0)
                    {
                        PrintString.Append(BrironexConvert.ToString((char)BrironexConvert.ToInt32(newstr.Substring(0, index))));    
                        newstr = newstr.Substring(index +1);
                    }
                    else
                    {
                        PrintString.Append(BrironexConvert.ToString(newstr));
                        newstr = "";
                    }
                }
            }

            // Printing sends the whole text in one call. Preview shows it modally, with this form
            // as owner, in the Report form's text box in place of its print preview control.
            if (!IsPreview)
            {
                PrintStringToPrinter(PrintString.ToString());
            }
            else
            {
                BaseForms.Report frmNew = new BaseForms.Report();
                frmNew.txtDosPreview.Text = BrironexConvert.ToString(PrintString);
                frmNew.c1PrintPreviewControl1.Visible = false;
                frmNew.txtDosPreview.Visible = true;
                frmNew.ShowDialog(this);
            }
        }
    }
}

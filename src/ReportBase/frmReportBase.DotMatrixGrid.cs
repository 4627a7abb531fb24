/*
 * Turns a C1FlexGrid into fixed-width plain text for a dot-matrix or cutter printer, or shows that
 * text in a preview dialog. The method first builds a header block in strBldrTemp: the title, the
 * footer label text, rule lines and the grid's fixed rows, with extra lines for captions too long
 * for their column. It scales each visible column's on-screen width to a character count, then
 * writes every visible data row into PrintString. When IsDotMatrix is set it adds a page footer
 * and repeats the header block every 65 lines. It then adds closing printer codes and sends the
 * text to the printer or to the preview.
 */
using System;
using System.Windows.Forms;
using System.Text;
using C1.Win.C1FlexGrid;
using BaseForms;
using BrironexControls;
using GeneralClass;
using System.Drawing.Printing;
namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        /// <summary>
        /// When IsPreview is false the text goes to PrintStringToPrinter with printer control
        /// codes. When it is true, the compress code and the zero-tear feeds are left out and the
        /// text is shown in a Report dialog.
        /// </summary>
        private void Pd_DosPrinter(BrironexFlexGrid dg, bool IsPreview)
        {
            // Page is the number shown in page footers. TotLineCopied counts only the lines of the
            // header block, so the line counter can be reset to it when the block is repeated.
            // PosOfBlankChar is the search position used when "|" marks are copied into merged
            // captions.
            int Page = 1, TotLineCopied = 0, PosOfBlankChar = 0;
            // ColSpace is the number of characters per printed line. Compressed print fits 1.70
            // times as many; for example, NoOfCols 80 becomes 136 after the int cast truncates.
            int ColSpace = NoOfCols, ColStartPos = 0;
            string CompanyHeader = "", ColValue = "";
            StringBuilder PrintString = new StringBuilder();
            StringBuilder strBldrTemp = new StringBuilder();
            int TotColCopied = 0;
            // After the division further down, WidthSum holds grid width units per printed
            // character rather than a plain total.
            decimal WidthSum = 0;
            int ControlCol = 0, ControlNo = 0;
            // NoOfRowHeader is the running count of lines on the current page. It starts at
            // NoOfLineInHeader, the line count taken for the company header, which is not counted
            // here.
            int ExtraSpace = 0, NoOfRowHeader = 0;
            string CurrJust = "";
            if (PrintCompress == true)
            {
                ColSpace = (int)(NoOfCols * 1.70);
            }
            CompanyHeader = GetCompanyHeader();

            NoOfRowHeader = NoOfLineInHeader;
            if (IsPreview == false && SystemClass.General.gblboolUseZeroTearFacility == true)
            {
                //Calculate Break Value
                int intLinesToMove = BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                int intBreakNo;
                // The reverse feed is 36 per line to move: one ESC "j" 216 step per six lines (the
                // quotient), then ESC "j" with the remainder. 36 * 8 = 288 gives one step and 72,
                // the same eight lines that are fed forward after the report.
                int intSteps = Math.DivRem(36 * intLinesToMove, 216, out intBreakNo);

                // The ESC "j" sequences go before the company header, and they add one line to
                // the header count.
                CompanyHeader = (char)27 + "j" + (char)intBreakNo + "\r\n" + CompanyHeader;
                // Each full step is put in front of the string built so far, so all full steps
                // come before the remainder sequence. With 12 lines, 432 / 216 gives two full
                // steps and a remainder of 0.
                for (int k = 0; k < intSteps; k++)
                {
                    CompanyHeader = (char)27 + "j" + 'Ø' + CompanyHeader;
                }
                // This counts the "\r\n" that follows the remainder sequence.
                NoOfRowHeader = NoOfRowHeader + 1;
            }
            // From here on, every line added to the header block adds one to both counters: one
            // for the page line count and one for the header block length.
            strBldrTemp.AppendLine("");
            NoOfRowHeader = NoOfRowHeader + 1;
            TotLineCopied = TotLineCopied + 1;


            // If HeaderText already contains the report name, only HeaderText is printed.
            // Otherwise both are joined on one centred line when they fit in NoOfCols (not
            // ColSpace), or else printed on two centred lines.
            if (HeaderText.Contains(ReportName))
            {
                strBldrTemp.AppendLine(GetCenterAllignString(HeaderText.Trim()));
            }
            else
            {
                if ((ReportName + " " + HeaderText).Trim().Length <= NoOfCols)
                {
                    strBldrTemp.AppendLine(GetCenterAllignString((ReportName + " " + HeaderText).Trim()));
                }
                else
                {
                    strBldrTemp.AppendLine(GetCenterAllignString(ReportName.Trim()));
                    strBldrTemp.AppendLine(GetCenterAllignString(HeaderText.Trim()));
                    NoOfRowHeader = NoOfRowHeader + 1;
                    TotLineCopied = TotLineCopied + 1;
                }
            }
            // This counts the title line, which every branch above writes.
            NoOfRowHeader = NoOfRowHeader + 1;
            TotLineCopied = TotLineCopied + 1;

            // When the form's footer label has text, it is printed under the title as part of the
            // header block.
            if (lblFooter.Text != "")
            {
                strBldrTemp.AppendLine(lblFooter.Text + "");
                NoOfRowHeader = NoOfRowHeader + 1;
                TotLineCopied = TotLineCopied + 1;
            }

            strBldrTemp.AppendLine("");
            NoOfRowHeader = NoOfRowHeader + 1;
            TotLineCopied = TotLineCopied + 1;
            // "_".PadRight(n, '_') gives n underscores, so the rule is ColSpace - 2 characters
            // long; for example, 78 when ColSpace is 80.
            strBldrTemp.Append("_".PadRight(ColSpace - 2, '_') + "\r\n");
            NoOfRowHeader = NoOfRowHeader + 1;
            TotLineCopied = TotLineCopied + 1;

            // Only columns with a positive display width are printed. TotColCopied counts them,
            // and WidthSum adds up their widths.
            for (int Colno = 0; Colno <= dg.Cols.Count - 1; Colno++)
            {
                if (dg.Cols[Colno].WidthDisplay > 0)
                {
                    WidthSum += dg.Cols[Colno].WidthDisplay;
                    TotColCopied += 1;
                }
            }

            // This gives width units per character over ColSpace - 1 characters. Example: visible
            // widths 300, 200 and 300 with ColSpace 80 give 800 / 79, about 10.127 per character.
            WidthSum = WidthSum / (ColSpace - 1);

            for (int Colno = 0; Colno <= dg.Cols.Count - 1; Colno++)
            {
                if (dg.Cols[Colno].WidthDisplay > 0)
                {
                    // Each column's character count is truncated, so the sum can fall short of the
                    // line. With the example above, the columns get 29, 19 and 29 characters, so
                    // ControlNo is 77.
                    ControlNo = ControlNo + (int)(dg.Cols[Colno].WidthDisplay / WidthSum);
                }
            }

            // The characters lost to truncation go to the first visible column, so each row is
            // ColSpace - 1 characters wide. In the example, 80 - 77 - 1 gives 2.
            int ExtraSpace1 = ColSpace - ControlNo - 1;
            // PrintCtrl is how many continuation lines (0, 1 or 2) each header row gets. It only
            // ever grows and is not reset between fixed rows, so a later header row gets at least
            // as many continuation lines as an earlier one.
            int PrintCtrl = 0;
            int ss;
            //Print Header
            for (int Rowno = 0; Rowno < dg.Rows.Fixed; Rowno++)
            {
                ColValue = "";

                // When the grid shows a tree, the first left-aligned header caption keeps
                // MaximumLevel + 1 characters of its width as trailing blanks. ExtraSpace is then
                // cleared, so only one column gives up that space.
                if (dg.Tree.MaximumLevel > 0)
                {
                    ExtraSpace = dg.Tree.MaximumLevel + 1;
                }
                ColStartPos = 0;
                for (int Colno = 0; Colno <= dg.Cols.Count - 1; Colno++)
                {
                    if (dg.Cols[Colno].WidthDisplay > 0)
                    {
                        ControlCol = (int)(dg.Cols[Colno].WidthDisplay / WidthSum);
                        // ColStartPos counts the visible columns already handled, so for each
                        // visible column one character of its width becomes a trailing space
                        // separator. A 29-character column holds 28 characters of text plus a
                        // space.
                        if (ColStartPos < TotColCopied)
                        {
                            ControlCol = ControlCol - 1;
                            CurrJust = " ";
                        }
                        else
                        {
                            CurrJust = "";
                        }
                        if (ColStartPos == 0)
                        {
                            ControlCol = ControlCol + ExtraSpace1;
                        }
                        ColStartPos = ColStartPos + 1;
                        // A column whose width truncates to zero characters writes nothing at all,
                        // not even a separator.
                        if (ControlCol > 0)
                        {
                            // An empty cell writes blanks of the column's width, so the columns
                            // after it stay in line.
                            if (dg[Rowno, Colno] != null)
                            {
                                if (dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom ||
                                    dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter
                                    || dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftTop)
                                {

                                    // Left-aligned captions are padded on the right and cut to the
                                    // width. The tree indent blanks are written after the text, so
                                    // the total width stays the same.
                                    ControlCol = ControlCol - ExtraSpace;

                                    ColValue += BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).PadRight(ControlCol).Substring(0, ControlCol) + "".PadRight(ExtraSpace, ' ') + CurrJust;

                                    ExtraSpace = 0;
                                    // A caption longer than its width asks for one continuation
                                    // line, and one longer than twice its width asks for two. With
                                    // a width of 10, a 15-character caption gives 1 and a
                                    // 25-character caption gives 2.
                                    if (BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > ControlCol)
                                    {
                                        if (PrintCtrl == 1)
                                        {
                                            if (BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > (ControlCol * 2))
                                            {
                                                PrintCtrl = 2;
                                            }
                                        }
                                        else if (PrintCtrl == 0)
                                        {
                                            PrintCtrl = BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > (ControlCol * 2) ? 2 : 1;
                                        }
                                    }
                                }
                                else
                                {
                                    #region Horizontal Allignment-Center,Right and Justifed
                                    // Centre, right and other non-left captions are checked for a
                                    // merge that spans more than one column in this fixed row.
                                    CellRange mergeRange = dg.GetMergedRange(Rowno, Colno, false);
                                    if (!(mergeRange.IsSingleCell || mergeRange.LeftCol == mergeRange.RightCol))
                                    {
                                        //Merge Found in This Row
                                        if (Colno == mergeRange.LeftCol)
                                        {
                                            string strForChkMerge = "";
                                            string strForChkMerge1 = "";
                                            // strForChkMerge is a model of the row just below the
                                            // merge. Each merged column's cell is cut to the left
                                            // column's ControlCol and aligned by its own
                                            // TextAlign. Its length and any "|" in it decide where
                                            // the caption goes.
                                            for (int intMerge = mergeRange.LeftCol; intMerge <= mergeRange.RightCol; intMerge++)
                                            {
                                                if (dg.Cols[intMerge].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom ||
                                                    dg.Cols[intMerge].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter
                                                    || dg.Cols[intMerge].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftTop)
                                                {
                                                    strForChkMerge = strForChkMerge + dg.GetDataDisplay(Rowno + 1, intMerge).ToString().PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                                                }
                                                else
                                                {
                                                    strForChkMerge = strForChkMerge + dg.GetDataDisplay(Rowno + 1, intMerge).ToString().PadLeft(ControlCol).Substring(0, ControlCol) + CurrJust;
                                                }
                                            }
                                            // The caption is right-aligned in one column width and
                                            // then centred by padding half the length difference
                                            // on each side. Example: a 40-character model and a
                                            // 20-character caption give 10 blanks, the caption,
                                            // and 10 blanks.
                                            strForChkMerge1 = dg.GetDataDisplay(Rowno, Colno).ToString().PadLeft(ControlCol).Substring(0, ControlCol) + CurrJust;
                                            decimal tempLeftRigt = BrironexConvert.ToDecimal(strForChkMerge.Length - strForChkMerge1.Length) / 2;
                                            int tempval = (strForChkMerge.Length - strForChkMerge1.Length) / 2;

                                            // When the difference is odd, the half is rounded down
                                            // and the leftover goes on as CurrJust. In that case
                                            // no "|" marks are copied and the length is not
                                            // matched to the model.
                                            if (tempLeftRigt - tempval > 0)
                                            {
                                                strForChkMerge1 = "".PadLeft(tempval > 0 ? tempval : 0, ' ') + strForChkMerge1.Replace("|", "") + "".PadRight(tempval > 0 ? tempval : 0, ' ') + CurrJust;
                                            }
                                            else
                                            {
                                                strForChkMerge1 = "".PadLeft(tempval > 0 ? tempval : 0, ' ') + strForChkMerge1.Replace("|", "") + "".PadRight(tempval > 0 ? tempval : 0, ' ');
                                                PosOfBlankChar = 0;
                                                // When the difference is even, each "|" found in the
                                                // model is inserted into the caption at the same
                                                // index. The caption is then cut or padded with
                                                // blanks to the model's length, and clearing
                                                // strForChkMerge ends the loop.
                                                while (strForChkMerge != "")
                                                {
                                                    if (strForChkMerge.IndexOf("|", PosOfBlankChar) > 0)
                                                    {
                                                        strForChkMerge1 = strForChkMerge1.Insert(strForChkMerge.IndexOf("|", PosOfBlankChar), "|");
                                                        PosOfBlankChar = strForChkMerge.IndexOf("|", PosOfBlankChar) + 1;
                                                    }
                                                    else
                                                    {
                                                        if (strForChkMerge1.Length > strForChkMerge.Length)
                                                        {
                                                            strForChkMerge1 = strForChkMerge1.Substring(0, strForChkMerge.Length);
                                                        }
                                                        else if (strForChkMerge1.Length < strForChkMerge.Length)
                                                        {
                                                            strForChkMerge1 = strForChkMerge1 + "".PadRight(strForChkMerge.Length - strForChkMerge1.Length > 0 ? strForChkMerge.Length - strForChkMerge1.Length : 0, ' ');
                                                        }
                                                        strForChkMerge = "";
                                                    }
                                                }
                                            }
                                            ColValue += strForChkMerge1;
                                        }
                                    }
                                    else
                                    {
                                        // A non-merged, non-left caption is right-aligned by
                                        // PadLeft. When it is longer than the width, Substring
                                        // keeps its left part, and the overflow check below then
                                        // asks for continuation lines.
                                        ColValue += dg.GetDataDisplay(Rowno, Colno).ToString().PadLeft(ControlCol).Substring(0, ControlCol) + CurrJust;

                                        if (BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > ControlCol)
                                        {
                                            if (PrintCtrl == 1)
                                            {
                                                if (BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > (ControlCol * 2))
                                                {
                                                    PrintCtrl = 2;
                                                }
                                            }
                                            else if (PrintCtrl == 0)
                                            {
                                                PrintCtrl = BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).Length > (ControlCol * 2) ? 2 : 1;
                                            }
                                        }
                                    }
                                    #endregion Horizontal Allignment-Center,Right and Justifed
                                }
                            }
                            else
                            {
                                ColValue += " ".PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                            }
                        }
                    }
                }
                strBldrTemp.Append(ColValue.Substring(0, ColValue.Length) + "\r\n");
                NoOfRowHeader = NoOfRowHeader + 1;
                TotLineCopied = TotLineCopied + 1;
                // Continuation line ss shows characters ControlCol*ss up to ControlCol*(ss+1) of
                // each caption. With a width of 10 and a 25-character caption, the lines show
                // characters 0–9, 10–19 and 20–24 padded. Anything past three widths is not
                // printed.
                if (PrintCtrl > 0)
                {
                    for (ss = 1; ss <= PrintCtrl; ss++)
                    {
                        ColValue = "";
                        ColStartPos = 0;
                        for (int Colno = 0; Colno <= dg.Cols.Count - 1; Colno++)
                        {
                            if (dg.Cols[Colno].WidthDisplay > 0)
                            {
                                ControlCol = (int)(dg.Cols[Colno].WidthDisplay / WidthSum);
                                if (ColStartPos < TotColCopied)
                                {
                                    ControlCol = ControlCol - 1;
                                    CurrJust = " ";
                                }
                                else
                                {
                                    CurrJust = "";
                                }
                                if (ColStartPos == 0)
                                {
                                    ControlCol = ControlCol + ExtraSpace1;
                                }
                                ColStartPos = ColStartPos + 1;

                                if (ControlCol > 0)
                                {
                                    if (dg[Rowno, Colno] != null)
                                    {
                                        CellRange mergeRange = dg.GetMergedRange(Rowno, Colno, false);
                                        // Merged header cells write only blanks of their width on
                                        // continuation lines.
                                        if (mergeRange.IsSingleCell || mergeRange.LeftCol == mergeRange.RightCol)
                                        {
                                            if (dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom ||
                                dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter
                                || dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftTop)
                                            {

                                                ControlCol = ControlCol - ExtraSpace;
                                                ColValue += BrironexConvert.ToString(dg.GetDataDisplay(Rowno, Colno)).PadRight(ControlCol * (ss + 1), ' ').Substring(ControlCol * ss, ControlCol) + "".PadRight(ExtraSpace, ' ') + CurrJust;
                                                ExtraSpace = 0;
                                            }
                                            else
                                            {

                                                // Right-aligned continuation pieces are trimmed and
                                                // padded on the left, so each piece lines up at the
                                                // column's right edge.
                                                ColValue += dg.GetDataDisplay(Rowno, Colno).ToString().PadRight(ControlCol * (ss + 1))
                                                                .Substring(ControlCol * ss, ControlCol).Trim().PadLeft(ControlCol, ' ') + CurrJust;
                                            }
                                        }
                                        else
                                        {
                                            ColValue += " ".PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                                        }
                                    }
                                    else
                                    {
                                        ColValue += " ".PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                                    }
                                }
                            }
                        }
                        strBldrTemp.Append(ColValue.Substring(0, ColValue.Length) + "\r\n");
                        NoOfRowHeader = NoOfRowHeader + 1;
                        TotLineCopied = TotLineCopied + 1;
                    }

                }
            }
            // This rule closes the header block. The whole block, including it, is copied again
            // after each page break.
            strBldrTemp.Append("_".PadRight(ColSpace - 2, '_') + "\r\n");
            NoOfRowHeader = NoOfRowHeader + 1;
            TotLineCopied = TotLineCopied + 1;

            // The company header comes before the compress code, so it prints at normal pitch.
            // After a page break only strBldrTemp is repeated, not the company header.
            PrintString.Append(CompanyHeader);
            if (IsPreview == false)
            {
                if (PrintCompress == true)
                {
                    PrintString.Append(COMP);
                }
            }
            PrintString.Append(strBldrTemp);
            // Hidden rows are skipped and add nothing to the page line count.
            for (int RowNo = dg.Rows.Fixed; RowNo <= dg.Rows.Count - 1; RowNo++)
            {
                if (dg.Rows[RowNo].IsVisible)
                {
                    ColValue = "";
                    ExtraSpace = 0;
                    ColStartPos = 0;
                    for (int Colno = 0; Colno <= dg.Cols.Count - 1; Colno++)
                    {
                        if (dg.Cols[Colno].WidthDisplay > 0)
                        {
                            ControlCol = (int)(dg.Cols[Colno].WidthDisplay / WidthSum)-1;
                            ControlCol = (int)(dg.Cols[Colno].WidthDisplay / WidthSum);
                            if (ColStartPos < TotColCopied)
                            {
                                ControlCol = ControlCol - 1;
                                CurrJust = " ";
                              }
                            else
                            {
                                CurrJust = "";
                            }
                            if (ColStartPos == 0)
                            {
                                ControlCol = ControlCol + ExtraSpace1;
                            }
                            ColStartPos = ColStartPos + 1;
                            // A merged data cell widens its left column by the truncated widths of
                            // the other merged columns, and those columns then write nothing.
                            // Because those columns add no -1, the row keeps the same total width
                            // as an unmerged row; for example, 28 + 19 gives 47 where 28 + 1 + 18
                            // + 1 would have been 48 with separators.
                            CellRange mergeRange = dg.GetMergedRange(RowNo, Colno, false);
                            if (!(mergeRange.IsSingleCell || mergeRange.LeftCol == mergeRange.RightCol))
                            {
                                //Merge Found in This Row
                                if (Colno == mergeRange.LeftCol)
                                {
                                    for (int intMerge = mergeRange.LeftCol + 1; intMerge <= mergeRange.RightCol; intMerge++)
                                    {
                                        ControlCol = ControlCol + (int)(dg.Cols[intMerge].WidthDisplay / WidthSum);
                                    }
                                }
                                else
                                {
                                    ControlCol = 0;
                                }
                            }

                            if (ControlCol > 0)
                            {
                                if (dg[RowNo, Colno] != null)
                                {
                                    if (dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom ||
                                        dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter
                                        || dg.Cols[Colno].TextAlign == global::C1.Win.C1FlexGrid.TextAlignEnum.LeftTop)
                                    {
                                        // Tree indentation is applied only to the first column
                                        // written in a row, and the blanks go before the text. A
                                        // node row at level 2 gets 2 blanks, and a non-node row in
                                        // a tree gets MaximumLevel + 1. The column's width is
                                        // reduced by the same amount.
                                        if (ColValue == "")
                                        {
                                            if (dg.Rows[RowNo].IsNode)
                                            {
                                                ExtraSpace = dg.Rows[RowNo].Node.Level;
                                            }
                                            else if (dg.Tree.MaximumLevel > 0)
                                            {
                                                ExtraSpace = dg.Tree.MaximumLevel + 1;
                                            }
                                            ColValue = "".PadRight(ExtraSpace, ' ');
                                            ControlCol = ControlCol - ExtraSpace;
                                        }

                                        ColValue += dg.GetDataDisplay(RowNo, Colno).ToString().PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                                        ExtraSpace = 0;
                                    }
                                    else
                                    {
                                        // Non-left data is right-aligned; when it is too long, its
                                        // right part is cut off. Data rows have no continuation
                                        // lines.
                                        ColValue += dg.GetDataDisplay(RowNo, Colno).ToString().PadLeft(ControlCol).Substring(0, ControlCol) + CurrJust;
                                    }
                                }
                                else
                                {
                                    ColValue += "".PadRight(ControlCol).Substring(0, ControlCol) + CurrJust;
                                }
                            }
                        }
                    }
                    // Line feeds inside cell text become spaces, so each grid row stays on a
                    // single printed line.
                    ColValue=ColValue.Replace("\n", " ");
                    PrintString.Append(ColValue.Substring(0, ColValue.Length) + "\r\n");
                    NoOfRowHeader = NoOfRowHeader + 1;
                    // The page footer is written when the count reaches exactly 65. It is made of
                    // a rule, a date, time or page line, a blank line, a "Continued On" line or
                    // blank, and three blank lines.
                    if (IsDotMatrix == true && NoOfRowHeader == 65)
                    {
                        PrintString.AppendLine("_".PadRight(ColSpace - 2, '_'));
                        if (PrintDate == true && PrintPageNo == true && PrintTime == true)
                        {
                            // The date and time text come from fixed positions in
                            // DateTime.Now.GetDateTimeFormats(), so their look follows the current
                            // culture.
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + Page);
                        }
                        else if (PrintDate == true && PrintPageNo == true)
                        {
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + Page);

                        }
                        else if (PrintDate == true && PrintTime == true)
                        {
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107]);

                        }
                        else if (PrintDate == true)
                        {
                            PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10]);

                        }
                        else if (PrintPageNo == true)
                        {
                            PrintString.AppendLine("Page No:" + Page);
                        }
                        else
                        {
                            PrintString.AppendLine("");
                        }
                        
                        PrintString.AppendLine("");
                        Page = Page + 1;
                        // Rows left are counted by index, hidden ones included. When no row is
                        // left to print, no "Continued On" line or new header is written and the
                        // counter is not reset.
                        if ((RowNo + 1) < dg.Rows.Count)
                        {
                            if (PrintPageNo == true)
                            {
                                PrintString.AppendLine(("Continued On " + Page + ".......").PadLeft(ColSpace - 1));
                            }
                        }
                        else
                        {
                            PrintString.AppendLine("");
                        }
                        PrintString.AppendLine("");
                        PrintString.AppendLine("");
                        PrintString.AppendLine("");
                        if ((RowNo + 1) < dg.Rows.Count)
                        {
                            PrintString.Append(strBldrTemp);
                            // The counter restarts at the header block's length, because the
                            // company header is not printed again on later pages.
                            NoOfRowHeader = TotLineCopied;
                        }
                    }
                }
            }

            if (IsDotMatrix == true)
            {
                if (NoOfRowHeader <= 66)
                {
                    for (int ss1 = NoOfRowHeader; ss1 < 65; ss1 = ss1 + 1)
                    {
                        PrintString.AppendLine("");
                    }
                    PrintString.AppendLine("_".PadRight(ColSpace - 2, '_'));
                    if (PrintDate == true && PrintPageNo == true && PrintTime == true)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107] + "\tPage No:" + Page);
                    }
                    else if (PrintDate == true && PrintTime == true)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + ", " + DateTime.Now.GetDateTimeFormats()[107]);

                    }
                    else if (PrintDate == true && PrintPageNo == true)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10] + "\tPage No:" + Page);
                    }
                    else if (PrintDate == true)
                    {
                        PrintString.AppendLine("Date: " + DateTime.Now.GetDateTimeFormats()[10]);
                    }
                    else if (PrintPageNo == true)
                    {
                        PrintString.AppendLine("Page No:" + Page);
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



            if (IsPreview == false && SystemClass.General.gblboolUseZeroTearFacility == true)
            {
                // Line feeds equal in number to the configured line count are added after the
                // report, to match the reverse feed written before the company header.
                int intLinesToMove = BrironexConvert.ToInt32(SystemClass.General.gblstrNoOfLinesToMoveForward);
                for (int i = 0; i < intLinesToMove; i++)
                {
                    PrintString.Append("\r\n");
                }
            }

            if (IsPreview == false && PrintCompress == true)
            {
                // The compress-off code comes after the forward feeds. Like the compress code, it
                // is sent only when printing.
                PrintString.Append(COMP_OFF);
            }
            //For Tail Line of Cutter Pirnter
            if (IsThermal == true)
            {
                // CutCommand holds decimal character codes separated by "+". Each piece before a
                // "+" is sent as that character, and any piece after the last "+" is appended as
                // text unchanged. For example, "27+105+" sends character 27, then character 105,
                // and the loop ends on the empty rest.
                string s = CutCommand;
                int index = 0;
                while (s != "")
                {
                    index = s.IndexOf("+");
                    if (index > 0)
                    {
                        PrintString.Append(BrironexConvert.ToString((char)(BrironexConvert.ToInt32(s.Substring(0, index)))));
                        s = s.Substring(index + 1);
                    }
                    else
                    {
                        PrintString.Append(BrironexConvert.ToString(s));
                        s = "";
                    }
                }
            }
            if (IsPreview == false)
            {
                // The whole report, control codes included, is handed over as one string.
                PrintStringToPrinter(PrintString.ToString());
            }
            else
            {
                // The preview is shown as plain text in the dialog's text box with the print
                // preview control hidden. It opens modally with this form as owner and is disposed
                // once it closes.
                Report r = new Report();
                r.txtDosPreview.Text = BrironexConvert.ToString(PrintString);
                r.c1PrintPreviewControl1.Visible = false;
                r.txtDosPreview.Visible = true;
                r.ShowDialog(this);
                r.Dispose();
                r = null;
            }
        }
    }
}

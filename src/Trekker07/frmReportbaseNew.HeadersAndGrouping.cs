/*
 * Adds report header rows to grids before printing or export and removes them afterwards, builds
 * header and footer text, sets up subtotal outlines, works out the sellable stock of virtual
 * products, and clears saved grid layouts. SetNoOfLinesInHeader splits the header text into lines
 * and stores their count in NoOfLineInHeader. SetGridForExportToExcel pushes the grid's fixed rows
 * down by that many rows and writes the lines in. DesetGrid uses the same NoOfLineInHeader and
 * VisibleColumnIndex to move the rows back, so each set must be followed by its deset before the
 * header is rebuilt. IsFromPrint chooses between a centred merged header for printing and one grey
 * cell per line for export. GroupData drives C1FlexGrid's Subtotal and Tree features and sets the
 * IsGrouped flag that later decides merging.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BaseForms;
using C1.Win.Olap;
using System.Data;
using System.Drawing;
using BrironexControls;
using System.Management;
using GeneralClass;
using SystemClass;
using System.Drawing.Printing;
using System.Collections.Generic;
namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        #region New Print Preview
        /// <summary>
        /// Creates endless paper.
        /// </summary>
        public void SetGridForExportToExcel(C1FlexGrid dg)
        {
            // Also sets NoOfLineInHeader, which every loop below depends on. It is at least 1,
            // because a blank line is always appended.
            string[] Headerstring = SetNoOfLinesInHeader();
            //depended on Visible column
            int headerCol = 0;
            for (int ii = 0; ii < NoOfLineInHeader; ii++)
            {
                // Each pass makes one more row fixed, then copies every fixed row one row down,
                // working from the bottom up so no row is overwritten before it is copied.
                // Example: one caption row and three header lines leave the caption in row 3 and
                // rows 0 to 2 empty. Column 0 is not copied.
                dg.Rows.Fixed++;
                for (int i = dg.Rows.Fixed - 1; i >= 1; i--)
                {
                    for (int j = 1; j < dg.Cols.Count; j++)
                    {
                        dg.SetData(i, j, dg.GetData(i - 1, j));
                        dg.SetData(i - 1, j, "");
                        // headerCol ends up as the first visible column from 1 onward. It stays 0 when
                        // no column after 0 is visible, and the header text then goes into column
                        // 0, which is hidden below.
                        if (dg.Cols[j].Visible && headerCol == 0)
                        {
                            headerCol = j;
                        }
                    }
                }
            }
            if (IsFromPrint)
            {
                dg.AllowMerging = AllowMergingEnum.FixedOnly;
                for (int s = 0; s < NoOfLineInHeader; s++)
                {
                    dg.Rows[s].AllowMerging = true;
                    // Setting the same text into every cell from column 1 to the last, with
                    // fixed-row merging on, lets the row show as one centred cell.
                    CellRange range = dg.GetCellRange(s, 1, s, dg.Cols.Count - 1);
                    range.Data = Headerstring[s];
                    range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                }

                // Blanking the cell at column index Cols.Frozen in each header row breaks the run
                // of equal values there, so the merged header is split at that column.
                if (dg.Cols.Frozen > 0)
                {
                    for (int s = 0; s < NoOfLineInHeader; s++)
                    {
                        dg.SetData(s, dg.Cols.Frozen, "");
                    }
                }
                // Widens columns 1 to the last to fit their content, with 10 of extra spacing.
                dg.AutoSizeCols(1, dg.Cols.Count - 1, 10);
            }
            else
            {
                // In the export (non-print) path the header text goes into one visible cell per
                // header line, without merging; the column captions below them are kept.
                for (int i = 0; i < NoOfLineInHeader; i++)
                {
                    dg.SetData(i, headerCol, Headerstring[i]);
                    dg.Rows[i].StyleDisplay.BackColor = Color.LightGray;
                }
            }
            // DesetGrid reads this index to blank the header cells it wrote. Column 0 was left out
            // of the shift, so it is hidden while the rows are out of line, and DesetGrid shows it
            // again.
            VisibleColumnIndex = headerCol;
            dg.Cols[0].Visible = false;
        }
        /// <summary>
        /// Restores endless paper to Original one.
        /// </summary>
        public void DesetGrid(C1FlexGrid dg)
        {
            // sptCount is the number of fixed rows before the header was added, provided
            // NoOfLineInHeader has not changed since the set. If it is zero or less, only column 0
            // is shown again.
            int sptCount = dg.Rows.Fixed - NoOfLineInHeader;
            int del = NoOfLineInHeader;
            int fixRow = dg.Rows.Fixed - 1;
            if (sptCount > 0)
            {
                // Copies the lowest sptCount fixed rows, which hold the shifted captions, back
                // into rows 0 onward, bottom first. Example: Fixed 4 with 3 header lines gives
                // sptCount 1, so row 3 goes to row 0 and fixRow ends at 2.
                for (int i = sptCount - 1; i >= 0; i--)
                {
                    for (int j = 1; j < dg.Cols.Count; j++)
                    {
                        dg.SetData(i, j, dg.GetData(fixRow, j));
                    }
                    fixRow--;
                }
                // In that example this loop runs for row 1 only, blanking the cell at
                // VisibleColumnIndex before the fixed count drops back to 1.
                for (int j = sptCount; j < fixRow; j++)
                {
                    dg.SetData(j, VisibleColumnIndex, "");
                }
                dg.Rows.Fixed = dg.Rows.Fixed - del;
            }
            dg.Cols[0].Visible = true;
        }
        /// <summary>
        /// This OLAP version shifts column 0 as well and starts headerCol at -1, so column 0 can be
        /// chosen as the header column. It returns the grid's merged ranges so that DesetGrid can
        /// put them back.
        /// </summary>
        public CellRangeCollection SetGridForExportToExcel(C1OlapGrid dg)
        {
            // Also sets NoOfLineInHeader, which the loops below and the OLAP DesetGrid use.
            string[] Headerstring = SetNoOfLinesInHeader();
            
            
            //depended on Visible column
            int headerCol = -1;
            for (int ii = 0; ii < NoOfLineInHeader; ii++)
            {
                // The same downward shift as the C1FlexGrid version, but over every column
                // including 0.
                dg.Rows.Fixed++;
                for (int i = dg.Rows.Fixed - 1; i >= 1; i--)
                {
                    for (int j = 0; j < dg.Cols.Count; j++)
                    {
                        dg.SetData(i, j, dg.GetData(i-1, j));
                        dg.SetData(i-1, j, "");
                        if (dg.Cols[j].Visible && headerCol == -1)
                 {
                     headerCol = j;
                 }
                    }
                }
            }
            // As in the C1FlexGrid version, the merged print header covers columns 1 onward.
            // Unlike that version, column 0 stays visible.
            if (IsFromPrint)
            {
                dg.AllowMerging = AllowMergingEnum.FixedOnly;
                for (int s = 0; s < NoOfLineInHeader;s++)
                {
                    dg.Rows[s].AllowMerging = true;
                    CellRange range = dg.GetCellRange(s, 1, s, dg.Cols.Count - 1);
                    range.Data = Headerstring[s];
                    range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                }

                if (dg.Cols.Frozen > 0)
                {
                    for (int s = 0; s < NoOfLineInHeader; s++)
                    {
                        dg.SetData(s, dg.Cols.Frozen, "");
                    }
                }
                dg.AutoSizeCols(1, dg.Cols.Count - 1, 10);
            }
            else
            {
                for (int i = 0; i < NoOfLineInHeader; i++)
                {
                    dg.SetData(i, headerCol, Headerstring[i]);
                    dg.Rows[i].StyleDisplay.BackColor = Color.LightGray;
                }
            }
            // Stored for the OLAP DesetGrid, which blanks header cells in this column.
            VisibleColumnIndex = headerCol;
            // The ranges are cleared so they do not merge across the shifted header rows.
            CellRangeCollection objMergedRanges  = dg.MergedRanges;
            dg.MergedRanges.Clear();
            return objMergedRanges;
        }
        /// <summary>
        /// Restores endless paper to Original one.
        /// </summary>
        public void DesetGrid(C1OlapGrid dg,CellRangeCollection objMergedRanges)
        {
            // Uses the same row restore as the C1FlexGrid DesetGrid, but over all columns
            // including 0. Column 0's visibility is left unchanged, since the OLAP set never hid
            // it.
            int sptCount = dg.Rows.Fixed - NoOfLineInHeader;
            int del = NoOfLineInHeader;
            int fixRow = dg.Rows.Fixed - 1;
            if (sptCount > 0)
            {
                for (int i = sptCount - 1; i >= 0; i--)
                {
                    for (int j = 0; j < dg.Cols.Count; j++)
                    {
                        dg.SetData(i, j, dg.GetData(fixRow, j));
                    }
                    fixRow--;
                }
                for (int j = sptCount; j < fixRow; j++)
                {
                    dg.SetData(j, VisibleColumnIndex, "");
                }
                dg.Rows.Fixed = dg.Rows.Fixed - del;
            }
            // Each range in the passed collection is added back to the grid's MergedRanges after
            // the rows are restored.
            foreach (CellRange range in objMergedRanges)
            {
                dg.MergedRanges.Add(range);
            }
        }
        public string[] SetNoOfLinesInHeader()
        {
            // With PrintHeader off the text stays empty, so the result is a single blank line,
            // NoOfLineInHeader is 1, and one empty row is still added above the captions.
            string s = "";
            if (this.PrintHeader)
            {
                s = HeaderSetting(ReportName);
                // The leading tab stays in the first line's text, because lines are trimmed only
                // for the blank test.
                s = "\t" + s + HeaderText + NewLineAdd(2) + lblFooter.Text + NewLineAdd(2);
            }
            // Room for 15 entries: up to 14 text lines plus the closing blank one. A 15th text
            // line would index past the end of the array.
            string[] sHeader = new string[15];
            int i = 0;
            while (s.Length > 0)
            {
                // Each pass cuts up to the next \n. The kept text stops before the character just
                // ahead of \n, so with \r\n endings only the text before \r is kept. Lines that
                // are blank after trimming, or a \n at position 0, are dropped. Example:
                // "A\r\n\r\nB\r\n" yields A, B and the blank line, so NoOfLineInHeader is 3.
                if (s.IndexOf("\n") > 0 && s.Substring(0, s.IndexOf("\n") - 1).Trim().Length > 0)
                {
                    sHeader[i] = s.Substring(0, s.IndexOf("\n") - 1);
                    s = s.Remove(0, s.IndexOf("\n") + 1);
                    i++;
                }
                else
                {
                    s = s.Remove(0, s.IndexOf("\n") + 1);
                }
            }
            // The blank last line gives a spacer row between the header text and the column
            // captions.
            sHeader[i] = "";
            i++;
            NoOfLineInHeader = i;
            return sHeader;
        }
        #endregion

        #region Essential Methods
        public string SetDate(DateTime Date)
        {
            string date = "";
            // In dd/MM/yyyy mode the parts are not zero-padded: day 5 of month 3 gives 5/3/
            // followed by the year, not 05/03. Any other setting uses the current culture's short
            // date.
            if (SystemClass.General.gblstrDateFormat == "dd/MM/yyyy")
            {
                date = Date.Day + "/" + Date.Month + "/" + Date.Year;
            }
            else
            {
                date = Date.ToShortDateString();
            }
            return date;
        }
        public void PrintPreviewMultipleGrid(ICollection Grids, string ReportName)
        {
            // Every grid in the collection must be a BrironexFlexGrid, or the cast in foreach
            // throws.
            foreach (BrironexFlexGrid dg in Grids)
            {
                SetGridForExportToExcel(dg);
            }
            // The print document is built while the grids still hold their header rows. They are
            // restored right after, before the dialog opens.
            System.Windows.Forms.PrintPreviewDialog objPd0 = new System.Windows.Forms.PrintPreviewDialog();
            objPd0.Document = new BrironexControls.FlexPrintDocument(ReportName, Grids);
            foreach (BrironexFlexGrid dg in Grids)
            {
                DesetGrid(dg);
            }
            // Clearing IsFromPrint makes the next SetGridForExportToExcel call take the export
            // path unless it is set again.
            IsFromPrint = false;
            objPd0.Document.PrinterSettings = this.dlgPrint.PrinterSettings;
            // Margins are in hundredths of an inch: 20 for preview here, against 140 in
            // PrintMultipleGrid.
            objPd0.Document.DefaultPageSettings.Margins.Top = 20;
            objPd0.ShowDialog(this);
        }
        public void PrintMultipleGrid(ICollection Grids, string ReportName)
        {
            // Dot-matrix and thermal printers send each grid through Pd_DosPrinter. No header rows
            // are added on that path, and IsFromPrint is left unchanged.
            if (IsDotMatrix || IsThermal)
            {
                foreach (BrironexFlexGrid dg in Grids)
                {
                    Pd_DosPrinter(dg, false);
                }
            }
            else
            {
                foreach (BrironexFlexGrid dg in Grids)
                {
                    SetGridForExportToExcel(dg);
                }
                System.Windows.Forms.PrintPreviewDialog objPd0 = new System.Windows.Forms.PrintPreviewDialog();
                objPd0.Document = new BrironexControls.FlexPrintDocument(ReportName, Grids);
                foreach (BrironexFlexGrid dg in Grids)
                {
                    DesetGrid(dg);
                }
                IsFromPrint = false;
                objPd0.Document.PrinterSettings = this.dlgPrint.PrinterSettings;
                objPd0.Document.DefaultPageSettings.Margins.Top = 140;
                // If printing throws, the same document is shown in a preview dialog instead of
                // the error propagating.
                try
                {
                    objPd0.Document.Print();
                }
                catch
                {
                    objPd0.ShowDialog(this);
                }

            }
        }
        #endregion

        #region Essential Reports
        /// <summary>
        /// Sets Report Header String.
        /// </summary>
        public string SetReportHeader(RibbonDatePicker dtpFromDate, RibbonDatePicker dtpToDate)
        {
            DateTime FrmDate = new DateTime();
            DateTime ToDate = new DateTime();
            // Converts the picker values with BrironexConvert and reuses the DateTime overload.
            FrmDate = GeneralClass.BrironexConvert.ToDateTime(dtpFromDate.Value);
            ToDate = GeneralClass.BrironexConvert.ToDateTime(dtpToDate.Value);
            return SetReportHeader(FrmDate, ToDate);
        }
        /// <summary>
        /// Sets Report Header String.
        /// </summary>
        public string SetReportHeader(DateTime FrmDate, DateTime ToDate)
        {
            // Dates appear only when the date range group is visible. Otherwise a single space is
            // returned rather than an empty string. In dd/MM/yyyy mode day and month are unpadded,
            // as in SetDate.
            if (this.rgbDateRange.Visible == true)
            {
                string sFromDate = "";
                string sToDate = "";
                if (SystemClass.General.gblstrDateFormat == "dd/MM/yyyy")
                {
                    sFromDate = FrmDate.Day + "/" + FrmDate.Month + "/" + FrmDate.Year;
                    sToDate = ToDate.Day + "/" + ToDate.Month + "/" + ToDate.Year;
                }
                else
                {
                    sFromDate = FrmDate.ToShortDateString();
                    sToDate = ToDate.ToShortDateString();
                }
                return "(From " + sFromDate + " Upto " + sToDate + ")"; 
            }
            else
            {
                return " "; 
            }
        }
        /// <summary>
        /// Sets Report Header String.
        /// </summary>
        public string SetReportHeader(DateTime AsOnDate)
        {
            // An unset DateTime equals DateTime.MinValue, so a default date gives the single-space
            // result.
            if (AsOnDate != DateTime.MinValue)
            {
                string sAsOnDate = "";
                if (SystemClass.General.gblstrDateFormat == "dd/MM/yyyy")
                {
                    sAsOnDate = AsOnDate.Day + "/" + AsOnDate.Month + "/" + AsOnDate.Year;
                }
                else
                {
                    sAsOnDate = AsOnDate.ToShortDateString();
                }
                return "(As On " + sAsOnDate + ")"; 
            }
            else
            {
                return " "; 
            }
        }
        public string SetFooter()
        {
            string footer = "";
            // "brironexLabel1" is the label's default text and is treated as no location.
            if (lblFooter.Text != "brironexLabel1" && lblFooter.Text != "")
            {
                footer = "Location: " + lblFooter.Text + "\n\n";
            }
            if (PrintDate)
            {
                // Indexes 10 and 107 pick entries from the list of formats the current culture
                // produces for the current time, so the patterns shown depend on that culture.
                footer += "Date: " + DateTime.Now.GetDateTimeFormats()[10];
                if (PrintTime)
                {
                    footer += ", " + DateTime.Now.GetDateTimeFormats()[107];
                }
            }
            if (PrintPageNo)
            {
                // {0} and {1} are left as composite-format placeholders; this method does not fill
                // them.
                footer += "\t Page no. : {0} of {1}";
            }
            return footer;
        }
        private bool EscapeData(object sender, FormClosingEventArgs e)
        {
            return true;
        }
        #endregion
        #region Essential C1 Module Operation
        public void GroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg, string[] GroupedColumns, string ShowGroupColumnAt, string[] totalOn, string[] GrandtotalOn, bool IsGrandTotal)
        {
            string format = "{0}";
            // Clearing the tree and the existing subtotal rows first lets the method run again
            // with another grouping without stacking rows.
            fdg.Tree.Clear();
            fdg.Tree.Style = TreeStyleFlags.ButtonBar;
            fdg.Subtotal(AggregateEnum.Clear);
            if (GroupedColumns.Length > 0)
            {
                fdg.SubtotalPosition = SubtotalPositionEnum.AboveData;
                // IsGrouped is set here but never cleared in this method, so once it is true it
                // keeps Spill merging on in later calls.
                IsPrintGroupWsReq = true;
                IsGrouped = true;
            }
            else
            {
                fdg.SubtotalPosition = SubtotalPositionEnum.BelowData;
            }
            fdg.AllowMerging = AllowMergingEnum.None;
            if (ShowGroupColumnAt != "")
            {
                // Tree.Column places the outline buttons in the named column, found by index.
                fdg.Tree.Column = fdg.Cols[ShowGroupColumnAt].SafeIndex;
            }
            // i counts only non-empty group names, so it is the level of the next subtotal and,
            // after the loop, the outline depth. Example: groups Area and Party with total Amount
            // give level 1 by Area and level 2 by Party, both summing Amount, and Tree.Show(2).
            int i = 0;
            foreach (string GroupColName in GroupedColumns)
            {
                if (GroupColName != null && GroupColName != "")
                {
                    if (totalOn == null)
                    {
                        // With no total columns, AggregateEnum.None still inserts one header row
                        // per group value, captioned through the {0} format, without sums.
                        fdg.Subtotal(AggregateEnum.None, i + 1, GroupColName, "", format);
                    }
                    else
                    {
                        foreach (string TotalColName in totalOn)
                        {
                            // Only total columns that exist and are visible get a Sum at this
                            // level. Hidden or unknown names are skipped.
                            if (TotalColName != null && fdg.Cols.Contains(TotalColName) && fdg.Cols[TotalColName].Visible)
                            {
                                fdg.Subtotal(AggregateEnum.Sum, i + 1, GroupColName, TotalColName, format);
                            }
                        }
                    }
                    fdg.Cols[GroupColName].Visible = false;
                    i++;
                }
            }
            if (GroupedColumns.Length > 0)
            {
                // Scheduled reports of type L or a blank type show the outline one level deeper.
                if (ScheduleReport && (ReportType == 'L' || ReportType == Convert.ToChar(" ")))
                {
                    fdg.Tag = GroupedColumns;//As GrandTotal is add on Level 0, this tag having correct no. of elements
                    fdg.Tree.Show(i + 1);
                }
                else
                {
                    fdg.Tag = GroupedColumns;
                    fdg.Tree.Show(i);
                }
            }
            if (IsGrandTotal)
            {
                foreach (string TotalColName in GrandtotalOn)
                {
                    if (TotalColName != null && fdg.Cols.Contains(TotalColName))
                    {
                        // Level 0 with group column -1 totals the whole grid. The caption uses the
                        // first group column's caption, so a column captioned Area gives "All
                        // Areas". With no group columns, or a null first entry, it is "Grand
                        // Total".
                        fdg.Subtotal(AggregateEnum.Sum, 0, -1, fdg.Cols[TotalColName].SafeIndex, GroupedColumns.Length > 0 && GroupedColumns[0] != null ? "All " + fdg.Cols[GroupedColumns[0].ToString()].Caption + "s" : "Grand Total");
                    }
                }
            }
            if (IsGrouped)
            {
                fdg.AllowMerging = AllowMergingEnum.Spill;
            }
            // The tree column is shown only when a name was given.
            fdg.Cols[ShowGroupColumnAt].Visible = ShowGroupColumnAt == "" ? false : true;
            // The form's own grid, fdgRpt, is made visible whichever grid was passed in.
            fdgRpt.Visible = true;
        }
        public void GroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg, string[] GrandtotalOn)
        {
            fdg.Tag = null;
            fdg.Tree.Clear();
            fdg.Subtotal(AggregateEnum.Clear);
            fdg.AllowMerging = AllowMergingEnum.None;
            // The outline column is the first visible column after column 0. If none is visible,
            // Tree.Column keeps its earlier value.
            for (int grpCols = 1; grpCols < fdg.Cols.Count; grpCols++)
            {
                if (fdg.Cols[grpCols].Visible)
                {
                    fdg.Tree.Column = fdg.Cols[grpCols].SafeIndex;
                    break;
                }
            }
            // IsGrouped is set only when there is at least one column to total.
            if (GrandtotalOn.Length > 0)
            {
                IsGrouped = true;
            }
            fdg.Tree.Style = TreeStyleFlags.None;
            fdg.SubtotalPosition = SubtotalPositionEnum.BelowData;
            foreach (string TotalColName in GrandtotalOn)
            {
                if (TotalColName != null && fdg.Cols.Contains(TotalColName))
                {
                    // Each listed column that exists gets a Sum over the whole grid below the
                    // data. The tree style is None, so no outline buttons show.
                    fdg.Subtotal(AggregateEnum.Sum, 0, -1, fdg.Cols[TotalColName].SafeIndex, "Grand Total");
                }
            }
            fdg.AllowMerging = AllowMergingEnum.Spill;
        }
        #endregion

        private void RestoreDefault(object sender, EventArgs e)
        {
            // Asks for confirmation first. On Yes it clears the saved layout of every grid found,
            // then shows a message using the form title cut to at most 30 characters, so Substring
            // never runs past a shorter title.
            if (DialogResult.Yes == SystemClass.GlobalError.Show("RestoreLay", "Restore Layout", MessageBoxButtons.YesNo))
            {
                GetGridToRestoreDefault(Controls);
                SystemClass.GlobalError.Show("ViewReOpAgain", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
            }

        }
        #region Export Virtual Product Stock

        

        public void GetVirtualItemStock(DataSet dsRetailDisplay)
        {
            decimal MinFreeStock = 0;
            decimal ProdStock = 0;
            DataSet dsVirtualProd = new DataSet();
            // Only rows flagged IsVirtual = 1 are recalculated. Their components are rows of the
            // same table.
            DataRow[] dr = dsRetailDisplay.Tables[0].Select("IsVirtual = 1");
            for (int rowIndex = 0; rowIndex < dr.Length; rowIndex++)
            {
                MinFreeStock = 0;
                // Fetches this product's component rows. Each row gives the component id in
                // AFKProdID, a Qty that divides the component's stock, and a Qtyunit.
                dsVirtualProd = objWsProduct.wsGetLinkActualProduct(BrironexConvert.ToInt64(dr[rowIndex]["FKProdID"]));
                for (int i = 0; i < dsVirtualProd.Tables[0].Rows.Count; i++)
                {
                    // Each component must have a row in this table, or DataFreeProduct[0] throws.
                    // Qty must be non-zero, or the decimal division throws.
                    DataRow[] DataFreeProduct = dsRetailDisplay.Tables[0].Select("FKProdID = " + BrironexConvert.ToInt64(dsVirtualProd.Tables[0].Rows[i]["AFKProdID"]));
                    // Qtyunit "2" multiplies Stock(Unit1) by ProdConv1 before dividing by Qty;
                    // other values use Stock(Unit1) as it is. Example: Qty 3, Stock(Unit1) 4 and
                    // ProdConv1 6 give 24, which supports 8.
                    if (dsVirtualProd.Tables[0].Rows[i]["Qtyunit"].ToString() == "2")
                    {
                        ProdStock = Math.Round(BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock(Unit1)"]) * BrironexConvert.ToDecimal(DataFreeProduct[0]["ProdConv1"]), 4);
                        // The first component sets the minimum; each later one can only lower it,
                        // so a component with zero stock holds it at zero.
                        if (i == 0)
                        {

                            MinFreeStock = ProdStock / BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[i]["Qty"]);
                        }
                        else
                        {
                            MinFreeStock = Math.Min(MinFreeStock, ProdStock / BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[i]["Qty"]));
                        }
                    }
                    else
                    {
                        ProdStock = Math.Round(BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock(Unit1)"]), 4);
                        if (i == 0)
                        {

                            MinFreeStock = ProdStock / BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[i]["Qty"]);
                        }
                        else
                        {
                            MinFreeStock = Math.Min(MinFreeStock, ProdStock / BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[i]["Qty"]));
                        }
                    }
                }
                // MinFreeStock is the count the scarcest component allows: components supporting 5
                // and 8 leave 5. It is written back only when above zero. Stock(Unit1) gets it
                // divided by the virtual row's ProdConv1, and Stock gets that divided value only
                // when the row is not sold loose.
                if (MinFreeStock > 0)
                {
                    dr[rowIndex]["Stock(Unit1)"] = MinFreeStock / BrironexConvert.ToDecimal(dr[rowIndex]["ProdConv1"]);
                    if (BrironexConvert.ToBoolean(dr[rowIndex]["SellLoose"]))
                    {
                        dr[rowIndex]["Stock"] = MinFreeStock;
                    }
                    else
                    {
                        dr[rowIndex]["Stock"] = MinFreeStock / BrironexConvert.ToDecimal(dr[rowIndex]["ProdConv1"]);
                    }
                }
                decimal deductStock = 0;
                // The components are then reduced by what those virtual units use. A shared
                // component row that is reduced here gives a smaller stock to any later virtual
                // product that uses it, so the results depend on row order.
                for (int j = 0; j < dsVirtualProd.Tables[0].Rows.Count; j++)
                {
                    DataRow[] DataFreeProduct = dsRetailDisplay.Tables[0].Select("FKProdID = " + BrironexConvert.ToInt64(dsVirtualProd.Tables[0].Rows[j]["AFKProdID"]));
                    if (dsVirtualProd.Tables[0].Rows[j]["Qtyunit"].ToString() == "2")
                    {
                        // Qty times MinFreeStock, converted back by the component's ProdConv1. In
                        // the example, the component with Qty 3 loses 3 × 5 / 6 = 2.5 from
                        // Stock(Unit1).
                        deductStock = Math.Round(BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[j]["Qty"]) * MinFreeStock / BrironexConvert.ToDecimal(DataFreeProduct[0]["ProdConv1"]), 4);
                        DataFreeProduct[0]["Stock(Unit1)"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock(Unit1)"]) - deductStock;
                        if (BrironexConvert.ToBoolean(DataFreeProduct[0]["SellLoose"]))
                        {
                            // For a loose-sold component, Stock drops by deductStock × ProdConv1,
                            // which is 15 in the example.
                            DataFreeProduct[0]["Stock"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock"]) - (deductStock * BrironexConvert.ToDecimal(DataFreeProduct[0]["ProdConv1"]));
                        }
                        else
                        {
                            DataFreeProduct[0]["Stock"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock"]) - deductStock;
                        }
                    }
                    else
                    {
                        // Other components lose Qty × MinFreeStock directly: Qty 2 with
                        // MinFreeStock 5 removes 10.
                        deductStock = Math.Round(BrironexConvert.ToDecimal(dsVirtualProd.Tables[0].Rows[j]["Qty"]) * MinFreeStock, 4);
                        DataFreeProduct[0]["Stock(Unit1)"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock(Unit1)"]) - deductStock;
                        if (BrironexConvert.ToBoolean(DataFreeProduct[0]["SellLoose"]))
                        {
                            DataFreeProduct[0]["Stock"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock"]) - (deductStock * BrironexConvert.ToDecimal(DataFreeProduct[0]["ProdConv1"]));
                        }
                        else
                        {
                            DataFreeProduct[0]["Stock"] = BrironexConvert.ToDecimal(DataFreeProduct[0]["Stock"]) - deductStock;
                        }
                    }
                }
            }
        }
        #endregion
        #region Recent User Settings
        public void GetGridToRestoreDefault(Control.ControlCollection conCollection)
        {
            BrironexControls.BrironexFlexGrid dgDtl;
            // Searches only inside group boxes, tab pages and Brironex tab controls. A grid inside
            // any other container, such as a Panel, is not reached.
            foreach (Control con in conCollection)
            {
                if (con is GroupBox)
                {
                    GetGridToRestoreDefault(con.Controls);
                }
                else if (con is TabPage)
                {
                    GetGridToRestoreDefault(con.Controls);
                }
                else if (con is BrironexControls.BrironexTabControl)
                {
                    GetGridToRestoreDefault(con.Controls);
                }
                else if (con is BrironexControls.BrironexFlexGrid)
                {
                    dgDtl = (BrironexControls.BrironexFlexGrid)con;
                    RestoreDefault(dgDtl);
                }
            }

        }
        /// <summary>
        /// This function will Restore Grid Layout to Default Layout.
        /// </summary>
        /// <param name="fdgDtl">Grid Object</param>
        public void RestoreDefault(BrironexFlexGrid fdgDtl)//For Store Recent Doc  
        {
            try
            {
                // The recent-document key joins the parent control's name, the grid's name and
                // ReportName. The parameters key leaves out the parent and is stored per user. If
                // the first call throws, the second is skipped and nothing is reported.
                objwsGeneral.wsDeleteRecentDocFile(fdgDtl.Parent.Name + fdgDtl.Name + ReportName);
                objwsGeneral.wsDeleteRptParameter(fdgDtl.Name + ReportName, General.gblstrUserID);
            }
            catch
            {

            }

        }
        public void RestoreDefault(BrironexFlexGrid dgDtl, string path)
        {
            try
            {
                // Any failure is swallowed.
                objwsGeneral.wsDeleteRecentDocFile(path);
            }
            catch
            {
            }
        }
        #endregion
        #region Context Event
        public void frmReportbaseNew_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right click opens the menu, at the pointer position on the control that
            // raised the event, which must be a Control. The items are then shown or hidden from
            // the form's flags.
            if (e.Button == MouseButtons.Right)
            {
                this.CTMSRptBase.Show((Control)sender, e.X, e.Y);
                this.CTMSItemGraph.Visible = ISGraphBtn;
                this.CTMSItemSetColumn.Visible = IsSetColumn;
                this.CTMSItemRemove.Visible = IsRemoveRow;
            }
        }
        #endregion
    }
}

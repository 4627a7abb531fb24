/*
 * Builds plain-text report headers and footers and drives grid printing and previewing for report
 * forms. GetCompanyHeader and HeaderSetting assemble header lines from global branch settings,
 * centre each against NoOfCols columns and join them with CRLF pairs. SetNoOfLinesInHeader splits
 * that text back into lines, and SetRptHeaderToPrint applies margins and orientation to a grid's
 * print document. SetPrintOption copies the user's choices from the options dialog into form
 * members, and the header, footer and print methods read those members afterwards. The print
 * methods prepare grids with SetGridForExportToExcel, build a FlexPrintDocument, restore the grids
 * with DesetGrid, and then preview or print.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using SystemClass;
using GeneralClass;
using BrironexControls;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using wsTrekkerWinServices;
using Trekker07;
using C1.Win.C1Ribbon;

namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Copied from the print options dialog by SetPrintOption.
        /// </summary>
        public bool PrintCompress;
        /// <summary>
        /// When PrintDate is also true, SetFooter adds the current time after the date.
        /// </summary>
        public bool PrintTime;
        /// <summary>
        /// The group-wise print methods set this to true while they prepare the grid and back to
        /// false after DesetGrid; the multi-grid methods only reset it.
        /// </summary>
        public bool IsFromPrint;
        /// <summary>
        /// GetCompanyHeader resets this and counts up each line it adds. SetNoOfLinesInHeader then
        /// overwrites it with the number of array entries it filled, including the closing empty
        /// entry.
        /// </summary>
        public int NoOfLineInHeader = 0;
        /// <summary>
        /// Passed into the print options dialog. This file never changes it.
        /// </summary>
        public bool IsPrintGroupWsReq = false;
        /// <summary>
        /// Passed into the print options dialog and read back from it in SetPrintOption.
        /// </summary>
        public bool IsPrintGroupWs = false;

        /// <summary>
        /// The ref parameters act as outputs: the chosen template's file name, form id and content,
        /// plus the image tag. They are changed only when the user picks a template.
        /// </summary>
        private void GetReportImg(ref  string strXHTML, ref  System.Int64 formid, ref string strGridImg, ref string filename, BrironexControls.BrironexFlexGrid objFdg)
        {
            // The check accepts a DataSet (or subclass) whose DataMember table has rows, a
            // DataTable (or subclass) with rows, or a DataView whose underlying Table has rows.
            // For a view, rows hidden by its filter still count.
            if (objFdg.DataSource != null)
            {
                if ((objFdg.DataSource.GetType().IsSubclassOf(typeof(DataSet)) || objFdg.DataSource.GetType() == typeof(DataSet)) && ((DataSet)objFdg.DataSource).Tables[objFdg.DataMember].Rows.Count > 0
                    || ((objFdg.DataSource.GetType().IsSubclassOf(typeof(DataTable)) || objFdg.DataSource.GetType() == typeof(DataTable))) && ((DataTable)objFdg.DataSource).Rows.Count > 0
                    || (objFdg.DataSource.GetType() == typeof(DataView)) && ((DataView)objFdg.DataSource).Table.Rows.Count > 0)
                {
                    // If the user closes the dialog without opening, the method returns silently,
                    // with no message.
                    using (Trekker07.TextEditor.Dialogs.OpenDialog objOpen = new Trekker07.TextEditor.Dialogs.OpenDialog('T'))
                    {
                        objOpen.ShowDialog(this);
                        if (objOpen.varOpen == true)
                        {
                            filename = GeneralClass.BrironexConvert.ToString(objOpen.cboFileName.Columns["FileName"].Value);
                            objWsTextEditor.wsGetText(filename, BrironexConvert.ToChar(objOpen.cboFileName.Columns["DocumentType"].Value));
                            // These reads use the first row of dsText after wsGetText has run. The
                            // template's form id and HTML body come from that row.
                            formid = BrironexConvert.ToInt64(dsText.Tables[0].Rows[0]["FKFormID"]);
                            strXHTML = BrironexConvert.ToString(dsText.Tables[0].Rows[0]["DocContent"]);
                            // Templates without the $Grid$ token are rejected with the
                            // AnotherTempPrn message instead of being opened.
                            if (strXHTML.Contains("$Grid$") == true)
                            {
                                C1.C1Preview.C1PrintDocument PD = new C1.C1Preview.C1PrintDocument();
                                C1.C1Preview.RenderImage GridImage = new C1.C1Preview.RenderImage(objFdg.CreateImage());
                                
                               PD.Body.Children.Add(GridImage);
                                // The grid is rendered to an image, placed in a one-item C1
                                // document and exported as HTML next to the executable. The
                                // exporter writes the picture into its image folder.
                                PD.Generate();
                                C1.C1Preview.Export.HtmlExporter Exp = new C1.C1Preview.Export.HtmlExporter();
                                Exp.Document = PD;
                                Exp.ShowOptions = false;
                                Exp.Export(General.gblstrExecutableDir + "\\TempHtml.htm");
                                string Path = General.gblstrExecutableDir + "\\" + Exp.ImageFolder;
                                int i = 0;
                                string filePath = Path + "\\" + i + ".png";

                                // Probes 0.png, 1.png and so on until one is missing. If 0.png and
                                // 1.png exist, the loop stops at i = 2, and the step back picks
                                // 1.png as the newest image.
                                while (System.IO.File.Exists(filePath))
                                {
                                    i++;
                                    filePath = Path + "\\" + i + ".png";
                                }

                                i -= 1;
                                filePath = Path + "\\" + i + ".png";
                                // If no numbered image exists, i becomes -1 and the probe fails,
                                // so no editor opens.
                                if (System.IO.File.Exists(filePath))
                                {
                                    // The absolute path of the exported image replaces the $Grid$
                                    // token. The editor then opens as a child of this form's MDI
                                    // parent.
                                    strGridImg = "<img src=\"" + filePath + "\" border=" + (0) + "/>";
                                    strXHTML = strXHTML.Replace("$Grid$", strGridImg);
                                    objText = new Trekker07.TextEditor.frmTextEditor(strXHTML, filename, filePath, formid);
                                    objText.MdiParent = MdiParent;
                                    objText.Show();
                                }
                            }
                            else
                            {
                                GlobalError.Show("AnotherTempPrn", "Print Template", MessageBoxButtons.OK);
                            }
                        }
                    }
                    return;
                }
            }
            // Reached only when the grid has no data source or no rows. The form title is cut to
            // at most 30 characters for the message.
            GlobalError.Show("PrintData", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
        }

        private void SetPrintOption()
        {
            BaseForms.frmPrintoptions FrmPrintOption = new BaseForms.frmPrintoptions(true, this.ReportName, IsPrintGroupWsReq, IsPrintGroupWs);
            // ShowOption's return value decides dot-matrix mode. The remaining settings are read
            // from the dialog's properties after it closes.
            IsDotMatrix = FrmPrintOption.ShowOption();
            // A column count of 0 or less from the dialog keeps the current NoOfCols.
            if (FrmPrintOption.NoOfCols > 0)
                this.NoOfCols = FrmPrintOption.NoOfCols;
            IsThermal = FrmPrintOption.IsThermal;
            CutCommand = FrmPrintOption.CutCommand;
            dlgPrint = FrmPrintOption.dlgPrint;
            PrintHeader = FrmPrintOption.PrintHeader;
            IsPrintGroupWs = FrmPrintOption.IsPrintGroupWs;
            PrintCompress = FrmPrintOption.PrintCompress;
            // Auto-landscape is always turned off here. The orientation comes from the selected
            // printer's default page setting instead.
            IsAutoLandscape = false;
            IsPortrait = !dlgPrint.PrinterSettings.DefaultPageSettings.Landscape;
            LeftMargin = FrmPrintOption.LeftMargin;
            RightMargin = FrmPrintOption.RightMargin;
            PrintDate = FrmPrintOption.PrintDate;
            PrintPageNo = FrmPrintOption.PrintPageNo;
            PrintTime = FrmPrintOption.PrintTime;
        }


        /// <summary>
        /// Sizes each row to fit its VoucherNarration text in a 150-pixel column. The sizing
        /// assumes about 6 pixels per character and 17 pixels per text line.
        /// </summary>
        private void SetGridRowsHeight(BrironexFlexGrid fdgRpt)
        {
            long l;
            int lineheight;
            string narra;
            // Starts at row 1, so row 0 keeps its height.
            for (int k = 1; k < fdgRpt.Rows.Count; k++)
            {
                narra = BrironexConvert.ToString(fdgRpt.GetData(k, "VoucherNarration"));
                // The threshold is floor(150 / 6) = 25 characters. Text up to that length keeps a
                // single 17-pixel line.
                if (narra.Length > BrironexConvert.ToInt16(Math.Floor((BrironexConvert.ToDecimal(150) / 6))))
                {
                    l = (long)narra.Length - BrironexConvert.ToInt16(Math.Ceiling(BrironexConvert.ToDecimal(150) / 6));
                    // For a 60-character narration: l = 60 − 25 = 35, then floor(35 × 6 / 150) =
                    // 1, plus 2 gives 3 lines and a height of 51. A 26-character narration gives l
                    // = 1 and 2 lines, a height of 34.
                    lineheight = BrironexConvert.ToInt16(Math.Floor((BrironexConvert.ToDecimal(l * 6)) / 150)) + 2;
                    fdgRpt.Rows[k].Height = 17 * lineheight;
                }
                else
                {
                    fdgRpt.Rows[k].Height = 17;
                }
            }
            fdgRpt.Cols["VoucherNarration"].Width = 150;
            fdgRpt.Styles.Normal.WordWrap = true;
        }

        public void PrintPreviewDataGroupWs()
        {
            if ((fdgRpt.Rows.Count - fdgRpt.Rows.Fixed) > 0)
            {
                IsFromPrint = true;
                SetGridForExportToExcel(fdgRpt);
                // Marks the row just before each level-1 node with "*" in UserData, unless that
                // row is a level-0 node. Every other previous row is cleared to null. Index i − 1
                // starts at the last fixed row.
                for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count - 1; i++)
                {
                    if (fdgRpt.Rows[i].IsNode && fdgRpt.Rows[i].Node.Level == 1)
                    {
                        if (fdgRpt.Rows[i - 1].IsNode && fdgRpt.Rows[i - 1].Node.Level == 0)
                        {
                            fdgRpt.Rows[i - 1].UserData = null;
                        }
                        else
                        {
                            fdgRpt.Rows[i - 1].UserData = "*";
                        }
                    }
                    else
                    {
                        fdgRpt.Rows[i - 1].UserData = null;
                    }

                }
                PrintPreviewDialog printPreview = new PrintPreviewDialog();
                // The title is always "Stock Ledger", whatever ReportName holds. The document is
                // created while the grid is still in its prepared state, before DesetGrid restores
                // it.
                printPreview.Document = new FlexPrintDocument("Stock Ledger", fdgRpt);
                DesetGrid(fdgRpt);
                IsFromPrint = false;
                printPreview.Document.PrinterSettings = dlgPrint.PrinterSettings;
                // This preview uses a top margin of 20. The direct-print variants below use 140.
                printPreview.Document.DefaultPageSettings.Margins.Top = 20;
                printPreview.ShowDialog(this);
                printPreview.Dispose();
            }
            else
                GlobalError.Show("NoDataShow", ReportName, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Returns the header as separate non-blank lines, followed by one empty entry. If
        /// PrintHeader is false, only that empty entry is filled, and NoOfLineInHeader becomes 1.
        /// </summary>
        public string[] SetNoOfLinesInHeader()
        {
            string strHeader = "";
            if (PrintHeader == true)
            {
                strHeader = HeaderSetting(ReportName);
                // The text ends with two CRLF pairs, so the splitting loop below always finds a
                // "\n" until the string is used up.
                strHeader = "\t" + strHeader + HeaderText + NewLineAdd(2) + lblFooter.Text + NewLineAdd(2);
            }
            // Fixed at 15 entries, so at most 14 non-blank header lines fit along with the closing
            // empty entry.
            string[] retVal = new string[15];
            int j = 0;

            while (strHeader.Length > 0)
            {
                // Each line is cut one character before its "\n", which drops the "\r" of a CRLF
                // pair. Every segment of the header must therefore end in "\r\n". Lines that are
                // blank after trimming are skipped.
                if (strHeader.Substring(0, strHeader.IndexOf("\n") - 1).Trim().Length > 0)
                {
                    retVal[j] = strHeader.Substring(0, strHeader.IndexOf("\n") - 1);
                    strHeader = strHeader.Remove(0, strHeader.IndexOf("\n") + 1);
                    j += 1;
                }
                else
                {
                    strHeader = strHeader.Remove(0, strHeader.IndexOf("\n") + 1);
                }
            }
            retVal[j] = "";
            j += 1;
            NoOfLineInHeader = j;
            return retVal;
        }

        public string SetDate(DateTime Date)
        {
            string retVal = "";
            // In the dd/MM/yyyy setting, day and month are not zero-padded, so single digits stay
            // single. Any other setting uses the current culture's short date.
            if (SystemClass.General.gblstrDateFormat == "dd/MM/yyyy")
                retVal = Date.Day + "/" + Date.Month + "/" + Date.Year;
            else
                retVal = Date.ToShortDateString();
            return retVal;
        }

        /// <summary>
        /// The ReportName parameter shadows the form member of the same name, so the document title
        /// comes from the caller.
        /// </summary>
        public void PrintPreviewMultipleGrid(ICollection Grids, string ReportName)
        {
            foreach (BrironexFlexGrid fdgRpt in Grids)
            {
                SetGridForExportToExcel(fdgRpt);
            }
            PrintPreviewDialog printPreview = new PrintPreviewDialog();
            // All grids go into one document, which is built before any grid is restored by
            // DesetGrid.
            printPreview.Document = new FlexPrintDocument(ReportName, Grids);
            foreach (BrironexFlexGrid fdgRpt in Grids)
            {
                DesetGrid(fdgRpt);
            }
            IsFromPrint = false;
            printPreview.Document.PrinterSettings = dlgPrint.PrinterSettings;
            printPreview.Document.DefaultPageSettings.Margins.Top = 20;
            printPreview.ShowDialog(this);
            printPreview.Dispose();
        }

        /// <summary>
        /// Printing Multiple Grids in a Single Report
        /// </summary>
        public void PrintMultipleGrid(ICollection Grids, string ReportName)
        {
            // Dot-matrix and thermal output sends each grid to Pd_DosPrinter separately and skips
            // the FlexPrintDocument path.
            if (IsDotMatrix || IsThermal)
            {
                foreach (BrironexFlexGrid fdgRpt in Grids)
                {
                    Pd_DosPrinter(fdgRpt, false);
                }
            }
            else
            {
                foreach (BrironexFlexGrid fdgRpt in Grids)
                {
                    SetGridForExportToExcel(fdgRpt);
                }
                PrintPreviewDialog printPreview = new PrintPreviewDialog();
                printPreview.Document = new FlexPrintDocument(ReportName, Grids);
                foreach (BrironexFlexGrid fdgRpt in Grids)
                {
                    DesetGrid(fdgRpt);
                }
                IsFromPrint = false;
                printPreview.Document.PrinterSettings = dlgPrint.PrinterSettings;
                printPreview.Document.DefaultPageSettings.Margins.Top = 140;
                try
                {
                    // Prints straight to the configured printer. If Print throws, the same
                    // document is shown in a preview dialog instead.
                    printPreview.Document.Print();
                }
                catch
                {
                    printPreview.ShowDialog(this);
                }
                printPreview.Dispose();
            }
        }

        /// <summary>
        /// Converts the ribbon picker values and delegates to the DateTime overload.
        /// </summary>
        public string SetReportHeader(RibbonDatePicker dtpFromDate, RibbonDatePicker dtpToDate)
        {
            System.DateTime FrmDate = BrironexConvert.ToDateTime(dtpFromDate.Value);
            System.DateTime ToDate = BrironexConvert.ToDateTime(dtpToDate.Value);
            return SetReportHeader(FrmDate, ToDate);
        }

        public string SetReportHeader(System.DateTime FrmDate, System.DateTime ToDate)
        {
            // Returns a single space, not an empty string, while the date range group is hidden.
            // Dates here are formatted by General.SetDate, not by this class's SetDate.
            if (rgbDateRange.Visible == true)
                return " (From " + General.SetDate(FrmDate) + " Upto " + General.SetDate(ToDate) + ") ";
            else
                return " ";
        }

        public string SetReportHeader(System.DateTime AsOnDate)
        {
            // DateTime.MinValue means no date was given, and a single space is returned.
            if (AsOnDate != System.DateTime.MinValue)
            {
                string strDate = "";
                // Same formatting rule as SetDate.
                if (SystemClass.General.gblstrDateFormat == "dd/MM/yyyy")
                    strDate = AsOnDate.Day + "/" + AsOnDate.Month + "/" + AsOnDate.Year;
                else
                    strDate = AsOnDate.ToShortDateString();
                return "(As On " + strDate + ")";
            }
            else
                return " ";
        }

        public string SetFooter()
        {
            string strFooter = "";
            // The label's designer text "brironexLabel1" is treated the same as empty.
            if (lblFooter.Text != "brironexLabel1" && lblFooter.Text != "")
                strFooter = "Location: " + lblFooter.Text + "\n\n";

            if (PrintDate == true)
            {
                // Indexes 10 and 107 select entries from the current culture's list of DateTime
                // format strings.
                strFooter = strFooter + "Date: " + System.DateTime.Now.GetDateTimeFormats()[10];
                // The time is added only inside the date branch, so PrintTime alone prints
                // nothing.
                if (PrintTime == true)
                    strFooter = strFooter + ", " + System.DateTime.Now.GetDateTimeFormats()[107];
            }
            if (PrintPageNo == true)
                strFooter += "\t Page no. : {0} of {1}";
            return strFooter;
        }
        /// <summary>
        /// Set Report Header, As Page.Setting.Left and Portrait or Landscape
        /// </summary>
        /// <param name="dg">Set Left = 140 if PrintHeader=true</param>
        /// <param name="TotalWidth">If Mentioned Test Total Width else set it as 0 </param>
        /// <returns>Report Header String</returns>
        public string SetRptHeaderToPrint(BrironexFlexGrid dg, decimal TotalWidth)
        {
            // The grid's own print document receives the dialog's printer settings, colour off,
            // and any positive left or right margin. A margin of 0 keeps the document's current
            // value.
            System.Drawing.Printing.PrintDocument pd = dg.PrintParameters.PrintDocument;
            pd.PrinterSettings = dlgPrint.PrinterSettings;
            pd.DefaultPageSettings.Color = false;
            if (LeftMargin > 0) { pd.DefaultPageSettings.Margins.Left = LeftMargin; }
            if (RightMargin > 0) { pd.DefaultPageSettings.Margins.Right = RightMargin; }
            string strReport = "";
            if (PrintHeader == true)
            {
                // A top margin of 140 leaves room for the header. Without a header, the top margin
                // is 10.
                pd.DefaultPageSettings.Margins.Top = 140;

                if (IsAutoLandscape == true)
                {
                    // With auto-landscape on, a TotalWidth wider than the printable area forces
                    // landscape; otherwise IsPortrait decides. Passing 0 always leaves the choice
                    // to IsPortrait.
                    if (TotalWidth > (decimal)pd.DefaultPageSettings.PrintableArea.Width)
                        pd.DefaultPageSettings.Landscape = true;
                    else
                        pd.DefaultPageSettings.Landscape = !IsPortrait;
                }
                else
                    pd.DefaultPageSettings.Landscape = !IsPortrait;

                dg.PrintParameters.HeaderFont = new Font("Arial", 9, FontStyle.Bold);

                strReport = HeaderSetting(this.ReportName);
                // An empty HeaderText is filled with the date range and stored in the member, so
                // later calls reuse it instead of rebuilding it.
                if (HeaderText == "" && rgbDateRange.Visible == true)
                    HeaderText = SetReportHeader(dtpFromDate, dtpToDate);
                return strReport = "\t" + strReport + GetCenterAllignString(HeaderText);
            }
            else
            {
                if (IsAutoLandscape == true)
                {
                    if (TotalWidth > (decimal)pd.DefaultPageSettings.PrintableArea.Width)
                        pd.DefaultPageSettings.Landscape = true;
                    else
                        pd.DefaultPageSettings.Landscape = !IsPortrait;
                }
                else
                    pd.DefaultPageSettings.Landscape = !IsPortrait;
                pd.DefaultPageSettings.Margins.Top = 10;
                return strReport;
            }
        }

        public void PrintDataGroupWs()
        {
            if ((fdgRpt.Rows.Count - fdgRpt.Rows.Fixed) > 0)
            {
                IsFromPrint = true;
                SetGridForExportToExcel(fdgRpt);
                // Same UserData marking as in PrintPreviewDataGroupWs.
                for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count - 1; i++)
                {
                    if (fdgRpt.Rows[i].IsNode && fdgRpt.Rows[i].Node.Level == 1)
                    {
                        if (fdgRpt.Rows[i - 1].IsNode && fdgRpt.Rows[i - 1].Node.Level == 0)
                        {
                            fdgRpt.Rows[i - 1].UserData = null;
                        }
                        else
                        {
                            fdgRpt.Rows[i - 1].UserData = "*";
                        }
                    }
                    else
                    {
                        fdgRpt.Rows[i - 1].UserData = null;
                    }

                }
                PrintPreviewDialog printPreview = new PrintPreviewDialog();
                printPreview.Document = new FlexPrintDocument(this.ReportName, fdgRpt);
                DesetGrid(fdgRpt);
                IsFromPrint = false;
                printPreview.Document.PrinterSettings = dlgPrint.PrinterSettings;
                // Unlike the preview variant, this one uses the form's ReportName as title and a
                // top margin of 140. It prints directly and falls back to the preview only if
                // Print throws.
                printPreview.Document.DefaultPageSettings.Margins.Top = 140;
                try
                {
                    printPreview.Document.Print();
                }
                catch { printPreview.ShowDialog(this); }

                printPreview.Dispose();
            }
            else
                GlobalError.Show("NoDataShow", ReportName, MessageBoxButtons.OK);

        }

        /// <summary>
        /// While Shortkey Are Pressed Its Not Shows Pressed on Toggle Button. This Procedure Fixed the Issue.
        /// </summary>
        /// <param name="Button"></param>
        public void ShortKeyPressChanged(BrironexControls.BrironexRibbonToggleButton Button)
        {
            // Flips the button's Pressed state, whatever it was.
            if (Button.Pressed == true)
                Button.Pressed = false;
            else
                Button.Pressed = true;
        }

        /// <summary>
        /// Setting Header for printing.
        /// </summary>
        /// <param name="Header"></param>
        /// <returns>Header With Style</returns>
        public string HeaderSetting(string Header)
        {
            string s = "";
            string t = "";
            // Returns an empty string when PrintHeader is false. Otherwise it returns the company
            // block, one more CRLF, then the centred title and a CRLF.
            if (PrintHeader == true)
            {
                s = GetCenterAllignString(Header.Trim()) + NewLineAdd(1);
                // This call also resets and recounts NoOfLineInHeader.
                t = GetCompanyHeader();
                t = t + NewLineAdd(1) + s;
            }
            return t;
        }

        /// <summary>
        /// Set Company Header.
        /// </summary>
        /// <returns></returns>
        private string GetCompanyHeader()
        {
            string strHeader = "";
            // Every line added below ends in one CRLF pair and adds one to NoOfLineInHeader.
            NoOfLineInHeader = 0;
            strHeader = strHeader + GetCenterAllignString(SystemClass.General.gblstrBranchName.Trim()) + NewLineAdd(1);
            NoOfLineInHeader++;
            // Branch type "S" adds a consignee-agent line and "D" adds a distributor line. Any
            // other type adds neither.
            if (SystemClass.General.gblstrBranchType == "S")
            {
                strHeader = strHeader + GetCenterAllignString("Consignee Agent For " + SystemClass.General.gblstrCompanyName.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            else if (SystemClass.General.gblstrBranchType == "D")
            {
                strHeader = strHeader + GetCenterAllignString("Distributor For " + SystemClass.General.gblstrCompanyName.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            // Line breaks in the address become spaces. The pincode is appended with no separator
            // and left out when it is "0".
            string Ad = SystemClass.General.gblstrBranchAdd.Trim().Replace("\r\n", " ") + (SystemClass.General.gblstrBranchPincode.Trim() != "0" ? SystemClass.General.gblstrBranchPincode.Trim() : "");
            while (Ad != "")
            {
                // Addresses longer than NoOfCols are split into chunks of NoOfCols − 1 characters.
                // With NoOfCols = 80, a 170-character address gives lines of 79, 79 and 12
                // characters.
                if (Ad.Length <= NoOfCols)
                {
                    strHeader = strHeader + GetCenterAllignString(Ad) + NewLineAdd(1);
                    Ad = "";

                }
                else
                {
                    strHeader = strHeader + GetCenterAllignString(Ad.Substring(0, NoOfCols - 1)) + NewLineAdd(1);
                    Ad = Ad.Substring(NoOfCols - 1);
                }
                NoOfLineInHeader++;
            }
            if (SystemClass.General.gblstrBranchStation != "")
            {
                strHeader = strHeader + GetCenterAllignString(SystemClass.General.gblstrBranchStation.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            if (SystemClass.General.gblstrBranchContact1.Trim() != "" || SystemClass.General.gblstrBranchContact2.Trim() != "")
            {
                // Only one phone line is printed: the office contact when present, otherwise the
                // residence contact.
                strHeader = strHeader + GetCenterAllignString(SystemClass.General.gblstrBranchContact1.Trim() != "" ? "(O) " + SystemClass.General.gblstrBranchContact1.Trim() : (SystemClass.General.gblstrBranchContact2.Trim() ?? "") != "" ? "(R) " + SystemClass.General.gblstrBranchContact2.Trim() : "") + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            // The emptiness check uses the untrimmed value, and the text is trimmed only when
            // printed.
            if (SystemClass.General.gblstrBranchLIC1 != "")
            {
                strHeader = strHeader + GetCenterAllignString("Tin No. " + SystemClass.General.gblstrBranchLIC1.Trim()) + NewLineAdd(1);
                NoOfLineInHeader++;
            }
            return strHeader;
        }

        /// <summary>
        /// Set Any Line in Center
        /// </summary>
        /// <param name="strLine"></param>
        /// <returns></returns>
        private string GetCenterAllignString(string strLine)
        {
            strLine = strLine.Trim();
            // Integer division rounds the padding down. With NoOfCols = 80 and a 21-character
            // line, (80 − 21) / 2 = 29 spaces go in front. Lines at or over the width get no
            // padding and are not cut.
            int pLen = (this.NoOfCols - strLine.Length) / 2;
            if (pLen > 0)
                strLine = "".PadLeft(pLen, ' ') + strLine;
            return strLine;
        }
        /// <summary>
        /// Add Space to String
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public string SpaceAdd(int count)
        {
            // Builds a string of count tab characters, not spaces. A count of zero or less returns
            // an empty string.
            string NewLine = "";
            for (int i = 0; i < count; i++)
            {
                NewLine = NewLine + "\t";
            }
            return NewLine;
        }
        public string NewLineAdd(int count)
        {
            // Each count adds one CRLF pair. SetNoOfLinesInHeader relies on that "\r" just before
            // each "\n".
            string NewLine = "";
            for (int i = 0; i < count; i++)
            {
                NewLine = NewLine + "\r\n";
            }
            return NewLine;
        }
    }
}

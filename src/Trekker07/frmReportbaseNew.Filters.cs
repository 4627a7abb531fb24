/*
 * Partial form methods that prepare a report grid for printing, build the window title and
 * transaction-code lists from the report name, hide or rename grid columns, and run the account,
 * location, batch and colour filter dialogs. The location, batch and colour pickers all go through
 * frmMultiSelectionBase, whose dsList is read through the type name and so is shared by every
 * picker. Each picker clears or reuses that shared list, shows the dialog modally, and then reads
 * the checked rows back from dsList. The chosen filters are kept in form fields (strFilter*,
 * dtFilter*, dsFilterXml) for other members to read.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using BaseForms;
using SystemClass;
using BrironexControls;
using C1.Win.C1Ribbon;
using C1.Win.Olap;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using Microsoft.Win32;
using GeneralClass;

namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        #region Print Settings
        /// <summary>
        /// Copies the print dialog's printer settings into the grid's PrintDocument and forces
        /// monochrome. It builds the header text only when PrintHeader is set; otherwise it returns
        /// an empty string and uses a small top margin.
        /// </summary>
        public string SetRptHeaderToPrint(BrironexFlexGrid dg)
        {
            System.Drawing.Printing.PrintDocument pd = dg.PrintParameters.PrintDocument;

            //Printer Setting
            pd.PrinterSettings = dlgPrint.PrinterSettings;
            pd.DefaultPageSettings.Color = false;
            // A left or right margin is applied only when it is above zero, so zero or a negative
            // value leaves the document's existing margin in place.
            if (LeftMargin > 0)
            {
                pd.DefaultPageSettings.Margins.Left = LeftMargin;
            }

            if (RightMargin > 0)
            {
                pd.DefaultPageSettings.Margins.Right = RightMargin;
            }

            string HeaderString = "";

            if (PrintHeader == true)
            {
                //PageMarginSetting
                pd.DefaultPageSettings.Margins.Top = 140;

                //Orientation
                pd.DefaultPageSettings.Landscape = !IsPortrait;

                //HeaderSetting
                dg.PrintParameters.HeaderFont = new Font("Arial", 9, FontStyle.Bold);
                HeaderString = HeaderSetting(ReportName);

                // HeaderText is a form field and is filled from the date pickers only when it is
                // empty and the date-range group is shown. A header text set earlier is kept, and
                // this computed value is reused on later calls.
                if (HeaderText == "" && rgbDateRange.Visible)
                {
                    HeaderText = SetReportHeader(dtpFromDate, dtpToDate);
                }

                // The result is a tab, then the company and report header from HeaderSetting, then
                // HeaderText centred. The assignment to HeaderString is also what gets returned.
                return HeaderString = "\t" + HeaderString + GetCenterAllignString(HeaderText);
            }
            else
            {
                //Orientation
                pd.DefaultPageSettings.Landscape = !IsPortrait;
                // Without a header, only a 10-unit top margin is kept; margins here are in
                // hundredths of an inch, as PrintDocument uses.
                pd.DefaultPageSettings.Margins.Top = 10;
                return HeaderString;
            }
        }

        public void SetSubHeader()
        { 
        
        }

        /// <summary>
        /// Works only when the grid has rows beyond its fixed rows. It marks rows, builds a
        /// FlexPrintDocument and restores the grid layout. It then prints straight to the printer
        /// and falls back to the preview dialog if printing throws.
        /// </summary>
        public void PrintDataGroupWs()
        {
            if (fdgRpt.Rows.Count - fdgRpt.Rows.Fixed > 0)
            {
                // IsFromPrint stays true from SetGridForExportToExcel until DesetGrid. The
                // FlexPrintDocument is therefore built while the grid is in its export layout.
                IsFromPrint = true;
                SetGridForExportToExcel(fdgRpt);

                // Each pass sets UserData on the row before i, never on row i itself. On the first
                // pass that row is the last fixed row, and the loop stops before the final row. A
                // row gets "*" only when the next row is a level-1 node and the row itself is not
                // a level-0 node. For example, with rows data, level-1 node, the data row gets
                // "*"; with rows level-0 node, level-1 node, the level-0 row gets null.
                for (int i = fdgRpt.Rows.Fixed; i < fdgRpt.Rows.Count - 1; i++)
                {
                    if (fdgRpt.Rows[i].IsNode && fdgRpt.Rows[i].Node.Level == 1)
                    {
                        if (!fdgRpt.Rows[i - 1].IsNode || (fdgRpt.Rows[i - 1].IsNode && fdgRpt.Rows[i - 1].Node.Level != 0))
                        {
                            fdgRpt.Rows[i - 1].UserData = "*";
                        }
                        else
                        {
                            fdgRpt.Rows[i - 1].UserData = null;
                        }
                    }
                    else
                    {
                        fdgRpt.Rows[i - 1].UserData = null;
                    }
                }
                PrintPreviewDialog preDialog = new PrintPreviewDialog();
                preDialog.Document = new FlexPrintDocument(ReportName, fdgRpt);
                DesetGrid(fdgRpt);
                IsFromPrint = false;

                // Printer settings and the 140 top margin are set on the document after it is
                // built, just before printing.
                preDialog.Document.PrinterSettings = dlgPrint.PrinterSettings;
                preDialog.Document.DefaultPageSettings.Margins.Top = 140;

                // Print() sends the job directly. Any exception from it is swallowed, and the user
                // gets the preview dialog instead.
                try
                {
                    preDialog.Document.Print();

                }
                catch
                {
                    preDialog.ShowDialog(this);
                }
            }
            else
            {
                // No data rows beyond the fixed ones: shows the "NoDataShow" message with the
                // report name and prints nothing.
                GlobalError.Show("NoDataShow", ReportName);
            }
        }

        #endregion

        #region Report Filter Functionality

        /// <summary>
        /// Searches a control tree recursively for a focused BrironexFlexGrid with a data source
        /// and passes it to the grid overload. It descends only into TabPage, BrironexTabControl
        /// and GroupBox containers, so grids inside other containers such as panels are not
        /// reached.
        /// </summary>
        public void ReportbaseSetColumn(Control.ControlCollection conCollection)
        {
            foreach (Control con in conCollection)
            {
                if (con is BrironexFlexGrid)
                {
                    BrironexFlexGrid flxGrid = (BrironexFlexGrid)con;

                    if (con.Focused && flxGrid.DataSource != null)
                    {
                        ReportbaseSetColumn(flxGrid);
                    }
                }

                else if (con is TabPage)
                {
                    ReportbaseSetColumn(con.Controls);
                }

                else if (con is BrironexTabControl)
                {
                    ReportbaseSetColumn(con.Controls);
                }

                else if (con is GroupBox)
                {
                    ReportbaseSetColumn(con.Controls);
                }
            }
        }

        /// <summary>
        /// The form's current tree selections are handed to the account filter dialog before it
        /// opens modally, and read back after it closes. Reopening the dialog therefore starts from
        /// the previous choices.
        /// </summary>
        private void ActivateAccountFilter()
        {
            BaseForms.frmFilterAccount FilterAcc = new BaseForms.frmFilterAccount();
            FilterAcc.RegionTree = RegionTree;
            FilterAcc.AreaTree = AreaTree;
            FilterAcc.StationTree = StationTree;
            FilterAcc.LocalityTree = LocalityTree;
            FilterAcc.AcGroupTree = AcGroupTree;
            FilterAcc.ReferByTree = ReferByTree;
            FilterAcc.ReferByRegionTree = ReferByRegionTree;
            FilterAcc.ReferByAreaTree = ReferByAreaTree;
            FilterAcc.ReferByLocalityTree = ReferByLocalityTree;
            FilterAcc.ShowDialog(this);
            strFilterAcc = FilterAcc.strFilterParty;

            // dtFilterAcc is replaced only when the dialog returns a dataset with at least one
            // table; otherwise the earlier table stays.
            if (FilterAcc.dsFilterXml != null)
            {
                if (FilterAcc.dsFilterXml.Tables.Count > 0)
                {
                    dtFilterAcc = FilterAcc.dsFilterXml.Tables[0];
                }
            }

            // btnAccFltr follows only whether strFilterParty is non-null, so an empty string still
            // counts as an active filter.
            if (strFilterAcc != null)
            {
                btnAccFltr = true;
            }
            else
            {
                btnAccFltr = false;
            }

            RegionTree = FilterAcc.RegionTree;
            AreaTree = FilterAcc.AreaTree;
            StationTree = FilterAcc.StationTree;
            LocalityTree = FilterAcc.LocalityTree;
            AcGroupTree = FilterAcc.AcGroupTree;
            ReferByTree = FilterAcc.ReferByTree;
            ReferByRegionTree = FilterAcc.ReferByRegionTree;
            ReferByAreaTree = FilterAcc.ReferByAreaTree;
            ReferByLocalityTree = FilterAcc.ReferByLocalityTree;
        }

        /// <summary>
        /// Maps the report-type combo code to ReportType and a title suffix. The window title is
        /// ReportName plus the date-range header. btnManufacturer is disabled first and enabled
        /// again only for 'L'.
        /// </summary>
        public void GetReportType()
        {
            btnManufacturer.Enabled = false;

            // SelectedValue is converted to a string and compared once per branch. For example,
            // RptName "Stock" with "S" gives ReportName "Stock(Summary) ", and the title appends
            // the date range.
            if (cboReportType.SelectedValue.ToString() == "D")
            {
                ReportType = 'D';
                ReportName = RptName + "(Daily Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
            else if (cboReportType.SelectedValue.ToString() == "L")
            {
                ReportType = 'L';
                // The same nil-stock checkbox is relabelled for lots in the detail view and for
                // products in the summary view, and only when it exists and is visible.
                if (chkShowNil != null && chkShowNil.Visible)
                {
                    chkShowNil.Text = "Show Nil Stock Lots";
                }

                ReportName = RptName + "(Detail) ";
                this.Text = ReportName;
                btnManufacturer.Enabled = true;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
            else if (cboReportType.SelectedValue.ToString() == "S")
            {
                ReportType = 'S';
                if (chkShowNil != null && chkShowNil.Visible)
                {
                    chkShowNil.Text = "Show Nil Stock Products";
                }

                ReportName = RptName + "(Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
            else if (cboReportType.SelectedValue.ToString() == "W")
            {
                ReportType = 'W';
                ReportName = RptName + "(Monthly Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }

            else if (cboReportType.SelectedValue.ToString() == "M")
            {
                ReportType = 'M';
                ReportName = RptName + "(Month Wise Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }

            else if (cboReportType.SelectedValue.ToString() == "Q")
            {
                ReportType = 'Q';
                ReportName = RptName + "(Quaterly Month Wise Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
            else if (cboReportType.SelectedValue.ToString() == "C")
            {
                ReportType = 'C';
                ReportName = RptName + "(Cumulative Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
            else
            {
                // Any code not listed above lands here. The title reads "User Wise Summary", but
                // ReportType keeps its previous value.
                ReportName = RptName + "(User Wise Summary) ";
                this.Text = ReportName;
                this.Text += SetReportHeader(dtpFromDate.Value, dtpToDate.Value);
            }
        }

        /// <summary>
        /// Returns a comma-separated list of quoted transaction codes chosen by substrings of
        /// RptName. A name matching no branch returns "".
        /// </summary>
        public string GetTranForSeriesFilter()
        {
            string strModule = "";
            // The "Return" and "Challan" names are tested before plain "Sales", because both also
            // contain "Sales" and would otherwise take the wrong branch.
            if (RptName.Contains("Sales Return"))
            {
                strModule = "'SRTN','SINV'";
            }
            else if (RptName.Contains("Sales Challan"))
            {
                strModule = "'SPSL'";
            }
            else if (RptName.Contains("Sales"))
            {
                strModule = "'SGRN','SINV'";
                // Either return checkbox being present and checked adds a return code. Bill-wise
                // and detail reports get SCRN, others SRTN. For example, "Sales Bill Wise" with
                // include-return and include-pending checked gives 'SGRN','SINV','SCRN','SPSL'.
                if ((chkIncludeReturn != null && chkIncludeReturn.Checked == true) || (chkDeductReturn != null && chkDeductReturn.Checked == true))
                {
                    if (RptName.Contains("Bill Wise") || RptName.Contains("Detail Report"))
                    {
                        strModule += ",'SCRN'";
                    }
                    else
                    {
                        strModule += ",'SRTN'";
                    }
                }
                if (chkIncludePending != null && chkIncludePending.Checked == true)
                {
                    strModule += ",'SPSL'";
                }
            }
            else if (RptName.Contains("Purchase Return"))
            {
                strModule = "'PRTN','PINV'";
            }
            else if (RptName.Contains("Purchase Challan"))
            {
                strModule = "'PPSL'";
            }
            else if (RptName.Contains("Purchase"))
            {
                strModule = "'PGRN','PINV'";
                // Unlike the sales branch, the purchase return codes are considered only when both
                // return checkboxes exist. Then either one being checked adds PDRN for bill-wise
                // or detail reports and PRTN otherwise.
                if (chkIncludeReturn != null && chkDeductReturn != null)
                {
                    if (chkIncludeReturn.Checked == true || chkDeductReturn.Checked == true)
                    {
                        if (RptName.Contains("Bill Wise") || RptName.Contains("Detail Report"))
                        {
                            strModule += ",'PDRN'";
                        }
                        else
                        {
                            strModule += ",'PRTN'";
                        }
                    }
                }
                if (chkIncludePending != null && chkIncludePending.Checked == true)
                {
                    strModule += ",'PPSL'";
                }
            }
            return strModule;
        }

        /// <summary>
        /// Loads all stock locations and, for non-admins, cuts them down to the user's assigned
        /// ids. It lets the user tick locations in the shared picker, then stores the ticked ids as
        /// XML in strFilterLocation and shows their names in the footer.
        /// </summary>
        public void SetLocationFilter()
        {
            string strLocationName = "";
            wsTrekkerWinServices.wsGeneralService objws = new wsTrekkerWinServices.wsGeneralService();
            DataSet ds = new DataSet();

            ds = objws.wsGetList("tblLoc_Mas", "PKLocationID", "StockLocation", false);

            if (!SystemClass.General.gblboolIsAdmin)
            {
                if (BrironexConvert.ToString(SystemClass.General.gblstrUserLocationID) != "")
                {
                    // Turns the id list into a quoted IN list, for example "3,7" into '3','7'.
                    // "PKLocationID" is exactly 12 characters long, so PadRight(12) adds nothing.
                    string strLocFilter = "'" + SystemClass.General.gblstrUserLocationID.Replace(",", "','") + "'";
                    DataRow[] dr = ds.Tables[0].Select("PKLocationID".PadRight(12, ' ') + " Not In (" + strLocFilter + ")");
                    // Matching rows are collected by Select first and removed afterwards, so
                    // removing them does not disturb the search.
                    for (int i = 0; i < dr.Length; i++)
                    {
                        ds.Tables[0].Rows.Remove(dr[i]);
                    }
                }
                else
                {
                    // A non-admin with no assigned locations leaves without opening the dialog and
                    // without changing any filter field.
                    return;
                }
            }

            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string[,] strCaptionList ={
                                                  { "StockLocation", "Stock Location", "200" }
                                              };

                    frmMultiSelectionBase objMSBase;

                    // When no refresh is requested and the shared list still holds rows, the
                    // picker reopens on that list, so earlier ticks survive; this path uses a 270
                    // width. Otherwise the shared list is emptied and the freshly loaded locations
                    // are shown at a 350 width.
                    if (!IsRefreshList && frmMultiSelectionBase.dsList.Tables.Count > 0 && frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                    {
                        objMSBase = new frmMultiSelectionBase(frmMultiSelectionBase.dsList, strCaptionList, "Location", 270, 300, new Point(115, 130));
                        objMSBase.ShowDialog(this);
                    }
                    else
                    {
                        if (frmMultiSelectionBase.dsList != null && frmMultiSelectionBase.dsList.Tables.Count > 0 && frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                        {
                            frmMultiSelectionBase.dsList.Tables[0].Rows.Clear();
                        }
                        frmMultiSelectionBase objMSBase1 = new frmMultiSelectionBase(ds, strCaptionList, "Location", 350, 300, new Point(115, 130));
                        objMSBase1.ShowDialog(this);
                        IsRefreshList = false;
                    }

                    if (frmMultiSelectionBase.dsList.Tables.Count > 0 && frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                    {
                        strLocationName = "";
                        // strFilterLocation is reset here and stays null when nothing is ticked.
                        // dsFilterXml is rebuilt with a single PKID column either way.
                        strFilterLocation = null;

                        dsFilterXml = new DataSet();
                        dsFilterXml.Tables.Add();
                        dsFilterXml.Tables[0].Columns.Add("PKID", typeof(long));

                        DataRow dr;
                        DataRow[] scanrow = frmMultiSelectionBase.dsList.Tables[0].Select("CheckIt=True");

                        if (scanrow.Length > 0)
                        {
                            foreach (DataRow theRow in scanrow)
                            {
                                dr = dsFilterXml.Tables[0].NewRow();
                                dr["PKID"] = theRow["PKLocationID"];
                                strLocationName += "," + theRow["StockLocation"];
                                dsFilterXml.Tables[0].Rows.Add(dr);
                            }
                            strFilterLocation = dsFilterXml.GetXml();
                        }

                        // Names are gathered with a leading comma, which is cut off: ",Main,Depot"
                        // becomes "Main,Depot". With no names ticked, the footer is hidden.
                        if (strLocationName.Trim().Length > 0)
                        {
                            if (strLocationName.Substring(0, 1) == ",")
                            {
                                strLocationName = strLocationName.Substring(1, strLocationName.Length - 1);
                            }

                            lblFooter.Text = strLocationName;
                            lblFooter.Visible = true;
                        }
                        else
                        {
                            lblFooter.Visible = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region General Function
        /// <summary>
        /// Event handler that picks the column-setup path. A visible, data-bound report grid comes
        /// first, then the OLAP view if one exists, and otherwise the event-argument overload.
        /// </summary>
        private void BaseSetColumns(object sender, EventArgs e)
        {
            if (fdgRpt != null && fdgRpt.DataSource != null && fdgRpt.Visible == true)
            {
                SetColumnData(fdgRpt);
            }
            else if (olapRpt != null)
            {
                SetColumnData();
            }
            else
            {
                SetColumnData(sender, e);
            }
        }

        //Desc: To hide the party addition information to show the report.
        public void SetPartyInfoVisibility(C1FlexGrid fdgRpt)
        {
            // Contact columns are hidden whenever present. Each geographic column (Station,
            // Region, Area, Locality, Country, District) is hidden only when RptName lacks that
            // word, so "Region Wise Sales" keeps Region visible. The parameter hides the field of
            // the same name, so only the passed grid is changed.
            if (fdgRpt.Cols.Contains("Alias"))
            {
                fdgRpt.Cols["Alias"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Address"))
            {
                fdgRpt.Cols["Address"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Phone"))
            {
                fdgRpt.Cols["Phone"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Phone1"))
            {
                fdgRpt.Cols["Phone1"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Mobile"))
            {
                fdgRpt.Cols["Mobile"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Mobile No."))
            {
                fdgRpt.Cols["Mobile No."].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Fax"))
            {
                fdgRpt.Cols["Fax"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Email"))
            {
                fdgRpt.Cols["Email"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Website"))
            {
                fdgRpt.Cols["Website"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("DOB"))
            {
                fdgRpt.Cols["DOB"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("DOW"))
            {
                fdgRpt.Cols["DOW"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Station") && !RptName.Contains("Station"))
            {
                fdgRpt.Cols["Station"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Region") && !RptName.Contains("Region"))
            {
                fdgRpt.Cols["Region"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Area") && !RptName.Contains("Area"))
            {
                fdgRpt.Cols["Area"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Locality") && !RptName.Contains("Locality"))
            {
                fdgRpt.Cols["Locality"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("Carrier"))
            {
                fdgRpt.Cols["Carrier"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("CustCarrier"))
            {
                fdgRpt.Cols["CustCarrier"].Visible = false;
                // The carrier columns are recaptioned as well as hidden, so their captions change
                // even though they start out invisible.
                fdgRpt.Cols["CustCarrier"].Caption = "CustomerCarrier";
            }
            if (fdgRpt.Cols.Contains("VendCarrier"))
            {
                fdgRpt.Cols["VendCarrier"].Visible = false;
                fdgRpt.Cols["VendCarrier"].Caption = "VendorCarrier";
            }
            if (fdgRpt.Cols.Contains("Country") && !RptName.Contains("Country"))
            {
                fdgRpt.Cols["Country"].Visible = false;
            }
            if (fdgRpt.Cols.Contains("District") && !RptName.Contains("District"))
            {
                fdgRpt.Cols["District"].Visible = false;
            }
        }

        /// <summary>
        /// Every report-grid column whose caption contains "varAttr" is hidden and its caption cut
        /// at the first occurrence. For example, "SizevarAttr2" becomes "Size", and a caption
        /// starting with "varAttr" becomes empty.
        /// </summary>
        public void SetAttribute()
        {
            foreach (C1.Win.C1FlexGrid.Column col in fdgRpt.Cols)
            {
                if (col.Caption.Contains("varAttr"))
                {
                    col.Visible = false;
                    col.Caption = col.Caption.Remove(col.Caption.IndexOf("varAttr"));
                }
            }
        }

        //Opening the Generic Filter Dialog with Batch data
        public void SetBatchFilter()
        {
            // Batches are fetched from the service for the product in strFilterProduct, converted
            // to Int64. This happens on the first fill or when the cached set is empty; otherwise
            // the cached set, with its earlier ticks, is shown again.
            if (FirstTimeBatchFill || dsBatch.Tables.Count == 0 || dsBatch.Tables[0].Rows.Count == 0)
            {
                dsBatch = objWsProduct.wsProdBatchNo(BrironexConvert.ToInt64(strFilterProduct));
            }

            if (dsBatch.Tables.Count > 0)
            {
                if (dsBatch.Tables[0].Rows.Count > 0)
                {
                    if (frmMultiSelectionBase.dsList != null && frmMultiSelectionBase.dsList.Tables.Count > 0 && frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                    {
                        frmMultiSelectionBase.dsList.Tables[0].Rows.Clear();
                    }
                    string[,] strCaptionList = { { "Batch", "Batch", "200" } };
                    frmMultiSelectionBase objMSBase = new frmMultiSelectionBase(dsBatch, strCaptionList, "Batch", 350, 300, new Point(115, 130));
                    objMSBase.ShowDialog(this);
                    // The shared picker list is copied back into dsBatch. DataSet.Copy takes both
                    // structure and rows, so clearing the shared list for another picker does not
                    // wipe this selection.
                    dsBatch = frmMultiSelectionBase.dsList.Copy();
                    dsFilterBatch = dsBatch;

                    if (dsBatch.Tables.Count > 0)
                    {
                        if (dsBatch.Tables[0].Rows.Count > 0)
                        {
                            // The XML is built only when the returned set has rows. dtFilterBatch
                            // is passed by ref so the helper can replace it.
                            strFilterBatch = BaseForms.UIGeneral.GetXMLFromFilter(dsBatch, "string", "Batch", ref dtFilterBatch);
                        }
                    }

                }
            }
            // Cleared whether or not the dialog was shown, so later calls reuse the cache unless
            // it is empty.
            FirstTimeBatchFill = false;
        }

        //Opening the Generic Filter Dialog with Color data
        public void SetColorFilter()
        {
            wsTrekkerWinServices.wsGeneralService objws = new wsTrekkerWinServices.wsGeneralService();

            // Same caching rule as the batch filter: reload from tblColor_Mas on the first fill or
            // when the cache is empty, otherwise show the saved set with its earlier ticks.
            if (FirstTimeColorFill == true || dsColor.Tables.Count == 0 || dsColor.Tables[0].Rows.Count == 0)
            {
                dsColor = objws.wsGetList("tblColor_Mas", "PKColorID", "Color", false);
            }

            if (dsColor.Tables.Count > 0)
            {
                if (dsColor.Tables[0].Rows.Count > 0)
                {
                    string[,] strCaptionList ={
                                                  { "Color", "Color", "200" }
                                              };

                    if (frmMultiSelectionBase.dsList != null && frmMultiSelectionBase.dsList.Tables.Count > 0 && frmMultiSelectionBase.dsList.Tables[0].Rows.Count > 0)
                    {
                        frmMultiSelectionBase.dsList.Tables[0].Rows.Clear();
                    }
                    frmMultiSelectionBase objMSBase = new frmMultiSelectionBase(dsColor, strCaptionList, "Color", 350, 300, new Point(115, 130));
                    objMSBase.ShowDialog(this);
                    dsColor = frmMultiSelectionBase.dsList.Copy();
                    dsFilterColor = dsColor;

                    // Unlike the batch filter, the colour XML is built whenever the returned set
                    // has a table, even one with no rows.
                    if (dsFilterColor != null)
                    {
                        if (dsFilterColor.Tables.Count > 0)
                        {
                            strFilterColor = BaseForms.UIGeneral.GetXMLFromFilter(dsColor, "string", "Color", ref dtFilterColor);
                        }
                    }
                }
            }
            FirstTimeColorFill = false;
        }

        /// <summary>
        /// Looks up the saved "VisibleColumn" parameter for this report. The key is the grid name
        /// for 'R', the report control name for 'P', and otherwise the report name alone, followed
        /// by ReportName. If several rows match, the last one wins; an empty ReportName returns "".
        /// </summary>
        public string SetColumnString()
        {
            string Result = "";

            if (ReportName != "")
            {
                string Name = "";
                if (ViewType == 'R')
                {
                    Name = fdgRpt.Name;
                }
                else if (ViewType == 'P')
                {
                    Name = rptControl.Name;
                }
                Name = Name + ReportName;
                dsRptDefParameter = objwsGeneral.GetRptParameter(Name);

                if (dsRptDefParameter.Tables.Count > 0)
                {
                    for (int i = 0; i < dsRptDefParameter.Tables[0].Rows.Count; i++)
                    {
                        if (dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "VisibleColumn")
                        {
                            Result = dsRptDefParameter.Tables[0].Rows[i]["ParameterValue"].ToString();
                        }
                    }
                }
                // The parameter set is released after reading, so dsRptDefParameter is null once
                // this method returns.
                dsRptDefParameter = null;
            }
            return Result;
        }

        /// <summary>
        /// For non-admins, builds the location filter XML and table straight from the user's
        /// assigned location ids, with one PKID row per non-empty comma-separated entry.
        /// </summary>
        public void SetFilterLocation()
        {
            // Unlike SetLocationFilter, this opens no dialog. It also fills dtFilterLocation with
            // a copy of the table. Empty entries are dropped, so "3,,7" gives two rows, 3 and 7.
            if (!SystemClass.General.gblboolIsAdmin && SystemClass.General.gblstrUserLocationID != null)
            {
                dsFilterXml = new DataSet();

                dsFilterXml.Tables.Add();
                dsFilterXml.Tables[0].Columns.Add("PKID", typeof(long));

                DataRow dr;
                string[] FilterParameter = SystemClass.General.gblstrUserLocationID.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < FilterParameter.Length; i++)
                {
                    dr = dsFilterXml.Tables[0].NewRow();
                    dr["PKID"] = FilterParameter[i];
                    dsFilterXml.Tables[0].Rows.Add(dr);
                }
                // An admin, or a user whose location string is null, leaves all three location
                // filter fields unchanged.
                strFilterLocation = dsFilterXml.GetXml();
                dtFilterLocation = dsFilterXml.Tables[0].Copy();
            }
        }

        //For the Header of Result form and Report form.
        public string HeaderSetting(string Header)
        {
            string str1 = "";
            string strHeaderName = "";

            // With PrintHeader set, the result is the company header, a newline, the trimmed
            // report name centred, and another newline; otherwise it is an empty string.
            // SetRptHeaderToPrint calls this only inside its PrintHeader branch.
            if (PrintHeader == true)
            {
                str1 = GetCenterAllignString(Header.Trim()) + NewLineAdd(1);
                strHeaderName = GetCompanyHeader();
                strHeaderName = strHeaderName + NewLineAdd(1) + str1;
            }

            return strHeaderName;
        }

        #endregion

    }
}

/*
 * Sets up the report form's report-type list and its grid, and stores and restores the grid's
 * column layout through the web service object `objwsGeneral`. `SetGridLayoutAndProp` runs the
 * main path. It calls `ReportbaseSetColumn`, which builds the column list `dtColList` and passes
 * it to `SetColumn` to apply saved "VisibleColumn" and "PrintColumn" parameters. It then calls
 * `setGridColProperties`, which reorders and resizes columns from a saved "name:index:width,"
 * string. `SaveGridColProperties` writes that same string under the same key, and `SetGridCol`
 * reads a two-field "name:index," form. `SetColumn`, `SetColumnPrint` and `SetdtcolList` share
 * `dsRptDefParameter`, so `SetdtcolList` only works after one of the first two has loaded it.
 */
using System;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Windows.Forms;
using System.IO;
using BrironexControls;
using GeneralClass;
using Trekker07.Custom_Controls;



namespace Trekker07
{
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        #region  Custom Functions

        #region Form Controls
        /// <summary>
        /// sets visibility of formatbuttons
        /// </summary>
        public void SetControls()
        {
            // Old items are cleared first so calling this again does not duplicate entries, and
            // AddItem mode is required before the AddItem calls below.
            this.cboReportType.ClearItems();
            cboReportType.Control.ComboBox.DataMode = C1.Win.C1List.DataModeEnum.AddItem;

            if (this.SummaryReport)
            {
                // Each item is "caption;code": the text before the semicolon is shown and the
                // letter after it is the value. The order of these checks sets the order of the
                // list.
                this.cboReportType.AddItem("Summary;S"); 
            }
            if (this.DetailReport)
            { 
                this.cboReportType.AddItem("Detail;L");
            }
            if (this.MontwiseReport)
            { 
                this.cboReportType.AddItem("Month Wise;M"); 
            }
            if (this.DatewiseReport)
            {  
                this.cboReportType.AddItem("Day Wise;D");
            }
            if (this.MonthlyReport)
            { 
                this.cboReportType.AddItem("Monthly;W");
                
            }
            if (this.QuarterlyReport)
            {  
                this.cboReportType.AddItem("Quarterly;Q"); 
            }
            if (this.CumulativeReport)
            {  
                this.cboReportType.AddItem("Cumulative;C"); 
            }
            if (this.UserwiseReport)
            {
                this.cboReportType.AddItem("User wise;U");
            }

            // The column mapping is done only when at least one report flag added an item; with no
            // flags set the combo stays empty and its columns are left alone.
            if (this.cboReportType.Control.ComboBox.ListCount > 0)
            {
                // Column 1 holds the letter code and serves as the hidden value, and column 0
                // holds the caption that is shown.
                this.cboReportType.ValueMember = cboReportType.Splits[0].DisplayColumns[1].Name;
                this.cboReportType.DisplayMember = cboReportType.Splits[0].DisplayColumns[0].Name;
                this.cboReportType.Splits[0].DisplayColumns[1].Visible = false;

            }
            this.cboReportType.ColumnHeaders = false;
            this.cboReportType.ExtendRightColumn = true;
            
            // All export and upload buttons are hidden when ViewType is 'A' and shown for any
            // other view type.
            this.tsbExportAdvanceOptions.Visible = this.tsbExportHTML.Visible = this.rbtnUploadHTML.Visible = this.tsbExportPDF.Visible = this.rbtnUploadPDF.Visible = !(this.ViewType == 'A');
        }






        #endregion

        #region Grid Layouts

        private void SetGridLayoutAndProp()
        {
            // Increment(-100) drops the bar back toward its minimum, since ProgressBar clamps to
            // its range. The later steps add 90 in total, so the bar signals progress through the
            // steps below.
            this.pbRpt.Visible = true;
            this.pbRpt.Width = 100;
            this.pbRpt.Increment(-100);
            this.pbRpt.Increment(30);
            this.pbRpt.Increment(10);
            this.pbRpt.Increment(10);

            // Column setup and layout restore run only when the grid has exactly one fixed header
            // row. Grids with any other number of fixed rows keep their current columns.
            if (this.fdgRpt.Rows.Fixed.Equals(1))
                this.ReportbaseSetColumn(this.fdgRpt);

            this.pbRpt.Increment(10);

            if (this.fdgRpt.Rows.Fixed.Equals(1))
                this.setGridColProperties(this.fdgRpt, this.ReportName);

            this.pbRpt.Increment(10);
            // setGridColProperties clears IsAutoSizeColumn when it finds a saved layout. Because
            // it runs first, saved widths are not overwritten here.
            if (this.IsAutoSizeColumn)
            {
                foreach (Column c in this.fdgRpt.Cols)
                {
                    // Hidden columns are skipped so autosizing does not touch them.
                    if (fdgRpt.Cols[c.SafeIndex].Visible) fdgRpt.AutoSizeCol(c.SafeIndex);
                }
            }
            this.pbRpt.Increment(10);
            this.fdgRpt.Focus();
            this.pbRpt.Increment(10);
        }
        #endregion

        private void SetColumnsAlignment()
        {
            // Applies the alignment and formats to the form's own report grid.
            SetColumnsAlignment(this.fdgRpt);
        }
    
        public void SetColumnsAlignment(BrironexFlexGrid fdgReport)
        {
            foreach (Column c in fdgReport.Cols)
            {
                // Columns without a DataType are skipped. Only string, Int32, Int64 and Decimal
                // columns are changed; other types keep their settings.
                if (c.DataType != null)
                {
                    switch (c.DataType.FullName.ToString())
                    {
                        case "System.String":
                            // Only the header (fixed) alignment is set here: text left, numbers
                            // right. Cell alignment is not changed.
                            c.TextAlignFixed = TextAlignEnum.LeftTop;
                            break;

                        case "System.Int32":
                            c.TextAlignFixed = TextAlignEnum.RightTop;
                            break;

                        case "System.Int64":
                            c.TextAlignFixed = TextAlignEnum.RightTop;
                            break;

                        case "System.Decimal":
                            c.TextAlignFixed = TextAlignEnum.RightTop;
                            // Quantity-like decimals use the global number format. A "Stock" name
                            // counts as quantity unless it also has "Rate" or "Value", so
                            // "StockQty" gets the number format and "StockValue" gets an amount
                            // format. Amounts use 2, 3 or 4 decimals by the rounding factor, and
                            // any other factor falls back to two decimals.
                            if (c.Name.Contains("Qty") || c.Name.Contains("Quantity") || (c.Name.Contains("Stock") && !c.Name.Contains("Rate") && !c.Name.Contains("Value")))
                            {
                                c.Format = SystemClass.General.gblstrNumberFormat;
                            }
                            else if (SystemClass.General.gblintAmountRoundOfFactor == 2)
                            {
                                c.Format = "0.00";
                            }
                            else if (SystemClass.General.gblintAmountRoundOfFactor == 3)
                            {
                                c.Format = "0.000";
                            }
                            else if (SystemClass.General.gblintAmountRoundOfFactor == 4)
                            {
                                c.Format = "0.0000";
                            }
                            else
                            {
                                c.Format = "0.00";
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        ///     Report Base Set Columns
        /// </summary>
        public virtual void ReportbaseSetColumn(BrironexFlexGrid dgPOPrint)
        {
            // If dtColList is null, no column list is built and SetColumn is not called; only the
            // format-parameter step below runs.
            if (this.dtColList != null)
            {
                // Rows are rebuilt on every call, but the schema is added only on the first call.
                // "Print" is checked separately so a table that already has columns but lacks it
                // still gets it.
                dtColList.Rows.Clear();
                if (this.dtColList.Columns.Count == 0)
                {
                    this.dtColList.Columns.Add("FieldName");
                    this.dtColList.Columns.Add("Caption");
                    this.dtColList.Columns.Add("FieldWidth");
                    this.dtColList.Columns.Add("Alignment");
                    this.dtColList.Columns.Add("Visible");
                    this.dtColList.Columns.Add("AllowFocus");
                    this.dtColList.Columns.Add("ColumnPosition");
                    this.dtColList.Columns.Add("Locked");
                }
                if (!this.dtColList.Columns.Contains("Print"))
                    this.dtColList.Columns.Add("Print");

                // With SetFromGrid the list comes from the grid's own columns; otherwise it comes
                // from the column schema of dtProdWiseReport.
                if (this.SetFromGrid)
                {
                    foreach (Column c in dgPOPrint.Cols)
                    {
                        // Column 0 is the row-header column and is never listed.
                        if (c.SafeIndex != 0)
                        {
                            // A visible column is listed as visible and focusable unless its name
                            // ends in "ID" (SHELFID and FKLOTID excepted), contains "PREV", or
                            // parses as a positive integer. For example, "ItemID" is left out and
                            // "ShelfID" is listed.
                            if ((c.Visible) && !(c.Name.ToUpper().EndsWith("ID") && c.Name.ToUpper() != "SHELFID" && c.Name.ToUpper() != "FKLOTID") && !c.Name.ToString().ToUpper().Contains("PREV") && !(int.TryParse(c.Name, out int lvNumber) && lvNumber > 0))
                            {
                                object[][] InPut = new object[1][];
                                // The values fill the table's columns by position in schema order,
                                // starting with FieldName, then the caption (falling back to the
                                // name when empty) and the width.
                                InPut[0] = new object[] { c.Name, c.Caption == "" ? c.Name : c.Caption, c.Width.ToString(), "", true, true, c.Selected, c.SafeIndex.ToString(), c.AllowEditing.ToString() };
                                this.dtColList.Rows.Add(InPut[0]);
                            }
                            else if (!(c.Name.ToUpper().EndsWith("ID") && c.Name.ToUpper() != "SHELFID" && c.Name.ToUpper() != "UNIQUEID" && c.Name.ToUpper() != "FKLOTID") && !c.Name.ToString().ToUpper().Contains("PREV") && !(int.TryParse(c.Name, out int lvNumber2) && lvNumber2 > 0))
                            {
                                object[][] InPut = new object[1][];
                                InPut[0] = new object[] { c.Name, c.Caption == "" ? c.Name : c.Caption, c.Width.ToString(), "", false, false, c.Selected, c.SafeIndex.ToString(), c.AllowEditing.ToString() };
                                this.dtColList.Rows.Add(InPut[0]);
                            }
                        }
                        else 
                        {
                            if (dgPOPrint.Cols.Fixed < c.SafeIndex)
                            {
                                c.Visible = false;
                            }
                        }
                    }
                }
                else
                {
                    // For each schema column, Visible and AllowFocus are true only when the grid
                    // has a column of that name and it is visible. MaxLength stands in as the
                    // width.
                    ReportBase.dtProdWiseReport dtRpt = new ReportBase.dtProdWiseReport();
                    foreach (DataColumn x in dtRpt.Columns)
                    {
                        object[] newRow = new object[] { x.ColumnName, x.Caption == "" ? x.ColumnName : x.Caption, x.MaxLength.ToString(), "", Convert.ToBoolean(dgPOPrint.Cols.Contains(x.ColumnName) && dgPOPrint.Cols[x.ColumnName].Visible), Convert.ToBoolean(dgPOPrint.Cols.Contains(x.ColumnName) && dgPOPrint.Cols[x.ColumnName].Visible), true, 0, true };
                        dtColList.Rows.Add(newRow);
                    }
                }
                // Applies the saved visibility and print lists to dtColList and then sets the
                // grid's column visibility from it.
                this.SetColumn(this.dtColList, dgPOPrint);
            }
            // Restores the saved format choice: it reads the report's parameters and selects the
            // value stored under a ParameterName equal to the format combo's control name.
            if (this.cboFormat != null)
            {
                dsParameter = this.objwsGeneral.GetRptParameter(this.ReportName);
                if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dr = this.dsParameter.Tables[0].Select("ParameterName ='" + this.cboFormat.Name + "'");
                    if (dr.Length > 0)
                    {
                        cboFormat.SetDropDown();
                        cboFormat.SelectedValue = BrironexConvert.ToString(dr[0]["ParameterValue"]);
                    }
                }
            }
        }

        /// <summary>
        /// Set column of Grid based on report
        /// </summary>
        /// <param name="dtColList"></param>
        /// <param name="dg"></param>
        public void SetColumn(DataTable dtColList, BrironexFlexGrid dg)
        {
            // A new service object replaces the shared objwsGeneral on every call;
            // setGridColProperties, SetGridCol and SetColumnPrint reuse it later.
            objwsGeneral = new wsTrekkerWinServices.wsGeneralService();
            this.dsRptDefParameter = new DataSet();
            bool IsPrint = true;
            if (this.ReportName != "")
            {
                // Parameters are keyed by grid name plus report name, so grid "fdgRpt" with report
                // "Stock" reads key "fdgRptStock".
                this.dsRptDefParameter = this.objwsGeneral.GetRptParameter(dg.Name + this.ReportName);
                if (dsRptDefParameter.Tables.Count > 0)
                {
                    for (int i = 0; i < this.dsRptDefParameter.Tables[0].Rows.Count; i++)
                    {
                        // A "VisibleColumn" row resets Visible on every list row and sets it only
                        // for the names it lists. A "PrintColumn" row does the same for Print and
                        // stops Print from being copied from Visible below.
                        if (this.dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "VisibleColumn")
                        {
                            this.SetdtcolList(dtColList, i, "Visible");
                        }
                        if (this.dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintColumn")
                        {
                            this.SetdtcolList(dtColList, i, "Print");
                            IsPrint = false;
                        }
                    }
                }
            }
            // With no saved print list, each row's Print flag mirrors its Visible flag.
            if (IsPrint)
            {
                for (int i = 0; i < dtColList.Rows.Count; i++)
                {
                    if (BrironexConvert.ToBoolean(dtColList.Rows[i]["Visible"]) == true)
                    {
                        dtColList.Rows[i]["Print"] = true;
                    }
                    else
                    {
                        dtColList.Rows[i]["Print"] = false;
                    }
                }
            }
            // Only grid columns that appear in the list are changed; grid columns not in the list
            // keep their current visibility.
            if (dg.Cols.Count > 0 )
            {
                foreach (DataRow dr in dtColList.Rows)
                {
                    if (dg.Cols.Contains(dr["FieldName"].ToString()))
                    {
                        if (BrironexConvert.ToBoolean((dr["Visible"])))
                        {
                            dg.Cols[dr["FieldName"].ToString()].Visible = true;
                        }
                        else
                        {
                            dg.Cols[dr["FieldName"].ToString()].Visible = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// `i` indexes a row of dsRptDefParameter.Tables[0], so the caller must load that DataSet
        /// first. Every row's flag is cleared first, so only the listed columns end up true.
        /// </summary>
        void SetdtcolList( DataTable dtColList, int i,string ColumnName)
        {
            for (int c = 0; c < dtColList.Rows.Count; c++)
            {
                dtColList.Rows[c][ColumnName] = false;
            }
            // The parameter value is a list of field names, each followed by a comma: "Qty,Rate,"
            // sets the flag on Qty and Rate.
            string ModuleName = this.dsRptDefParameter.Tables[0].Rows[i]["ParameterValue"].ToString();
            while ( ModuleName.Length > 0)
            {
                try
                {
                    string ColName = ModuleName.Substring(0, ModuleName.IndexOf(","));
                    ModuleName = ModuleName.Remove(0, ModuleName.IndexOf(",") + 1);
                    // Single quotes are doubled so a name with an apostrophe still forms a valid
                    // Select filter literal. Names not found in the list are ignored.
                    DataRow[] fdr = dtColList.Select("FieldName = '" + ColName.Replace("'", "''") + "'");
                    if (fdr.Length > 0)
                    {
                        fdr[0][ColumnName] = true;
                    }
                }
                catch 
                {
                }
            }

        }
        /// <summary>
        /// Set Column Print False if Column visible Columns false
        /// </summary>
        /// <param name="dtColList"></param>
        /// <param name="dg"></param>
        public void SetColumnPrint(DataTable dtColList, BrironexFlexGrid dg)
        {
            // Unlike SetColumn, this does not create objwsGeneral, so it depends on an earlier
            // SetColumn call having set it.
            this.dsRptDefParameter = new DataSet();
            if (this.ReportName != "")
            {
                this.dsRptDefParameter = this.objwsGeneral.GetRptParameter(dg.Name + this.ReportName);
                if (dsRptDefParameter.Tables.Count > 0)
                {
                    for (int i = 0; i < this.dsRptDefParameter.Tables[0].Rows.Count; i++)
                    {
                        if (this.dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintColumn")
                        {
                            this.SetdtcolList(dtColList, i, "Print");
                        }
                    }
                }
            }

            // A column stays shown only when both its Print and Visible flags are true. This
            // narrows the grid to the printable columns.
            if (dg.Cols.Count > 0)
            {
                foreach (DataRow dr in dtColList.Rows)
                {
                    if (dg.Cols.Contains(BrironexConvert.ToString(dr["FieldName"])))
                    {
                        if ((BrironexConvert.ToBoolean((dr["Print"])) && BrironexConvert.ToBoolean(dr["Visible"])))
                        {
                            dg.Cols[BrironexConvert.ToString(dr["FieldName"])].Visible = true;
                        }
                        else 
                        {
                            dg.Cols[BrironexConvert.ToString(dr["FieldName"])].Visible = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets and sets column positions and widths from the saved grid layout of the report.
        /// </summary>
        /// <param name="dgDtl"></param>
        /// <param name="Rptname"></param>
        public void setGridColProperties(BrironexFlexGrid dgDtl, string Rptname)
        {
            try
            {
                // An empty report name skips the restore entirely. Otherwise column dragging is
                // enabled whether or not a saved layout exists.
                if (Rptname != "")
                {
                    dgDtl.AllowDragging = AllowDraggingEnum.Columns;
                    try
                    {
                        string strHide = "";
                        int tt = 1;
                        DataSet dsGridLayouts = new DataSet();

                        // The key is parent control name + grid name + report name, the same key
                        // SaveGridColProperties writes under.
                        dsGridLayouts = objwsGeneral.wsGetRecentDocFile(dgDtl.Parent.Name + dgDtl.Name + Rptname);

                        if (dsGridLayouts.Tables.Count > 0 && dsGridLayouts.Tables[0].Rows.Count > 0)
                        {

                            // A saved layout turns off autosizing so SetGridLayoutAndProp keeps
                            // the restored widths.
                            this.IsAutoSizeColumn = false;

                            StringReader sr = new StringReader(dsGridLayouts.Tables[0].Rows[0]["XMLFile"].ToString());
                            // Only the first line is read. It holds "name:index:width," entries,
                            // optionally followed by "~" and a row height.
                            strHide = sr.ReadLine();

                            // The "~" suffix is cut off so it is not parsed as a column entry.
                            if (strHide.Contains("~"))
                            {
                                int GridRowHeight = BrironexConvert.ToInt32(strHide.Substring(strHide.IndexOf("~") + 1));
                                strHide = strHide.Substring(0, strHide.IndexOf("~"));
                            }

                            // Grid columns not already in the string are appended with their
                            // current index and width, so they also pass through the loop. The
                            // check is a substring match on the whole string, so "Qty" counts as
                            // present if "StockQty" is saved.
                            for (int i = 1; i < dgDtl.Cols.Count; i++)
                            {
                                if (!strHide.Contains(dgDtl.Cols[i].Name.Replace("&", "")))
                                {
                                    Column Info = dgDtl.Cols[dgDtl.Cols[i].Name.Replace("&", "")];
                                    strHide = strHide + dgDtl.Cols[i].Name.Replace("&", "") + ":" + dgDtl.Cols[i].SafeIndex.ToString() + ":" + dgDtl.Cols[i].Width.ToString() + ",";
                                }
                            }

                            while (strHide.Length > 0)
                            {
                                int colonpos = 0;
                                // comapos is the index just past the next comma, so 0 means no
                                // comma is left.
                                int comapos = strHide.IndexOf(",") + 1;
                                string strTemp = "";
                                string colname = "";
                                int pos = 0;
                                int wid = 0;
                                int flag = 0;
                                try
                                {
                                    if (comapos > 0)
                                    {
                                        strTemp = strHide.Substring(0, comapos);
                                        colonpos = strTemp.IndexOf(":");
                                        if (colonpos > 0)
                                        {
                                            colname = strTemp.Substring(0, colonpos);
                                            strTemp = strTemp.Remove(0, colonpos + 1);
                                        }
                                        // Trace for "Qty:3:80,": colname is "Qty" and strTemp
                                        // becomes "3:80,". The first call finds the colon at 1, so
                                        // pos is 3 and strTemp becomes "80,". The second call
                                        // finds no colon, sets flag and points to the comma at 2,
                                        // so wid is 80.
                                        SetColonPosition(ref colonpos, strTemp, ref flag);
                                        if (colonpos > 0 || colonpos == 0)
                                        {
                                            pos = BrironexConvert.ToInt16(strTemp.Substring(0, colonpos));
                                            strTemp = strTemp.Remove(0, colonpos + 1);
                                        }
                                        // For a two-field entry such as "Qty:3," the first call
                                        // already set flag, so no width is read and wid stays 0.
                                        if (flag == 0)
                                        {
                                            SetColonPosition(ref colonpos, strTemp, ref flag);
                                            if (colonpos > 0)
                                            {
                                                wid = BrironexConvert.ToInt32(strTemp.Substring(0, colonpos));
                                                strTemp = strTemp.Remove(0, colonpos + 1);
                                            }
                                        }
                                        // The column is moved to its saved index first. Its width
                                        // is then set only when a positive width was read, so a
                                        // zero or missing width keeps the current one.
                                        Column crcol = dgDtl.Cols[colname];
                                        if (dgDtl.Cols[crcol.Name].SafeIndex != pos)
                                        {
                                            dgDtl.Cols[crcol.Name].Move(pos);
                                        }
                                        if (wid > 0)
                                        {
                                            dgDtl.Cols[crcol.Name].Width = wid;
                                        }
                                        // Drops the handled entry, including its comma, before the
                                        // next loop pass.
                                        strHide = strHide.Remove(0, comapos);
                                    }
                                }
                                catch
                                {
                                    // A failing entry, such as a name not in the grid, is dropped
                                    // up to its comma.
                                    strHide = strHide.Remove(0, comapos);
                                    tt++;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }
        }
        private void SetColonPosition(ref int ColonPos, string strTemp, ref int flag)
        {
            // With no colon left, flag becomes 1 and the position is that of the comma, so the
            // caller reads the final field up to the comma.
            if (strTemp.IndexOf(":") < 0)
            {
                flag = 1;
                ColonPos = strTemp.IndexOf(",");
            }
            else
            {
                ColonPos = strTemp.IndexOf(":");
            }
 
        }

        /// <summary>
        ///  to save grid layout 
        /// </summary>
        private void SetGridLayOut()
        {
            // Saves the layouts of all grids and ribbon combo boxes found among the form's
            // controls, then the form position, and then shows a confirmation message.
            SaveGridColProperties(this.Controls);

            base.SetFormPosition();
            BaseForms.BrironexMessageBox objMessage = new BaseForms.BrironexMessageBox();
            objMessage.Show(SystemClass.GlobalError.GetMessage("LaySave"), "Save Layout",true);
        }

        /// <summary>
        ///Sets previously saved grid column position
        /// </summary>
        /// <param name="dgDtl"></param>
        /// <param name="path"></param>
        public void SetGridCol(BrironexFlexGrid dgDtl, string path)
        {
            try
            {
                try
                {
                    string strHide = "";
                    int tt = 0;
                    DataSet dsGridLayouts = new DataSet();

                    // `path` is the full storage key. Only "name:index," pairs are read; widths
                    // are not touched.
                    dsGridLayouts = objwsGeneral.wsGetRecentDocFile(path);
                    if (dsGridLayouts.Tables.Count > 0 && dsGridLayouts.Tables[0].Rows.Count > 0)
                    {
                        StringReader sr = new StringReader(dsGridLayouts.Tables[0].Rows[0]["XMLFile"].ToString());
                        strHide = sr.ReadLine();
                        for (int i = 1; i < dgDtl.Cols.Count; i++)
                        {
                            if (!strHide.Contains(dgDtl.Cols[i].Name))
                            {
                                // Grid columns missing from the saved string are appended with
                                // their current index so every column is visited.
                                strHide = strHide + dgDtl.Cols[i].Name.ToString() + ":" + dgDtl.Cols[i].SafeIndex + ",";
                            }
                        }
                        while (strHide.Length > 0)
                        {
                            string strEntry = strHide;
                            try
                            {
                                // An entry without a colon or comma throws; the catch then drops it
                                // up to its comma (or drops the rest when no comma is left).
                                string colname = strHide.Substring(0, strHide.IndexOf(":"));
                                int pos = BrironexConvert.ToInt16(strHide.Substring(strHide.IndexOf(":") + 1, strHide.IndexOf(",") - (strHide.IndexOf(":") + 1)));
                                strHide = strHide.Remove(0, strHide.IndexOf(",") + 1);
                                if (dgDtl.Cols[colname].SafeIndex != pos)
                                {
                                    dgDtl.Cols.Move(dgDtl.Cols[colname].SafeIndex, pos);
                                }
                            }
                            catch
                            {
                                // The rest is dropped only if the failing entry had not already
                                // been removed. When the failure comes after removal, such as an
                                // unknown column name, the next entry is kept.
                                if (strHide == strEntry)
                                {
                                    strHide = strHide.IndexOf(",") < 0 ? "" : strHide.Remove(0, strHide.IndexOf(",") + 1);
                                }
                                tt++;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            { }
        }

        public void SaveGridColProperties(Control.ControlCollection conCollection)
        {
            // The search recurses into TabPage, BrironexTabControl and GroupBox controls only;
            // grids inside other container types are not saved.
            foreach (Control con in conCollection)
            {
                if (con is BrironexFlexGrid)
                {
                    SaveGridColProperties((BrironexFlexGrid)con);
                }
                else if (con is TabPage)
                {
                    SaveGridColProperties(con.Controls);
                }
                else if (con is BrironexTabControl)
                {
                    SaveGridColProperties(con.Controls);
                }
                else if (con is GroupBox)
                {
                    SaveGridColProperties(con.Controls);
                }
                else if (con is BrironexRibbon)
                {
                    SaveGridLayout((BrironexRibbon)con);
                }
            }
        }

        /// <summary>
        /// For each combo-box host on every ribbon tab and group, the combo (the host's second
        /// child control) writes its layout as text. That text is saved under "RibbonHost" with the
        /// combo's name.
        /// </summary>
        public void SaveGridLayout(BrironexRibbon objRbn)
        {
            foreach (C1.Win.C1Ribbon.RibbonTab rt in objRbn.Tabs)
            {
                foreach (C1.Win.C1Ribbon.RibbonGroup rg in rt.Groups)
                {
                    foreach (C1.Win.C1Ribbon.RibbonItem rip in rg.Items)
                    {
                        if (rip is BrironexComboBoxHost)
                        {
                            System.IO.MemoryStream gridlayout = new System.IO.MemoryStream();
                            ((BrironexComboBox)((BrironexComboBoxHost)rip).Control.Controls[1]).SaveLayout(gridlayout);
                            // Writing leaves the stream at its end, so it is rewound to let
                            // ReadToEnd return the saved layout.
                            gridlayout.Position = 0;
                            System.IO.StreamReader stream = new System.IO.StreamReader(gridlayout);
                            string strLayout = stream.ReadToEnd();
                            objwsGeneral.wsSaveGridLayouts(strLayout, "RibbonHost", ((BrironexComboBox)((BrironexComboBoxHost)rip).Control.Controls[1]).Name, false, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds "name:index:width," for each column from 1 on, with "&amp;" removed, then appends
        /// "~" and row 0's height. Columns Qty (index 1, width 80) and Rate (index 2, width 60)
        /// with header height 20 give "Qty:1:80,Rate:2:60,~20".
        /// </summary>
        public void SaveGridColProperties(BrironexFlexGrid dgDtl)
        {
            try
            {

                string strHide = "";
                for (int i = 1; i < dgDtl.Cols.Count; i++)
                {
                    Column Info = dgDtl.Cols[i];
                    strHide = strHide + dgDtl.Cols[i].Name.ToString().Replace("&", "") + ":" + dgDtl.Cols[i].SafeIndex.ToString() +":"+ dgDtl.Cols[i].Width + ",";
                }
                if (dgDtl.Rows.Count > 0)
                {
                    strHide = strHide + "~" + dgDtl.Rows[0].HeightDisplay;
                }
                string strLayout;
                StringReader stream = new StringReader(strHide);
                strLayout = stream.ReadToEnd();
                // Stored under parent name + grid name + ReportName, the key setGridColProperties
                // reads.
                objwsGeneral.wsSaveGridProperties(strLayout, dgDtl.Parent.Name + dgDtl.Name + this.ReportName);
            }
            catch
            {
            }

        }
        private void SetGridRowsHeight(BrironexFlexGrid fdgRpt)
        {
            // Starts at row 1, skipping a single header row, and requires a "VoucherNarration"
            // column.
            for (int i = 1; i < fdgRpt.Rows.Count; i++)
            {
                string strStr = BrironexConvert.ToString(fdgRpt.GetData(i, "VoucherNarration"));
                // 150 / 6 gives 25 characters per line. A 60-character narration has 35 extra
                // characters, floor(35 × 6 / 150) + 2 = 3 lines, so the row is 51 high; 25
                // characters or fewer stays at 17.
                if (strStr.Length > BrironexConvert.ToInt16(Math.Floor(BrironexConvert.ToDecimal(150) / 6)))
                {
                    Int64 extraChars = strStr.Length - (BrironexConvert.ToInt16(Math.Ceiling(BrironexConvert.ToDecimal(150) / 6)));
                    int len = (BrironexConvert.ToInt16(Math.Floor(BrironexConvert.ToDecimal(extraChars * 6) / 150))) + 2;
                    fdgRpt.Rows[i].Height = 17 * len;
                }
                else
                {
                    fdgRpt.Rows[i].Height = 17;
                }
            }
            // The narration column is fixed at 150 wide, the width the line count assumes, and
            // word wrap lets the text fill the taller rows.
            fdgRpt.Cols["VoucherNarration"].Width = 150;
            fdgRpt.Styles.Normal.WordWrap = true;
        
        }
        public void PrintPreviewDataGroupWs()
        {
            // With no rows beyond the fixed ones, a message is shown and nothing is printed.
            if (fdgRpt.Rows.Count - fdgRpt.Rows.Fixed <= 0)
            {
                SystemClass.GlobalError.Show("NoDataShow", this.ReportName, MessageBoxButtons.OK);
                return;
            }
            this.IsFromPrint = true;
            this.SetGridForExportToExcel(this.fdgRpt);
            // Looks at each data row except the last. The row just before a level-1 group node
            // gets UserData "*" unless that row is a level-0 node. Every other row before the
            // current one has its UserData cleared.
            for(int RowNum = fdgRpt.Rows.Fixed; RowNum < fdgRpt.Rows.Count - 1; RowNum++)
            {
                if(fdgRpt.Rows[RowNum].IsNode && fdgRpt.Rows[RowNum].Node.Level == 1)
                {
                    if(!fdgRpt.Rows[RowNum - 1].IsNode || fdgRpt.Rows[RowNum - 1].Node.Level != 0)
                    {
                        fdgRpt.Rows[RowNum - 1].UserData = "*";
                        continue;
                    }
                }

                fdgRpt.Rows[RowNum - 1].UserData = null;
            }

            PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
            // The print document is created while the grid is in its export setup, and DesetGrid
            // then restores the grid before the preview opens. The title is always "Stock Ledger".
            printPreviewDialog1.Document = new FlexPrintDocument("Stock Ledger", fdgRpt);
            this.DesetGrid(fdgRpt);
            this.IsFromPrint = false;
            // Printer settings come from dlgPrint, and the top margin is set to 20 hundredths of
            // an inch.
            printPreviewDialog1.Document.PrinterSettings = dlgPrint.PrinterSettings;
            printPreviewDialog1.Document.DefaultPageSettings.Margins.Top = 20;
            printPreviewDialog1.ShowDialog(this);
        }
        #endregion
    }
}

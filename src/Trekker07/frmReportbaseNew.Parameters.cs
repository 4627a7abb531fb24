/*
 * Runs the report form's filter dialogs, reacts to ribbon input, and saves and restores the
 * ribbon's control values and filter strings as name/value rows through a web service. Each filter
 * dialog is given the form's current filter fields, shown modally, and its results are copied back
 * into those fields, which SaveParameters later writes as rows. SaveParameters and
 * RestoreParameters share dsParameter and build their storage key from RptName, ViewType and the
 * schedule flags. Both walk the same visible tab, group and item tree and match rows to controls
 * by the control's Name. The context menu handlers pass each click on to the form's print, export,
 * graph and exit routines.
 */
using System;

using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;


using C1.Win.C1Ribbon;

using GeneralClass;
using BaseForms;
using SystemClass;
using BrironexControls;


namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {

        #region Filter controls
        /// <summary>
        /// Chooses the dialog from the caption of btnProduct: "Customer Filter" opens the customer
        /// filter, "Employee Filter" opens the employee filter, and any other caption opens the
        /// product filter. Each branch follows the same pattern: load the dialog with the current
        /// tree strings, show it modally, then copy every value back. A second run therefore starts
        /// from the choices made in the first.
        /// </summary>
        public void ProductClick()
        {
            // The caption is compared exactly, so a caption that differs only in case or spacing
            // falls through to the product branch.
            if (this.btnProduct.Text == "Customer Filter")
            {

                // The trees are set before ShowDialog so the dialog opens with the earlier
                // selections. They are read back afterwards whether the user confirmed or
                // cancelled; what a cancel leaves in them depends on the dialog.
                frmFilterCustomer objFilterCustomer = new frmFilterCustomer();
                objFilterCustomer.RegionTree = RegionTree;
                objFilterCustomer.AreaTree = AreaTree;
                objFilterCustomer.StationTree = StationTree;
                objFilterCustomer.LocalityTree = LocalityTree;
                objFilterCustomer.AcGroupTree = AcGroupTree;
                objFilterCustomer.ReferByTree = ReferByTree;
                objFilterCustomer.ReferByRegionTree = ReferByRegionTree;
                objFilterCustomer.ReferByAreaTree = ReferByAreaTree;
                objFilterCustomer.ReferByLocalityTree = ReferByLocalityTree;
                objFilterCustomer.ShowDialog(this);
                // The customer selection is stored in strFilterParty, the same field the vendor
                // handler writes. Whichever dialog ran last decides its value.
                strFilterParty = objFilterCustomer.strFilterParty;
                RegionTree = objFilterCustomer.RegionTree;
                AreaTree = objFilterCustomer.AreaTree;
                StationTree = objFilterCustomer.StationTree;
                LocalityTree = objFilterCustomer.LocalityTree;
                AcGroupTree = objFilterCustomer.AcGroupTree;
                ReferByTree = objFilterCustomer.ReferByTree;
                ReferByRegionTree = objFilterCustomer.ReferByRegionTree;
                ReferByAreaTree = objFilterCustomer.ReferByAreaTree;
                ReferByLocalityTree = objFilterCustomer.ReferByLocalityTree;
            }

            else if (this.btnProduct.Text == "Employee Filter")
            {
                frmFilterEmployee objFilterEmployee = new frmFilterEmployee();
                objFilterEmployee.RegionTree = RegionTree;
                objFilterEmployee.AreaTree = AreaTree;
                objFilterEmployee.StationTree = StationTree;
                objFilterEmployee.LocalityTree = LocalityTree;
                objFilterEmployee.DepartmentTree = DepartmentTree;
                // Unlike the customer branch, the employee branch also sends and receives the
                // filter and attribute data sets. This lets the dialog rebuild its earlier grid
                // state, not only the tree strings.
                objFilterEmployee.dsEmpFilter = dsFilterEmp;
                objFilterEmployee.dsEmployeeAttribute = dsEmployeeAttribute;
                objFilterEmployee.ShowDialog(this);
                dsFilterEmp = objFilterEmployee.dsEmpFilter;
                dsEmployeeAttribute = objFilterEmployee.dsEmployeeAttribute;
                strFilterEmployee = objFilterEmployee.strFilterEmployee;
                RegionTree = objFilterEmployee.RegionTree;
                AreaTree = objFilterEmployee.AreaTree;
                StationTree = objFilterEmployee.StationTree;
                LocalityTree = objFilterEmployee.LocalityTree;
                DepartmentTree = objFilterEmployee.DepartmentTree;
            }

            else
            {
                
                // The product dialog receives lblFooter in its constructor, and VendorID is set so
                // the dialog can narrow the product list to that vendor.
                frmFilterProduct objFilterProduct = new frmFilterProduct(lblFooter);
                objFilterProduct.VendorID = VendorID;
                objFilterProduct.strFilterProduct = strFilterProduct;
                objFilterProduct.strFilterLocationIDs = strFilterLocation;
                objFilterProduct.CategoryTree = CategoryTree;
                objFilterProduct.MarketingTree = MarketingTree;
                objFilterProduct.BrandTree = BrandTree;
                objFilterProduct.AttributeTree = AttributeTree;
                objFilterProduct.ProductTree = ProductTree;
                objFilterProduct.StrengthTree = StrengthTree;
                objFilterProduct.DescriptionTree = DescriptionTree; 
                objFilterProduct.ShowDialog(this);
                strFilterProduct = objFilterProduct.strFilterProduct;
                strFilterLocation = objFilterProduct.strFilterLocationIDs;
                // The location and product tables are replaced only when the dialog returns a data
                // set with at least one table. Otherwise dtFilterLocation and dtFilterProduct keep
                // their earlier contents.
                if (objFilterProduct.dsFilterLoc != null && objFilterProduct.dsFilterLoc.Tables.Count > 0)
                {
                    dtFilterLocation = objFilterProduct.dsFilterLoc.Tables[0];
                }

                if (objFilterProduct.dsFilterXml != null && objFilterProduct.dsFilterXml.Tables.Count > 0)
                {
                    dtFilterProduct = objFilterProduct.dsFilterXml.Tables[0];
                }

                // An empty location filter after the dialog is filled in from the user's own
                // locations. A report then never runs with an empty location selection for a
                // non-admin user.
                if (strFilterLocation == null || strFilterLocation == "")
                {
                    // The global value is a comma list. Example: "3,7," gives a PKID element and
                    // a row for each of 3 and 7, because empty pieces are skipped.
                    string[] strLocationArr = SystemClass.General.gblstrUserLocationID.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Admins get null, which means no location restriction. Other users get one
                    // Table1/PKID element per id. Example: ids 3 and 7 give
                    // "<NewDataSet><Table1><PKID>3</PKID></Table1><Table1><PKID>7</PKID></Table1></NewDataSet>".
                    strFilterLocation = (SystemClass.General.gblboolIsAdmin) ? null :
                                        "<NewDataSet><Table1><PKID>" + string.Join("</PKID></Table1><Table1><PKID>", strLocationArr) + "</PKID></Table1></NewDataSet>";
                    // The table is rebuilt for admins as well, so dtFilterLocation lists the
                    // user's locations even when the string filter is null.
                    dtFilterLocation = new DataTable();
                    dtFilterLocation.Columns.Add("PKID", typeof(System.Int64));
                    DataRow r;
                    foreach (string s in strLocationArr)
                    {
                        // Assigning the string to the Int64 column makes DataRow convert it. A
                        // piece that is not a number throws at the assignment on the next line.
                        if (GeneralClass.BrironexConvert.ToString(s).Length > 0)
                        {
                            r = dtFilterLocation.NewRow();
                            r["PKID"] = s;
                            // Adds a new row built from r's values, so r itself stays detached.
                            // The table gets one row per id.
                            dtFilterLocation.Rows.Add(r.ItemArray);
                        }
                    }
                }

                CategoryTree = objFilterProduct.CategoryTree;
                MarketingTree = objFilterProduct.MarketingTree;
                BrandTree = objFilterProduct.BrandTree;
                AttributeTree = objFilterProduct.AttributeTree;
                ProductTree = objFilterProduct.ProductTree;
                StrengthTree = objFilterProduct.StrengthTree;
                DescriptionTree = objFilterProduct.DescriptionTree;
                // Batch selection is touched only when a product filter exists and the batch
                // button is present and shown. Otherwise its Enabled state is left as it was.
                if (strFilterProduct != null && btnBatch != null && this.btnBatch.Visible)
                {
                    // A comma in the product filter string turns batch selection off. With no
                    // comma, the global gblboolProdBatch setting decides whether it is enabled.
                    if (strFilterProduct.Contains(","))
                    {
                        this.btnBatch.Enabled = false;
                    }
                    else
                    {
                        this.btnBatch.Enabled = SystemClass.General.gblboolProdBatch;
                    }
                }

            }
        }
        /// <summary>
        /// Opens the vendor dialog and always copies its strFilterParty back, even if that is
        /// empty. dtFilterParty is replaced only when a table comes back.
        /// </summary>
        private void btnVendor_Click(object sender, EventArgs e)
        {
            frmFilterVendor objVendorFilter = new frmFilterVendor();
            objVendorFilter.ShowDialog(this);
            strFilterParty = objVendorFilter.strFilterParty;
            if (objVendorFilter.dsFilterXml != null && objVendorFilter.dsFilterXml.Tables.Count > 0)
            {
                dtFilterParty = objVendorFilter.dsFilterXml.Tables[0];
            }
        }

        private void btnManufacturer_Click(object sender, EventArgs e)
        {
            // The manufacturer filter reuses the vendor dialog. Its party string is stored in
            // strFilterManufacturer so it does not overwrite the vendor or customer selection in
            // strFilterParty.
            frmFilterVendor objManufacturerFilter = new frmFilterVendor();
            objManufacturerFilter.ShowDialog(this);
            strFilterManufacturer = objManufacturerFilter.strFilterParty;
            // As in the vendor handler, the selections are kept only when the dialog returns a
            // table. Otherwise dtFilterManufacturer keeps its previous value.
            if (objManufacturerFilter.dsFilterXml != null && objManufacturerFilter.dsFilterXml.Tables.Count > 0)
            {
                dtFilterManufacturer = objManufacturerFilter.dsFilterXml.Tables[0];
            }
        }
        /// <summary>
        /// Flips the Pressed state of the given toggle button, so a shortcut key acts like a click:
        /// pressed becomes released and released becomes pressed.
        /// </summary>
        public void ShortKeyPressChanged(BrironexRibbonToggleButton Button)
        {
            if (Button.Pressed)
            {
                Button.Pressed = false;
            }
            else
            {
                Button.Pressed = true;
            }
        }

        #endregion

        #region Checked Changed Events

        /// <summary>
        /// Keeps chkShowNil in step with chkShowVirtual. Checking "virtual" also checks "nil", and
        /// clearing it clears both. The null check covers report layouts that do not create
        /// chkShowNil.
        /// </summary>
        private void chkShowVirtual_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkShowNil != null)
            {
                this.chkShowNil.Checked = chkShowVirtual.Checked;
            }
        }

        /// <summary>
        /// GetReportType is skipped while the form is disposing, because a selection event raised
        /// during teardown would otherwise work on controls that are being destroyed.
        /// </summary>
        private void cboReportType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!IsDisposing)
            {
                GetReportType();
            }
        }

        #endregion

        #region Validation events

        /// <summary>
        /// Lets only ASCII letters into the voucher series box by marking every other key as
        /// handled, so the text box ignores it.
        /// </summary>
        private void txtVoucherSeries_KeyPress(object sender, KeyPressEventArgs e)
        {
            int Key = e.KeyChar;

            // Allowed codes are 65–90 ('A'–'Z') and 97–122 ('a'–'z'). Example: '5' is 53, which is
            // below 65 and below 97, so it is suppressed. Backspace (8) is also outside both
            // ranges and is suppressed.
            if ((Key < 65 || Key > 90) && (Key < 97 || Key > 122))
            {
                e.Handled = true;
            }
        }

        #endregion

        #region Date Events

        /// <summary>
        /// Copies the picker value into FromDate on every change, so FromDate always matches the
        /// control without a separate read before the report runs.
        /// </summary>
        private void dtpFromDate_ValueChanged(object sender, EventArgs e)
        {
            FromDate = GeneralClass.BrironexConvert.ToDateTime(dtpFromDate.Value);
        }

        /// <summary>
        /// Does the same for ToDate. No check here makes ToDate later than FromDate.
        /// </summary>
        private void dtpToDate_ValueChanged(object sender, EventArgs e)
        {
            ToDate = GeneralClass.BrironexConvert.ToDateTime(dtpToDate.Value);
        }
        #endregion

        #region Save and Restore parameters events

        /// <summary>
        /// Rebuilds dsParameter from the ribbon and, when scheduling, from the filter fields. The
        /// rows are sent to the web service unless the report is being set up for scheduling.
        /// dsParameter must already hold a table with ReptName, ParameterName, ParameterValue and
        /// FKUserID columns, because SetParameterRow writes into Tables[0].
        /// </summary>
        public void SaveParameters()
        {
            // Clear removes the rows but keeps the table schema, so the rows written below replace
            // any earlier save rather than adding to it.
            dsParameter.Clear();
            // Only visible tabs, groups and items are saved. A control hidden for the current
            // report keeps whatever value was stored before, because no row for it is sent now.
            foreach (RibbonTab T in rbnBase.Tabs)
            {
                if (T.Visible)
                {
                    foreach (RibbonGroup RG in T.Groups)
                    {
                        if (RG.Visible)
                        {
                            foreach (RibbonItem C in RG.Items)
                            {
                                // Items without a Name are skipped, because the name is the key
                                // that RestoreParameters uses to match a row back to its control.
                                if (C.Visible && GeneralClass.BrironexConvert.ToString(C.Name) != "")
                                {
                                    // The type checks form one if/else chain, so each item writes
                                    // at most one row, taken from the first branch whose type
                                    // matches.
                                    if (C is BrironexRibbonCheckBox)
                                    {
                                        if (((BrironexRibbonCheckBox)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexRibbonCheckBox)C).Checked));
                                        }
                                    }
                                    else if (C is BrironexRibbonTextBox)
                                    {
                                        if (((BrironexRibbonTextBox)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, ((BrironexRibbonTextBox)C).Text);
                                        }
                                    }
                                    else if (C is BrironexRibbonComboBox)
                                    {
                                        if (((BrironexRibbonComboBox)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexRibbonComboBox)C).Text));
                                        }
                                    }
                                    else if (C is BrironexComboBoxHost)
                                    {
                                        if (((BrironexComboBoxHost)C).IsSave)
                                        {
                                            // A combo bound with a ValueMember stores its
                                            // SelectedValue. An unbound combo stores the
                                            // SelectedItem text. RestoreParameters makes the same
                                            // choice when it writes the value back.
                                            if (((BrironexComboBoxHost)C).ValueMember != "")
                                            {
                                                SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexComboBoxHost)C).SelectedValue));
                                            }
                                            else
                                            {
                                                SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexComboBoxHost)C).SelectedItem));
                                            }
                                        }
                                    }
                                    else if (C is BrironexRadioButtonHost)
                                    {
                                        if (((BrironexRadioButtonHost)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexRadioButtonHost)C).Checked));
                                        }
                                    }
                                    else if (C is BrironexRibbonToggleButton)
                                    {
                                        if (((BrironexRibbonToggleButton)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexRibbonToggleButton)C).Pressed));
                                        }
                                    }
                                    else if (C is BrironexCheckBoxHost)
                                    {
                                        if (((BrironexCheckBoxHost)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexCheckBoxHost)C).Checked));
                                        }
                                    }
                                    else if (C is BrironexTextBoxHost)
                                    {
                                        // Text box hosts are saved whenever the report is being
                                        // scheduled, even if IsSave is false, so a scheduled run
                                        // has every typed value.
                                        if (ToScheduleReport || ((BrironexTextBoxHost)C).IsSave)
                                        {
                                            SetParameterRow(C.Name, GeneralClass.BrironexConvert.ToString(((BrironexTextBoxHost)C).Text));
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // The filter strings are stored only for scheduling. An ordinary save keeps ribbon
            // values but not the chosen categories, brands, regions and other filters.
            if (ToScheduleReport || ScheduleReport)
            {
                // A tree string is written only when it is not empty. On restore the field then
                // keeps its existing value instead of being reset to empty.
                if (CategoryTree != "")
                {
                    SetParameterRow("CategoryFilter", CategoryTree);
                }

                if (MarketingTree != "")
                {
                    SetParameterRow("MarketingFilter", MarketingTree);
                }

                if (BrandTree != "")
                {
                    SetParameterRow("BrandFilter", BrandTree);
                }
                if (AttributeTree != "")
                {
                    SetParameterRow("AttributeFilter", AttributeTree);
                }
                if (ProductTree != "")
                {
                    SetParameterRow("ProductFilter", ProductTree);
                }
                if (StrengthTree != "")
                {
                    SetParameterRow("StrengthFilter", StrengthTree);
                }
                if (DescriptionTree != "")
                {
                    SetParameterRow("DescriptionFilter", DescriptionTree);
                }
                if (RegionTree != "")
                {
                    SetParameterRow("RegionFilter", RegionTree);
                }
                if (AreaTree != "")
                {
                    SetParameterRow("AreaFilter", AreaTree);
                }

                if (StationTree != "")
                {
                    SetParameterRow("StationFilter", StationTree);
                }

                if (LocalityTree != "")
                {
                    SetParameterRow("LocalityFilter", LocalityTree);
                }
                if (AcGroupTree != "")
                {
                    SetParameterRow("AcGroupFilter", AcGroupTree);
                }

                if (ReferByTree != "")
                {
                    SetParameterRow("ReferByFilter", ReferByTree);
                }
                // The location and refer-by filters are tested for null instead of empty, so an
                // empty string is still stored. An admin's null location filter writes no row.
                if (strFilterLocation != null)
                {
                    SetParameterRow("LocationFilter", strFilterLocation);
                }
                if (strFilterReferBy != null)
                {
                    SetParameterRow("strFilterReferBy", strFilterReferBy);
                }
                if (ReferByRegionTree != "")
                {
                    SetParameterRow("ReferByRegionFilter", ReferByRegionTree);
                }
                if (ReferByAreaTree != "")
                {
                    SetParameterRow("ReferByAreaFilter", ReferByAreaTree);
                }
                if (ReferByLocalityTree != "")
                {
                    SetParameterRow("ReferByLocalityFilter", ReferByLocalityTree);
                }

            }

            // When setting up a schedule, the rows are left in dsParameter and not sent here.
            if (!ToScheduleReport)
            {
                objwsGeneral.wsSetRptParameter(dsParameter);
            }
        }

        /// <summary>
        /// Adds one row to dsParameter's first table under the current report key and user.
        /// Example: RptName "Sales" with ViewType 'P' and ToScheduleReport true gives ReptName
        /// "SalesPreviewSchedule". ViewType 'A' gives "SalesAnalysis", and any other ViewType adds
        /// no suffix.
        /// </summary>
        private void SetParameterRow(string rgbItemName, string rgbItemValue)
        {
            DataRow r = dsParameter.Tables[0].NewRow();
            r["ReptName"] = RptName + ((ViewType == 'A') ? "Analysis" : ((ViewType == 'P') ? "Preview" : ""))+
                             ((ToScheduleReport) ? "Schedule" : "") ;

            r["ParameterName"] = rgbItemName;
            r["ParameterValue"] = rgbItemValue;
            r["FKUserID"] = SystemClass.General.gblstrUserID;
            dsParameter.Tables[0].Rows.Add(r);
        }

        /// <summary>
        /// Loads the stored rows for the current key and writes each value back to the visible
        /// ribbon control with the same Name. When scheduling, it also restores the filter strings
        /// and rebuilds the product filter from them. If the service returns no rows, no control or
        /// field is changed, although dsParameter is replaced.
        /// </summary>
        public void RestoreParameters()
        {
            // The key is built like the one in SetParameterRow. Here "Schedule" is also added when
            // ScheduleReport alone is set, and a positive ScheduleID is appended. Example: RptName
            // "Sales", ViewType 'A', ScheduleReport true and ScheduleID 12 give
            // "SalesAnalysisSchedule12".
            dsParameter = objwsGeneral.GetRptParameter(RptName + ((ViewType == 'A') ? "Analysis" : ((ViewType == 'P') ? "Preview" : "")) +
                          ((ScheduleReport || ToScheduleReport) ? "Schedule" : "") + 
                          ((ScheduleReport || ToScheduleReport)&& ScheduleID>0 ? GeneralClass.BrironexConvert.ToString(ScheduleID):""));
            // Both checks are needed: the service may return no table, or a table with no rows.
            if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count > 0)
            {

                DataRow[] r;

                foreach (RibbonTab T in this.rbnBase.Tabs)
                {
                    if (T.Visible)
                    {
                        foreach (RibbonGroup RG in T.Groups)
                        {
                            if (RG.Visible)
                            {
                                foreach (RibbonItem Ri in RG.Items)
                                {

                                    // The item name is placed inside a DataTable.Select
                                    // expression, and only the first matching row is used if more
                                    // than one exists.
                                    r = dsParameter.Tables[0].Select("ParameterName ='" + Ri.Name + "'");
                                    if (r.Length > 0)
                                    {
                                        if (Ri is BrironexRibbonCheckBox)
                                        {
                                            // An empty stored value is skipped so the control
                                            // keeps its current state. Saved booleans are the text
                                            // produced by ToString, and ToBoolean reads them back.
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexRibbonCheckBox)Ri).Checked = GeneralClass.BrironexConvert.ToBoolean(r[0]["ParameterValue"]);
                                        }
                                        else if (Ri is BrironexRibbonTextBox)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexRibbonTextBox)Ri).Text = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                                        }
                                        else if (Ri is BrironexRibbonComboBox)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexRibbonComboBox)Ri).Text = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                                        }
                                        else if (Ri is BrironexComboBoxHost)
                                        {
                                            // The combo value is written only after the list is
                                            // filled where needed. Setting SelectedValue or
                                            // SelectedItem on an empty list would have nothing to
                                            // select.
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                            {
                                                // the print format list is filled before the saved value is restored
                                                if (Ri.GetType() == typeof(Custom_Controls.cboPrintFormatHost))
                                                {
                                                    ((Custom_Controls.cboPrintFormatHost)Ri).SetDropDown();
                                                }
                                                else if (ScheduleReport) 
                                                { // scheduled reports fill the list before setting the saved value
                                                    ((BrironexComboBoxHost)Ri).SetDropDown();
                                                }
                                                // The combo is restored the same way it was saved:
                                                // through SelectedValue when a ValueMember is set,
                                                // otherwise through SelectedItem.
                                                if (((BrironexComboBoxHost)Ri).ValueMember != "")
                                                {
                                                    ((BrironexComboBoxHost)Ri).SelectedValue = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                                                }
                                                else
                                                {
                                                    ((BrironexComboBoxHost)Ri).SelectedItem = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                                                }
                                            }
                                        }
                                        else if (Ri is BrironexRadioButtonHost)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexRadioButtonHost)Ri).Checked = GeneralClass.BrironexConvert.ToBoolean(r[0]["ParameterValue"]);
                                        }
                                        else if (ScheduleReport || ToScheduleReport)
                                        {
                                            // Toggle buttons are restored only in schedule mode,
                                            // so an ordinary restore leaves their pressed state
                                            // alone even though SaveParameters stored it.
                                            if (Ri is BrironexRibbonToggleButton && GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                            {
                                                ((BrironexRibbonToggleButton)Ri).Pressed = GeneralClass.BrironexConvert.ToBoolean(r[0]["ParameterValue"]);
                                            }
                                        }

                                        // This check is a separate if chain after the first one,
                                        // so check box hosts and text box hosts are restored in
                                        // every mode.
                                        if (Ri is BrironexCheckBoxHost)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexCheckBoxHost)Ri).Checked = GeneralClass.BrironexConvert.ToBoolean(r[0]["ParameterValue"]);
                                        }
                                        else if (Ri is BrironexTextBoxHost)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]) != "")
                                                ((BrironexTextBoxHost)Ri).Text = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #region Filter controls
                // The filter strings are read back only in schedule mode, matching SaveParameters,
                // which writes them only in that mode.
                if (ScheduleReport || ToScheduleReport)
                {
                    r = dsParameter.Tables[0].Select("ParameterName ='CategoryFilter'");
                    if (r.Length > 0)
                    {
                        CategoryTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        // SetProdFilter is set only by the product-side trees, and this method
                        // only ever sets it to true. Region, area and the other party trees are
                        // restored without starting the product lookup below.
                        SetProdFilter = true;
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='MarketingFilter'");
                    if (r.Length > 0)
                    {
                        MarketingTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='BrandFilter'");
                    if (r.Length > 0)
                    {
                        BrandTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='AttributeFilter'");
                    if (r.Length > 0)
                    {
                        AttributeTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;
                    }

                    r = dsParameter.Tables[0].Select("ParameterName ='ProductFilter'");
                    if (r.Length > 0)
                    {
                        ProductTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;

                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='StrengthFilter'");
                    if (r.Length > 0)
                    {
                        StrengthTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;
                    }


                    r = dsParameter.Tables[0].Select("ParameterName ='DescriptionFilter'");
                    if (r.Length > 0)
                    {
                        DescriptionTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                        SetProdFilter = true;
                    }

                    // Region and the other party-side trees are only copied back into their
                    // fields. No lookup is made from them here.
                    r = dsParameter.Tables[0].Select("ParameterName ='RegionFilter'");
                    if (r.Length > 0)
                    {
                        RegionTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }

                    r = dsParameter.Tables[0].Select("ParameterName ='AreaFilter'");
                    if (r.Length > 0)
                    {
                        AreaTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }

                    r = dsParameter.Tables[0].Select("ParameterName ='StationFilter'");
                    if (r.Length > 0)
                    {
                        StationTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }


                    r = dsParameter.Tables[0].Select("ParameterName ='LocalityFilter'");
                    if (r.Length > 0)
                    {
                        LocalityTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }

                    r = dsParameter.Tables[0].Select("ParameterName ='AcGroupFilter'");
                    if (r.Length > 0)
                    {
                        AcGroupTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }

                    r = dsParameter.Tables[0].Select("ParameterName ='ReferByFilter'");
                    if (r.Length > 0)
                    {
                        ReferByTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }
                    // The stored location value is the XML or list string saved earlier, put back
                    // as is. dtFilterLocation is not rebuilt from it here.
                    r = dsParameter.Tables[0].Select("ParameterName ='LocationFilter'");
                    if (r.Length > 0)
                    {
                        strFilterLocation = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='strFilterReferBy'");
                    if (r.Length > 0)
                    {
                        strFilterReferBy = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='ReferByRegionFilter'");
                    if (r.Length > 0)
                    {
                        ReferByRegionTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='ReferByAreaFilter'");
                    if (r.Length > 0)
                    {
                        ReferByAreaTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }
                    r = dsParameter.Tables[0].Select("ParameterName ='ReferByLocalityFilter'");
                    if (r.Length > 0)
                    {
                        ReferByLocalityTree = GeneralClass.BrironexConvert.ToString(r[0]["ParameterValue"]);
                    }

                    // Holds the comma-split pieces of each tree while it is rebuilt with quotes.
                    string[] s;

                    // The product lookup runs when any product-side tree was restored, or when a
                    // marketing tree is already set from earlier state.
                    if (SetProdFilter || MarketingTree != "")
                    {
                        // Wraps each product id in single quotes for the lookup. Example: "12,15"
                        // becomes "'12','15'". A value that already contains a quote is passed on
                        // unchanged.
                        if (ProductTree != "" && !ProductTree.Contains("'"))
                        {
                            // Split keeps empty pieces, so "12,,15" becomes "'12','','15'".
                            s = ProductTree.Split(',');

                            ProductTree = "";

                            foreach (string st in s)
                            {
                                if (ProductTree == "")
                                {
                                    ProductTree = "'" + st + "'";
                                }
                                else
                                {
                                    ProductTree = ProductTree + ",'" + st + "'";
                                }
                            }
                        }

                        if (BrandTree != "" && !BrandTree.Contains("'"))
                        {
                            s = BrandTree.Split(',');

                            BrandTree = "";
                            foreach (string st in s)
                            {
                                if (BrandTree == "")
                                {
                                    BrandTree = "'" + st + "'";
                                }
                                else
                                {
                                    BrandTree = BrandTree + ",'" + st + "'";
                                }
                            }
                        }

                        if (StrengthTree != "" && !StrengthTree.Contains("'"))
                        {
                            s = StrengthTree.Split(',');

                            StrengthTree = "";
                            foreach (string st in s)
                            {
                                if (StrengthTree == "")
                                {
                                    StrengthTree = "'" + st + "'";
                                }
                                else
                                {
                                    StrengthTree = StrengthTree + ",'" + st + "'";
                                }
                            }
                        }
                        // The lookup gets the quoted product, brand and strength lists. The
                        // category, attribute, marketing and description trees are passed as they
                        // are, and the two empty strings fill positions this form does not filter
                        // on.
                        dsFilterProduct = objRpt.wsGetFilterProduct(ProductTree, AttributeTree, BrandTree, CategoryTree, "", "", MarketingTree,
                                                StrengthTree, DescriptionTree, CategoryGroupTree, MarketingCoTree, false);

                        // All quotes are removed after the call, so the fields go back to the
                        // plain comma form that SaveParameters stores. Example: "'12','15'"
                        // becomes "12,15" again.
                        ProductTree = ProductTree.Replace("'", "");
                        BrandTree = BrandTree.Replace("'", "");
                        StrengthTree = StrengthTree.Replace("'", "");

                        // strFilterProduct is rebuilt only when the lookup finds products.
                        // Otherwise it keeps its earlier value. The XML is built from the PKProdID
                        // column as integers.
                        if (dsFilterProduct.Tables.Count > 0 && dsFilterProduct.Tables[0].Rows.Count > 0)
                        {
                            strFilterProduct = UIGeneral.GetXMLFromFilter(dsFilterProduct, "Int", "PKProdID");
                        }
                    }
                }  
                #endregion


            }

        }

        #endregion

        #region Context menu item click
        /// <summary>
        /// The same PrintData routine serves both items: false sends the report straight to print,
        /// and the preview item passes true.
        /// </summary>
        private void CTMSItemPrint_Click(object sender, EventArgs e)
        {
            PrintData(false);
        }

        private void CTMSItemPreview_Click(object sender, EventArgs e)
        {
            PrintData(true);
        }

        /// <summary>
        /// The remaining context menu items each forward to one form routine, so each menu entry
        /// does the same as its ribbon command.
        /// </summary>
        private void CTMSItemPrintTemplate_Click(object sender, EventArgs e)
        {
            PrintTemplate();
        }

        private void CTMSItemSetColumn_Click(object sender, EventArgs e)
        {
            BaseSetColumns(sender, e);
        }

        private void CTMSItemLayout_Click(object sender, EventArgs e)
        {
            SetGridLayOut();
        }

        private void CTMSItemEmail_Click(object sender, EventArgs e)
        {
            EmailData(sender, e);
        }

        private void CTMSItemExcel_Click(object sender, EventArgs e)
        {
            ExportExcelData(sender, e);
        }

        private void CTMSItemExcelx_Click(object sender, EventArgs e)
        {
            ExportExcelxData(sender, e);
        }

        private void CTMSItemText_Click(object sender, EventArgs e)
        {
            ExportTextData(sender, e);
        }

        private void CTMSItemHTML_Click(object sender, EventArgs e)
        {
            ExportHtmlData(sender, e);
        }

        private void CTMSItemXML_Click(object sender, EventArgs e)
        {
            ExportXmlData(sender, e);
        }

        private void CTMSItemPdf_Click(object sender, EventArgs e)
        {
            ExportPdfData(sender, e);
        }

        private void CTMSItemRTF_Click(object sender, EventArgs e)
        {
            ExportRtfData(sender, e);
        }

        private void CTMSItemAdvanceOption_Click(object sender, EventArgs e)
        {
            AdvancedOptionData(sender, e);
        }

        /// <summary>
        /// The menu item flips its own check mark before acting, so the mark shows whether a graph
        /// is open: checked draws it, unchecked closes it.
        /// </summary>
        private void CTMSItemGraph_Click(object sender, EventArgs e)
        {
            CTMSItemGraph.Checked = !CTMSItemGraph.Checked;
            if (CTMSItemGraph.Checked)
            {
                // Cleared as ChartClick does, so that GraphData binds the series to the grid's columns.
                GraphPressed = false;
                GraphData();
            }
            else
            {
                CloseGraph();
            }
        }

        /// <summary>
        /// Closes the report through BaseExit.
        /// </summary>
        private void CTMSItemExit_Click(object sender, EventArgs e)
        {
            this.BaseExit();
        }

        private void CTMSItemFind_Click(object sender, EventArgs e)
        {
            FindData(sender, e);
        }

        private void CTMSItemRemove_Click(object sender, EventArgs e)
        {
            RemoveRow();
        }

        /// <summary>
        /// Uploads XML through UploadXML when the ribbon button is clicked.
        /// </summary>
        private void rbtnUploadXML_Click(object sender, EventArgs e)
        {
            UploadXML();
        }

        #endregion
    }
}

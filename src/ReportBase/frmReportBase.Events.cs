/*
 * Runs the report form's setup and its keyboard and mouse handling. FormLoad builds the controls,
 * enables the email, export, upload and grid-layout buttons from the rights dataset, and applies
 * the schedule and view mode. It then restores saved parameters, syncs the context-menu items with
 * the toolbar, binds the chart's first series and passes any extra stored-procedure name to
 * objRpt. The KeyDown handler maps Alt and Ctrl shortcuts to report actions, and Ctrl+Alt
 * shortcuts to the filter toggles of whichever ribbon groups the selected tab holds. Shown sets
 * the first focus, FormClosing calls DisposeObjects, and a right mouse-up opens the report context
 * menu.
 */
using System;
using System.Data;
using System.Management;
using System.Windows.Forms;

using BaseForms;
using C1.Win.C1Chart;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using GeneralClass;
using BrironexControls;

namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Order matters in this method: the toolbar visibility set from the mode flags is copied
        /// onto the context menu near the end, so anything that changes a flag has to run before
        /// that copy.
        /// </summary>
        public void FormLoad()
        {
            // Turns off the sizer's auto-resize and disables it before CreateControls builds the
            // form's controls.
            slBase.SetAutoResize(this, false); slBase.Enabled = false; CreateControls();
            dtGraph = new DataTable();
            // Starts with an empty graph table, no axis columns and a blank footer on every load.
            XAxisColumn = ""; YAxisColumn = ""; lblFooter.Text = "";
            dtpFromDate.Format = SystemClass.General.gblstrDateFormat;
            dtpToDate.Format = SystemClass.General.gblstrDateFormat;
            // ViewType 'A' hides the advanced export, HTML and PDF export and upload buttons
            // together; any other ViewType shows all five.
            tsbExportAdvanceOptions.Visible = tsbExportHTML.Visible = rbtnUploadHTML.Visible = tsbExportPDF.Visible = rbtnUploadPDF.Visible = ViewType != 'A';
            DataRow dr;
            if (SystemClass.General.gbldsRights != null)
            {
                // Rows.Find needs a primary key on Table 0 and looks up the row whose key is 1,
                // the grid-column right. If no row matches, the layout buttons keep their designer
                // state.
                dr = SystemClass.General.gbldsRights.Tables[0].Rows.Find(1); //Set Column
                if (dr != null)
                {
                    // A true RightNoAccess disables both the toolbar layout button and its
                    // context-menu twin.
                    tsbSetGridLayout.Enabled = !GeneralClass.BrironexConvert.ToBoolean(dr["RightNoAccess"]);
                    CTMSItemSetColumn.Enabled = !GeneralClass.BrironexConvert.ToBoolean(dr["RightNoAccess"]);
                }

                // The form's Tag is converted to Int64 and used as this form's rights key. The row
                // it finds drives the email, export and upload buttons and supplies the extra
                // stored-procedure name.
                dr = SystemClass.General.gbldsRights.Tables[0].Rows.Find(GeneralClass.BrironexConvert.ToInt64(this.Tag));
                if (dr != null)
                {
                    // Email, export and upload are enabled only when RightLockPrint converts to
                    // true.
                    tsbEmail.Enabled = CTMSItemEmail.Enabled = GeneralClass.BrironexConvert.ToBoolean(dr["RightLockPrint"]);
                    tsbExport.Enabled = CTMSItemExport.Enabled = GeneralClass.BrironexConvert.ToBoolean(dr["RightLockPrint"]);
                    rsbUpload.Enabled = GeneralClass.BrironexConvert.ToBoolean(dr["RightLockPrint"]);
                    // Kept in ExtraSP so the end of FormLoad can hand it to objRpt.
                    ExtraSP = GeneralClass.BrironexConvert.ToString(dr["SPName"]);
                }
            }
            lblFooter.Text = "";

            // When ScheduleReport is false, the report name is taken from the window title;
            // otherwise RptName keeps its current value.
            if (!ScheduleReport) { RptName = this.Text; }

            SetFilterLocation(); SetFormLoad();
            // In schedule-setup mode the View button becomes an OK button, with the ampersand
            // marking K as its mnemonic. The chart button is also suppressed, and this must happen
            // before tsbChart.Visible is read from ISGraphBtn below.
            if (ToScheduleReport) { btnView.Text = "O&K"; ISGraphBtn = false; }

            // Saved filter values are restored only when the form was not opened through a
            // double-click.
            if (!IsOnDoubleClick) { RestoreParameters(); }
            SetForm();

            // Gives the grid a per-tab name by appending the selected tab's name unless the home
            // tab is selected. For example, with a tab named rtabView the grid becomes
            // fdgRptrtabView, and on the home tab it stays fdgRpt.
            if (fdgRpt != null) fdgRpt.Name = "fdgRpt" + (rbnBase.SelectedTab != rtabHome ? rbnBase.SelectedTab.Name : "");

            tsbSetGridLayout.Visible = IsSetColumn;
            // Saving the layout needs both IsSetColumn and ViewType 'R', so in other view types
            // only the set-layout button can appear.
            tsbSaveGridLayout.Visible = IsSetColumn && ViewType == 'R';
            tsbChart.Visible = ISGraphBtn; tsbPalette.Visible = ViewType != 'P';

            // Each context-menu item copies the visibility of its toolbar counterpart, so these
            // lines must follow every toolbar visibility change above. The set-column item mirrors
            // the save-layout button, while the layout item mirrors the set-layout button.
            CTMSItemPreview.Visible = tsbPreview.Visible;
            CTMSItemPrint.Visible = tsbPrint.Visible;
            CTMSItemPrintTemplate.Visible = tsbPrintTemplate.Visible;
            CTMSItemSetColumn.Visible = tsbSaveGridLayout.Visible;
            CTMSItemEmail.Visible = tsbEmail.Visible;
            CTMSItemExport.Visible = tsbExport.Visible;
            CTMSItemGraph.Visible = tsbChart.Visible;
            CTMSItemLayout.Visible = tsbSetGridLayout.Visible;

            chtBase.ContextMenuStrip = cmsChart;
            // Assumes the chart has at least one chart group with at least one series. That series
            // is kept in seriesForBar and labelled with the chart's name.
            seriesForBar = chtBase.ChartGroups[0].ChartData.SeriesList[0];
            seriesForBar.Label = "chtBase";

            // Only a non-empty SPName from the rights row is passed to objRpt. With no rights row,
            // ExtraSP keeps whatever value it already held.
            if (ExtraSP != "")
            {
                objRpt.wsSetExtraSPName(ExtraSP);
            }
        }
        /// <summary>
        /// Report-action shortcuts use Alt alone, or Ctrl alone for the two print-format keys. The
        /// ribbon-group shortcuts further down all need Ctrl and Alt together without Shift, so one
        /// key press never matches both sets.
        /// </summary>
        private void frmReportBase_KeyDown(object sender, KeyEventArgs e)
        {
            // The report-action shortcuts form one else-if chain, so a key press runs at most one
            // action. Each action also needs its button visible and enabled, except Alt+X, Alt+H
            // and Alt+W, which always run.
            if (!tsRptBase.Visible) { return; }

            #region RptBase

            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.A && tsbEmail.Visible && tsbEmail.Enabled)
            {
                EmailData(sender, e);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.F && rbtnFind.Visible && rbtnFind.Enabled)
            {
                FindData(sender, e);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.G && tsbSetGridLayout.Visible && tsbSetGridLayout.Enabled)
            {
                SetGridLayout(this.Controls);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.L && tsbSaveGridLayout.Visible && tsbSaveGridLayout.Enabled)
            {
                SaveGridLayout(this.Controls);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.O && tsbPrintOption.Visible && tsbPrintOption.Enabled)
            {
                SetPrintOption();
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.P && tsbPrint.Visible && tsbPrint.Enabled)
            {
                // Alt+P and Alt+V call the same PrintData, with false for the print button and
                // true for the preview button.
                PrintData(false);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.N && tsbPrintTemplate.Visible && tsbPrintTemplate.Enabled)
            {
                PrintTemplate();
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.C && rbtnPrintChart.Visible && rbtnPrintChart.Enabled)
            {
                PrintChart();
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.R && tsbChart.Visible && tsbChart.Enabled)
            {
                // Alt+R switches to the home tab before opening the chart drop-down, presumably so
                // the drop-down is on the displayed tab; Alt+T and Alt+U do the same with the view
                // tab for export and upload.
                rbnBase.SelectedTab = rtabHome;
                tsbChart.DroppedDown = true;
            }
            else if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.F && rbtnPrintFormat.Visible && rbtnPrintFormat.Enabled)
            {
                PrintFormat(false);
            }
            else if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.I && rbtnPreviewFormat.Visible && rbtnPreviewFormat.Enabled)
            {
                PrintFormat(true);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.T && tsbExport.Visible && tsbExport.Enabled)
            {
                rbnBase.SelectedTab = rtabView;
                tsbExport.DroppedDown = true;
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.V && tsbPreview.Visible && tsbPreview.Enabled)
            {
                PrintData(true);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.X)
            {
                ExitData(sender, e);
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.H)
            {
                new frmHelp().Show();
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.W) //View Data
            {
                // Alt+W first brings up whichever tab hosts btnView, then runs the same view
                // routine as the button, whatever that button's state.
                if (rbnBase.SelectedTab != btnView.Tab)
                {
                    rbnBase.SelectedTab = btnView.Tab;
                }
                BaseViewData();
            }
            else if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.U && rsbUpload.Visible && rsbUpload.Enabled)
            {
                rbnBase.SelectedTab = rtabView;
                rsbUpload.DroppedDown = true;
            }
            #endregion

            #region Product
            // The group sections below are separate if statements, not one chain. If the selected
            // tab held both rgbArea and rgbPayroll, Ctrl+Alt+R would toggle the region button in
            // both groups. Each section looks its items up by name on the selected tab only.
            if (rbnBase.SelectedTab != null)
            {
                // Each group named here must contain the listed items as BrironexRibbonToggleButton,
                // because the casts below throw an InvalidCastException for any other item type.
                if (rbnBase.SelectedTab.Groups.Contains("rgbProduct"))
                {
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.C)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbProdCategory"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.M)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbMktg"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.B)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbBrand"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.P)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbProduct"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.S)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbStrength"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.O)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbProduct"].Items["rtgbProductGp1"]);
                    }
                }
            #endregion

                #region Order

                // Area-group keys: R region, A area, L locality, W vendor, T vendor account, F
                // referrer, N sales person, U product group 2, and Z, G, H, J for the managed
                // zone, region, area and locality toggles.
                if (rbnBase.SelectedTab.Groups.Contains("rgbArea"))
                {
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.R)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbRegion"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.A)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbArea"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.L)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbLocality"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.W)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbVendor"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.T)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbVendorAccount"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.F)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbReferBy"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.N)
                    {
                        // Only the sales-person toggle is checked for visibility before it is
                        // switched. The other toggles in these sections are switched even when
                        // hidden.
                        if (((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbArSalesPer"]).Visible)
                        {
                            ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbArSalesPer"]);
                        }
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.U)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbProductGp2"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.Z)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbMngZone"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.G)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbMngRegion"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.H)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbMngArea"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.J)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbArea"].Items["rtgbMngLocality"]);
                    }
                }
                #endregion  
                
                #region Order-WorkingPlan

                // The working-plan group repeats the area-group keys except Ctrl+Alt+U, which has
                // no item here.
                if (rbnBase.SelectedTab.Groups.Contains("rgbAreaWp"))
                {
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.R)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbRegion"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.A)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbArea"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.L)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbLocality"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.W)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbVendor"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.T)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbVendorAccount"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.F)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbReferBy"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.N)
                    {
                        if (((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbArSalesPer"]).Visible)
                        {
                            ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbArSalesPer"]);
                        }
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.Z)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbMngZone"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.G)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbMngRegion"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.H)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbMngArea"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.J)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbAreaWp"].Items["rtgbMngLocality"]);
                    }
                }
                #endregion

                #region Station

                if (rbnBase.SelectedTab.Groups.Contains("rgbStation"))
                {
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.Y)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbCountry"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.E)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbState"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.D)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbDistrict"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.I)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStation"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.W)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStatVendor"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.T)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStatVendorAccount"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.F)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStatReferBy"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.N)
                    {
                        if (((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStSalesPer"]).Visible)
                        {
                            ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbStSalesPer"]);
                        }
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.U)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbStation"].Items["rtgbProductGp3"]);
                    }
                }
                #endregion

                #region Payroll
                // In the payroll group Ctrl+Alt+T toggles the department button, not a vendor
                // account as in the other groups.
                if (rbnBase.SelectedTab.Groups.Contains("rgbPayroll"))
                {
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.R)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbRegion"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.A)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbArea"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.I)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbStation"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.L)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbLocality"]);
                    }

                    // This second chain is a separate if statement, but its keys (Y, E, D, T)
                    // differ from the first chain's (R, A, I, L). At most one payroll toggle
                    // changes per key press.
                    if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.Y)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbCountry"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.E)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbState"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.D)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbDistrict"]);
                    }
                    else if (!e.Shift && e.Control && e.Alt && e.KeyCode == Keys.T)
                    {
                        ShortKeyPressChanged((BrironexRibbonToggleButton)rbnBase.SelectedTab.Groups["rgbPayroll"].Items["rtgbDepartment"]);
                    }
                }
                #endregion
            }
        }
        #region Event
        /// <summary>
        /// Focuses the ribbon and then its first child control, if it has one, so keyboard input
        /// starts on the ribbon when the form first appears.
        /// </summary>
        private void frmReportBase_Shown(object sender, EventArgs e)
        {
            rbnBase.Focus();
            if (rbnBase.Controls.Count > 0)
            {
                rbnBase.Controls[0].Focus();
            }
        }
        /// <summary>
        /// Frees the form's objects whenever FormClosing is raised. The handler does not check
        /// e.Cancel.
        /// </summary>
        private void frmReportBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisposeObjects();
        }
        #endregion
        /// <summary>
        /// Public so other controls can share it as their MouseUp handler. The sender must be a
        /// Control, or the cast throws InvalidCastException.
        /// </summary>
        public void frmReportBase_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The menu opens at the click point, measured relative to the control that raised
                // the event.
                CTMSRptBase.Show((Control)sender, e.X, e.Y);
                // After the menu is shown, the graph, set-column and remove-row items are reset
                // from ISGraphBtn, IsSetColumn and IsRemoveRow on every right-click. This
                // overrides the toolbar-based visibility that FormLoad gave the graph and
                // set-column items.
                CTMSItemGraph.Visible = ISGraphBtn;
                CTMSItemSetColumn.Visible = IsSetColumn;
                CTMSItemRemove.Visible = IsRemoveRow;
            }
        }
    }
}

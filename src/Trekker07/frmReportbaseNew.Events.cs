/*
 * Runs the report form's start-up, closing and keyboard handling. On load, FormLoad creates the
 * web-service clients and the controls, then sets the date range, the column-list schema,
 * rights-based button states and saved parameters. It then matches context-menu visibility to the
 * ribbon buttons and binds the chart's first series. Closing disposes the form's objects only when
 * EscapeData returns true. KeyDown maps Ctrl and Alt combinations to filter, print, export, chart
 * and view actions, most of them guarded by their target control being visible and enabled.
 */
using System;
using System.Data;
using System.Windows.Forms;

using C1.Win.Olap;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Preview;
using C1.Win.C1Ribbon;
using C1.Win.C1Report;
using GeneralClass;
using SystemClass;
using wsTrekkerWinServices;
using BrironexControls;
using BaseForms;

namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {
        private void frmReportbaseNew_Load(object sender, EventArgs e)
        {
            FormLoad();
        }

        public override void DisposeObjects()
        {
            base.DisposeObjects();
        }

        /// <summary>
        /// Form Load
        /// <list type="number">
        ///        <item>Create controls</item>
        /// </list>
        /// </summary>
        public void FormLoad()
        {
            // The status layout is kept from auto-resizing and disabled while the form is set up.
            slBase.SetAutoResize(this, false);
            slBase.Enabled = false;

            //    WebServices Object Creation
            objwsGeneral = new wsGeneralService();
            objWsProduct = new wsProduct();
            objRpt = new wsReports();
            objwsSeries = new wsSeriesMaster();
            objSendMail = new wsMailService();
            //    Controls Creation
            CreateControls();
            //  
            //  Combobox And Controls event handlers
            //
            cboReportType.Control.ComboBox.SelectionChangeCommit += new BrironexComboBox.MyEventHandlerSelectedValueChanged(cboReportType_SelectionChangeCommitted);
            // DropdownList style limits the report type to values from the list, with no free
            // text.
            cboReportType.Control.ComboBox.DropDownStyle = ComboStyleEnum.DropdownList;
            
            // Chart source data and axis column names start empty; lblFooter is cleared and the
            // progress bar hidden.
            dtGraph = new DataTable();
            XAxisColumn = "";
            YAxisColumn = "";
            lblFooter.Text = "";
            pbRpt.Visible  = false;
            
            //  
            //  Date Setting On Date Control
            //
            dtpFromDate.Format = General.gblstrDateFormat;
            dtpToDate.Format = General.gblstrDateFormat;
            // If Function call From double click then date not set
            if (!IsOnDoubleClick)
            {
                dtpFromDate.Value = General.gbldtFRDate;
                // The to-date is today unless today falls after the current period's end date, in
                // which case the period end is used instead.
                dtpToDate.Value = DateTime.Today.Date <= General.gbldtCurrTODate.Date ? DateTime.Today : General.gbldtCurrTODate;
                //
                //  if Report Lock Date is set 
                if (General.gbldtRptLockDate.Date != DateTime.MinValue.Date)  
                    if (General.gbldtFRDate <= General.gbldtRptLockDate.Date)
                    {
                        dtpFromDate.Value = General.gbldtRptLockDate.Date.AddDays(1);
                    }
            }
            SetControls();
            // Grid/ Spread Columns 
            if (dtColList.Columns.Count <= 0)
            {
                dtColList.Columns.Clear();
                dtColList.Columns.Add("FieldName");
                dtColList.Columns.Add("Caption");
                dtColList.Columns.Add("FieldWidth");
                dtColList.Columns.Add("Alignment");
                dtColList.Columns.Add("Visible");
                dtColList.Columns.Add("AllowFocus");
                dtColList.Columns.Add("ColumnPosition");
                dtColList.Columns.Add("Locked");
            }
            //  Rights for Setting Buttons 
            DataRow drColumnRights = General.gbldsRights?.Tables[0].Rows.Find(1);
            if (drColumnRights != null)
            {
                // A true RightNoAccess flag disables the grid-layout ribbon button and its
                // context-menu item together.
                tsbSetGridLayout.Enabled = !BrironexConvert.ToBoolean(drColumnRights["RightNoAccess"]);
                CTMSItemSetColumn.Enabled = !BrironexConvert.ToBoolean(drColumnRights["RightNoAccess"]);
            }
            //
            //  Date Validation and controls Visibility
            //
            lblFooter.Text = "";
            //
            //  Report Seting Found
            //
            cboReportType.SelectedValue = "S";
            //
            //  User rights for e-mail and print
            //
            SetFilterLocation();
            SetFormLoad();
            // The form's Tag, read as Int64, is the key into the rights table; a true
            // RightLockPrint value enables email, export and upload, and a missing row leaves them
            // unchanged.
            drUserRights = General.gbldsRights?.Tables[0].Rows.Find(BrironexConvert.ToInt64(this.Tag));
            if (drUserRights != null)
            {
                tsbEmail.Enabled = CTMSItemEmail.Enabled = BrironexConvert.ToBoolean(drUserRights["RightLockPrint"]);
                tsbExport.Enabled = CTMSItemExport.Enabled = BrironexConvert.ToBoolean(drUserRights["RightLockPrint"]);
                rsbUpload.Enabled = BrironexConvert.ToBoolean(drUserRights["RightLockPrint"]);
            }

            //
            //  Form Toschdule Report 
            //
            if (ToScheduleReport)
            {
                // In scheduling mode the view button reads OK with K as its mnemonic, and the
                // graph button is switched off.
                btnView.Text = "O&K";
                ISGraphBtn = false;
            }
            // SetFromGrid stays on only for ViewType 'R'.
            if (ViewType != 'R')
                SetFromGrid = false;
            //
            //   SetForm
            //
            if (!IsOnDoubleClick)
                RestoreParameters();
            SetForm();
            txtSeries2.IsInteger = true;
            txtEntry2.IsInteger = true;
            //
            //  Set Form Controls 
            //
            tsbSetGridLayout.Visible = IsSetColumn;
            // Each context-menu item copies its ribbon button's visibility, so these lines must
            // follow the ribbon settings above.
            tsbSaveColumn.Visible = IsSetColumn && ViewType == 'R';
            tsbChart.Visible = ISGraphBtn;
            tsbPalette.Visible = ViewType != 'P' ? true : false;
            CTMSItemPreview.Visible = tsbPreview.Visible;
            CTMSItemPrint.Visible = tsbPrint.Visible;
            CTMSItemPrintTemplate.Visible = tsbPrintTemplate.Visible;
            CTMSItemSetColumn.Visible = tsbSetGridLayout.Visible;
            CTMSItemEmail.Visible = tsbEmail.Visible;
            CTMSItemExport.Visible = tsbExport.Visible;
            CTMSItemGraph.Visible = tsbChart.Visible;
            CTMSItemLayout.Visible = tsbSaveColumn.Visible;
            //  
            //   Grphin Options
            //  
            tsbChart.SupportedGroupSizing = SupportedGroupSizing.Ignore;
            chtBase.ContextMenuStrip = cmsChart;  
            // The first series of the chart's first group is kept as seriesForBar, so chtBase must
            // already hold at least one group with one series.
            seriesForBar = chtBase.ChartGroups[0].ChartData.SeriesList[0];
            seriesForBar.Label = "chtBase";
        }

        private void frmReportbaseNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            // DisposeObjects here only calls the base implementation.
            if (EscapeData(sender, e)) DisposeObjects();

        }

        /// <summary>
        /// On Key Short Cut Keys Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmReportbaseNew_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl shortcuts are checked before the toolbar test, so they work even when tsRptBase
            // is hidden; each needs Ctrl alone plus a visible, enabled target, and the first match
            // returns.
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.S && btnSeries.Visible && btnSeries.Enabled) { btnSeries.SetFilter(); return; }
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.N && btnSalesPerson.Visible && btnSalesPerson.Enabled) { btnSalesPerson.SetFilter(); return; }
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.E && btnCustomer.Visible && btnCustomer.Enabled) { btnCustomer_Click(sender, e); return; }
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.F && btnReferBy.Visible && btnReferBy.Enabled) { btnReferBy_Click(sender, e); return; }
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.P && btnProduct.Visible && btnProduct.Enabled) { ProductClick(); return; }
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.U && btnAccounts.Visible && btnAccounts.Enabled) { btnAccounts_Click(sender, e); return; }
            //
            //   Short Cute key On Save
            //
            if (!tsRptBase.Visible)
                return;

            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.A && tsbEmail.Visible && tsbEmail.Enabled) { EmailData(sender, e); return; } 
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.F && btnFind.Visible && btnFind.Enabled) { FindData(sender, e); return; } 
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.G && tsbSetGridLayout.Visible && tsbSetGridLayout.Enabled) { BaseSetColumns(sender, e); return; }
            // Alt+H opens a new help window on each press, with no state check.
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.H) { new ReportBase.frmHelp().Show(); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.L && tsbSaveColumn.Visible && tsbSaveColumn.Enabled) { SetGridLayOut(); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.O && tsbPrintOption.Visible && tsbPrintOption.Enabled) { SetPrintOption(); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.P && tsbPrint.Visible && tsbPrint.Enabled) { PrintData(false); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.N && tsbPrintTemplate.Visible && tsbPrintTemplate.Enabled) { PrintTemplate(); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.C && rbtnPrintChart.Visible && rbtnPrintChart.Enabled) { PrintChart(); return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.R && tsbChart.Visible && tsbChart.Enabled) { rbnBase.SelectedTab = rtabHome; tsbChart.DroppedDown = true; return; }
            // Ctrl+F reaches PrintFormat only when the Refer By shortcut above did not take it,
            // because that earlier line also handles Ctrl+F.
            if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.F && rbtnPrintFormat.Visible && rbtnPrintFormat.Enabled) { PrintFormat(false); return; }
            if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.I && rbtnPreviewFormat.Visible && rbtnPreviewFormat.Enabled) { PrintFormat(true); return; }
            // Alt+X and Alt+W do not check their button's state.
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.T && tsbExport.Visible && tsbExport.Enabled) { rbnBase.SelectedTab = rtabView; tsbExport.DroppedDown = true; return; }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.V && tsbPreview.Visible && tsbPreview.Enabled) { PrintData(true); return; } 
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.X) { BaseExit(); }
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.W) { BaseViewData(); }
            // Alt+X and Alt+W do not return, but they use different keys, so at most one of these
            // last three lines runs per key press.
            if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.U && rsbUpload.Visible && rsbUpload.Enabled) { rbnBase.SelectedTab = rtabView; rsbUpload.DroppedDown = true; } 
        }

    }
}

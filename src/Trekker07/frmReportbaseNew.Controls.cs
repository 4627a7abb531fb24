/*
 * Builds, at runtime, the content controls of the report form and adds each to the gbBase
 * container: a read-only tree flex grid for tabular reports, an OLAP analysis page, and a
 * print-preview control. Each Create method sets up its control, wires the control's events to
 * handlers defined on the form, and adds it to gbBase. The analysis setup also fills two ribbon
 * groups: rgbView gets a Grid menu of total and zero toggles, and rgb2 gets open, save, remove,
 * export and import controls. OlapGrid_SelChange then adds summary figures for a multi-cell
 * selection to the OLAP page's selection label.
 */
using System;
using System.Windows.Forms;
using GeneralClass;
using SystemClass;
using wsTrekkerWinServices;
using BrironexControls;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.Olap;
using BaseForms;

namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {
       
        private void CreateReportControls()
        {
            // The report grid is display-only, with editing and header sorting turned off and one
            // cell selected at a time; a double border marks the focused cell.
            this.fdgRpt = new BrironexFlexGrid();
            this.fdgRpt.AllowEditing = false;
            // Nodes merging lets cells in outline node rows merge across columns, so group
            // captions can span the grid.
            this.fdgRpt.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.fdgRpt.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fdgRpt.BackColor = System.Drawing.Color.White;
            this.fdgRpt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fdgRpt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fdgRpt.Name = "fdgRpt";
            // The grid starts with a single row and fixed 17-pixel row height; rows are filled in
            // when report data is loaded.
            this.fdgRpt.Rows.Count = 1;
            this.fdgRpt.Rows.DefaultSize = 17;
            this.fdgRpt.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.fdgRpt.Styles.Focus.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Double;
            this.fdgRpt.Size = new System.Drawing.Size(1004, 473);
            this.fdgRpt.TabIndex = 5;
            // The outline tree is drawn in column index 1, so expand and collapse of grouped node
            // rows happens in that column.
            this.fdgRpt.Tree.Column = 1;
            this.fdgRpt.BeforeDoubleClick += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(this.fdgRpt_BeforeDoubleClick);
            // CallDoubleClick is the BrironexFlexGrid's own event, wired alongside BeforeDoubleClick,
            // so both handlers take part in drill-down.
            this.fdgRpt.CallDoubleClick += new BrironexFlexGrid.MyEventHandlerOnDoubliCkick(this.fdgRpt_CallDoubleClick);
            this.fdgRpt.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fdgRpt_OwnerDrawCell);
            this.fdgRpt.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.fdgRpt_BeforeSort);
            this.fdgRpt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fdgRpt_MouseDown);
            this.fdgRpt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fdgRpt_MouseUp);
            //
            //   Add Controls To base
            //
            this.gbBase.Controls.Add(fdgRpt);
        }

        private void CreateAnalysisControls()
        {
            // Unlike the report grid, the analysis grid allows column dragging and sorting, and
            // its own ribbon toolbar is hidden so the form's ribbon supplies the commands.
            this.olapRpt = new BrironexOLAPPage();
            this.olapRpt.OlapEngine.ValueFields.MaxItems = -1 ;
            this.olapRpt.ToolStrip.Visible = false;
            // Tabs are renamed by index, which relies on the OLAP page holding exactly the grid
            // page first and the chart page second.
            this.olapRpt.TabControl.TabPages[0].Text = "Analysis Grid";
            this.olapRpt.TabControl.TabPages[1].Text = "Chart";
            this.olapRpt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.olapRpt.OlapGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
            this.olapRpt.OlapGrid.AllowSorting = true;
            // SelChange drives the selection count and average shown in the label, and
            // OwnerDrawCell lets the form paint analysis cells itself.
            this.olapRpt.OlapGrid.SelChange += new System.EventHandler(this.OlapGrid_SelChange);
            this.olapRpt.OlapGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.OlapGrid_OwnerDrawCell);
            //
            //   Relvent Button Creation
            //
            tsbGrid = new RibbonSplitButton("Grid",global::ReportBase.Resources.PromotionDetails);
            tsbTotalRows = new RibbonSplitButton("Total Rows");
            tsbTotalCols = new RibbonSplitButton("Total Columns");
            btnShowZeros = new BrironexRibbonToggleButton();
            btnShowZeros.Text = "Show Zeros";
            btnShowZeros.Click += new System.EventHandler(this.btnShowZeros_Click);
            btnRowGrandTotals = new BrironexRibbonToggleButton();
            btnRowGrandTotals.Text = "Grand Totals";
            btnRowGrandTotals.Click += new System.EventHandler(this.btnRowGrandTotals_Click);
            btnRowSubtotals = new BrironexRibbonToggleButton();
            btnRowSubtotals.Text = "Subtotals";
            btnRowSubtotals.Click += new System.EventHandler(this.btnRowSubtotals_Click);
            btnRowNoTotals = new BrironexRibbonToggleButton();
            btnRowNoTotals.Text = "None";
            btnRowNoTotals.Click += new System.EventHandler(this.btnRowNoTotals_Click);
            btnColGrandTotals = new BrironexRibbonToggleButton();
            btnColGrandTotals.Text = "Grand Totals";
            btnColGrandTotals.Click += new System.EventHandler(this.btnColGrandTotals_Click);
            btnColSubtotals = new BrironexRibbonToggleButton();
            btnColSubtotals.Text = "Subtotals";
            btnColSubtotals.Click += new System.EventHandler(this.btnColSubtotals_Click);
            btnColNoTotals = new BrironexRibbonToggleButton();
            btnColNoTotals.Text = "None";
            btnColNoTotals.Click += new System.EventHandler(this.btnColNoTotals_Click);
            //
            //  Add Relevent Buttons for particular Control
            //
            rgbView.Items.Add(this.tsbGrid);
            // Add order sets menu order, so the two total submenus come before Show Zeros.
            this.tsbGrid.Items.Add(this.tsbTotalRows);
            this.tsbGrid.Items.Add(this.tsbTotalCols);
            this.tsbGrid.Items.Add(this.btnShowZeros);
            this.tsbTotalRows.Items.Add(this.btnRowGrandTotals);
            this.tsbTotalRows.Items.Add(this.btnRowSubtotals);
            this.tsbTotalRows.Items.Add(this.btnRowNoTotals);
            this.tsbTotalCols.Items.Add(this.btnColGrandTotals);
            this.tsbTotalCols.Items.Add(this.btnColSubtotals);
            this.tsbTotalCols.Items.Add(this.btnColNoTotals);
            //
            //   Create Save Option
            //
            lblBlank1 = new RibbonLabel();
            lblBlank2 = new RibbonLabel();
            btnOpen = new BrironexButtonHost();
            btnOpen.Width = 60;
            btnOpen.Text = "Open";
            btnOpen.Click += new System.EventHandler(btnOpen_Click);
            btnRemove = new BrironexButtonHost();
            btnRemove.Width = 60;
            btnRemove.Text = "Remove";
            btnRemove.Click += new System.EventHandler(btnRemove_Click);
            // Saved views are chosen from cboOpen, whose BeforeDropDown handler runs each time the
            // list is opened; a name for saving is typed into txtSave.
            cboOpen = new BrironexComboBoxHost("cboOpen", "", 0, 165,true );
            cboOpen.Control.ComboBox.BeforeDropDown += new BrironexComboBox.MyEventHandlerBeforeDropDown(cboOpen_BeforeDropDown);
            txtSave = new RibbonTextBox();
            txtSave.TextAreaWidth = 160;
            btnSave = new BrironexButtonHost();
            btnSave.Width = 60;
            btnSave.Text = "Save";
            btnSave.Click += new System.EventHandler(btnSave_Click);
            btnExport = new BrironexButtonHost();
            btnExport.Width = 60;
            btnExport.Text = "Export";
            btnExport.Click += new System.EventHandler(btnExport_Click);
            btnImport = new BrironexButtonHost();
            btnImport.Width = 60;
            btnImport.Text = "Import";
            btnImport.Click += new System.EventHandler(btnImport_Click);
            // Items appear in rgb2 in the order added: combo, spacer, text box, Open, spacer,
            // Save, Remove, Export, Import.
            rgb2.Visible = true;
            rgb2.Items.Add(this.cboOpen);
            rgb2.Items.Add(this.lblBlank1);
            rgb2.Items.Add(this.txtSave);
            rgb2.Items.Add(this.btnOpen);
            rgb2.Items.Add(this.lblBlank2);
            rgb2.Items.Add(this.btnSave);
            rgb2.Items.Add(this.btnRemove);
            rgb2.Items.Add(this.btnExport);
            rgb2.Items.Add(this.btnImport);
            rgb2.Items.Add("");
            rgb2.Items.Add("");
            // Removing and then re-adding rgb2 moves it to the end of rtabHome's groups, after any
            // groups already placed there.
            rtabHome.Groups.Remove(this.rgb2); rtabHome.Groups.Add(this.rgb2);
            //
            //   Add Controls To base
            //
            this.gbBase.Controls.Add(olapRpt);
            //
            //  Rest Form Conirol Settings
            //
            this.btnFind.Visible = rbtnFind.Visible = false; 
        }

        private void CreateReportDesignerControls()
        {
            // The preview control fills gbBase with its navigation panel hidden, leaving the whole
            // area for the rendered pages.
            this.rptControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            this.rptControl.NavigationPanelVisible = false;
            this.rptControl.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            //    Add Controls To Base
            //
            this.gbBase.Controls.Add(rptControl);
        }

        /// <summary>
        /// Avarage and No of records Showing on OLAP aggregate the select data
        /// <list type="number">
        ///        <item>Calculate Average and Count of Given Records</item>
        /// </list>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OlapGrid_SelChange(object sender, EventArgs e)
        {
            // The count comes back from Aggregate as a double, and the average is held as decimal
            // after rounding.
            double _Count; decimal _Avg;
            // A single-cell selection leaves the label as the OLAP page set it; stats are only
            // added for ranges.
            if (!olapRpt.OlapGrid.Selection.IsSingleCell)
            {
                _Count = olapRpt.OlapGrid.Aggregate(AggregateEnum.Count, olapRpt.OlapGrid.Selection);
                // The average is rounded by BrironexConvert.Round before display, while the count is
                // shown unrounded.
                _Avg = BrironexConvert.Round(olapRpt.OlapGrid.Aggregate(AggregateEnum.Average, olapRpt.OlapGrid.Selection));
                // The figures are appended to the label's current text rather than replacing it;
                // for example, a selection of three numeric cells holding 2, 4 and 6 adds ", Count
                // = 3, Avgerage = 4".
                olapRpt.LabelSelection.Text = olapRpt.LabelSelection.Text + ", Count = " + BrironexConvert.ToString(_Count)+  ", Avgerage = " + BrironexConvert.ToString(_Avg);
            }
        }
    }
}

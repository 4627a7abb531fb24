/*
 * Builds the report form's ribbon from a parameter list and adds the display surfaces to gbBase.
 * CreateRibbonControls walks ParamList and creates any missing tab and group before placing each
 * visible parameter's control. Depending on the control type, it adds a product, area, station or
 * payroll group, moves and fills the shared date range group, adds a picker or filter host, or
 * creates any other type by reflection from BaseForms.dll. Report-type and transaction-type combo
 * hosts are kept in fields and wired to selection-commit handlers. The three Create…Controls
 * methods each add one surface (grid and chart, OLAP page, or print preview); CreateReportControls
 * relies on InitializeComponent having already built the chart and axis panel.
 */
using BaseForms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using Control = System.Windows.Forms.Control;
using BrironexControls;
using System;
using Trekker07.Custom_Controls;
using GeneralClass;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        /// <summary>
        /// Visible parameters are handled in ParamList order, so groups added by earlier parameters
        /// shift the insert positions used by later ones. Existing tabs, groups and items are
        /// checked first, so calling this again does not duplicate them.
        /// </summary>
        public virtual void CreateRibbonControls()
        {
            foreach (SystemClass.General.ParamStr lvParam in ParamList)
            {
                if (lvParam.Visible == true)
                {
                    // A tab is added only when the parameter names one that is not on the ribbon
                    // yet; the tab name is used both as its key and as its caption.
                    if (lvParam.RibbonTab != "" && !rbnBase.Tabs.Contains(lvParam.RibbonTab))
                    {
                        BrironexRibbonTab lvRibbonTab = new BrironexRibbonTab(lvParam.RibbonTab, lvParam.RibbonTab);
                        rbnBase.Tabs.Add(lvRibbonTab);
                    }
                    // A new group goes just before rgbView when GroupSeqNo is 0, otherwise at
                    // index GroupSeqNo; for example GroupSeqNo 2 makes it the third group of that
                    // tab.
                    if (lvParam.RibbonGroup != "" && !rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains(lvParam.RibbonGroup))
                    {
                        BrironexRibbonGroup lvRibbonGroup = new BrironexRibbonGroup(lvParam.RibbonGroup, "");
                        if (lvParam.GroupSeqNo == 0)
                        {
                            rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvRibbonGroup);
                        }
                        else
                        {
                            rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvRibbonGroup);
                        }
                    }
                    else if (lvParam.RibbonGroup != "")
                    {
                        // A group that already exists is shown again, so a group hidden earlier
                        // reappears once any visible parameter names it.
                        rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Visible = true;
                    }

                    // ControlType picks how the control is made: named ribbon groups, the shared
                    // date range, pickers, filter buttons, or any other type by reflection.
                    switch (lvParam.ControlType)
                    {
                        case "rgbProduct":
                            // These group cases do nothing when ViewType is 'A' or when a group
                            // with that name is already in the tab. Unlike the generic group step
                            // above, GroupSeqNo of zero or below puts the group before rgbView.
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbProduct")) { break; }
                            // The product, area and station groups take ReportTypeFlag in their
                            // constructor; rgbPayroll is built without it.
                            var lvrgbProduct = new rgbProduct(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbProduct);
                            }
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbProduct);
                            }
                            break;
                        case "rgbArea":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbArea")) { break; }
                            var lvrgbAreaOrg = new rgbArea(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbAreaOrg);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbAreaOrg);
                            }
                            break;
                        case "rgbAreaWp":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbAreaWp")) { break; }
                            var lvrgbAreaOrgWp = new rgbAreaWp(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbAreaOrgWp);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbAreaOrgWp);
                            }
                            break;
                        case "rgbAreaWithoutSP":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbAreaWithoutSP")) { break; }
                            var lvrgbAreaOrgWithoutSP = new rgbAreaWithoutSP(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbAreaOrgWithoutSP);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbAreaOrgWithoutSP);
                            }
                            break;
                        case "rgbStation":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbStation")) { break; }
                            var lvrgbStation = new rgbStation(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbStation);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbStation);
                            }
                            break;
                        case "rgbStationWp":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbStationWp")) { break; }
                            var lvrgbStationWp = new rgbStationWp(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbStationWp);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbStationWp);
                            }
                            break;
                        case "rgbStationWithoutSP":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbStationWithoutSP")) { break; }
                            var lvrgbStationWithoutSP = new rgbStationWithoutSP(ReportTypeFlag);
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbStationWithoutSP);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbStationWithoutSP);
                            }
                            break;
                        case "rgbPayroll":
                            if (ViewType == 'A' || rbnBase.Tabs[lvParam.RibbonTab].Groups.Contains("rgbPayroll")) { break; }
                            var lvrgbPayroll = new rgbPayroll();
                            if (lvParam.GroupSeqNo <= 0)
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(rbnBase.Tabs[lvParam.RibbonTab].Groups.IndexOf(rgbView), lvrgbPayroll);
                            else
                            {
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(lvParam.GroupSeqNo, lvrgbPayroll);
                            }
                            break;
                        case "DateRange":
                            // lvFlag records whether the date range group was already showing, so
                            // its default dates are set only the first time it is made visible.
                            Boolean lvFlag = rgbDateRange.Visible;
                            rgbDateRange.Visible = true;
                            // The one rgbDateRange group is moved to the front of the parameter's
                            // tab if it currently sits on another tab.
                            if (rgbDateRange.Tab != null && rgbDateRange.Tab.Name != lvParam.RibbonTab)
                            {
                                rgbDateRange.Tab.Groups.Remove(rgbDateRange);
                                rbnBase.Tabs[lvParam.RibbonTab].Groups.Insert(0, rgbDateRange);
                            }
                            if (lvFlag) { break; }
                            // The from-date comes from DefaultValue when one is given. Otherwise
                            // it takes the global from-date, except when IsOnDoubleClick is set,
                            // in which case the current value is kept.
                            if (lvParam.DefaultValue != null)
                            {
                                dtpFromDate.Value = BrironexConvert.ToDateTime(lvParam.DefaultValue);
                            }
                            else if (IsOnDoubleClick == false)
                            {
                                dtpFromDate.Value = SystemClass.General.gbldtFRDate;
                            }
                            // When a report lock date is set (not DateTime.MinValue), a from-date
                            // on or before it is moved to the next day. For example, with the lock
                            // date on the 31st, a from-date of the 15th becomes the 1st of the
                            // next month.
                            if (SystemClass.General.gbldtRptLockDate.Date != DateTime.MinValue.Date && BrironexConvert.ToDateTime(dtpFromDate.Value).Date <= SystemClass.General.gbldtRptLockDate.Date)
                            {
                                dtpFromDate.Value = SystemClass.General.gbldtRptLockDate.Date.AddDays(1);
                            }
                            // The to-date is today, capped at gbldtCurrTODate; if today is later
                            // than that date, the cap is used.
                            dtpToDate.Value = DateTime.Today.Date <= SystemClass.General.gbldtCurrTODate.Date ? DateTime.Today : SystemClass.General.gbldtCurrTODate;
                            break;
                        case "DateTimePicker":
                            // A date picker is added only if the group has no item with this
                            // ControlName yet; DefaultValue is converted to a DateTime when
                            // present.
                            if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Contains(lvParam.ControlName)) { break; }
                            BrironexRibbonDatePicker lvDateTimePicker = new BrironexRibbonDatePicker(lvParam.ControlName, lvParam.Label, lvParam.LabelWidth, lvParam.ControlWidth);
                            rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Add(lvDateTimePicker);
                            if (lvParam.DefaultValue != null)
                            {
                                lvDateTimePicker.Value = BrironexConvert.ToDateTime(lvParam.DefaultValue);
                            }
                            break;
                        case "TimePicker":
                            if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Contains(lvParam.ControlName)) { break; }
                            BrironexRibbonTimePicker lvTimePicker = new BrironexRibbonTimePicker(lvParam.ControlName, lvParam.Label, lvParam.LabelWidth, lvParam.ControlWidth);
                            rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Add(lvTimePicker);
                            if (lvParam.DefaultValue != null)
                            {
                                // DefaultValue is read as hours after midnight, so 8.5 gives a
                                // TimeOfDay of 08:30:00.
                                lvTimePicker.Value = DateTime.Now.Date.AddHours(BrironexConvert.ToDouble(lvParam.DefaultValue)).TimeOfDay;
                            }
                            break;
                        case "btnSeriesFilter":
                            if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Contains(lvParam.ControlName)) { break; }
                            // The series filter host is stored in btnSeries, so a later parameter
                            // of this type replaces the field's reference.
                            btnSeries = new btnSeriesFilterHost(lvParam.ControlName, lvParam.Label, lvParam.LabelWidth, lvParam.ControlWidth);
                            rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Add(btnSeries);
                            break;
                        case "btnProductFilter":
                            if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Contains(lvParam.ControlName)) { break; }
                            // The product filter host is likewise kept in the btnProductFilter
                            // field.
                            btnProductFilter = new btnProductFilterHost(lvParam.ControlName, lvParam.Label, lvParam.LabelWidth, lvParam.ControlWidth);
                            rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Add(btnProductFilter);
                            break;
                        default:
                            // These four arguments are passed in this order to the host type's
                            // constructor by CreateInstance below.
                            var lvCustomControl = new object[] { lvParam.ControlName, lvParam.Label, lvParam.LabelWidth, lvParam.ControlWidth };
                            // The assembly is loaded from the application's startup folder on
                            // every default-case parameter.
                            System.Reflection.Assembly lvasm = System.Reflection.Assembly.LoadFrom(System.Windows.Forms.Application.StartupPath + "\\BaseForms.dll");
                            Boolean lvCreateControl = true;
                            int lvControlIndex = -1;
                            // An item with the same name is kept when it is already the wanted
                            // host type. Otherwise its position is recorded and it is removed, so
                            // the new host takes over the same slot.
                            if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Contains(lvParam.ControlName))
                            {
                                if (rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items[lvParam.ControlName].GetType().ToString() == "Trekker07.Custom_Controls." + lvParam.ControlType + "Host")
                                {
                                    lvCreateControl = false;
                                }
                                else
                                {
                                    lvControlIndex = rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.IndexOf(rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items[lvParam.ControlName]);
                                    rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Remove(rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items[lvParam.ControlName]);
                                }
                            }
                            if (lvCreateControl)
                            {
                                // The type name is the ControlType with "Host" appended, in the
                                // Trekker07.Custom_Controls namespace, matched ignoring case. The
                                // cast requires the created type to derive from
                                // BrironexRibbonControlHost.
                                BrironexRibbonControlHost lvControl = (BrironexRibbonControlHost)lvasm.CreateInstance("Trekker07.Custom_Controls." + lvParam.ControlType + "Host", true, System.Reflection.BindingFlags.Default, null, lvCustomControl, null, null);
                                lvControl.Control.TabIndex = lvParam.TabIndex;
                                // lvControlIndex stays -1 unless an item of another type was
                                // removed; in that case the new host goes back into that item's
                                // place instead of at the end.
                                if (lvControlIndex == -1)
                                {
                                    rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Add(lvControl);
                                }
                                else
                                {
                                    rbnBase.Tabs[lvParam.RibbonTab].Groups[lvParam.RibbonGroup].Items.Insert(lvControlIndex, lvControl);
                                }
                                // The report type and transaction type combos are taken up with or
                                // without a default value.
                                if (lvParam.DefaultValue != null || lvControl.GetType().BaseType == typeof(BrironexComboBoxHost))
                                {
                                    // Only the direct base class is compared, so a host derived
                                    // from BrironexComboBoxHost through another class is not
                                    // treated as a combo here.
                                    if (lvControl.GetType().BaseType == typeof(BrironexComboBoxHost))
                                    {
                                        BrironexComboBoxHost lvCombo = (BrironexComboBoxHost)lvControl;
                                        if (lvParam.DefaultValue != null)
                                        {
                                            // SetDropDown is called before the default is
                                            // assigned, and only when a default exists; a combo
                                            // with no default keeps its own selection.
                                            lvCombo.SetDropDown();
                                            lvCombo.SelectedValue = lvParam.DefaultValue;
                                        }
                                        if (lvControl.GetType() == typeof(cboReportTypeHost) || lvControl.GetType() == typeof(cboReportTypeExtHost) || lvControl.GetType() == typeof(cboSumDtlHost))
                                        {
                                            // Any of these three host types becomes cboReportType;
                                            // if several appear in ParamList, the last one wins.
                                            cboReportType = (BrironexComboBoxHost)lvControl;
                                        }
                                        else if (lvControl.GetType() == typeof(cboTranTypeHost) || lvControl.GetType() == typeof(cboTranTypePurchaseHost) || lvControl.GetType() == typeof(cboTranTypeSalesHost))
                                        {
                                            // The inner combo is taken from Controls[1] of the
                                            // hosted control and wired to the selection-commit
                                            // handler. Each new host gets its own subscription.
                                            cboTranType = (BrironexComboBoxHost)lvControl;
                                            ((BrironexComboBox)(cboTranType.Control.Controls[1])).SelectionChangeCommit += frmReportBase_SelectionChangeCommit;
                                        }
                                        else if (lvControl.GetType() == typeof(cboTranTypePurchaseDtlHost) || lvControl.GetType() == typeof(cboTranTypeSalesDtlHost))
                                        {
                                            // Detail transaction-type hosts are kept apart in
                                            // cboTranTypeDtl and use their own commit handler.
                                            cboTranTypeDtl = (BrironexComboBoxHost)lvControl;
                                            ((BrironexComboBox)(cboTranTypeDtl.Control.Controls[1])).SelectionChangeCommit += frmReportBase_SelectionChangeCommitDtl;
                                        }
                                    }
                                    else if (lvControl.GetType().BaseType == typeof(BrironexCheckBoxHost))
                                    {
                                        // Check box, radio button and text box hosts are reached
                                        // only when DefaultValue is not null, since only combos
                                        // pass the outer test without one.
                                        BrironexCheckBoxHost lvCheckBox = (BrironexCheckBoxHost)lvControl;
                                        lvCheckBox.Checked = BrironexConvert.ToBoolean(lvParam.DefaultValue);
                                    }
                                    else if (lvControl.GetType().BaseType == typeof(BrironexRadioButtonHost))
                                    {
                                        BrironexRadioButtonHost lvRadioButton = (BrironexRadioButtonHost)lvControl;
                                        lvRadioButton.Checked = BrironexConvert.ToBoolean(lvParam.DefaultValue);
                                    }
                                    else if (lvControl.GetType() == typeof(AmountBoxHost) || lvControl.GetType() == typeof(IntTextBoxHost) || lvControl.GetType().BaseType == typeof(BrironexTextBoxHost))
                                    {
                                        BrironexTextBoxHost lvTextBox = (BrironexTextBoxHost)lvControl;
                                        lvTextBox.Text = BrironexConvert.ToString(lvParam.DefaultValue);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

       /// <summary>
       /// Adds the hidden chart and the hidden axis panel from InitializeComponent to gbBase, then
       /// builds the report grid and adds it last.
       /// </summary>
       private void CreateReportControls()
        {
            //
            // gbBase
            //
            gbBase.Controls.Add(chtBase);
            // The axis panel's controls are added here rather than in InitializeComponent, which
            // only sets their layout and events.
            gbChartParameter.Controls.Add(cboYAxis);
            gbChartParameter.Controls.Add(btnAll);
            gbChartParameter.Controls.Add(cboXAxis);
            gbChartParameter.Controls.Add(btnPrevious);
            gbChartParameter.Controls.Add(lblXAxis);
            gbChartParameter.Controls.Add(btnNext);
            gbChartParameter.Controls.Add(lblYAxis);
            gbBase.Controls.Add(gbChartParameter);
            gbChartParameter.Controls.Add(btnRestoreAxis);
            gbChartParameter.Controls.Add(btnSaveChartAxis);
            //
            // cboXAxis
            //
            cboXAxis.ColumnHeaders = false;
            //
            // cboYAxis
            //
            cboYAxis.ColumnHeaders = false;

            // The grid is created fresh on each call and assigned to fdgRpt.
            fdgRpt = new BrironexControls.BrironexFlexGrid();
            // Editing and sorting are off, merging follows tree nodes, and the tree is drawn in
            // column 1.
            fdgRpt.AllowEditing = false;
            fdgRpt.AllowMerging = AllowMergingEnum.Nodes;
            fdgRpt.AllowSorting = AllowSortingEnum.None;
            fdgRpt.BackColor = System.Drawing.Color.White;
            fdgRpt.Dock = System.Windows.Forms.DockStyle.Fill;
            fdgRpt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            fdgRpt.Name = "fdgRpt";
            // Rows.Count of 1 leaves only the fixed header row until data is loaded.
            fdgRpt.Rows.Count = 1;
            fdgRpt.Rows.DefaultSize = 17;
            fdgRpt.SelectionMode = SelectionModeEnum.Cell;
            fdgRpt.Styles.Focus.Border.Style = BorderStyleEnum.Double;
            fdgRpt.Size = new System.Drawing.Size(1004, 473);
            fdgRpt.TabIndex = 5;
            fdgRpt.Tree.Column = 1;
            fdgRpt.BeforeDoubleClick += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(fdgRpt_BeforeDoubleClick);
            fdgRpt.CallDoubleClick += fdgRpt_CallDoubleClick;
            fdgRpt.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(fdgRpt_OwnerDrawCell);
            fdgRpt.BeforeSort += fdgRpt_BeforeSort;
            fdgRpt.MouseDown += new System.Windows.Forms.MouseEventHandler(fdgRpt_MouseDown);
            fdgRpt.MouseUp += new System.Windows.Forms.MouseEventHandler(fdgRpt_MouseUp);
            // Filtering is on even though sorting is off; AfterFilter lets the form react to each
            // filter change.
            fdgRpt.AllowFiltering = true;
            fdgRpt.AfterFilter += new EventHandler(fdgRpt_AfterFilter);
            gbBase.Controls.Add(fdgRpt);
        }

        /// <summary>
        /// Builds the OLAP page for analysis view. The grid, chart tab and engine are set up before
        /// the page is added to gbBase.
        /// </summary>
        private void CreateAnalysisControls()
        {
            olapRpt = new BrironexOLAPPage();
            // MaxItems is set to -1 on the engine's value fields.
            olapRpt.OlapEngine.ValueFields.MaxItems = -1;
            olapRpt.ToolStrip.Visible = false;
            // The first two tab pages are renamed, so the page must have at least a grid tab and a
            // chart tab.
            olapRpt.TabControl.TabPages[0].Text = "Analysis Grid";
            olapRpt.TabControl.TabPages[1].Text = "Chart";
            olapRpt.OlapGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(OlapGrid_OwnerDrawCell);
            olapRpt.Dock = System.Windows.Forms.DockStyle.Fill;
            olapRpt.OlapGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
            olapRpt.OlapGrid.AllowSorting = true;
            // OlapGrid_SelChange and OlapGrid_OwnerDrawCell hook the form into the analysis grid's
            // selection and cell drawing; column dragging and sorting stay enabled.
            olapRpt.OlapGrid.SelChange += new EventHandler(OlapGrid_SelChange);
            gbBase.Controls.Add(olapRpt);
            // In this view the ribbon's Find button is hidden.
            rbtnFind.Visible = false;
        }

        /// <summary>
        /// Adds a print preview filling gbBase at actual size, with the navigation panel hidden.
        /// </summary>
        private void CreateReportDesignerControls()
        {
            rptControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            rptControl.NavigationPanelVisible = false;
            rptControl.Dock = System.Windows.Forms.DockStyle.Fill;
            rptControl.PreviewPane.ZoomMode = ZoomModeEnum.ActualSize;
            gbBase.Controls.Add(rptControl);
        }

        /// <summary>
        /// Only forwards to the base form's cleanup; the controls created here get no extra
        /// disposal step in this override.
        /// </summary>
        public override void DisposeObjects()
        {
            base.DisposeObjects();
        }

        /// <summary>
        /// The Load handler attached in InitializeComponent hands all startup work to FormLoad.
        /// </summary>
        private void frmReportBase_Load(object sender, EventArgs e)
        {
            FormLoad();
        }
    }
}

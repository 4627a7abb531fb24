/*
 * Turns the report form's ribbon controls into a positional parameter array and a list of group-by
 * column names, then lays out a C1FlexGrid with hidden group columns, an outline tree, group
 * subtotals and grand totals. GetControlValues fills ValueArray and GroupList. SetOrderByString
 * reads both of these, so it depends on the state GetControlValues leaves, and SetColumnString
 * builds a column list from ColumnList. The GroupData overloads rebuild the grid's subtotal rows,
 * set IsGrouped, and can switch merging to Spill. SetGridColProperties copies column sequence and
 * width from a layout string into ColumnList, and the handlers route double-clicks and
 * right-clicks on the report grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using GeneralClass;
using BrironexControls;
using Trekker07.Custom_Controls;
using static SystemClass.General;
using wsTrekkerWinServices;
namespace ReportBase
{
    public partial class frmReportBase
    {
        /// <summary>
        /// Lets to Fill the Rest the Parameters and Report Gridcolumns that fits in a Form.
        /// </summary>

        public virtual void GetControlValues()
        {
            // A fresh array on every call means a slot that no branch below writes stays null.
            ValueArray = new object[ParamCount];
            // GroupList starts each call from PGroupOn, and copying stops at its first null entry,
            // so later entries are dropped.
            GroupList.Clear();
            if (PGroupOn != null)
                if (PGroupOn.Length > 0)
                {
                    foreach (string GroupValue in PGroupOn)
                    {
                        if (GroupValue == null)
                        {
                            break;
                        }
                        GroupList.Add(GroupValue);
                    }
                }

            // Each parameter writes into ValueArray at its own ValueSeq, and some types write more
            // than one slot. The switch is on the control type name, not on the control name.
            foreach (ParamStr ParamValue in ParamList)
            {
                switch (ParamValue.ControlType)
                {
                    case "rgbProduct":
                        // In view type 'A' the ribbon toggle groups add nothing. In any other
                        // view, the toggle-button names of the ribbon group with the same name on
                        // the selected tab are appended to GroupList, and no ValueArray slot is
                        // written. The same pattern repeats for each rgb case below.
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbProduct"]).ToggleButtonList);
                        break;
                    case "rgbArea":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbArea"]).ToggleButtonList);
                        break;
                    case "rgbAreaWp":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbAreaWp"]).ToggleButtonList);
                        break;
                    case "rgbAreaWithoutSP":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbAreaWithoutSP"]).ToggleButtonList);
                        break;
                    case "rgbStation":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbStation"]).ToggleButtonList);
                        break;
                    case "rgbStationWp":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbStationWp"]).ToggleButtonList);
                        break;
                    case "rgbStationWithoutSP":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbStationWithoutSP"]).ToggleButtonList);
                        break;
                    case "rgbPayroll":
                        if (ViewType == 'A')
                        {
                            continue;
                        }
                        GroupList.AddRange(((rgbToggleButtonGroup)rbnBase.SelectedTab.Groups["rgbPayroll"]).ToggleButtonList);
                        break;
                    // A date range takes two consecutive slots: the from date goes at ValueSeq and
                    // the to date at ValueSeq + 1. Only the date part is kept, and an empty picker
                    // becomes DBNull.
                    case "DateRange":
                        if (!dtpFromDate.ValueIsNull)
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToDateTime(dtpFromDate.Value).Date;
                        else
                            ValueArray[ParamValue.ValueSeq] = System.DBNull.Value;
                        if (!dtpToDate.ValueIsNull)
                            ValueArray[ParamValue.ValueSeq + 1] = BrironexConvert.ToDateTime(dtpToDate.Value).Date;
                        else
                            ValueArray[ParamValue.ValueSeq + 1] = System.DBNull.Value;
                        break;
                    // The picker is found by RibbonGroup and ControlName on the currently selected
                    // tab, so that tab must hold the group.
                    case "DateTimePicker":
                        if (!((BrironexRibbonDatePicker)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]).ValueIsNull)
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToDateTime(((BrironexRibbonDatePicker)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]).Value).Date;
                        else
                            ValueArray[ParamValue.ValueSeq] = System.DBNull.Value;
                        break;
                    // The time is passed on as a string, not as a DateTime, and an empty picker
                    // gives DBNull.
                    case "TimePicker":
                        if (!((BrironexRibbonTimePicker)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]).ValueIsNull)
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToString(((BrironexRibbonTimePicker)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]).Value);
                        else
                            ValueArray[ParamValue.ValueSeq] = System.DBNull.Value;
                        break;
                    default:
                        // A host that returns several selected values spreads them over
                        // consecutive slots. For example, three values at ValueSeq 4 fill slots 4,
                        // 5 and 6. The continue then skips the single-value handling below.
                        object[] Values = ((BrironexRibbonControlHost)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]).GetSelectedValues();
                        if (Values != null)
                            if (Values.Length > 0)
                            {
                                int i = 0;
                                foreach (object value in Values)
                                {
                                    ValueArray[ParamValue.ValueSeq + i] = value;
                                    i++;
                                }
                                continue;
                            }
                        BrironexRibbonControlHost ctrlHost = ((BrironexRibbonControlHost)rbnBase.SelectedTab.Groups[ParamValue.RibbonGroup].Items[ParamValue.ControlName]);

                        // These tests use the host's direct base type, so a class two levels below
                        // BrironexComboBoxHost matches none of the branches and leaves its slot
                        // null.
                        if (ctrlHost.GetType().BaseType == typeof(BrironexComboBoxHost))
                        {
                            // The declared DataType string chooses the conversion. A name that
                            // Type.GetType does not resolve gives null and falls through to the
                            // raw SelectedValue.
                            if (Type.GetType(ParamValue.DataType) == typeof(char))
                            {
                                ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToChar(((BrironexComboBoxHost)ctrlHost).SelectedValue);
                            }
                            else if (Type.GetType(ParamValue.DataType) == typeof(Int64))
                            {
                                ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToInt64(((BrironexComboBoxHost)ctrlHost).SelectedValue);
                            }
                            else if (Type.GetType(ParamValue.DataType) == typeof(string))
                            {
                                ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToString(((BrironexComboBoxHost)ctrlHost).SelectedValue);
                            }
                            else
                                ValueArray[ParamValue.ValueSeq] = ((BrironexComboBoxHost)ctrlHost).SelectedValue;
                        }
                        else if (ctrlHost.GetType().BaseType == typeof(BrironexCheckBoxHost))
                        {
                            ValueArray[ParamValue.ValueSeq] = ((BrironexCheckBoxHost)ctrlHost).Checked;
                        }
                        else if (ctrlHost.GetType() == typeof(AmountBoxHost))
                        {
                            // AmountBoxHost and IntTextBoxHost are matched by exact type ahead of
                            // the general text-box branch. If either has BrironexTextBoxHost as
                            // its direct base, this order is what gives it a numeric value instead
                            // of a string.
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToDecimal(((BrironexTextBoxHost)ctrlHost).Text);
                        }
                        else if (ctrlHost.GetType() == typeof(IntTextBoxHost))
                        {
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToInt64(((BrironexTextBoxHost)ctrlHost).Text);
                        }
                        else if (ctrlHost.GetType().BaseType == typeof(BrironexTextBoxHost))
                        {
                            ValueArray[ParamValue.ValueSeq] = BrironexConvert.ToString(((BrironexTextBoxHost)ctrlHost).Text);
                        }
                        else if (ctrlHost.GetType().BaseType == typeof(BrironexRadioButtonHost))
                        {
                            ValueArray[ParamValue.ValueSeq] = ((BrironexRadioButtonHost)ctrlHost).Checked;
                        }
                        // A host type matched by no branch leaves its slot at null, not DBNull.
                        break;
                }
            }
        }
        /// <summary>
        /// Builds the field list from columns that are visible or mandatory, each followed by a
        /// comma. For example, visible A, hidden mandatory B and hidden C give "A,B,". An empty
        /// ColumnList gives "".
        /// </summary>
        public virtual string SetColumnString()
        {

            string ColumnStr = "";
            foreach (ColumnStr WrkColumn in ColumnList)
            {
                if (WrkColumn.Visible || WrkColumn.IsMandatory)
                {
                    ColumnStr = ColumnStr + WrkColumn.FieldName + ",";
                }
            }
            return ColumnStr;
        }
        /// <summary>
        /// Returns GroupList joined with commas for ordering. When ColumnStrPos is set, it also
        /// puts each group column in front of the column-list parameter held in ValueArray.
        /// </summary>
        public virtual string SetOrderByString()
        {
            string OrderByStr = "";
            string ColumnStr = "";
            // A negative ColumnStrPos means no parameter holds the column list, and ValueArray is
            // left untouched.
            if (ColumnStrPos >= 0)
            {
                ColumnStr = BrironexConvert.ToString(ValueArray[ColumnStrPos]);
            }
            foreach (string GroupValue in GroupList)
            {
                OrderByStr = (OrderByStr == string.Empty ? "" : OrderByStr + ",")
                                  + GroupValue;
                // The test is a plain substring match against the whole list. Each missing group
                // is put in front. For example, groups Area and Station with "Qty," give
                // "Area,Qty," and then "Station,Area,Qty,".
                if (!ColumnStr.Contains(GroupValue))
                {
                    ColumnStr = GroupValue + "," + ColumnStr;
                }
            }
            if (ColumnStrPos >= 0)
            {
                ValueArray[ColumnStrPos] = ColumnStr;
            }
            return OrderByStr;
        }
        /// <summary>
        /// Rebuilds grouping on the grid from GroupList plus GroupOn, using the ShowTotal and
        /// ShowGrandTotal flags in ColumnList. Any earlier tree and subtotal rows are cleared
        /// first.
        /// </summary>
        public virtual void GroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg)
        {

            #region original code

            // The "{0}" caption lets each subtotal row show its own group value.
            string SubTotalGroupOn = "{0}";
            List<ColumnStr> TotalColumns = null, GrandTotalColumns = null;
            if (ColumnList != null)
            {
                // Without a ColumnList, both lists stay null: no sums are added and no grand total
                // is added.
                TotalColumns = ColumnList.FindAll(x => (x.ShowTotal == true));
                GrandTotalColumns = ColumnList.FindAll(x => (x.ShowGrandTotal == true));
            }
            fdg.Tree.Clear();
            fdg.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar;
            fdg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);
            // GroupOn entries are appended only if they are not already in GroupList, and copying
            // stops at the first null.
            if (GroupOn != null && GroupOn.Length > 0)
            {
                foreach (string GroupValue in GroupOn)
                {
                    if (GroupValue == null)
                    {
                        break;
                    }
                    if (!GroupList.Contains(GroupValue))
                    {
                        GroupList.Add(GroupValue);
                    }
                }
            }
            // SubTotalPos 1 puts subtotals below the data, and any other positive value puts them
            // above. Only a zero or negative SubTotalPos lets the first group decide, and it also
            // sets IsGrouped and IsPrintGroupWsReq.
            if (SubTotalPos > 0)
            {
                fdg.SubtotalPosition = SubTotalPos == 1 ? C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData : C1.Win.C1FlexGrid.SubtotalPositionEnum.AboveData;
            }
            else if (GroupList.Count > 0)
            {
                if (GroupList[0] != null)
                {
                    // Subtotals go above the data only when the first group is a real grid column.
                    // Otherwise they go below.
                    fdg.SubtotalPosition = fdg.Cols.Contains(BrironexConvert.ToString(GroupList[0])) ? C1.Win.C1FlexGrid.SubtotalPositionEnum.AboveData : C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
                    IsPrintGroupWsReq = true;
                    IsGrouped = true;
                }
                else
                {
                    fdg.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
                }
            }
            else
            {
                fdg.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            }
            //Move Column to the Left
            int k = 1;
            // counter becomes the outline level of each group that actually exists in the grid.
            int counter = 0;
            fdg.BeginUpdate();
            // Group columns are moved to positions 1, 2, … in GroupList order and hidden. Names
            // that are not grid columns are skipped, so positions stay consecutive.
            foreach (string GroupValue in GroupList)
            {
                if (fdg.Cols.Contains(GroupValue))
                {
                    fdg.Cols[GroupValue].Move(k);
                    fdg.Cols[GroupValue].Visible = false;
                    k++;
                }
            }
            fdg.EndUpdate();
            if (fdg.LeftCol >= 0)
            {
                // When the column at LeftCol holds numbers, the last group column is made visible
                // again.
                if (fdg.Cols[fdg.LeftCol].DataType == typeof(decimal) || fdg.Cols[fdg.LeftCol].DataType == typeof(int) || fdg.Cols[fdg.LeftCol].DataType == typeof(Int64))
                {
                    if (GroupList.Count > 0)
                    {
                        string strColumn = BrironexConvert.ToString(GroupList[GroupList.Count - 1]);
                        if (fdg.Cols.Contains(strColumn))
                        {
                            if (!fdg.Cols[strColumn].Visible)
                            {
                                fdg.Cols[strColumn].Visible = true;
                            }
                        }
                    }
                }
            }
            if (TotalColumns != null)
            {
                if (TotalColumns.Count > 0)
                {
                    // The tree is drawn in the column at LeftCol only when some column asks for
                    // group totals.
                    fdg.Tree.Column = fdg.LeftCol;
                }

            }

            // PostGroupData runs after the column moves and the tree column choice but before any
            // subtotal rows exist, so an override can still change both.
            PostGroupData(fdg);
            if (fdg.Tree.Column >= 0)
            {
                // The tree column is widened to at least 100 so that the outline buttons and
                // captions fit.
                if (fdg.Cols[fdg.Tree.Column].WidthDisplay < 100)
                {
                    fdg.Cols[fdg.Tree.Column].WidthDisplay = 100;
                }
            }
            fdg.BeginUpdate();
            //Add Group Total
            foreach (string GroupValue in GroupList)
            {
                // A null group is skipped, but an empty name ends the loop, so later groups get no
                // subtotals.
                if (GroupValue != null)
                {
                    if (GroupValue != "")
                    {
                        if (fdg.Cols.Contains(GroupValue))
                        {
                            if (TotalColumns == null || TotalColumns.Count == 0)
                            {
                                // With no total columns, each group still gets a header row
                                // through AggregateEnum.None.
                                fdg.Subtotal(AggregateEnum.None, counter + 1, GroupValue, "", SubTotalGroupOn);
                            }
                            else
                            {
                                foreach (ColumnStr WrkColumn in TotalColumns)
                                {
                                    if (fdg.Cols.Contains(WrkColumn.FieldName))
                                    {
                                        if (fdg.Cols[WrkColumn.FieldName].Visible)
                                        {
                                            // One Sum row is added per group for each visible
                                            // total column, all at the same level. Hidden total
                                            // columns are left out.
                                            fdg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, counter + 1, GroupValue, WrkColumn.FieldName, SubTotalGroupOn);
                                        }
                                    }
                                }
                            }
                            // Levels count only groups found in the grid. For example, groups
                            // Area, Missing and Station get levels 1 and 2.
                            counter++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            //Grand total
            fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.None;
            // Merging stays off while subtotal rows are added, and it becomes Spill only when the
            // grid is grouped. With no column list there are no grand totals.
            foreach (ColumnStr WrkColumn in GrandTotalColumns ?? new List<ColumnStr>())
            {
                if (fdg.Cols.Contains(WrkColumn.FieldName))
                {
                    // Grand totals use level 0 and group on column -1, so they span the whole
                    // grid. If the first group column's caption is "Area", the label is "All
                    // Areas"; otherwise it is "Grand Total".
                    fdg.Subtotal(AggregateEnum.Sum, 0, -1, fdg.Cols[WrkColumn.FieldName].SafeIndex, GroupList.Count > 0 ? (GroupList[0] != null ? (fdg.Cols.Contains(BrironexConvert.ToString(GroupList[0])) ? "All " + fdg.Cols[BrironexConvert.ToString(GroupList[0])].Caption + "s" : "Grand Total") : "Grand Total") : "Grand Total"); ;
                }
            }
            if (IsGrouped)
            {
                fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            }
            fdg.Visible = true;
            fdg.EndUpdate();
            #endregion
            
        }
        #region OverRided
        /// <summary>
        /// Adds only grand-total Sum rows, at the bottom, with no group levels and no outline
        /// buttons. The tree is placed in the first visible column from index 1 on.
        /// </summary>
        public virtual void GroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg, string[] GrandtotalOn)
        {
            // Clearing Tag drops any group list that the six-argument overload stored there.
            fdg.Tag = null;
            fdg.Tree.Clear();
            fdg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);
            fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.None;
            for (int i = 1; i < fdg.Cols.Count; i++)
            {
                if (fdg.Cols[i].Visible)
                {
                    fdg.Tree.Column = fdg.Cols[i].SafeIndex;
                    break;
                }
            }

            // Any non-empty array sets IsGrouped, even when none of its names is a grid column.
            if (GrandtotalOn.Length != 0)
            {
                IsGrouped = true;
            }
            fdg.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.None;

            fdg.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            foreach (string GroupValue in GrandtotalOn)
            {
                if (GroupValue != null)
                {
                    if (fdg.Cols.Contains(GroupValue))
                    {
                        fdg.Subtotal(AggregateEnum.Sum, 0, -1, fdg.Cols[GroupValue].SafeIndex, "Grand Total");
                    }
                }
            }
            // Unlike the other overloads, this one turns Spill merging on whether or not IsGrouped
            // is set.
            fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
        }

        /// <summary>
        /// Groups by the given column names. totalOn names the columns summed per group, and
        /// GrandtotalOn names the grand-total columns, which are used only when IsGrandTotal is
        /// set. ShowGroupColumnAt chooses the tree column.
        /// </summary>
        public void GroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg, string[] GroupedColumns, string ShowGroupColumnAt, string[] totalOn, string[] GrandtotalOn, bool IsGrandTotal)
        {
            string SubTotalGroupOn = "{0}";
            fdg.Tree.Clear();
            fdg.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar;
            fdg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);
            // Any grouping puts subtotals above the data and sets both flags, without checking
            // that the names are grid columns.
            if (GroupedColumns.Length > 0)
            {
                fdg.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.AboveData;
                IsPrintGroupWsReq = true;
                IsGrouped = true;
            }
            else
            {
                fdg.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            }

            fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.None;

            if (ShowGroupColumnAt != "")
            {
                fdg.Tree.Column = fdg.Cols[ShowGroupColumnAt].SafeIndex;
            }

            int counter = 0;
            foreach (string GroupValue in GroupedColumns)
            {
                if (GroupValue != null)
                {
                    if (GroupValue != "")
                    {
                        // A null totalOn gives header-only group rows. A non-null array sums only
                        // the visible columns it names.
                        if (totalOn == null)
                        {
                            fdg.Subtotal(AggregateEnum.None, counter + 1, GroupValue, "", SubTotalGroupOn);
                        }
                        else
                        {
                            foreach (string WrkColumn in totalOn)
                            {
                                if (WrkColumn != null)
                                {
                                    if (fdg.Cols.Contains(WrkColumn))
                                    {
                                        if (fdg.Cols[WrkColumn].Visible)
                                        {
                                            fdg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, counter + 1, GroupValue, WrkColumn, SubTotalGroupOn);
                                        }
                                    }
                                }
                            }
                        }
                        // Each grouped name is indexed directly, so it has to be a grid column. It
                        // is hidden once its subtotal rows are added.
                        fdg.Cols[GroupValue].Visible = false;
                        // Null and empty names are skipped without ending the loop, so counter is
                        // the number of non-empty group names.
                        counter++;
                    }
                }
            }
            if (GroupedColumns.Length > 0)
            {
                // Tag keeps the grouped names for later use. A schedule report passes one more
                // level to Tree.Show than an ordinary view.
                if (ScheduleReport)
                {
                    fdg.Tag = GroupedColumns;
                    fdg.Tree.Show(counter + 1);
                }
                else
                {
                    fdg.Tag = GroupedColumns;
                    fdg.Tree.Show(counter);
                }
            }
            if (IsGrandTotal)
            {
                foreach (string GroupValue in GrandtotalOn)
                {
                    if (GroupValue != null)
                    {
                        if (fdg.Cols.Contains(GroupValue))
                        {
                            // Only the grand total is labelled from the first grouped column's
                            // caption. That column is indexed without a check.
                            fdg.Subtotal(AggregateEnum.Sum, 0, -1, fdg.Cols[GroupValue].SafeIndex, GroupedColumns.Length > 0 ? (GroupedColumns[0] != null ? "All " + fdg.Cols[GroupedColumns[0].ToString()].Caption + "s" : "Grand Total") : "Grand Total");
                        }
                    }
                }
            }
            if (IsGrouped)
            {
                fdg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            }
            // This runs after the group columns were hidden, so a tree column that is also a
            // grouped column is shown again.
            fdg.Cols[ShowGroupColumnAt].Visible = (ShowGroupColumnAt == "" ? false : true);

            fdg.Visible = true;
        }
        #endregion
        /// <summary>
        /// An empty hook that the first GroupData overload calls before subtotals are added.
        /// Derived forms override it.
        /// </summary>
        public virtual void PostGroupData(C1.Win.C1FlexGrid.C1FlexGrid fdg)
        {

        }
        /// <summary>
        /// Only the first line of the string is read, and only the part before any "~". Entries are
        /// separated by commas, each read as name:sequence:width. The result goes into ColumnList,
        /// and the grid layout is then saved.
        /// </summary>
        public void SetGridColProperties(string XMLFile)
        {
            string strTemp = "";
            System.IO.StringReader SR = new System.IO.StringReader(XMLFile);
            strTemp = SR.ReadLine();

            if(strTemp.Contains("~")){
            strTemp = strTemp.Substring(0, strTemp.IndexOf("~"));
            }

            // Each pass removes one entry from the front of strTemp, including its comma. The loop
            // ends when nothing is left.
            while (strTemp.Length > 0)
            {
                int ColonPos = 0;
                // The last entry may have no trailing comma; CommaPos then covers the rest of the
                // string.
                int CommaPos = strTemp.IndexOf(",") + 1;
                if (CommaPos == 0)
                    CommaPos = strTemp.Length;
                string strColtemp = "";
                string StrColumn = "";
                int ColumnSeq = 0;
                int ColWidth = 0;
                int ColVisible = 0;
                try
                {
                    if (CommaPos > 0)
                    {
                        strColtemp = strTemp.Substring(0, CommaPos);
                        ColonPos = strColtemp.IndexOf(":");
                        if (ColonPos > 0)
                        {
                            StrColumn = strColtemp.Substring(0, ColonPos);
                            strColtemp = strColtemp.Remove(0, ColonPos + 1);
                        }

                        // SetColonPosition sets ColVisible to 1 when no colon is left, so an entry
                        // such as "Qty:2," sets a sequence but no width.
                        SetColonPosition(ref ColonPos, strColtemp, ref  ColVisible);
                        if (ColonPos > 0 || ColonPos == 0)
                        {
                            ColumnSeq = BrironexConvert.ToInt16(strColtemp.Substring(0, ColonPos));
                            strColtemp = strColtemp.Remove(0, ColonPos + 1);
                        }
                        // ColVisible is declared inside the loop, so each entry starts at 0 and is
                        // read for a width.
                        if (ColVisible == 0)
                        {
                            SetColonPosition(ref ColonPos, strColtemp, ref  ColVisible);
                            if (ColonPos > 0)
                            {
                                ColWidth = BrironexConvert.ToInt32(strColtemp.Substring(0, ColonPos));
                                strColtemp = strColtemp.Remove(0, ColonPos + 1);
                            }
                        }
                        // Entries whose name is not in ColumnList are parsed and then ignored.
                        ColumnStr ClmStrWrk = ColumnList.Find(x => x.FieldName == StrColumn);
                        if(ClmStrWrk != null)
                        {
                            ClmStrWrk.ColumnSeq = ColumnSeq;
                            if (ColWidth > 0)
                            {
                                // The stored width is truncated: 650 gives 100, and 100 gives 15.
                                // A width of 0 or one left unread keeps the current ColumnWidth.
                                ClmStrWrk.ColumnWidth = (int)(ColWidth / 6.5);
                            }
                        }
                        strTemp = strTemp.Remove(0, CommaPos);
                    }
                }
                catch
                {
                    // Any conversion or substring failure drops just that entry and goes on with
                    // the next.
                    strTemp = strTemp.Remove(0, CommaPos);
                }

            }
            //Save the Changes To the Report Viewer.
            SaveGridLayout(fdgRpt);
        }
        /// <summary>
        /// Points ColonPos at the first colon. If there is none, it sets flag to 1 and points at
        /// the first comma, or at -1 when there is no comma. It never sets flag back to 0.
        /// </summary>
        private void SetColonPosition(ref int ColonPos, string strTemp, ref int flag)
        {
            if (strTemp.IndexOf(":") < 0)
            {
                flag = 1;
                ColonPos = strTemp.IndexOf(",");
            }
            else
                ColonPos = strTemp.IndexOf(":");
        }
        /// <summary>
        /// Double-clicks on column or row headers are cancelled, so they never reach the
        /// double-click handling.
        /// </summary>
        protected void fdgRpt_BeforeDoubleClick(object sender, C1.Win.C1FlexGrid.BeforeMouseDownEventArgs e)
        {
            C1.Win.C1FlexGrid.HitTestInfo htInfo = fdgRpt.HitTest(e.X, e.Y);
            if (htInfo.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.ColumnHeader || htInfo.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.RowHeader)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// A double-click in an ImageID column opens a modal image preview for that cell's value,
        /// taken as Int64, and stops there. Every other cell goes to OnDoubleClick.
        /// </summary>
        protected void fdgRpt_CallDoubleClick(object sender, EventArgs e)
        {
            if (fdgRpt.Cols.Contains("ImageID"))
                if (fdgRpt.Col == fdgRpt.Cols["ImageID"].Index)
                {
                    frmImagePreview View = new frmImagePreview(BrironexConvert.ToInt64(fdgRpt[fdgRpt.Row, fdgRpt.Col]));
                    View.ShowDialog();
                    return;
                }
            OnDoubleClick();
        }

        /// <summary>
        /// A right-click opens the context menu at the mouse point. The graph, set-column and
        /// remove-row items follow the ISGraphBtn, IsSetColumn and IsRemoveRow flags each time.
        /// </summary>
        protected void fdgRpt_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                CTMSRptBase.Show((Control)sender, e.X, e.Y);
                CTMSItemGraph.Visible = ISGraphBtn;
                CTMSItemSetColumn.Visible = IsSetColumn;
                CTMSItemRemove.Visible = IsRemoveRow;
            }
        }
    }
}

// Replaces the report server's wsReports service: report definitions and report data from the server store.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SystemClass;

namespace wsTrekkerWinServices
{
    public partial class wsReports
    {
        private string ReportFlag = "";
        /// <summary>The extra procedure the report asked for; this store has no procedures, the name is only kept.</summary>
        private string ExtraSPName = "";

        /// <summary>
        /// Fills the ribbon parameters of a report (tblRptParam_Def, by ReportFlag, in TabIndex order) and its value
        /// array size and column/order-by slots (tblRpt_Def). An unknown flag gives no parameters and slots -1.
        /// </summary>
        public void GetParamDetail(string tabOrFlag, ref List<General.ParamStr> paramList, ref int paramCount, ref int columnStrPos, ref int orderByStrPos)
        {
            if (paramList == null)
            {
                paramList = new List<General.ParamStr>();
            }
            paramList.Clear();
            paramCount = 0;
            columnStrPos = -1;
            orderByStrPos = -1;
            DataRow[] lvDef = ServerStore.Load("tblRpt_Def").Select("ReportFlag = " + ServerStore.Quote(tabOrFlag));
            if (lvDef.Length == 0)
            {
                return;
            }
            ReportFlag = tabOrFlag;
            paramCount = Convert.ToInt32(lvDef[0]["ParamCount"]);
            columnStrPos = Convert.ToInt32(lvDef[0]["ColumnStrPos"]);
            orderByStrPos = Convert.ToInt32(lvDef[0]["OrderByStrPos"]);
            foreach (DataRow lvRow in ServerStore.Load("tblRptParam_Def").Select("ReportFlag = " + ServerStore.Quote(tabOrFlag), "TabIndex"))
            {
                General.ParamStr lvParam = new General.ParamStr();
                lvParam.Visible = Convert.ToBoolean(lvRow["Visible"]);
                lvParam.RibbonTab = Convert.ToString(lvRow["RibbonTab"]);
                lvParam.RibbonGroup = Convert.ToString(lvRow["RibbonGroup"]);
                lvParam.GroupSeqNo = Convert.ToInt32(lvRow["GroupSeqNo"]);
                lvParam.ControlType = Convert.ToString(lvRow["ControlType"]);
                lvParam.ControlName = Convert.ToString(lvRow["ControlName"]);
                lvParam.Label = Convert.ToString(lvRow["Label"]);
                lvParam.LabelWidth = Convert.ToInt32(lvRow["LabelWidth"]);
                lvParam.ControlWidth = Convert.ToInt32(lvRow["ControlWidth"]);
                // An empty default is null: the forms test DefaultValue != null.
                lvParam.DefaultValue = Convert.ToString(lvRow["DefaultValue"]) == "" ? null : Convert.ToString(lvRow["DefaultValue"]);
                lvParam.TabIndex = Convert.ToInt32(lvRow["TabIndex"]);
                lvParam.Enabled = Convert.ToBoolean(lvRow["Enabled"]);
                lvParam.ValueSeq = Convert.ToInt32(lvRow["ValueSeq"]);
                lvParam.DataType = Convert.ToString(lvRow["DataType"]);
                paramList.Add(lvParam);
            }
        }

        /// <summary>The columns of the report's main grid (GridName empty).</summary>
        public List<General.ColumnStr> GetColumnList(string reportFlag)
        {
            return GetColumnList(reportFlag, "");
        }

        /// <summary>The columns of one grid of the report (tblRptColumn_Def), in ColumnSeq order.</summary>
        public List<General.ColumnStr> GetColumnList(string reportFlag, string gridName)
        {
            List<General.ColumnStr> lvList = new List<General.ColumnStr>();
            string lvFilter = "ReportFlag = " + ServerStore.Quote(reportFlag) + " AND GridName = " + ServerStore.Quote(gridName ?? "");
            foreach (DataRow lvRow in ServerStore.Load("tblRptColumn_Def").Select(lvFilter, "ColumnSeq"))
            {
                General.ColumnStr lvColumn = new General.ColumnStr();
                lvColumn.FieldName = Convert.ToString(lvRow["FieldName"]);
                lvColumn.Caption = Convert.ToString(lvRow["Caption"]);
                lvColumn.ColumnWidth = Convert.ToInt32(lvRow["ColumnWidth"]);
                lvColumn.Visible = Convert.ToBoolean(lvRow["Visible"]);
                lvColumn.Print = Convert.ToBoolean(lvRow["Print"]);
                lvColumn.ColumnType = Convert.ToString(lvRow["ColumnType"]);
                lvColumn.DataType = Convert.ToString(lvRow["DataType"]);
                lvColumn.ColumnSeq = Convert.ToInt32(lvRow["ColumnSeq"]);
                lvColumn.ShowTotal = Convert.ToBoolean(lvRow["ShowTotal"]);
                lvColumn.ShowGrandTotal = Convert.ToBoolean(lvRow["ShowGrandTotal"]);
                lvColumn.AxisForGraph = Convert.ToString(lvRow["AxisForGraph"]);
                lvColumn.IsMandatory = Convert.ToBoolean(lvRow["IsMandatory"]);
                lvList.Add(lvColumn);
            }
            if (lvList.Count > 0)
            {
                ReportFlag = reportFlag;
            }
            return lvList;
        }

        public void wsSetExtraSPName(string extraSPName)
        {
            ExtraSPName = extraSPName ?? "";
        }

        /// <summary>
        /// The data of the report last asked for by GetParamDetail/GetColumnList (its SourceTable in tblRpt_Def),
        /// in the value-array layout of the seed reports: from date, to date, column string ("Field," list or
        /// "Field as [Name]," items; empty = all columns), order-by string ("Field,Field"), product filter and
        /// series filter (XML lists of PKID, or an id; empty = all) and location (id or XML list; 0/empty = all).
        /// </summary>
        public DataSet wsViewData(object fromDate, object toDate, object columnStr, object orderByStr, object productFilter, object seriesFilter, object location)
        {
            string lvSource = "tblSale_Tran";
            DataRow[] lvDef = ServerStore.Load("tblRpt_Def").Select("ReportFlag = " + ServerStore.Quote(ReportFlag));
            if (lvDef.Length > 0 && Convert.ToString(lvDef[0]["SourceTable"]) != "")
            {
                lvSource = Convert.ToString(lvDef[0]["SourceTable"]);
            }
            DataTable lvData = ServerStore.Load(lvSource);
            List<string> lvConditions = new List<string>();
            DateTime lvDate;
            if (fromDate != null && !(fromDate is DBNull) && DateTime.TryParse(Convert.ToString(fromDate, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out lvDate))
            {
                lvConditions.Add("EntryDate >= #" + lvDate.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#");
            }
            if (toDate != null && !(toDate is DBNull) && DateTime.TryParse(Convert.ToString(toDate, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out lvDate))
            {
                lvConditions.Add("EntryDate < #" + lvDate.Date.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#");
            }
            AddIdFilter(lvConditions, "FKProdID", productFilter);
            AddIdFilter(lvConditions, "FKSeriesID", seriesFilter);
            AddIdFilter(lvConditions, "FKLocationID", location);

            string lvSort = "";
            foreach (string lvField in Convert.ToString(orderByStr is DBNull ? "" : orderByStr).Split(','))
            {
                if (lvField.Trim() != "" && lvData.Columns.Contains(lvField.Trim()))
                {
                    lvSort += (lvSort == "" ? "" : ",") + "[" + lvField.Trim() + "]";
                }
            }
            if (lvData.Columns.Contains("EntryDate") && !lvSort.Contains("[EntryDate]"))
            {
                lvSort += (lvSort == "" ? "" : ",") + "EntryDate";
            }
            DataRow[] lvRows = lvData.Select(string.Join(" AND ", lvConditions), lvSort);

            // The result keeps the asked columns, in the asked order, under the asked names.
            DataTable lvResult = new DataTable(lvSource);
            List<KeyValuePair<string, string>> lvColumns = new List<KeyValuePair<string, string>>();
            foreach (string lvItem in Convert.ToString(columnStr is DBNull ? "" : columnStr).Split(','))
            {
                string lvField = lvItem.Trim();
                string lvName = lvField;
                int lvAs = lvField.IndexOf(" as ", StringComparison.OrdinalIgnoreCase);
                if (lvAs > 0)
                {
                    lvName = lvField.Substring(lvAs + 4).Trim().Trim('[', ']');
                    lvField = lvField.Substring(0, lvAs).Trim().Trim('[', ']');
                }
                if (lvField != "" && lvData.Columns.Contains(lvField) && !lvResult.Columns.Contains(lvName))
                {
                    lvResult.Columns.Add(lvName, lvData.Columns[lvField].DataType);
                    lvColumns.Add(new KeyValuePair<string, string>(lvField, lvName));
                }
            }
            if (lvColumns.Count == 0)
            {
                foreach (DataColumn lvColumn in lvData.Columns)
                {
                    lvResult.Columns.Add(lvColumn.ColumnName, lvColumn.DataType);
                    lvColumns.Add(new KeyValuePair<string, string>(lvColumn.ColumnName, lvColumn.ColumnName));
                }
            }
            foreach (DataRow lvRow in lvRows)
            {
                DataRow lvNew = lvResult.NewRow();
                foreach (KeyValuePair<string, string> lvColumn in lvColumns)
                {
                    lvNew[lvColumn.Value] = lvRow[lvColumn.Key];
                }
                lvResult.Rows.Add(lvNew);
            }
            return ServerStore.AsDataSet(lvResult);
        }

        /// <summary>Adds "column IN (ids)" for a filter given as an id or an XML list of ids; nothing for empty/0.</summary>
        private static void AddIdFilter(List<string> conditions, string column, object filter)
        {
            List<string> lvIds = Ids(filter);
            if (lvIds.Count > 0)
            {
                conditions.Add(column + " IN (" + string.Join(",", lvIds) + ")");
            }
        }

        /// <summary>The ids in a filter value: a number, a comma list, or XML whose leaf elements (PKID, PKProdID …) hold ids.</summary>
        internal static List<string> Ids(object filter)
        {
            List<string> lvIds = new List<string>();
            string lvText = filter == null || filter is DBNull ? "" : Convert.ToString(filter).Trim();
            IEnumerable<string> lvValues;
            if (lvText.StartsWith("<"))
            {
                lvValues = XDocument.Parse(lvText).Descendants().Where(x => !x.HasElements).Select(x => x.Value);
            }
            else
            {
                lvValues = lvText.Replace("'", "").Split(',');
            }
            foreach (string lvValue in lvValues)
            {
                long lvId;
                if (long.TryParse(lvValue.Trim(), out lvId) && lvId != 0)
                {
                    lvIds.Add(lvId.ToString());
                }
            }
            return lvIds;
        }

        /// <summary>
        /// The products (tblProd_Mas) that match every non-empty tree: each tree is a comma list of values (quoted or
        /// not) matched against the product's id or name for that tree (product: PKProdID/Product, brand: Brand …).
        /// </summary>
        public DataSet wsGetFilterProduct(string productTree, string attributeTree, string brandTree, string categoryTree, string unused1, string unused2,
            string marketingTree, string strengthTree, string descriptionTree, string categoryGroupTree, string marketingCoTree, bool flag)
        {
            DataTable lvProducts = ServerStore.Load("tblProd_Mas");
            string[][] lvTrees =
            {
                new[] { productTree, "PKProdID", "Product" },
                new[] { attributeTree, "Attribute", "Attribute" },
                new[] { brandTree, "Brand", "Brand" },
                new[] { categoryTree, "Category", "Category" },
                new[] { marketingTree, "MarketingCo", "MarketingCo" },
                new[] { strengthTree, "Strength", "Strength" },
                new[] { descriptionTree, "Description", "Description" },
                new[] { categoryGroupTree, "CategoryGroup", "CategoryGroup" },
                new[] { marketingCoTree, "MarketingCo", "MarketingCo" },
            };
            DataTable lvResult = lvProducts.Clone();
            foreach (DataRow lvRow in lvProducts.Rows)
            {
                bool lvMatch = true;
                foreach (string[] lvTree in lvTrees)
                {
                    if (string.IsNullOrEmpty(lvTree[0]))
                    {
                        continue;
                    }
                    string[] lvValues = lvTree[0].Split(',').Select(x => x.Trim().Trim('\'')).ToArray();
                    if (!lvValues.Contains(Convert.ToString(lvRow[lvTree[1]])) && !lvValues.Contains(Convert.ToString(lvRow[lvTree[2]])))
                    {
                        lvMatch = false;
                        break;
                    }
                }
                if (lvMatch)
                {
                    lvResult.ImportRow(lvRow);
                }
            }
            return ServerStore.AsDataSet(lvResult);
        }
    }
}

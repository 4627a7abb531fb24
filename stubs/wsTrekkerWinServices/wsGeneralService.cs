// Replaces the report server's wsGeneralService: saved report parameters, grid layouts, lists and print
// formats, read and written through the server store.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SystemClass;

namespace wsTrekkerWinServices
{
    public partial class wsGeneralService
    {
        private const string ParameterTable = "tblRptParameter";
        private const string LayoutTable = "tblGridLayouts";
        private const string RecentDocTable = "tblRecentDoc";

        private static DataTable NewParameterTable()
        {
            return ServerStore.NewTable("ReptName", "ParameterName", "ParameterValue", "FKUserID");
        }

        private static string UserFilter(string user)
        {
            return "FKUserID = " + ServerStore.Quote(user);
        }

        /// <summary>The current user's saved parameters of a key, or the defaults (FKUserID empty) when the user has none.</summary>
        public DataSet GetRptParameter(string reportKey)
        {
            return GetRptParameter(reportKey, 1);
        }

        /// <summary>
        /// Saved parameters of a key (columns ReptName, ParameterName, ParameterValue, FKUserID). userMode 1: the
        /// current user's rows, else the defaults; 0: the rows of every user (the current user's first), as for
        /// shared analysis definitions.
        /// </summary>
        public DataSet GetRptParameter(string reportKey, int userMode)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(ParameterTable, NewParameterTable);
                DataTable lvResult = lvAll.Clone();
                string lvKey = "ReptName = " + ServerStore.Quote(reportKey);
                DataRow[] lvRows = lvAll.Select(lvKey + " AND " + UserFilter(General.gblstrUserID));
                if (userMode == 0)
                {
                    lvRows = lvRows.Concat(lvAll.Select(lvKey + " AND NOT " + UserFilter(General.gblstrUserID))).ToArray();
                }
                else if (lvRows.Length == 0)
                {
                    lvRows = lvAll.Select(lvKey + " AND " + UserFilter(""));
                }
                foreach (DataRow lvRow in lvRows)
                {
                    lvResult.ImportRow(lvRow);
                }
                return ServerStore.AsDataSet(lvResult);
            }
        }

        /// <summary>Replaces, for each ReptName, ParameterName and user in the rows given, the saved rows with the rows given.</summary>
        public void wsSetRptParameter(DataSet parameters)
        {
            if (parameters == null || parameters.Tables.Count == 0)
            {
                return;
            }
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(ParameterTable, NewParameterTable);
                DataRow[] lvNew = parameters.Tables[0].Select();
                foreach (DataRow lvRow in lvNew)
                {
                    string lvUser = Convert.ToString(lvRow["FKUserID"]);
                    foreach (DataRow lvOld in lvAll.Select("ReptName = " + ServerStore.Quote(lvRow["ReptName"]) + " AND ParameterName = " + ServerStore.Quote(lvRow["ParameterName"]) + " AND " + UserFilter(lvUser)))
                    {
                        lvOld.Delete();
                    }
                }
                lvAll.AcceptChanges();
                foreach (DataRow lvRow in lvNew)
                {
                    lvAll.Rows.Add(Convert.ToString(lvRow["ReptName"]), Convert.ToString(lvRow["ParameterName"]), Convert.ToString(lvRow["ParameterValue"]), Convert.ToString(lvRow["FKUserID"]));
                }
                ServerStore.Save(lvAll);
            }
        }

        /// <summary>Saves named values under a key for the current user, or as the default for everyone (which also drops the user's own values of those names).</summary>
        public void wsSetRptParameter(string[] names, object[] values, string reportKey, bool setAsDefault)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(ParameterTable, NewParameterTable);
                string lvUser = setAsDefault ? "" : General.gblstrUserID;
                for (int i = 0; i < names.Length; i++)
                {
                    string lvFilter = "ReptName = " + ServerStore.Quote(reportKey) + " AND ParameterName = " + ServerStore.Quote(names[i]);
                    foreach (DataRow lvOld in lvAll.Select(lvFilter + " AND (" + UserFilter(lvUser) + (setAsDefault ? " OR " + UserFilter(General.gblstrUserID) : "") + ")"))
                    {
                        lvOld.Delete();
                    }
                    lvAll.AcceptChanges();
                    lvAll.Rows.Add(reportKey, names[i], Convert.ToString(values[i]), lvUser);
                }
                ServerStore.Save(lvAll);
            }
        }

        public void wsDeleteRptParameter(string reportKey, string userId)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(ParameterTable, NewParameterTable);
                foreach (DataRow lvOld in lvAll.Select("ReptName = " + ServerStore.Quote(reportKey) + " AND " + UserFilter(userId)))
                {
                    lvOld.Delete();
                }
                lvAll.AcceptChanges();
                ServerStore.Save(lvAll);
            }
        }

        /// <summary>The saved analysis definitions of a report: ReportName (the name after the report's own) and ParameterName ("ReportDef").</summary>
        public DataSet GetRptDef(string reportName)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(ParameterTable, NewParameterTable);
                DataTable lvResult = ServerStore.NewTable("ReportName", "ParameterName");
                string lvFilter = "ParameterName = 'ReportDef' AND (" + UserFilter(General.gblstrUserID) + " OR " + UserFilter("") + ")";
                foreach (DataRow lvRow in lvAll.Select(lvFilter, "ReptName"))
                {
                    string lvKey = Convert.ToString(lvRow["ReptName"]);
                    if (lvKey.StartsWith(reportName) && lvResult.Select("ReportName = " + ServerStore.Quote(lvKey.Substring(reportName.Length))).Length == 0)
                    {
                        lvResult.Rows.Add(lvKey.Substring(reportName.Length), "ReportDef");
                    }
                }
                return ServerStore.AsDataSet(lvResult);
            }
        }

        private static DataTable NewLayoutTable()
        {
            return ServerStore.NewTable("GridName", "ControlName", "GridXMLFile", "FKUserID", "Role");
        }

        private static string LayoutFilter(string key, string grid)
        {
            return "GridName = " + ServerStore.Quote(key) + " AND ControlName = " + ServerStore.Quote(grid);
        }

        /// <summary>The saved layout of a grid (GridXMLFile): the current user's, else the default one.</summary>
        public DataSet wsGetGridLayouts(string key, string grid)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(LayoutTable, NewLayoutTable);
                DataTable lvResult = lvAll.Clone();
                DataRow[] lvRows = lvAll.Select(LayoutFilter(key, grid) + " AND " + UserFilter(General.gblstrUserID));
                if (lvRows.Length == 0)
                {
                    lvRows = lvAll.Select(LayoutFilter(key, grid) + " AND " + UserFilter(""));
                }
                foreach (DataRow lvRow in lvRows.Take(1))
                {
                    lvResult.ImportRow(lvRow);
                }
                return ServerStore.AsDataSet(lvResult);
            }
        }

        /// <summary>Saves a grid layout for the current user, or as the default (FKUserID empty) for the role given.</summary>
        public void wsSaveGridLayouts(string layout, string key, string grid, bool setDefault, string role)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(LayoutTable, NewLayoutTable);
                string lvUser = setDefault ? "" : General.gblstrUserID;
                foreach (DataRow lvOld in lvAll.Select(LayoutFilter(key, grid) + " AND " + UserFilter(lvUser)))
                {
                    lvOld.Delete();
                }
                lvAll.AcceptChanges();
                lvAll.Rows.Add(key, grid, layout, lvUser, role ?? "");
                ServerStore.Save(lvAll);
            }
        }

        /// <summary>Deletes a grid layout: every saved one (allUsers), the defaults of a role (isCustom), or the current user's.</summary>
        public void wsGridLayoutsDelete(string key, string grid, bool allUsers, bool isCustom, string role)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(LayoutTable, NewLayoutTable);
                string lvFilter = LayoutFilter(key, grid);
                if (!allUsers)
                {
                    lvFilter += isCustom ? " AND " + UserFilter("") + " AND Role = " + ServerStore.Quote(role ?? "") : " AND " + UserFilter(General.gblstrUserID);
                }
                foreach (DataRow lvOld in lvAll.Select(lvFilter))
                {
                    lvOld.Delete();
                }
                lvAll.AcceptChanges();
                ServerStore.Save(lvAll);
            }
        }

        private static DataTable NewRecentDocTable()
        {
            return ServerStore.NewTable("DocName", "XMLFile", "FKUserID");
        }

        /// <summary>The current user's saved grid properties (XMLFile) under a key.</summary>
        public DataSet wsGetRecentDocFile(string key)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(RecentDocTable, NewRecentDocTable);
                DataTable lvResult = lvAll.Clone();
                foreach (DataRow lvRow in lvAll.Select("DocName = " + ServerStore.Quote(key) + " AND " + UserFilter(General.gblstrUserID)))
                {
                    lvResult.ImportRow(lvRow);
                }
                return ServerStore.AsDataSet(lvResult);
            }
        }

        public void wsDeleteRecentDocFile(string key)
        {
            SetRecentDoc(key, null);
        }

        public void wsSaveGridProperties(string layout, string key)
        {
            SetRecentDoc(key, layout);
        }

        private static void SetRecentDoc(string key, string layout)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(RecentDocTable, NewRecentDocTable);
                foreach (DataRow lvOld in lvAll.Select("DocName = " + ServerStore.Quote(key) + " AND " + UserFilter(General.gblstrUserID)))
                {
                    lvOld.Delete();
                }
                lvAll.AcceptChanges();
                if (layout != null)
                {
                    lvAll.Rows.Add(key, layout, General.gblstrUserID);
                }
                ServerStore.Save(lvAll);
            }
        }

        /// <summary>A list from a store table: its key and display columns, ordered by display. The flag is not used by this store.</summary>
        public DataSet wsGetList(string table, string keyColumn, string displayColumn, bool flag)
        {
            return wsGetList(table, keyColumn, displayColumn, "", "", flag);
        }

        /// <summary>A list from a store table: key, display and one more column, of the rows the where filter (a DataTable.Select expression) keeps.</summary>
        public DataSet wsGetList(string table, string keyColumn, string displayColumn, string column, string where, bool flag)
        {
            DataTable lvAll = ServerStore.Load(table);
            List<string> lvColumns = new List<string> { keyColumn, displayColumn };
            if (!string.IsNullOrEmpty(column) && !lvColumns.Contains(column))
            {
                lvColumns.Add(column);
            }
            DataTable lvResult = new DataTable(table);
            foreach (string lvColumn in lvColumns)
            {
                lvResult.Columns.Add(lvColumn, lvAll.Columns[lvColumn].DataType);
            }
            foreach (DataRow lvRow in lvAll.Select(where ?? "", "[" + displayColumn + "]"))
            {
                lvResult.Rows.Add(lvColumns.Select(x => lvRow[x]).ToArray());
            }
            return ServerStore.AsDataSet(lvResult);
        }

        /// <summary>A print format (columns PKFormatID, TranAlias, FormatName, Format: the report definition XML) by transaction alias and name.</summary>
        public DataSet wsGetFormatFileByTranAlias(string tranAlias, object formatName)
        {
            DataTable lvAll = ServerStore.Load("tblPrintFormat");
            DataTable lvResult = lvAll.Clone();
            foreach (DataRow lvRow in lvAll.Select("TranAlias = " + ServerStore.Quote(tranAlias) + " AND FormatName = " + ServerStore.Quote(formatName)))
            {
                lvResult.ImportRow(lvRow);
            }
            return ServerStore.AsDataSet(lvResult);
        }
    }
}

// Replaces the report server's wsReports service: the data of the reports derived from Trekker07.frmReportbaseNew,
// narrowed by that form's party-side filters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace wsTrekkerWinServices
{
    public partial class wsReports
    {
        /// <summary>
        /// wsViewData's rows narrowed by the filters of frmReportbaseNew (XML id lists as its dialogs give them; null or
        /// empty = all): parties (FKPartyID), refer-by (the customer's FKReferID), employees and sales persons (by name,
        /// the referrer of the customer), manufacturers (the vendors named as the product's ManufacturingCo) and accounts
        /// (the sales of this table post to the accounts of group "Sales Accounts"). The rows need FKPartyID and FKProdID.
        /// </summary>
        public DataSet wsViewDataFiltered(object fromDate, object toDate, object columnStr, object orderByStr, object productFilter, object seriesFilter, object location,
            object partyFilter, object referByFilter, object employeeFilter, object salesPersonFilter, object manufacturerFilter, object accountFilter)
        {
            // A column list keeps the two columns that the filters below read.
            string lvColumns = Convert.ToString(columnStr is DBNull ? "" : columnStr);
            DataSet lvData = wsViewData(fromDate, toDate, lvColumns.Trim(',', ' ') == "" ? "" : lvColumns + ",FKPartyID,FKProdID", orderByStr, productFilter, seriesFilter, location);
            HashSet<string> lvParties = null;
            HashSet<string> lvProducts = null;
            Narrow(ref lvParties, partyFilter, x => x);
            Narrow(ref lvParties, referByFilter, x => Keys("tblCustomer_Mas", "PKPartyID", "FKReferID", x));
            Narrow(ref lvParties, employeeFilter, x => Referred(Keys("tblEmployee_Mas", "Employee", "PKEmployeeID", x)));
            Narrow(ref lvParties, salesPersonFilter, x => Referred(Keys("tblSalesPerson_Mas", "SalesPerson", "PKSalesPersonID", x)));
            Narrow(ref lvProducts, manufacturerFilter, x => Keys("tblProd_Mas", "PKProdID", "ManufacturingCo", Keys("tblVendor_Mas", "Party", "PKPartyID", x)));
            Narrow(ref lvProducts, accountFilter, x => Keys("tblAccount_Mas", "AccountGroup", "PKAccountID", x).Contains("Sales Accounts") ? Keys("tblProd_Mas", "PKProdID", "PKProdID", null) : new HashSet<string>());
            foreach (DataRow lvRow in lvData.Tables[0].Select())
            {
                if ((lvParties != null && !lvParties.Contains(Convert.ToString(lvRow["FKPartyID"])))
                    || (lvProducts != null && !lvProducts.Contains(Convert.ToString(lvRow["FKProdID"]))))
                {
                    lvRow.Delete();
                }
            }
            lvData.AcceptChanges();
            return lvData;
        }

        /// <summary>Intersects the kept ids (null = all) with the ids a non-empty filter maps to.</summary>
        private static void Narrow(ref HashSet<string> kept, object filter, Func<HashSet<string>, HashSet<string>> map)
        {
            List<string> lvIds = Ids(filter);
            if (lvIds.Count > 0)
            {
                HashSet<string> lvNew = map(new HashSet<string>(lvIds));
                kept = kept == null ? lvNew : new HashSet<string>(kept.Intersect(lvNew));
            }
        }

        /// <summary>The values of a column of a store table in the rows whose match column holds one of the values given (null: every row).</summary>
        private static HashSet<string> Keys(string table, string column, string matchColumn, HashSet<string> values)
        {
            return new HashSet<string>(ServerStore.Load(table).Select().Where(x => values == null || values.Contains(Convert.ToString(x[matchColumn]))).Select(x => Convert.ToString(x[column])));
        }

        /// <summary>The customers referred by the people named.</summary>
        private static HashSet<string> Referred(HashSet<string> names)
        {
            return Keys("tblCustomer_Mas", "PKPartyID", "FKReferID", Keys("tblReferBy_Mas", "PKReferID", "ReferBy", names));
        }
    }
}

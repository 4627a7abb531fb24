using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GeneralClass;

namespace BaseForms
{
    /// <summary>
    /// A party filter: a tick list of the parties of one server list. OK gives the ticked parties as
    /// dsFilterXml (Tables[0], column PKID) and strFilterParty (its XML, which the server reads; null when
    /// none is ticked). The *Tree selections are carried through for the caller.
    /// </summary>
    public class frmFilter : Form
    {
        private readonly string listTable, keyColumn, displayColumn, extraColumn;
        private readonly CheckListGrid dgvList;
        private DataTable dtList;

        public string strFilterParty;
        /// <summary>The ticked parties: Tables[0] with a PKID column (empty until OK).</summary>
        public DataSet dsFilterXml = IdTable();
        public string RegionTree = "", AreaTree = "", StationTree = "", LocalityTree = "", AcGroupTree = "";
        public string ReferByTree = "", ReferByRegionTree = "", ReferByAreaTree = "", ReferByLocalityTree = "";

        /// <param name="listTable">The server list (store table) of the parties, with its id, name and one more column.</param>
        protected frmFilter(string title, string listTable, string keyColumn, string displayColumn, string extraColumn)
        {
            this.listTable = listTable;
            this.keyColumn = keyColumn;
            this.displayColumn = displayColumn;
            this.extraColumn = extraColumn;
            Name = GetType().Name;
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Size = new Size(420, 420);
            dgvList = new CheckListGrid();
            Controls.Add(dgvList);
            Controls.Add(CheckListGrid.Buttons(this, dgvList, Confirm));
        }

        protected override void OnLoad(EventArgs e)
        {
            dtList = new wsTrekkerWinServices.wsGeneralService().wsGetList(listTable, keyColumn, displayColumn, extraColumn, "", false).Tables[0];
            dgvList.Bind(dtList, new[,] { { displayColumn, displayColumn, "220" }, { extraColumn, extraColumn, "120" } });
            base.OnLoad(e);
        }

        private void Confirm()
        {
            DataTable lvIds = null;
            strFilterParty = UIGeneral.GetXMLFromFilter(dtList.DataSet, "Int", keyColumn, ref lvIds);
            dsFilterXml = lvIds.DataSet;
        }

        /// <summary>An empty PKID list.</summary>
        internal static DataSet IdTable()
        {
            DataTable lvIds = null;
            UIGeneral.GetXMLFromFilter(null, "Int", "PKID", ref lvIds);
            return lvIds.DataSet;
        }

        /// <summary>The ids in a filter XML or comma list ("" / null: none).</summary>
        internal static HashSet<string> Ids(string filter)
        {
            HashSet<string> lvIds = new HashSet<string>();
            string lvText = (filter ?? "").Trim();
            if (lvText.StartsWith("<"))
            {
                DataSet lvXml = new DataSet();
                lvXml.ReadXml(new System.IO.StringReader(lvText));
                foreach (DataTable lvTable in lvXml.Tables)
                {
                    foreach (DataRow lvRow in lvTable.Rows)
                    {
                        lvIds.UnionWith(Ids(Convert.ToString(lvRow[0])));
                    }
                }
            }
            else
            {
                foreach (string lvId in lvText.Replace("'", "").Split(','))
                {
                    if (lvId.Trim() != "")
                    {
                        lvIds.Add(BrironexConvert.ToInt64(lvId).ToString());
                    }
                }
            }
            return lvIds;
        }

        /// <summary>Ticks the rows whose id is in the set.</summary>
        internal static void Tick(DataTable list, string keyColumn, HashSet<string> ids)
        {
            CheckListGrid.EnsureCheckColumn(list);
            foreach (DataRow lvRow in list.Rows)
            {
                if (ids.Contains(BrironexConvert.ToInt64(lvRow[keyColumn]).ToString()))
                {
                    lvRow[CheckListGrid.CheckColumn] = true;
                }
            }
        }
    }

    /// <summary>The customer filter (server list tblCustomer_Mas).</summary>
    public class frmFilterCustomer : frmFilter
    {
        public frmFilterCustomer() : base("Customer Filter", "tblCustomer_Mas", "PKPartyID", "Party", "Area")
        {
        }
    }

    /// <summary>The vendor filter (server list tblVendor_Mas), also used for manufacturers.</summary>
    public class frmFilterVendor : frmFilter
    {
        public frmFilterVendor() : base("Vendor Filter", "tblVendor_Mas", "PKPartyID", "Party", "Station")
        {
        }
    }

    /// <summary>The account filter (server list tblAccount_Mas).</summary>
    public class frmFilterAccount : frmFilter
    {
        public frmFilterAccount() : base("Account Filter", "tblAccount_Mas", "PKAccountID", "Account", "AccountGroup")
        {
        }
    }

    /// <summary>
    /// The employee filter: a tick list of tblEmployee_Mas kept in dsEmpFilter (given in, so earlier ticks show);
    /// strFilterEmployee is the XML of the ticked ids (null when none).
    /// </summary>
    public class frmFilterEmployee : Form
    {
        private readonly CheckListGrid dgvList;
        private DataSet dsWork;

        public DataSet dsEmpFilter;
        /// <summary>The employees' attribute selections, carried through for the caller.</summary>
        public DataSet dsEmployeeAttribute;
        public string strFilterEmployee;
        public string RegionTree = "", AreaTree = "", StationTree = "", LocalityTree = "", DepartmentTree = "";

        public frmFilterEmployee()
        {
            Name = "frmFilterEmployee";
            Text = "Employee Filter";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Size = new Size(420, 420);
            dgvList = new CheckListGrid();
            Controls.Add(dgvList);
            Controls.Add(CheckListGrid.Buttons(this, dgvList, () =>
            {
                dsEmpFilter = dsWork;
                strFilterEmployee = UIGeneral.GetXMLFromFilter(dsWork, "Int", "PKEmployeeID");
            }));
        }

        protected override void OnLoad(EventArgs e)
        {
            bool lvGiven = dsEmpFilter != null && dsEmpFilter.Tables.Count > 0 && dsEmpFilter.Tables[0].Columns.Contains("PKEmployeeID") && dsEmpFilter.Tables[0].Rows.Count > 0;
            dsWork = lvGiven ? dsEmpFilter.Copy() : new wsTrekkerWinServices.wsGeneralService().wsGetList("tblEmployee_Mas", "PKEmployeeID", "Employee", "Designation", "", false);
            // Cancel keeps the filter of the ticks given in.
            strFilterEmployee = UIGeneral.GetXMLFromFilter(dsWork, "Int", "PKEmployeeID");
            dgvList.Bind(dsWork.Tables[0], new[,] { { "Employee", "Employee", "220" }, { "Designation", "Designation", "120" } });
            base.OnLoad(e);
        }
    }

    /// <summary>
    /// The product filter: tick lists of products (tblProd_Mas) and stock locations (tblLoc_Mas). The ticks
    /// given in (strFilterProduct or ProductTree, strFilterLocationIDs) show again. OK gives strFilterProduct
    /// and dsFilterXml (ticked PKProdID as PKID), ProductTree (their ids, comma separated), strFilterLocationIDs
    /// and dsFilterLoc (ticked locations), and names the locations on the footer label. Cancel changes nothing.
    /// </summary>
    public class frmFilterProduct : Form
    {
        private readonly Label lblFooter;
        private readonly CheckListGrid dgvProducts;
        private readonly CheckListGrid dgvLocations;
        private DataSet dsProducts, dsLocations;

        public long VendorID;
        public string strFilterProduct;
        public string strFilterLocationIDs;
        /// <summary>Ticked products (PKID); null until OK.</summary>
        public DataSet dsFilterXml;
        /// <summary>Ticked locations (PKID); null until OK.</summary>
        public DataSet dsFilterLoc;
        public string CategoryTree = "", MarketingTree = "", BrandTree = "", AttributeTree = "", ProductTree = "", StrengthTree = "", DescriptionTree = "";

        /// <param name="footer">The report's footer label, which shows the chosen locations.</param>
        public frmFilterProduct(Label footer)
        {
            lblFooter = footer;
            Name = "frmFilterProduct";
            Text = "Product Filter";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Size = new Size(460, 460);
            TabControl lvTabs = new TabControl { Name = "tabFilter", Dock = DockStyle.Fill };
            TabPage lvProducts = new TabPage("Products") { Name = "tpProducts" };
            TabPage lvLocations = new TabPage("Locations") { Name = "tpLocations" };
            dgvProducts = new CheckListGrid { Name = "dgvProducts" };
            dgvLocations = new CheckListGrid { Name = "dgvLocations" };
            lvProducts.Controls.Add(dgvProducts);
            lvLocations.Controls.Add(dgvLocations);
            lvTabs.TabPages.Add(lvProducts);
            lvTabs.TabPages.Add(lvLocations);
            Controls.Add(lvTabs);
            Controls.Add(CheckListGrid.Buttons(this, dgvProducts, Confirm));
        }

        protected override void OnLoad(EventArgs e)
        {
            wsTrekkerWinServices.wsGeneralService lvService = new wsTrekkerWinServices.wsGeneralService();
            dsProducts = lvService.wsGetList("tblProd_Mas", "PKProdID", "Product", "Brand", "", false);
            HashSet<string> lvProductIds = frmFilter.Ids(strFilterProduct);
            lvProductIds.UnionWith(frmFilter.Ids(ProductTree));
            frmFilter.Tick(dsProducts.Tables[0], "PKProdID", lvProductIds);
            dgvProducts.Bind(dsProducts.Tables[0], new[,] { { "Product", "Product", "240" }, { "Brand", "Brand", "120" } });

            dsLocations = lvService.wsGetList("tblLoc_Mas", "PKLocationID", "StockLocation", false);
            frmFilter.Tick(dsLocations.Tables[0], "PKLocationID", frmFilter.Ids(strFilterLocationIDs));
            dgvLocations.Bind(dsLocations.Tables[0], new[,] { { "StockLocation", "Stock Location", "300" } });
            base.OnLoad(e);
        }

        private void Confirm()
        {
            dgvLocations.Commit();
            DataTable lvProducts = null, lvLocations = null;
            strFilterProduct = UIGeneral.GetXMLFromFilter(dsProducts, "Int", "PKProdID", ref lvProducts);
            dsFilterXml = lvProducts.DataSet;
            List<string> lvIds = new List<string>();
            foreach (DataRow lvRow in lvProducts.Rows)
            {
                lvIds.Add(Convert.ToString(lvRow["PKID"]));
            }
            ProductTree = string.Join(",", lvIds.ToArray());

            strFilterLocationIDs = UIGeneral.GetXMLFromFilter(dsLocations, "Int", "PKLocationID", ref lvLocations);
            dsFilterLoc = lvLocations.DataSet;
            if (lblFooter != null)
            {
                List<string> lvNames = new List<string>();
                foreach (DataRow lvRow in CheckListGrid.Ticked(dsLocations.Tables[0]))
                {
                    lvNames.Add(Convert.ToString(lvRow["StockLocation"]));
                }
                lblFooter.Text = string.Join(",", lvNames.ToArray());
                lblFooter.Visible = lvNames.Count > 0;
            }
        }
    }
}

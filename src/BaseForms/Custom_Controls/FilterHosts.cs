using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BaseForms;
using BrironexControls;
using wsTrekkerWinServices;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// What the filter buttons share. A filter is the XML id list the server reads (see
    /// UIGeneral.GetXMLFromFilter); null means no filter. Each button gives its filter to the report
    /// through GetSelectedValues.
    /// </summary>
    internal static class FilterHelper
    {
        internal static Form Owner(BrironexRibbonControlHost host)
        {
            return host.Control == null ? null : host.Control.FindForm();
        }

        /// <summary>
        /// Lets the user tick rows of a list (frmMultiSelectionBase) under the button. On OK the
        /// ticked list replaces list and true is returned.
        /// </summary>
        internal static bool PickList(BrironexRibbonControlHost host, ref DataSet list, string[,] captions, string title)
        {
            Point lvLocation = host.Control != null && host.Control.IsHandleCreated
                ? host.Control.PointToScreen(new Point(0, host.Control.Height)) : Cursor.Position;
            using (frmMultiSelectionBase lvDialog = new frmMultiSelectionBase(list, captions, title, 360, 400, lvLocation))
            {
                if (lvDialog.ShowDialog(Owner(host)) != DialogResult.OK)
                {
                    return false;
                }
            }
            list = frmMultiSelectionBase.dsList;
            return true;
        }

        /// <summary>The filter of one id.</summary>
        internal static string OneId(long id)
        {
            DataSet lvList = new DataSet();
            lvList.Tables.Add().Columns.Add("PKID", typeof(long));
            lvList.Tables[0].Rows.Add(id);
            return UIGeneral.GetXMLFromFilter(lvList, "Int", "PKID");
        }
    }

    /// <summary>
    /// The product filter: the trees (comma lists of category, marketing company, brand … values) and
    /// strFilterProduct, the ids of the products chosen in BaseForms.frmFilterProduct or matched by the trees.
    /// </summary>
    public class btnProductFilterHost : BrironexButtonHost
    {
        public string strFilterProduct;
        public string CategoryTree = "", MarketingTree = "", BrandTree = "", AttributeTree = "", ProductTree = "", StrengthTree = "", DescriptionTree = "";

        public btnProductFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate { ShowFilter(); };
        }

        private void ShowFilter()
        {
            using (frmFilterProduct lvDialog = new frmFilterProduct(null))
            {
                lvDialog.strFilterProduct = strFilterProduct;
                lvDialog.CategoryTree = CategoryTree;
                lvDialog.MarketingTree = MarketingTree;
                lvDialog.BrandTree = BrandTree;
                lvDialog.AttributeTree = AttributeTree;
                lvDialog.ProductTree = ProductTree;
                lvDialog.StrengthTree = StrengthTree;
                lvDialog.DescriptionTree = DescriptionTree;
                if (lvDialog.ShowDialog(FilterHelper.Owner(this)) == DialogResult.OK)
                {
                    strFilterProduct = lvDialog.strFilterProduct;
                    CategoryTree = lvDialog.CategoryTree;
                    MarketingTree = lvDialog.MarketingTree;
                    BrandTree = lvDialog.BrandTree;
                    AttributeTree = lvDialog.AttributeTree;
                    ProductTree = lvDialog.ProductTree;
                    StrengthTree = lvDialog.StrengthTree;
                    DescriptionTree = lvDialog.DescriptionTree;
                }
            }
        }

        /// <summary>Sets strFilterProduct to the products the trees match (no filter when every tree is empty).</summary>
        public void SetFilter()
        {
            if ((CategoryTree + MarketingTree + BrandTree + AttributeTree + ProductTree + StrengthTree + DescriptionTree).Trim() == "")
            {
                strFilterProduct = null;
                return;
            }
            DataSet lvProducts = new wsReports().wsGetFilterProduct(ProductTree, AttributeTree, BrandTree, CategoryTree, "", "", MarketingTree,
                StrengthTree, DescriptionTree, "", "", false);
            // No match gives an id no product has, so that the report shows nothing rather than everything.
            strFilterProduct = UIGeneral.GetXMLFromFilter(lvProducts, "Int", "PKProdID") ?? FilterHelper.OneId(-1);
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterProduct };
        }
    }

    /// <summary>
    /// The series filter: the series (tblSeries_Mas) of the report's transaction (TranAlias, DocType)
    /// that the user ticked, or all of them (GetFilter).
    /// </summary>
    public class btnSeriesFilterHost : BrironexButtonHost
    {
        public string strFilterSeries;
        /// <summary>The series list with the user's ticks; null makes it load again (for another TranAlias).</summary>
        public DataSet dsSeries;
        public DataTable dtFilter;
        public string TranAlias = "";
        public string DocType = "";

        public btnSeriesFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate { SetFilter(); };
        }

        public btnSeriesFilterHost(string name, string label, bool visible) : base(name, label, visible)
        {
            Click += delegate { SetFilter(); };
        }

        private void LoadSeries()
        {
            if (dsSeries == null)
            {
                string lvWhere = string.IsNullOrEmpty(TranAlias) ? "" : "TranAlias = '" + TranAlias.Replace("'", "''") + "'";
                if (!string.IsNullOrEmpty(DocType))
                {
                    lvWhere += (lvWhere == "" ? "" : " AND ") + "DocType = '" + DocType.Replace("'", "''") + "'";
                }
                dsSeries = new wsGeneralService().wsGetList("tblSeries_Mas", "PKSeriesID", "Series", "TranAlias", lvWhere, false);
            }
        }

        /// <summary>Sets strFilterSeries (and dtFilter) to the ticked series, or to every listed one when none is ticked.</summary>
        public void GetFilter()
        {
            LoadSeries();
            strFilterSeries = UIGeneral.GetXMLFromFilter(dsSeries, "Int", "PKSeriesID", ref dtFilter);
            if (strFilterSeries == null && dsSeries.Tables[0].Columns.Contains(CheckListGrid.CheckColumn))
            {
                DataSet lvAll = dsSeries.Copy();
                lvAll.Tables[0].Columns.Remove(CheckListGrid.CheckColumn);
                strFilterSeries = UIGeneral.GetXMLFromFilter(lvAll, "Int", "PKSeriesID", ref dtFilter);
            }
        }

        /// <summary>Lets the user tick the series, then sets the filter.</summary>
        public void SetFilter()
        {
            LoadSeries();
            if (FilterHelper.PickList(this, ref dsSeries, new[,] { { "Series", "Series", "200" }, { "TranAlias", "Tran", "80" } }, "Series"))
            {
                GetFilter();
            }
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterSeries };
        }
    }

    /// <summary>The sales persons (tblSalesPerson_Mas) the user ticked.</summary>
    public class btnSalesPersonFilterHost : BrironexButtonHost
    {
        public string strFilterSalesPerson;
        private DataSet dsSalesPerson;

        public btnSalesPersonFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate { SetFilter(); };
        }

        public btnSalesPersonFilterHost(string name, string label, bool visible) : base(name, label, visible)
        {
            Click += delegate { SetFilter(); };
        }

        public void SetFilter()
        {
            if (dsSalesPerson == null)
            {
                dsSalesPerson = new wsGeneralService().wsGetList("tblSalesPerson_Mas", "PKSalesPersonID", "SalesPerson", false);
            }
            if (FilterHelper.PickList(this, ref dsSalesPerson, new[,] { { "SalesPerson", "Sales Person", "250" } }, "Sales Person"))
            {
                strFilterSalesPerson = UIGeneral.GetXMLFromFilter(dsSalesPerson, "Int", "PKSalesPersonID");
            }
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterSalesPerson };
        }
    }

    /// <summary>The customers chosen in BaseForms.frmFilterCustomer, or one customer (SetFilter).</summary>
    public class btnCustomerFilterHost : BrironexButtonHost
    {
        public string strFilterParty;

        public btnCustomerFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate
            {
                using (frmFilterCustomer lvDialog = new frmFilterCustomer())
                {
                    if (lvDialog.ShowDialog(FilterHelper.Owner(this)) == DialogResult.OK)
                    {
                        strFilterParty = lvDialog.strFilterParty;
                    }
                }
            };
        }

        public void SetFilter(long PKID)
        {
            strFilterParty = FilterHelper.OneId(PKID);
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterParty };
        }
    }

    /// <summary>The vendors chosen in BaseForms.frmFilterVendor, or one vendor (SetFilter).</summary>
    public class btnVendorFilterHost : BrironexButtonHost
    {
        public string strFilterParty;

        public btnVendorFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate
            {
                using (frmFilterVendor lvDialog = new frmFilterVendor())
                {
                    if (lvDialog.ShowDialog(FilterHelper.Owner(this)) == DialogResult.OK)
                    {
                        strFilterParty = lvDialog.strFilterParty;
                    }
                }
            };
        }

        public void SetFilter(long PKID)
        {
            strFilterParty = FilterHelper.OneId(PKID);
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterParty };
        }
    }

    /// <summary>The accounts chosen in BaseForms.frmFilterAccount, or one account (SetFilter).</summary>
    public class btnAccountFilterHost : BrironexButtonHost
    {
        public string strFilterAccount;

        public btnAccountFilterHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate
            {
                using (frmFilterAccount lvDialog = new frmFilterAccount())
                {
                    if (lvDialog.ShowDialog(FilterHelper.Owner(this)) == DialogResult.OK)
                    {
                        strFilterAccount = lvDialog.strFilterParty;
                    }
                }
            };
        }

        public void SetFilter(long PKID)
        {
            strFilterAccount = FilterHelper.OneId(PKID);
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterAccount };
        }
    }

    /// <summary>The refer-by persons (tblReferBy_Mas) the user ticked, or one of them (SetFilter).</summary>
    public class btnReferByHost : BrironexButtonHost
    {
        public string strFilterReferBy;
        private DataSet dsReferBy;

        public btnReferByHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            Click += delegate
            {
                if (dsReferBy == null)
                {
                    dsReferBy = new wsGeneralService().wsGetList("tblReferBy_Mas", "PKReferID", "ReferBy", "ReferByFor", "", false);
                }
                if (FilterHelper.PickList(this, ref dsReferBy, new[,] { { "ReferBy", "Refer By", "200" }, { "ReferByFor", "For", "100" } }, "Refer By"))
                {
                    strFilterReferBy = UIGeneral.GetXMLFromFilter(dsReferBy, "Int", "PKReferID");
                }
            };
        }

        public void SetFilter(long PKID)
        {
            strFilterReferBy = FilterHelper.OneId(PKID);
        }

        public override object[] GetSelectedValues()
        {
            return new object[] { strFilterReferBy };
        }
    }
}

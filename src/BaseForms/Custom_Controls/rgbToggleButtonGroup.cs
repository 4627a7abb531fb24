using System;
using System.Collections.Generic;
using BrironexControls;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// A ribbon group of "group on" toggle buttons. Each toggle's Tag is the report column it groups
    /// on; ToggleButtonList gives the columns of the pressed toggles in the order they were pressed.
    /// </summary>
    public class rgbToggleButtonGroup : BrironexRibbonGroup
    {
        private readonly List<BrironexRibbonToggleButton> pressedButtons = new List<BrironexRibbonToggleButton>();

        public rgbToggleButtonGroup(string name, string text) : base(name, text)
        {
        }

        /// <summary>The columns to group on, first pressed first.</summary>
        public List<string> ToggleButtonList
        {
            get { return pressedButtons.ConvertAll(x => Convert.ToString(x.Tag)); }
        }

        protected void AddToggle(string name, string text, string column)
        {
            AddToggle(name, text, column, true);
        }

        protected void AddToggle(string name, string text, string column, bool visible)
        {
            BrironexRibbonToggleButton lvButton = new BrironexRibbonToggleButton();
            lvButton.Name = name;
            lvButton.Text = text;
            lvButton.Tag = column;
            lvButton.ToolTip = "Group on " + text;
            lvButton.Visible = visible;
            lvButton.PressedChanged += ToggleButton_PressedChanged;
            Items.Add(lvButton);
        }

        private void ToggleButton_PressedChanged(object sender, EventArgs e)
        {
            BrironexRibbonToggleButton lvButton = (BrironexRibbonToggleButton)sender;
            pressedButtons.Remove(lvButton);
            if (lvButton.Pressed)
            {
                pressedButtons.Add(lvButton);
            }
        }

        /// <summary>The party is a vendor in purchase reports (ReportTypeFlag "P"), else a customer.</summary>
        protected static string PartyText(string reportTypeFlag)
        {
            return reportTypeFlag == "P" ? "Vendor" : "Customer";
        }

        /// <summary>Sales persons belong to sales reports only.</summary>
        protected static bool HasSalesPerson(string reportTypeFlag)
        {
            return reportTypeFlag != "P";
        }

        /// <summary>The area toggles shared by rgbArea, rgbAreaWp and rgbAreaWithoutSP.</summary>
        protected void AddAreaToggles(string reportTypeFlag, bool salesPerson, bool productGroup)
        {
            AddToggle("rtgbRegion", "Region", "Region");
            AddToggle("rtgbArea", "Area", "Area");
            AddToggle("rtgbLocality", "Locality", "Locality");
            AddToggle("rtgbVendor", PartyText(reportTypeFlag), "Party");
            AddToggle("rtgbVendorAccount", "Account", "Account");
            AddToggle("rtgbReferBy", "Refer By", "ReferBy");
            if (salesPerson)
            {
                AddToggle("rtgbArSalesPer", "Sales Person", "SalesPerson", HasSalesPerson(reportTypeFlag));
            }
            if (productGroup)
            {
                AddToggle("rtgbProductGp2", "Product Group", "Attribute");
            }
            AddToggle("rtgbMngZone", "Zone Manager", "ReferBy(Zone)");
            AddToggle("rtgbMngRegion", "Region Manager", "ReferBy(Region)");
            AddToggle("rtgbMngArea", "Area Manager", "ReferBy(Area)");
            AddToggle("rtgbMngLocality", "Locality Manager", "ReferBy(Locality)");
        }

        /// <summary>The station toggles shared by rgbStation, rgbStationWp and rgbStationWithoutSP.</summary>
        protected void AddStationToggles(string reportTypeFlag, bool salesPerson, bool productGroup)
        {
            AddToggle("rtgbCountry", "Country", "Country");
            AddToggle("rtgbState", "State", "State");
            AddToggle("rtgbDistrict", "District", "District");
            AddToggle("rtgbStation", "Station", "Station");
            AddToggle("rtgbStatVendor", PartyText(reportTypeFlag), "Party");
            AddToggle("rtgbStatVendorAccount", "Account", "Account");
            AddToggle("rtgbStatReferBy", "Refer By", "ReferBy");
            if (salesPerson)
            {
                AddToggle("rtgbStSalesPer", "Sales Person", "SalesPerson", HasSalesPerson(reportTypeFlag));
            }
            if (productGroup)
            {
                AddToggle("rtgbProductGp3", "Product Group", "Attribute");
            }
        }
    }

    /// <summary>Group on product: category, marketing company, brand, product, strength, product group.</summary>
    public class rgbProduct : rgbToggleButtonGroup
    {
        public rgbProduct(string reportTypeFlag) : base("rgbProduct", "Product")
        {
            AddToggle("rtgbProdCategory", "Category", "Category");
            AddToggle("rtgbMktg", "Marketing", "MarketingCo");
            AddToggle("rtgbBrand", "Brand", "Brand");
            AddToggle("rtgbProduct", "Product", "Product");
            AddToggle("rtgbStrength", "Strength", "Strength");
            AddToggle("rtgbProductGp1", "Product Group", "Attribute");
        }
    }

    /// <summary>Group on the party's area hierarchy, party, account, refer-by, sales person and managers.</summary>
    public class rgbArea : rgbToggleButtonGroup
    {
        public rgbArea(string reportTypeFlag) : base("rgbArea", "Area")
        {
            AddAreaToggles(reportTypeFlag, true, true);
        }
    }

    /// <summary>The area group of working-plan reports (no product group).</summary>
    public class rgbAreaWp : rgbToggleButtonGroup
    {
        public rgbAreaWp(string reportTypeFlag) : base("rgbAreaWp", "Area")
        {
            AddAreaToggles(reportTypeFlag, true, false);
        }
    }

    /// <summary>The area group without the sales person.</summary>
    public class rgbAreaWithoutSP : rgbToggleButtonGroup
    {
        public rgbAreaWithoutSP(string reportTypeFlag) : base("rgbAreaWithoutSP", "Area")
        {
            AddAreaToggles(reportTypeFlag, false, true);
        }
    }

    /// <summary>Group on the party's station hierarchy, party, account, refer-by, sales person.</summary>
    public class rgbStation : rgbToggleButtonGroup
    {
        public rgbStation(string reportTypeFlag) : base("rgbStation", "Station")
        {
            AddStationToggles(reportTypeFlag, true, true);
        }
    }

    /// <summary>The station group of working-plan reports (no product group).</summary>
    public class rgbStationWp : rgbToggleButtonGroup
    {
        public rgbStationWp(string reportTypeFlag) : base("rgbStationWp", "Station")
        {
            AddStationToggles(reportTypeFlag, true, false);
        }
    }

    /// <summary>The station group without the sales person.</summary>
    public class rgbStationWithoutSP : rgbToggleButtonGroup
    {
        public rgbStationWithoutSP(string reportTypeFlag) : base("rgbStationWithoutSP", "Station")
        {
            AddStationToggles(reportTypeFlag, false, true);
        }
    }

    /// <summary>Group employees on their area and station hierarchies and department.</summary>
    public class rgbPayroll : rgbToggleButtonGroup
    {
        public rgbPayroll() : base("rgbPayroll", "Payroll")
        {
            AddToggle("rtgbRegion", "Region", "Region");
            AddToggle("rtgbArea", "Area", "Area");
            AddToggle("rtgbStation", "Station", "Station");
            AddToggle("rtgbLocality", "Locality", "Locality");
            AddToggle("rtgbCountry", "Country", "Country");
            AddToggle("rtgbState", "State", "State");
            AddToggle("rtgbDistrict", "District", "District");
            AddToggle("rtgbDepartment", "Department", "Department");
        }
    }
}

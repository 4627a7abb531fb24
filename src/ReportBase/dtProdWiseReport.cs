/*
 * Builds a typed report table: a DataTable subclass whose constructor creates a fixed set of
 * product, lot, pricing, tax, transaction, party and geography columns. Each public field keeps
 * the DataColumn returned by Columns.Add, so code that fills or reads rows can index a DataRow
 * with the field instead of repeating the column name as a string. The table holds no rows and no
 * logic of its own; it only fixes column names, types, captions and order. All columns are created
 * in the constructor, so the schema is ready as soon as an instance exists and needs no separate
 * setup call.
 */
using System;
using BaseForms;
using System.Data;
using C1.Win.C1Report;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Chart;

namespace ReportBase
{
    /// <summary>
    /// Only the constructor is added; row creation, Select filters, sorting and binding all come
    /// from the DataTable base. Each instance owns its own column objects, so indexing a row of one
    /// instance with a field from another instance throws instead of reading a value.
    /// </summary>
    public class dtProdWiseReport : System.Data.DataTable
    {
        /// <summary>
        /// The constructor assigns every one of these fields. They are public and writable, so
        /// reassigning one makes it point at a different object while the table keeps the original
        /// column.
        /// </summary>
        public DataColumn NameToDisplay;
        public DataColumn ProdAlias;
        public DataColumn Category;
        public DataColumn Brand;
        public DataColumn Product;
        public DataColumn Strength;
        public DataColumn ShelfID;
        public DataColumn MarketingCo;
        public DataColumn ManufacturingCo;
        public DataColumn FKLotID;
        public DataColumn FKLocationID;
        public DataColumn StockLocation;
        public DataColumn Batch;
        public DataColumn Color;
        public DataColumn MRP;
        public DataColumn ExpiryDate;
        public DataColumn UniqueID;
        public DataColumn Rate;
        public DataColumn RateUnitDesc;
        public DataColumn Qty;
        public DataColumn QtyUnitDesc;
        public DataColumn FreeQty;
        public DataColumn FreeQtyUnitDesc;
        public DataColumn QtySellLoose;
        public DataColumn FreeQtySellLoose;
        public DataColumn UnitSellLoose;
        public DataColumn QtyUnit1;
        public DataColumn FreeQtyUnit1;
        public DataColumn Unit1;
        public DataColumn QtyUnit2;
        public DataColumn FreeQtyUnit2;
        public DataColumn Unit2;
        public DataColumn SchemeDisc;
        public DataColumn SchemeDiscType;
        public DataColumn TradeDisc;
        public DataColumn LotDisc;
        public DataColumn Charged;
        public DataColumn Free;
        public DataColumn TaxCode;
        public DataColumn TaxRate;
        public DataColumn ICRate;
        public DataColumn SCRate;
        public DataColumn AdSCRate;
        public DataColumn ExciseRate;
        public DataColumn TaxAmt;
        public DataColumn Amount;
        public DataColumn NetAmt;
        public DataColumn GrossAmt;
        public DataColumn TradeDiscAmt;
        public DataColumn SchemeDiscAmt;
        public DataColumn SaleRateValue;
        public DataColumn TradeRateValue;
        public DataColumn DistributionRateValue;
        public DataColumn PurchaseRateValue;
        public DataColumn MRPRateValue;
        public DataColumn CostRateValue;
        public DataColumn ValRateAmount;
        public DataColumn SaleRate;
        public DataColumn TradeRate;
        public DataColumn DistributionRate;
        public DataColumn SuggestedRate;
        public DataColumn MRPSaleRateUnitDesc;
        public DataColumn PurchaseRate;
        public DataColumn CostRate;
        public DataColumn PurchaseRateUnitDesc;
        public DataColumn FKSeriesID;
        public DataColumn ID;
        public DataColumn EntryNo;
        public DataColumn EntryDate;
        public DataColumn ReferBy;
        public DataColumn SalesPerson;
        public DataColumn Party;
        /// <summary>
        /// The field is named Alias but its column is "PartyAlias", so name-based lookups, filters
        /// and report bindings must use "PartyAlias".
        /// </summary>
        public DataColumn Alias;
        public DataColumn Address;
        public DataColumn Phone;
        public DataColumn Mobile;
        public DataColumn Fax;
        public DataColumn Email;
        public DataColumn Website;
        public DataColumn DOB;
        public DataColumn DOW;
        public DataColumn Account;
        public DataColumn Station;
        public DataColumn District;
        public DataColumn State;
        public DataColumn Country;
        public DataColumn Region;
        public DataColumn Area;
        public DataColumn Locality;
        public DataColumn TranName;
        public DataColumn TranAlias;
        public DataColumn EntryDay;
        public DataColumn EntryTime;
        public DataColumn EntryDateYearID;
        public DataColumn EntryDateMonthID;
        public DataColumn Month;
        public DataColumn PartyReferBy;
        /// <summary>
        /// These four fields map to columns with different names: "ReferBy(Locality)",
        /// "ReferBy(Area)", "ReferBy(Region)" and "ReferBy(Zone)".
        /// </summary>
        public DataColumn LocalityManager;
        public DataColumn AreaManager;
        public DataColumn RegionManager;
        public DataColumn ZoneManager;
        public DataColumn Quarter;
        public DataColumn Attribute;
        public DataColumn RefNo;
        public DataColumn RefDate;
        public DataColumn Remarks;
        public DataColumn LotStockDate;
        public DataColumn StockDate;
        public DataColumn CurStock;
        public DataColumn LotRemarks;
        public DataColumn Barcode;
        public DataColumn StockAge;
        public DataColumn LRNo;
        public DataColumn LRDate;
        public DataColumn ImageID;
        public DataColumn Week;

        /// <summary>
        /// The order of the Columns.Add calls sets each column's Ordinal, and ItemArray and
        /// positional access follow it: NameToDisplay is ordinal 0, ProdAlias 1, Category 2.
        /// Columns.Add throws DuplicateNameException if a name is repeated, so a new column must
        /// not reuse an existing name. A column given no Caption shows its ColumnName as its
        /// caption.
        /// </summary>
        public dtProdWiseReport()
        {
            // TableName identifies the table inside a DataSet's Tables collection and becomes the
            // element name for each row when the table is written as XML.
            TableName = "ProductWiseReport";

            NameToDisplay = Columns.Add("NameToDisplay", typeof(string));
            ProdAlias = Columns.Add("ProdAlias", typeof(string));
            Category = Columns.Add("Category", typeof(string));
            Brand = Columns.Add("Brand", typeof(string));
            Product = Columns.Add("Product", typeof(string));
            Strength = Columns.Add("Strength", typeof(string));
            ShelfID = Columns.Add("ShelfID", typeof(string));
            MarketingCo = Columns.Add("MarketingCo", typeof(string));
            ManufacturingCo = Columns.Add("ManufacturingCo", typeof(string));
            // Unset cells in any column hold DBNull.Value, because AllowDBNull keeps its default
            // of true. Code that reads them must check for DBNull first; for example,
            // (long)row[FKLotID] throws InvalidCastException on an empty cell.
            FKLotID = Columns.Add("FKLotID", typeof(Int64));
            // Caption changes only the display text, so bound grids show "LotNo", while lookups by
            // name still use "FKLotID".
            FKLotID.Caption = "LotNo";
            FKLocationID = Columns.Add("FKLocationID", typeof(Int64));
            StockLocation = Columns.Add("StockLocation", typeof(string));
            Batch = Columns.Add("Batch", typeof(string));
            Color = Columns.Add("Color", typeof(string));
            // MRP is a string column, while Rate and the rate-value columns are decimal. Sorting
            // on MRP is therefore textual: "100" sorts before "20".
            MRP = Columns.Add("MRP", typeof(string));
            ExpiryDate = Columns.Add("ExpiryDate", typeof(DateTime));
            UniqueID = Columns.Add("UniqueID", typeof(string));
            // Decimal columns accept values that convert to decimal. Assigning text such as "abc"
            // throws ArgumentException at the moment of assignment, not later when the report is
            // built.
            Rate = Columns.Add("Rate", typeof(decimal));
            RateUnitDesc = Columns.Add("RateUnitDesc", typeof(string));
            Qty = Columns.Add("Qty", typeof(decimal));
            QtyUnitDesc = Columns.Add("QtyUnitDesc", typeof(string));
            FreeQty = Columns.Add("FreeQty", typeof(decimal));
            FreeQtyUnitDesc = Columns.Add("FreeQtyUnitDesc", typeof(string));
            QtySellLoose = Columns.Add("QtySellLoose", typeof(decimal));
            FreeQtySellLoose = Columns.Add("FreeQtySellLoose", typeof(string));
            UnitSellLoose = Columns.Add("UnitSellLoose", typeof(string));
            QtyUnit1 = Columns.Add("QtyUnit1", typeof(decimal));
            FreeQtyUnit1 = Columns.Add("FreeQtyUnit1", typeof(decimal));
            Unit1 = Columns.Add("Unit1", typeof(string));
            QtyUnit2 = Columns.Add("QtyUnit2", typeof(decimal));
            FreeQtyUnit2 = Columns.Add("FreeQtyUnit2", typeof(decimal));
            Unit2 = Columns.Add("Unit2", typeof(string));
            SchemeDisc = Columns.Add("SchemeDisc", typeof(decimal));
            SchemeDiscType = Columns.Add("SchemeDiscType", typeof(string));
            TradeDisc = Columns.Add("TradeDisc", typeof(decimal));
            LotDisc = Columns.Add("LotDisc", typeof(decimal));
            Charged = Columns.Add("Charged", typeof(decimal));
            Free = Columns.Add("Free", typeof(decimal));
            TaxCode = Columns.Add("TaxCode", typeof(string));
            TaxRate = Columns.Add("TaxRate", typeof(decimal));
            ICRate = Columns.Add("ICRate", typeof(decimal));
            SCRate = Columns.Add("SCRate", typeof(decimal));
            AdSCRate = Columns.Add("AdSCRate", typeof(decimal));
            ExciseRate = Columns.Add("ExciseRate", typeof(decimal));

            TaxAmt = Columns.Add("TaxAmt", typeof(decimal));
            Amount = Columns.Add("Amount", typeof(decimal));
            NetAmt = Columns.Add("NetAmt", typeof(decimal));
            GrossAmt = Columns.Add("GrossAmt", typeof(decimal));
            TradeDiscAmt = Columns.Add("TradeDiscAmt", typeof(decimal));
            // These captions contain spaces and dots that the column names lack. Displays show
            // "Trade Disc.Amount" and "Scheme Disc.Amount", while code and expressions refer to
            // TradeDiscAmt and SchemeDiscAmt.
            TradeDiscAmt.Caption = "Trade Disc.Amount";
            SchemeDiscAmt = Columns.Add("SchemeDiscAmt", typeof(decimal));
            SchemeDiscAmt.Caption = "Scheme Disc.Amount";
            SaleRateValue = Columns.Add("SaleRateValue", typeof(decimal));
            TradeRateValue = Columns.Add("TradeRateValue", typeof(decimal));
            DistributionRateValue = Columns.Add("DistributionRateValue", typeof(decimal));
            PurchaseRateValue = Columns.Add("PurchaseRateValue", typeof(decimal));
            MRPRateValue = Columns.Add("MRPRateValue", typeof(decimal));
            CostRateValue = Columns.Add("CostRateValue", typeof(decimal));
            ValRateAmount = Columns.Add("ValRateAmount", typeof(decimal));
            SaleRate = Columns.Add("SaleRate", typeof(decimal));
            TradeRate = Columns.Add("TradeRate", typeof(decimal));
            DistributionRate = Columns.Add("DistributionRate", typeof(decimal));
            SuggestedRate = Columns.Add("SuggestedRate", typeof(decimal));
            MRPSaleRateUnitDesc = Columns.Add("MRPSaleRateUnitDesc", typeof(string));
            PurchaseRate = Columns.Add("PurchaseRate", typeof(decimal));
            CostRate = Columns.Add("CostRate", typeof(decimal));
            PurchaseRateUnitDesc = Columns.Add("PurchaseRateUnitDesc", typeof(string));

            FKSeriesID = Columns.Add("FKSeriesID", typeof(Int64));
            ID = Columns.Add("ID", typeof(Int64));
            EntryNo = Columns.Add("EntryNo", typeof(string));
            // EntryDate is a string column, unlike ExpiryDate, RefDate and the stock dates, which
            // are DateTime. Sorting or filtering on it compares text, so the resulting order
            // depends on the date format written into it. EntryDay, EntryTime and Month are text
            // as well.
            EntryDate = Columns.Add("EntryDate", typeof(string));
            ReferBy = Columns.Add("ReferBy", typeof(string));
            SalesPerson = Columns.Add("SalesPerson", typeof(string));
            Party = Columns.Add("Party", typeof(string));
            Alias = Columns.Add("PartyAlias", typeof(string));
            Address = Columns.Add("Address", typeof(string));
            Phone = Columns.Add("Phone", typeof(string));
            Mobile = Columns.Add("Mobile", typeof(string));
            Fax = Columns.Add("Fax", typeof(string));
            Email = Columns.Add("Email", typeof(string));
            Website = Columns.Add("Website", typeof(string));
            DOB = Columns.Add("DOB", typeof(DateTime));
            DOW = Columns.Add("DOW", typeof(DateTime));
            Account = Columns.Add("Account", typeof(string));
            Station = Columns.Add("Station", typeof(string));
            District = Columns.Add("District", typeof(string));
            State = Columns.Add("State", typeof(string));
            Country = Columns.Add("Country", typeof(string));
            Region = Columns.Add("Region", typeof(string));
            Area = Columns.Add("Area", typeof(string));
            Locality = Columns.Add("Locality", typeof(string));
            TranName = Columns.Add("TranName", typeof(string));
            TranAlias = Columns.Add("TranAlias", typeof(string));
            EntryDay = Columns.Add("EntryDay", typeof(string));
            EntryTime = Columns.Add("EntryTime", typeof(string));
            // The year and month ID columns are int, so they sort numerically (2 before 10). The
            // text Month column would sort alphabetically instead.
            EntryDateYearID = Columns.Add("EntryDateYearID", typeof(int));
            EntryDateMonthID = Columns.Add("EntryDateMonthID", typeof(int));
            Month = Columns.Add("Month", typeof(string));

            PartyReferBy = Columns.Add("PartyReferBy", typeof(string));
            // Names that contain parentheses must be wrapped in brackets inside column
            // expressions, RowFilter and Select strings, for example "[ReferBy(Area)] = 'X'".
            // Without the brackets the parser reads ReferBy( as a function call and throws.
            LocalityManager = Columns.Add("ReferBy(Locality)", typeof(string));
            AreaManager = Columns.Add("ReferBy(Area)", typeof(string));
            RegionManager = Columns.Add("ReferBy(Region)", typeof(string));
            ZoneManager = Columns.Add("ReferBy(Zone)", typeof(string));
            Quarter = Columns.Add("Quarter", typeof(string));
            Attribute = Columns.Add("Attribute", typeof(string));
            RefNo = Columns.Add("RefNo", typeof(string));
            RefDate = Columns.Add("RefDate", typeof(DateTime));
            Remarks = Columns.Add("Remarks", typeof(string));
            LotStockDate = Columns.Add("LotStockDate", typeof(DateTime));
            // Bound displays show "Stock Date(Lot)" and "Stock Date", while code must use
            // "LotStockDate" and "StockDate".
            LotStockDate.Caption = "Stock Date(Lot)";
            StockDate = Columns.Add("StockDate", typeof(DateTime));
            StockDate.Caption = "Stock Date";
            CurStock = Columns.Add("CurStock", typeof(decimal));
            // CurStock is decimal like Qty, so fractional stock such as 2.5 is kept exactly, not
            // rounded.
            CurStock.Caption = "Current Stock";
            LotRemarks = Columns.Add("LotRemarks", typeof(string));
            LotRemarks.Caption = "Lot Remarks";
            // Barcode is Int64, so assigned values must be whole numbers within Int64 range. Text
            // containing letters throws on assignment, and text with leading zeros keeps only the
            // number, so "007" is stored as 7.
            Barcode = Columns.Add("Barcode", typeof(Int64));
            // StockAge is a plain int cell. The table does not derive it from StockDate or
            // LotStockDate, so whatever fills the rows must supply it.
            StockAge = Columns.Add("StockAge", typeof(int));
            LRNo = Columns.Add("LRNo", typeof(string));
            // Only the caption gains the dot and space ("LR No."); the column is still looked up
            // as "LRNo".
            LRNo.Caption = "LR No.";
            LRDate = Columns.Add("LRDate", typeof(DateTime));
            LRDate.Caption = "LR Date";
            // ImageID and Week are added last and get the highest ordinals. A column appended
            // after Week takes the next ordinal without shifting any existing one, whereas
            // inserting a call earlier in the sequence would renumber every column after it.
            ImageID = Columns.Add("ImageID", typeof(Int64));
            Week = Columns.Add("Week", typeof(int));
        }
    }
}

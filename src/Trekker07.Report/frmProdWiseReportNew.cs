namespace Trekker07
{
    /// <summary>
    /// The product-wise sale report on frmReportbaseNew: its name, the ribbon parts it uses, and its data from the
    /// server for the form's dates and filters (in the analysis view, the columns chosen with Set Grid Layout).
    /// </summary>
    public class frmProdWiseReportNew : frmReportbaseNew
    {
        public frmProdWiseReportNew()
        {
            RptName = ReportName = Text = "Product Wise Sales";
            SummaryReport = DetailReport = true;
        }

        public override void SetFormLoad()
        {
            rgbDateRange.Visible = rgbQuery.Visible = rgbButtons.Visible = true;
            chkShowVirtual.Visible = cboReportType.Visible = true;
            btnProduct.Visible = btnCustomer.Visible = btnManufacturer.Visible = btnAccounts.Visible = true;
            btnReferBy.Visible = btnSeries.Visible = btnSalesPerson.Visible = btnVendor.Visible = true;
        }

        public override void ViewData()
        {
            dsReport = objRpt.wsViewDataFiltered(FromDate, ToDate, ViewType == 'A' ? SetColumnString() : "", "EntryDate", strFilterProduct, btnSeries.strFilterSeries, strFilterLocation,
                strFilterParty, strFilterReferBy, strFilterEmployee, btnSalesPerson.strFilterSalesPerson, strFilterManufacturer, strFilterAcc);
        }
    }
}

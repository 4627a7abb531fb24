using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using SystemClass;
using BrironexControls;
namespace ReportBase
{
    public partial class frmReportBase : BaseForms.frmBaseC1Form
    {
        #region Variable Declaration
        #endregion Variable Declaration
    }
}

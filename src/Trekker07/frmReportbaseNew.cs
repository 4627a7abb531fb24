/*
 * Base report window that holds the state and controls shared by reports: a date range, filter
 * strings and tables, print and export settings, upload options, and the chart and pivot toolbar
 * controls. Most fields are public or protected, so other code can set filters and flags on an
 * instance directly. Printer and location settings are copied from SystemClass.General global
 * values as each instance is created. The constructor builds the designer controls first, then
 * creates a background worker with progress and cancellation enabled, wires its three events, sets
 * the default view type and hides the generating panel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BaseForms;
using BrironexControls;
using System.Resources;
using C1.Win.C1Report;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.C1List;
using System.IO;
using System.Data.OleDb;
using GeneralClass;
using System.ComponentModel;
using Trekker07.TextEditor;
using SystemClass;
using Trekker07.Custom_Controls;
namespace Trekker07
{
    public partial class frmReportbaseNew : frmBaseC1Form
    {
        #region "Variables Declaration"

        #region WebServices

        private wsTrekkerWinServices.wsGeneralService objwsGeneral;

        #endregion

        /// <summary>
        /// Report state flags; like every bool field without an initializer, these start false,
        /// while the ones given true below start enabled.
        /// </summary>
        public bool IsfdgRptVisible = false;
        public bool IsAnalysis = false;
        /// <summary>
        /// Has no initializer, so it would hold '\0', but the constructor always sets it to 'R'
        /// before any caller can read it.
        /// </summary>
        public char ViewType;
        public bool ToScheduleReport;
        /// <summary>
        /// The schedule fields below start at their type defaults (false, 0, null,
        /// DateTime.MinValue) and stay that way unless a caller assigns them.
        /// </summary>
        public bool ScheduleReport;
        public long ScheduleID;
        public string ScheduleEMailID;
        public string ScheduleMessage;
        public DateTime ScheduleStartDate;
        public string ScheduleMobileNo;
        public char MailFlag;
        public char PartyFlagForMail;
        public long FKPartyID;
        public string Path;
        public DataSet dsUser;

        /// <summary>
        /// Starts as an empty string rather than null, so calls such as Trim or Length on it do not
        /// throw before it is assigned.
        /// </summary>
        public string AttachmentType = "";
        public string Message = "";

        public bool IsOnDoubleClick;
        /// <summary>
        /// Most filters come in pairs: a string form and a DataTable form. Both start null here,
        /// except strFilterLocation, which is set from the login globals further down.
        /// </summary>
        public string strFilterParty;
        public DataTable dtFilterParty;
        public string strFilterManufacturer;
        public DataTable dtFilterManufacturer;
        public string FilterAccount;
        public string strFilterBatch;
        public DataTable dtFilterBatch;
        public string strFilterAcc;
        public DataTable dtFilterAcc;
        public string strFilterColor;
        public DataTable dtFilterColor;
        /// <summary>
        /// The numeric IDs and basis bounds default to 0 until assigned.
        /// </summary>
        public long VendorID;
        public short MinBasis;
        public short MaxBasis;
        public long PostingID;
        /// <summary>
        /// Starts at DateTime.MinValue. Nothing shown copies values between these fields and the
        /// dtpFromDate and dtpToDate ribbon pickers.
        /// </summary>
        public DateTime FromDate;
        public DateTime ToDate;
        public string strFilterProduct;
        public string strFilterReferBy;
        public DataTable dtFilterProduct;
        public DataTable dtFilterReferBy;
        public string SalesValuationOn;
        public string PurchaseValuationOn;
        public char ReportType;
        public char SalesValuationOnFlag;
        public char PurchaseValuationOnFlag;
        public DataTable dtFilterLocation;

        public bool SetFromGrid = true;
        public bool PrintCompress;
        public bool PrintTime;
        /// <summary>
        /// These containers are created empty, so tables can be added or filled without a null
        /// check. dsFilterXml, dsParameter, dsText and dsReportData get no initializer here; only
        /// dsParameter is created, in the constructor.
        /// </summary>
        public DataTable dtColList = new DataTable();
        public DataSet dsProduct = new DataSet();
        /// <summary>
        /// Private array with no initializer, so it stays null until something assigns it.
        /// </summary>
        private System.Windows.Forms.Control[] disabledControls;
        public DataSet dsFilterProduct = new DataSet();
        public DataSet dsRptDefParameter = new DataSet();
        public DataSet dsFilterXml;
        public DataSet dsFilterBatch = new DataSet();
        public DataSet dsFilterColor = new DataSet();
        /// <summary>
        /// The string fields below start as empty strings, not null, so comparisons and
        /// concatenation work before a report assigns them.
        /// </summary>
        public string RType = "";
        public string NarrFilter = "";
        public string FrmDateFilter = "";
        public string ToDateFilter = "";
        public string GroupProduct = "";
        public string strFilterTranName = "";
        public string ProdCusWsSalesRptType = "";
        public string GroupParty = "";
        public string RptName = "";
        public string strInvoiceID = "";
        public string TAlias = "";
        public string VoucherTID = "";
        public string ReportName = "";
        public string HeaderText = "";

        public bool FirstTime = true;
        public bool IsFilterAdd = false;
        public bool IsUpdateToOrder = false;
        public bool IsLblVisible = false;
        public bool btnAccFltr = false;
        public bool IsGrouped = false;
        public bool IsSave = false;
        public bool IsRestore = false;
        public bool IsFromPrint = false;
        /// <summary>
        /// Defaults to a space character rather than '\0'.
        /// </summary>
        public char Basisof = ' ';
        public int NoOfLineInHeader = 0;
        public int VisibleColumnIndex = 0;
        /// <summary>
        /// Report-mode flags, all false by default. Nothing shown keeps them exclusive of one
        /// another.
        /// </summary>
        public bool SummaryReport = false;
        public bool DetailReport = false;
        public bool MontwiseReport = false;
        public bool DatewiseReport = false;
        public bool MonthlyReport = false;
        public bool QuarterlyReport = false;
        public bool CumulativeReport = false;
        public bool UserwiseReport = false;

        /// <summary>
        /// Field initializers run before the constructor body and copy these bool, int and string
        /// values from SystemClass.General once per form instance. A later change to a global does
        /// not reach a form that is already open.
        /// </summary>
        public bool IsDotMatrix = SystemClass.General.gblboolDotMatrixPrinter;
        public bool IsThermal = SystemClass.General.gblboolThermalPrinter;
        /// <summary>
        /// An admin user gets null (no location restriction). Any other user gets
        /// gblstrUserLocationID. For example, a non-admin whose location ID is "3" starts with
        /// strFilterLocation == "3".
        /// </summary>
        public string strFilterLocation = SystemClass.General.gblboolIsAdmin ? null : SystemClass.General.gblstrUserLocationID;
        public int NoOfCols = SystemClass.General.gblintNoofColumns;
        public int LeftMargin = SystemClass.General.gblintLeftMargin;
        public int RightMargin = SystemClass.General.gblintRightMargin;
        /// <summary>
        /// Holds gblstrCutCommand only when the thermal-printer flag is set; otherwise it is an
        /// empty string, so appending it to output adds nothing.
        /// </summary>
        public string CutCommand = SystemClass.General.gblboolThermalPrinter ? SystemClass.General.gblstrCutCommand : "";
        public bool PrintHeader = true;
        public bool PrintDate = SystemClass.General.gblboolPrintDate;
        public bool PrintPageNo = SystemClass.General.gblboolPrintPageNo;
        public long CustID;
        public bool ISGraphBtn = true;
        public bool IsToolStrip = true;
        public bool IsSetColumn = true;
        public bool IsPrintOption = true;
        /// <summary>
        /// Both start true and mark that the color and batch lists have not yet been filled on this
        /// instance.
        /// </summary>
        public bool FirstTimeColorFill = true;
        public bool FirstTimeBatchFill = true;

        /// <summary>
        /// Page orientation defaults to portrait.
        /// </summary>
        public bool IsPortrait = true;

        public bool IsRefreshList = true;
        public bool IsValidDate = true;

        public bool IsAutoSizeColumn = true;
        /// <summary>
        /// Starts true, the same as the other feature toggles initialized to true in this block.
        /// </summary>
        public bool GraphPressed = true;

        public bool IsPrintGroupWsReq = false;
        public bool IsPrintGroupWs = false;
        public DataSet dsSeriesFilter = new DataSet();
        public DataSet dsParameter;
        public DataSet dsSeries = new DataSet();
        /// <summary>
        /// Private per-form data sets for colors and batches; dsText has no initializer and is null
        /// until assigned.
        /// </summary>
        private DataSet dsColor = new DataSet();
        private DataSet dsBatch = new DataSet();
        private DataSet dsText;
        #endregion

        /// <summary>
        /// dsReportData and dsReport start null, so code reading them must expect null before a
        /// report has been loaded.
        /// </summary>
        public DataSet dsReportData;
        public DataSet dsReport;
        public DataTable dtReportData;
        private wsTrekkerWinServices.wsProduct objWsProduct;
        /// <summary>
        /// Internal, not private, so any code in the same assembly can reach this reports service
        /// proxy through the form.
        /// </summary>
        internal wsTrekkerWinServices.wsReports objRpt;
        private wsTrekkerWinServices.wsSeriesMaster objwsSeries;
        /// <summary>
        /// Upload settings: a flag plus file name, path and format strings that start empty.
        /// </summary>
        public bool IsFromUpload;
        public string UploadFileName = "";
        public string UploadPath = "";
        public string UploadFormat = "";

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool IsRemoveRow = true;
        /// <summary>
        /// Chart source: dtGraph supplies the data, and XAxisColumn and YAxisColumn name its
        /// columns. They are protected, so derived forms can set them.
        /// </summary>
        protected DataTable dtGraph;
        protected string XAxisColumn;
        protected string YAxisColumn;

        /// <summary>
        /// Protected row for the current user's rights; it starts null.
        /// </summary>
        protected DataRow drUserRights;
        public string strFilterEmployee;
        public bool SetProdFilter = false;

        public System.Data.DataSet dsFilterEmp = new DataSet();
        public System.Data.DataSet dsEmployeeAttribute = new DataSet();
        public System.Windows.Forms.SaveFileDialog dlgSave;

        /// <summary>
        /// Tree filter strings, one per hierarchy (category, region, account group and so on). Each
        /// starts empty rather than null.
        /// </summary>
        public string CategoryTree = "";
        public string MarketingTree = "";
        public string BrandTree = "";
        public string AttributeTree = "";
        public string ProductTree = "";
        public string StrengthTree = "";
        public string DescriptionTree = "";
        public string CategoryGroupTree = "";
        public string MarketingCoTree = "";
        public string RegionTree = "";
        public string AreaTree = "";
        public string StationTree = "";
        public string LocalityTree = "";
        public string AcGroupTree = "";
        public string ReferByTree = "";
        public string ReferByRegionTree = "";
        public string ReferByAreaTree = "";
        public string ReferByLocalityTree = "";
        public string DepartmentTree = "";

        /// <summary>
        /// Both printer control strings begin with the escape control character (U+001B). They are
        /// built once per instance as fields and never reassigned in this code.
        /// </summary>
        private string COMP = BrironexConvert.ToString('\u001B') + BrironexConvert.ToString('\u000F');
        private string COMP_OFF = BrironexConvert.ToString('\u001B') + "!" + BrironexConvert.ToString('\0');

        #region "Context Menu"

        #region CTMSRptBase ContextMenuStrip
        //
        //Component Name    :   CTMSRptBase
        //Type              :   ContextMenuStrip
        //
        public BrironexControls.BrironexContextMenuStrip CTMSRptBase;            //      ContextMenu Strip on FlexGrid
        private BrironexControls.BrironexToolStripMenuItem CTMSItemPreview;   //          Preview BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemPrint;     //          Print BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemPrintTemplate; //        PrintTempate BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemEmail;     //        Email BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemExport;    //        Export BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemExcel;     //          Excel BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemExcelx;     //          Excel BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemText;      //          Text BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemPdf;       //          PDF BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemHTML; //         HTML BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemAdvanceOption; //Advanced Options BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemGraph;              //     Graph BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemLayout; //        Layout BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemExit;      //      Exit BtnControl in ContextMenu
        private BrironexControls.BrironexToolStripMenuItem CTMSItemFind;      //      Find BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemSetColumn;  //      Set Column BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemXML;        //      XML BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemRTF;      //      RTF BtnControl in ContextMenu
        public BrironexControls.BrironexToolStripMenuItem CTMSItemRemove; //   Hide column
        /// <summary>
        /// Separators that split the context menu items into groups.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        #endregion

        #endregion

        #region "Form Controls"

        public BrironexControls.BrironexLabel lblFooter;
        /// <summary>
        /// Designer-created controls. They are only declared here and are null until
        /// InitializeComponent runs in the constructor.
        /// </summary>
        private System.Windows.Forms.PrintDialog dlgPrint;
        private C1.Win.C1Ribbon.RibbonProgressBar rbnpbRptBase;
        /// <summary>
        /// The date-range ribbon group holds dtpFromDate and dtpToDate, which sit beside the
        /// FromDate and ToDate fields declared above.
        /// </summary>
        public BrironexControls.BrironexRibbonGroup rgbDateRange;
        public BrironexControls.BrironexRibbonTab rtabView;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpFromDate;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpToDate;
        public BrironexControls.BrironexStatusBar sbRptBase;
        public BrironexControls.BrironexRibbonButton tsbPreview;
        public BrironexControls.BrironexRibbonButton tsbPrint;
        public BrironexControls.BrironexRibbonButton tsbPrintTemplate;
        public BrironexControls.BrironexRibbonButton tsbEmail;
        public C1.Win.C1Ribbon.RibbonSplitButton tsbExport;
        public BrironexControls.BrironexRibbonButton tsbExportExcel;
        public BrironexControls.BrironexRibbonButton tsbExportExcelx;
        public BrironexControls.BrironexRibbonButton tsbExportText;
        public BrironexControls.BrironexRibbonButton tsbExportPDF;
        public BrironexControls.BrironexRibbonButton tsbExportHTML;
        public BrironexControls.BrironexRibbonButton tsbExportXML;
        public BrironexControls.BrironexRibbonButton tsbExportRTF;
        public BrironexControls.BrironexRibbonButton tsbExportAdvanceOptions;
        public BrironexControls.BrironexRibbonGroup tsRptBase;
        public BrironexControls.BrironexRibbonButton tsbPrintOption;
        public BrironexControls.BrironexRibbonButton tsbSetGridLayout;
        public BrironexControls.BrironexRibbonButton tsbSaveColumn;
        public BrironexControls.BrironexRibbonButton btnFind;
        public BrironexControls.BrironexRibbonButton btnExit;
        public BrironexControls.BrironexRibbonButton btnInfo;
        public BrironexControls.BrironexRibbonGroup rgbButtons;
        public BrironexControls.BrironexRibbonGroup rgb5;
        public BrironexControls.BrironexRibbonGroup rgb6;
        /// <summary>
        /// Option check boxes hosted in the ribbon; each one exposes a report option to the user.
        /// </summary>
        public BrironexControls.BrironexCheckBoxHost chkIncludeReturn;
        public BrironexControls.BrironexCheckBoxHost chkIncludeChallan;
        public BrironexControls.BrironexCheckBoxHost chkShowNillQty;
        private BrironexControls.BrironexProgressBar pbRpt;
        public BrironexControls.BrironexRibbonGroup rgb1;
        public BrironexControls.BrironexRibbonGroup rgb2;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpDateModified1;
        public BrironexControls.BrironexRibbonTextBox txtSeries2;
        public BrironexControls.BrironexRibbonTextBox txtEntry2;
        public BrironexControls.BrironexRibbonGroup rgbView;
        public BrironexControls.BrironexRibbonButton btnView;
        public BrironexControls.BrironexButtonHost btnProduct;
        public BrironexControls.BrironexButtonHost btnCustomer;
        public BrironexControls.BrironexButtonHost btnManufacturer;
        public BrironexControls.BrironexButtonHost btnAccounts;
        public BrironexControls.BrironexButtonHost btnReferBy;
        public BrironexControls.BrironexButtonHost btnBatch;
        public Trekker07.Custom_Controls.btnSeriesFilterHost btnSeries;
        public Trekker07.Custom_Controls.btnSalesPersonFilterHost btnSalesPerson;
        public BrironexControls.BrironexButtonHost btnVendor;
        public BrironexControls.BrironexRibbonGroup rgbQuery;
        public BrironexControls.BrironexRibbonLabel ribbonLabel1;
        public BrironexControls.BrironexRibbonLabel ribbonLabel2;
        public BrironexControls.BrironexCheckBoxHost chkShowVirtual;
        public BrironexControls.BrironexCheckBoxHost chkShowNil;
        /// <summary>
        /// Custom hosted combo for choosing a location, separate from the strFilterLocation string
        /// set at construction.
        /// </summary>
        public Trekker07.Custom_Controls.cboLocationHost cboLocation;
        public BrironexControls.BrironexCheckBoxHost chkDeductReturn;
        public BrironexControls.BrironexCheckBoxHost chkIncludePending;
        public BrironexControls.BrironexComboBoxHost cboReportType;
        public BrironexControls.BrironexRibbonGroup rgb3;
        public BrironexControls.BrironexRibbonGroup rgb4;
        /// <summary>
        /// The main result grid; IsfdgRptVisible is a separate flag for its visibility state.
        /// </summary>
        public BrironexControls.BrironexFlexGrid fdgRpt;
        public BrironexControls.BrironexRibbonButton rbtnFind;
        /// <summary>
        /// Upload split button with one child button per file format, matching the export buttons
        /// above.
        /// </summary>
        public C1.Win.C1Ribbon.RibbonSplitButton rsbUpload;
        public BrironexControls.BrironexRibbonButton rbtnUploadExcel;
        public BrironexControls.BrironexRibbonButton rbtnUploadExcelx;
        public BrironexControls.BrironexRibbonButton rbtnUploadXML;
        public BrironexControls.BrironexRibbonButton rbtnUploadRTF;
        public BrironexControls.BrironexRibbonButton rbtnUploadPDF;
        public BrironexControls.BrironexRibbonButton rbtnUploadHTML;
        /// <summary>
        /// Print-format combo plus the buttons that print, preview and set a chosen format.
        /// </summary>
        public Trekker07.Custom_Controls.cboPrintFormatHost cboFormat;
        public BrironexControls.BrironexRibbonButton rbtnPrintFormat;
        public BrironexControls.BrironexRibbonButton rbtnPreviewFormat;
        public BrironexControls.BrironexRibbonButton rbtnSetFormat;
        public BrironexControls.BrironexRibbonGroup rgbFormat;
        public BrironexControls.BrironexRibbonButton rbtnPrintChart;
        public System.Windows.Forms.ContextMenuStrip cmsChart;
        public System.Windows.Forms.ToolStripMenuItem tsmNormal;
        /// <summary>
        /// Chart ribbon controls: the chart type toggles pick the chart kind, and the palette
        /// toggles pick a color theme.
        /// </summary>
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbChart;
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbChartType;
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbPalette;
        protected BrironexControls.BrironexRibbonToggleButton btnShowTitle;
        protected BrironexControls.BrironexRibbonToggleButton btnShowGridLines;
        protected BrironexControls.BrironexRibbonToggleButton btnStacked;
        protected BrironexControls.BrironexRibbonToggleButton btnTotalOnly;
        protected BrironexControls.BrironexRibbonToggleButton btnChartBar;
        protected BrironexControls.BrironexRibbonToggleButton btnChartColumn;
        protected BrironexControls.BrironexRibbonToggleButton btnChartArea;
        protected BrironexControls.BrironexRibbonToggleButton btnChartLine;
        protected BrironexControls.BrironexRibbonToggleButton btnChartScatter;
        protected BrironexControls.BrironexRibbonToggleButton btnChartPie;
        protected BrironexControls.BrironexRibbonToggleButton btnStanderd;
        protected BrironexControls.BrironexRibbonToggleButton btnOffice;
        protected BrironexControls.BrironexRibbonToggleButton btnGrayScale;
        protected BrironexControls.BrironexRibbonToggleButton btnApex;
        protected BrironexControls.BrironexRibbonToggleButton btnAspect;
        protected BrironexControls.BrironexRibbonToggleButton btnCivic;
        protected BrironexControls.BrironexRibbonToggleButton btnConcourse;
        protected BrironexControls.BrironexRibbonToggleButton btnEquity;
        protected BrironexControls.BrironexRibbonToggleButton btnFlow;
        protected BrironexControls.BrironexRibbonToggleButton btnFoundry;
        protected BrironexControls.BrironexRibbonToggleButton btnMedian;
        protected BrironexControls.BrironexRibbonToggleButton btnMetro;
        protected BrironexControls.BrironexRibbonToggleButton btnModule;
        protected BrironexControls.BrironexRibbonToggleButton btnOpulent;
        protected BrironexControls.BrironexRibbonToggleButton btnOriel;
        protected BrironexControls.BrironexRibbonToggleButton btnOrigin;
        protected BrironexControls.BrironexRibbonToggleButton btnPaper;
        protected BrironexControls.BrironexRibbonToggleButton btnSolstice;
        protected BrironexControls.BrironexRibbonToggleButton btnTechnic;
        protected BrironexControls.BrironexRibbonToggleButton btnTrek;
        protected BrironexControls.BrironexRibbonToggleButton btnUrban;
        protected BrironexControls.BrironexRibbonToggleButton btnVerve;
        protected C1.Win.C1Chart.ChartDataSeries seriesForBar;
        /// <summary>
        /// OLAP pivot page shown as an alternative view of the report data.
        /// </summary>
        protected BrironexControls.BrironexOLAPPage olapRpt;

        #endregion

        #region "ToolStrip"

        #region tsRptBase ToolStripbase
        //
        //Component Name    :   tsRptBase
        //Type              :   ToolStrip
        //
        private C1.Win.C1Ribbon.RibbonSplitButton tsbGrid; //                               Grid BtnControl in ToolStrip

        private C1.Win.C1Ribbon.RibbonLabel lblBlank1;
        private C1.Win.C1Ribbon.RibbonLabel lblBlank2;

        private C1.Win.C1Ribbon.RibbonTextBox txtSave;

        private BrironexControls.BrironexComboBoxHost cboOpen;
        private BrironexControls.BrironexButtonHost btnOpen;
        private BrironexControls.BrironexButtonHost btnSave;
        private BrironexControls.BrironexButtonHost btnRemove;
        private BrironexControls.BrironexButtonHost btnExport;
        private BrironexControls.BrironexButtonHost btnImport;

        /// <summary>
        /// Total-row and total-column split buttons, each with grand, subtotal and no-total
        /// toggles, plus a show-zeros toggle.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonSplitButton tsbTotalRows;
        private C1.Win.C1Ribbon.RibbonSplitButton tsbTotalCols;

        private BrironexControls.BrironexRibbonToggleButton btnShowZeros;
        private BrironexControls.BrironexRibbonToggleButton btnRowGrandTotals;
        private BrironexControls.BrironexRibbonToggleButton btnRowSubtotals;
        private BrironexControls.BrironexRibbonToggleButton btnRowNoTotals;
        private BrironexControls.BrironexRibbonToggleButton btnColGrandTotals;
        private BrironexControls.BrironexRibbonToggleButton btnColSubtotals;
        private BrironexControls.BrironexRibbonToggleButton btnColNoTotals;

        #endregion

        #endregion

        /// <summary>
        /// Protected report object and print preview control shared by derived forms.
        /// </summary>
        protected BaseForms.Report objReport;
        protected C1.Win.C1Preview.C1PrintPreviewControl rptControl;
        private wsTrekkerWinServices.wsMailService objSendMail;
        /// <summary>
        /// Not created by the designer: the constructor creates it after InitializeComponent and
        /// wires its events.
        /// </summary>
        private BrironexControls.BrironexBackGroundWorker bgWorker;

        private wsTrekkerWinServices.wsTextEditor objWsTextEditor;
        private Trekker07.TextEditor.frmTextEditor objText;

        private System.ComponentModel.IContainer components;
        protected C1.Win.C1Chart.C1Chart chtBase;
        /// <summary>
        /// A panel with a label, a progress bar and a cancel button, shown while a report is being
        /// generated; the constructor hides it at start.
        /// </summary>
        private System.Windows.Forms.GroupBox gbGenerate;
        private System.Windows.Forms.Button btnCancelReport;
        private System.Windows.Forms.Label lblGenerating;
        private System.Windows.Forms.ProgressBar pbGenerate;

        /// <summary>
        /// Builds the designer controls, sets up the background worker used to generate reports,
        /// and sets the starting view and panel state.
        /// </summary>
        public frmReportbaseNew()
        {
            // Must run first. gbGenerate and the other controls are null until it returns, so the
            // Visible assignment below would throw a NullReferenceException if the order were
            // swapped.
            InitializeComponent();
            bgWorker = new BrironexControls.BrironexBackGroundWorker();
            // Wires the three worker events: DoWork does the work on a pool thread, while
            // ProgressChanged and RunWorkerCompleted are raised on the thread that called
            // RunWorkerAsync.
            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            // Without this, any ReportProgress call would throw InvalidOperationException.
            bgWorker.WorkerReportsProgress = true;
            // Without this, CancelAsync would throw InvalidOperationException, so cancelling
            // generation would fail.
            bgWorker.WorkerSupportsCancellation = true;
            // Creates an empty parameter set so later code can add tables without checking for
            // null.
            dsParameter = new DataSet();
            // Sets the starting view type; callers may change it after construction.
            ViewType = 'R';
            IsAnalysis = false;
            // The generating panel stays hidden until a report run shows it.
            gbGenerate.Visible = false;
            IsUploadImage = false;
        }
    }

}

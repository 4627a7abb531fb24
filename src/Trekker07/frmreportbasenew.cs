using System;
using System.Data;
using System.Windows.Forms;
using BaseForms;
using SwilControls;
using System.Resources;
using C1.Win.C1Report;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.C1List;
using System.IO;
using System.Data.OleDb;
using GeneralClass;
using System.ComponentModel;
using ErrorClass;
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
        /// The flags below all default to false or true as shown. Derived forms change them to
        /// switch parts of the shared window on or off, so the defaults define what a bare subclass
        /// shows.
        /// </summary>
        public bool IsfdgRptVisible = false;
        public bool IsAnalysis = false;
        public char ViewType;
        public bool ToScheduleReport;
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

        public string AttachmentType = "";
        public string Message = "";

        public bool IsOnDoubleClick;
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
        public long VendorID;
        public short MinBasis;
        public short MaxBasis;
        public long PostingID;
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
        /// These data sets and tables are created empty at construction and are never null on a new
        /// instance. Fields declared without an initializer, such as dsFilterXml, dsReportData and
        /// the filter DataTables, start as null.
        /// </summary>
        public DataTable dtColList = new DataTable();
        public DataSet dsProduct = new DataSet();
        private System.Windows.Forms.Control[] control;
        public DataSet dsFilterProduct = new DataSet();
        public DataSet dsRptDefParameter = new DataSet();
        public DataSet dsFilterXml;
        public DataSet dsFilterBatch = new DataSet();
        public DataSet dsFilterColor = new DataSet();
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

        /// <summary>
        /// FirstTime starts true, so the first pass through report setup can be told apart from
        /// later refreshes.
        /// </summary>
        public bool FirstTime = true;
        public bool IsFilterAdd = false;
        public bool IsUpdateToOrder = false;
        public bool IsLblVisible = false;
        public bool btnAccFltr = false;
        public bool IsGrouped = false;
        public bool IsSave = false;
        public bool IsRestore = false;
        public bool IsFromPrint = false;
        public char Basisof = ' ';
        public int NoOfLineInHeader = 0;
        public int VisibleColumnIndex = 0;
        public bool SummaryReport = false;
        public bool DetailReport = false;
        public bool MontwiseReport = false;
        public bool DatewiseReport = false;
        public bool MonthlyReport = false;
        public bool QuarterlyReport = false;
        public bool CumulativeReport = false;
        public bool UserwiseReport = false;

        /// <summary>
        /// Printer type, column count, margins and the date and page-number switches are all copied
        /// from the global settings. A derived form can override them per report without changing
        /// the globals.
        /// </summary>
        public bool IsDotMatrix = SystemClass.General.gblboolDotMatrixPrinter;
        public bool IsThermal = SystemClass.General.gblboolThermalPrinter;
        /// <summary>
        /// Field initializers run before the constructor body. Each instance therefore copies the
        /// global settings once, at creation, and later changes to the globals do not reach an open
        /// report. For an admin user the location filter starts as null, meaning no location
        /// restriction. Any other user starts restricted to their own location ID.
        /// </summary>
        public string strFilterLocation = SystemClass.General.gblboolIsAdmin ? null : SystemClass.General.gblstrUserLocationID;
        public int NoOfCols = SystemClass.General.gblintNoofColumns;
        public int LeftMargin = SystemClass.General.gblintLeftMargin;
        public int RightMargin = SystemClass.General.gblintRightMargin;
        /// <summary>
        /// The cut command is only taken from the global setting when a thermal printer is
        /// configured. In every other case it is the empty string, so appending it to printed
        /// output adds nothing.
        /// </summary>
        public string CutCommand = SystemClass.General.gblboolThermalPrinter ? SystemClass.General.gblstrCutCommand : "";
        /// <summary>
        /// Unlike PrintDate and PrintPageNo, the header switch does not come from a global setting.
        /// It always starts as true.
        /// </summary>
        public bool PrintHeader = true;
        public bool PrintDate = SystemClass.General.gblboolPrintDate;
        public bool PrintPageNo = SystemClass.General.gblboolPrintPageNo;
        public long CustID;
        public bool ISGraphBtn = true;
        public bool IsToolStrip = true;
        public bool IsSetColumn = true;
        public bool IsPrintOption = true;
        public bool FirstTimeColorFill = true;
        public bool FirstTimeBatchFill = true;

        /// <summary>
        /// New reports start in portrait orientation.
        /// </summary>
        public bool IsPortrait = true;

        public bool IsRefreshList = true;
        /// <summary>
        /// IsValidDate starts true, so a report counts as having a valid date range until something
        /// sets this flag to false.
        /// </summary>
        public bool IsValidDate = true;

        public bool IsAutoSizeColumn = true;
        public bool GraphPressed = true;

        public bool IsPrintGroupWsReq = false;
        public bool IsPrintGroupWs = false;
        public DataSet dsSeriesFilter = new DataSet();
        public DataSet dsParameter;
        public DataSet dsSeries = new DataSet();
        /// <summary>
        /// These three data sets are private. Derived forms cannot reach them and must go through
        /// the public filter fields instead.
        /// </summary>
        private DataSet dsColor = new DataSet();
        private DataSet dsBatch = new DataSet();
        private DataSet dsText;
        #endregion

        public DataSet dsReportData;
        public DataSet dsReport;
        public DataTable dtReportData;
        private wsTrekkerWinServices.wsProduct objWsProduct;
        internal wsTrekkerWinServices.wsReports objRpt;
        private wsTrekkerWinServices.wsSeriesMaster objwsSeries;
        /// <summary>
        /// IsFromUpload and the three Upload fields work as a group. The name, path and format
        /// start as empty strings, not null, so they can be joined into a path without a null
        /// check.
        /// </summary>
        public bool IsFromUpload;
        public string UploadFileName = "";
        public string UploadPath = "";
        public string UploadFormat = "";

        public bool IsRemoveRow = true;
        /// <summary>
        /// The graph source table and the axis column names are protected and start unassigned. A
        /// derived form has to set all three before chart code can use them.
        /// </summary>
        protected DataTable dtGraph;
        protected string XAxisColumn;
        protected string YAxisColumn;

        protected DataRow drUserRights;
        public string strFilterEmployee;
        public bool SetProdFilter = false;

        public System.Data.DataSet dsFilterEmp = new DataSet();
        public System.Data.DataSet dsEmployeeAttribute = new DataSet();
        public System.Windows.Forms.SaveFileDialog dlgSave;

        /// <summary>
        /// The tree filter strings start empty rather than null, so they can be concatenated or
        /// compared directly.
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
        /// Both strings begin with the escape control character and are meant to be written as raw
        /// bytes to a printer that reads escape sequences. They should not end up in exported,
        /// e-mailed or displayed text, where they would show as stray characters.
        /// </summary>
        private string COMP = SwilConvert.ToString('\u001B') + SwilConvert.ToString('\u000F');
        /// <summary>
        /// This one ends with a NUL character. Some string and file handling treats NUL as a
        /// terminator, so it must be written as raw bytes rather than through such code.
        /// </summary>
        private string COMP_OFF = SwilConvert.ToString('\u001B') + "!" + SwilConvert.ToString('\0');

        #region "Context Menu"

        #region CTMSRptBase ContextMenuStrip
        //
        //Component Name    :   CTMSRptBase
        //Type              :   ContextMenuStrip
        //
        public SwilControls.SwilContextMenuStrip CTMSRptBase;            //      ContextMenu Strip on FlexGrid
        private SwilControls.SwilToolStripMenuItem CTMSItemPreview;   //          Preview BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemPrint;     //          Print BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemPrintTemplate; //        PrintTempate BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemEmail;     //        Email BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemExport;    //        Export BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemExcel;     //          Excel BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemExcelx;     //          Excel BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemText;      //          Text BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemPdf;       //          PDF BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemHTML; //         HTML BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemAdvanceOption; //Advanced Options BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemGraph;              //     Graph BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemLayout; //        Layout BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemExit;      //      Exit BtnControl in ContextMenu
        private SwilControls.SwilToolStripMenuItem CTMSItemFind;      //      Find BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemSetColumn;  //      Set Column BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemXML;        //      XML BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemRTF;      //      RTF BtnControl in ContextMenu
        public SwilControls.SwilToolStripMenuItem CTMSItemRemove; //   Hide column
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        #endregion

        #endregion

        #region "Form Controls"

        public SwilControls.SwilLabel lblFooter;
        private System.Windows.Forms.PrintDialog dlgPrint;
        private C1.Win.C1Ribbon.RibbonProgressBar rbnpbRptBase;
        public SwilControls.SwilRibbonGroup rgbDateRange;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpFromDate;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpToDate;
        public SwilControls.SwilStatusBar sbRptBase;
        public SwilControls.SwilRibbonButton tsbPreview;
        public SwilControls.SwilRibbonButton tsbPrint;
        public SwilControls.SwilRibbonButton tsbPrintTemplate;
        public SwilControls.SwilRibbonButton tsbEmail;
        public C1.Win.C1Ribbon.RibbonSplitButton tsbExport;
        public SwilControls.SwilRibbonButton tsbExportExcel;
        public SwilControls.SwilRibbonButton tsbExportExcelx;
        public SwilControls.SwilRibbonButton tsbExportText;
        public SwilControls.SwilRibbonButton tsbExportPDF;
        public SwilControls.SwilRibbonButton tsbExportHTML;
        public SwilControls.SwilRibbonButton tsbExportXML;
        public SwilControls.SwilRibbonButton tsbExportRTF;
        public SwilControls.SwilRibbonButton tsbExportAdvanceOptions;
        public SwilControls.SwilRibbonGroup tsRptBase;
        public SwilControls.SwilRibbonButton tsbPrintOption;
        public SwilControls.SwilRibbonButton tsbSetGridLayout;
        public SwilControls.SwilRibbonButton tsbSaveColumn;
        public SwilControls.SwilRibbonButton btnFind;
        public SwilControls.SwilRibbonButton btnExit;
        public SwilControls.SwilRibbonButton btnInfo;
        public SwilControls.SwilRibbonGroup rgbButtons;
        public SwilControls.SwilRibbonGroup rgb5;
        public SwilControls.SwilRibbonGroup rgb6;
        public SwilControls.SwilCheckBoxHost chkIncludeReturn;
        public SwilControls.SwilCheckBoxHost chkIncludeChallan;
        public SwilControls.SwilCheckBoxHost chkShowNillQty;
        private SwilControls.SwilProgressBar pbRpt;
        public SwilControls.SwilRibbonGroup rgb1;
        public SwilControls.SwilRibbonGroup rgb2;
        public C1.Win.C1Ribbon.RibbonDatePicker dtpDateModified1;
        public SwilControls.SwilRibbonTextBox txtSeries2;
        public SwilControls.SwilRibbonTextBox txtEntry2;
        public SwilControls.SwilRibbonGroup rgbView;
        public SwilControls.SwilRibbonButton btnView;
        public SwilControls.SwilButtonHost btnProduct;
        public SwilControls.SwilButtonHost btnCustomer;
        public SwilControls.SwilButtonHost btnManufacturer;
        public SwilControls.SwilButtonHost btnAccounts;
        public SwilControls.SwilButtonHost btnReferBy;
        public SwilControls.SwilButtonHost btnBatch;
        public Trekker07.Custom_Controls.btnSeriesFilterHost btnSeries;
        public Trekker07.Custom_Controls.btnSalesPersonFilterHost btnSalesPerson;
        public SwilControls.SwilButtonHost btnVendor;
        public SwilControls.SwilRibbonGroup rgbQuery;
        public SwilControls.SwilRibbonLabel ribbonLabel1;
        public SwilControls.SwilRibbonLabel ribbonLabel2;
        public SwilControls.SwilCheckBoxHost chkShowVirtual;
        public SwilControls.SwilCheckBoxHost chkShowNil;
        public Trekker07.Custom_Controls.cboLocationHost cboLocation;
        public SwilControls.SwilCheckBoxHost chkDeductReturn;
        public SwilControls.SwilCheckBoxHost chkIncludePending;
        public SwilControls.SwilComboBoxHost cboReportType;
        public SwilControls.SwilRibbonGroup rgb3;
        public SwilControls.SwilRibbonGroup rgb4;
        public SwilControls.SwilFlexGrid fdgRpt;
        public SwilControls.SwilRibbonButton rbtnFind;
        public C1.Win.C1Ribbon.RibbonSplitButton rsbUpload;
        public SwilControls.SwilRibbonButton rbtnUploadExcel;
        public SwilControls.SwilRibbonButton rbtnUploadExcelx;
        public SwilControls.SwilRibbonButton rbtnUploadXML;
        public SwilControls.SwilRibbonButton rbtnUploadRTF;
        public SwilControls.SwilRibbonButton rbtnUploadPDF;
        public SwilControls.SwilRibbonButton rbtnUploadHTML;
        public Trekker07.Custom_Controls.cboPrintFormatHost cboFormat;
        public SwilControls.SwilRibbonButton rbtnPrintFormat;
        public SwilControls.SwilRibbonButton rbtnPreviewFormat;
        public SwilControls.SwilRibbonButton rbtnSetFormat;
        public SwilControls.SwilRibbonGroup rgbFormat;
        public SwilControls.SwilRibbonButton rbtnPrintChart;
        public System.Windows.Forms.ContextMenuStrip cmsChart;
        public System.Windows.Forms.ToolStripMenuItem tsmNormal;
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbChart;
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbChartType;
        protected C1.Win.C1Ribbon.RibbonSplitButton tsbPalette;
        protected SwilControls.SwilRibbonToggleButton btnShowTitle;
        protected SwilControls.SwilRibbonToggleButton btnShowGridLines;
        protected SwilControls.SwilRibbonToggleButton btnStacked;
        protected SwilControls.SwilRibbonToggleButton btnTotalOnly;
        protected SwilControls.SwilRibbonToggleButton btnChartBar;
        protected SwilControls.SwilRibbonToggleButton btnChartColumn;
        protected SwilControls.SwilRibbonToggleButton btnChartArea;
        protected SwilControls.SwilRibbonToggleButton btnChartLine;
        protected SwilControls.SwilRibbonToggleButton btnChartScatter;
        protected SwilControls.SwilRibbonToggleButton btnChartPie;
        protected SwilControls.SwilRibbonToggleButton btnStanderd;
        protected SwilControls.SwilRibbonToggleButton btnOffice;
        protected SwilControls.SwilRibbonToggleButton btnGrayScale;
        protected SwilControls.SwilRibbonToggleButton btnApex;
        protected SwilControls.SwilRibbonToggleButton btnAspect;
        protected SwilControls.SwilRibbonToggleButton btnCivic;
        protected SwilControls.SwilRibbonToggleButton btnConcourse;
        protected SwilControls.SwilRibbonToggleButton btnEquity;
        protected SwilControls.SwilRibbonToggleButton btnFlow;
        protected SwilControls.SwilRibbonToggleButton btnFoundry;
        protected SwilControls.SwilRibbonToggleButton btnMedian;
        protected SwilControls.SwilRibbonToggleButton btnMetro;
        protected SwilControls.SwilRibbonToggleButton btnModule;
        protected SwilControls.SwilRibbonToggleButton btnOpulent;
        protected SwilControls.SwilRibbonToggleButton btnOriel;
        protected SwilControls.SwilRibbonToggleButton btnOrigin;
        protected SwilControls.SwilRibbonToggleButton btnPaper;
        protected SwilControls.SwilRibbonToggleButton btnSolstice;
        protected SwilControls.SwilRibbonToggleButton btnTechnic;
        protected SwilControls.SwilRibbonToggleButton btnTrek;
        protected SwilControls.SwilRibbonToggleButton btnUrban;
        protected SwilControls.SwilRibbonToggleButton btnVerve;
        protected C1.Win.C1Chart.ChartDataSeries seriesForBar;
        protected SwilControls.SwilOLAPPage olapRpt;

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

        private SwilControls.SwilComboBoxHost cboOpen;
        private SwilControls.SwilButtonHost btnOpen;
        private SwilControls.SwilButtonHost btnSave;
        private SwilControls.SwilButtonHost btnRemove;
        private SwilControls.SwilButtonHost btnExport;
        private SwilControls.SwilButtonHost btnImport;

        private C1.Win.C1Ribbon.RibbonSplitButton tsbTotalRows;
        private C1.Win.C1Ribbon.RibbonSplitButton tsbTotalCols;

        private SwilControls.SwilRibbonToggleButton btnShowZeros;
        private SwilControls.SwilRibbonToggleButton btnRowGrandTotals;
        private SwilControls.SwilRibbonToggleButton btnRowSubtotals;
        private SwilControls.SwilRibbonToggleButton btnRowNoTotals;
        private SwilControls.SwilRibbonToggleButton btnColGrandTotals;
        private SwilControls.SwilRibbonToggleButton btnColSubtotals;
        private SwilControls.SwilRibbonToggleButton btnColNoTotals;

        #endregion

        #endregion

        protected BaseForms.Report objReport;
        protected C1.Win.C1Preview.C1PrintPreviewControl rptControl;
        private wsTrekkerWinServices.wsMailService objSendMail;
        private SwilControls.SwilBackGroundWorker bgWorker;

        private wsTrekkerWinServices.wsTextEditor objWsTextEditor;
        private Trekker07.TextEditor.frmTextEditor objText;

        private System.ComponentModel.IContainer components;
        protected C1.Win.C1Chart.C1Chart chtBase;
        private System.Windows.Forms.GroupBox gbGenerate;
        private System.Windows.Forms.Button btnCancelReport;
        private System.Windows.Forms.Label lblGenerating;
        private System.Windows.Forms.ProgressBar pbGenerate;

        public frmReportbaseNew()
        {
            InitializeComponent();
            // The worker is created after InitializeComponent, so none of the designer code can
            // reach it before this line. It is also not part of the components container, so it is
            // not disposed with the other designer-managed components.
            bgWorker = new SwilControls.SwilBackGroundWorker();
            // Handlers are attached exactly once, here. If a derived form attaches them again,
            // each event fires its handler twice. That would mean two report generations or two
            // completion updates.
            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            // ReportProgress on a BackgroundWorker throws InvalidOperationException unless this
            // flag is true. It must stay set for the progress display during generation to work.
            bgWorker.WorkerReportsProgress = true;
            // CancelAsync throws InvalidOperationException unless cancellation support is enabled.
            // The cancel button on the generating panel depends on this flag.
            bgWorker.WorkerSupportsCancellation = true;
            // After construction dsParameter is always a non-null, empty DataSet, so code may add
            // tables to it without a null check. dsFilterXml, dsParameter's neighbours and
            // dsReport get no such guarantee and stay null until assigned.
            dsParameter = new DataSet();
            // 'R' is the starting view type. Derived forms that want a different initial view must
            // assign ViewType after this base constructor has run.
            ViewType = 'R';
            IsAnalysis = false;
            // The generating panel starts hidden and is only meant to appear while background
            // generation is running.
            gbGenerate.Visible = false;
            IsUploadImage = false;
        }
    }

}

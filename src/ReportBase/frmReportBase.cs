/*
 * Declares the state of a WinForms report form built on frmBaseC1Form: web service proxies, a
 * background worker, report and chart data sets, ribbon, grid, chart and context-menu controls,
 * and print, export, upload and schedule settings. Most fields are public or protected, so derived
 * forms and other code can read or preset them. The constructor builds the designer controls
 * first. It then creates the service proxies, wires and configures the background worker, and sets
 * the starting state: an empty parameter DataSet, view type 'R', the generating panel hidden and
 * image upload off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;
using C1.C1Preview;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.C1Report;
using C1.Win.C1Ribbon;
using GeneralClass;
using BrironexControls;
using SystemClass;
using BaseForms;
using Trekker07.TextEditor;
using Trekker07.Custom_Controls;


namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        #region Declarations
        #region Date

        /// <summary>
        /// Holds no value until code assigns it; as a DateTime it starts as DateTime.MinValue, not
        /// null.
        /// </summary>
        private DateTime SDate;
        /// <summary>
        /// Like the other proxies, a fresh instance is made for each form in the constructor, so
        /// two open report forms never share one.
        /// </summary>
        private wsTrekkerWinServices.wsGeneralService objwsGeneral;  
        #endregion                    
        #region Classes

        /// <summary>
        /// Internal rather than private, so other code in the same assembly can call the report
        /// service through this form's proxy.
        /// </summary>
        internal wsTrekkerWinServices.wsReports objRpt;
        private frmTextEditor objText;
        private wsTrekkerWinServices.wsTextEditor objWsTextEditor;
        private wsTrekkerWinServices.wsMailService objSendMail;        
        #endregion
        #region Lists

        /// <summary>
        /// Created and set up in the constructor; its DoWork and RunWorkerCompleted handlers are
        /// attached there, once for the life of the form.
        /// </summary>
        private BrironexBackGroundWorker bgWorker;
        protected object[] ValueArray;
        private List<SystemClass.General.ParamStr> ParamList;
        protected List<SystemClass.General.ColumnStr> ColumnList;
        private DataSet udfColumnList;
        string pTabName;
        public System.Collections.ArrayList GroupList;
        public string[] GroupOn;
        public string[] PGroupOn;

        private int FromRowIndex;
        /// <summary>
        /// FromRowIndex has no initializer and starts at 0, so the pair starts as 0 and 20.
        /// </summary>
        private int ToRowIndex = 20;
        int ParamCount;
        protected int ColumnStrPos;
        private int OrderByStrPos;
        /// <summary>
        /// Never null after construction, because the constructor assigns an empty DataSet.
        /// </summary>
        public DataSet dsParameter;                     
        #endregion       
        #region String

        protected string ExtraSP = "";        
        public string ReportFlag = "";
        /// <summary>
        /// Starts as the string "wsViewData"; other code may replace it per report.
        /// </summary>
        public string ViewDataMethod = "wsViewData";
        /// <summary>
        /// Starts as "S"; other code may overwrite it per report.
        /// </summary>
        public string ReportTypeFlag = "S";
        public string AttachmentType = "";
        public string Message = "";
        public string ReportName = "";
        public string HeaderText = "";        
        public string RptName = "";
        public string UploadFileName = "";
        public string UploadPath = "";
        public string UploadFormat = "";
        
        #region Chart String
        protected string XAxisColumn;

        protected string YAxisColumn;       
        #endregion
        #endregion
        #region Bool

        public bool IsMultiTab;

        public bool IsMultiTabPage;

        public bool IsMultiGridPage;

        public bool IsfdgRptVisible;

        public bool IsAnalysisTab = true;

        /// <summary>
        /// Set to 'R' in the constructor; without that it would be the default char '\0'.
        /// </summary>
        public char ViewType;

        public object[] TabPageList;

        public object[] GridPageList;

        public bool ToScheduleReport;

        public bool ScheduleReport;
        /// <summary>
        /// The schedule fields below have no initializers, so they start at 0, null or
        /// DateTime.MinValue until code fills them.
        /// </summary>
        public System.Int64 ScheduleID ;

        public System.String ScheduleEMailID;

        public string ScheduleMessage;

        public DateTime ScheduleStartDate;

        public string ScheduleMobileNo;

        public char MailFlag;
        public Int64 FKPartyID;
        
        public string Path;

        /// <summary>
        /// Starts true, unlike most other bool flags here, which start false.
        /// </summary>
        public bool IsRemoveRow = true;

        private bool IsAllData;
        #region Export/Print

        /// <summary>
        /// These defaults are copied from SystemClass.General when the form is created; changing
        /// the globals later does not update a form that is already open.
        /// </summary>
        public bool IsDotMatrix = SystemClass.General.gblboolDotMatrixPrinter;
        public bool IsThermal = SystemClass.General.gblboolThermalPrinter;
        public bool IsOnDoubleClick;
        /// <summary>
        /// Empty unless the thermal-printer global is set, in which case it takes the global cut
        /// command string; it is read once, at construction.
        /// </summary>
        public string CutCommand = SystemClass.General.gblboolThermalPrinter ? SystemClass.General.gblstrCutCommand : "";
        /// <summary>
        /// Built from raw character codes with Convert.ToString on each char and concatenated, so
        /// the field holds exactly two characters.
        /// </summary>
        private string COMP = Convert.ToString((char) 27) + Convert.ToString((char) 15);
        /// <summary>
        /// Three characters; the last is char 0, so any code that treats strings as null-terminated
        /// would stop there.
        /// </summary>
        private string COMP_OFF = Convert.ToString((char) 27) + "!" + Convert.ToString((char) 0);
        public bool IsGrouped;
        public bool IsSave;
        public bool IsRestore;
        #region Print Settings

        /// <summary>
        /// Column count and margins start from the global print settings. IsPortrait,
        /// IsAutoLandscape and PrintHeader start true, and the date and page-number flags follow
        /// their globals.
        /// </summary>
        public int NoOfCols = SystemClass.General.gblintNoofColumns;
        public int LeftMargin = SystemClass.General.gblintLeftMargin;
        public int RightMargin = SystemClass.General.gblintRightMargin;
        public bool IsPortrait = true;
        public bool IsAutoLandscape = true;
        public bool PrintHeader=true;
        public bool PrintDate = SystemClass.General.gblboolPrintDate;
        public bool PrintPageNo = SystemClass.General.gblboolPrintPageNo;
        #endregion
        #endregion
        public bool ISGraphBtn = true;

        public bool IsSetColumn = true;

        public bool IsRefreshList = true;

        public bool IsValidDate=true;

        public bool IsAutoSizeColumn = true;

        public bool GraphPressed=true;

        /// <summary>
        /// Null for an admin user; otherwise it holds the user's location ID. It is evaluated once
        /// per form, so a later change of user or admin flag does not affect this value.
        /// </summary>
        public string strFilterLocation = SystemClass.General.gblboolIsAdmin ? null : SystemClass.General.gblstrUserLocationID;


        /// <summary>
        /// No initializer, so it starts at 0.
        /// </summary>
        public int VisibleColumnIndex;


        #endregion
        #region Data

        /// <summary>
        /// Unlike dsParameter, none of the data sets and tables here is created in the constructor;
        /// each stays null until code assigns it.
        /// </summary>
        public DataTable dtFilter;

        private DataSet dsText;

        public DataSet dsReportData;

        public DataSet dsReport;

        public DataTable dtReportData;

        protected DataTable dtGraph;
        #endregion
        #region GUI
        #region Components                

        /// <summary>
        /// Designer container; InitializeComponent uses it for the form's components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public SaveFileDialog dlgSave;

        private BrironexToolStripMenuItem CTMSItemPreview;

        private BrironexToolStripMenuItem CTMSItemPrint;

        private BrironexToolStripMenuItem CTMSItemPrintTemplate;

        private BrironexToolStripMenuItem CTMSItemEmail;

        private BrironexToolStripMenuItem CTMSItemExport;

        private BrironexToolStripMenuItem CTMSItemExcel;
        private BrironexToolStripMenuItem CTMSItemExcelx;

        private BrironexToolStripMenuItem CTMSItemText;

        private BrironexToolStripMenuItem CTMSItemPdf;

        private BrironexToolStripMenuItem CTMSItemHTML;

        private BrironexToolStripMenuItem CTMSItemAdvanceOption;

        public BrironexToolStripMenuItem CTMSItemGraph;

        public BrironexToolStripMenuItem CTMSItemLayout;

        private BrironexToolStripMenuItem CTMSItemExit;

        private BrironexToolStripMenuItem CTMSItemFind;

        public BrironexToolStripMenuItem CTMSItemSetColumn;

        public BrironexToolStripMenuItem CTMSItemXML;
        public BrironexToolStripMenuItem CTMSItemRTF;
        public BrironexToolStripMenuItem CTMSItemRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;

        public BrironexLabel lblFooter;

        private PrintDialog dlgPrint;

        public BrironexRibbonGroup rgbDateRange;

        public BrironexRibbonDatePicker dtpFromDate;

        public BrironexRibbonDatePicker dtpToDate;

        private RibbonLabel lblExecTime;
        #region GridPanel

        public BrironexRibbonButton tsbPreview;

        public BrironexRibbonButton tsbPrint;

        public BrironexRibbonButton tsbPrintTemplate;

        public BrironexRibbonButton tsbEmail;

        public BrironexRibbonSplitButton tsbExport;
        public BrironexRibbonButton tsbExportExcel;
        public BrironexRibbonButton tsbExportExcelx;

        public BrironexRibbonButton tsbExportText;

        public BrironexRibbonButton tsbExportPDF;

        public BrironexRibbonButton tsbExportHTML;

        public BrironexRibbonButton tsbExportXML;
        public BrironexRibbonButton tsbExportRTF;

        public BrironexRibbonButton tsbExportAdvanceOptions;

        protected BrironexRibbonTab rtabAnalysis;
        private BrironexRibbonGroup rgbAnalysis;
        
        public BrironexRibbonGroup tsRptBase;

        public BrironexRibbonButton tsbPrintOption;

        public BrironexRibbonButton tsbSetGridLayout;

        public BrironexRibbonButton tsbSaveGridLayout;

        public BrironexRibbonGroup rgbView;

        public BrironexRibbonButton btnView;

        public BrironexContextMenuStrip CTMSRptBase;

        public BrironexFlexGrid fdgRpt;

        public BrironexRibbonButton rbtnFind;

        public BrironexRibbonSplitButton rsbUpload;
        public BrironexRibbonButton rbtnUploadExcel;
        public BrironexRibbonButton rbtnUploadExcelx;
        public BrironexRibbonButton rbtnUploadXML;
        public BrironexRibbonButton rbtnUploadRTF;
        public BrironexRibbonButton rbtnUploadPDF;
        public BrironexRibbonButton rbtnUploadHTML;

        public cboPrintFormatHost cboFormat;

        public BrironexRibbonButton rbtnPrintFormat;

        public BrironexRibbonButton rbtnPreviewFormat;

        public BrironexRibbonGroup rgbFormat;
        #endregion
        #region Chart Panel

        public BrironexRibbonButton rbtnPrintChart;

        protected C1.Win.C1Chart.C1Chart chtBase;

        private GroupBox gbGenerate;

        private Button btnCancelReport;

        private System.Windows.Forms.Label lblGenerating;

        private ProgressBar pbGenerate;

        #region Chart

        private BrironexComboBox cboXAxis;

        private BrironexComboBox cboYAxis;

        private System.Windows.Forms.Label lblXAxis;

        private System.Windows.Forms.Label lblYAxis;

        private Button btnNext;

        private Button btnPrevious;

        private Button btnAll;

        #region For Source Context Menu
        private GroupBox gbChartParameter;
        private Button btnRestoreAxis;
        private Button btnSaveChartAxis;
        #endregion

        #endregion

        #region Style

        protected BrironexRibbonToggleButton btnShowTitle;

        protected BrironexRibbonToggleButton btnShowGridLines;
        #endregion

        #region ChartType
        protected BrironexRibbonToggleButton btnStacked;

        protected BrironexRibbonToggleButton btnTotalOnly;

        protected BrironexRibbonToggleButton btnChartBar;

        protected BrironexRibbonToggleButton btnChartColumn;

        protected BrironexRibbonToggleButton btnChartArea;

        protected BrironexRibbonToggleButton btnChartLine;

        protected BrironexRibbonToggleButton btnChartScatter;

        protected BrironexRibbonToggleButton btnChartPie;
        #endregion
        #endregion

        public BrironexComboBoxHost cboReportType;

        public Trekker07.Custom_Controls.btnSeriesFilterHost btnSeries;

        public Trekker07.Custom_Controls.btnProductFilterHost btnProductFilter;
        #region Styles

        protected BrironexRibbonToggleButton btnStanderd;

        protected BrironexRibbonToggleButton btnOffice;

        protected BrironexRibbonToggleButton btnGrayScale;

        
        protected BrironexRibbonToggleButton btnApex;

        protected BrironexRibbonToggleButton btnAspect;

        protected BrironexRibbonToggleButton btnCivic;

        protected BrironexRibbonToggleButton btnConcourse;

        protected BrironexRibbonToggleButton btnEquity;

        protected BrironexRibbonToggleButton btnFlow;

        protected BrironexRibbonToggleButton btnFoundry;

        protected BrironexRibbonToggleButton btnMedian;

        protected BrironexRibbonToggleButton btnMetro;

        protected BrironexRibbonToggleButton btnModule;

        protected BrironexRibbonToggleButton btnOpulent;

        protected BrironexRibbonToggleButton btnOriel;

        protected BrironexRibbonToggleButton btnOrigin;

        protected BrironexRibbonToggleButton btnPaper;

        protected BrironexRibbonToggleButton btnSolstice;

        protected BrironexRibbonToggleButton btnTechnic;

        protected BrironexRibbonToggleButton btnTrek;

        protected BrironexRibbonToggleButton btnUrban;
        protected BrironexRibbonToggleButton btnVerve;
        

        #endregion


        public ContextMenuStrip cmsChart;

        public ToolStripMenuItem tsmNormal;

        protected RibbonSplitButton tsbChart;

        protected RibbonSplitButton tsbChartType;

        protected RibbonSplitButton tsbPalette;
        #endregion
        /// <summary>
        /// Stays null until code assigns a chart series to it.
        /// </summary>
        protected ChartDataSeries seriesForBar;

        protected BrironexOLAPPage olapRpt;

        public string TranAlias;

        public string ChlnTranAlias;

        public bool OnlyCrNote;
        #endregion

        private RibbonSplitButton tsbGrid;

        private RibbonLabel lblBlank1;

        private RibbonLabel lblBlank2;

        private RibbonTextBox txtSave;

        private BrironexComboBoxHost cboOpen;

        private BrironexButtonHost btnOpen;

        private BrironexButtonHost btnSave;

        private BrironexButtonHost btnRemove;

        private BrironexButtonHost btnExport;

        private BrironexButtonHost btnImport;

        private RibbonSplitButton tsbTotalRows;

        private RibbonSplitButton tsbTotalCols;

        private BrironexRibbonToggleButton btnShowZeros;

        private BrironexRibbonToggleButton btnRowGrandTotals;

        private BrironexRibbonToggleButton btnRowSubtotals;

        private BrironexRibbonToggleButton btnRowNoTotals;

        private BrironexRibbonToggleButton btnColGrandTotals;

        private BrironexRibbonToggleButton btnColSubtotals;

        private BrironexRibbonToggleButton btnColNoTotals;
        #region Objects

        /// <summary>
        /// Null until code creates the report object; the constructor does not set it.
        /// </summary>
        protected BaseForms.Report objReport;

        protected C1PrintPreviewControl rptControl;
        #endregion

        public BrironexComboBoxHost cboTranType;

        public BrironexComboBoxHost cboTranTypeDtl;

        /// <summary>
        /// Starts at 0, like ColumnStrPos and OrderByStrPos.
        /// </summary>
        protected int SubTotalPos;
        #endregion
        #region Constructor

        /// <summary>
        /// Order matters here: designer controls first, then proxies and worker, then state that
        /// touches controls.
        /// </summary>
        public frmReportBase()
        {
            // Must come first, since gbGenerate and the other designer fields are null until this
            // call creates them; hiding gbGenerate before it would throw a NullReferenceException.
            InitializeComponent();
                                                
            // Each form makes its own report and mail proxies, so settings changed on one form's
            // proxy do not reach another form.
            objRpt = new wsTrekkerWinServices.wsReports();
            objSendMail = new wsTrekkerWinServices.wsMailService();
            bgWorker = new BrironexBackGroundWorker();
            // The handlers are attached once here; attaching them again elsewhere would make each
            // run call them twice.
            this.bgWorker.DoWork += new DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // With the standard BackgroundWorker, ReportProgress and CancelAsync throw
            // InvalidOperationException unless these flags are true, so both are turned on before
            // any run starts.
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.WorkerSupportsCancellation = true;
            // Gives callers a non-null, empty DataSet to add tables to.
            dsParameter = new DataSet();
            // 'R' is the starting view type for every new form.
            ViewType = 'R';
            // Set after InitializeComponent, so it overrides whatever visibility the designer gave
            // the panel; the form opens with it hidden.
            gbGenerate.Visible = false;
            objwsGeneral = new wsTrekkerWinServices.wsGeneralService();
            // Image upload starts off for every report form; code that needs it sets it to true
            // after construction.
            this.IsUploadImage=false;
        }
        #endregion
    }
}

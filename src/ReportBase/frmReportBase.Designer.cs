using System;
using System.Drawing;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using SystemClass;
using System.Windows.Forms;

using BrironexControls;

namespace ReportBase
{
    public partial class frmReportBase
    {
        #region ControlDeclaration
        public virtual void CreateControls()
        {
            this.SuspendLayout();

            components = new System.ComponentModel.Container();

            this.rbnBase.Font=new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));         
            
            if (this.ViewType == 'R')
            {
                this.rbnBase.SelectedTabChanged += new EventHandler(rbnBase_SelectedTabChanged);
            }
            
            this.rtabHome.Groups.Remove(rgbHome);

            //Get ReportParameter and Parameter Count
            objRpt.GetParamDetail(ReportFlag == "" ? "rtabHome" : ReportFlag, ref ParamList, ref ParamCount, ref ColumnStrPos, ref OrderByStrPos);
            //Generating List for Ribbon Group Control for every Parameter.
            GroupList = new System.Collections.ArrayList();

            this.dlgPrint = new PrintDialog();
            this.dlgPrint.UseEXDialog = true;
            this.dlgSave = new SaveFileDialog();
            this.dlgSave.FileOk += new System.ComponentModel.CancelEventHandler(dlgSave_FileOk);

            #region Control Declaration

            this.lblFooter = new BrironexLabel(components, 221, 400, 56, 13, "swilLabel1", "lblFooter");
            this.lblFooter.AutoSize = true;
            this.lblFooter.Visible = false;
            this.gbBase.Location=new System.Drawing.Point(0, 156);
            this.gbBase.Size=new System.Drawing.Size(1010, 494);

            // Context Menu of Grid View.

            // CMSRptBase
            this.CTMSRptBase=new BrironexContextMenuStrip(components, "CTMSRptBase", 151, 158);

            // CTMSItemPrint
            this.CTMSItemPrint=new BrironexToolStripMenuItem("CTMSItemPrint", "Print", 155, 22);
            this.CTMSItemPrint.Click+=new EventHandler(CTMSItemPrint_Click);
            
            // CTMSItemPrintTemplate
            this.CTMSItemPrintTemplate=new BrironexToolStripMenuItem("CTMSItemPrintTemplate", "PrintTemplate", 155, 22);
            this.CTMSItemPrintTemplate.Click+=new EventHandler(CTMSItemPrintTemplate_Click);

            // CTMSItemPreview
            this.CTMSItemPreview=new BrironexToolStripMenuItem("CTMSItemPreview", "Preview", 155, 22);
            this.CTMSItemPreview.Click+=new EventHandler(CTMSItemPreview_Click);
            
            // CTMSItemExport
            this.CTMSItemExport=new BrironexToolStripMenuItem("CTMSItemExport", "Export", 155, 22);
            
            // CTMSItemEmail
            this.CTMSItemEmail=new BrironexToolStripMenuItem("CTMSItemEmail", "Email", 155, 22);
            this.CTMSItemEmail.Click+=new EventHandler(CTMSItemEmail_Click);

            // CTMSItemGraph
            this.CTMSItemGraph=new BrironexToolStripMenuItem("CTMSItemGraph", "Graph", 155, 22);
            this.CTMSItemGraph.Click+=new EventHandler(CTMSItemGraph_Click);

            // CTMSItemFind
            this.CTMSItemFind = new BrironexToolStripMenuItem("CTMSItemFind", "Find", 155, 22);
            this.CTMSItemFind.Click+=new EventHandler(CTMSItemFind_Click);

            // toolStripSeparator1
            this.toolStripSeparator1=new System.Windows.Forms.ToolStripSeparator();

            // CTMSItemSetColumn
            this.CTMSItemSetColumn=new BrironexToolStripMenuItem("CTMSItemSetColumn", "Set Grid layout", 155, 22);
            this.CTMSItemSetColumn.Click+=new EventHandler(CTMSItemSetColumn_Click);

            // CTMSItemLayout
            this.CTMSItemLayout = new BrironexToolStripMenuItem("CTMSItemLayout", "Save Layout", 155, 22);
            this.CTMSItemLayout.Click+=new EventHandler(CTMSItemLayout_Click);

            //CTMSItemRemove
            this.CTMSItemRemove = new BrironexToolStripMenuItem("CTMSItemRemove", "Remove Row", 155, 22);
            this.CTMSItemRemove.Click += new EventHandler(CTMSItemRemove_Click);

            // toolStripSeparator2
            this.toolStripSeparator2=new System.Windows.Forms.ToolStripSeparator();
      
            //CTMSItemExit
            this.CTMSItemExit=new BrironexToolStripMenuItem("CTMSItemExit", "Exit", 155, 22);
            this.CTMSItemExit.Click+=new EventHandler(CTMSItemExit_Click);
            this.CTMSRptBase.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                    {
                        this.CTMSItemPrint,
                        this.CTMSItemPrintTemplate,
                        this.CTMSItemPreview,
                        this.CTMSItemExport,
                        this.CTMSItemEmail,
                        this.CTMSItemGraph,
                        this.CTMSItemFind,
                        this.toolStripSeparator1,
                        this.CTMSItemSetColumn,
                        this.CTMSItemLayout,
                        this.CTMSItemRemove,
                        this.toolStripSeparator2,
                        this.CTMSItemExit
                    });

            // Report Grid Export ContextMenu
            // CTMSItemExcel
            this.CTMSItemExcel=new BrironexToolStripMenuItem("CTMSItemExcel", "Excel(.xls)", 160, 22);
            this.CTMSItemExcel.Click+=new EventHandler(CTMSItemExcel_Click);

            // CTMSItemExcelx
            this.CTMSItemExcelx=new BrironexToolStripMenuItem("CTMSItemExcelx", "Excel(.xlsx)", 160, 22);
            this.CTMSItemExcelx.Click+=new EventHandler(CTMSItemExcelx_Click);

            // CTMSItemText
            this.CTMSItemText=new BrironexToolStripMenuItem("CTMSItemText", "Text", 160, 22);
            this.CTMSItemText.Click+=new EventHandler(CTMSItemText_Click);

            // CTMSItemPdf
            this.CTMSItemPdf=new BrironexToolStripMenuItem("CTMSItemPdf", "PDF", 160, 22);
            this.CTMSItemPdf.Click+=new EventHandler(CTMSItemPdf_Click);

            // CTMSItemHTML
            this.CTMSItemHTML=new BrironexToolStripMenuItem("CTMSItemHTML", "HTML", 160, 22);
            this.CTMSItemHTML.Click+=new EventHandler(CTMSItemHTML_Click);

            // CTMSItemXML
            this.CTMSItemXML=new BrironexToolStripMenuItem("CTMSItemXML", "XML", 160, 22);
            this.CTMSItemXML.Click+=new EventHandler(CTMSItemXML_Click);

            // CTMSItemRTF
            this.CTMSItemRTF=new BrironexToolStripMenuItem("CTMSItemRTF", "RTF", 160, 22);
            this.CTMSItemRTF.Click+=new EventHandler(CTMSItemRTF_Click);

            // CTMSItemAdvanceOption
            this.CTMSItemAdvanceOption=new BrironexToolStripMenuItem("CTMSItemAdvanceOption", "Advance Option", 160, 22);
            this.CTMSItemAdvanceOption.Click+=new EventHandler(CTMSItemAdvanceOption_Click);
            this.CTMSItemExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
                        {
                            this.CTMSItemExcel,
                            this.CTMSItemExcelx,
                            this.CTMSItemText,
                            this.CTMSItemPdf,
                            this.CTMSItemHTML,
                            this.CTMSItemXML,
                            this.CTMSItemRTF,
                            this.CTMSItemAdvanceOption
                        });

            #endregion

            #region Ribbon Bar

            #region Home Tab

            rgbDateRange = new BrironexRibbonGroup("rgbDateRange", "Date Range", false);

            this.dtpFromDate=new BrironexRibbonDatePicker("dtpFromDate", ">=", 20, 65);
            this.dtpFromDate.Value = General.gbldtFRDate;

            this.dtpToDate=new BrironexRibbonDatePicker("dtpToDate", "<=", 20, 65);
            this.dtpToDate.Value = DateTime.Today.Date <= General.gbldtCurrTODate.Date ? DateTime.Today : General.gbldtCurrTODate;

            rgbDateRange.Items.Add(this.dtpFromDate);
            rgbDateRange.Items.Add(this.dtpToDate);

            rgbView = new BrironexRibbonGroup("rgbView", "",true);

            this.btnView=new BrironexRibbonButton("btnView", "View", "Alt+W", "View(<i><u>Alt+W</u></i>)", C1.Win.C1Ribbon.TextImageRelation.ImageAboveText, Resources.FormView, Resources.FormView);
            this.btnView.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.GroupSize;
            this.btnView.Click+=new EventHandler(btnView_Click);
            
            this.tsmNormal = new ToolStripMenuItem();
            this.tsmNormal.Text = "Close Graph";
            this.tsmNormal.Click += new EventHandler(tsmNormal_Click);
    
            this.cmsChart = new ContextMenuStrip();
            cmsChart.Items.AddRange(new ToolStripItem[] { tsmNormal });

            this.tsbChart = new RibbonSplitButton("Chart", Resources.Draft3);
            this.tsbChart.Click+=new EventHandler(tsbChart_Click);
            this.tsbChart.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.GroupSize;
            
            this.tsbChartType=new RibbonSplitButton("Chart Type");
            this.tsbPalette=new RibbonSplitButton("Palette");

            this.btnShowTitle=new BrironexRibbonToggleButton();
            this.btnShowTitle.Text="Show Title";
            this.btnShowTitle.Click+=new EventHandler(btnShowTitle_Click);
            this.btnShowGridLines=new BrironexRibbonToggleButton();
            this.btnShowGridLines.Text="Show Gridlines";
            this.btnShowGridLines.Click+=new EventHandler(btnShowGridLines_Click);
            this.btnStacked=new BrironexRibbonToggleButton();
            this.btnStacked.Text="Stacked";
            this.btnStacked.Click+=new EventHandler(btnStacked_Click);
            this.btnTotalOnly=new BrironexRibbonToggleButton();
            this.btnTotalOnly.Text="Totals Only";
            this.btnTotalOnly.Click+=new EventHandler(btnTotalOnly_Click);
            
            this.btnChartBar=new BrironexRibbonToggleButton();
            this.btnChartBar.Text="Bar";
            this.btnChartBar.Click+=new EventHandler(btnChartBar_Click);
            this.btnChartColumn=new BrironexRibbonToggleButton();
            this.btnChartColumn.Text="Column";
            this.btnChartColumn.Click+=new EventHandler(btnChartColumn_Click);
            this.btnChartArea=new BrironexRibbonToggleButton();
            this.btnChartArea.Text="Area";
            this.btnChartArea.Click+=new EventHandler(btnChartArea_Click);
            this.btnChartLine=new BrironexRibbonToggleButton();
            this.btnChartLine.Text="Line";
            this.btnChartLine.Click+=new EventHandler(btnChartLine_Click);
            this.btnChartScatter=new BrironexRibbonToggleButton();
            this.btnChartScatter.Text="Scatter";
            this.btnChartScatter.Click+=new EventHandler(btnChartScatter_Click);
            this.btnChartPie=new BrironexRibbonToggleButton();
            this.btnChartPie.Text="Pie";
            this.btnChartPie.Click+=new EventHandler(btnChartPie_Click);

            this.btnStanderd=new BrironexRibbonToggleButton();
            this.btnStanderd.Text="Standard";
            this.btnStanderd.Click+=new EventHandler(btnStanderd_Click);
            this.btnOffice=new BrironexRibbonToggleButton();
            this.btnOffice.Text="Office";
            this.btnOffice.Click+=new EventHandler(btnOffice_Click);
            this.btnGrayScale=new BrironexRibbonToggleButton();
            this.btnGrayScale.Text="GrayScale";
            this.btnGrayScale.Click+=new EventHandler(btnGrayScale_Click);
            this.btnApex=new BrironexRibbonToggleButton();
            this.btnApex.Text="Apex";
            this.btnApex.Click+=new EventHandler(btnApex_Click);
            this.btnAspect=new BrironexRibbonToggleButton();
            this.btnAspect.Text="Aspect";
            this.btnAspect.Click+=new EventHandler(btnAspect_Click);
            this.btnCivic=new BrironexRibbonToggleButton();
            this.btnCivic.Text="Civic";
            this.btnCivic.Click+=new EventHandler(btnCivic_Click);
            this.btnConcourse=new BrironexRibbonToggleButton();
            this.btnConcourse.Text="Concourse";
            this.btnConcourse.Click+=new EventHandler(btnConcourse_Click);
            this.btnEquity=new BrironexRibbonToggleButton();
            this.btnEquity.Text="Equity";
            this.btnEquity.Click+=new EventHandler(btnEquity_Click);
            this.btnFlow=new BrironexRibbonToggleButton();
            this.btnFlow.Text="Flow";
            this.btnFlow.Click+=new EventHandler(btnFlow_Click);
            this.btnFoundry=new BrironexRibbonToggleButton();
            this.btnFoundry.Text="Foundry";
            this.btnFoundry.Click+=new EventHandler(btnFoundry_Click);
            this.btnMedian=new BrironexRibbonToggleButton();
            this.btnMedian.Text="Median";
            this.btnMedian.Click+=new EventHandler(btnMedian_Click);
            this.btnMetro=new BrironexRibbonToggleButton();
            this.btnMetro.Text="Metro";
            this.btnMetro.Click+=new EventHandler(btnMetro_Click);
            this.btnModule=new BrironexRibbonToggleButton();
            this.btnModule.Text="Module";
            this.btnModule.Click+=new EventHandler(btnModule_Click);
            this.btnOpulent=new BrironexRibbonToggleButton();
            this.btnOpulent.Text="Opulent";
            this.btnOpulent.Click+=new EventHandler(btnOpulent_Click);
            this.btnOriel=new BrironexRibbonToggleButton();
            this.btnOriel.Text="Oriel";
            this.btnOriel.Click+=new EventHandler(btnOriel_Click);
            this.btnOrigin=new BrironexRibbonToggleButton();
            this.btnOrigin.Text="Origin";
            this.btnOrigin.Click+=new EventHandler(btnOrigin_Click);
            this.btnPaper=new BrironexRibbonToggleButton();
            this.btnPaper.Text="Paper";
            this.btnPaper.Click+=new EventHandler(btnPaper_Click);
            this.btnSolstice=new BrironexRibbonToggleButton();
            this.btnSolstice.Text="Solstice";
            this.btnSolstice.Click+=new EventHandler(btnSolstice_Click);
            this.btnTechnic=new BrironexRibbonToggleButton();
            this.btnTechnic.Text="Technic";
            this.btnTechnic.Click+=new EventHandler(btnTechnic_Click);
            this.btnTrek=new BrironexRibbonToggleButton();
            this.btnTrek.Text="Trek";
            this.btnTrek.Click+=new EventHandler(btnTrek_Click);
            this.btnUrban=new BrironexRibbonToggleButton();
            this.btnUrban.Text="Urban";
            this.btnUrban.Click+=new EventHandler(btnUrban_Click);
            this.btnVerve=new BrironexRibbonToggleButton();
            this.btnVerve.Text="Verve";
            this.btnVerve.Click+=new EventHandler(btnVerve_Click);

            this.tsbChart.Items.Add(this.tsbChartType);
            this.tsbChart.Items.Add(this.tsbPalette);
            this.tsbChart.Items.Add(this.btnShowTitle);
            this.tsbChart.Items.Add(this.btnShowGridLines);
            this.tsbChart.Items.Add(this.btnStacked);
            this.tsbChart.Items.Add(this.btnTotalOnly);
            this.tsbChartType.Items.Add(this.btnChartBar);
            this.tsbChartType.Items.Add(this.btnChartColumn);
            this.tsbChartType.Items.Add(this.btnChartArea);
            this.tsbChartType.Items.Add(this.btnChartLine);
            this.tsbChartType.Items.Add(this.btnChartScatter);
            this.tsbChartType.Items.Add(this.btnChartPie);

            this.tsbPalette.Items.Add(this.btnStanderd);
            this.tsbPalette.Items.Add(this.btnOffice);
            this.tsbPalette.Items.Add(this.btnGrayScale);
            this.tsbPalette.Items.Add(this.btnApex);
            this.tsbPalette.Items.Add(this.btnAspect);
            this.tsbPalette.Items.Add(this.btnCivic);
            this.tsbPalette.Items.Add(this.btnConcourse);
            this.tsbPalette.Items.Add(this.btnEquity);
            this.tsbPalette.Items.Add(this.btnFlow);
            this.tsbPalette.Items.Add(this.btnFoundry);
            this.tsbPalette.Items.Add(this.btnMedian);
            this.tsbPalette.Items.Add(this.btnMetro);
            this.tsbPalette.Items.Add(this.btnModule);
            this.tsbPalette.Items.Add(this.btnOpulent);
            this.tsbPalette.Items.Add(this.btnOriel);
            this.tsbPalette.Items.Add(this.btnOrigin);
            this.tsbPalette.Items.Add(this.btnPaper);
            this.tsbPalette.Items.Add(this.btnSolstice);
            this.tsbPalette.Items.Add(this.btnTechnic);
            this.tsbPalette.Items.Add(this.btnTrek);
            this.tsbPalette.Items.Add(this.btnUrban);
            this.tsbPalette.Items.Add(this.btnVerve);
            this.rgbView.Items.Add(this.btnView);
            this.rgbView.Items.Add(this.tsbChart);

            this.rtabHome.Groups.Add(this.rgbDateRange);
            this.rtabHome.Groups.Add(this.rgbView);
            #endregion

            #region View Tab
            tsbGrid = new RibbonSplitButton("Grid", Resources.PromotionDetails);
            tsbTotalRows = new RibbonSplitButton("Total Rows");
            tsbTotalCols = new RibbonSplitButton("Total Columns");

            this.btnShowZeros=new BrironexRibbonToggleButton();
            this.btnShowZeros.Text="Show Zeros";
            this.btnShowZeros.Click+=new EventHandler(btnShowZeros_Click);
          
            this.btnRowGrandTotals=new BrironexRibbonToggleButton();
            this.btnRowGrandTotals.Text="Grand Totals";
            this.btnRowGrandTotals.Click+=new EventHandler(btnRowGrandTotals_Click);
            this.btnRowSubtotals=new BrironexRibbonToggleButton();
            this.btnRowSubtotals.Text="Subtotals";
            this.btnRowSubtotals.Click+=new EventHandler(btnRowSubtotals_Click);
            this.btnRowNoTotals=new BrironexRibbonToggleButton();
            this.btnRowNoTotals.Text="None";
            this.btnRowNoTotals.Click+=new EventHandler(btnRowNoTotals_Click);
            
            this.btnColGrandTotals=new BrironexRibbonToggleButton();
            this.btnColGrandTotals.Text="Grand Totals";
            this.btnColGrandTotals.Click+=new EventHandler(btnColGrandTotals_Click);
            this.btnColSubtotals=new BrironexRibbonToggleButton();
            this.btnColSubtotals.Text="Subtotals";
            this.btnColSubtotals.Click+=new EventHandler(btnColSubtotals_Click);
            this.btnColNoTotals=new BrironexRibbonToggleButton();
            this.btnColNoTotals.Text="None";
            this.btnColNoTotals.Click+=new EventHandler(btnColNoTotals_Click);

            this.tsbGrid.Items.Add(this.tsbTotalRows);
            this.tsbGrid.Items.Add(this.tsbTotalCols);
            this.tsbGrid.Items.Add(this.btnShowZeros);
            this.tsbTotalRows.Items.Add(this.btnRowGrandTotals);
            this.tsbTotalRows.Items.Add(this.btnRowSubtotals);
            this.tsbTotalRows.Items.Add(this.btnRowNoTotals);
            this.tsbTotalCols.Items.Add(this.btnColGrandTotals);
            this.tsbTotalCols.Items.Add(this.btnColSubtotals);
            this.tsbTotalCols.Items.Add(this.btnColNoTotals);
            #endregion
            #region Analysis Tab
            this.lblBlank1 = new RibbonLabel();
            this.lblBlank2 = new RibbonLabel();
            this.btnOpen=new BrironexButtonHost();
            this.btnOpen.Width=60;
            this.btnOpen.Text = "Open";
            this.btnOpen.Click+=new EventHandler(btnOpen_Click);
            this.btnRemove=new BrironexButtonHost();
            this.btnRemove.Width=60;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click+=new EventHandler(btnRemove_Click);
            this.cboOpen=new BrironexComboBoxHost("cboOpen", "", 0, 165, true);
            this.cboOpen.Control.ComboBox.BeforeDropDown += new BrironexComboBox.MyEventHandlerBeforeDropDown(cboOpen_BeforeDropDown);
            this.txtSave = new RibbonTextBox();
            this.txtSave.TextAreaWidth=160;
            this.btnSave=new BrironexButtonHost();
            this.btnSave.Width=60;
            this.btnSave.Text = "Save";
            this.btnSave.Click+=new EventHandler(btnSave_Click);

            this.btnExport = new BrironexButtonHost();
            this.btnExport.Width=60;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(btnExport_Click);

            this.btnImport = new BrironexButtonHost();
            this.btnImport.Width=60;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new EventHandler(btnImport_Click); 

            this.rgbAnalysis = new BrironexRibbonGroup("rgbAnalysis", "");
            this.rgbAnalysis.Items.Add(this.cboOpen);
            this.rgbAnalysis.Items.Add(this.lblBlank1);
            this.rgbAnalysis.Items.Add(this.txtSave);
            this.rgbAnalysis.Items.Add(this.btnOpen);
            this.rgbAnalysis.Items.Add(this.lblBlank2);
            this.rgbAnalysis.Items.Add(this.btnSave);
            this.rgbAnalysis.Items.Add(this.btnRemove);
            this.rgbAnalysis.Items.Add(this.btnExport);
            this.rgbAnalysis.Items.Add(this.btnImport);
            this.rgbAnalysis.Items.Add("");
            this.rgbAnalysis.Items.Add("");
            
            #endregion

            if (this.ViewType == 'R' && this.IsAnalysisTab)
            {
                //rtabAnalysis
                rtabAnalysis = new BrironexRibbonTab("rtabAnalysis", "&2.Analysis");
                this.rbnBase.Tabs.Add(this.rtabAnalysis);
                this.rtabAnalysis.Groups.Add(this.rgbAnalysis);
            }
            else if (ViewType == 'A')
                this.rtabHome.Groups.Add(this.rgbAnalysis);

            #region View

            this.rtabView = new BrironexRibbonTab("rtabView", this.ViewType == 'R' && this.IsAnalysisTab ? "&3.View" : "&2.View");
            this.rbnBase.Tabs.Add(this.rtabView);

            this.tsbPrint = new BrironexRibbonButton("tsbPrint", "Print", "Alt+P", "Print the Report(<i><u>Alt+P</u></i>)", global::Trekker07.Report.Properties.Resources.Print1, global::Trekker07.Report.Properties.Resources.Print1);
            this.tsbPrint.Click+=new EventHandler(tsbPrint_Click);

            this.tsbPrintTemplate = new BrironexRibbonButton("tsbPrintTemplate", "Print Template", "Alt+N", "Print Template(<i><u>Alt+N</u></i>)", global::Trekker07.Report.Properties.Resources.New21, global::Trekker07.Report.Properties.Resources.New21);
            this.tsbPrintTemplate.Click+=new EventHandler(tsbPrintTemplate_Click);

            this.tsbPreview = new BrironexRibbonButton("tsbPreview", "Preview", "Alt+V", "Preview The Report(<i><u>Alt+V</u></i>)", global::Trekker07.Report.Properties.Resources.Preview, global::Trekker07.Report.Properties.Resources.Preview);
            this.tsbPreview.Click+=new EventHandler(tsbPreview_Click);

            this.rbtnPrintChart = new BrironexRibbonButton("rbtnPrintChart", "Print Chart", "Alt+C", "Print Chart(<i><u>Alt+C</u></i>)", global::Trekker07.Report.Properties.Resources.CancelEntry, global::Trekker07.Report.Properties.Resources.CancelEntry);
            this.rbtnPrintChart.Click+=new EventHandler(rbtnPrintChart_Click);

            this.tsbSaveGridLayout = new BrironexRibbonButton("tsbSaveGridLayout", "Save Layout", "Alt+L", "Save Layout(<i><u>Alt+L</u></i>)", global::Trekker07.Report.Properties.Resources.SaveLayout, global::Trekker07.Report.Properties.Resources.SaveLayout);
            this.tsbSaveGridLayout.Click+=new EventHandler(tsbSaveGridLayout_Click);

            this.tsbSetGridLayout = new BrironexRibbonButton("tsbSetGridLayout", "Set Grid Layout", "Alt+G", "Set Grid Layout(<i><u>Alt+G</u></i>)", global::Trekker07.Report.Properties.Resources.SetGridLayout, global::Trekker07.Report.Properties.Resources.SetGridLayout);
            this.tsbSetGridLayout.Click += new EventHandler(tsbSetGridLayout_Click);

            this.tsbPrintOption = new BrironexRibbonButton("tsbPrintOption", "Print Option", "Alt+O", "Print Option(<i><u>Alt+O</u></i>)", global::Trekker07.Report.Properties.Resources.PrintOptions, global::Trekker07.Report.Properties.Resources.PrintOptions);
            this.tsbPrintOption.Click += new EventHandler(tsbPrintOption_Click);

            this.tsbEmail = new BrironexRibbonButton("tsbEmail", "Email", "Alt+A", "Email(<i><u>Alt+A</u></i>)", global::Trekker07.Report.Properties.Resources.CancelChanges, global::Trekker07.Report.Properties.Resources.CancelChanges);
            this.tsbEmail.Click+=new EventHandler(tsbEmail_Click);

            this.tsbExport=new BrironexRibbonSplitButton("tsbExport", "Export", "Export(<i><u>Alt+T</u></i>)", global::Trekker07.Report.Properties.Resources.Export, global::Trekker07.Report.Properties.Resources.Export);

            this.tsbExportExcel = new BrironexRibbonButton("tsbExportExcel", "Excel(.xls)", "", "");
            this.tsbExportExcel.Click+=new EventHandler(tsbExportExcel_Click);

            this.tsbExportExcelx = new BrironexRibbonButton("tsbExportExcelx", "Excel(.xlsx)", "", "");
            this.tsbExportExcelx.Click+=new EventHandler(tsbExportExcelx_Click);

            this.tsbExportText = new BrironexRibbonButton("tsbExportText", "Text", "", "");
            this.tsbExportText.Click+=new EventHandler(tsbExportText_Click);

            this.tsbExportPDF = new BrironexRibbonButton("tsbExportPDF", "PDF", "", "");
            this.tsbExportPDF.Click+=new EventHandler(tsbExportPDF_Click);

            this.tsbExportHTML = new BrironexRibbonButton("tsbExportHTML", "HTML", "", "");
            this.tsbExportHTML.Click+=new EventHandler(tsbExportHTML_Click);

            this.tsbExportXML = new BrironexRibbonButton("tsbExportXML", "XML", "", "");
            this.tsbExportXML.Click+=new EventHandler(tsbExportXML_Click);

            this.tsbExportRTF = new BrironexRibbonButton("tsbExportRTF", "RTF", "", "");
            this.tsbExportRTF.Click+=new EventHandler(tsbExportRTF_Click);

            this.tsbExportAdvanceOptions = new BrironexRibbonButton("tsbExportAdvanceOptions", "Advance Options", "", "");
            this.tsbExportAdvanceOptions.Click+=new EventHandler(tsbExportAdvanceOptions_Click);
            
            this.tsbExport.Items.Add(this.tsbExportExcel);
            this.tsbExport.Items.Add(this.tsbExportExcelx);
            this.tsbExport.Items.Add(this.tsbExportText);
            this.tsbExport.Items.Add(this.tsbExportPDF);
            this.tsbExport.Items.Add(this.tsbExportXML);
            this.tsbExport.Items.Add(this.tsbExportHTML);
            this.tsbExport.Items.Add(this.tsbExportRTF);
            this.tsbExport.Items.Add(this.tsbExportAdvanceOptions);

            this.tsRptBase = new BrironexRibbonGroup("tsRptBase", "",true);

            this.rbtnFind = new BrironexRibbonButton("rbtnFind", "Find", "Alt+F", "Find (<i><u>Alt+F</u></i>)", global::Trekker07.Report.Properties.Resources.Find, global::Trekker07.Report.Properties.Resources.Find);
            this.rbtnFind.Click+=new EventHandler(rbtnFind_Click);

            this.rsbUpload = new BrironexRibbonSplitButton("rbtnUpload", "Upload", "Upload(<i><u>Alt+U</u></i>)", global::Trekker07.Report.Properties.Resources.OpenVoucher, global::Trekker07.Report.Properties.Resources.OpenVoucher);

            this.rbtnUploadExcel = new BrironexRibbonButton("rbtnUploadExcel", "Excel(.xls)", "", "");
            this.rbtnUploadExcel.Click+=new EventHandler(rbtnUploadExcel_Click);

            this.rbtnUploadExcelx = new BrironexRibbonButton("rbtnUploadExcelx", "Excel(.xlsx)", "", "");
            this.rbtnUploadExcelx.Click+=new EventHandler(rbtnUploadExcelx_Click);

            this.rbtnUploadXML = new BrironexRibbonButton("rbtnUploadXML", "XML", "", "");
            this.rbtnUploadXML.Click+=new EventHandler(rbtnUploadXML_Click);

            this.rbtnUploadRTF = new BrironexRibbonButton("rbtnUploadRTF", "RTF", "", "");
            this.rbtnUploadRTF.Click+=new EventHandler(rbtnUploadRTF_Click);

            this.rbtnUploadPDF = new BrironexRibbonButton("rbtnUploadPDF", "PDF", "", "");
            this.rbtnUploadPDF.Click+=new EventHandler(rbtnUploadPDF_Click);

            this.rbtnUploadHTML = new BrironexRibbonButton("rbtnUploadHTML", "HTML", "", "");
            this.rbtnUploadHTML.Click+=new EventHandler(rbtnUploadHTML_Click);

            this.rsbUpload.Items.Add(this.rbtnUploadExcel);
            this.rsbUpload.Items.Add(this.rbtnUploadExcelx);
            this.rsbUpload.Items.Add(this.rbtnUploadXML);
            this.rsbUpload.Items.Add(this.rbtnUploadPDF);
            this.rsbUpload.Items.Add(this.rbtnUploadRTF);
            this.rsbUpload.Items.Add(this.rbtnUploadHTML);

            this.rgbFormat = new BrironexRibbonGroup("rgbFormat", "Print/Preview Report in Format");

            this.cboFormat = new Trekker07.Custom_Controls.cboPrintFormatHost("cboFormat", "Format File", 60, 150, true);

            this.rbtnPrintFormat = new BrironexRibbonButton("rbtnPrintFormat", "Print ", "Ctrl+F", "Print Format(<i><u>Ctrl+F</u></i>)", C1.Win.C1Ribbon.TextImageRelation.ImageAboveText, Resources.ChangeTaxType, Resources.ChangeTaxType);
            this.rbtnPrintFormat.Click+=new EventHandler(rbtnPrintFormat_Click);

            this.rbtnPreviewFormat = new BrironexRibbonButton("rbtnPreviewFormat", "Preview ", "Ctrl+E", "Preview Format(<i><u>Ctrl+E</u></i>)", C1.Win.C1Ribbon.TextImageRelation.ImageAboveText, global::Trekker07.Report.Properties.Resources.Ctrl_I, global::Trekker07.Report.Properties.Resources.Ctrl_I);
            this.rbtnPreviewFormat.Click+=new EventHandler(rbtnPreviewFormat_Click);

            this.rgbFormat.Items.Add(this.cboFormat);
            this.rgbFormat.Items.Add("");
            this.rgbFormat.Items.Add(this.rbtnPrintFormat);
            this.rgbFormat.Items.Add(this.rbtnPreviewFormat);

            this.tsRptBase.Items.Add(this.tsbPrint);
            this.tsRptBase.Items.Add(this.tsbPrintTemplate);
            this.tsRptBase.Items.Add(this.tsbPreview);
            this.tsRptBase.Items.Add(this.rbtnPrintChart);
            this.tsRptBase.Items.Add(this.tsbSaveGridLayout);
            this.tsRptBase.Items.Add(this.tsbSetGridLayout);
            this.tsRptBase.Items.Add(this.tsbPrintOption);
            this.tsRptBase.Items.Add(this.tsbEmail);
            this.tsRptBase.Items.Add(this.rbtnFind);
            this.tsRptBase.Items.Add(this.tsbExport);
            this.tsRptBase.Items.Add(this.rsbUpload);
          
            this.rtabView.Groups.Add(this.tsRptBase);
            this.rtabView.Groups.Add(this.rgbFormat);
            #endregion

            #region Adding Items to Application Toolbar

            this.rbnqatBase.ItemLinks.Add(this.tsbPrint);
            this.rbnqatBase.ItemLinks.Add(this.tsbPrintTemplate);
            this.rbnqatBase.ItemLinks.Add(this.tsbPreview);
            this.rbnqatBase.ItemLinks.Add(this.tsbSaveGridLayout);
            this.rbnqatBase.ItemLinks.Add(this.tsbSetGridLayout);
            this.rbnqatBase.ItemLinks.Add(this.tsbPrintOption);
            this.rbnqatBase.ItemLinks.Add(this.tsbChart);
            this.rbnqatBase.ItemLinks.Add(this.tsbEmail);
            this.rbnqatBase.ItemLinks.Add(this.tsbExport);
            this.rbnqatBase.ItemLinks.Add(this.rsbUpload);

            #endregion

            #endregion

            CreateRibbonControls();

            if (this.ViewType == 'R')
            {
                CreateReportControls();
            }
            else if (this.ViewType == 'A')
            {
                CreateAnalysisControls();
                rgbView.Items.Add(tsbGrid);
            }
            else if (this.ViewType == 'P')
            {
                this.CreateReportDesignerControls();
            }
            else
            {
                this.CreateReportControls();
            }

            this.lblExecTime=new RibbonLabel("Exec Time");
            this.lblExecTime.Name="lblExecTime";
            this.lblExecTime.Font=new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular);
            this.rbnConfigToolBar.Items.Insert(0, this.lblExecTime);

            pTabName = this.rtabHome.Name;

            this.ResumeLayout();
            this.PerformLayout();

            this.Controls.SetChildIndex(this.gbBase, 0);
        }
        #endregion

        #region Variable Declaration
        #region Context Menu
        protected internal BrironexContextMenuStrip CTMSRptSearch;
        #endregion

        #region Toolbar
        #endregion

        #region ChartPanel
        #endregion

        #region ReportPanel
        #region Tabs
        public RibbonTab rtabReport, rtabView;
        #endregion

        #region Panels
        #endregion

        #region Controls
        #endregion

        #region Format
        #endregion
        #endregion

        #region Upload Excel,PDF, HTML, RTF.
        #endregion
        #endregion
    }
}

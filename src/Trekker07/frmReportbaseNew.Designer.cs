namespace Trekker07
{
    using BrironexControls;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        public virtual void CreateControls()
        {
            if (this.IsAnalysis)
            {
                this.ViewType = 'A';
            }

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportbaseNew));

            this.dlgPrint = new System.Windows.Forms.PrintDialog();

            this.dlgSave = new System.Windows.Forms.SaveFileDialog();

            this.CTMSRptBase = new BrironexControls.BrironexContextMenuStrip(
                 this.components,
                "CTMSRptBase", 151, 158);

            this.CTMSItemPreview = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemPreview",
                "Preview", 155, 22);

            this.CTMSItemPrint = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemPrint",
                "Print", 155, 22);

            this.CTMSItemPrintTemplate = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemPrintTemplate",
                "PrintTemplate", 155, 22);

            this.CTMSItemSetColumn = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemSetColumn",
                "Set Grid layout", 155, 22);

            this.CTMSItemEmail = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemEmail",
                "Email", 155, 22);

            this.CTMSItemExport = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemExport",
                "Export", 155, 22);

            this.CTMSItemExcel = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemExcel",
                "Excel(.xls)", 160, 22);

            this.CTMSItemExcelx = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemExcelx",
                "Excel(.xlsx)", 160, 22);

            this.CTMSItemText = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemText",
                "Text", 160, 22);

            this.CTMSItemPdf = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemPdf",
                "PDF", 160, 22);

            this.CTMSItemHTML = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemHTML",
                "HTML", 160, 22);

            this.CTMSItemXML = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemXML",
                "XML", 160, 22);

            this.CTMSItemRTF = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemRTF",
                "RTF", 160, 22);

            this.CTMSItemAdvanceOption = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemAdvanceOption",
                "Advance Option", 160, 22);

            this.CTMSItemGraph = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemGraph",
                "Graph", 155, 22);

            this.CTMSItemLayout = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemLayout",
                "Save Layout", 155, 22);

            this.CTMSItemExit = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemExit",
                "Exit", 155, 22);

            this.CTMSItemFind = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemFind",
                "Find", 155, 22);

            this.CTMSItemRemove = new BrironexControls.BrironexToolStripMenuItem(
                "CTMSItemRemove",
                "Remove Row", 155, 22);

            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();

            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();

            this.lblFooter = new BrironexControls.BrironexLabel(components, 221, 400, 56, 13, "swilLabel1", "lblFooter");

            this.sbRptBase = new BrironexControls.BrironexStatusBar("sbRptBase");
            
            this.rbnpbRptBase = new C1.Win.C1Ribbon.RibbonProgressBar();

            this.rgbDateRange = new BrironexControls.BrironexRibbonGroup("rgbDateRange", "Date Range", false);

            this.dtpFromDate = new C1.Win.C1Ribbon.RibbonDatePicker();
       
            this.dtpToDate = new C1.Win.C1Ribbon.RibbonDatePicker();

            this.rgb5 = new BrironexControls.BrironexRibbonGroup("rgb5", "", false);

            this.rgb6 = new BrironexControls.BrironexRibbonGroup("rgb6", "", false);

            this.rgbQuery = new BrironexControls.BrironexRibbonGroup("rgbQuery", "", false);
            this.ribbonLabel1 = new BrironexControls.BrironexRibbonLabel("ribbonLabel4", "");
            this.chkShowVirtual = new BrironexControls.BrironexCheckBoxHost("chkShowVirtual", "Virtual Product", false);
            this.ribbonLabel2 = new BrironexControls.BrironexRibbonLabel("ribbonLabel2", "");
            this.cboLocation = new Trekker07.Custom_Controls.cboLocationHost("cboLocation", "Location", 70, 150, false, false);
            this.cboReportType = new BrironexControls.BrironexComboBoxHost("cboReportType", "Report Type", 71, 150, false);

            this.rgb1 = new BrironexControls.BrironexRibbonGroup("rgb1", "", false);

            this.rgb2 = new BrironexControls.BrironexRibbonGroup("rgb2", "", false);

            this.rgb3 = new BrironexControls.BrironexRibbonGroup("rgb3", "", false);

            this.rgb4 = new BrironexControls.BrironexRibbonGroup("rgb4", "", false);

            this.rgbButtons = new BrironexControls.BrironexRibbonGroup("rgbButtons", "", false);
            this.btnProduct = new BrironexControls.BrironexButtonHost("btnProduct", "Product", false) { Width = 70 };
            this.btnCustomer = new BrironexControls.BrironexButtonHost("btnCustomer", "Customer", false) { Width = 70 };
            this.btnManufacturer = new BrironexControls.BrironexButtonHost("btnManufacturer", "Manufacturer", false) { Width = 90 };
            this.btnAccounts = new BrironexControls.BrironexButtonHost("btnAccounts", "Accounts", false) { Width = 70 };
            this.btnReferBy = new BrironexControls.BrironexButtonHost("btnReferBy", "Refer By", false) { Width = 70 };
            this.btnSeries = new Trekker07.Custom_Controls.btnSeriesFilterHost("btnSeries", "Series", false) { Width = 70 };
            this.btnSalesPerson = new Trekker07.Custom_Controls.btnSalesPersonFilterHost("btnSalesPerson", "Sales Person", false) { Width = 78 };
            this.btnVendor = new BrironexControls.BrironexButtonHost("btnVendor", "Vendor", false) { Width = 70 };

            this.rgbView = new BrironexControls.BrironexRibbonGroup("rgbView", "", true);

            this.btnView = new BrironexControls.BrironexRibbonButton(
                "btnView", "View",
                "Alt+W", "View(<i><u>Alt+W</u></i>)",
                C1.Win.C1Ribbon.TextImageRelation.TextBeneathImage,
                ReportBase.Resources.FormView,
                ReportBase.Resources.FormView);

            this.btnFind = new BrironexControls.BrironexRibbonButton(
                "btnFind", "Find",
                "Alt+F", "Find(<i><u>Alt+F</u></i>)",
                ReportBase.Resources.Find,
                ReportBase.Resources.Find);

            this.btnInfo = new BrironexControls.BrironexRibbonButton(
                "btnInfo", "",
                "Alt+I", "Information(<i><u>Alt+I</u></i>))",
                ((System.Drawing.Image)(resources.GetObject("btnInfo.SmallImage"))),
                ((System.Drawing.Image)(resources.GetObject("btnInfo.SmallImage"))));

            this.btnExit = new BrironexControls.BrironexRibbonButton(
                "btnExit", "",
                "", "Exit",
                ReportBase.Resources.Exit,
                ReportBase.Resources.Exit);

            this.tsbPrint = new BrironexControls.BrironexRibbonButton(
                "tsbPrint", "Print",
                "Alt+P", "Print the Report(<i><u>Alt+P</u></i>)",
                ReportBase.Resources.Print1,
                ReportBase.Resources.Print1);

            this.tsbPrintTemplate = new BrironexControls.BrironexRibbonButton(
                "tsbPrintTemplate", "Print Template",
                "Alt+N", "Print Template(<i><u>Alt+N</u></i>)",
                ReportBase.Resources.New21,
                ReportBase.Resources.New21);

            this.tsbPreview = new BrironexControls.BrironexRibbonButton(
                "tsbPreview", "Preview",
                "Alt+V", "Preview The Report(<i><u>Alt+V</u></i>)",
                ReportBase.Resources.Preview,
                ReportBase.Resources.Preview);

            this.tsbSaveColumn = new BrironexControls.BrironexRibbonButton(
                "tsbSaveColumn", "Save Layout",
                "Alt+L", "Save Layout(<i><u>Alt+L</u></i>)",
                ReportBase.Resources.SaveLayout,
                ReportBase.Resources.SaveLayout);

            this.tsbSetGridLayout = new BrironexControls.BrironexRibbonButton(
                "tsbSetGridLayout", "Set Grid Layout",
                "Alt+G", "Set Grid Layout(<i><u>Alt+G</u></i>)",
                ReportBase.Resources.SetGridLayout,
                ReportBase.Resources.SetGridLayout);

            this.tsbPrintOption = new BrironexControls.BrironexRibbonButton(
                "tsbPrintOption", "Print Option",
                "Alt+O", "Print Option(<i><u>Alt+O</u></i>)",
                ReportBase.Resources.PrintOptions,
                ReportBase.Resources.PrintOptions);

            this.tsbEmail = new BrironexControls.BrironexRibbonButton(
                    "tsbEmail", "Email",
                    "Alt+A", "Email(<i><u>Alt+A</u></i>)",
                    ReportBase.Resources.CancelChanges,
                    ReportBase.Resources.CancelChanges);

            this.tsbExport = new C1.Win.C1Ribbon.RibbonSplitButton();

            this.tsbExportExcel = new BrironexControls.BrironexRibbonButton("tsbExportExcel", "Excel(.xls)", "", "");

            this.tsbExportExcelx = new BrironexControls.BrironexRibbonButton("tsbExportExcelx", "Excel(.xlsx)", "", "");

            this.tsbExportText = new BrironexControls.BrironexRibbonButton("tsbExportText", "Text", "", "");

            this.tsbExportPDF = new BrironexControls.BrironexRibbonButton("tsbExportPDF", "PDF", "", "");

            this.tsbExportHTML = new BrironexControls.BrironexRibbonButton("tsbExportHTML", "HTML", "", "");

            this.tsbExportXML = new BrironexControls.BrironexRibbonButton("tsbExportXML", "XML", "", "");

            this.tsbExportRTF = new BrironexControls.BrironexRibbonButton("tsbExportRTF", "RTF", "", "");

            this.tsbExportAdvanceOptions = new BrironexControls.BrironexRibbonButton("tsbExportAdvanceOptions", "Advance Options", "", "");

            this.rtabView = new BrironexControls.BrironexRibbonTab("rtabView", "&2.View");

            this.tsRptBase = new BrironexControls.BrironexRibbonGroup("tsRptBase", "", true);

            this.rbtnFind = new BrironexControls.BrironexRibbonButton(
                "rbtnFind", "Find",
                "Alt+F", "Find (<i><u>Alt+F</u></i>)",
                ReportBase.Resources.Find,
                ReportBase.Resources.Find);

            this.pbRpt = new BrironexControls.BrironexProgressBar(this.components);

            this.dtpDateModified1 = new C1.Win.C1Ribbon.RibbonDatePicker();

            this.txtSeries2 = new BrironexControls.BrironexRibbonTextBox("txtSeries2", "", -1, 80, false);

            this.txtEntry2 = new BrironexControls.BrironexRibbonTextBox("txtEntry2", "", -1, 80, false);

            this.btnProduct.ToolTip = "Product Filter";
            this.btnCustomer.ToolTip = "Customer Filter";
            this.btnSeries.ToolTip = "Series Filter";
            this.btnVendor.ToolTip = "Vendor Filter";

            this.rsbUpload = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rsbUpload.Name = "rbtnUpload";
            this.rsbUpload.Text = "Upload";
            this.rsbUpload.ToolTip = "Upload(<i><u>Alt+U</u></i>)";
            this.rsbUpload.LargeImage = ReportBase.Resources.OpenVoucher;
            this.rsbUpload.SmallImage = ReportBase.Resources.OpenVoucher;

            this.rbtnUploadExcel = new BrironexControls.BrironexRibbonButton("rbtnUploadExcel", "Excel(.xls)", "", "");

            this.rbtnUploadExcelx = new BrironexControls.BrironexRibbonButton("rbtnUploadExcelx", "Excel(.xlsx)", "", "");

            this.rbtnUploadXML = new BrironexControls.BrironexRibbonButton("rbtnUploadXML", "XML", "", "");

            this.rbtnUploadRTF = new BrironexControls.BrironexRibbonButton("rbtnUploadRTF", "RTF", "", "");

            this.rbtnUploadPDF = new BrironexControls.BrironexRibbonButton("rbtnUploadPDF", "PDF", "", "");

            this.rbtnUploadHTML = new BrironexControls.BrironexRibbonButton("rbtnUploadHTML", "HTML", "", "");

            this.rgbFormat = new BrironexControls.BrironexRibbonGroup("rgbFormat", "Print/Preview Report in Format");

            this.cboFormat = new Trekker07.Custom_Controls.cboPrintFormatHost("cboFormat", "Format File", 60, 150, true);

            this.rbtnPrintFormat = new BrironexControls.BrironexRibbonButton(
                "rbtnPrintFormat", "Print ",
                "Ctrl+F", "Print Format(<i><u>Ctrl+F</u></i>)",
                C1.Win.C1Ribbon.TextImageRelation.TextBeneathImage,
                ReportBase.Resources.ChangeTaxType,
                ReportBase.Resources.ChangeTaxType);
            this.rbtnPrintFormat.Click += new System.EventHandler(this.rbtnPrintFormat_Click);

            this.rbtnPreviewFormat = new BrironexControls.BrironexRibbonButton(
                "rbtnPreviewFormat", "Preview ",
                "Ctrl+E", "Preview Format(<i><u>Ctrl+E</u></i>)",
                C1.Win.C1Ribbon.TextImageRelation.TextBeneathImage,
                ReportBase.Resources.Ctrl_I,
                ReportBase.Resources.Ctrl_I);
            this.rbtnPreviewFormat.Click += new System.EventHandler(this.rbtnPreviewFormat_Click);

            this.rbtnSetFormat = new BrironexControls.BrironexRibbonButton(
                "rbtnSetFormat", "Set Format",
                "Ctrl+G", "Set Format(<i><u>Ctrl+G</u></i>)",
                 C1.Win.C1Ribbon.TextImageRelation.TextBeneathImage,
                ReportBase.Resources.Ctrl_S,
                ReportBase.Resources.Ctrl_S);
            this.rbtnSetFormat.Click += new System.EventHandler(this.rbtnSetFormat_Click);

            this.rbtnPrintChart = new BrironexControls.BrironexRibbonButton(
                "rbtnPrintChart", "Print Chart",
                "Alt+C", "Print Chart(<i><u>Alt+C</u></i>)",
                ReportBase.Resources.CancelEntry,
                ReportBase.Resources.CancelEntry);

            this.rbtnPrintChart.Click += new System.EventHandler(this.rbtnPrintChart_Click);

            //Chart
            this.tsmNormal = new System.Windows.Forms.ToolStripMenuItem();

            this.tsmNormal.Text = "Close Graph";

            this.tsmNormal.Click += new System.EventHandler(this.tsmNormal_Click);

            this.cmsChart = new System.Windows.Forms.ContextMenuStrip();

            this.cmsChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmNormal });

            this.tsbChart = new C1.Win.C1Ribbon.RibbonSplitButton("Chart",ReportBase.Resources.Draft3);

            this.tsbChart.Click += new System.EventHandler(this.tsbChart_Click);

            this.tsbChartType = new C1.Win.C1Ribbon.RibbonSplitButton("Chart Type");

            this.tsbPalette = new C1.Win.C1Ribbon.RibbonSplitButton("Palette");

            this.btnShowTitle = new BrironexControls.BrironexRibbonToggleButton();

            this.btnShowTitle.Text = "Show Title";

            this.btnShowTitle.Click += new EventHandler(this.btnShowTitle_Click);

            this.btnShowGridLines = new BrironexControls.BrironexRibbonToggleButton();

            this.btnShowGridLines.Text = "Show Gridlines";

            this.btnShowGridLines.Click += new EventHandler(this.btnShowGridLines_Click);

            this.btnStacked = new BrironexControls.BrironexRibbonToggleButton();

            this.btnStacked.Text = "Stacked";

            this.btnStacked.Click += new EventHandler(this.btnStacked_Click);

            this.btnTotalOnly = new BrironexControls.BrironexRibbonToggleButton();

            this.btnTotalOnly.Text = "Totals Only";

            this.btnTotalOnly.Click += new EventHandler(this.btnTotalOnly_Click);

            this.btnChartBar = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartBar.Text = "Bar";

            this.btnChartBar.Click += new EventHandler(this.btnChartBar_Click);

            this.btnChartColumn = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartColumn.Text = "Column";

            this.btnChartColumn.Click += new EventHandler(this.btnChartColumn_Click);

            this.btnChartArea = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartArea.Text = "Area";

            this.btnChartArea.Click += new EventHandler(this.btnChartArea_Click);

            this.btnChartLine = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartLine.Text = "Line";

            this.btnChartLine.Click += new EventHandler(this.btnChartLine_Click);

            this.btnChartScatter = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartScatter.Text = "Scatter";

            this.btnChartScatter.Click += new EventHandler(this.btnChartScatter_Click);

            this.btnChartPie = new BrironexControls.BrironexRibbonToggleButton();

            this.btnChartPie.Text = "Pie";

            this.btnChartPie.Click += new EventHandler(this.btnChartPie_Click);

            this.btnStanderd = new BrironexControls.BrironexRibbonToggleButton();

            this.btnStanderd.Text = "Standard";

            this.btnStanderd.Click += new EventHandler(this.btnStanderd_Click);

            this.btnOffice = new BrironexControls.BrironexRibbonToggleButton();

            this.btnOffice.Text = "Office";

            this.btnOffice.Click += new EventHandler(this.btnOffice_Click);

            this.btnGrayScale = new BrironexControls.BrironexRibbonToggleButton();

            this.btnGrayScale.Text = "GrayScale";

            this.btnGrayScale.Click += new EventHandler(this.btnGrayScale_Click);

            this.btnApex = new BrironexControls.BrironexRibbonToggleButton();

            this.btnApex.Text = "Apex";

            this.btnApex.Click += new EventHandler(this.btnApex_Click);

            this.btnAspect = new BrironexControls.BrironexRibbonToggleButton();

            this.btnAspect.Text = "Aspect";

            this.btnAspect.Click += new EventHandler(this.btnAspect_Click);

            this.btnCivic = new BrironexControls.BrironexRibbonToggleButton();

            this.btnCivic.Text = "Civic";

            this.btnCivic.Click += new EventHandler(this.btnCivic_Click);

            this.btnConcourse = new BrironexControls.BrironexRibbonToggleButton();

            this.btnConcourse.Text = "Concourse";

            this.btnConcourse.Click += new EventHandler(this.btnConcourse_Click);

            this.btnEquity = new BrironexControls.BrironexRibbonToggleButton();

            this.btnEquity.Text = "Equity";

            this.btnEquity.Click += new EventHandler(this.btnEquity_Click);

            this.btnFlow = new BrironexControls.BrironexRibbonToggleButton();

            this.btnFlow.Text = "Flow";

            this.btnFlow.Click += new EventHandler(this.btnFlow_Click);

            this.btnFoundry = new BrironexControls.BrironexRibbonToggleButton();

            this.btnFoundry.Text = "Foundry";

            this.btnFoundry.Click += new EventHandler(this.btnFoundry_Click);

            this.btnMedian = new BrironexControls.BrironexRibbonToggleButton();

            this.btnMedian.Text = "Median";

            this.btnMedian.Click += new EventHandler(this.btnMedian_Click);

            this.btnMetro = new BrironexControls.BrironexRibbonToggleButton();

            this.btnMetro.Text = "Metro";

            this.btnMetro.Click += new EventHandler(this.btnMetro_Click);

            this.btnModule = new BrironexControls.BrironexRibbonToggleButton();

            this.btnModule.Text = "Module";

            this.btnModule.Click += new EventHandler(this.btnModule_Click);

            this.btnOpulent = new BrironexControls.BrironexRibbonToggleButton();

            this.btnOpulent.Text = "Opulent";

            this.btnOpulent.Click += new EventHandler(this.btnOpulent_Click);

            this.btnOriel = new BrironexControls.BrironexRibbonToggleButton();

            this.btnOriel.Text = "Oriel";

            this.btnOriel.Click += new EventHandler(this.btnOriel_Click);

            this.btnOrigin = new BrironexControls.BrironexRibbonToggleButton();

            this.btnOrigin.Text = "Origin";

            this.btnOrigin.Click += new EventHandler(this.btnOrigin_Click);

            this.btnPaper = new BrironexControls.BrironexRibbonToggleButton();

            this.btnPaper.Text = "Paper";

            this.btnPaper.Click += new EventHandler(this.btnPaper_Click);

            this.btnSolstice = new BrironexControls.BrironexRibbonToggleButton();

            this.btnSolstice.Text = "Solstice";

            this.btnSolstice.Click += new EventHandler(this.btnSolstice_Click);

            this.btnTechnic = new BrironexControls.BrironexRibbonToggleButton();

            this.btnTechnic.Text = "Technic";

            this.btnTechnic.Click += new EventHandler(this.btnTechnic_Click);

            this.btnTrek = new BrironexControls.BrironexRibbonToggleButton();

            this.btnTrek.Text = "Trek";

            this.btnTrek.Click += new EventHandler(this.btnTrek_Click);

            this.btnUrban = new BrironexControls.BrironexRibbonToggleButton();

            this.btnUrban.Text = "Urban";

            this.btnUrban.Click += new EventHandler(this.btnUrban_Click);

            this.btnVerve = new BrironexControls.BrironexRibbonToggleButton();

            this.btnVerve.Text = "Verve";

            this.btnVerve.Click += new EventHandler(this.btnVerve_Click);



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

            this.SuspendLayout();
            // 
            // rbnBase
            // 
            this.rbnBase.Tabs.Add(this.rtabView);
            
            this.rbnqatBase.ItemLinks.Add(this.tsbPrint);
            this.rbnqatBase.ItemLinks.Add(this.tsbPrintTemplate);
            this.rbnqatBase.ItemLinks.Add(this.tsbPreview);
            this.rbnqatBase.ItemLinks.Add(this.tsbSaveColumn);
            this.rbnqatBase.ItemLinks.Add(this.tsbSetGridLayout);
            this.rbnqatBase.ItemLinks.Add(this.tsbPrintOption);
            this.rbnqatBase.ItemLinks.Add(this.tsbChart);
            this.rbnqatBase.ItemLinks.Add(this.tsbEmail);
            this.rbnqatBase.ItemLinks.Add(this.tsbExport);
            this.rbnqatBase.ItemLinks.Add(this.rsbUpload);
            
            // 
            // rtabHome
            // 
            this.rtabHome.Groups.Add(this.rgbDateRange);
            this.rtabHome.Groups.Add(this.rgb5);
            this.rtabHome.Groups.Add(this.rgb6);
            this.rtabHome.Groups.Add(this.rgbQuery);
            this.rtabHome.Groups.Add(this.rgb1);
            this.rtabHome.Groups.Add(this.rgb2);
            this.rtabHome.Groups.Add(this.rgb3);
            this.rtabHome.Groups.Add(this.rgbButtons);
            this.rtabHome.Groups.Add(this.rgb4);
            this.rtabHome.Groups.Add(this.rgbView);

            // 
            // gbBase
            // 
            this.gbBase.Controls.Add(this.pbRpt);
            this.gbBase.Controls.Add(this.chtBase);
            this.gbBase.Location = new System.Drawing.Point(0, 156);
            this.gbBase.Size = new System.Drawing.Size(1010, 494);
            
            this.rgbFormat.Items.Add(this.cboFormat);
            this.rgbFormat.Items.Add("");
            this.rgbFormat.Items.Add(this.rbtnPrintFormat);
            this.rgbFormat.Items.Add(this.rbtnPreviewFormat);
            
            this.rgbView.Items.Add(this.btnView);
            this.rgbView.Items.Add(this.tsbChart);
            // 
            // rtabView
            // 
            this.rtabView.Groups.Add(this.tsRptBase);
            this.rtabView.Groups.Add(this.rgbFormat);

            // 
            // sbRptBase
            // 
            this.sbRptBase.RightPaneItems.Add(this.rbnpbRptBase);
            

            this.rgbDateRange.Items.Add(this.dtpFromDate);
            this.rgbDateRange.Items.Add(this.dtpToDate);
 

            this.rgbQuery.Items.Add(this.chkShowVirtual);
            this.rgbQuery.Items.Add(this.cboLocation);
            this.rgbQuery.Items.Add(this.cboReportType);
            
            this.rgbButtons.Items.Add(this.btnProduct);
            this.rgbButtons.Items.Add(this.btnCustomer);
            this.rgbButtons.Items.Add(this.btnManufacturer);
            this.rgbButtons.Items.Add(this.btnAccounts);
            this.rgbButtons.Items.Add(this.btnReferBy);
            this.rgbButtons.Items.Add(this.btnSeries);
            this.rgbButtons.Items.Add(this.btnSalesPerson);
            this.rgbButtons.Items.Add(this.btnVendor);

            // 
            // tsRptBase
            // 
            
            this.tsbExport.Items.Add(this.tsbExportExcel);
            this.tsbExport.Items.Add(this.tsbExportExcelx);
            this.tsbExport.Items.Add(this.tsbExportText);
            this.tsbExport.Items.Add(this.tsbExportPDF);
            this.tsbExport.Items.Add(this.tsbExportXML);
            this.tsbExport.Items.Add(this.tsbExportHTML);
            this.tsbExport.Items.Add(this.tsbExportRTF);
            this.tsbExport.Items.Add(this.tsbExportAdvanceOptions);
            
            this.tsRptBase.Items.Add(this.tsbPrint);
            this.tsRptBase.Items.Add(this.tsbPrintTemplate);
            this.tsRptBase.Items.Add(this.tsbPreview);
            this.tsRptBase.Items.Add(this.rbtnPrintChart);
            this.tsRptBase.Items.Add(this.tsbSaveColumn);
            this.tsRptBase.Items.Add(this.tsbSetGridLayout);
            this.tsRptBase.Items.Add(this.tsbPrintOption);
            this.tsRptBase.Items.Add(this.tsbEmail);
            this.tsRptBase.Items.Add(this.rbtnFind);
            this.tsRptBase.Items.Add(this.tsbExport);
            this.tsRptBase.Items.Add(this.rsbUpload);

            this.dlgSave.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgSave_FileOk);

            this.CTMSItemPreview.Click += new System.EventHandler(this.CTMSItemPreview_Click);

            this.CTMSItemPrint.Click += new System.EventHandler(this.CTMSItemPrint_Click);

            this.CTMSItemPrintTemplate.Click += new System.EventHandler(this.CTMSItemPrintTemplate_Click);

            this.CTMSItemSetColumn.Click += new System.EventHandler(this.CTMSItemSetColumn_Click);

            this.CTMSItemLayout.Click += new System.EventHandler(this.CTMSItemLayout_Click);            

            this.CTMSItemEmail.Click += new System.EventHandler(this.CTMSItemEmail_Click);

            this.CTMSItemExcel.Click += new System.EventHandler(this.CTMSItemExcel_Click);

            this.CTMSItemExcelx.Click += new System.EventHandler(this.CTMSItemExcelx_Click);

            this.CTMSItemText.Click += new System.EventHandler(this.CTMSItemText_Click);

            this.CTMSItemPdf.Click += new System.EventHandler(this.CTMSItemPdf_Click);

            this.CTMSItemHTML.Click += new System.EventHandler(this.CTMSItemHTML_Click);

            this.CTMSItemXML.Click += new System.EventHandler(this.CTMSItemXML_Click);

            this.CTMSItemRTF.Click += new System.EventHandler(this.CTMSItemRTF_Click);

            this.CTMSItemAdvanceOption.Click += new System.EventHandler(this.CTMSItemAdvanceOption_Click);

            this.CTMSItemGraph.Click += new System.EventHandler(this.CTMSItemGraph_Click);

            this.CTMSItemExit.Click += new System.EventHandler(this.CTMSItemExit_Click);

            this.CTMSItemFind.Click += new System.EventHandler(CTMSItemFind_Click);

            this.btnProduct.Click += new System.EventHandler(this.btnProduct_Click);
     
            this.btnCustomer.Click += new System.EventHandler(this.btnCustomer_Click);
   
            this.btnManufacturer.Click += new System.EventHandler(this.btnManufacturer_Click);
        
            this.btnAccounts.Click += new System.EventHandler(this.btnAccounts_Click);
            this.btnReferBy.Click += new System.EventHandler(this.btnReferBy_Click);
            this.btnVendor.Click += new System.EventHandler(this.btnVendor_Click);
            
            this.btnView.Click += new System.EventHandler(this.btnView_Click);

            
            this.btnFind.Click += new System.EventHandler(this.FindData);

            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
        
            this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
       
            this.tsbPrintTemplate.Click += new System.EventHandler(this.tsbPrintTemplate_Click);
        
            this.tsbPreview.Click += new System.EventHandler(this.tsbPreview_Click);
         
            this.tsbSaveColumn.Click += new System.EventHandler(this.tsbSaveColumn_Click);
            
            this.tsbSetGridLayout.Click += new System.EventHandler(this.tsbSetGridLayout_Click);
           
            this.tsbPrintOption.Click += new System.EventHandler(this.tsbPrintOption_Click);
            
            this.tsbEmail.Click += new System.EventHandler(this.tsbEmail_Click);
            
            this.tsbExportExcel.Click += new System.EventHandler(this.tsbExportExcel_Click);
            
            this.tsbExportExcelx.Click += new System.EventHandler(this.tsbExportExcelx_Click);
            
            this.tsbExportText.Click += new System.EventHandler(this.tsbExportText_Click);
            
            this.tsbExportPDF.Click += new System.EventHandler(this.tsbExportPDF_Click);
           
            this.tsbExportHTML.Click += new System.EventHandler(this.tsbExportHTML_Click);
        
            this.tsbExportXML.Click += new System.EventHandler(this.tsbExportXML_Click);
        
            this.tsbExportRTF.Click += new System.EventHandler(this.tsbExportRTF_Click);
         
            this.tsbExportAdvanceOptions.Click += new System.EventHandler(this.tsbExportAdvanceOptions_Click);

            this.rbtnFind.Click += new System.EventHandler(this.rbtnFind_Click);
          
            ((CheckBox)this.chkShowVirtual.Control).CheckedChanged += new System.EventHandler(this.chkShowVirtual_CheckedChanged);

            this.tsbExport.LargeImage = ReportBase.Resources.Export;
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.SmallImage = ReportBase.Resources.Export;
            this.tsbExport.Text = "Export";
            this.tsbExport.ToolTip = "Export(<i><u>Alt+T</u></i>)";

            this.rbtnUploadExcel.Click += new System.EventHandler(this.rbtnUploadExcel_Click);

            this.rbtnUploadExcelx.Click += new System.EventHandler(this.rbtnUploadExcelx_Click);

            this.rbtnUploadRTF.Click += new System.EventHandler(this.rbtnUploadRTF_Click);

            this.rbtnUploadXML.Click += new System.EventHandler(this.rbtnUploadXML_Click);

            this.rbtnUploadPDF.Click += new System.EventHandler(this.rbtnUploadPDF_Click);

            this.rbtnUploadHTML.Click += new System.EventHandler(this.rbtnUploadHTML_Click);

            this.CTMSItemRemove.Click += new System.EventHandler(this.CTMSItemRemove_Click);

            this.rsbUpload.Items.Add(this.rbtnUploadExcel);
            this.rsbUpload.Items.Add(this.rbtnUploadExcelx);
           
            this.rsbUpload.Items.Add(this.rbtnUploadXML);
            this.rsbUpload.Items.Add(this.rbtnUploadPDF);
            this.rsbUpload.Items.Add(this.rbtnUploadRTF);
            this.rsbUpload.Items.Add(this.rbtnUploadHTML);

            this.pbRpt.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.098377F, System.Drawing.FontStyle.Bold);
            this.pbRpt.Location = new System.Drawing.Point(1009, 415);
            this.pbRpt.Margin = new System.Windows.Forms.Padding(4);
            this.pbRpt.Name = "pbRpt";
            this.pbRpt.Size = new System.Drawing.Size(148, 15);
            this.pbRpt.TabIndex = 4;
            this.CTMSRptBase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.CTMSItemPrint, this.CTMSItemPrintTemplate, this.CTMSItemPreview, this.CTMSItemExport, this.CTMSItemEmail, this.CTMSItemGraph, this.CTMSItemFind, this.toolStripSeparator1, this.CTMSItemSetColumn, this.CTMSItemLayout, this.CTMSItemRemove, this.toolStripSeparator2, this.CTMSItemExit });
            this.CTMSItemExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.CTMSItemExcel, this.CTMSItemExcelx, this.CTMSItemText, this.CTMSItemPdf, this.CTMSItemHTML, this.CTMSItemXML, this.CTMSItemRTF, this.CTMSItemAdvanceOption });
            this.lblFooter.AutoSize = true;
            this.lblFooter.Visible = false;
           
            this.rbnpbRptBase.Name = "rbnpbRptBase";

            

            this.dlgPrint.UseEXDialog = true;

            this.rgbHome.Visible = false;

            // 
            // rgbDateRange
            // 
            this.rgbDateRange.FontPadding = C1.Win.C1Ribbon.FontPadding.Medium;

            this.dtpFromDate.Label = ">=";
            this.dtpFromDate.LabelWidth = 20;
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.None;
            this.dtpFromDate.TextAreaWidth = 75;
            this.dtpFromDate.ValueChanged += new System.EventHandler(this.dtpFromDate_ValueChanged);

            this.dtpToDate.Label = "<=";
            this.dtpToDate.LabelWidth = 20;
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.None;
            this.dtpToDate.TextAreaWidth = 75;
            this.dtpToDate.ValueChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
           
            this.btnView.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.None;
            
            
            this.btnInfo.ShortcutKeyDisplayString = "Alt+I";
            
            // 
            // dtpDateModified1
            // 
            this.dtpDateModified1.Name = "dtpDateModified1";
            this.dtpDateModified1.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.None;
            this.dtpDateModified1.TextAreaWidth = 80;

            if (this.ViewType == 'R')
            {
                this.CreateReportControls();
                
            }
            else if (this.ViewType == 'A')
            {
                this.CreateAnalysisControls();
                
            }
            else if (this.ViewType == 'P')
            {
                this.CreateReportDesignerControls();
            }
            else//for childs
            {
                this.CreateReportControls();

            }
            
            this.rbnBase.Font = new Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            this.ResumeLayout();

            this.PerformLayout();
        }
    }
}

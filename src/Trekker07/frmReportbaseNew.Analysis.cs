/*
 * Handles the analysis actions of an OLAP report form: it switches the row and column totals
 * modes, saves, opens, removes, exports and imports view definitions, draws images in an ImageID
 * grid column and formats grid columns. Definitions are stored through objwsGeneral under a key
 * made by joining RptName to a name, taken from txtSave or from the cboOpen selection. cboOpen
 * lists the stored definitions. It is loaded on its first drop-down and reloaded by
 * SetcboOpenDropDown after each save, import and removal. Export writes a one-row XML DataSet, and
 * import reads the same layout back and stores its ReportDef value.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.Olap;
using BrironexControls;
using GeneralClass;
using BaseForms;
using wsTrekkerWinServices;
namespace Trekker07
{
    /// <summary>
    /// Form to display Base OLAP Report
    /// </summary>
    public partial class frmReportbaseNew : BaseForms.frmBaseC1Form
    {
        /// <summary>
        /// Generate Totals Rows
        /// </summary>
        private void btnRowGrandTotals_Click(object sender, System.EventArgs e)
        {
            // Marks this button pressed and sets the engine's row totals mode to grand totals. The
            // button and its group tsbTotalRows then go to SetOtherButtons, so row choices are
            // handled apart from the column group tsbTotalCols.
            btnRowGrandTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.GrandTotals;
            this.SetOtherButtons(btnRowGrandTotals, tsbTotalRows);
        }
        /// <summary>
        /// Generate SubTotals Rows
        /// </summary>
        private void btnRowSubtotals_Click(object sender, System.EventArgs e)
        {
            // Same pattern as the grand-totals handler, but the rows show subtotals.
            btnRowSubtotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.Subtotals;
            this.SetOtherButtons(btnRowSubtotals, tsbTotalRows);
        }
        /// <summary>
        /// Generate No Total Rows
        /// </summary>
        private void btnRowNoTotals_Click(object sender, System.EventArgs e)
        {
            // Same pattern, turning row totals off entirely.
            btnRowNoTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsRows = C1.Olap.ShowTotals.NoTotals;
            this.SetOtherButtons(btnRowNoTotals, tsbTotalRows);
        }
        /// <summary>
        /// Generate Totals Columns
        /// </summary>
        private void btnColGrandTotals_Click(object sender, System.EventArgs e)
        {
            // Column counterpart of the row handlers: it sets ShowTotalsColumns and passes the
            // tsbTotalCols group instead.
            btnColGrandTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.GrandTotals;
            this.SetOtherButtons(btnColGrandTotals, tsbTotalCols);
        }
        /// <summary>
        /// Generate SubTotals Columns
        /// </summary>
        private void btnColSubtotals_Click(object sender, System.EventArgs e)
        {
            // Column subtotals, following the same press, set and group sequence.
            btnColSubtotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.Subtotals;
            this.SetOtherButtons(btnColSubtotals, tsbTotalCols);
        }
        /// <summary>
        /// Generate No Total Columns
        /// </summary>
        private void btnColNoTotals_Click(object sender, System.EventArgs e)
        {
            // Turns column totals off, following the same sequence.
            btnColNoTotals.Pressed = true;
            this.olapRpt.OlapEngine.ShowTotalsColumns = C1.Olap.ShowTotals.NoTotals;
            this.SetOtherButtons(btnColNoTotals, tsbTotalCols);
        }

        /// <summary>
        /// Loading Definition when Open Combo Box Populated
        /// </summary>
        private void cboOpen_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The definition list is fetched only when no data source is bound yet. Later changes
            // to the list come from the SetcboOpenDropDown calls made after a save, import or
            // removal.
            if (cboOpen.Datasource == null)
            {
                SetcboOpenDropDown();
            }
        }

        /// <summary>
        /// Set Cbo Open Drop Down
        /// </summary>
        private void SetcboOpenDropDown()
        {
            // Asks the service for this report's stored definitions and binds its first table to
            // the combo. The ParameterName column is hidden, so only the remaining columns are
            // shown.
            DataSet dsRptDef = objwsGeneral.GetRptDef(this.RptName);
            this.cboOpen.Datasource = dsRptDef.Tables[0];
            this.cboOpen.Splits[0].DisplayColumns["ParameterName"].Visible = false;
            this.cboOpen.ExtendRightColumn = true;
            cboOpen.Control.ComboBox.FilterOnKeyPress = false;
        }

        /// <summary>
        /// Save Analysis Definition
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // saving report to the database
            string strReportDef = olapRpt.ViewDefinition;
            // Stores the current view as one parameter, ReportDef, under RptName plus the txtSave
            // text. For example, RptName "Sales" and text "Q1" give the key "SalesQ1". Saving
            // under an existing key goes through the same call without any prompt.
            string[] strParam = { "ReportDef" };
            string[] strValue = { strReportDef };
            this.objwsGeneral.wsSetRptParameter(strParam, strValue, RptName + this.txtSave.TextBox.Text, false);
            // Reloads the combo so the newly saved name can be picked.
            SetcboOpenDropDown();
        }

        /// <summary>
        /// Report Export. To Export Analysis Definition to a local path
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            // Export needs non-empty selection text, because that text is written as FileName.
            // Import later uses FileName as the name when txtSave is empty.
            if (cboOpen.SelectedItem.ToString().Length>0)
            {
                System.Windows.Forms.SaveFileDialog sdFilesave = new SaveFileDialog();
                if (DialogResult.OK == sdFilesave.ShowDialog(this))
                {
                    // The chosen path is kept in the form's Path member, which WriteXml below
                    // reads.
                    this.Path = sdFilesave.FileName.ToString();
                    // Builds a DataSet with one table and one row holding ReportDef, ReportName
                    // and FileName. btnImport reads ReportDef and FileName from the first row of
                    // the first table in this layout.
                    DataSet dsSave = new DataSet();
                    DataTable dt = new DataTable();
                    dsSave.Tables.Add(dt);
                    dt.Columns.Add("ReportDef",typeof(string));
                    dt.Columns.Add("ReportName", typeof(string));
                    dt.Columns.Add("FileName", typeof(string));
                    DataRow dr = dt.NewRow();
                    // Takes the view currently shown in olapRpt, not the stored definition of the
                    // selected name.
                    dr["ReportDef"] = this.olapRpt.ViewDefinition;
                    dr["ReportName"] = this.RptName;
                    dr["FileName"] = cboOpen.SelectedItem.ToString();
                    dt.Rows.Add(dr);
                    dsSave.WriteXml(Path);

                }

            }
            else
            {
                // An empty selection stops the export and shows the RptName message instead.
                SystemClass.GlobalError.Show("RptName");
            }
        }

        /// <summary>
        /// Import Definition from File
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
            if (DialogResult.OK == openFile.ShowDialog(this))
            {
                this.Path = openFile.FileName.ToString();
                DataSet dsImport= new DataSet();
                // DTD processing is prohibited and no resolver is set, so the XmlReader rejects
                // any DTD and resolves no external resources while the DataSet loads.
                System.Xml.XmlReaderSettings xmlSettings = new System.Xml.XmlReaderSettings();
                xmlSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(Path, xmlSettings))
                {
                    dsImport.ReadXml(xmlReader);
                }
                // Only the first row of the first table is used, and a file with no rows does
                // nothing.
                if(dsImport!=null && dsImport.Tables.Count>0 && dsImport.Tables[0].Rows.Count>0)
                {
                    string [] strParam = { "ReportDef" };
                    string[] strValue = { BrironexConvert.ToString(dsImport.Tables[0].Rows[0]["ReportDef"]) };
                    string strRptCombo = "";
                    // The name typed in txtSave takes priority. For example, with txtSave empty
                    // and a file whose FileName is "Q1", the definition is stored under RptName +
                    // "Q1".
                    if (this.txtSave.TextBox.Text.Length == 0)
                    {
                        strRptCombo = BrironexConvert.ToString(dsImport.Tables[0].Rows[0]["FileName"]);
                    }else
                    {
                        strRptCombo = this.txtSave.TextBox.Text;
                    }

                    // Looks up existing parameters for the target key to decide whether
                    // overwriting needs confirmation.
                    DataSet dsRptParam = this.objwsGeneral.GetRptParameter(RptName + strRptCombo,0);

                        if (dsRptParam.Tables.Count > 0 && dsRptParam.Tables[0].Rows.Count > 0)
                        {
                            // Only an existing ReportDef row triggers the Yes/No prompt. Answering
                            // No leaves the stored definition as it was and shows nothing more.
                            DataRow[] drSE = dsRptParam.Tables[0].Select("ParameterName ='ReportDef'");
                            if (drSE.Length > 0)
                            {
                                if (SystemClass.GlobalError.Show("ExistWntCont", "Import", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    this.objwsGeneral.wsSetRptParameter(strParam, strValue, RptName + strRptCombo, false);
                                    SystemClass.GlobalError.Show("ImpSucc", "Import ", System.Windows.Forms.MessageBoxButtons.OK);
                                    SetcboOpenDropDown();
                                }
                            }
                            else
                            {
                                // The key has parameters but none named ReportDef, so the
                                // definition is stored without asking.
                                this.objwsGeneral.wsSetRptParameter(strParam, strValue, RptName + strRptCombo, false);
                                SystemClass.GlobalError.Show("ImpSucc", "Import ", System.Windows.Forms.MessageBoxButtons.OK);
                                SetcboOpenDropDown();
                            }

                    }
                    else
                    {
                        // No parameters exist for the key at all, so the definition is stored
                        // without asking.
                        this.objwsGeneral.wsSetRptParameter(strParam, strValue, RptName + strRptCombo, false);
                        SystemClass.GlobalError.Show("ImpSucc", "Ledger Account Export ", System.Windows.Forms.MessageBoxButtons.OK);
                        SetcboOpenDropDown();
                    }
                }
            }
        }

        /// <summary>
        /// Open Analysis Definition
        /// </summary>
        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            // Opening proceeds only when the raw data grid has a data source. Otherwise the
            // NoDataFound message is shown with the report name.
            if (this.olapRpt.RawDataGrid.DataSource != null)
            {
                OpenAnalysisDef();
            }else
            {
                SystemClass.GlobalError.Show("NoDataFound",this.RptName, System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads the parameters stored under RptName plus the selected name and applies the first
        /// ReportDef row's ParameterValue to olapRpt.ViewDefinition. Missing rows or an empty value
        /// make it return without any message. An exception raised while applying the value is
        /// passed to ErrorHandling under InvalidRepDef instead of propagating.
        /// </summary>
        private void OpenAnalysisDef()
        {
            DataSet dsReport = this.objwsGeneral.GetRptParameter(RptName + cboOpen.SelectedItem.ToString(),0);
            if (dsReport.Tables.Count > 0 && dsReport.Tables[0].Rows.Count > 0)
            {
                DataRow[] drSE = dsReport.Tables[0].Select("ParameterName ='ReportDef'");
                if (drSE.Length > 0)
                {
                    if (BrironexConvert.ToString(drSE[0]["ParameterValue"]) != string.Empty)
                    {
                        try
                        {
                            this.olapRpt.ViewDefinition = BrironexConvert.ToString(drSE[0]["ParameterValue"]);
                        }
                        catch (Exception ex)
                        {
                            SystemClass.GlobalError.ErrorHandling("InvalidRepDef", ex, true, ex.Message, "frmReportBaseNew_OpenAnalysis", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove Analysis Definition
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // Deletes the definition stored under RptName plus the selected name, passing the
            // current user ID, then reloads the combo.
            this.objwsGeneral.wsDeleteRptParameter(RptName + cboOpen.SelectedItem.ToString(), SystemClass.General.gblstrUserID);
            SetcboOpenDropDown();
        }
        /// <summary>
        /// Displaying Image
        /// </summary>
        private void OlapGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Custom drawing applies only when dsReport has an ImageID column, the grid has rows
            // beyond the fixed ones, the cell is in a data row and ImageID is one of the row
            // fields.
            if (dsReport != null && dsReport.Tables.Count > 0 && dsReport.Tables[0].Columns.Contains("ImageID"))
            {
                if (this.olapRpt.OlapGrid.Rows.Count > this.olapRpt.OlapGrid.Rows.Fixed)
                {
                    if (e.Row >= this.olapRpt.OlapGrid.Rows.Fixed)
                    {
                        if (this.olapRpt.OlapEngine.RowFields.IndexOf("ImageID") >= 0)
                        {
                            // Compares e.Col with ImageID's position in RowFields, so row-field
                            // columns are matched starting at grid column 0. For example,
                            // RowFields [Item, ImageID] gives index 1, and only grid column 1 is
                            // drawn as an image.
                            if (e.Col == this.olapRpt.OlapEngine.RowFields.IndexOf("ImageID"))
                            {
                                if (GeneralClass.BrironexConvert.ToString(this.olapRpt.OlapGrid[e.Row, e.Col]).Trim() != "")
                                {
                                    // A non-blank cell has its text cleared and an image loaded by
                                    // its Int64 ID. The row height changes to gblintImageSize only
                                    // when an image is returned.
                                    e.Text = "";
                                    e.Image = BaseForms.UIGeneral.LoadImage(GeneralClass.BrironexConvert.ToInt64(this.olapRpt.OlapGrid[e.Row, e.Col]), true);
                                    if (e.Image != null)
                                    {
                                        this.olapRpt.OlapGrid.Rows[e.Row].Height = SystemClass.General.gblintImageSize;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drawing Grid Lines and Picture In OLAP Grid
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="DataMember">Data Memeber</param>
        /// <param name="fdgGrid">Grid </param>
        public void DrawGridLines(DataTable dt, string DataMember, BrironexFlexGrid fdgGrid)
        {
            // BeginUpdate and EndUpdate bracket the column changes, so the grid repaints once at
            // the end.
            fdgGrid.BeginUpdate();
            // j is incremented before use, so DataTable column 0 maps to grid column 1 and grid
            // column 0 is left unchanged. For example, the third DataTable column styles Cols[3].
            int j = 0;
            foreach (DataColumn dc in dt.Columns)
            {
                j++;
                fdgGrid.Cols[j].DataType = dc.DataType;
                fdgGrid.Cols[j].Style.Border.Style = BorderStyleEnum.Flat;
                fdgGrid.Cols[j].Style.Border.Color = Color.LightGray;
                // Every column gets the flat light-gray border. Only decimal columns get a Format:
                // int and long pass this test but are given no format below.
                if (dc.DataType == typeof(decimal) || dc.DataType == typeof(int) || dc.DataType == typeof(int) || dc.DataType == typeof(long))
                {
                    if (dc.DataType == typeof(decimal))
                    {
                        // As written, && binds before ||, so the Rate and Value exclusions apply
                        // only to the Stock test. A column named "QtyRate" therefore still takes
                        // gblstrNumberFormat.
                        if (dc.ColumnName.Contains("Qty") == true || dc.ColumnName.Contains("Quantity") == true || dc.ColumnName.Contains("Stock") == true && dc.ColumnName.Contains("Rate") == false && dc.ColumnName.Contains("Value") == false)
                        {
                            fdgGrid.Cols[j].Format = SystemClass.General.gblstrNumberFormat;
                        }
                        else if (SystemClass.General.gblintAmountRoundOfFactor == 2)
                        {
                            fdgGrid.Cols[j].Format = "0.00";
                        }
                        else if (SystemClass.General.gblintAmountRoundOfFactor == 3)
                        {
                            fdgGrid.Cols[j].Format = "0.000";
                        }
                        else if (SystemClass.General.gblintAmountRoundOfFactor == 4)
                        {
                            fdgGrid.Cols[j].Format = "0.0000";
                        }
                        else
                        {
                            fdgGrid.Cols[j].Format = "0.00";
                        }
                    }
                }
            }
            fdgGrid.EndUpdate();
        }
        /// <summary>
        /// Disposes the designer components only when disposing is true and the container exists.
        /// base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportbaseNew));
            this.chtBase = new C1.Win.C1Chart.C1Chart();
            this.pbGenerate = new System.Windows.Forms.ProgressBar();
            this.gbGenerate = new System.Windows.Forms.GroupBox();
            this.btnCancelReport = new System.Windows.Forms.Button();
            this.lblGenerating = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.rbnBase)).BeginInit();
            this.gbBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtBase)).BeginInit();
            this.gbGenerate.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbnBase
            // 
            this.rbnBase.ToolTipSettings.IsBalloon = true;
            // 
            // gbBase
            // 
            this.gbBase.Controls.Add(this.gbGenerate);
            this.gbBase.Location = new System.Drawing.Point(0, 156);
            this.gbBase.Size = new System.Drawing.Size(1010, 494);
            // 
            // chtBase
            // 
            this.chtBase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.chtBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chtBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.118117F, System.Drawing.FontStyle.Bold);
            this.chtBase.Location = new System.Drawing.Point(3, 18);
            this.chtBase.Margin = new System.Windows.Forms.Padding(4);
            this.chtBase.Name = "chtBase";
            this.chtBase.PropBag = resources.GetString("chtBase.PropBag");
            this.chtBase.Size = new System.Drawing.Size(1004, 473);
            this.chtBase.TabIndex = 3;
            this.chtBase.Visible = false;
            this.chtBase.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(this.chtBase_ShowTooltip);
            // 
            // pbGenerate
            // 
            this.pbGenerate.Location = new System.Drawing.Point(19, 48);
            this.pbGenerate.MarqueeAnimationSpeed = 25;
            this.pbGenerate.Name = "pbGenerate";
            this.pbGenerate.Size = new System.Drawing.Size(295, 23);
            this.pbGenerate.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbGenerate.TabIndex = 0;
            // 
            // gbGenerate
            // 
            this.gbGenerate.Controls.Add(this.btnCancelReport);
            this.gbGenerate.Controls.Add(this.lblGenerating);
            this.gbGenerate.Controls.Add(this.pbGenerate);
            this.gbGenerate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gbGenerate.Location = new System.Drawing.Point(336, 200);
            this.gbGenerate.Name = "gbGenerate";
            this.gbGenerate.Size = new System.Drawing.Size(333, 111);
            this.gbGenerate.TabIndex = 1;
            this.gbGenerate.TabStop = false;
            // 
            // btnCancelReport
            // 
            this.btnCancelReport.Location = new System.Drawing.Point(129, 81);
            this.btnCancelReport.Name = "btnCancelReport";
            this.btnCancelReport.Size = new System.Drawing.Size(75, 23);
            this.btnCancelReport.TabIndex = 2;
            this.btnCancelReport.Text = "Cancel";
            this.btnCancelReport.UseVisualStyleBackColor = true;
            this.btnCancelReport.Click += new System.EventHandler(this.btnCancelReport_Click);
            // 
            // lblGenerating
            // 
            this.lblGenerating.AutoSize = true;
            this.lblGenerating.Location = new System.Drawing.Point(24, 23);
            this.lblGenerating.Name = "lblGenerating";
            this.lblGenerating.Size = new System.Drawing.Size(154, 16);
            this.lblGenerating.TabIndex = 1;
            this.lblGenerating.Text = "Generating Report............";
            // 
            // slBase
            // 
            this.slBase.SetAutoResize(this, true);
            // 
            // frmReportbaseNew
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1010, 650);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Controls.SetChildIndex(this.rbnBase, 0);
            this.Controls.SetChildIndex(this.gbBase, 0);
            this.Name = "frmReportbaseNew";
            this.Text = "Report Base";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReportbaseNew_FormClosing);
            this.Load += new System.EventHandler(this.frmReportbaseNew_Load);
            this.Shown += new System.EventHandler(this.frmReportbaseNew_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportbaseNew_KeyDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmReportbaseNew_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.rbnBase)).EndInit();
            this.gbBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.slBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtBase)).EndInit();
            this.gbGenerate.ResumeLayout(false);
            this.gbGenerate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

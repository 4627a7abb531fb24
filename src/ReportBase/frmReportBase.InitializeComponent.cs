using System;
using System.Windows.Forms;
using BrironexControls;

namespace ReportBase
{
    public partial class frmReportBase
    {
        /// <summary>
        /// Makes the chart, the generating panel and the chart-axis panel, and attaches the form's
        /// own events (modelled on frmReportbaseNew's InitializeComponent).
        /// </summary>
        private void InitializeComponent()
        {
            this.chtBase = new C1.Win.C1Chart.C1Chart();
            this.pbGenerate = new System.Windows.Forms.ProgressBar();
            this.gbGenerate = new System.Windows.Forms.GroupBox();
            this.btnCancelReport = new System.Windows.Forms.Button();
            this.lblGenerating = new System.Windows.Forms.Label();
            this.gbChartParameter = new System.Windows.Forms.GroupBox();
            this.lblXAxis = new System.Windows.Forms.Label();
            this.cboXAxis = new BrironexComboBox();
            this.lblYAxis = new System.Windows.Forms.Label();
            this.cboYAxis = new BrironexComboBox();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnAll = new System.Windows.Forms.Button();
            this.btnSaveChartAxis = new System.Windows.Forms.Button();
            this.btnRestoreAxis = new System.Windows.Forms.Button();
            this.gbGenerate.SuspendLayout();
            this.gbChartParameter.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBase
            // 
            this.gbBase.Controls.Add(this.gbGenerate);
            // 
            // chtBase
            // 
            this.chtBase.BackColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.chtBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chtBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.118117F, System.Drawing.FontStyle.Bold);
            this.chtBase.Name = "chtBase";
            this.chtBase.TabIndex = 3;
            this.chtBase.Visible = false;
            this.chtBase.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(this.chtBase_ShowTooltip);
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
            // pbGenerate
            // 
            this.pbGenerate.Location = new System.Drawing.Point(19, 48);
            this.pbGenerate.MarqueeAnimationSpeed = 25;
            this.pbGenerate.Name = "pbGenerate";
            this.pbGenerate.Size = new System.Drawing.Size(295, 23);
            this.pbGenerate.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbGenerate.TabIndex = 0;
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
            this.lblGenerating.TabIndex = 1;
            this.lblGenerating.Text = "Generating Report............";
            // 
            // gbChartParameter: the chart's axis panel (CreateReportControls adds its controls)
            // 
            this.gbChartParameter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbChartParameter.Name = "gbChartParameter";
            this.gbChartParameter.Size = new System.Drawing.Size(1004, 45);
            this.gbChartParameter.TabStop = false;
            this.gbChartParameter.Visible = false;
            this.lblXAxis.AutoSize = true;
            this.lblXAxis.Location = new System.Drawing.Point(8, 19);
            this.lblXAxis.Name = "lblXAxis";
            this.lblXAxis.Text = "X Axis";
            this.cboXAxis.Location = new System.Drawing.Point(55, 15);
            this.cboXAxis.Name = "cboXAxis";
            this.cboXAxis.Size = new System.Drawing.Size(160, 21);
            this.cboXAxis.SelectedValueChanged += new System.EventHandler(this.cboXAxis_SelectedValueChanged);
            this.lblYAxis.AutoSize = true;
            this.lblYAxis.Location = new System.Drawing.Point(225, 19);
            this.lblYAxis.Name = "lblYAxis";
            this.lblYAxis.Text = "Y Axis";
            this.cboYAxis.Location = new System.Drawing.Point(272, 15);
            this.cboYAxis.Name = "cboYAxis";
            this.cboYAxis.Size = new System.Drawing.Size(160, 21);
            this.cboYAxis.SelectedValueChanged += new System.EventHandler(this.cboYAxis_SelectedValueChanged);
            this.btnPrevious.Location = new System.Drawing.Point(445, 14);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.Text = "Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnNext.Location = new System.Drawing.Point(525, 14);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnAll.Location = new System.Drawing.Point(605, 14);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(75, 23);
            this.btnAll.Text = "All";
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            this.btnSaveChartAxis.Location = new System.Drawing.Point(695, 14);
            this.btnSaveChartAxis.Name = "btnSaveChartAxis";
            this.btnSaveChartAxis.Size = new System.Drawing.Size(85, 23);
            this.btnSaveChartAxis.Text = "Save Axis";
            this.btnSaveChartAxis.Click += new System.EventHandler(this.btnSaveChartAxis_Click);
            this.btnRestoreAxis.Location = new System.Drawing.Point(785, 14);
            this.btnRestoreAxis.Name = "btnRestoreAxis";
            this.btnRestoreAxis.Size = new System.Drawing.Size(85, 23);
            this.btnRestoreAxis.Text = "Restore Axis";
            this.btnRestoreAxis.Click += new System.EventHandler(this.btnRestoreAxis_Click);
            // 
            // frmReportBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1010, 650);
            this.Name = "frmReportBase";
            this.Text = "Report Base";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReportBase_FormClosing);
            this.Load += new System.EventHandler(this.frmReportBase_Load);
            this.Shown += new System.EventHandler(this.frmReportBase_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportBase_KeyDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmReportBase_MouseUp);
            this.gbGenerate.ResumeLayout(false);
            this.gbGenerate.PerformLayout();
            this.gbChartParameter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

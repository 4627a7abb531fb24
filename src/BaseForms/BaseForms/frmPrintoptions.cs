/*
 * Shows a report's print options and keeps the choices in public fields for the caller to read
 * after ShowOption. The constructor loads saved values first and only then builds the controls
 * from those fields, so the boxes open on the saved values or on the session defaults copied by
 * the field initialisers. OK copies the controls back into the fields through ReadControls, and
 * ShowOption then saves them for the report; Cancel leaves the fields as loaded. Printer name and
 * orientation travel in dlgPrint's PrinterSettings rather than in fields of their own.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using GeneralClass;

namespace BaseForms
{
    /// <summary>
    /// The print options of a report: printer and orientation (dlgPrint), printer kind (laser / dot-matrix /
    /// thermal with its cut command), columns, margins, and what the page shows. The values start from the
    /// report's saved options (GetRptParameter, else the session settings); OK saves them under the report
    /// name with the parameter names the report forms read back (OnColumn, PrinterName, IsDotMatrix …).
    /// </summary>
    public class frmPrintoptions : Form
    {
        /// <summary>
        /// True only when saving was asked for and a report name was given; it gates both loading
        /// and saving.
        /// </summary>
        private readonly bool saveForReport;
        private readonly string reportName;

        public PrintDialog dlgPrint = new PrintDialog();
        /// <summary>
        /// These initialisers copy the session settings; LoadSaved may then replace any of them.
        /// </summary>
        public bool IsDotMatrix = SystemClass.General.gblboolDotMatrixPrinter;
        public bool IsThermal = SystemClass.General.gblboolThermalPrinter;
        public string CutCommand = SystemClass.General.gblstrCutCommand;
        public int NoOfCols = SystemClass.General.gblintNoofColumns;
        public int LeftMargin = SystemClass.General.gblintLeftMargin;
        public int RightMargin = SystemClass.General.gblintRightMargin;
        public bool PrintHeader = true;
        public bool PrintDate = SystemClass.General.gblboolPrintDate;
        public bool PrintPageNo = SystemClass.General.gblboolPrintPageNo;
        public bool PrintTime;
        public bool PrintCompress;
        public bool IsPrintGroupWs;

        private ComboBox cboPrinter;
        private RadioButton rbLaser, rbDotMatrix, rbThermal;
        private TextBox txtCutCommand;
        private NumericUpDown nudCols, nudLeft, nudRight;
        private CheckBox chkLandscape, chkHeader, chkDate, chkPageNo, chkTime, chkCompress, chkGroupWs;

        /// <param name="saveForReport">Loads and saves the options as the report's parameters.</param>
        /// <param name="isPrintGroupWsReq">The report prints group-wise pages, so the option is offered.</param>
        /// <param name="isPrintGroupWs">The current group-wise choice.</param>
        public frmPrintoptions(bool saveForReport, string reportName, bool isPrintGroupWsReq, bool isPrintGroupWs)
        {
            this.saveForReport = saveForReport && !string.IsNullOrEmpty(reportName);
            this.reportName = reportName ?? "";
            IsPrintGroupWs = isPrintGroupWs;
            dlgPrint.UseEXDialog = true;
            // Must run before the controls are built, because their start values are read from
            // these fields.
            LoadSaved();

            Name = "frmPrintoptions";
            Text = "Print Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 330);

            Controls.Add(new Label { Text = "Printer:", Location = new Point(10, 14), AutoSize = true });
            cboPrinter = new ComboBox { Name = "cboPrinter", Location = new Point(110, 10), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (string lvPrinter in PrinterSettings.InstalledPrinters)
            {
                cboPrinter.Items.Add(lvPrinter);
            }
            // Selects the loaded printer in the list; ReadControls changes the printer only when
            // an item is selected.
            cboPrinter.SelectedItem = dlgPrint.PrinterSettings.PrinterName;
            chkLandscape = NewCheck("chkLandscape", "Landscape", 110, 40, dlgPrint.PrinterSettings.DefaultPageSettings.Landscape);

            // Thermal wins over dot matrix: with both flags set only Thermal is checked, and Laser
            // is checked only when neither is.
            rbLaser = new RadioButton { Name = "rbLaser", Text = "Laser / inkjet", Location = new Point(10, 70), AutoSize = true, Checked = !IsDotMatrix && !IsThermal };
            rbDotMatrix = new RadioButton { Name = "rbDotMatrix", Text = "Dot matrix", Location = new Point(140, 70), AutoSize = true, Checked = IsDotMatrix && !IsThermal };
            // The three buttons share one container and so one group; after OK, IsDotMatrix and
            // IsThermal can never both be true.
            rbThermal = new RadioButton { Name = "rbThermal", Text = "Thermal", Location = new Point(260, 70), AutoSize = true, Checked = IsThermal };
            Controls.Add(new Label { Text = "Cut command:", Location = new Point(10, 104), AutoSize = true });
            txtCutCommand = new TextBox { Name = "txtCutCommand", Location = new Point(110, 100), Width = 120, Text = CutCommand ?? "" };

            Controls.Add(new Label { Text = "Columns:", Location = new Point(10, 134), AutoSize = true });
            // Start values are clamped by NewNumber to the shown maximum.
            nudCols = NewNumber("nudCols", 110, 130, NoOfCols, 400);
            Controls.Add(new Label { Text = "Left / right margin:", Location = new Point(190, 134), AutoSize = true });
            nudLeft = NewNumber("nudLeft", 300, 130, LeftMargin, 500);
            nudRight = NewNumber("nudRight", 360, 130, RightMargin, 500);

            chkHeader = NewCheck("chkHeader", "Print header", 10, 165, PrintHeader);
            chkDate = NewCheck("chkDate", "Print date", 140, 165, PrintDate);
            chkTime = NewCheck("chkTime", "Print time", 260, 165, PrintTime);
            chkPageNo = NewCheck("chkPageNo", "Page number", 10, 195, PrintPageNo);
            chkCompress = NewCheck("chkCompress", "Compressed print", 140, 195, PrintCompress);
            chkGroupWs = NewCheck("chkGroupWs", "Print group-wise", 10, 225, IsPrintGroupWs);
            // Hidden when the report has no group-wise pages, but still read on OK, so
            // IsPrintGroupWs then keeps its start value.
            chkGroupWs.Visible = isPrintGroupWsReq;

            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(250, 290), Width = 75 };
            btnOK.Click += (s, e) => { ReadControls(); DialogResult = DialogResult.OK; Close(); };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(335, 290), Width = 75, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { cboPrinter, rbLaser, rbDotMatrix, rbThermal, txtCutCommand, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private CheckBox NewCheck(string name, string text, int x, int y, bool value)
        {
            CheckBox lvCheck = new CheckBox { Name = name, Text = text, Location = new Point(x, y), AutoSize = true, Checked = value };
            Controls.Add(lvCheck);
            return lvCheck;
        }

        private NumericUpDown NewNumber(string name, int x, int y, int value, int maximum)
        {
            NumericUpDown lvNumber = new NumericUpDown { Name = name, Location = new Point(x, y), Width = 55, Maximum = maximum };
            // Keeps the start value within 0 to maximum; for example, a saved margin of 600 opens
            // as 500 and -3 opens as 0.
            lvNumber.Value = Math.Max(0, Math.Min(maximum, value));
            Controls.Add(lvNumber);
            return lvNumber;
        }

        /// <summary>Shows the options and returns whether the printer is a dot-matrix (or thermal) one.</summary>
        public bool ShowOption()
        {
            // Saves only after OK and only for a report; OK has already updated the fields either
            // way.
            if (ShowDialog() == DialogResult.OK && saveForReport)
            {
                Save();
            }
            // Returns the dot-matrix flag as set by OK, or as loaded when the dialog was
            // cancelled.
            return IsDotMatrix;
        }

        /// <summary>The report's saved options (the session settings where there are none).</summary>
        private void LoadSaved()
        {
            if (!saveForReport)
            {
                return;
            }
            // Each returned row is one ParameterName/ParameterValue pair; unknown names are
            // ignored, and a name with no row keeps its current value.
            DataSet lvSaved = new wsTrekkerWinServices.wsGeneralService().GetRptParameter(reportName);
            if (lvSaved.Tables.Count == 0)
            {
                return;
            }
            foreach (DataRow lvRow in lvSaved.Tables[0].Rows)
            {
                object lvValue = lvRow["ParameterValue"];
                switch (BrironexConvert.ToString(lvRow["ParameterName"]))
                {
                    // A column count of zero or less is ignored, keeping the session value.
                    case "OnColumn": if (BrironexConvert.ToInt32(lvValue) > 0) NoOfCols = BrironexConvert.ToInt32(lvValue); break;
                    // An empty saved printer name leaves the dialog's printer as it was.
                    case "PrinterName": if (BrironexConvert.ToString(lvValue) != "") dlgPrint.PrinterSettings.PrinterName = BrironexConvert.ToString(lvValue); break;
                    // Stored as portrait, so landscape is its inverse; Save writes it the same
                    // way.
                    case "IsPortrait": dlgPrint.PrinterSettings.DefaultPageSettings.Landscape = !BrironexConvert.ToBoolean(lvValue); break;
                    case "IsDotMatrix": IsDotMatrix = BrironexConvert.ToBoolean(lvValue); break;
                    case "IsThermal": IsThermal = BrironexConvert.ToBoolean(lvValue); break;
                    case "CutCommand": CutCommand = BrironexConvert.ToString(lvValue); break;
                    case "PrintHeader": PrintHeader = BrironexConvert.ToBoolean(lvValue); break;
                    case "IsPrintGroupWs": IsPrintGroupWs = BrironexConvert.ToBoolean(lvValue); break;
                    case "PrintCompress": PrintCompress = BrironexConvert.ToBoolean(lvValue); break;
                    case "LeftMargin": LeftMargin = BrironexConvert.ToInt32(lvValue); break;
                    case "RightMargin": RightMargin = BrironexConvert.ToInt32(lvValue); break;
                    case "PrintDate": PrintDate = BrironexConvert.ToBoolean(lvValue); break;
                    case "PrintPageNo": PrintPageNo = BrironexConvert.ToBoolean(lvValue); break;
                    case "PrintTime": PrintTime = BrironexConvert.ToBoolean(lvValue); break;
                }
            }
        }

        private void ReadControls()
        {
            if (cboPrinter.SelectedItem != null)
            {
                dlgPrint.PrinterSettings.PrinterName = Convert.ToString(cboPrinter.SelectedItem);
            }
            dlgPrint.PrinterSettings.DefaultPageSettings.Landscape = chkLandscape.Checked;
            IsDotMatrix = rbDotMatrix.Checked;
            IsThermal = rbThermal.Checked;
            CutCommand = txtCutCommand.Text;
            NoOfCols = (int)nudCols.Value;
            LeftMargin = (int)nudLeft.Value;
            RightMargin = (int)nudRight.Value;
            PrintHeader = chkHeader.Checked;
            PrintDate = chkDate.Checked;
            PrintTime = chkTime.Checked;
            PrintPageNo = chkPageNo.Checked;
            PrintCompress = chkCompress.Checked;
            IsPrintGroupWs = chkGroupWs.Checked;
        }

        private void Save()
        {
            // Names and values are paired by position, so both arrays must keep the same length
            // and order, and the names must match the cases LoadSaved reads.
            string[] lvNames = { "OnColumn", "PrinterName", "IsPortrait", "IsDotMatrix", "IsThermal", "CutCommand", "PrintHeader", "IsPrintGroupWs",
                "PrintCompress", "LeftMargin", "RightMargin", "PrintDate", "PrintPageNo", "PrintTime" };
            object[] lvValues = { NoOfCols, dlgPrint.PrinterSettings.PrinterName, !dlgPrint.PrinterSettings.DefaultPageSettings.Landscape, IsDotMatrix, IsThermal,
                CutCommand, PrintHeader, IsPrintGroupWs, PrintCompress, LeftMargin, RightMargin, PrintDate, PrintPageNo, PrintTime };
            new wsTrekkerWinServices.wsGeneralService().wsSetRptParameter(lvNames, lvValues, reportName, false);
        }
    }
}

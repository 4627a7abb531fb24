using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Preview;

namespace BaseForms
{
    /// <summary>
    /// The report preview window: c1PrintPreviewControl1 shows c1Report1, a print format loaded from the
    /// server (wsGetFormatFileByTranAlias); txtDosPreview shows the text of a dot-matrix or thermal print instead.
    /// </summary>
    public class Report : Form
    {
        public C1PrintPreviewControl c1PrintPreviewControl1;
        public C1.C1Report.C1Report c1Report1;
        public TextBox txtDosPreview;

        /// <summary>The transaction alias and name of the loaded format ("" when none).</summary>
        internal string TranAlias = "";
        internal string FormatName = "";
        internal bool IsDirectPrint;
        internal bool IsDotMatrix;
        internal bool IsThermal;
        /// <summary>The number of copies a print makes (at least 1).</summary>
        internal int Copies = 1;

        /// <summary>An empty preview window (the dot-matrix text preview uses it).</summary>
        public Report()
        {
            Name = "Report";
            Text = "Preview";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Size = new Size(900, 650);

            c1Report1 = new C1.C1Report.C1Report();
            c1PrintPreviewControl1 = new C1PrintPreviewControl();
            c1PrintPreviewControl1.Name = "c1PrintPreviewControl1";
            c1PrintPreviewControl1.Dock = DockStyle.Fill;
            txtDosPreview = new TextBox();
            txtDosPreview.Name = "txtDosPreview";
            txtDosPreview.Multiline = true;
            txtDosPreview.ReadOnly = true;
            txtDosPreview.WordWrap = false;
            txtDosPreview.ScrollBars = ScrollBars.Both;
            txtDosPreview.Dock = DockStyle.Fill;
            txtDosPreview.Font = new Font(FontFamily.GenericMonospace, 9f);
            txtDosPreview.BackColor = SystemColors.Window;
            txtDosPreview.Visible = false;
            Controls.Add(c1PrintPreviewControl1);
            Controls.Add(txtDosPreview);
        }

        /// <summary>A window with the print format <paramref name="formatName"/> of <paramref name="tranAlias"/> loaded into c1Report1.</summary>
        /// <param name="isDirectPrint">The format is printed without the preview being shown.</param>
        public Report(string tranAlias, object formatName, bool isDirectPrint, bool isDotMatrix) : this(tranAlias, formatName, isDirectPrint, isDotMatrix, 1, false)
        {
        }

        /// <param name="copies">Copies to print (0 counts as 1).</param>
        public Report(string tranAlias, object formatName, bool isDirectPrint, bool isDotMatrix, int copies, bool isThermal) : this()
        {
            TranAlias = tranAlias ?? "";
            FormatName = Convert.ToString(formatName);
            IsDirectPrint = isDirectPrint;
            IsDotMatrix = isDotMatrix;
            IsThermal = isThermal;
            Copies = Math.Max(1, copies);
            Text = FormatName;
            wsTrekkerWinServices.wsGeneralService lvService = new wsTrekkerWinServices.wsGeneralService();
            DataSet lvFormat = lvService.wsGetFormatFileByTranAlias(TranAlias, formatName);
            if (lvFormat.Tables.Count > 0 && lvFormat.Tables[0].Rows.Count > 0)
            {
                c1Report1.Load(Convert.ToString(lvFormat.Tables[0].Rows[0]["Format"]), FormatName);
            }
            else
            {
                // Without a stored format the records are shown as a plain titled table.
                Console.Error.WriteLine("Report: the print format '" + FormatName + "' of " + TranAlias + " is not on the server.");
                c1Report1.ReportName = FormatName;
            }
        }

        /// <summary>Shows c1Report1 in the preview control (after its records are set).</summary>
        internal void ShowReport()
        {
            txtDosPreview.Visible = false;
            c1PrintPreviewControl1.Visible = true;
            c1PrintPreviewControl1.Document = c1Report1;
        }
    }
}

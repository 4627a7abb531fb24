using System.Drawing;
using System.Windows.Forms;

namespace ReportBase
{
    /// <summary>
    /// Alt+H: shows the help of the report that is open (the active form) in a read-only text.
    /// </summary>
    public class frmHelp : Form
    {
        public frmHelp()
        {
            Form report = Form.ActiveForm;
            string helpName = report is BaseForms.frmBaseC1Form baseForm ? baseForm.HelpFormName : null;
            string caption = report != null ? report.Text : "";
            TextBox txtHelp = new TextBox();
            txtHelp.Multiline = true;
            txtHelp.ReadOnly = true;
            txtHelp.ScrollBars = ScrollBars.Vertical;
            txtHelp.Dock = DockStyle.Fill;
            txtHelp.Text = "Help: " + (string.IsNullOrEmpty(helpName) ? caption : helpName) + "\r\n\r\n" + caption;
            this.Controls.Add(txtHelp);
            this.Text = "Help - " + caption;
            this.ClientSize = new Size(400, 250);
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}

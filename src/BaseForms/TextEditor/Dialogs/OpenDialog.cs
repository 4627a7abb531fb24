/*
 * A small modal dialog, built in code, that lets the user pick one of the server's templates for a
 * document type. The constructor fetches the list and binds it to cboFileName, showing only the
 * file name. Open closes the dialog with OK and sets varOpen; Cancel, Escape or closing the window
 * leave varOpen false. After ShowDialog returns, the caller reads the choice from cboFileName.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;
using wsTrekkerWinServices;

namespace Trekker07.TextEditor.Dialogs
{
    /// <summary>
    /// Lists the server's templates of one document type in cboFileName (columns FileName,
    /// DocumentType, FKFormID). After ShowDialog, varOpen tells whether one was chosen; its columns
    /// then hold the chosen row's values.
    /// </summary>
    public class OpenDialog : Form
    {
        public C1Combo cboFileName;
        public bool varOpen;
        private readonly Button btnOpen;
        private readonly Button btnCancel;

        public OpenDialog(char docType)
        {
            Text = "Open Template";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 90);

            Label lblFileName = new Label { Text = "Template", Location = new Point(12, 15), AutoSize = true };
            cboFileName = new C1Combo { Name = "cboFileName", Location = new Point(80, 12), Width = 268 };
            btnOpen = new Button { Text = "&Open", Location = new Point(192, 52), Width = 75 };
            // Cancel closes the dialog by itself through its DialogResult; Open has none, so its
            // click handler decides.
            btnCancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 52), Width = 75 };
            btnOpen.Click += btnOpen_Click;
            Controls.AddRange(new Control[] { lblFileName, cboFileName, btnOpen, btnCancel });
            AcceptButton = btnOpen;
            CancelButton = btnCancel;

            DataSet lvList = new wsTextEditor().wsGetTemplateList(docType);
            cboFileName.ComboStyle = ComboStyleEnum.DropdownList;
            cboFileName.DataSource = lvList.Tables[0];
            cboFileName.DisplayMember = "FileName";
            cboFileName.ValueMember = "FileName";
            foreach (C1DisplayColumn lvColumn in cboFileName.Splits[0].DisplayColumns)
            {
                lvColumn.Visible = lvColumn.Name == "FileName";
            }
            // The first template is preselected; with an empty list Open stays disabled and only
            // Cancel works.
            if (cboFileName.ListCount > 0)
            {
                cboFileName.SelectedIndex = 0;
            }
            btnOpen.Enabled = cboFileName.ListCount > 0;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // With no selection there is nothing to open, so the dialog stays up.
            if (cboFileName.SelectedIndex < 0)
            {
                return;
            }
            varOpen = true;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

/*
 * Collects an address, subject and message and passes them to the mail service, with a report file
 * attached when one is given and found. The parameterless constructor builds the layout; the path
 * constructor runs it first, then resolves the file and fills in the attachment label and subject.
 * Send checks the address, queues the mail, and closes the dialog with OK; on failure the dialog
 * stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// Composes a mail (To, Subject, message) with a report file attached and hands it to the server's mail
    /// service (wsMailService.wsSendMail), which queues it.
    /// </summary>
    public class frmMail : Form
    {
        /// <summary>
        /// Stays "" for a mail without attachment; only the path constructor sets it.
        /// </summary>
        private readonly string attachmentPath = "";
        private readonly TextBox txtTo;
        private readonly TextBox txtSubject;
        private readonly TextBox txtMessage;

        /// <summary>Whether the file to attach exists (false for a mail without attachment).</summary>
        public bool PathExist;

        /// <summary>A mail without attachment.</summary>
        public frmMail()
        {
            Name = "frmMail";
            Text = "E-Mail";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(480, 330);

            Label lblTo = new Label { Text = "To:", Location = new Point(10, 14), AutoSize = true };
            txtTo = new TextBox { Name = "txtTo", Location = new Point(80, 10), Width = 390 };
            Label lblSubject = new Label { Text = "Subject:", Location = new Point(10, 44), AutoSize = true };
            txtSubject = new TextBox { Name = "txtSubject", Location = new Point(80, 40), Width = 390 };
            // Named so the path constructor can find it through Controls["lblAttachment"];
            // otherwise it stays blank.
            Label lblAttachment = new Label { Name = "lblAttachment", Location = new Point(80, 70), Size = new Size(390, 20) };
            txtMessage = new TextBox { Name = "txtMessage", Location = new Point(10, 95), Size = new Size(460, 190), Multiline = true, ScrollBars = ScrollBars.Vertical };
            Button btnSend = new Button { Name = "btnSend", Text = "&Send", Location = new Point(310, 295), Width = 75 };
            // Its DialogResult closes a modal dialog without a handler, and CancelButton makes Esc
            // do the same.
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(395, 295), Width = 75, DialogResult = DialogResult.Cancel };
            btnSend.Click += (s, e) => Send();
            Controls.AddRange(new Control[] { lblTo, txtTo, lblSubject, txtSubject, lblAttachment, txtMessage, btnSend, btnCancel });
            CancelButton = btnCancel;
        }

        /// <summary>A mail with the file <paramref name="path"/> attached (a path with \ separators is taken as well).</summary>
        public frmMail(string path) : this()
        {
            // this() has already run, so the controls this constructor fills in exist.
            attachmentPath = UIGeneral.LocalPath(path ?? "");
            // An empty path or a missing file gives false, so no attachment is named and Send
            // passes "".
            PathExist = attachmentPath != "" && File.Exists(attachmentPath);
            if (PathExist)
            {
                string lvName = Path.GetFileName(attachmentPath);
                Controls["lblAttachment"].Text = "Attachment: " + lvName;
                // For example, "Sales.pdf" gives the subject "Sales", which the user can still
                // edit.
                txtSubject.Text = Path.GetFileNameWithoutExtension(lvName);
            }
        }

        /// <summary>Queues the mail; the address is required.</summary>
        private void Send()
        {
            string lvTo = txtTo.Text.Trim();
            // Only checks for an "@", so "a@b" passes and any further checking is left to the
            // service.
            if (lvTo == "" || !lvTo.Contains("@"))
            {
                SystemClass.GlobalError.Show("Enter a valid e-mail address", Text);
                txtTo.Focus();
                return;
            }
            try
            {
                new wsTrekkerWinServices.wsMailService().wsSendMail(lvTo, txtSubject.Text, txtMessage.Text, PathExist ? attachmentPath : "");
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The dialog stays open with its entries, so the user can correct them and send
                // again.
                SystemClass.GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmMail");
            }
        }
    }
}

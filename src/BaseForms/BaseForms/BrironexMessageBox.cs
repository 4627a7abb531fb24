using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>The application's message box; shown through GlobalError.MessageShower so that a test can answer it.</summary>
    public class BrironexMessageBox
    {
        /// <param name="isInformation">An information message (icon-less OK box) as the forms use it.</param>
        public DialogResult Show(string text, string caption, bool isInformation)
        {
            return SystemClass.GlobalError.MessageShower(text, caption, MessageBoxButtons.OK);
        }
    }
}

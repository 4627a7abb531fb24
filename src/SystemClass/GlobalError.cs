using System;
using System.Windows.Forms;

namespace SystemClass
{
    /// <summary>
    /// Shows the application's messages. A message is given by key ("NoDataExp", "Uploaded", ...) or as plain text;
    /// the texts behind the keys are not in this repository, so what is given is shown.
    /// </summary>
    public static class GlobalError
    {
        /// <summary>Shows a message box; a test may put its own in its place.</summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> MessageShower =
            (text, caption, buttons) => MessageBox.Show(text, caption, buttons);

        public static string GetMessage(string key) => key;

        public static DialogResult Show(string key) => Show(key, "", MessageBoxButtons.OK);

        public static DialogResult Show(string key, string caption) => Show(key, caption, MessageBoxButtons.OK);

        public static DialogResult Show(string key, string caption, MessageBoxButtons buttons) =>
            MessageShower(GetMessage(key), caption, buttons);

        /// <summary>A message about a field ("Empty", "Format File"), with its caption.</summary>
        public static DialogResult Show(string key, string field, string caption) =>
            Show(GetMessage(key) + ": " + field, caption, MessageBoxButtons.OK);

        /// <summary>A message about two fields ("NtGrethen", "FromDate", "ToDate"), with its caption.</summary>
        public static DialogResult Show(string key, string field1, string field2, string caption) =>
            Show(GetMessage(key) + ": " + field1 + ", " + field2, caption, MessageBoxButtons.OK);

        public static void ErrorHandling(object code, Exception ex, bool show, string message, string source) =>
            ErrorHandling(code, ex, show, message, source, false);

        /// <summary>Reports an error caught by a form: shown to the user when <paramref name="show"/> is set.</summary>
        public static void ErrorHandling(object code, Exception ex, bool show, string message, string source, bool isKey)
        {
            Console.Error.WriteLine(source + " [" + code + "]: " + (ex == null ? message : ex.ToString()));
            if (show)
                Show(isKey ? GetMessage(Convert.ToString(code)) : message, source, MessageBoxButtons.OK);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SystemClass;

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// Opens a report window as Program does, against a fresh report-server store, and drives its message queue.
    /// Messages that GlobalError would show are recorded in <see cref="Messages"/> and answered Yes/OK.
    /// </summary>
    public static class FormHarness
    {
        public static readonly List<string> Messages = new List<string>();

        /// <summary>The store of the last opened window (the server replacement's folder).</summary>
        public static string Store { get; private set; }

        /// <summary>Points the server replacement at a new, empty store (seeded on first use).</summary>
        public static string NewStore()
        {
            Store = Path.Combine(Path.GetTempPath(), "trekker-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TREKKER_SERVER_STORE", Store);
            return Store;
        }

        /// <summary>Creates the window the command line names (Program.CreateForm) and shows it.</summary>
        public static T Open<T>(params string[] args) where T : Form
        {
            if (Store == null || args.Length == 0 || args[0] != "-sameStore")
                NewStore();
            else
                args = args.Skip(1).ToArray();
            Messages.Clear();
            // No print job of an earlier test is left in the spooler.
            CancelPrintJobs();
            GlobalError.MessageShower = (text, caption, buttons) =>
            {
                Messages.Add(text);
                return buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
            };
            T form = (T)Program.CreateForm(args);
            form.Show();
            Pump(300);
            return form;
        }

        /// <summary>Cancels the print jobs that earlier tests left in the spooler.</summary>
        public static void CancelPrintJobs()
        {
            using (Process cancel = Process.Start(new ProcessStartInfo("cancel", "-a") { UseShellExecute = false }))
                cancel.WaitForExit();
        }

        /// <summary>Processes the window messages for a while.</summary>
        public static void Pump(int milliseconds = 100)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>Processes the window messages until the condition holds; false on time-out.</summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMilliseconds = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds) return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// Runs <paramref name="action"/> on the next form of type <typeparamref name="T"/> that opens (a modal dialog
        /// opened by the code under test), from a timer of the dialog's own message loop.
        /// </summary>
        public static void OnDialog<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            T seen = null;
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                // Acts a tick after the dialog shows: Mono's file dialog fills its folder list from a thread, which
                // fails when the dialog has closed first.
                if (dialog == null || dialog != seen) { seen = dialog; return; }
                timer.Stop();
                timer.Dispose();
                action(dialog);
            };
            timer.Start();
        }

        /// <summary>Closes the window and lets it finish closing.</summary>
        public static void Close(Form form)
        {
            form.Close();
            form.Dispose();
            Pump(50);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace BaseForms
{
    /// <summary>
    /// Sends text unchanged (printer escape codes included) to a printer queue as a raw job. This machine has no
    /// winspool: the job goes to the print spooler with `lp -d &lt;printer&gt; -o raw`.
    /// </summary>
    public class RawPrinterHelper
    {
        /// <summary>Spools <paramref name="text"/> (each character one byte, Latin-1) to the named printer; true when the spooler took it.</summary>
        public static bool SendStringToPrinter(string printerName, string text)
        {
            if (string.IsNullOrEmpty(printerName) || text == null)
            {
                return false;
            }
            byte[] lvBytes = Encoding.GetEncoding(28591).GetBytes(text);
            try
            {
                ProcessStartInfo lvInfo = new ProcessStartInfo("lp", "-d \"" + printerName.Replace("\"", "\\\"") + "\" -o raw");
                lvInfo.UseShellExecute = false;
                lvInfo.RedirectStandardInput = true;
                lvInfo.RedirectStandardOutput = true;
                lvInfo.RedirectStandardError = true;
                lvInfo.CreateNoWindow = true;
                using (Process lvProcess = Process.Start(lvInfo))
                {
                    Stream lvInput = lvProcess.StandardInput.BaseStream;
                    lvInput.Write(lvBytes, 0, lvBytes.Length);
                    lvInput.Flush();
                    lvProcess.StandardInput.Close();
                    string lvError = lvProcess.StandardError.ReadToEnd();
                    lvProcess.StandardOutput.ReadToEnd();
                    if (!lvProcess.WaitForExit(30000))
                    {
                        lvProcess.Kill();
                        return false;
                    }
                    if (lvProcess.ExitCode != 0)
                    {
                        Console.Error.WriteLine("RawPrinterHelper: " + lvError.Trim());
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("RawPrinterHelper: " + ex.Message);
                return false;
            }
        }
    }
}

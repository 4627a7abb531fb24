using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using BrironexControls;
using NPOI.SS.UserModel;
using ReportBase;
using SystemClass;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// frmReportBase's ways of getting a viewed report out: print, preview, print options, template, formats,
    /// export, upload, e-mail and scheduled runs, started from the buttons and shortcuts of the window Program creates.
    /// </summary>
    public class ReportBaseOutputTests
    {
        private const string Caption = "Product Wise Sale";

        public ReportBaseOutputTests() => TestHost.Prepare();

        private static string TempFolder => Path.Combine(Application.StartupPath, "BRIRONEXTemp");
        private static string UploadFolder => Path.Combine(Application.StartupPath, "Upload");
        private static string PrintFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>Opens the report in the view given, runs View and leaves the report's control focused.</summary>
        private static frmReportBase OpenViewed(string view = "R")
        {
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", view, Caption);
            form.btnView.PerformClick();
            Control shown = view == "A" ? Field<BrironexOLAPPage>(form, "olapRpt").OlapGrid : view == "P" ? Field<Control>(form, "rptControl") : form.fdgRpt;
            Assert.True(FormHarness.PumpUntil(() => view == "P" ? ((C1PrintPreviewControl)shown).Document != null
                : ((C1FlexGridBase)shown).Rows.Count > ((C1FlexGridBase)shown).Rows.Fixed + 1));
            FormHarness.Pump(100);
            shown.Focus();
            FormHarness.Messages.Clear();
            if (Directory.Exists(TempFolder)) Directory.Delete(TempFolder, true);
            if (Directory.Exists(UploadFolder)) Directory.Delete(UploadFolder, true);
            return form;
        }

        private static T Field<T>(object form, string name) =>
            (T)typeof(frmReportBase).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);

        /// <summary>Presses a shortcut on the window (its KeyDown handler).</summary>
        private static void Press(Form form, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(keys) });

        /// <summary>Runs an export or upload; under Mono opening the written file (Process.Start) may throw out of it.</summary>
        private static void Run(Action action)
        {
            try { action(); }
            catch (Win32Exception) { }
        }

        /// <summary>The file the export wrote into BRIRONEXTemp.</summary>
        private static string Exported(string extension) => Path.Combine(TempFolder, Caption + extension);

        /// <summary>The text of the PDF the printer writes after <paramref name="since"/> (cups-pdf into ~/PDF).</summary>
        private static string Printed(DateTime since)
        {
            FileInfo file = null;
            Assert.True(FormHarness.PumpUntil(() =>
            {
                file = Directory.Exists(PrintFolder) ? new DirectoryInfo(PrintFolder).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc >= since).OrderBy(f => f.LastWriteTimeUtc).LastOrDefault() : null;
                return file != null && file.Length > 0 && DateTime.UtcNow - file.LastWriteTimeUtc > TimeSpan.FromMilliseconds(500);
            }, 30000), "nothing printed");
            return PdfText(file.FullName);
        }

        private static string PdfText(string path)
        {
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>The first data row's product as the grid shows it, and the grid's shown rows.</summary>
        private static string FirstProduct(frmReportBase form) =>
            Convert.ToString(form.fdgRpt[Enumerable.Range(form.fdgRpt.Rows.Fixed, form.fdgRpt.Rows.Count).First(r => !form.fdgRpt.Rows[r].IsNode), "Product"]);

        private static ISheet Sheet(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return WorkbookFactory.Create(stream).GetSheetAt(0);
            }
        }

        private static string SheetText(ISheet sheet)
        {
            DataFormatter format = new DataFormatter();
            return string.Join("\n", Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                .Where(r => r != null).Select(r => string.Join("\t", r.Cells.Select(c => format.FormatCellValue(c)))));
        }

        #region Print and preview

        [Fact]
        public void AltPPrintsTheGridWithTitleHeadersAndRows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string product = FirstProduct(form);
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                string text = Printed(since);
                Assert.Contains(Caption, text);
                Assert.Contains(form.fdgRpt.Cols["Product"].Caption, text);
                Assert.Contains(product, text);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltVShowsThePrintPreviewOfTheGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                int pages = 0;
                FormHarness.OnDialog<PrintPreviewDialog>(d =>
                {
                    pages = d.PrintPreviewControl.Document == null ? -1 : 1;
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.V);
                Assert.Equal(1, pages);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void DotMatrixPreviewShowsTheTextLayoutAndPrintSendsItRaw()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                form.IsDotMatrix = true;
                string product = FirstProduct(form), preview = null;
                FormHarness.OnDialog<BaseForms.Report>(d =>
                {
                    preview = d.txtDosPreview.Visible ? d.txtDosPreview.Text : null;
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.V);
                Assert.NotNull(preview);
                Assert.Contains(product, preview);

                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                Assert.Contains(product, Printed(since));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltOCarriesThePrintOptionsIntoTheNextPrint()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                FormHarness.OnDialog<frmPrintoptions>(d =>
                {
                    ((RadioButton)d.Controls["rbThermal"]).Checked = true;
                    ((NumericUpDown)d.Controls["nudLeft"]).Value = 3;
                    ((Button)d.Controls["btnOK"]).PerformClick();
                });
                Press(form, Keys.Alt | Keys.O);
                Assert.True(form.IsThermal);
                Assert.Equal(3, form.LeftMargin);

                // The next preview is the thermal printer's text layout, not the grid's picture.
                string preview = null;
                FormHarness.OnDialog<BaseForms.Report>(d =>
                {
                    preview = d.txtDosPreview.Visible ? d.txtDosPreview.Text : null;
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.V);
                Assert.Contains(FirstProduct(form), preview);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GroupWisePrintGoesThroughTheFlexPrintDocument()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Assert.NotNull(form.fdgRpt.Tag);
                form.IsPrintGroupWs = true;
                string product = FirstProduct(form);
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.P);
                string text = Printed(since);
                Assert.Contains(Caption, text);
                Assert.Contains(product, text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltNOpensTheTemplateWithTheGridPicture()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string content = null;
                FormHarness.OnDialog<Trekker07.TextEditor.frmTextEditor>(d =>
                {
                    content = string.Join("\n", AllControls(d).OfType<RichTextBox>().Select(r => r.Rtf));
                    d.Close();
                });
                Press(form, Keys.Alt | Keys.N);
                Assert.True(FormHarness.PumpUntil(() => content != null, 10000));
                Assert.DoesNotContain("$Grid$", content);
                Assert.Contains("\\pict", content);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        [Fact]
        public void CtrlFPrintsAndCtrlIPreviewsTheReportInItsFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string product = FirstProduct(form);
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Control | Keys.F);
                Assert.Contains(product, Printed(since));

                bool previewed = false;
                FormHarness.OnDialog<Form>(d =>
                {
                    previewed = d != form;
                    d.Close();
                });
                Press(form, Keys.Control | Keys.I);
                Assert.True(previewed);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AltCPrintsTheChart()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                DateTime since = DateTime.UtcNow.AddSeconds(-1);
                Press(form, Keys.Alt | Keys.C);
                Printed(since);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region Export

        [Fact]
        public void ExportXlsWritesTheShownGridWithTheReportHeader()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportExcel.PerformClick);
                string text = SheetText(Sheet(Exported(".xls")));
                Assert.Contains(Caption, text);
                Assert.Contains(form.fdgRpt.Cols["Product"].Caption, text);
                Assert.Contains(FirstProduct(form), text);
                // Opening the file fails under Mono: the user sees the exception's message.
                Assert.Equal(new[] { "Access denied" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportXlsxWritesAnOpenXmlWorkbook()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportExcelx.PerformClick);
                ISheet sheet = Sheet(Exported(".xlsx"));
                Assert.IsType<NPOI.XSSF.UserModel.XSSFSheet>(sheet);
                Assert.Contains(FirstProduct(form), SheetText(sheet));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportTextWritesCommaSeparatedRows()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportText.PerformClick);
                string[] lines = File.ReadAllLines(Exported(".csv"));
                Assert.Contains(lines, l => l.Contains(FirstProduct(form)) && l.Contains(","));
                Assert.Contains(lines, l => l.Contains(Caption));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportPdfWritesTheGridAsPdf()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportPDF.PerformClick);
                string text = PdfText(Exported(".pdf"));
                Assert.Contains(Caption, text);
                Assert.Contains(FirstProduct(form), text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportHtmlWritesATableOfTheGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportHTML.PerformClick);
                string html = File.ReadAllText(Exported(".htm"));
                Assert.Contains("<table", html);
                Assert.Contains(System.Net.WebUtility.HtmlEncode(FirstProduct(form)), html);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportXmlWritesTheDataSetWithItsSchema()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportXML.PerformClick);
                DataSet read = new DataSet();
                read.ReadXml(Exported(".xml"));
                DataTable shown = ((DataSet)form.fdgRpt.DataSource).Tables[form.fdgRpt.DataMember];
                Assert.Equal(shown.Rows.Count, read.Tables[0].Rows.Count);
                Assert.Equal(shown.Columns["Product"].DataType, read.Tables[0].Columns["Product"].DataType);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportRtfWritesTheGridAsRichText()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                Run(form.tsbExportRTF.PerformClick);
                string rtf = File.ReadAllText(Exported(".rtf"));
                Assert.StartsWith("{\\rtf", rtf);
                Assert.Contains(FirstProduct(form), rtf);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AdvancedOptionsSavesInTheFormatTheChosenNameGives()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
                // Mono's save dialog: the name typed into its file name box, then Save.
                FormHarness.OnDialog<Form>(d =>
                {
                    AllControls(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    AllControls(d).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                });
                form.tsbExportAdvanceOptions.PerformClick();
                Assert.Contains(FirstProduct(form), SheetText(Sheet(path)));
                Assert.Equal(new[] { "ExpSucc" }, FormHarness.Messages);
                File.Delete(path);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportsFromThePivotWriteThePivotGrid()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("A");
            try
            {
                C1FlexGridBase pivot = Field<BrironexOLAPPage>(form, "olapRpt").OlapGrid;
                string cell = Convert.ToString(pivot[pivot.Rows.Fixed, 0]);
                Run(form.tsbExportExcel.PerformClick);
                Assert.Contains(cell, SheetText(Sheet(Exported(".xls"))));
                Run(form.tsbExportExcelx.PerformClick);
                Assert.Contains(cell, SheetText(Sheet(Exported(".xlsx"))));
                Run(form.tsbExportText.PerformClick);
                Assert.Contains(cell, File.ReadAllText(Exported(".csv")));
                Run(form.tsbExportRTF.PerformClick);
                Assert.Contains(cell, File.ReadAllText(Exported(".rtf")));
                Run(form.tsbExportXML.PerformClick);
                Assert.True(new DataSet().ReadXml(Exported(".xml")) == XmlReadMode.ReadSchema);
                // The pivot's "PDF" is the Excel workbook the code writes (SaveGrid Excel).
                Run(form.tsbExportPDF.PerformClick);
                Assert.Contains(cell, SheetText(Sheet(Exported(".pdf"))));
                // HTML has no pivot branch.
                FormHarness.Messages.Clear();
                form.tsbExportHTML.PerformClick();
                Assert.Equal(new[] { "NoDataExp" }, FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportsFromTheReportPreviewRenderTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                DataTable records = ((DataSet)typeof(frmReportBase).GetField("dsReport", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form)).Tables[0];
                string product = Convert.ToString(records.Rows[0]["Product"]);
                Run(form.tsbExportExcel.PerformClick);
                Assert.Contains(product, SheetText(Sheet(Exported(".xls"))));
                Run(form.tsbExportExcelx.PerformClick);
                Assert.Contains(product, SheetText(Sheet(Exported(".xlsx"))));
                Run(form.tsbExportText.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".csv")));
                Run(form.tsbExportRTF.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".rtf")));
                Run(form.tsbExportXML.PerformClick);
                Assert.Contains(product, File.ReadAllText(Exported(".xml")));
                Run(form.tsbExportHTML.PerformClick);
                Assert.Contains(System.Net.WebUtility.HtmlEncode(product), File.ReadAllText(Exported(".htm")));
                Run(form.tsbExportPDF.PerformClick);
                Assert.StartsWith("%PDF", File.ReadAllText(Exported(".pdf")));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportOrUploadOfAnEmptyReportShowsTheNoDataMessageAndWritesNothing()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", Caption);
            try
            {
                form.fdgRpt.Focus();
                if (Directory.Exists(TempFolder)) Directory.Delete(TempFolder, true);
                if (Directory.Exists(UploadFolder)) Directory.Delete(UploadFolder, true);
                form.tsbExportExcel.PerformClick();
                form.tsbExportPDF.PerformClick();
                form.rbtnUploadXML.PerformClick();
                Assert.Equal(new[] { "NoDataExp", "NoDataExp", "NoDataUpld" }, FormHarness.Messages);
                Assert.False(Directory.Exists(TempFolder) && Directory.GetFiles(TempFolder).Length > 0);
                Assert.False(Directory.Exists(UploadFolder));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region Upload

        [Fact]
        public void UploadsArriveUnderTheirNameAndTheLocalCopyIsDeleted()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                foreach (var upload in new[] { Tuple.Create(form.rbtnUploadExcel, ".xls"), Tuple.Create(form.rbtnUploadExcelx, ".xlsx"),
                    Tuple.Create(form.rbtnUploadXML, ".xml"), Tuple.Create(form.rbtnUploadRTF, ".RTF"), Tuple.Create(form.rbtnUploadPDF, ".pdf"), Tuple.Create(form.rbtnUploadHTML, ".htm") })
                {
                    upload.Item1.PerformClick();
                    Assert.True(File.Exists(Path.Combine(UploadFolder, name + upload.Item2)), name + upload.Item2);
                }
                Assert.Contains(FirstProduct(form), SheetText(Sheet(Path.Combine(UploadFolder, name + ".xls"))));
                Assert.Contains(FirstProduct(form), PdfText(Path.Combine(UploadFolder, name + ".pdf")));
                Assert.Empty(Directory.GetFiles(TempFolder));
                Assert.Equal(Enumerable.Repeat("Uploaded", 6), FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void UploadsFromTheReportPreviewAreNamedByTheirFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                string name = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                form.rbtnUploadXML.PerformClick();
                form.rbtnUploadRTF.PerformClick();
                form.rbtnUploadHTML.PerformClick();
                Assert.True(new DataSet().ReadXml(Path.Combine(UploadFolder, name + ".xml")) == XmlReadMode.ReadSchema);
                Assert.StartsWith("{\\rtf", File.ReadAllText(Path.Combine(UploadFolder, name + ".RTF")));
                Assert.Contains("<table", File.ReadAllText(Path.Combine(UploadFolder, name + ".htm")));
                Assert.Equal(3, Directory.GetFiles(UploadFolder).Length);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion

        #region E-mail and schedule

        /// <summary>The messages queued in the server replacement's Outbox, with their attachment files.</summary>
        private static DataRow[] Outbox()
        {
            string folder = Path.Combine(FormHarness.Store, "Outbox");
            if (!Directory.Exists(folder)) return new DataRow[0];
            return Directory.GetFiles(folder, "*.xml").Select(f =>
            {
                DataSet ds = new DataSet();
                ds.ReadXml(f);
                return ds.Tables[0].Rows[0];
            }).ToArray();
        }

        [Fact]
        public void AltAOpensTheMailWithTheAttachmentAndSendingQueuesIt()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                form.AttachmentType = "PDF";
                string attached = null;
                FormHarness.OnDialog<frmMail>(d =>
                {
                    attached = d.Controls["lblAttachment"].Text;
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                Press(form, Keys.Alt | Keys.A);
                Assert.EndsWith(".pdf", attached);
                DataRow mail = Outbox().Single();
                Assert.Equal("buyer@example.com", mail["SendTo"]);
                string file = Path.Combine(FormHarness.Store, "Outbox", Convert.ToString(mail["Attachment"]));
                Assert.Contains(FirstProduct(form), PdfText(file));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void MailFromTheReportPreviewAttachesTheRenderedReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed("P");
            try
            {
                FormHarness.OnDialog<frmMail>(d =>
                {
                    d.Controls["txtTo"].Text = "buyer@example.com";
                    ((Button)d.Controls["btnSend"]).PerformClick();
                });
                form.tsbEmail.PerformClick();
                Assert.Empty(FormHarness.Messages);
                DataRow mail = Outbox().Single();
                Assert.Contains("<table", File.ReadAllText(Path.Combine(FormHarness.Store, "Outbox", Convert.ToString(mail["Attachment"]))));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ToScheduleReportKeepsTheParametersAndCloses()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.NewStore();
            frmReportBase form = (frmReportBase)Trekker07.Report.Program.CreateForm(new[] { "ProdWiseSale", "R", Caption });
            form.ToScheduleReport = true;
            form.Show();
            FormHarness.Pump(300);
            Assert.Equal("O&K", form.btnView.Text);
            form.btnView.PerformClick();
            Assert.True(FormHarness.PumpUntil(() => form.IsDisposed || !form.Visible));
            DataSet saved = new wsTrekkerWinServices.wsGeneralService().GetRptParameter(Caption + "Schedule");
            Assert.NotEqual(0, saved.Tables[0].Rows.Count);
        }

        [Fact]
        public void ScheduleReportQueuesTheMailWithItsAttachmentOrTheSms()
        {
            if (!TestHost.RunsHere()) return;
            foreach (char flag in new[] { 'E', 'S' })
            {
                FormHarness.NewStore();
                frmReportBase form = (frmReportBase)Trekker07.Report.Program.CreateForm(new[] { "ProdWiseSale", "R", Caption });
                form.ScheduleReport = true;
                form.MailFlag = flag;
                form.RptName = Caption;
                form.ScheduleID = 7;
                form.ScheduleEMailID = "boss@example.com";
                form.ScheduleMobileNo = "9999999999";
                form.AttachmentType = "XLS";
                form.ScheduleStartDate = DateTime.Today;
                form.Show();
                Assert.True(FormHarness.PumpUntil(() => Outbox().Length > 0 || form.IsDisposed, 10000));
                DataRow mail = Outbox().Single();
                Assert.Equal(flag.ToString(), mail["MessageType"]);
                if (flag == 'E')
                {
                    Assert.Equal("boss@example.com", mail["SendTo"]);
                    Assert.NotEqual("", mail["Attachment"]);
                }
                else
                {
                    Assert.Equal("9999999999", mail["SendTo"]);
                }
                if (!form.IsDisposed) FormHarness.Close(form);
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void ExportAndUploadNamesFollowTheCaptionAndTheFormat()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Stock: 2/3.1");
            try
            {
                form.fdgRpt.Focus();
                typeof(frmReportBase).GetMethod("GetFileNameToExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ".csv" });
                Assert.Equal(General.gblstrExecutableDir + "\\BRIRONEXTemp\\Stock  2 3 1.csv", form.Path);
                string caption = form.Text.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                foreach (var format in new[] { Tuple.Create("XML", ".xml"), Tuple.Create("Excel", ".xls"), Tuple.Create("Excelx", ".xlsx"), Tuple.Create("RTF", ".RTF"),
                    Tuple.Create("PDF", ".pdf"), Tuple.Create("HTML", ".htm"), Tuple.Create("Text", ".csv") })
                {
                    form.GetFileNameAndPath(out string name, out string path, format.Item1);
                    Assert.Equal(caption + format.Item2, name);
                    Assert.Equal(General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + name, path);
                }
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void SetGridForExportAddsTheHeaderAndDesetGridPutsTheGridBack()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenViewed();
            try
            {
                C1FlexGrid grid = form.fdgRpt;
                Func<string> shown = () => string.Join("|", Enumerable.Range(0, grid.Rows.Count).Select(r =>
                    string.Join(",", Enumerable.Range(0, grid.Cols.Count).Select(c => grid.GetDataDisplay(r, c) + (grid.Cols[c].Visible ? "" : "~"))))) + "#" + grid.Rows.Fixed;
                string before = shown();
                form.SetGridForExportToExcel(grid);
                Assert.Equal(form.NoOfLineInHeader, grid.Rows.Fixed - int.Parse(before.Substring(before.LastIndexOf('#') + 1)));
                Assert.Contains(Caption, Convert.ToString(grid[0, form.VisibleColumnIndex]));
                form.DesetGrid(grid);
                Assert.Equal(before, shown());
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        #endregion
    }
}

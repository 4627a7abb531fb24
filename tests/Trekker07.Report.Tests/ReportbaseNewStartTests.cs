/*
 * Drives frmReportbaseNew through its user interface, created by Program with the "New" argument,
 * and checks grid row counts, shown messages and saved state. Every test goes through Test, which
 * asks TestHost.RunsHere whether this process should run the named method, opens the form with a
 * fixed date range, runs the job and always closes the form. The helpers reach private fields by
 * walking base types and raise key presses through Control.OnKeyDown. A WinForms timer answers
 * filter dialogs by polling for the dialog and ticking its rows, so it is armed before the key
 * that opens the dialog is sent. View waits until the generation panel hides, so every count is
 * read after the background report ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SystemClass;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// frmReportbaseNew as Program opens it ("New": the product-wise sale report derived from it): the start, View,
    /// the date checks, Cancel, the report type, the filters and the saved parameters.
    /// </summary>
    public partial class ReportbaseNewStartTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so TestHost.Prepare runs before each one.
        /// </summary>
        public ReportbaseNewStartTests() => TestHost.Prepare();

        private static frmReportbaseNew Open(params string[] before)
        {
            // "New" is appended after any extra arguments such as "-sameStore", so it is always
            // the last argument FormHarness.Open receives.
            frmReportbaseNew form = FormHarness.Open<frmReportbaseNew>(before.Concat(new[] { "New" }).ToArray());
            // Every test starts from the same range, so the expected row counts stay comparable;
            // tests that need another range set the pickers again afterwards.
            form.dtpFromDate.Value = new DateTime(2026, 4, 1);
            form.dtpToDate.Value = new DateTime(2026, 6, 30);
            return form;
        }

        private static T Field<T>(object form, string name)
        {
            // GetField on the runtime type does not return private fields declared on a base
            // class, so each type up the chain is asked in turn; the first declaring type wins.
            for (Type type = form.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(form);
            }
            // Reaching the top of the chain without a match throws, so a renamed field fails the
            // test instead of yielding null.
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Invokes the protected OnKeyDown directly, so the form's shortcut handling runs without
        /// focus or a real keyboard event.
        /// </summary>
        private static void Key(Form form, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(keys) });

        /// <summary>Views the report and waits for the generation to end; the grid's data rows.</summary>
        private static int View(frmReportbaseNew form, Action view = null)
        {
            (view ?? form.btnView.PerformClick)();
            // Waits until gbGenerate is hidden again; if PumpUntil returns false the test fails
            // instead of reading a half-filled grid.
            Assert.True(FormHarness.PumpUntil(() => !Field<Control>(form, "gbGenerate").Visible));
            // A short extra pump lets the UI messages still pending after the panel hides reach
            // the grid before the rows are counted.
            FormHarness.Pump(100);
            // The fixed header rows are subtracted, so an empty report gives 0.
            return form.fdgRpt.Rows.Count - form.fdgRpt.Rows.Fixed;
        }

        /// <summary>On the next dialog of that name: ticks the rows whose key is one of the ids, then OK.</summary>
        private static void Tick(string dialog, string grid, string key, params long[] ids)
        {
            // The timer keeps firing inside the modal dialog's own message loop while the call
            // that opened it blocks, which is why it must be started first.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Takes the last visible open form with the dialog's name; until one appears, each
                // tick returns and the timer tries again 100 ms later.
                Form d = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Name == dialog);
                if (d == null) return;
                // Disposing on the first match means one Tick call answers exactly one dialog.
                timer.Dispose();
                DataTable list = (DataTable)((DataGridView)d.Controls.Find(grid, true)[0]).DataSource;
                // Every row is written, so rows whose key is not in ids are unticked; with no ids
                // every row is cleared.
                foreach (DataRow row in list.Rows) row["CheckIt"] = ids.Contains(Convert.ToInt64(row[key]));
                ((Button)d.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            timer.Start();
        }

        /// <summary>Runs the job (in the test's child process) on the report opened as Program opens it.</summary>
        private static void Test(Action<frmReportbaseNew> job, string before = null, [CallerMemberName] string method = null)
        {
            // In the parent process this returns at once; the body runs only in the child process
            // TestHost starts for this method name.
            if (!TestHost.RunsHere(method)) return;
            frmReportbaseNew form = before == null ? Open() : Open(before);
            // finally closes the form even when an assertion throws, so a failing job leaves no
            // window open.
            try { job(form); }
            finally { FormHarness.Close(form); }
        }

        // The jobs

        [Fact]
        public void TheWindowOpensWithItsRibbon() => Test(form =>
        {
            // Only the visible ribbon tabs are compared, and in order.
            Assert.Equal(new[] { "&1.Home", "&2.View" }, Field<C1.Win.C1Ribbon.C1Ribbon>(form, "rbnBase").Tabs.Cast<C1.Win.C1Ribbon.RibbonTab>().Where(t => t.Visible).Select(t => t.Text));
            Assert.True(form.rgbDateRange.Visible && form.cboReportType.Visible && form.btnProduct.Visible && form.btnView.Visible);
            // The report starts on type "S", which the caption checked further down shows to be
            // the summary type.
            Assert.Equal("S", form.cboReportType.SelectedValue);
            Assert.True(form.Enabled);
            Assert.Empty(FormHarness.Messages);
        });

        [Fact]
        public void ViewFillsTheGridWithTheRecordsOfTheDates() => Test(form =>
        {
            form.dtpFromDate.Value = new DateTime(2026, 5, 1);
            form.dtpToDate.Value = new DateTime(2026, 5, 31);
            // Alt+W starts View through the key handling rather than the button; this one-month
            // range yields 7 data rows in the store.
            Assert.Equal(7, View(form, () => Key(form, Keys.Alt | Keys.W)));
            Assert.True(form.fdgRpt.Cols.Contains("Product") && form.fdgRpt.Cols.Contains("Amount"));
            Assert.Empty(FormHarness.Messages);
        });

        [Fact]
        public void AServerErrorLeavesTheWindowUsable() => Test(form =>
        {
            // Overwriting the stored sale table with text that is not a table makes the server
            // call fail during generation.
            System.IO.File.WriteAllText(System.IO.Path.Combine(FormHarness.Store, "tblSale_Tran.xml"), "not a table");
            Assert.Equal(0, View(form));
            // Exactly one message is shown and the ribbon is enabled again, so the failure does
            // not leave the window locked.
            Assert.Single(FormHarness.Messages);
            Assert.True(Field<Control>(form, "rbnBase").Enabled);
        });

        [Fact]
        public void DatePickersReachFromAndToDate() => Test(form =>
        {
            form.dtpFromDate.Value = new DateTime(2026, 5, 3);
            form.dtpToDate.Value = new DateTime(2026, 5, 9);
            Assert.Equal(new DateTime(2026, 5, 3), form.FromDate);
            Assert.Equal(new DateTime(2026, 5, 9), form.ToDate);
        });

        [Fact]
        public void AWrongDateRangeIsRefused() => Test(form =>
        {
            // A from date after the to date: no report is generated, so View counts 0, and one
            // message names both date fields.
            form.dtpFromDate.Value = new DateTime(2026, 7, 1);
            Assert.Equal(0, View(form));
            Assert.Equal(new[] { "NtGrethen: FromDate, ToDate" }, FormHarness.Messages);
            Assert.False(form.IsValidDate);
        });

        [Fact]
        public void ADateBeforeTheReportLockIsRefused() => Test(form =>
        {
            // A report lock date after the chosen from date makes the security check refuse the
            // report with a single message.
            General.gbldtRptLockDate = new DateTime(2026, 5, 1);
            Assert.Equal(0, View(form));
            Assert.Equal(new[] { "RptSecChkFail" }, FormHarness.Messages);
        });

        [Fact]
        public void CancelStopsARunningReport() => Test(form =>
        {
            // The server is held busy: the report's worker waits for the store.
            object store = typeof(wsTrekkerWinServices.wsReports).Assembly.GetType("wsTrekkerWinServices.ServerStore").GetField("Sync", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Holding the server store's Sync monitor blocks the report's worker, so it is still
            // running when Cancel is pressed.
            Monitor.Enter(store);
            try
            {
                form.btnView.PerformClick();
                // Waiting for gbGenerate to show proves generation has started before cancelling.
                Assert.True(FormHarness.PumpUntil(() => Field<Control>(form, "gbGenerate").Visible));
                FormHarness.Pump(200);
                Field<Button>(form, "btnCancelReport").PerformClick();
                FormHarness.Pump(300);
            }
            finally
            {
                // The store is released in finally so the blocked worker can end even if an
                // assertion above threw.
                Monitor.Exit(store);
            }
            // After the release, pumping lets the cancelled worker finish; the dataset stays null
            // and the grid keeps only its fixed rows.
            FormHarness.Pump(500);
            Assert.False(Field<Control>(form, "gbGenerate").Visible);
            Assert.True(Field<Control>(form, "rbnBase").Enabled);
            Assert.Null(form.dsReport);
            Assert.Equal(form.fdgRpt.Rows.Fixed, form.fdgRpt.Rows.Count);
        });

        [Fact]
        public void TheReportTypeChangesTheNameAndCaption() => Test(form =>
        {
            form.cboReportType.SelectedValue = "L";
            ComboBox inner = (ComboBox)form.cboReportType.Control.ComboBox.Controls[0];
            // Setting SelectedValue raises no SelectionChangeCommitted, which comes only from a
            // user selection, so the protected method is invoked on the inner ComboBox to run the
            // form's handler.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(inner, new object[] { EventArgs.Empty });
            // ReportName ends with a space, and the caption starts with it and then carries the
            // date range.
            Assert.Equal("Product Wise Sales(Detail) ", form.ReportName);
            Assert.StartsWith("Product Wise Sales(Detail) ", form.Text);
        });

        [Fact]
        public void TheProductFilterNarrowsTheData() => Test(form =>
        {
            // Tick is armed before Ctrl+P opens the product filter; ticking product 8 leaves 3
            // rows.
            Tick("frmFilterProduct", "dgvProducts", "PKProdID", 8);
            Key(form, Keys.Control | Keys.P);
            Assert.Equal(3, View(form));
        });

        [Fact]
        public void TheCustomerFilterNarrowsTheData() => Test(form =>
        {
            Tick("frmFilterCustomer", "dgvList", "PKPartyID", 103);
            Key(form, Keys.Control | Keys.E);
            Assert.Equal(4, View(form));
        });

        [Fact]
        public void TheEmployeeFilterNarrowsTheData() => Test(form =>
        {
            // With the button's text changed, Ctrl+P opens the employee filter instead of the
            // product one.
            form.btnProduct.Text = "Employee Filter";
            Tick("frmFilterEmployee", "dgvList", "PKEmployeeID", 1);
            Key(form, Keys.Control | Keys.P);
            Assert.Equal(11, View(form));
        });

        [Fact]
        public void TheVendorFilterNarrowsTheData() => Test(form =>
        {
            // The sales have customers only: a vendor has none.
            Tick("frmFilterVendor", "dgvList", "PKPartyID", 204);
            // 0 rows with a non-null dataset and no message: an empty result is a finished report,
            // not a failure.
            form.btnVendor.PerformClick();
            Assert.Equal(0, View(form));
            Assert.NotNull(form.dsReport);
            Assert.Empty(FormHarness.Messages);
        });

        [Fact]
        public void TheManufacturerFilterNarrowsTheData() => Test(form =>
        {
            form.cboReportType.SelectedValue = "L";
            // GetReportType is called directly because setting SelectedValue does not run the
            // handler; the manufacturer filter then opens frmFilterVendor.
            form.GetReportType();
            Assert.True(form.btnManufacturer.Enabled);
            Tick("frmFilterVendor", "dgvList", "PKPartyID", 204);
            form.btnManufacturer.PerformClick();
            Assert.Equal(3, View(form));
        });

        [Fact]
        public void TheAccountFilterNarrowsTheData() => Test(form =>
        {
            // Account 1 matches no sale, so the report finishes with an empty but non-null
            // dataset.
            Tick("frmFilterAccount", "dgvList", "PKAccountID", 1);
            Key(form, Keys.Control | Keys.U);
            Assert.Equal(0, View(form));
            Assert.NotNull(form.dsReport);
        });

        [Fact]
        public void TheReferByFilterNarrowsTheData() => Test(form =>
        {
            // Refer-by, series and sales person all open frmMultiSelectionBase and differ only in
            // the key column ticked.
            Tick("frmMultiSelectionBase", "dgvList", "PKReferID", 2);
            Key(form, Keys.Control | Keys.F);
            Assert.Equal(10, View(form));
        });

        [Fact]
        public void TheSeriesFilterNarrowsTheData() => Test(form =>
        {
            Tick("frmMultiSelectionBase", "dgvList", "PKSeriesID", 2);
            Key(form, Keys.Control | Keys.S);
            Assert.Equal(11, View(form));
        });

        [Fact]
        public void TheSalesPersonFilterNarrowsTheData() => Test(form =>
        {
            Tick("frmMultiSelectionBase", "dgvList", "PKSalesPersonID", 2);
            Key(form, Keys.Control | Keys.N);
            Assert.Equal(10, View(form));
        });

        [Fact]
        public void TheParametersAreSavedOnViewAndRestoredOnTheNextOpening()
        {
            // Checked here as well because both Test calls run under this method's name; in the
            // parent process neither form is opened.
            if (!TestHost.RunsHere()) return;
            Test(form =>
            {
                form.cboReportType.SelectedValue = "L";
                form.chkShowVirtual.Checked = true;
                View(form);
            });
            // "-sameStore" reopens on the store the first form wrote, so the second form sees the
            // parameters saved by View.
            Test(form =>
            {
                Assert.Equal("L", form.cboReportType.SelectedValue);
                Assert.True(form.chkShowVirtual.Checked);
            }, "-sameStore");
        }

        // The rules the jobs rest on

        [Fact]
        public void TheWindowOpensWithoutARightsTable()
        {
            if (!TestHost.RunsHere()) return;
            // These tests build the form through Program instead of Open, so they start a store
            // themselves and can change the session between creating and showing.
            FormHarness.NewStore();
            Form form = Program.CreateForm(new[] { "New" });
            // The rights are cleared after creation but before Show, so the load runs with no
            // rights table and still enables email.
            General.gbldsRights = null;
            form.Show();
            try
            {
                FormHarness.Pump(300);
                Assert.True(form.Visible);
                Assert.True(((frmReportbaseNew)form).tsbEmail.Enabled);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void TheWindowOpensFromTheDayAfterTheLockDate()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.NewStore();
            Form form = Program.CreateForm(new[] { "New" });
            // A lock date of FRDate+9 makes the form open with its from date at FRDate+10, the day
            // after; the to date comes from gbldtCurrTODate.
            General.gbldtRptLockDate = General.gbldtFRDate.AddDays(9);
            General.gbldtCurrTODate = new DateTime(2026, 6, 30);
            form.Show();
            try
            {
                FormHarness.Pump(300);
                Assert.Equal(General.gbldtFRDate.AddDays(10), ((frmReportbaseNew)form).FromDate);
                Assert.Equal(new DateTime(2026, 6, 30), ((frmReportbaseNew)form).ToDate);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void OnlyTheDetailTypeOffersTheManufacturerFilter() => Test(form =>
        {
            form.cboReportType.SelectedValue = "L";
            form.GetReportType();
            Assert.True(form.btnManufacturer.Enabled);
            Assert.Equal('L', form.ReportType);
            form.cboReportType.SelectedValue = "S";
            form.GetReportType();
            Assert.False(form.btnManufacturer.Enabled);
            // Going back to summary disables the manufacturer filter and rebuilds the caption from
            // the report name and the range in day/month/year form.
            Assert.Equal("Product Wise Sales(Summary) (From 1/4/2026 Upto 30/6/2026)", form.Text);
        });

        [Fact]
        public void TheParametersAreKeptUnderTheReportNameForTheUser() => Test(form =>
        {
            form.cboReportType.SelectedValue = "L";
            View(form);
            // Parameters are stored under the report name for the current user.
            DataTable saved = new wsTrekkerWinServices.wsGeneralService().GetRptParameter("Product Wise Sales").Tables[0];
            Assert.Equal("L", saved.Select("ParameterName = 'cboReportType'").Single()["ParameterValue"]);
            Assert.All(saved.Rows.Cast<DataRow>(), r => Assert.Equal(General.gblstrUserID, r["FKUserID"]));
            // A longer name that starts with the report name finds nothing, so lookups match the
            // whole name.
            Assert.Empty(new wsTrekkerWinServices.wsGeneralService().GetRptParameter("Product Wise SalesAnalysis").Tables[0].Rows);
        });

        [Fact]
        public void TheFilterDialogsHandBackTheTickedIdsAndNoTickIsNoFilter() => Test(form =>
        {
            Tick("frmFilterCustomer", "dgvList", "PKPartyID", 101, 103);
            Key(form, Keys.Control | Keys.E);
            // The ticked customers are kept as PKID rows in tick order and as XML text in
            // strFilterParty.
            Assert.Equal(new long[] { 101, 103 }, form.dtFilterParty.Rows.Cast<DataRow>().Select(r => (long)r["PKID"]));
            Assert.Contains("<PKID>103</PKID>", form.strFilterParty);
            // Tick with no ids unticks every row; the filter string becomes null and View returns
            // all 21 rows of the range.
            Tick("frmFilterCustomer", "dgvList", "PKPartyID");
            Key(form, Keys.Control | Keys.E);
            Assert.Null(form.strFilterParty);
            Assert.Equal(21, View(form));
        });

        [Fact]
        public void AUserIsKeptToTheLocationsOfTheUser()
        {
            if (!TestHost.RunsHere()) return;
            FormHarness.NewStore();
            frmReportbaseNew form = (frmReportbaseNew)Program.CreateForm(new[] { "New" });
            // A user who is not an administrator, with locations "1,2", gets those as a location
            // filter before any dialog opens, leaving 14 of the 21 rows.
            General.gblboolIsAdmin = false;
            General.gblstrUserLocationID = "1,2";
            form.Show();
            try
            {
                FormHarness.Pump(300);
                form.dtpFromDate.Value = new DateTime(2026, 4, 1);
                form.dtpToDate.Value = new DateTime(2026, 6, 30);
                Assert.Equal(new long[] { 1, 2 }, form.dtFilterLocation.Rows.Cast<DataRow>().Select(r => (long)r["PKID"]));
                Assert.Equal(14, View(form));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

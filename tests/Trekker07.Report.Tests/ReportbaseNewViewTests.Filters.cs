/*
 * Checks frmReportbaseNew for sessions other than the default: a withdrawn right, or a user who is
 * not an administrator with set or empty locations. OpenAs builds the form through Program like
 * the start tests, but runs a setup action between creating and showing it, so the load sees the
 * changed session. Messages are recorded in FormHarness.Messages so tests can assert that none
 * were shown, and Field, Key, Tick and View come from the other part of the class.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SystemClass;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportbaseNew's filters and rights for a user who is no administrator or lacks a right.</summary>
    public partial class ReportbaseNewStartTests
    {
        /// <summary>Opens the report as Program creates it, with the session changed before it shows.</summary>
        private static frmReportbaseNew OpenAs(Action<frmReportbaseNew> setUp)
        {
            FormHarness.NewStore();
            FormHarness.Messages.Clear();
            // The message box is replaced by a recorder that answers OK, so no modal box halts the
            // test.
            GlobalError.MessageShower = (text, caption, buttons) => { FormHarness.Messages.Add(text); return DialogResult.OK; };
            frmReportbaseNew form = (frmReportbaseNew)Program.CreateForm(new[] { "New" });
            // setUp runs after creation and before Show, so it can read the form and change
            // globals that the load uses.
            setUp(form);
            form.Show();
            FormHarness.Pump(300);
            form.dtpFromDate.Value = new DateTime(2026, 4, 1);
            form.dtpToDate.Value = new DateTime(2026, 6, 30);
            return form;
        }

        [Fact]
        public void WithoutThePrintRightTheExportAndUploadKeysOpenNothing()
        {
            if (!TestHost.RunsHere()) return;
            // The form's Tag is its key in the rights table; clearing RightLockPrint on that row
            // withdraws printing.
            frmReportbaseNew form = OpenAs(f => General.gbldsRights.Tables[0].Rows.Find(Convert.ToInt64(f.Tag))["RightLockPrint"] = false);
            try
            {
                C1.Win.C1Ribbon.C1Ribbon ribbon = Field<C1.Win.C1Ribbon.C1Ribbon>(form, "rbnBase");
                object tab = ribbon.SelectedTab;
                Key(form, Keys.Alt | Keys.T);
                Key(form, Keys.Alt | Keys.U);
                FormHarness.Pump(200);
                // Neither menu drops down and the selected ribbon tab is unchanged, so both
                // shortcuts do nothing.
                Assert.False(form.tsbExport.DroppedDown || form.rsbUpload.DroppedDown);
                Assert.Same(tab, ribbon.SelectedTab);
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AUserWhoTicksNoLocationIsStillKeptToTheLocationsOfTheUser()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f => { General.gblboolIsAdmin = false; General.gblstrUserLocationID = "1,2"; });
            try
            {
                // With no ids every location row of the product dialog is unticked.
                Tick("frmFilterProduct", "dgvLocations", "PKLocationID");
                Key(form, Keys.Control | Keys.P);
                // The empty choice still falls back to the user's locations 1 and 2, giving the
                // same 14 rows as without a dialog.
                Assert.Equal(new long[] { 1, 2 }, form.dtFilterLocation.Rows.Cast<DataRow>().Select(r => (long)r["PKID"]));
                Assert.Equal(14, View(form));
            }
            finally { FormHarness.Close(form); }
        }

        [Fact]
        public void AUserWithoutAssignedLocationsOpensAndViewsTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportbaseNew form = OpenAs(f => { General.gblboolIsAdmin = false; General.gblstrUserLocationID = ""; });
            try
            {
                Assert.True(form.Visible);
                // An empty location list leaves the location filter empty, yet the report still
                // returns rows and shows no message.
                Assert.Empty(form.dtFilterLocation.Rows);
                Assert.True(View(form) > 0);
                Assert.Empty(FormHarness.Messages);
            }
            finally { FormHarness.Close(form); }
        }
    }
}

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Ribbon;
using ReportBase;
using Xunit;

namespace Trekker07.Report.Tests
{
    /// <summary>frmReportBase: the run of a report (View), its rights, grouping and layouts, on report definitions of the store.</summary>
    public partial class ReportBaseViewTests
    {
        /// <summary>A report whose query takes a while, as a large one does.</summary>
        private class SlowReport : frmReportBase
        {
            public override void ViewData()
            {
                Thread.Sleep(2000);
                base.ViewData();
            }
        }

        /// <summary>
        /// Opens the seed report in the window <paramref name="make"/> gives, after <paramref name="prepare"/> has
        /// changed the session or the store (the store is made by opening the report once).
        /// </summary>
        private static T OpenAs<T>(Func<T> make, Action prepare = null) where T : frmReportBase
        {
            frmReportBase plain = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Product Wise Sale");
            object tag = plain.Tag;
            FormHarness.Close(plain);
            prepare?.Invoke();
            T form = make();
            form.ReportFlag = "ProdWiseSale";
            form.ViewType = 'R';
            form.Text = "Product Wise Sale";
            form.Tag = tag;
            form.Show();
            FormHarness.Pump(300);
            return form;
        }

        /// <summary>Changes a table of the store, as the report server's definitions are changed.</summary>
        private static void EditStore(string table, Action<DataTable> edit)
        {
            string file = Path.Combine(FormHarness.Store, table + ".xml");
            DataSet store = new DataSet();
            store.ReadXml(file, XmlReadMode.ReadSchema);
            edit(store.Tables[table]);
            store.WriteXml(file, XmlWriteMode.WriteSchema);
        }

        private static RibbonItem Location(frmReportBase form) => Get<RibbonGroup>(form, "rgbDateRange").Tab.Groups["rgbFilter"].Items["cboLocation"];

        [Fact]
        public void ViewPressedAgainDuringARunLeavesTheRunAlone()
        {
            if (!TestHost.RunsHere()) return;
            // A group parameter (no ribbon group of its own) flagged Enabled, as the Location is.
            SlowReport form = OpenAs(() => new SlowReport(),
                () => EditStore("tblRptParam_Def", t => t.Select("ControlType = 'rgbProduct'")[0]["Enabled"] = true));
            try
            {
                form.btnView.PerformClick();
                Assert.False(Location(form).Enabled);
                object[] values = Get<object[]>(form, "ValueArray");
                FormHarness.Pump(300);
                form.btnView.PerformClick();
                Assert.False(Location(form).Enabled);
                Assert.Same(values, Get<object[]>(form, "ValueArray"));
                Assert.True(FormHarness.PumpUntil(() => form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed));
                Assert.True(Location(form).Enabled);
                Assert.Empty(FormHarness.Messages);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ExportAndUploadShortcutsNeedTheRight()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAs(() => new frmReportBase(),
                () => SystemClass.General.gbldsRights.Tables[0].Rows.Find(100L)["RightLockPrint"] = false);
            try
            {
                Assert.False(form.tsbExport.Enabled);
                C1Ribbon ribbon = Get<C1Ribbon>(form, "rbnBase");
                RibbonTab shown = ribbon.SelectedTab;
                // Like the other shortcuts, those of a disabled button do nothing: no drop-down, no tab change.
                Press(form, Keys.Alt | Keys.T);
                Press(form, Keys.Alt | Keys.U);
                Assert.False(FormHarness.PumpUntil(() => form.tsbExport.DroppedDown || form.rsbUpload.DroppedDown, 1000));
                Assert.Same(shown, ribbon.SelectedTab);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void ReportTypeWithoutADefaultNamesTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAs(() => new frmReportBase(), () => EditStore("tblRptParam_Def", t =>
            {
                DataRow type = t.NewRow();
                type.ItemArray = t.Select("ControlType = 'cboLocation'")[0].ItemArray;
                type["ControlType"] = type["ControlName"] = "cboReportType";
                type["Label"] = "Type";
                type["TabIndex"] = 6;
                // The column-list slot, which the column string fills after the parameters.
                type["ValueSeq"] = 2;
                type["DataType"] = "System.Char";
                t.Rows.Add(type);
            }));
            try
            {
                BrironexComboBoxHost combo = (BrironexComboBoxHost)Location(form).Group.Items["cboReportType"];
                combo.SelectedValue = "L";
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed));
                Assert.StartsWith("Product Wise Sale (Detail)", form.Text);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void GroupingCalledByAReportWithoutColumnList()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = FormHarness.Open<frmReportBase>("ProdWiseSale", "R", "Product Wise Sale");
            try
            {
                // Before any View the report has no column list yet: a report that fills a grid of its own groups it.
                BrironexFlexGrid own = new BrironexFlexGrid { Name = "fdgOwn" };
                Get<GroupBox>(form, "gbBase").Controls.Add(own);
                own.DataSource = new wsTrekkerWinServices.wsReports().wsViewData(null, null, "", "", "", "", "").Tables[0];
                int rows = own.Rows.Count;
                form.GroupData(own);
                Assert.Equal(rows, own.Rows.Count);
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void AUserWithoutAssignedLocationsOpensAndViewsTheReport()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAs(() => new frmReportBase(), () => { SystemClass.General.gblboolIsAdmin = false; SystemClass.General.gblstrUserLocationID = ""; });
            try
            {
                Assert.Empty(FormHarness.Messages);
                form.btnView.PerformClick();
                Assert.True(FormHarness.PumpUntil(() => form.btnView.Enabled && form.fdgRpt.Rows.Count > form.fdgRpt.Rows.Fixed));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }

        [Fact]
        public void SaveLayoutKeepsASecondGridsLayoutUnderItsOwnName()
        {
            if (!TestHost.RunsHere()) return;
            frmReportBase form = OpenAndView();
            try
            {
                // A report with a second grid beside the report grid.
                BrironexFlexGrid other = new BrironexFlexGrid { Name = "fdgOther" };
                Get<GroupBox>(form, "gbBase").Controls.Add(other);
                Press(form, Keys.Alt | Keys.L);
                Assert.Contains("<FieldName>Amount</FieldName>", SavedLayout("gbBasefdgOtherProduct Wise SaleProdWiseSale"));
            }
            finally
            {
                FormHarness.Close(form);
            }
        }
    }
}

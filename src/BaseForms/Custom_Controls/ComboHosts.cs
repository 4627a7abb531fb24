/*
 * Fills the report-parameter combo boxes. Each host's SetDropDown builds a DataTable, either from
 * a server list service or from fixed ';'-separated rows through ComboFill.Fixed, and passes it to
 * ComboFill.Bind. Bind binds the table, hides all but the display column, applies a layout saved
 * on the server, and then restores or picks the selection. Every constructor calls SetDropDown, so
 * each combo is filled as soon as it is created. Calling SetDropDown again refills the combo and
 * keeps the selected value while it is still in the list. The transaction-type hosts share the
 * fixed sales and purchase rows and their column lists.
 */
using System;
using System.Data;
using BrironexControls;
using C1.Win.C1List;
using SystemClass;
using wsTrekkerWinServices;

namespace Trekker07.Custom_Controls
{
    /// <summary>Fills the parameter combos: a list table, its value and display columns.</summary>
    internal static class ComboFill
    {
        /// <summary>
        /// Binds the list and shows only the display column, or the columns as the layout saved on the
        /// server ("Save Layout") has them. The selection is kept when its value is still listed, else the
        /// first row is selected (none when selectFirst is false).
        /// </summary>
        internal static void Bind(BrironexComboBoxHost host, DataTable list, string valueMember, string displayMember, bool selectFirst)
        {
            // Read before rebinding so that the same value can be selected again in the new list.
            object lvOld = host.SelectedValue;
            host.Control.ComboBox.ComboStyle = ComboStyleEnum.DropdownList;
            host.Datasource = list;
            host.ValueMember = valueMember;
            host.DisplayMember = displayMember;
            // Of the bound table's columns, only the display column shows in the drop-down.
            foreach (C1DisplayColumn lvColumn in host.Splits[0].DisplayColumns)
            {
                lvColumn.Visible = lvColumn.Name == displayMember;
            }
            // A layout stored for this combo's name under "RibbonHost" replaces the visibility set
            // above; the first row's GridXMLFile is read as UTF-8 XML. With no stored row, the
            // defaults stay.
            DataTable lvLayout = new wsGeneralService().wsGetGridLayouts("RibbonHost", host.Control.ComboBox.Name).Tables[0];
            if (lvLayout.Rows.Count > 0)
            {
                host.Control.ComboBox.LoadLayout(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(Convert.ToString(lvLayout.Rows[0]["GridXMLFile"]))));
            }
            // When lvOld is not in the new list, SelectedIndex stays below 0 and the fallback
            // below applies.
            host.SelectedValue = lvOld;
            // An empty list leaves nothing selected, whatever selectFirst says.
            if (host.Control.ComboBox.SelectedIndex < 0 && selectFirst && list.Rows.Count > 0)
            {
                host.Control.ComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>A table of string columns with the rows given (each row's fields separated by ';').</summary>
        internal static DataTable Fixed(string columns, params string[] rows)
        {
            DataTable lvTable = new DataTable("List");
            // Every column holds strings, so values such as "0" or "False" in the rows stay text.
            foreach (string lvColumn in columns.Split(';'))
            {
                lvTable.Columns.Add(lvColumn, typeof(string));
            }
            foreach (string lvRow in rows)
            {
                // The fields fill the columns in order, and "a;;b" gives an empty middle field. A
                // row with more fields than columns makes Rows.Add throw.
                lvTable.Rows.Add(lvRow.Split(';'));
            }
            return lvTable;
        }

        /// <summary>Columns of the transaction-type lists: [2] the series' TranAlias, [4] their DocType.</summary>
        internal const string TranColumns = "TranName;TranType;TranAlias;TranGroup;DocType";

        /// <summary>
        /// Five fields per row in TranColumns order; here TranType and TranAlias are the same code.
        /// </summary>
        internal static readonly string[] SalesTrans =
        {
            "Sales Invoice;SINV;SINV;Sales;S", "Sales Return;SRTN;SRTN;Sales;S", "Sales Challan;SPSL;SPSL;Sales;S", "Credit Note;SCRN;SCRN;Sales;S"
        };

        internal static readonly string[] PurchaseTrans =
        {
            "Purchase Invoice;PINV;PINV;Purchase;P", "Purchase Return;PRTN;PRTN;Purchase;P", "Purchase Challan;PPSL;PPSL;Purchase;P", "Debit Note;PDRN;PDRN;Purchase;P"
        };

        /// <summary>
        /// Columns of the detail transaction-type lists: [2] TranAlias, [3] challan TranAlias, [4] the
        /// series' TranAlias, [8] their DocType, [9] OnlyCrNote (credit/debit notes only).
        /// </summary>
        internal const string TranDtlColumns = "TranName;TranType;TranAlias;ChlnTranAlias;SeriesTranAlias;TranGroup;IsReturn;IsChallan;DocType;OnlyCrNote";

        /// <summary>
        /// Ten fields per row in TranDtlColumns order. The challan row has its own TranType (SINVC)
        /// but the invoice's TranAlias, with SPSL as ChlnTranAlias, and only the credit note has
        /// OnlyCrNote True.
        /// </summary>
        internal static readonly string[] SalesTransDtl =
        {
            "Sales Invoice;SINV;SINV;;SINV;Sales;False;False;S;False",
            "Sales Invoice (Challan);SINVC;SINV;SPSL;SINV;Sales;False;True;S;False",
            "Sales Return;SRTN;SRTN;;SRTN;Sales;True;False;S;False",
            "Credit Note;SCRN;SCRN;;SCRN;Sales;True;False;S;True"
        };

        /// <summary>
        /// Same layout as the sales rows, with PINVC, PPSL and the debit note in their places.
        /// </summary>
        internal static readonly string[] PurchaseTransDtl =
        {
            "Purchase Invoice;PINV;PINV;;PINV;Purchase;False;False;P;False",
            "Purchase Invoice (Challan);PINVC;PINV;PPSL;PINV;Purchase;False;True;P;False",
            "Purchase Return;PRTN;PRTN;;PRTN;Purchase;True;False;P;False",
            "Debit Note;PDRN;PDRN;;PDRN;Purchase;True;False;P;True"
        };

        /// <summary>
        /// Returns a new array with first's items followed by second's; neither input is changed.
        /// </summary>
        internal static string[] Join(string[] first, string[] second)
        {
            string[] lvAll = new string[first.Length + second.Length];
            first.CopyTo(lvAll, 0);
            second.CopyTo(lvAll, first.Length);
            return lvAll;
        }
    }

    /// <summary>The report print formats of the server (tblPrintFormat, TranAlias "REPT"), by name.</summary>
    public class cboPrintFormatHost : BrironexComboBoxHost
    {
        /// <summary>
        /// visible defaults to true.
        /// </summary>
        public cboPrintFormatHost(string name, string label, int labelWidth, int controlWidth) : this(name, label, labelWidth, controlWidth, true)
        {
        }

        public cboPrintFormatHost(string name, string label, int labelWidth, int controlWidth, bool visible) : base(name, label, labelWidth, controlWidth, visible)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            DataSet lvFormats = new wsGeneralService().wsGetList("tblPrintFormat", "PKFormatID", "FormatName", "TranAlias", "TranAlias = 'REPT'", false);
            // Value and display are both FormatName, so SelectedValue is the format's name. With
            // selectFirst false, nothing is chosen unless the previous name is still listed.
            ComboFill.Bind(this, lvFormats.Tables[0], "FormatName", "FormatName", false);
        }
    }

    /// <summary>
    /// The stock locations (tblLoc_Mas; a user who is not an admin sees his own). Unless a location
    /// is mandatory, "All" (value 0) comes first.
    /// </summary>
    public class cboLocationHost : BrironexComboBoxHost
    {
        private readonly bool isMandatory;

        public cboLocationHost(string name, string label, int labelWidth, int controlWidth) : this(name, label, labelWidth, controlWidth, true, false)
        {
        }

        public cboLocationHost(string name, string label, int labelWidth, int controlWidth, bool visible, bool isMandatory) : base(name, label, labelWidth, controlWidth, visible)
        {
            // Set before SetDropDown, which reads it.
            this.isMandatory = isMandatory;
            SetDropDown();
        }

        public override void SetDropDown()
        {
            string lvWhere = "";
            // Admins see every location. Other users are limited to their location ids, trimmed of
            // stray commas and spaces: ",3,7," gives "PKLocationID IN (3,7)". A user whose list is
            // empty gets no filter.
            if (!General.gblboolIsAdmin && General.gblstrUserLocationID.Trim(',', ' ') != "")
            {
                lvWhere = "PKLocationID IN (" + General.gblstrUserLocationID.Trim(',', ' ') + ")";
            }
            DataTable lvList = new wsGeneralService().wsGetList("tblLoc_Mas", "PKLocationID", "StockLocation", "", lvWhere, false).Tables[0];
            if (!isMandatory)
            {
                DataRow lvAll = lvList.NewRow();
                lvAll["PKLocationID"] = 0;
                lvAll["StockLocation"] = "All";
                // Inserted at the top with id 0, so that selectFirst picks "All" when the previous
                // value is not listed; for a mandatory location the first real location is picked
                // instead.
                lvList.Rows.InsertAt(lvAll, 0);
            }
            ComboFill.Bind(this, lvList, "PKLocationID", "StockLocation", true);
        }
    }

    /// <summary>Report type: summary (S) or detail (L).</summary>
    public class cboReportTypeHost : BrironexComboBoxHost
    {
        public cboReportTypeHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // The value is the Code column, so SelectedValue is "S" or "L"; "Summary" is selected
            // first.
            ComboFill.Bind(this, ComboFill.Fixed("ReportType;Code", "Summary;S", "Detail;L"), "Code", "ReportType", true);
        }
    }

    /// <summary>Report type with the period summaries (the codes frmReportbaseNew.GetReportType knows).</summary>
    public class cboReportTypeExtHost : BrironexComboBoxHost
    {
        public cboReportTypeExtHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // Seven codes: "Monthly" is W and "Month Wise" is M.
            ComboFill.Bind(this, ComboFill.Fixed("ReportType;Code", "Summary;S", "Detail;L", "Day Wise;D", "Monthly;W", "Month Wise;M", "Quarterly;Q", "Cumulative;C"), "Code", "ReportType", true);
        }
    }

    /// <summary>Summary (S) or detail (D).</summary>
    public class cboSumDtlHost : BrironexComboBoxHost
    {
        public cboSumDtlHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // Unlike cboReportTypeHost, detail is coded D here.
            ComboFill.Bind(this, ComboFill.Fixed("ReportType;Code", "Summary;S", "Detail;D"), "Code", "ReportType", true);
        }
    }

    /// <summary>Sales and purchase transaction types (value: TranAlias).</summary>
    public class cboTranTypeHost : BrironexComboBoxHost
    {
        public cboTranTypeHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // Sales rows come first, then purchase rows; SelectedValue is the TranType code, such
            // as "SINV".
            ComboFill.Bind(this, ComboFill.Fixed(ComboFill.TranColumns, ComboFill.Join(ComboFill.SalesTrans, ComboFill.PurchaseTrans)), "TranType", "TranName", true);
        }
    }

    public class cboTranTypeSalesHost : BrironexComboBoxHost
    {
        public cboTranTypeSalesHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // Only the four sales rows.
            ComboFill.Bind(this, ComboFill.Fixed(ComboFill.TranColumns, ComboFill.SalesTrans), "TranType", "TranName", true);
        }
    }

    public class cboTranTypePurchaseHost : BrironexComboBoxHost
    {
        public cboTranTypePurchaseHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // Only the four purchase rows.
            ComboFill.Bind(this, ComboFill.Fixed(ComboFill.TranColumns, ComboFill.PurchaseTrans), "TranType", "TranName", true);
        }
    }

    public class cboTranTypeSalesDtlHost : BrironexComboBoxHost
    {
        public cboTranTypeSalesDtlHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // The value is TranType, so the challan entry is told apart from the plain invoice by
            // SINVC even though both share TranAlias SINV.
            ComboFill.Bind(this, ComboFill.Fixed(ComboFill.TranDtlColumns, ComboFill.SalesTransDtl), "TranType", "TranName", true);
        }
    }

    public class cboTranTypePurchaseDtlHost : BrironexComboBoxHost
    {
        public cboTranTypePurchaseDtlHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            SetDropDown();
        }

        public override void SetDropDown()
        {
            // As for sales: the purchase challan entry has the value PINVC.
            ComboFill.Bind(this, ComboFill.Fixed(ComboFill.TranDtlColumns, ComboFill.PurchaseTransDtl), "TranType", "TranName", true);
        }
    }
}

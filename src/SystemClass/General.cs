using System;
using System.Data;

namespace SystemClass
{
    /// <summary>
    /// The session globals of the application: filled at log-in (here by Program.Main from the settings file)
    /// and read by the report forms.
    /// </summary>
    public static class General
    {
        public static string gblstrExecutableDir = AppDomain.CurrentDomain.BaseDirectory;
        public static string gblstrUserID = "";
        public static string gblstrUserLocationID = "";
        public static string gblstrDateFormat = "dd/MM/yyyy";
        public static string gblstrNumberFormat = "0.00";
        public static string gblstrCompanyName = "";
        public static string gblstrBranchName = "";
        public static string gblstrBranchAdd = "";
        public static string gblstrBranchContact1 = "";
        public static string gblstrBranchContact2 = "";
        public static string gblstrBranchType = "";
        public static string gblstrBranchPincode = "";
        public static string gblstrBranchLIC1 = "";
        public static string gblstrBranchStation = "";
        public static string gblstrDotMatrixPort = "";
        public static string gblstrNoOfLinesToMoveForward = "0";
        public static string gblstrCutCommand = "";
        public static bool gblboolIsAdmin;
        public static bool gblboolIsPurchaseManager;
        public static bool gblboolProdBatch;
        public static bool gblboolDotMatrixPrinter;
        public static bool gblboolThermalPrinter;
        public static bool gblboolUseZeroTearFacility;
        public static bool gblboolPrintDate;
        public static bool gblboolPrintPageNo;
        public static int gblintAmountRoundOfFactor = 2;
        public static int gblintImageSize;
        public static int gblintLeftMargin;
        public static int gblintRightMargin;
        public static int gblintNoofColumns = 80;
        public static DateTime gbldtFRDate = DateTime.Today;
        public static DateTime gbldtCurrTODate = DateTime.Today;
        public static DateTime gbldtRptLockDate = DateTime.MinValue;
        /// <summary>The user's rights: Tables[0] keyed by form id (Rows.Find(id)).</summary>
        public static DataSet gbldsRights;

        /// <summary>A caption in the user's language; captions are kept in one language here, so it is the caption.</summary>
        public static string GetLangCaptions(string caption) => caption;

        /// <summary>A date as the session's date format shows it.</summary>
        public static string SetDate(DateTime date) => date.ToString(gblstrDateFormat);

        /// <summary>One parameter of a report definition: where its control sits on the ribbon and which
        /// slot of the value array it fills.</summary>
        public class ParamStr
        {
            public bool Visible;
            public string RibbonTab = "";
            public string RibbonGroup = "";
            public int GroupSeqNo;
            public string ControlType = "";
            public string ControlName = "";
            public string Label = "";
            public int LabelWidth;
            public int ControlWidth;
            public string DefaultValue;
            public int TabIndex;
            public bool Enabled = true;
            public int ValueSeq;
            public string DataType = "";
        }

        /// <summary>One column of a report's column list.</summary>
        public class ColumnStr
        {
            public string FieldName = "";
            public string Caption = "";
            public int ColumnWidth;
            public bool Visible;
            public bool Print;
            public string ColumnType = "";
            public string DataType = "";
            public int ColumnSeq;
            public bool ShowTotal;
            public bool ShowGrandTotal;
            public object AxisForGraph;
            public bool IsMandatory;
        }
    }
}

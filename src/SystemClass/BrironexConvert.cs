/*
 * Turns loosely typed cell, row and control values into typed ones. Every whole-number and double
 * conversion goes through ToDecimal, so they all share one parser and one rounding rule.
 */
using System;
using System.Globalization;

namespace GeneralClass
{
    /// <summary>
    /// Conversions that the forms use on grid cells, data rows and control values: null, DBNull and empty text
    /// give the type's empty value instead of an exception.
    /// </summary>
    public static class BrironexConvert
    {
        /// <summary>
        /// Whitespace-only text counts as empty, so a string of spaces gives 0, false or a null
        /// character, while ToString returns it as is.
        /// </summary>
        private static bool IsEmpty(object value) =>
            value == null || value is DBNull || (value is string s && s.Trim().Length == 0);

        public static string ToString(object value) =>
            value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);

        public static bool ToBoolean(object value)
        {
            if (IsEmpty(value)) return false;
            if (value is string s)
            {
                s = s.Trim();
                if (bool.TryParse(s, out bool b)) return b;
                // Text that is neither true nor false is read as an invariant-culture number: "1"
                // gives true, "0.00" gives false, and text that is no number gives false.
                return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) && d != 0;
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static char ToChar(object value)
        {
            if (IsEmpty(value)) return '\0';
            return value is char c ? c : ToString(value)[0];
        }

        public static DateTime ToDateTime(object value) =>
            IsEmpty(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.CurrentCulture);

        public static decimal ToDecimal(object value)
        {
            if (IsEmpty(value)) return 0;
            // Non-numeric text throws FormatException. NumberStyles.Any also accepts the current
            // culture's currency symbol and group separators.
            if (value is string s) return decimal.Parse(s.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture);
            if (value is bool b) return b ? 1 : 0;
            return Convert.ToDecimal(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Because the value goes through decimal, a double beyond decimal's range throws
        /// OverflowException.
        /// </summary>
        public static double ToDouble(object value) => (double)ToDecimal(value);

        /// <summary>
        /// Math.Round on a decimal rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. A rounded
        /// value outside the target type's range throws OverflowException in the cast.
        /// </summary>
        public static short ToInt16(object value) => (short)Math.Round(ToDecimal(value));

        public static int ToInt32(object value) => (int)Math.Round(ToDecimal(value));

        public static long ToInt64(object value) => (long)Math.Round(ToDecimal(value));

        /// <summary>Rounds an amount to the session's rounding factor (SystemClass.General.gblintAmountRoundOfFactor).</summary>
        public static decimal Round(object value) =>
            Math.Round(ToDecimal(value), SystemClass.General.gblintAmountRoundOfFactor, MidpointRounding.AwayFromZero);
    }
}

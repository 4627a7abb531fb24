/*
 * Supplies named images to the forms of two namespaces. The ReportBase set has six names the
 * Properties set lacks, such as ChangeTaxType and Exit.
 */
using System.Drawing;

// The forms' images, whose art is not in the tree: each one is a blank 16x16 placeholder.
namespace ReportBase
{
    internal static class Resources
    {
        /// <summary>
        /// Each getter builds a new Bitmap on every read, so two reads never return the same
        /// object, and each Bitmap holds its own GDI+ image until it is disposed.
        /// </summary>
        internal static Bitmap CancelChanges => new Bitmap(16, 16);
        internal static Bitmap CancelEntry => new Bitmap(16, 16);
        internal static Bitmap ChangeTaxType => new Bitmap(16, 16);
        internal static Bitmap Ctrl_I => new Bitmap(16, 16);
        internal static Bitmap Ctrl_S => new Bitmap(16, 16);
        internal static Bitmap Draft3 => new Bitmap(16, 16);
        internal static Bitmap Exit => new Bitmap(16, 16);
        internal static Bitmap Export => new Bitmap(16, 16);
        internal static Bitmap Find => new Bitmap(16, 16);
        internal static Bitmap FormView => new Bitmap(16, 16);
        internal static Bitmap New21 => new Bitmap(16, 16);
        internal static Bitmap OpenVoucher => new Bitmap(16, 16);
        internal static Bitmap Preview => new Bitmap(16, 16);
        internal static Bitmap Print1 => new Bitmap(16, 16);
        internal static Bitmap PrintOptions => new Bitmap(16, 16);
        internal static Bitmap PromotionDetails => new Bitmap(16, 16);
        internal static Bitmap SaveLayout => new Bitmap(16, 16);
        internal static Bitmap SetGridLayout => new Bitmap(16, 16);
    }
}

namespace Trekker07.Report.Properties
{
    /// <summary>
    /// Code in or importing Trekker07.Report.Properties resolves Resources to this class. Its
    /// getters likewise return a fresh 16x16 Bitmap on each read.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap CancelChanges => new Bitmap(16, 16);
        internal static Bitmap CancelEntry => new Bitmap(16, 16);
        internal static Bitmap Ctrl_I => new Bitmap(16, 16);
        internal static Bitmap Export => new Bitmap(16, 16);
        internal static Bitmap Find => new Bitmap(16, 16);
        internal static Bitmap New21 => new Bitmap(16, 16);
        internal static Bitmap OpenVoucher => new Bitmap(16, 16);
        internal static Bitmap Preview => new Bitmap(16, 16);
        internal static Bitmap Print1 => new Bitmap(16, 16);
        internal static Bitmap PrintOptions => new Bitmap(16, 16);
        internal static Bitmap SaveLayout => new Bitmap(16, 16);
        internal static Bitmap SetGridLayout => new Bitmap(16, 16);
    }
}

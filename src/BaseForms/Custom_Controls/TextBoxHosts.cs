/*
 * Two text-box hosts that right-align their text and filter typed characters in KeyPress: one
 * accepts amounts with at most two decimals, the other only digits.
 */
using System.Globalization;
using System.Windows.Forms;
using BrironexControls;

namespace Trekker07.Custom_Controls
{
    /// <summary>A text box for an amount: digits, one decimal point, at most two decimals.</summary>
    public class AmountBoxHost : BrironexTextBoxHost
    {
        public AmountBoxHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            TextBox.TextAlign = HorizontalAlignment.Right;
            TextBox.KeyPress += TextBox_KeyPress;
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace and other control keys are always let through.
            if (char.IsControl(e.KeyChar))
            {
                return;
            }
            string lvSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Builds the text as it would be once the key replaces the current selection, then
            // checks that text: the key must be a digit or the culture's decimal separator, there
            // must be at most one separator, and at most two characters may follow it. With "12.3"
            // and the caret at the end, '4' gives "12.34" and passes; a further '5' would give
            // "12.345" and is refused.
            string lvText = TextBox.Text.Remove(TextBox.SelectionStart, TextBox.SelectionLength).Insert(TextBox.SelectionStart, e.KeyChar.ToString());
            int lvPoint = lvText.IndexOf(lvSeparator);
            bool lvValid = (char.IsDigit(e.KeyChar) || e.KeyChar.ToString() == lvSeparator)
                && (lvPoint < 0 || (lvText.LastIndexOf(lvSeparator) == lvPoint && lvText.Length - lvPoint - lvSeparator.Length <= 2));
            e.Handled = !lvValid;
        }
    }

    /// <summary>A text box for a whole number: digits only.</summary>
    public class IntTextBoxHost : BrironexTextBoxHost
    {
        public IntTextBoxHost(string name, string label, int labelWidth, int controlWidth) : base(name, label, labelWidth, controlWidth)
        {
            TextBox.TextAlign = HorizontalAlignment.Right;
            TextBox.KeyPress += delegate(object sender, KeyPressEventArgs e)
            {
                // Control keys pass; every other character except a digit is suppressed, a minus
                // sign included.
                e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
            };
        }
    }
}

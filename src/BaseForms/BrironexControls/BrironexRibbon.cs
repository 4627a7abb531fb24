// BrironexControls: the project's ribbon, tab, group and ribbon items, on the C1.Win.C1Ribbon replacement.
using System;
using System.Drawing;
using C1.Win.C1Ribbon;

namespace BrironexControls
{
    /// <summary>
    /// Derives from C1Ribbon without adding members.
    /// </summary>
    public class BrironexRibbon : C1Ribbon
    {
    }

    public class BrironexRibbonTab : RibbonTab
    {
        public BrironexRibbonTab()
        {
        }

        /// <summary>
        /// The text goes to the base constructor and the name is set afterwards.
        /// </summary>
        public BrironexRibbonTab(string name, string text) : base(text)
        {
            Name = name;
        }
    }

    public class BrironexRibbonGroup : RibbonGroup
    {
        public BrironexRibbonGroup()
        {
        }

        public BrironexRibbonGroup(string name, string text) : this(name, text, true)
        {
        }

        /// <summary>A group made with visible false stays hidden until a report shows it.</summary>
        public BrironexRibbonGroup(string name, string text, bool visible) : base(text)
        {
            Name = name;
            Visible = visible;
        }
    }

    public class BrironexRibbonButton : RibbonButton
    {
        public BrironexRibbonButton()
        {
        }

        /// <summary>A button with its name, text, shortcut shown beside it (e.g. "Alt+P") and tooltip.</summary>
        public BrironexRibbonButton(string name, string text, string shortcut, string toolTip)
        {
            Name = name;
            Text = text;
            // Sets the text shown beside the button; no key handling is wired here.
            ShortcutKeyDisplayString = shortcut;
            ToolTip = toolTip;
        }

        public BrironexRibbonButton(string name, string text, string shortcut, string toolTip, Image smallImage, Image largeImage)
            : this(name, text, shortcut, toolTip)
        {
            SmallImage = smallImage;
            LargeImage = largeImage;
        }

        public BrironexRibbonButton(string name, string text, string shortcut, string toolTip, C1.Win.C1Ribbon.TextImageRelation relation, Image smallImage, Image largeImage)
            : this(name, text, shortcut, toolTip, smallImage, largeImage)
        {
            TextImageRelation = relation;
        }
    }

    public class BrironexRibbonToggleButton : RibbonToggleButton
    {
        /// <summary>Whether SaveParameters keeps Pressed for the next opening.</summary>
        public bool IsSave { get; set; } = true;
    }

    public class BrironexRibbonSplitButton : RibbonSplitButton
    {
        public BrironexRibbonSplitButton()
        {
        }

        /// <summary>
        /// Text and small image go to the base constructor; the large image is set afterwards.
        /// </summary>
        public BrironexRibbonSplitButton(string name, string text, string toolTip, Image smallImage, Image largeImage) : base(text, smallImage)
        {
            Name = name;
            ToolTip = toolTip;
            LargeImage = largeImage;
        }
    }

    public class BrironexRibbonLabel : RibbonLabel
    {
        public BrironexRibbonLabel()
        {
        }

        public BrironexRibbonLabel(string name, string text) : base(text)
        {
            Name = name;
        }
    }

    public class BrironexRibbonTextBox : RibbonTextBox
    {
        /// <summary>
        /// Backing field for IsInteger; the key filter reads it on every key press.
        /// </summary>
        private bool isInteger;

        public BrironexRibbonTextBox()
        {
            // The key filter is hooked once for the life of the item and does nothing unless
            // isInteger is set.
            TextBox.KeyPress += TextBoxKeyPress;
        }

        /// <summary>A text box with a caption; labelWidth 0 or less sizes the caption to its text.</summary>
        public BrironexRibbonTextBox(string name, string label, int labelWidth, int width, bool visible) : this()
        {
            Name = name;
            Label = label;
            LabelWidth = labelWidth;
            TextAreaWidth = width;
            Visible = visible;
        }

        /// <summary>
        /// Defaults to true, as on the other items that carry the flag.
        /// </summary>
        public bool IsSave { get; set; } = true;

        /// <summary>Only digits can be typed (pasted text loses its other characters).</summary>
        public bool IsInteger
        {
            get { return isInteger; }
            set
            {
                isInteger = value;
                // Unhooking first keeps the handler from being added twice when IsInteger is set
                // true again; removing a handler that is not attached does nothing.
                TextBox.TextChanged -= KeepDigits;
                if (value)
                {
                    TextBox.TextChanged += KeepDigits;
                    // Runs once now, so text entered before the switch is cut to its digits; for
                    // example, "12a3" becomes "123".
                    KeepDigits(TextBox, EventArgs.Empty);
                }
            }
        }

        private void TextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Control keys such as Backspace still pass, and every other non-digit key is dropped.
            if (isInteger && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void KeepDigits(object sender, EventArgs e)
        {
            string lvText = TextBox.Text;
            System.Text.StringBuilder lvDigits = new System.Text.StringBuilder();
            foreach (char lvChar in lvText)
            {
                // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                if (char.IsDigit(lvChar))
                {
                    lvDigits.Append(lvChar);
                }
            }
            // Writes back only when something was removed, so the TextChanged this raises finds
            // only digits and goes no further.
            if (lvDigits.Length != lvText.Length)
            {
                TextBox.Text = lvDigits.ToString();
            }
        }
    }

    public class BrironexRibbonComboBox : RibbonComboBox
    {
        public bool IsSave { get; set; } = true;
    }

    public class BrironexRibbonCheckBox : RibbonCheckBox
    {
        public bool IsSave { get; set; } = true;
    }

    public class BrironexRibbonDatePicker : RibbonDatePicker
    {
        public BrironexRibbonDatePicker()
        {
        }

        /// <summary>
        /// Unlike the text box constructor, this one takes no visibility argument, so the picker
        /// keeps the base's default.
        /// </summary>
        public BrironexRibbonDatePicker(string name, string label, int labelWidth, int width)
        {
            Name = name;
            Label = label;
            LabelWidth = labelWidth;
            TextAreaWidth = width;
        }
    }

    public class BrironexRibbonTimePicker : RibbonTimePicker
    {
        public BrironexRibbonTimePicker()
        {
        }

        public BrironexRibbonTimePicker(string name, string label, int labelWidth, int width)
        {
            Name = name;
            Label = label;
            LabelWidth = labelWidth;
            TextAreaWidth = width;
        }
    }
}

// BrironexControls: WinForms controls hosted in the ribbon (combo box with caption, text box, check box,
// radio button, button). Trekker07.Custom_Controls derives its parameter hosts from these.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1Ribbon;

namespace BrironexControls
{
    /// <summary>Base of every hosted control the report forms read parameters from.</summary>
    public class BrironexRibbonControlHost : RibbonControlHost
    {
        public BrironexRibbonControlHost()
        {
        }

        public BrironexRibbonControlHost(Control control) : base(control)
        {
        }

        /// <summary>
        /// The values of a multiple selection, one per parameter slot; null (or empty) for hosts
        /// holding a single value, which the forms then read by the host's type.
        /// </summary>
        public virtual object[] GetSelectedValues()
        {
            return null;
        }

        /// <summary>Width of a caption: the given width, else the text's own width (0 without text).</summary>
        internal static int CaptionWidth(string text, int labelWidth, Font font)
        {
            if (labelWidth > 0)
            {
                return labelWidth;
            }
            return string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(text, font).Width + 4;
        }
    }

    /// <summary>The control of a BrironexComboBoxHost: a caption (Controls[0]) and the combo (Controls[1]).</summary>
    public class ComboBoxRibbon : UserControl
    {
        private readonly Label caption = new Label();

        public ComboBoxRibbon() : this("", 0, 150)
        {
        }

        public ComboBoxRibbon(string label, int labelWidth, int controlWidth)
        {
            ComboBox = new BrironexComboBox();
            caption.Text = label ?? "";
            caption.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(caption);
            Controls.Add(ComboBox);
            int lvLabelWidth = BrironexRibbonControlHost.CaptionWidth(caption.Text, labelWidth, Font);
            int lvHeight = Math.Max(ComboBox.Height, 21);
            caption.SetBounds(0, 0, lvLabelWidth, lvHeight);
            caption.Visible = lvLabelWidth > 0;
            ComboBox.SetBounds(lvLabelWidth, 0, controlWidth > 0 ? controlWidth : 150, ComboBox.Height);
            Size = new Size(ComboBox.Right, lvHeight);
        }

        public BrironexComboBox ComboBox { get; private set; }
    }

    /// <summary>A captioned multi-column combo in the ribbon; its members pass to the combo.</summary>
    public class BrironexComboBoxHost : BrironexRibbonControlHost
    {
        public BrironexComboBoxHost(string name, string label, int labelWidth, int controlWidth)
            : this(name, label, labelWidth, controlWidth, true)
        {
        }

        public BrironexComboBoxHost(string name, string label, int labelWidth, int controlWidth, bool visible)
            : base(new ComboBoxRibbon(label, labelWidth, controlWidth))
        {
            Name = name;
            Control.Name = name;
            Control.ComboBox.Name = name;
            Visible = visible;
        }

        public new ComboBoxRibbon Control
        {
            get { return (ComboBoxRibbon)base.Control; }
        }

        /// <summary>Whether SaveParameters keeps the selection for the next opening.</summary>
        public bool IsSave { get; set; } = true;

        public object Datasource
        {
            get { return Control.ComboBox.DataSource; }
            set { Control.ComboBox.DataSource = value; }
        }

        public C1DataColumnCollection Columns
        {
            get { return Control.ComboBox.Columns; }
        }

        public SplitCollection Splits
        {
            get { return Control.ComboBox.Splits; }
        }

        public string DisplayMember
        {
            get { return Control.ComboBox.DisplayMember; }
            set { Control.ComboBox.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return Control.ComboBox.ValueMember; }
            set { Control.ComboBox.ValueMember = value; }
        }

        public bool ColumnHeaders
        {
            get { return Control.ComboBox.ColumnHeaders; }
            set { Control.ComboBox.ColumnHeaders = value; }
        }

        public bool ExtendRightColumn
        {
            get { return Control.ComboBox.ExtendRightColumn; }
            set { Control.ComboBox.ExtendRightColumn = value; }
        }

        public object SelectedValue
        {
            get { return Control.ComboBox.SelectedValue; }
            set { Control.ComboBox.SelectedValue = value; }
        }

        /// <summary>The text shown for the selection ("" when none); setting it selects the row showing it.</summary>
        public string SelectedItem
        {
            get { return Control.ComboBox.Text ?? ""; }
            set { Control.ComboBox.Text = value ?? ""; }
        }

        public void AddItem(string item)
        {
            Control.ComboBox.AddItem(item);
        }

        public void ClearItems()
        {
            Control.ComboBox.ClearItems();
        }

        /// <summary>Fills the list; the hosts whose list comes from the server override it.</summary>
        public virtual void SetDropDown()
        {
        }
    }

    /// <summary>A captioned text box in the ribbon; Text is the box's text.</summary>
    public class BrironexTextBoxHost : BrironexRibbonControlHost
    {
        public BrironexTextBoxHost(string name, string label, int labelWidth, int controlWidth) : base(new Panel())
        {
            Name = name;
            Label lvCaption = new Label();
            lvCaption.Text = label ?? "";
            lvCaption.TextAlign = ContentAlignment.MiddleLeft;
            TextBox = new TextBox();
            TextBox.Name = name;
            base.Control.Controls.Add(lvCaption);
            base.Control.Controls.Add(TextBox);
            int lvLabelWidth = CaptionWidth(lvCaption.Text, labelWidth, base.Control.Font);
            int lvHeight = Math.Max(TextBox.Height, 21);
            lvCaption.SetBounds(0, 0, lvLabelWidth, lvHeight);
            lvCaption.Visible = lvLabelWidth > 0;
            TextBox.SetBounds(lvLabelWidth, 0, controlWidth > 0 ? controlWidth : 80, TextBox.Height);
            base.Control.Size = new Size(TextBox.Right, lvHeight);
        }

        public TextBox TextBox { get; private set; }

        public bool IsSave { get; set; } = true;

        public override string Text
        {
            get { return TextBox.Text; }
            set { TextBox.Text = value ?? ""; }
        }
    }

    /// <summary>A check box in the ribbon; the hosted Control is the CheckBox itself.</summary>
    public class BrironexCheckBoxHost : BrironexRibbonControlHost
    {
        public BrironexCheckBoxHost(string name, string text, bool visible) : this(name, text, 0, 0)
        {
            Visible = visible;
        }

        /// <summary>The label is the box's text; the box is labelWidth + controlWidth wide (its text's width when both are 0).</summary>
        public BrironexCheckBoxHost(string name, string label, int labelWidth, int controlWidth) : base(new CheckBox())
        {
            Name = name;
            CheckBox lvBox = (CheckBox)base.Control;
            lvBox.Name = name;
            lvBox.Text = label ?? "";
            int lvWidth = Math.Max(labelWidth, 0) + Math.Max(controlWidth, 0);
            lvBox.Size = new Size(lvWidth > 0 ? lvWidth : CaptionWidth(lvBox.Text, 0, lvBox.Font) + 20, 21);
        }

        public bool IsSave { get; set; } = true;

        public bool Checked
        {
            get { return ((CheckBox)base.Control).Checked; }
            set { ((CheckBox)base.Control).Checked = value; }
        }
    }

    /// <summary>A radio button in the ribbon; the buttons of one group exclude each other.</summary>
    public class BrironexRadioButtonHost : BrironexRibbonControlHost
    {
        public BrironexRadioButtonHost(string name, string label, int labelWidth, int controlWidth) : base(new RadioButton())
        {
            Name = name;
            RadioButton lvButton = (RadioButton)base.Control;
            lvButton.Name = name;
            lvButton.Text = label ?? "";
            int lvWidth = Math.Max(labelWidth, 0) + Math.Max(controlWidth, 0);
            lvButton.Size = new Size(lvWidth > 0 ? lvWidth : CaptionWidth(lvButton.Text, 0, lvButton.Font) + 20, 21);
            lvButton.CheckedChanged += ButtonCheckedChanged;
        }

        public bool IsSave { get; set; } = true;

        public bool Checked
        {
            get { return ((RadioButton)base.Control).Checked; }
            set { ((RadioButton)base.Control).Checked = value; }
        }

        /// <summary>The radio buttons of one ribbon group exclude each other, wherever their controls are placed.</summary>
        private void ButtonCheckedChanged(object sender, EventArgs e)
        {
            if (!Checked || Group == null)
            {
                return;
            }
            foreach (RibbonItem lvItem in Group.Items)
            {
                BrironexRadioButtonHost lvOther = lvItem as BrironexRadioButtonHost;
                if (lvOther != null && lvOther != this)
                {
                    lvOther.Checked = false;
                }
            }
        }
    }

    /// <summary>A push button in the ribbon; a click on it raises the host's Click.</summary>
    public class BrironexButtonHost : BrironexRibbonControlHost
    {
        public BrironexButtonHost() : base(new Button())
        {
            base.Control.Size = new Size(75, 23);
        }

        public BrironexButtonHost(string name, string text, bool visible) : this()
        {
            Name = name;
            base.Control.Name = name;
            Text = text;
            Visible = visible;
        }

        /// <summary>The label is the button's text; controlWidth (else labelWidth) its width.</summary>
        public BrironexButtonHost(string name, string label, int labelWidth, int controlWidth) : this(name, label, true)
        {
            int lvWidth = controlWidth > 0 ? controlWidth : labelWidth;
            if (lvWidth > 0)
            {
                Width = lvWidth;
            }
        }
    }
}

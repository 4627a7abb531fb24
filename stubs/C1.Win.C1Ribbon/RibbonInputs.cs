// Replacement for ComponentOne's Ribbon (C1.Win.C1Ribbon), written from this project's callers:
// items that keep a value (text box, combo box, date and time pickers, check box, progress bar) and the
// control host. Each owns one WinForms control that keeps the value and is moved into the ribbon.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>An item shown by one persistent control: an optional caption (Label) and an edit area.</summary>
    public abstract partial class RibbonEditItem : RibbonItem
    {
        private readonly Panel panel = new Panel();
        private readonly Label caption = new Label();
        private string label = "";

        protected RibbonEditItem(Control editor)
        {
            Editor = editor;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            panel.Controls.Add(caption);
            panel.Controls.Add(editor);
        }

        internal Control Editor { get; private set; }

        public string Label
        {
            get { return label; }
            set { label = value ?? ""; NotifyLayout(); }
        }

        /// <summary>Width of the caption; 0 or less sizes it to its text.</summary>
        public int LabelWidth { get; set; }

        public int TextAreaWidth { get; set; } = 80;

        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; Editor.Enabled = value; }
        }

        internal override bool IsPersistentView
        {
            get { return true; }
        }

        protected override void OnPropertyChanged()
        {
            // Value-like changes go straight to the control; no rebuild.
        }

        internal override Control CreateView(Font font, bool small)
        {
            panel.Font = Font ?? font;
            int lw = label.Length == 0 ? 0 : (LabelWidth > 0 ? LabelWidth : MeasureWidth(label, panel.Font) + 4);
            caption.Text = label;
            caption.Visible = lw > 0;
            caption.SetBounds(0, 0, lw, 22);
            Editor.Enabled = Enabled;
            Editor.SetBounds(lw, 0, EditorWidth(panel.Font), Editor.Height);
            panel.Size = new Size(lw + Editor.Width, Math.Max(22, Editor.Height));
            return panel;
        }

        internal virtual int EditorWidth(Font font)
        {
            return TextAreaWidth > 0 ? TextAreaWidth : 80;
        }
    }

    public partial class RibbonTextBox : RibbonEditItem
    {
        public RibbonTextBox() : base(new System.Windows.Forms.TextBox())
        {
        }

        public System.Windows.Forms.TextBox TextBox
        {
            get { return (System.Windows.Forms.TextBox)Editor; }
        }

        public override string Text
        {
            get { return TextBox.Text; }
            set { TextBox.Text = value ?? ""; }
        }
    }

    /// <summary>A combo box whose list is its Items (each shown by its Text).</summary>
    public partial class RibbonComboBox : RibbonEditItem
    {
        public RibbonComboBox() : base(new System.Windows.Forms.ComboBox())
        {
            Items = new RibbonItemCollection(this, null, false);
        }

        public RibbonItemCollection Items { get; private set; }

        internal System.Windows.Forms.ComboBox ComboBox
        {
            get { return (System.Windows.Forms.ComboBox)Editor; }
        }

        public override string Text
        {
            get { return ComboBox.Text; }
            set
            {
                int i = Items.Count == 0 ? -1 : ComboBox.FindStringExact(value ?? "");
                if (i >= 0)
                {
                    ComboBox.SelectedIndex = i;
                }
                else
                {
                    ComboBox.Text = value ?? "";
                }
            }
        }

        public int SelectedIndex
        {
            get { return ComboBox.SelectedIndex; }
            set { ComboBox.SelectedIndex = value < ComboBox.Items.Count ? value : -1; }
        }

        internal override void OnChildrenChanged()
        {
            string text = ComboBox.Text;
            ComboBox.Items.Clear();
            foreach (RibbonItem item in Items)
            {
                ComboBox.Items.Add(item.Text);
            }
            Text = text;
        }
    }

    public partial class RibbonDatePicker : RibbonEditItem
    {
        private string format = "";
        private bool valueIsNull;

        public RibbonDatePicker() : base(new DateTimePicker())
        {
            Picker.Format = DateTimePickerFormat.Short;
            Picker.ValueChanged += delegate { valueIsNull = false; OnValueChanged(EventArgs.Empty); };
        }

        public event EventHandler ValueChanged;

        internal DateTimePicker Picker
        {
            get { return (DateTimePicker)Editor; }
        }

        public DateTime Value
        {
            get { return Picker.Value; }
            set
            {
                Picker.Value = value < Picker.MinDate ? Picker.MinDate : value > Picker.MaxDate ? Picker.MaxDate : value;
                valueIsNull = false;
            }
        }

        public bool ValueIsNull
        {
            get { return valueIsNull; }
            // Setting the flag here only makes Text return an empty string, and the picker keeps
            // showing its date; the ComponentOne date picker shows an empty box while its value is
            // null.
            set { valueIsNull = value; }
        }

        /// <summary>A .NET date format string (e.g. "dd/MM/yyyy"); empty is the short date.</summary>
        public string Format
        {
            get { return format; }
            set
            {
                format = value ?? "";
                if (format.Length == 0)
                {
                    Picker.Format = DateTimePickerFormat.Short;
                }
                else
                {
                    Picker.Format = DateTimePickerFormat.Custom;
                    Picker.CustomFormat = format;
                }
            }
        }

        /// <summary>At least wide enough for a date in Format beside the drop-down button.</summary>
        internal override int EditorWidth(Font font)
        {
            return Math.Max(base.EditorWidth(font), MeasureWidth(new DateTime(2000, 12, 28).ToString(format.Length == 0 ? "d" : format), font) + 30);
        }

        /// <summary>The value as shown (Format), or "" when the value is null.</summary>
        public override string Text
        {
            get { return valueIsNull ? "" : Value.ToString(format.Length == 0 ? "d" : format); }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                {
                    Value = d;
                }
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }

    public partial class RibbonTimePicker : RibbonEditItem
    {
        private bool valueIsNull;

        public RibbonTimePicker() : base(new DateTimePicker())
        {
            Picker.Format = DateTimePickerFormat.Time;
            Picker.ShowUpDown = true;
            Picker.ValueChanged += delegate { valueIsNull = false; OnValueChanged(EventArgs.Empty); };
        }

        public event EventHandler ValueChanged;

        internal DateTimePicker Picker
        {
            get { return (DateTimePicker)Editor; }
        }

        public TimeSpan Value
        {
            get { return Picker.Value.TimeOfDay; }
            set
            {
                Picker.Value = DateTime.Today.Add(TimeSpan.FromTicks(Math.Max(0, value.Ticks) % TimeSpan.TicksPerDay));
                valueIsNull = false;
            }
        }

        public bool ValueIsNull
        {
            get { return valueIsNull; }
            set { valueIsNull = value; }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }

    public partial class RibbonCheckBox : RibbonEditItem
    {
        public RibbonCheckBox() : base(new System.Windows.Forms.CheckBox())
        {
            CheckBox.CheckedChanged += delegate { OnCheckedChanged(EventArgs.Empty); };
            CheckBox.Click += delegate { OnClick(EventArgs.Empty); };
        }

        public RibbonCheckBox(string text) : this()
        {
            Text = text;
        }

        public event EventHandler CheckedChanged;

        internal System.Windows.Forms.CheckBox CheckBox
        {
            get { return (System.Windows.Forms.CheckBox)Editor; }
        }

        public bool Checked
        {
            get { return CheckBox.Checked; }
            set { CheckBox.Checked = value; }
        }

        public override string Text
        {
            get { return CheckBox.Text; }
            set { CheckBox.Text = value ?? ""; }
        }

        internal override int EditorWidth(Font font)
        {
            return MeasureWidth(CheckBox.Text, font) + 24;
        }

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
        }
    }

    public partial class RibbonProgressBar : RibbonItem
    {
        private readonly ProgressBar bar = new ProgressBar();

        public RibbonProgressBar()
        {
            bar.Size = new Size(100, 16);
        }

        public int Minimum
        {
            get { return bar.Minimum; }
            set { bar.Minimum = value; }
        }

        public int Maximum
        {
            get { return bar.Maximum; }
            set { bar.Maximum = value; }
        }

        public int Value
        {
            get { return bar.Value; }
            set { bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value)); }
        }

        public int Width
        {
            get { return bar.Width; }
            set { bar.Width = value; NotifyLayout(); }
        }

        internal override bool IsPersistentView
        {
            get { return true; }
        }

        internal override Control CreateView(Font font, bool small)
        {
            bar.Enabled = Enabled;
            return bar;
        }
    }

    /// <summary>Shows any WinForms control (Control) as a ribbon item; the control's Click raises the item's Click.</summary>
    public partial class RibbonControlHost : RibbonItem
    {
        private Control control;

        public RibbonControlHost()
        {
        }

        public RibbonControlHost(Control control) : this()
        {
            Control = control;
        }

        public Control Control
        {
            get { return control; }
            set
            {
                if (control != null)
                {
                    control.Click -= ControlClick;
                }
                control = value;
                if (control != null)
                {
                    control.Click += ControlClick;
                    control.Enabled = Enabled;
                }
                NotifyLayout();
            }
        }

        public int Width
        {
            get { return control == null ? 0 : control.Width; }
            set { if (control != null) { control.Width = value; NotifyLayout(); } }
        }

        public int Height
        {
            get { return control == null ? 0 : control.Height; }
            set { if (control != null) { control.Height = value; NotifyLayout(); } }
        }

        public override string Text
        {
            get { return control == null ? base.Text : control.Text; }
            set
            {
                base.Text = value;
                if (control != null)
                {
                    control.Text = value ?? "";
                }
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                if (control != null)
                {
                    control.Enabled = value;
                }
            }
        }

        internal override bool IsPersistentView
        {
            get { return true; }
        }

        protected override void OnPropertyChanged()
        {
            // Text and Enabled go straight to the control.
        }

        internal override Control CreateView(Font font, bool small)
        {
            return control;
        }

        private void ControlClick(object sender, EventArgs e)
        {
            OnClick(e);
        }
    }
}

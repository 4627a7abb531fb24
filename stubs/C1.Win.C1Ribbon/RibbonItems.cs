// Replacement for ComponentOne's Ribbon (C1.Win.C1Ribbon), written from this project's callers:
// ribbon items (buttons, toggle buttons, split buttons, labels) and the WinForms controls that show them.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>An item of a group, of a split button's drop-down, of the QAT or of a toolbar.</summary>
    public abstract partial class RibbonItem : RibbonComponent
    {
        private Image smallImage;
        private Image largeImage;
        private TextImageRelation textImageRelation = TextImageRelation.ImageBeforeText;

        public event EventHandler Click;

        public Image SmallImage
        {
            get { return smallImage; }
            set { smallImage = value; OnPropertyChanged(); }
        }

        public Image LargeImage
        {
            get { return largeImage; }
            set { largeImage = value; OnPropertyChanged(); }
        }

        public TextImageRelation TextImageRelation
        {
            get { return textImageRelation; }
            set { textImageRelation = value; OnPropertyChanged(); }
        }

        public SupportedGroupSizing SupportedGroupSizing { get; set; }

        /// <summary>Font of the item's control; null uses the ribbon's font.</summary>
        public Font Font { get; set; }

        /// <summary>The group that holds the item (also through a split button), or null.</summary>
        public RibbonGroup Group
        {
            get
            {
                for (RibbonComponent c = OwnerComponent; c != null; c = c.OwnerComponent)
                {
                    if (c is RibbonGroup)
                    {
                        return (RibbonGroup)c;
                    }
                }
                return null;
            }
        }

        public RibbonTab Tab
        {
            get { return Group == null ? null : Group.Tab; }
        }

        /// <summary>Does what a click on the item does.</summary>
        public void PerformClick()
        {
            if (Enabled)
            {
                OnClick(EventArgs.Empty);
            }
        }

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        internal bool HasClickHandlers
        {
            get { return Click != null; }
        }

        /// <summary>The control last built for the item (drop-downs open under it).</summary>
        internal Control LastView;

        /// <summary>Builds the control that shows the item; small is true on the QAT and toolbars.</summary>
        internal abstract Control CreateView(Font font, bool small);

        /// <summary>True when CreateView returns the same control every time (it is moved, never disposed).</summary>
        internal virtual bool IsPersistentView
        {
            get { return false; }
        }

        internal bool IsLarge(bool small)
        {
            return !small && (textImageRelation == TextImageRelation.ImageAboveText || textImageRelation == TextImageRelation.TextBeneathImage);
        }

        internal static string PlainText(string html)
        {
            return Regex.Replace(html ?? "", "<[^>]*>", "");
        }

        internal static int MeasureWidth(string text, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            return TextRenderer.MeasureText(text.Replace("&", ""), font).Width;
        }

        /// <summary>Sets text, image, size and state of a button-like control for this item.</summary>
        internal void SetupButton(ButtonBase b, Font font, bool small, string suffix)
        {
            bool large = IsLarge(small);
            Image img = large ? (largeImage ?? smallImage) : (smallImage ?? largeImage);
            // On the QAT this stub drops the image of any item that has text, whereas the
            // ComponentOne ribbon's QAT shows the item's small image.
            if (small && Text.Length > 0)
            {
                img = null; // toolbars show the text only
            }
            int side = large ? 32 : 16;
            if (img != null && (img.Width > side || img.Height > side))
            {
                img = new Bitmap(img, side, side);
            }
            b.Font = Font ?? font;
            b.Text = Text + suffix;
            b.Image = img;
            b.Enabled = Enabled;
            b.UseVisualStyleBackColor = true;
            int w = MeasureWidth(b.Text, b.Font) + 14;
            if (large)
            {
                b.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
                b.Size = new Size(Math.Max(w, 44), 70);
            }
            else
            {
                b.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                b.ImageAlign = ContentAlignment.MiddleLeft;
                b.Size = new Size(Math.Max(w + (img != null ? 20 : 0), 24), 22);
            }
        }
    }

    public partial class RibbonButton : RibbonItem
    {
        public RibbonButton()
        {
        }

        public RibbonButton(string text) : this()
        {
            Text = text;
        }

        public RibbonButton(string text, Image smallImage) : this(text)
        {
            SmallImage = smallImage;
        }

        public string ShortcutKeyDisplayString { get; set; }

        internal override Control CreateView(Font font, bool small)
        {
            Button b = new RibbonViewButton();
            SetupButton(b, font, small, "");
            b.Click += delegate { PerformClick(); };
            return b;
        }
    }

    /// <summary>A button that keeps a pressed state; a click flips Pressed, then raises Click.</summary>
    public partial class RibbonToggleButton : RibbonButton
    {
        private bool pressed;

        public RibbonToggleButton()
        {
        }

        public RibbonToggleButton(string text) : base(text)
        {
        }

        public event EventHandler PressedChanged;

        public bool Pressed
        {
            get { return pressed; }
            set
            {
                if (pressed != value)
                {
                    pressed = value;
                    NotifyLayout();
                    PressedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Pressed = !Pressed;
            base.OnClick(e);
        }

        internal override Control CreateView(Font font, bool small)
        {
            CheckBox b = new RibbonViewCheckBox();
            b.Appearance = Appearance.Button;
            b.AutoCheck = false;
            b.Checked = pressed;
            SetupButton(b, font, small, "");
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.Click += delegate { PerformClick(); };
            return b;
        }
    }

    /// <summary>A button with a drop-down of items (buttons, toggles, nested split buttons, labels).</summary>
    public partial class RibbonSplitButton : RibbonButton
    {
        private ContextMenuStrip dropDown;

        public RibbonSplitButton()
        {
            Items = new RibbonItemCollection(this, null, false);
        }

        public RibbonSplitButton(string text) : this()
        {
            Text = text;
        }

        public RibbonSplitButton(string text, Image smallImage) : this(text)
        {
            SmallImage = smallImage;
        }

        public RibbonItemCollection Items { get; private set; }

        public RibbonItemCollection DropDownItems
        {
            get { return Items; }
        }

        /// <summary>Items changes do not change the ribbon's layout: the menu is built when it opens.</summary>
        internal override void OnChildrenChanged()
        {
        }

        public bool DroppedDown
        {
            get { return dropDown != null && dropDown.Visible; }
            set
            {
                if (value)
                {
                    ShowDropDown();
                }
                else if (dropDown != null)
                {
                    dropDown.Close();
                }
            }
        }

        internal void ShowDropDown()
        {
            if (!Enabled)
            {
                return;
            }
            if ((Control.ModifierKeys & Keys.Alt) != 0)
            {
                // Opened from an Alt shortcut: Mono fails on the Alt key-up while a drop-down has
                // the focus, so open it once Alt is up.
                Timer wait = new Timer();
                wait.Interval = 50;
                wait.Tick += delegate
                {
                    if ((Control.ModifierKeys & Keys.Alt) == 0)
                    {
                        wait.Dispose();
                        ShowDropDown();
                    }
                };
                wait.Start();
                return;
            }
            C1Ribbon ribbon = FindHost() as C1Ribbon;
            if (ribbon != null)
            {
                ribbon.EnsureBuilt();
            }
            if (dropDown != null)
            {
                dropDown.Dispose();
            }
            dropDown = new ContextMenuStrip();
            FillMenu(dropDown.Items, Items);
            Control anchor = LastView;
            if (anchor == null || anchor.IsDisposed || !anchor.IsHandleCreated || !anchor.Visible)
            {
                anchor = FindHost() as Control;
            }
            if (anchor != null && anchor.IsHandleCreated)
            {
                dropDown.Show(anchor, new Point(0, anchor.Height));
            }
        }

        internal static void FillMenu(ToolStripItemCollection menu, RibbonItemCollection items)
        {
            foreach (RibbonItem item in items)
            {
                if (!item.Visible)
                {
                    continue;
                }
                if (item is RibbonLabel && item.Text.Length == 0)
                {
                    menu.Add(new ToolStripSeparator());
                    continue;
                }
                if (item is RibbonLabel)
                {
                    menu.Add(new ToolStripLabel(item.Text));
                    continue;
                }
                ToolStripMenuItem mi = new ToolStripMenuItem(item.Text, item.SmallImage);
                mi.Enabled = item.Enabled;
                mi.ToolTipText = PlainText(item.ToolTip);
                if (item is RibbonToggleButton)
                {
                    mi.Checked = ((RibbonToggleButton)item).Pressed;
                }
                if (item is RibbonSplitButton)
                {
                    FillMenu(mi.DropDownItems, ((RibbonSplitButton)item).Items);
                }
                mi.Click += delegate { item.PerformClick(); };
                menu.Add(mi);
            }
        }

        internal override Control CreateView(Font font, bool small)
        {
            bool large = IsLarge(small);
            Panel p = new Panel();
            Button main = new RibbonViewButton();
            SetupButton(main, font, small, "");
            Button arrow = new RibbonViewButton();
            arrow.Font = main.Font;
            arrow.Text = "\u25BE";
            arrow.Enabled = Enabled;
            arrow.UseVisualStyleBackColor = true;
            if (large)
            {
                main.Height = 54;
                arrow.SetBounds(0, 54, main.Width, 16);
                p.Size = new Size(main.Width, 70);
            }
            else
            {
                arrow.SetBounds(main.Width, 0, 16, 22);
                p.Size = new Size(main.Width + 16, 22);
            }
            main.Click += delegate
            {
                if (HasClickHandlers)
                {
                    PerformClick();
                }
                else
                {
                    ShowDropDown();
                }
            };
            arrow.Click += delegate { ShowDropDown(); };
            p.Controls.Add(main);
            p.Controls.Add(arrow);
            return p;
        }
    }

    public partial class RibbonLabel : RibbonItem
    {
        public RibbonLabel()
        {
        }

        public RibbonLabel(string text) : this()
        {
            Text = text;
        }

        internal override Control CreateView(Font font, bool small)
        {
            Label l = new Label();
            l.Font = Font ?? font;
            l.Text = Text;
            l.Enabled = Enabled;
            l.TextAlign = ContentAlignment.MiddleLeft;
            l.Size = new Size(Math.Max(MeasureWidth(Text, l.Font) + 6, 6), 22);
            return l;
        }
    }
}

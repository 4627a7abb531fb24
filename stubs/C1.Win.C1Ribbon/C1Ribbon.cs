// Replacement for ComponentOne's Ribbon (C1.Win.C1Ribbon), written from this project's callers:
// the ribbon control (tab strip, quick-access toolbar, configuration toolbar, groups of the selected
// tab) and the status bar. Both rebuild their child controls after a change (once per message loop).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public partial class ToolTipSettings
    {
        private readonly System.Windows.Forms.ToolTip toolTip;

        internal ToolTipSettings(System.Windows.Forms.ToolTip toolTip)
        {
            this.toolTip = toolTip;
        }

        public bool IsBalloon
        {
            get { return toolTip.IsBalloon; }
            set { toolTip.IsBalloon = value; }
        }
    }

    /// <summary>The quick-access toolbar: ItemLinks refer to items that live in groups.</summary>
    public partial class RibbonQat : RibbonComponent
    {
        internal RibbonQat(IRibbonHost host)
        {
            RootHost = host;
            ItemLinks = new RibbonItemCollection(this, null, true);
        }

        public RibbonItemCollection ItemLinks { get; private set; }
    }

    /// <summary>The toolbar at the right of the tab strip.</summary>
    public partial class RibbonConfigToolBar : RibbonComponent
    {
        internal RibbonConfigToolBar(IRibbonHost host)
        {
            RootHost = host;
            Items = new RibbonItemCollection(this, null, false);
        }

        public RibbonItemCollection Items { get; private set; }
    }

    /// <summary>
    /// Base of the ribbon and the status bar: after a change (LayoutChanged) the child controls are
    /// rebuilt once per message loop; item controls that keep a value are moved, never disposed.
    /// </summary>
    public abstract partial class RibbonHostControl : Control, IRibbonHost, ISupportInitialize
    {
        private readonly List<Control> persistent = new List<Control>();
        private bool dirty = true;
        private bool pending;
        internal readonly System.Windows.Forms.ToolTip ToolTip = new System.Windows.Forms.ToolTip();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void IRibbonHost.LayoutChanged()
        {
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            dirty = true;
            if (IsHandleCreated && !pending && !IsDisposed)
            {
                pending = true;
                BeginInvoke(new MethodInvoker(EnsureBuilt));
            }
        }

        /// <summary>Rebuilds the child controls now if anything changed since the last build.</summary>
        internal void EnsureBuilt()
        {
            pending = false;
            if (dirty && IsHandleCreated && !IsDisposed)
            {
                dirty = false;
                SuspendLayout();
                Clear();
                Rebuild();
                ResumeLayout();
            }
        }

        internal abstract void Rebuild();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            EnsureBuilt();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        /// <summary>Detaches the persistent controls, then disposes every other child.</summary>
        private void Clear()
        {
            foreach (Control c in persistent)
            {
                if (c.Parent != null)
                {
                    c.Parent.Controls.Remove(c);
                }
            }
            persistent.Clear();
            ToolTip.RemoveAll();
            Control[] old = new Control[Controls.Count];
            Controls.CopyTo(old, 0);
            Controls.Clear();
            foreach (Control c in old)
            {
                c.Dispose();
            }
        }

        internal Control View(RibbonItem item, bool small)
        {
            Control v = item.Visible ? item.CreateView(Font, small) : null;
            if (v == null)
            {
                return null;
            }
            if (item.IsPersistentView)
            {
                if (v.Parent != null)
                {
                    v.Parent.Controls.Remove(v);
                }
                persistent.Add(v);
            }
            item.LastView = v;
            string tip = RibbonItem.PlainText(item.ToolTip);
            if (tip.Length > 0)
            {
                ToolTip.SetToolTip(v, tip);
                foreach (Control c in v.Controls)
                {
                    ToolTip.SetToolTip(c, tip);
                }
            }
            return v;
        }

        /// <summary>Adds the views of items in a row from x (rightToLeft: leftwards from x); returns the end.</summary>
        internal int PlaceRow(IEnumerable<RibbonItem> items, int x, bool rightToLeft)
        {
            foreach (RibbonItem item in items)
            {
                Control v = View(item, true);
                if (v != null)
                {
                    x -= rightToLeft ? v.Width : 0;
                    v.Location = new Point(x, Math.Max(0, (Math.Min(Height, 26) - v.Height) / 2));
                    v.Anchor = AnchorStyles.Top | (rightToLeft ? AnchorStyles.Right : AnchorStyles.Left);
                    Controls.Add(v);
                    x += rightToLeft ? -2 : v.Width + 2;
                }
            }
            return x;
        }
    }

    /// <summary>
    /// The ribbon: docked at the top, a row with the QAT and the configuration toolbar, a row of
    /// tab headers, and below them the visible groups of the selected tab with their visible items.
    /// </summary>
    public partial class C1Ribbon : RibbonHostControl
    {
        private const int StripHeight = 26;
        private const int ContentHeight = 74;
        private RibbonTab selectedTab;

        public C1Ribbon()
        {
            Tabs = new RibbonTabCollection(this);
            Qat = new RibbonQat(this);
            ConfigToolBar = new RibbonConfigToolBar(this);
            ToolTipSettings = new ToolTipSettings(ToolTip);
            Dock = DockStyle.Top;
            Height = 2 * StripHeight + ContentHeight + 22;
        }

        public event EventHandler SelectedTabChanged;

        public RibbonTabCollection Tabs { get; private set; }

        public RibbonQat Qat { get; private set; }

        public RibbonConfigToolBar ConfigToolBar { get; private set; }

        public ToolTipSettings ToolTipSettings { get; private set; }

        /// <summary>The selected tab; when none was chosen (or it left the ribbon), the first visible one.</summary>
        public RibbonTab SelectedTab
        {
            get
            {
                if (selectedTab == null || !Tabs.Contains(selectedTab))
                {
                    selectedTab = null;
                    foreach (RibbonTab t in Tabs)
                    {
                        if (t.Visible)
                        {
                            selectedTab = t;
                            break;
                        }
                    }
                    if (selectedTab == null && Tabs.Count > 0)
                    {
                        selectedTab = Tabs[0];
                    }
                }
                return selectedTab;
            }
            set
            {
                if (value == null || value == SelectedTab || !Tabs.Contains(value))
                {
                    return;
                }
                selectedTab = value;
                LayoutChanged();
                OnSelectedTabChanged(EventArgs.Empty);
            }
        }

        public int SelectedTabIndex
        {
            get { return Tabs.IndexOf(SelectedTab); }
            set
            {
                if (value >= 0 && value < Tabs.Count)
                {
                    SelectedTab = Tabs[value];
                }
            }
        }

        protected virtual void OnSelectedTabChanged(EventArgs e)
        {
            SelectedTabChanged?.Invoke(this, e);
        }

        internal override void Rebuild()
        {
            PlaceRow(Qat.ItemLinks, 2, false);
            List<RibbonItem> tools = new List<RibbonItem>(ConfigToolBar.Items);
            tools.Reverse();
            PlaceRow(tools, Width - 2, true);
            int x = 2;
            RibbonTab current = SelectedTab;
            foreach (RibbonTab tab in Tabs)
            {
                if (!tab.Visible)
                {
                    continue;
                }
                Button header = new RibbonViewButton();
                header.FlatStyle = FlatStyle.Flat;
                header.Text = tab.Text;
                header.Font = new Font(Font, tab == current ? FontStyle.Bold : FontStyle.Regular);
                header.BackColor = tab == current ? SystemColors.Window : SystemColors.Control;
                header.Size = new Size(RibbonItem.MeasureWidth(tab.Text, header.Font) + 20, StripHeight - 4);
                header.Click += delegate { SelectedTab = tab; };
                header.Location = new Point(x, StripHeight + 2);
                Controls.Add(header);
                x += header.Width + 2;
            }
            Panel area = new Panel();
            area.SetBounds(0, 2 * StripHeight, Width, Height - 2 * StripHeight);
            area.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            area.AutoScroll = true;
            Controls.Add(area);
            int gx = 2;
            if (current != null)
            {
                foreach (RibbonGroup group in current.Groups)
                {
                    if (group.Visible)
                    {
                        Control g = BuildGroup(group);
                        g.Location = new Point(gx, 0);
                        area.Controls.Add(g);
                        gx += g.Width + 3;
                    }
                }
            }
        }

        /// <summary>A bordered panel: the items in columns (small items three high, large ones full height), the caption below.</summary>
        private Control BuildGroup(RibbonGroup group)
        {
            Panel p = new Panel();
            p.BorderStyle = BorderStyle.FixedSingle;
            int x = 3, y = 2, colWidth = 0;
            foreach (RibbonItem item in group.Items)
            {
                Control v = View(item, false);
                if (v == null)
                {
                    continue;
                }
                if (y > 2 && y + v.Height > ContentHeight - 2)
                {
                    x += colWidth + 3;
                    y = 2;
                    colWidth = 0;
                }
                v.Location = new Point(x, y);
                p.Controls.Add(v);
                y += v.Height + 2;
                colWidth = Math.Max(colWidth, v.Width);
            }
            int width = x + colWidth + 3;
            Label caption = new Label();
            caption.Text = group.Text;
            caption.TextAlign = ContentAlignment.MiddleCenter;
            caption.ForeColor = SystemColors.GrayText;
            width = Math.Max(width, RibbonItem.MeasureWidth(group.Text, Font) + 10);
            caption.SetBounds(0, ContentHeight, width, 16);
            p.Controls.Add(caption);
            p.Size = new Size(width + 2, ContentHeight + 18);
            return p;
        }
    }

    /// <summary>A status bar docked at the bottom with items at the left and at the right.</summary>
    public partial class C1StatusBar : RibbonHostControl
    {
        private readonly RibbonConfigToolBar left;
        private readonly RibbonConfigToolBar right;

        public C1StatusBar()
        {
            left = new RibbonConfigToolBar(this);
            right = new RibbonConfigToolBar(this);
            Dock = DockStyle.Bottom;
            Height = 22;
        }

        public RibbonItemCollection LeftPaneItems
        {
            get { return left.Items; }
        }

        public RibbonItemCollection RightPaneItems
        {
            get { return right.Items; }
        }

        internal override void Rebuild()
        {
            PlaceRow(LeftPaneItems, 2, false);
            List<RibbonItem> items = new List<RibbonItem>(RightPaneItems);
            items.Reverse();
            PlaceRow(items, Width - 2, true);
        }
    }
}

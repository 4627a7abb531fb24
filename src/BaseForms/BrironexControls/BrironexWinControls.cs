// BrironexControls: the project's WinForms controls (label, group box, tab control and page, context menu,
// menu item, status bar, progress bar) and its pivot page on the C1.Win.Olap replacement.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.Olap;

namespace BrironexControls
{
    public class BrironexLabel : Label
    {
        public BrironexLabel()
        {
        }

        /// <summary>A label at (x, y) of the given size, added to the container so it is disposed with it.</summary>
        public BrironexLabel(IContainer container, int x, int y, int width, int height, string text, string name)
        {
            container?.Add(this);
            Location = new Point(x, y);
            Size = new Size(width, height);
            Text = text;
            Name = name;
        }
    }

    public class BrironexGroupBox : GroupBox
    {
    }

    public class BrironexTabControl : TabControl
    {
    }

    public class BrironexTabPage : TabPage
    {
        public BrironexTabPage()
        {
        }

        public BrironexTabPage(string text) : base(text)
        {
        }
    }

    public class BrironexContextMenuStrip : ContextMenuStrip
    {
        public BrironexContextMenuStrip(IContainer container, string name, int width, int height) : base(container)
        {
            Name = name;
            Size = new Size(width, height);
        }
    }

    public class BrironexToolStripMenuItem : ToolStripMenuItem
    {
        public BrironexToolStripMenuItem(string name, string text, int width, int height) : base(text)
        {
            Name = name;
            Size = new Size(width, height);
        }
    }

    public class BrironexStatusBar : C1StatusBar
    {
        public BrironexStatusBar(string name)
        {
            Name = name;
        }
    }

    public class BrironexProgressBar : ProgressBar
    {
        public BrironexProgressBar(IContainer container)
        {
            container?.Add(this);
        }
    }

    public class BrironexOLAPPage : C1OlapPage
    {
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrironexControls;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;

namespace BaseForms
{
    /// <summary>
    /// The base report window: the ribbon rbnBase (Home tab rtabHome with group rgbHome, quick-access toolbar
    /// rbnqatBase, configuration toolbar rbnConfigToolBar) at the top and the group box gbBase filling the rest,
    /// which hosts the grid, pivot, preview or chart. The window's place is kept per form and caption
    /// (SetFormPosition) and given back when it opens again.
    /// </summary>
    public class frmBaseC1Form : Form
    {
        private const string PositionFileName = "FormPositions.txt";

        protected internal BrironexRibbon rbnBase;
        protected internal RibbonTab rtabHome;
        protected internal RibbonGroup rgbHome;
        protected internal RibbonQat rbnqatBase;
        protected internal RibbonConfigToolBar rbnConfigToolBar;
        protected internal GroupBox gbBase;
        protected internal C1SizerLight slBase;

        /// <summary>Whether the window offers image upload; the reports switch it off.</summary>
        public bool IsUploadImage = true;
        /// <summary>Set once DisposeObjects has run (the window is closing).</summary>
        public bool IsDisposing;
        /// <summary>The help topic of the window (the form's name unless a report sets its own).</summary>
        public string HelpFormName = "";
        /// <summary>The party kind of the report ('C' customer, 'V' vendor …) for scheduled mail.</summary>
        public string PartyFlag = "";

        public frmBaseC1Form()
        {
            SuspendLayout();
            rbnBase = new BrironexRibbon();
            rbnBase.Name = "rbnBase";
            rtabHome = new RibbonTab("&1.Home");
            rtabHome.Name = "rtabHome";
            rgbHome = new RibbonGroup("Home");
            rgbHome.Name = "rgbHome";
            rtabHome.Groups.Add(rgbHome);
            rbnBase.Tabs.Add(rtabHome);
            rbnqatBase = rbnBase.Qat;
            rbnConfigToolBar = rbnBase.ConfigToolBar;

            gbBase = new GroupBox();
            gbBase.Name = "gbBase";
            gbBase.Dock = DockStyle.Fill;
            gbBase.Text = "";

            slBase = new C1SizerLight();

            // gbBase in front, so the ribbon docks first and the box fills what is left.
            Controls.Add(gbBase);
            Controls.Add(rbnBase);
            KeyPreview = true;
            Name = "frmBaseC1Form";
            ClientSize = new Size(1010, 650);
            ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BaseInformation();
            RestoreFormPosition();
        }

        /// <summary>Sets what the window tells about itself; the base names its help topic after the form.</summary>
        public virtual void BaseInformation()
        {
            if (string.IsNullOrEmpty(HelpFormName))
            {
                HelpFormName = Name;
            }
        }

        /// <summary>Releases what the window holds when it closes; the base marks the window as disposing.</summary>
        public virtual void DisposeObjects()
        {
            IsDisposing = true;
        }

        /// <summary>Find on the window's data; the report forms override it.</summary>
        public virtual void FindData(object sender, EventArgs e)
        {
        }

        /// <summary>Closes the window.</summary>
        public void BaseExit()
        {
            Close();
        }

        /// <summary>Keeps the window's position and size for the next time this form (with this caption) opens.</summary>
        public void SetFormPosition()
        {
            Rectangle lvBounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            Dictionary<string, string> lvAll = ReadPositions();
            lvAll[PositionKey] = lvBounds.X + "," + lvBounds.Y + "," + lvBounds.Width + "," + lvBounds.Height;
            try
            {
                List<string> lvLines = new List<string>();
                foreach (KeyValuePair<string, string> lvEntry in lvAll)
                {
                    lvLines.Add(lvEntry.Key + "\t" + lvEntry.Value);
                }
                File.WriteAllLines(PositionFile, lvLines.ToArray());
            }
            catch (Exception ex)
            {
                // The place is a convenience: a settings file that cannot be written is only reported.
                Console.Error.WriteLine("SetFormPosition: " + ex.Message);
            }
        }

        private void RestoreFormPosition()
        {
            string lvValue;
            if (!ReadPositions().TryGetValue(PositionKey, out lvValue))
            {
                return;
            }
            string[] lvParts = lvValue.Split(',');
            int lvX, lvY, lvWidth, lvHeight;
            if (lvParts.Length != 4 || !int.TryParse(lvParts[0], out lvX) || !int.TryParse(lvParts[1], out lvY)
                || !int.TryParse(lvParts[2], out lvWidth) || !int.TryParse(lvParts[3], out lvHeight) || lvWidth <= 0 || lvHeight <= 0)
            {
                return;
            }
            Rectangle lvBounds = new Rectangle(lvX, lvY, lvWidth, lvHeight);
            // Only a place that is still on a screen is given back.
            foreach (Screen lvScreen in Screen.AllScreens)
            {
                if (lvScreen.WorkingArea.IntersectsWith(lvBounds))
                {
                    StartPosition = FormStartPosition.Manual;
                    Bounds = lvBounds;
                    return;
                }
            }
        }

        private string PositionKey
        {
            get { return (Name + "|" + Text).Replace("\t", " ").Replace("\r", " ").Replace("\n", " "); }
        }

        /// <summary>The settings file: in the user's application data, else beside the executable.</summary>
        private static string PositionFile
        {
            get
            {
                string lvFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (string.IsNullOrEmpty(lvFolder))
                {
                    return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PositionFileName);
                }
                lvFolder = Path.Combine(lvFolder, "Trekker07");
                Directory.CreateDirectory(lvFolder);
                return Path.Combine(lvFolder, PositionFileName);
            }
        }

        private static Dictionary<string, string> ReadPositions()
        {
            Dictionary<string, string> lvAll = new Dictionary<string, string>();
            try
            {
                string lvFile = PositionFile;
                if (File.Exists(lvFile))
                {
                    foreach (string lvLine in File.ReadAllLines(lvFile))
                    {
                        int lvTab = lvLine.LastIndexOf('\t');
                        if (lvTab > 0)
                        {
                            lvAll[lvLine.Substring(0, lvTab)] = lvLine.Substring(lvTab + 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Form positions: " + ex.Message);
            }
            return lvAll;
        }
    }
}

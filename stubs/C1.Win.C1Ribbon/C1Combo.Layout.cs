// Replacement for ComponentOne's C1Combo (C1.Win.C1List), written from this project's callers: reading back
// the layout that SaveLayout writes.
using System;
using System.IO;
using System.Xml;

namespace C1.Win.C1List
{
    public partial class C1Combo
    {
        /// <summary>Applies a layout written by SaveLayout: each named column's visibility and width.</summary>
        public void LoadLayout(Stream stream)
        {
            XmlDocument layout = new XmlDocument();
            layout.Load(stream);
            foreach (XmlElement column in layout.SelectNodes("/Layout/Column"))
            {
                C1DisplayColumn shown = Splits[0].DisplayColumns[column.GetAttribute("Name")];
                if (shown != null)
                {
                    shown.Visible = column.GetAttribute("Visible") == "1";
                    shown.Width = Convert.ToInt32(column.GetAttribute("Width"));
                }
            }
        }
    }
}

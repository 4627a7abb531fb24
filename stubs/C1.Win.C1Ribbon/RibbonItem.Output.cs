// Replacement for ComponentOne's Ribbon (C1.Win.C1Ribbon), written from this project's callers:
// the buttons that show ribbon items. Like the ribbon's items they take no focus when clicked, so the
// form's ActiveControl stays the grid the user chose (the exports and print template act on it).
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    internal class RibbonViewButton : Button
    {
        public RibbonViewButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }

    internal class RibbonViewCheckBox : CheckBox
    {
        public RibbonViewCheckBox()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}

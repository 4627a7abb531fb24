using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// A tick list over the first table of a DataSet. On OK the list, with its bool column CheckIt, becomes the
    /// static dsList (callers take Select("CheckIt=True")); Cancel leaves dsList as it was. A list passed in with
    /// a CheckIt column opens with those ticks.
    /// </summary>
    public class frmMultiSelectionBase : Form
    {
        /// <summary>The last list confirmed with OK (never null).</summary>
        public static DataSet dsList = new DataSet();

        private readonly DataSet dsWork;
        private readonly CheckListGrid dgvList;

        /// <param name="ds">The list (Tables[0]); not changed itself.</param>
        /// <param name="captionList">Rows of { field, caption, width } to show.</param>
        /// <param name="listName">The list's name, shown as the title.</param>
        public frmMultiSelectionBase(DataSet ds, string[,] captionList, string listName, int width, int height, Point location)
        {
            dsWork = ds.Copy();
            if (dsWork.Tables.Count == 0)
            {
                dsWork.Tables.Add();
            }
            Name = "frmMultiSelectionBase";
            Text = listName;
            StartPosition = FormStartPosition.Manual;
            Location = location;
            Size = new Size(width, height);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            dgvList = new CheckListGrid();
            dgvList.Bind(dsWork.Tables[0], captionList);
            Controls.Add(dgvList);
            Controls.Add(CheckListGrid.Buttons(this, dgvList, () => dsList = dsWork));
        }
    }
}

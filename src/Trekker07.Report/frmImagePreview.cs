using System.Drawing;
using System.Windows.Forms;

namespace ReportBase
{
    /// <summary>
    /// Shows the stored image of a grid's ImageID cell (a double-click on that column).
    /// </summary>
    public class frmImagePreview : Form
    {
        public frmImagePreview(long imageId)
        {
            PictureBox picImage = new PictureBox();
            picImage.Dock = DockStyle.Fill;
            picImage.SizeMode = PictureBoxSizeMode.Zoom;
            picImage.Image = BaseForms.UIGeneral.LoadImage(imageId, false);
            this.Controls.Add(picImage);
            this.Text = "Image Preview";
            this.ClientSize = new Size(500, 400);
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace TELLAVEL.EditorX.UI
{
    /// <summary>
    /// Captions of the editor's menu items.
    /// </summary>
    public static class ConstantStrings
    {
        public const string UnlinkImage = "Unlink Image";
        public const string DeleteImage = "Delete Image";
    }

    public static class UIConstants
    {
        /// <summary>
        /// Shows an image at its own size in a dialog; nothing happens for a null image.
        /// </summary>
        public static void ShowImage(Image image)
        {
            if (image == null)
            {
                return;
            }
            using (Form form = new Form())
            {
                PictureBox pictureBox = new PictureBox();
                pictureBox.Dock = DockStyle.Fill;
                pictureBox.Image = image;
                pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
                form.AutoScroll = true;
                form.ClientSize = image.Size;
                form.Controls.Add(pictureBox);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "Snap Image";
                form.ShowDialog();
            }
        }
    }
}

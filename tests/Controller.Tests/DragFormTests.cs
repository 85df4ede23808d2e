/*
 * Checks that frmItemDrag shows the label text it is given and sizes itself around its first
 * control, a label: 10 pixels wider and 1 pixel taller.
 */
using TELLAVEL.EditorX.Controller;
using System.Windows.Forms;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    public class DragFormTests
    {
        [Fact]
        public void DragFormFollowsItsLabel()
        {
            using (var form = new frmItemDrag())
            {
                form.LabelText = "Open Window";
                Assert.Equal("Open Window", form.LabelText);
                Label label = (Label)form.Controls[0];
                Assert.Equal(label.Width + 10, form.Width);
                Assert.Equal(label.Height + 1, form.Height);
            }
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using TA.CustomControls;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    public class CustomControlTests
    {
        [Fact]
        public void FormWithEachControlOpens()
        {
            using (var form = new Form())
            {
                var panel = new AAPanel { InnerPanelColor = Color.White, OuterBorderColor = Color.Gray, IsRoundedPanel = true, XPosition = 3, YPosition = 3, Dock = DockStyle.Fill };
                var label = new AALabel { Text = "Find What:" };
                var box = new AATextBox { EnableF2Support = true, ToolTip = "text", Top = 20 };
                panel.Controls.AddRange(new Control[] { label, box, new AACheckBox { Top = 45 }, new AACommandButton { ButtonText = "Go", Top = 70 } });
                form.Controls.Add(panel);
                form.Show();
                Application.DoEvents();
                Assert.True(panel.Visible && box.Visible);

                label.DoNotChangeFont = true;
                Font font = label.Font;
                label.Font = new Font(FontFamily.GenericSerif, 20f);
                Assert.Same(font, label.Font);
            }
        }

        [Fact]
        public void CommandButtonIgnoresClicksWhileButtonDisabled()
        {
            using (var form = new Form())
            {
                var button = new AACommandButton { ButtonEnabled = false, ButtonText = "Find Next" };
                int clicks = 0;
                button.OnButtonClick += (s, e) => clicks++;
                form.Controls.Add(button);
                form.Show();

                button.PerformClick();
                Assert.Equal(0, clicks);
                Assert.True(button.Enabled);
                Assert.Equal(SystemColors.GrayText, button.ForeColor);

                button.ButtonEnabled = true;
                button.PerformClick();
                Assert.Equal(1, clicks);
                Assert.NotEqual(SystemColors.GrayText, button.ForeColor);
            }
        }
    }
}

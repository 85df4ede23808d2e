/*
 * Tests that exercise the editor's custom controls and command dialogs on real WinForms forms.
 * They check that the panel, label, text box, check box and button can be shown together, and that
 * a label can refuse a font change. They also check that a command button suppresses clicks while
 * marked disabled, that the command dialog writes edits back, how Window adds a task's windows,
 * and what F2Support offers in a variable combo box.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using Automation.Core.TaskModel.VariableModel;
using TELLAVEL.CustomControls;
using TA.CustomControls;
using TELLAVEL.EditorX.UI;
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
                // Lets the shown form process its pending messages before visibility is asserted.
                Application.DoEvents();
                Assert.True(panel.Visible && box.Visible);

                // With DoNotChangeFont set, assigning a new Font is ignored, so the label keeps
                // the very same Font object.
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

                // While ButtonEnabled is false, no OnButtonClick is raised. The control itself
                // stays Enabled and only its text turns GrayText.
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
    
        /// <summary>
        /// Builds a Window Open command with an empty text Title, a false boolean Wait and an empty
        /// WindowScope. The dialog test expects its first text box and first check box to edit
        /// Title and Wait.
        /// </summary>
        private static Command OpenWindow(Task task)
        {
            var command = new Command(task, "Window", "Open");
            command.Parameters.Add(new Parameter("Title", "Title", BaseObjectsTypes.None, ""));
            command.Parameters.Add(new Parameter("Wait", "Wait", BaseObjectsTypes.Boolean, false));
            command.Parameters.Add(new Parameter("WindowScope", "WindowScope", BaseObjectsTypes.windowId, ""));
            return command;
        }

        [Fact]
        public void CommandDialogWritesEditedValuesBackOnOk()
        {
            Command command = OpenWindow(new Task());
            using (var ui = new BaseCommandUI(command))
            {
                // The edits and the OK click run in Shown, because ShowUI does not return until
                // the dialog closes.
                ui.Shown += (s, e) =>
                {
                    // The editors are looked up among the children of the dialog's first control.
                    Control[] editors = ui.Controls[0].Controls.Cast<Control>().ToArray();
                    editors.OfType<TextBox>().First().Text = "Notepad";
                    editors.OfType<CheckBox>().First().Checked = true;
                    ((Button)ui.AcceptButton).PerformClick();
                };
                Assert.Equal(DialogResult.OK, ui.ShowUI());
            }
            Assert.Equal("Notepad", command.GetParameter("Title"));
            Assert.Equal(true, command.GetParameter("Wait"));
        }

        [Fact]
        public void ChosenWindowIsAddedToTheTaskOnceAndATypedTitleKeepsItsClass()
        {
            var task = new Task();
            Command first = OpenWindow(task), second = OpenWindow(task);
            var window = new Window();
            var classes = new System.Collections.Generic.List<string> { "Notepad" };
            // The first command's WindowScope is empty, so there is no current window yet.
            Assert.Null(window.GetCurrentWinStructure(first, false));
            // Both commands choose index 0 with class Notepad, so the same window is found again.
            // The second command gets indicator 1 and the task holds a single window.
            window.SetWindowIndicator(first, "Untitled - Notepad", false, new[] { "Untitled - Notepad" }, 0, classes, -1);
            window.SetWindowIndicator(second, "Untitled - Notepad", false, new[] { "Untitled - Notepad" }, 0, classes, -1);
            Assert.Equal("1", second.GetParameter("WindowScope").ToString());
            Assert.Single(task.Windows.Items);

            // Re-reading the first command makes its Notepad window current. The typed title
            // "Notes" (selectedIndex -1) therefore keeps class Notepad and becomes a second window
            // with indicator 2.
            Assert.Equal("Notepad", window.GetCurrentWinStructure(first, false).ClassName);
            window.SetWindowIndicator(first, "Notes", false, new[] { "Untitled - Notepad" }, -1, classes, -1);
            Assert.Equal("2", first.GetParameter("WindowScope").ToString());
            Assert.Equal("Notepad", task.Windows.Items[1].ClassName);
        }
    
        [Fact]
        public void VariableListOffersTheKindsAskedFor()
        {
            var task = new Task();
            task.Variables.Add(new Variable("b", Variable.Types.Value, "1"));
            task.Variables.Add(new Variable("a", Variable.Types.List, "x"));
            task.Variables.Add(new Variable("c", Variable.Types.Array, ""));
            var command = new Command(task, "Window", "Open");
            var combo = new ComboBox();

            // Only the value variable b and the list variable a are offered, not the array c. They
            // are wrapped in dollar signs, a comes before b even though it was added after it, and
            // the current value $b$ is selected.
            F2Support.FillVariableCombo(command, combo, "$b$", true, true, false, false, true, true);
            Assert.Equal(new[] { "$a$", "$b$" }, combo.Items.Cast<string>());
            Assert.Equal("$b$", combo.SelectedItem);

            // The flag is static and shared, so it is set back to true right after the call.
            F2Support.isReadFromTextFile = false;
            F2Support.FillVariableCombo(command, combo, "c", false, true, true, true, false, false);
            F2Support.isReadFromTextFile = true;
            // The second call lists c without dollar signs first, followed by every system
            // variable of every category.
            Assert.Equal("c", combo.Items[0]);
            Assert.Equal(1 + global::Automation.Core.SystemVariables.Manager.Categories.Sum(k => k.Variables.Count), combo.Items.Count);
        }
    }
}

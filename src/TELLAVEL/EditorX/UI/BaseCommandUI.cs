/*
 * A dialog built in code, either around a SaveFile control or from a command's visible parameters.
 * For a command, each parameter gets a label and an editor chosen by CreateEditor, stacked top to
 * bottom in body. Build then adds OK and Cancel below body and sizes the form to fit. On OK, the
 * SaveFile first checks its fields, then ReadEditor turns each editor back into a parameter value,
 * and only then does the dialog close with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;

namespace TELLAVEL.EditorX.UI
{
    /// <summary>
    /// The dialog that edits one command's visible parameters (ShowUI), or that hosts the save
    /// fields (ShowSaveDialog). OK writes the edited values back into the command.
    /// </summary>
    public class BaseCommandUI : Form
    {
        /// <summary>
        /// Null for the command dialog, which skips validation.
        /// </summary>
        private readonly SaveFile saveFile;
        /// <summary>
        /// Holds only the visible parameters, and OkClick writes back exactly these.
        /// </summary>
        private readonly Dictionary<IParameter, Control> editors = new Dictionary<IParameter, Control>();
        private readonly Panel body = new Panel();

        public BaseCommandUI(SaveFile saveFile)
        {
            this.saveFile = saveFile;
            // The body takes the SaveFile's own size, 360 by 200, before Build sizes the form from
            // it.
            this.body.Size = saveFile.Size;
            saveFile.Dock = DockStyle.Fill;
            this.body.Controls.Add(saveFile);
            this.Build();
        }

        public BaseCommandUI(ICommand command)
        {
            this.Text = Routines.GetActionName(command.Group, command.Name);
            // Each row starts 6 px below the previous editor, so a 60 px memo box at top 8 puts
            // the next row at 74.
            int top = 8;
            foreach (IParameter parameter in command.Parameters)
            {
                if (!parameter.Visible)
                    continue;
                Control editor = CreateEditor(parameter);
                Label label = new Label { Text = string.IsNullOrEmpty(parameter.Caption) ? parameter.Name : parameter.Caption };
                label.SetBounds(8, top + 3, 130, 18);
                editor.SetBounds(140, top, 240, editor.Height);
                this.body.Controls.Add(label);
                this.body.Controls.Add(editor);
                this.editors.Add(parameter, editor);
                top += editor.Height + 6;
            }
            // The body height is the next free top plus 4 px.
            this.body.Size = new Size(390, top + 4);
            this.Build();
        }

        public DialogResult ShowSaveDialog(string title)
        {
            this.Text = title;
            return this.ShowDialog();
        }

        public DialogResult ShowUI()
        {
            return this.ShowDialog();
        }

        /// <summary>
        /// The new commands the dialog made for the function group.name. This dialog edits the
        /// command in place and makes none, so the array is empty.
        /// </summary>
        public ICommand[] GetIcmdArray(string group, string name)
        {
            return new ICommand[0];
        }

        private static Control CreateEditor(IParameter parameter)
        {
            // Boolean is checked first, so a Boolean parameter gets a check box even if it has
            // enum values.
            Dictionary<string, string> values = parameter.GetEnumValues(false);
            if (parameter.Type == BaseObjectsTypes.Boolean)
            {
                return new CheckBox { Checked = parameter.Value is bool && (bool)parameter.Value };
            }
            if (values != null)
            {
                ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (KeyValuePair<string, string> item in values)
                {
                    combo.Items.Add(item.Value);
                    // The list shows display texts but matches on keys. When no key equals the
                    // current value, nothing is selected.
                    if (parameter.Value != null && item.Key == parameter.Value.ToString())
                        combo.SelectedIndex = combo.Items.Count - 1;
                }
                return combo;
            }
            TextBox box = new TextBox { Multiline = parameter.Memo, Text = Convert.ToString(parameter.Value) };
            if (parameter.Memo)
                box.Height = 60;
            return box;
        }

        private void Build()
        {
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += new EventHandler(this.OkClick);
            this.body.Location = new Point(0, 0);
            // The 36 px strip below body holds the buttons. With a 390 px body, OK sits at x 220
            // and Cancel at x 304, ending 11 px from the edge.
            this.ClientSize = new Size(this.body.Width, this.body.Height + 36);
            ok.SetBounds(this.ClientSize.Width - 170, this.body.Height + 6, 75, 23);
            cancel.SetBounds(this.ClientSize.Width - 86, this.body.Height + 6, 75, 23);
            this.Controls.AddRange(new Control[] { this.body, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private void OkClick(object sender, EventArgs e)
        {
            // A failed check returns without setting DialogResult, so the dialog stays open with
            // the user's edits.
            if (this.saveFile != null && !this.saveFile.ValidateInput())
                return;
            foreach (KeyValuePair<IParameter, Control> pair in this.editors)
            {
                pair.Key.Value = ReadEditor(pair.Key, pair.Value);
            }
            this.DialogResult = DialogResult.OK;
        }

        private static object ReadEditor(IParameter parameter, Control editor)
        {
            CheckBox check = editor as CheckBox;
            if (check != null)
                return check.Checked;
            ComboBox combo = editor as ComboBox;
            // Anything that is not a check box or combo box is a text box, whose value comes back
            // as a string whatever the parameter's type.
            if (combo == null)
                return editor.Text;
            // Maps the chosen display text back to its key. With nothing selected or no match, the
            // old value is kept.
            foreach (KeyValuePair<string, string> item in parameter.GetEnumValues(false))
            {
                if (item.Value == (string)combo.SelectedItem)
                    return item.Key;
            }
            return parameter.Value;
        }
    }
}

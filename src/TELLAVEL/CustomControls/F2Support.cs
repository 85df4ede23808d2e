using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.VariableModel;
using SystemVariableManager = Automation.Core.SystemVariables.Manager;

namespace TELLAVEL.CustomControls
{
    /// <summary>
    /// The F2 variable picker: offers the variables of a command's task (of the kinds asked
    /// for) and the system variables, and keeps the one the user picks in SelectedVariable.
    /// </summary>
    public static class F2Support
    {
        /// <summary>The variable picked last, as the text writes it; "" when none was picked.</summary>
        public static string SelectedVariable = string.Empty;

        /// <summary>While false, list variables (whose values may come from a text file) are not offered.</summary>
        public static bool isReadFromTextFile = true;

        /// <summary>
        /// Set by callers while the value field takes special characters; the picker offers the
        /// same variables either way.
        /// </summary>
        public static bool isSpecialCharacter;

        /// <summary>
        /// Shows the picker with the kinds of variables the flags ask for, each shown with its
        /// value when showValues is set, sorted by name when sorted is set, written as $name$ when
        /// withDollars is set. The picked variable goes to SelectedVariable and, when target is
        /// given, into target's text at its caret.
        /// </summary>
        public static void ShowVaribleSelector(Control target, ICommand command, bool valueVariables, bool listVariables, bool arrayVariables, bool systemVariables, bool showValues, bool sorted, bool withDollars)
        {
            List<string> names = GetVariables(command, valueVariables, listVariables, arrayVariables, systemVariables, sorted, withDollars);
            SelectedVariable = Pick(names, showValues ? command : null, null);
            if (target == null || SelectedVariable.Length == 0)
                return;
            TextBoxBase box = target as TextBoxBase;
            if (box != null)
                box.SelectedText = SelectedVariable;
            else
                target.Text += SelectedVariable;
        }

        /// <summary>
        /// Fills combo with the variables the flags ask for and selects selectedText; with no
        /// combo the picker is shown instead, selectedText preselected, and its choice goes to
        /// SelectedVariable.
        /// </summary>
        public static void FillVariableCombo(ICommand command, ComboBox combo, string selectedText, bool valueVariables, bool listVariables, bool arrayVariables, bool systemVariables, bool sorted, bool withDollars)
        {
            List<string> names = GetVariables(command, valueVariables, listVariables, arrayVariables, systemVariables, sorted, withDollars);
            if (combo == null)
            {
                SelectedVariable = Pick(names, null, selectedText);
                return;
            }
            combo.Items.Clear();
            combo.Items.AddRange(names.ToArray());
            combo.SelectedIndex = names.IndexOf(selectedText);
        }

        private static List<string> GetVariables(ICommand command, bool value, bool list, bool array, bool system, bool sorted, bool withDollars)
        {
            List<string> names = new List<string>();
            if (command != null && command.ParentTask != null)
            {
                foreach (IVariable variable in command.ParentTask.Variables)
                {
                    if ((variable.Type == Variable.Types.Value && value) || (variable.Type == Variable.Types.List && list && isReadFromTextFile)
                        || (variable.Type == Variable.Types.Array && array))
                        names.Add(variable.Name);
                }
            }
            if (system)
            {
                foreach (Automation.Core.SystemVariables.Category category in SystemVariableManager.Categories)
                    foreach (Automation.Core.SystemVariables.SystemVariable variable in category.Variables)
                        names.Add(variable.Name);
            }
            if (sorted)
                names.Sort(System.StringComparer.OrdinalIgnoreCase);
            if (withDollars)
                names = names.ConvertAll(name => "$" + name + "$");
            return names;
        }

        /// <summary>The name the user picks from names; "" when the picker is cancelled.</summary>
        private static string Pick(List<string> names, ICommand valuesOf, string selected)
        {
            using (Form form = new Form())
            {
                ListView view = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
                view.Columns.Add("Variable", 180);
                if (valuesOf != null)
                    view.Columns.Add("Value", 180);
                foreach (string name in names)
                {
                    ListViewItem item = view.Items.Add(name);
                    IVariable variable = valuesOf == null ? null : valuesOf.ParentTask.Variables[name.Trim('$')];
                    if (valuesOf != null)
                        item.SubItems.Add(variable == null ? string.Empty : variable.Value);
                    item.Selected = name == selected;
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
                buttons.Controls.AddRange(new Control[] { ok, cancel });
                view.ItemActivate += (sender, e) => form.DialogResult = DialogResult.OK;
                form.Controls.AddRange(new Control[] { view, buttons });
                form.Text = "Select a variable";
                form.ClientSize = new Size(valuesOf == null ? 220 : 400, 300);
                form.StartPosition = FormStartPosition.CenterParent;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || view.SelectedItems.Count == 0)
                    return string.Empty;
                return view.SelectedItems[0].Text;
            }
        }
    }
}

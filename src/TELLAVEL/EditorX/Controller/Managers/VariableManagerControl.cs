/*
 * Shows a task's variables as checkable rows and keeps a case-insensitive watch list (name to
 * ticked) apart from the variables, so ticks survive every refill of the rows. Add, edit and
 * delete go through a small modal dialog and change the task's variables. They then refill the
 * rows and raise OnVariableManagerUpdated. Ticking a row updates the watch list and hands it to
 * OnTViewerVariableManagerWatchUpdated. MyTask must be set before FillVariables shows anything or
 * any change is accepted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.VariableModel;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Lists the variables of a task (name, type, value), adds, edits and removes them, and lets
    /// the user tick the variables to watch while debugging.
    /// </summary>
    public class VariableManagerControl : UserControl
    {
        public delegate void VariableManagerUpdated();
        public delegate void TViewerVariableManagerWatchUpdated(Dictionary<string, bool> items);
        public delegate void VariableViewChange(int index);

        public event VariableManagerUpdated OnVariableManagerUpdated;
        public event TViewerVariableManagerWatchUpdated OnTViewerVariableManagerWatchUpdated;
        public event VariableViewChange OnVariableViewChange;

        private readonly ListView list = new ListView();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        /// <summary>
        /// OrdinalIgnoreCase makes "Count" and "count" one entry. Deleting a variable does not
        /// remove its name from this dictionary.
        /// </summary>
        private Dictionary<string, bool> watchList = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set while FillVariables adds rows, so the ItemChecked events raised by setting Checked
        /// on new rows neither rewrite the watch list nor notify listeners.
        /// </summary>
        private bool filling;

        public VariableManagerControl()
        {
            ManagerHeader header = new ManagerHeader("Variable Manager", "Error Manager", "Avatar Repository");
            // The header's selected index is passed on unchanged; the host decides what each index
            // opens.
            header.ViewSelected += delegate(int index) { if (OnVariableViewChange != null) OnVariableViewChange(index); };
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.CheckBoxes = true;
            list.HideSelection = false;
            list.Columns.Add("Name", 90);
            list.Columns.Add("Type", 50);
            list.Columns.Add("Value", 90);
            list.ItemChecked += OnItemChecked;
            // Double-clicking edits too, which is why EditVariable checks LockMenuItems itself: a
            // double-click is not a menu item and is not disabled by the lock.
            list.DoubleClick += delegate { EditVariable(); };
            menu.Items.Add("Add", null, delegate { AddVariable(); });
            menu.Items.Add("Edit", null, delegate { EditVariable(); });
            menu.Items.Add("Delete", null, delegate { DeleteVariables(); });
            list.ContextMenuStrip = menu;
            Width = 240;
            Controls.Add(list);
            Controls.Add(header);
        }

        public ITask MyTask { get; set; }

        /// <summary>While set, the add, edit and delete items of the menu are off.</summary>
        public bool LockMenuItems
        {
            // Reads only the first item; the setter gives every item the same state, so one item
            // tells the whole menu's state.
            get { return !menu.Items[0].Enabled; }
            set
            {
                foreach (ToolStripItem item in menu.Items)
                    item.Enabled = !value;
            }
        }

        /// <summary>Refills the list from MyTask's variables, ticking the watched ones.</summary>
        public void FillVariables()
        {
            filling = true;
            list.BeginUpdate();
            list.Items.Clear();
            if (MyTask != null && MyTask.Variables != null)
            {
                foreach (IVariable variable in MyTask.Variables)
                {
                    ListViewItem item = new ListViewItem(new string[] { variable.Name, variable.Type.ToString(), variable.Value });
                    bool watched;
                    // A row is ticked only when the watch list has its name with true; a missing
                    // name leaves it unticked.
                    item.Checked = watchList.TryGetValue(variable.Name, out watched) && watched;
                    // The row's Tag holds the variable object itself, which edit and delete read
                    // back.
                    item.Tag = variable;
                    list.Items.Add(item);
                }
            }
            list.EndUpdate();
            filling = false;
        }

        /// <summary>Takes the watched names (name to watched) and ticks them in the list.</summary>
        public void SetWatchList(Dictionary<string, bool> items)
        {
            // A fresh dictionary is built from items, so later changes to the caller's dictionary
            // do not reach this control and the comparer stays case-insensitive; null clears every
            // tick.
            watchList = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            if (items != null)
            {
                foreach (KeyValuePair<string, bool> item in items)
                    watchList[item.Key] = item.Value;
            }
            FillVariables();
        }

        /// <summary>Adds a variable to the task; a name the task already has is refused.</summary>
        public bool AddVariable(string name, Variable.Types type, string value)
        {
            // Refused when no task is set, the name is null or empty, or the task's variables
            // already return an entry for the name.
            if (MyTask == null || string.IsNullOrEmpty(name) || MyTask.Variables[name] != null)
                return false;
            MyTask.Variables.Add(new Variable(name, type, value));
            Updated();
            return true;
        }

        private void AddVariable()
        {
            Variable variable = new Variable();
            // A cancelled dialog or a blank name adds nothing; a confirmed variable that
            // AddVariable refuses shows the message.
            if (ShowVariableDialog(variable) && !AddVariable(variable.Name, variable.Type, variable.Value))
                MessageBox.Show("A variable named " + variable.Name + " already exists.");
        }

        private void EditVariable()
        {
            if (list.SelectedItems.Count == 0 || LockMenuItems)
                return;
            // Only the first selected row is edited. The dialog writes straight into the variable
            // object held in the Tag, so Updated only has to refill the rows and notify.
            IVariable variable = (IVariable)list.SelectedItems[0].Tag;
            if (ShowVariableDialog(variable))
                Updated();
        }

        private void DeleteVariables()
        {
            if (MyTask == null || list.SelectedItems.Count == 0)
                return;
            // The selected variables are gathered first, then a new collection of all the others
            // replaces MyTask.Variables, matched by the default equality of the variable objects.
            // Example: variables a, b, c with b selected leave a new collection holding a and c.
            List<IVariable> removed = new List<IVariable>();
            foreach (ListViewItem item in list.SelectedItems)
                removed.Add((IVariable)item.Tag);
            VariableCollection kept = new VariableCollection();
            foreach (IVariable variable in MyTask.Variables)
            {
                if (!removed.Contains(variable))
                    kept.Add(variable);
            }
            MyTask.Variables = kept;
            Updated();
        }

        private void Updated()
        {
            // Refills before raising the event, so listeners find the rows already current.
            FillVariables();
            if (OnVariableManagerUpdated != null)
                OnVariableManagerUpdated();
        }

        private void OnItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (filling)
                return;
            // Column one holds the variable name, so the tick is stored under that name. Listeners
            // receive this control's own dictionary, not a copy.
            watchList[e.Item.Text] = e.Item.Checked;
            if (OnTViewerVariableManagerWatchUpdated != null)
                OnTViewerVariableManagerWatchUpdated(watchList);
        }

        /// <summary>Asks for the name, type and value of a variable; true when confirmed.</summary>
        private static bool ShowVariableDialog(IVariable variable)
        {
            // Returns false on cancel or on a name that is empty after trimming. The variable is
            // changed only on true: the name is trimmed, the value is kept as typed, and only the
            // three listed types can be chosen.
            using (Form form = new Form())
            {
                TextBox name = new TextBox { Text = variable.Name, Location = new Point(60, 10), Width = 180 };
                ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 38), Width = 180 };
                TextBox value = new TextBox { Text = variable.Value, Location = new Point(60, 66), Width = 180 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(84, 98) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(165, 98) };
                type.Items.AddRange(new object[] { Variable.Types.Value, Variable.Types.List, Variable.Types.Array });
                type.SelectedItem = variable.Type;
                form.Text = "Variable";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(250, 132);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.AddRange(new Control[] {
                    new Label { Text = "Name", Location = new Point(8, 13), Width = 50 }, name,
                    new Label { Text = "Type", Location = new Point(8, 41), Width = 50 }, type,
                    new Label { Text = "Value", Location = new Point(8, 69), Width = 50 }, value, ok, cancel });
                if (form.ShowDialog() != DialogResult.OK || name.Text.Trim().Length == 0)
                    return false;
                variable.Name = name.Text.Trim();
                variable.Type = (Variable.Types)type.SelectedItem;
                variable.Value = value.Text;
                return true;
            }
        }
    }
}

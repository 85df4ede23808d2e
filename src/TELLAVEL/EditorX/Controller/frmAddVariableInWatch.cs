/*
 * A modal dialog that lists the names of MyTask's variables, sorted and checkable. OnFormLoad
 * ticks each name whose VariablesDct entry is true. OK writes each listed name's check state into
 * the same dictionary and closes with DialogResult.OK, while Cancel leaves the dictionary
 * unchanged. The dictionary is edited in place, so a caller that holds it sees the result.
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
    /// Picks the variables of a task that the variable watch shows. The caller seeds VariablesDct
    /// with the names already watched (true); OK writes every listed variable back as checked
    /// (true) or unchecked (false).
    /// </summary>
    public class frmAddVariableInWatch : Form
    {
        private CheckedListBox lstVariables;
        private Button btnOK;
        private Button btnCancel;
        private Dictionary<string, bool> variablesDct = new Dictionary<string, bool>();

        public frmAddVariableInWatch()
        {
            InitializeComponent();
        }

        public ITask MyTask { get; set; }

        public Dictionary<string, bool> VariablesDct
        {
            get { return variablesDct; }
            set { variablesDct = value; }
        }

        private void InitializeComponent()
        {
            lstVariables = new CheckedListBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lstVariables.CheckOnClick = true;
            lstVariables.Location = new Point(8, 8);
            lstVariables.Name = "lstVariables";
            lstVariables.Size = new Size(264, 214);
            lstVariables.Sorted = true;
            btnOK.Location = new Point(116, 230);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(OnOKClick);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(197, 230);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(280, 261);
            Controls.Add(lstVariables);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAddVariableInWatch";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Variables to Watch";
            Load += new EventHandler(OnFormLoad);
            ResumeLayout(false);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            lstVariables.Items.Clear();
            // With no task or no variables the list stays empty, and OK then changes nothing.
            if (MyTask == null || MyTask.Variables == null)
            {
                return;
            }
            foreach (IVariable variable in MyTask.Variables)
            {
                bool watched;
                // A name missing from the dictionary leaves watched false, so it starts unchecked.
                variablesDct.TryGetValue(variable.Name, out watched);
                lstVariables.Items.Add(variable.Name, watched);
            }
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            for (int index = 0; index < lstVariables.Items.Count; index++)
            {
                // Entries for names that are not in the list are left as they are.
                variablesDct[(string)lstVariables.Items[index]] = lstVariables.GetItemChecked(index);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

/*
 * Shows a task's error handling commands as a flat tree and reports what the user does as events
 * carrying the command's index in the task. Choices from the header's drop-down pass straight
 * through as OnErrorViewChange. The tree does not refresh itself: a caller sets
 * ErrorHandlerCommands and then calls FillErrorManagerTreeView.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Lists the error handling commands of a task by line: selecting an entry selects its
    /// command in the view, double-clicking it opens the command for editing.
    /// </summary>
    public class ErrorManagerControl : UserControl
    {
        public delegate void EditErrorHandling(int index);
        public delegate void SelectErrorHandling(int index, bool selectAll);
        public delegate void ErrorViewChange(int index);

        public event EditErrorHandling OnEditErrorHandling;
        public event SelectErrorHandling OnSelectErrorHandling;
        public event ErrorViewChange OnErrorViewChange;

        private readonly TreeView tree = new TreeView();

        public ErrorManagerControl()
        {
            ErrorHandlerCommands = new ErrorHandlerCommands();
            ManagerHeader header = new ManagerHeader("Error Manager", "Variable Manager", "Avatar Repository");
            header.ViewSelected += delegate(int index) { if (OnErrorViewChange != null) OnErrorViewChange(index); };
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                // Nodes whose tag is not an int raise nothing; selection always passes selectAll
                // as false.
                if (e.Node.Tag is int && OnSelectErrorHandling != null)
                    OnSelectErrorHandling((int)e.Node.Tag, false);
            };
            tree.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
            {
                if (e.Node.Tag is int && OnEditErrorHandling != null)
                    OnEditErrorHandling((int)e.Node.Tag);
            };
            Width = 240;
            Controls.Add(tree);
            // The header is added after the fill-docked tree, so it claims its strip at the top
            // first and the tree fills the rest.
            Controls.Add(header);
        }

        public ITask MyTask { get; set; }

        public ErrorHandlerCommands ErrorHandlerCommands { get; set; }

        /// <summary>One node per error handling command, tagged with its index in the task.</summary>
        public void FillErrorManagerTreeView()
        {
            // Suppresses redrawing while the nodes are cleared and rebuilt.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (KeyValuePair<int, ICommand> handler in ErrorHandlerCommands)
            {
                TreeNode node = tree.Nodes.Add("Line " + (handler.Key + 1) + "  " + handler.Value.FullInputText);
                node.Tag = handler.Key;
            }
            tree.EndUpdate();
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TELLAVEL.EditorX.UI.Shared
{
    /// <summary>Dialogs the editor's value pickers share.</summary>
    public class CommonMethods
    {
        /// <summary>
        /// Lets the user pick a registry key in a tree of the registry; returns its full path
        /// ("HKEY_CURRENT_USER\Software\..."), or "" when the user cancels.
        /// </summary>
        public string ShowRegistryBrowserWindow()
        {
            using (Form form = new Form())
            {
                TreeView tree = new TreeView { Dock = DockStyle.Fill, PathSeparator = "\\" };
                foreach (RegistryKey root in new RegistryKey[] { Registry.ClassesRoot, Registry.CurrentUser, Registry.LocalMachine, Registry.Users, Registry.CurrentConfig })
                {
                    AddKeyNode(tree.Nodes, root.Name, root);
                }
                tree.BeforeExpand += new TreeViewCancelEventHandler(LoadSubKeys);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
                buttons.Controls.AddRange(new Control[] { ok, cancel });
                form.Controls.AddRange(new Control[] { tree, buttons });
                form.Text = "Select a registry key";
                form.ClientSize = new Size(400, 420);
                form.StartPosition = FormStartPosition.CenterParent;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || tree.SelectedNode == null)
                {
                    return string.Empty;
                }
                return tree.SelectedNode.FullPath;
            }
        }

        /// <summary>A node for the key; a key with subkeys gets a placeholder child so it can expand.</summary>
        private static void AddKeyNode(TreeNodeCollection nodes, string text, RegistryKey key)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = key;
            if (key.SubKeyCount > 0)
            {
                node.Nodes.Add(string.Empty);
            }
        }

        private static void LoadSubKeys(object sender, TreeViewCancelEventArgs e)
        {
            RegistryKey key = e.Node.Tag as RegistryKey;
            if (key == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
            {
                return;
            }
            e.Node.Nodes.Clear();
            foreach (string name in key.GetSubKeyNames())
            {
                try
                {
                    RegistryKey subKey = key.OpenSubKey(name);
                    if (subKey != null)
                    {
                        AddKeyNode(e.Node.Nodes, name, subKey);
                    }
                }
                catch (System.Security.SecurityException)
                {
                    // A key the user may not read is left out of the tree.
                }
            }
        }
    }
}

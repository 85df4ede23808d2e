/*
 * A coloured caption strip with a drop-down label. Clicking the label opens a menu below it. Each
 * menu item passes its position to Select, which raises ViewSelected. The middle item is always
 * "Close", placed between the two names passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Caption of a manager docked beside a view. Its drop-down lists the other two managers
    /// (items 0 and 2) and "Close" (item 1); choosing one is reported by its index.
    /// </summary>
    internal class ManagerHeader : Panel
    {
        private readonly Label caption = new Label();
        private readonly Label dropDown = new Label();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public event Action<int> ViewSelected;

        public ManagerHeader(string title, string first, string second)
        {
            Dock = DockStyle.Top;
            Height = 22;
            BackColor = Color.FromArgb(94, 125, 165);
            caption.Text = title;
            caption.Dock = DockStyle.Fill;
            caption.ForeColor = Color.White;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            dropDown.Text = "\u25BC";
            dropDown.Dock = DockStyle.Right;
            dropDown.Width = 20;
            dropDown.ForeColor = Color.White;
            dropDown.Cursor = Cursors.Hand;
            // Opens the menu at the label's bottom-left corner.
            dropDown.Click += delegate { menu.Show(dropDown, new Point(0, dropDown.Height)); };
            string[] items = { first, "Close", second };
            for (int i = 0; i < items.Length; i++)
            {
                // A fresh local for each pass. Without it, every handler would capture the one
                // shared loop variable and report 3.
                int index = i;
                menu.Items.Add(items[i], null, delegate { Select(index); });
            }
            Controls.Add(caption);
            Controls.Add(dropDown);
        }

        public void Select(int index)
        {
            // Nothing happens when there is no subscriber.
            if (ViewSelected != null)
                ViewSelected(index);
        }
    }
}

/*
 * Declares the three event delegate types the list raises, and the constructor, which binds the
 * list to its editor and font, creates empty entry, command and option lists, and sets up
 * owner-drawn 16 px rows with 16 px icons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Common;
using ExpertEditor;

namespace EditorControls
{
    partial class ExpertListBox
    {
        public delegate void SelectionChangedHandler(object sender, EventArgs e);
        public delegate void ItemDoubleClickHandler(object sender, EventArgs e);
        public delegate void EntriesChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// The suggestion list of an editing surface: owner-drawn entries with an icon each,
        /// the selected one shaded in a gradient.
        /// </summary>
        public ExpertListBox(ExpertEditorControl editor)
        {
            this.editor = editor;
            mylist = new List<ListEntry>();
            commands = new List<string>();
            optionList = new List<string>();
            imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            gradientStartColor = Color.FromArgb(225, 235, 250);
            gradientEndColor = Color.FromArgb(190, 210, 240);
            // -1 means no insertion line; OnDrawItem draws the dashed marker only for values 0 or
            // above.
            index = -1;
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 16;
            // Turning this off keeps the exact height PositionPopup assigns instead of rounding it
            // to whole rows.
            IntegralHeight = false;
            Font = editor.Font;
        }
    }
}

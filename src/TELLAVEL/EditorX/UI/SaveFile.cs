/*
 * A user control laid out in code, with rows of label and text box, check boxes for protection and
 * a shortcut, and a browse button. Properties read the fields back trimmed or defaulted. The file
 * name gains the task extension, and the password and its two options count only while protection
 * is checked. ProtectionChanged keeps the password fields enabled only while protection is on.
 * ValidateInput is what BaseCommandUI calls before accepting, and it shows the messages and may
 * create the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELLAVEL.EditorX.Controller;

namespace TELLAVEL.EditorX.UI
{
    /// <summary>
    /// The fields of the save dialog (BaseCommandUI.ShowSaveDialog): the file's name and folder,
    /// its password protection and whether a desktop shortcut is made. The folder starts at
    /// My Projects.
    /// </summary>
    public class SaveFile : UserControl
    {
        public enum FileTypes
        {
            Task,
            Bot
        }

        private readonly Label nameLabel = new Label();
        private readonly TextBox nameBox = new TextBox();
        private readonly TextBox folderBox = new TextBox();
        private readonly Button browseButton = new Button();
        private readonly CheckBox protectBox = new CheckBox();
        private readonly TextBox passwordBox = new TextBox();
        private readonly TextBox confirmBox = new TextBox();
        private readonly CheckBox editingBox = new CheckBox();
        private readonly CheckBox runningBox = new CheckBox();
        private readonly CheckBox shortcutBox = new CheckBox();
        /// <summary>
        /// Defaults to Task, matching the label text set in the constructor.
        /// </summary>
        private FileTypes fileType;

        public SaveFile()
        {
            // Rows sit at tops 8, 36, 64, 88, 114, 140 and 168 inside a 360 by 200 area.
            this.Size = new Size(360, 200);
            this.AddRow(this.nameLabel, "Task name:", this.nameBox, 8);
            this.AddRow(new Label(), "Folder:", this.folderBox, 36);
            // Narrows the folder box from 240 to 210 px so the browse button fits. The button
            // starts at 110 + 210 + 4 = 324 and, being 26 px wide, ends at 350 like the other
            // boxes.
            this.folderBox.Width -= 30;
            this.browseButton.Text = "...";
            this.browseButton.SetBounds(this.folderBox.Right + 4, 35, 26, 22);
            this.browseButton.Click += new EventHandler(this.BrowseClick);
            this.Controls.Add(this.browseButton);
            this.protectBox.Text = "Password protection";
            this.protectBox.SetBounds(8, 64, 200, 20);
            this.protectBox.CheckedChanged += new EventHandler(this.ProtectionChanged);
            this.Controls.Add(this.protectBox);
            this.AddRow(new Label(), "Password:", this.passwordBox, 88);
            this.AddRow(new Label(), "Confirm:", this.confirmBox, 114);
            this.passwordBox.UseSystemPasswordChar = true;
            this.confirmBox.UseSystemPasswordChar = true;
            this.editingBox.Text = "While editing";
            this.editingBox.SetBounds(110, 140, 110, 20);
            this.runningBox.Text = "While running";
            this.runningBox.SetBounds(230, 140, 120, 20);
            this.shortcutBox.Text = "Create desktop shortcut";
            this.shortcutBox.SetBounds(8, 168, 200, 20);
            this.Controls.AddRange(new Control[] { this.editingBox, this.runningBox, this.shortcutBox });
            this.folderBox.Text = ControllerConstants.MyTasksPath;
            // Called directly because CheckedChanged does not fire for the initial unchecked
            // state. The call disables the password fields and both options.
            this.ProtectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Names the file a task or a bot in the dialog; both are task files.</summary>
        public FileTypes FileType
        {
            get { return this.fileType; }
            set
            {
                this.fileType = value;
                this.nameLabel.Text = value == FileTypes.Bot ? "Bot name:" : "Task name:";
            }
        }

        /// <summary>The folder the file is saved in.</summary>
        public string DefaultPath
        {
            // The getter trims, while the setter stores the text as given.
            get { return this.folderBox.Text.Trim(); }
            set { this.folderBox.Text = value; }
        }

        /// <summary>The file name, given the task file extension when it has none.</summary>
        public string Filename
        {
            get
            {
                string name = this.nameBox.Text.Trim();
                // An empty name stays empty, and a name that already ends in the extension, in any
                // letter case, does not get it twice.
                if (name.Length == 0 || name.EndsWith(ControllerConstants.taskFileExtension, StringComparison.OrdinalIgnoreCase))
                {
                    return name;
                }
                return name + ControllerConstants.taskFileExtension;
            }
            set { this.nameBox.Text = value; }
        }

        public bool PasswordProtection
        {
            get { return this.protectBox.Checked; }
            set { this.protectBox.Checked = value; }
        }

        /// <summary>Empty when the file is not password protected.</summary>
        public string Password
        {
            // Text typed while protection was on stays in the box but is not returned once
            // protection is turned off.
            get { return this.PasswordProtection ? this.passwordBox.Text : string.Empty; }
        }

        public bool WhileEditingTask
        {
            // False whenever protection is off, even if the box was left checked.
            get { return this.PasswordProtection && this.editingBox.Checked; }
        }

        public bool WhileRunningTask
        {
            get { return this.PasswordProtection && this.runningBox.Checked; }
        }

        public bool CreateDesktopShortcut
        {
            get { return this.shortcutBox.Checked; }
        }

        /// <summary>
        /// Checks the fields before the dialog closes with OK, telling the user what is wrong; a
        /// missing folder is created if the user agrees.
        /// </summary>
        internal bool ValidateInput()
        {
            // The checks run in order and only the first failure is shown. The passwords are
            // compared as typed, without trimming.
            string message = null;
            if (this.nameBox.Text.Trim().Length == 0)
                message = ControllerConstants.msg_FileNameBlank;
            else if (this.DefaultPath.Length == 0)
                message = ControllerConstants.msg_FolderNameBlank;
            else if (this.PasswordProtection && this.passwordBox.Text.Length == 0)
                message = ControllerConstants.msg_PasswordBlank;
            else if (this.PasswordProtection && this.passwordBox.Text != this.confirmBox.Text)
                message = ControllerConstants.msg_PasswordMismatch;
            if (message != null)
            {
                MessageBox.Show(message, ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Protection with neither option checked is accepted only when the user answers Yes.
            if (this.PasswordProtection && !this.editingBox.Checked && !this.runningBox.Checked
                && MessageBox.Show(ControllerConstants.msg_WarnPasswordProtection, ControllerConstants.ElveRoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            // The folder is checked last, so it is created only after all the other fields have
            // passed.
            if (!Directory.Exists(this.DefaultPath))
            {
                if (MessageBox.Show(ControllerConstants.msgDirectoryDoesnotExist, ControllerConstants.ElveRoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
                Directory.CreateDirectory(this.DefaultPath);
            }
            return true;
        }

        private void AddRow(Label label, string text, TextBox box, int top)
        {
            label.Text = text;
            // Labels are 100 px wide at x 8, and boxes are 240 px wide at x 110. Each label sits 3
            // px lower to line up with the box text.
            label.SetBounds(8, top + 3, 100, 18);
            box.SetBounds(110, top, 240, 20);
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        private void ProtectionChanged(object sender, EventArgs e)
        {
            // Disabled fields keep their values, and the properties ignore them through
            // PasswordProtection.
            bool on = this.protectBox.Checked;
            this.passwordBox.Enabled = on;
            this.confirmBox.Enabled = on;
            this.editingBox.Enabled = on;
            this.runningBox.Enabled = on;
        }

        private void BrowseClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The browser opens at the current folder, and anything but OK leaves the folder
                // unchanged.
                dialog.SelectedPath = this.DefaultPath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.DefaultPath = dialog.SelectedPath;
            }
        }
    }
}

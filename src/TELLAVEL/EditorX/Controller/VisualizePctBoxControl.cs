/*
 * Shows a snapshot image with a line label inside a small user control and routes user actions on
 * it. Setting LineNo writes both the label and the numeric line. Double-clicking the picture looks
 * up the Task stored in the grandparent control's Tag and shows the snapshot of the command at
 * that line. Right-clicking opens a menu whose two items parse the number back out of the label
 * and raise the static OnRemoveImage or OnDeleteImage event. Because both events are static, one
 * subscription receives clicks from every instance, and handlers can tell instances apart only by
 * the line number they receive.
 */
namespace TELLAVEL.EditorX.Controller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Automation.Core.TaskModel;
    using Automation.Core.TaskModel.CommandModel;
    using LicenseProviders;
    using TA.CustomControls;
    using TELLAVEL.EditorX.UI;

    [LicenseProvider(typeof(ActivationKeyProvider))]
    public class VisualizePctBoxControl : UserControl
    {
        private IContainer components;
        private PictureBox pctVisualize;
        private AALabel lblLineNo;
        private ContextMenuStrip cntxtVisualize;
        private ToolStripMenuItem removeImageToolStripMenuItem;
        private ToolStripMenuItem deleteImageToolStripMenuItem;
        /// <summary>
        /// Backing delegate for OnRemoveImage; it is null while nobody is subscribed, which the
        /// menu click handler checks before invoking.
        /// </summary>
        private static RemoveImage removeImageHandler;
        private static DeleteImage deleteImageHandler;
        /// <summary>
        /// Numeric line set through LineNo; it stays -1 until LineNo is first assigned.
        /// </summary>
        private int absoluteLineNo;

        public static  event RemoveImage OnRemoveImage
        {
            // Lock-free subscribe: combine the handler with a snapshot of the field and swap it in
            // only if no other thread changed the field meanwhile; otherwise retry with the value
            // CompareExchange returned.
            add
            {
                RemoveImage image = removeImageHandler;
                while (true)
                {
                    RemoveImage a = image;
                    RemoveImage source = (RemoveImage) Delegate.Combine(a, value);
                    image = Interlocked.CompareExchange<RemoveImage>(ref removeImageHandler, source, a);
                    if (ReferenceEquals(image, a))
                    {
                        return;
                    }
                }
            }
            // Same retry loop as add; Delegate.Remove yields null once the last handler is gone,
            // so the field returns to null.
            remove
            {
                RemoveImage image = removeImageHandler;
                while (true)
                {
                    RemoveImage a = image;
                    RemoveImage source = (RemoveImage) Delegate.Remove(a, value);
                    image = Interlocked.CompareExchange<RemoveImage>(ref removeImageHandler, source, a);
                    if (ReferenceEquals(image, a))
                    {
                        return;
                    }
                }
            }
        }

        public static  event DeleteImage OnDeleteImage
        {
            // Mirrors the compare-and-swap subscribe of OnRemoveImage for the delete event.
            add
            {
                DeleteImage image = deleteImageHandler;
                while (true)
                {
                    DeleteImage a = image;
                    DeleteImage source = (DeleteImage) Delegate.Combine(a, value);
                    image = Interlocked.CompareExchange<DeleteImage>(ref deleteImageHandler, source, a);
                    if (ReferenceEquals(image, a))
                    {
                        return;
                    }
                }
            }
            remove
            {
                DeleteImage image = deleteImageHandler;
                while (true)
                {
                    DeleteImage a = image;
                    DeleteImage source = (DeleteImage) Delegate.Remove(a, value);
                    image = Interlocked.CompareExchange<DeleteImage>(ref deleteImageHandler, source, a);
                    if (ReferenceEquals(image, a))
                    {
                        return;
                    }
                }
            }
        }

        public VisualizePctBoxControl()
        {
            this.absoluteLineNo = -1;
            this.InitializeComponent();
        }

        public Image VisualizeImage
        {
            get
            {
                return this.pctVisualize.BackgroundImage;
            }
            set
            {
                this.pctVisualize.BackgroundImage = value;
            }
        }

        public string LineNo
        {
            get
            {
                return this.lblLineNo.Text;
            }
            set
            {
                // The label gets the 8-character prefix "Line No:" that the double-click handler
                // strips with Substring(8) and the menu handlers split on ':'; for example value
                // "5" shows "Line No:5".
                this.lblLineNo.Text = "Line No:" + value;
                // Converted after the label is set, so a non-numeric value throws a
                // FormatException with the label already changed.
                this.absoluteLineNo = Convert.ToInt32(value);
            }
        }

        public int AbsoluteLineNo
        {
            get
            {
                return this.absoluteLineNo;
            }
        }

        private void deleteImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] strArray = new string[2];
            if (this.lblLineNo.Text != null)
            {
                // For example "Line No:5" splits into ["Line No", "5"] and handlers receive 5; a
                // label without a colon, such as the designer default text, gives one element and
                // no event is raised.
                strArray = this.lblLineNo.Text.ToString().Split(new char[] { ':' });
            }
            if (strArray.Length == 2)
            {
                int lineNo = Convert.ToInt32(strArray[1]);
                if (deleteImageHandler != null)
                {
                    deleteImageHandler(lineNo);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu was created with this container, so disposing the container also
            // disposes the menu.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The context menu is not assigned to any control's ContextMenuStrip property; it is
        /// opened by hand from pctVisualize_MouseClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pctVisualize = new PictureBox();
            this.lblLineNo = new AALabel();
            this.cntxtVisualize = new ContextMenuStrip(this.components);
            this.removeImageToolStripMenuItem = new ToolStripMenuItem();
            this.deleteImageToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize) this.pctVisualize).BeginInit();
            this.cntxtVisualize.SuspendLayout();
            base.SuspendLayout();
            this.pctVisualize.BackColor = Color.White;
            this.pctVisualize.BackgroundImageLayout = ImageLayout.Stretch;
            this.pctVisualize.BorderStyle = BorderStyle.FixedSingle;
            this.pctVisualize.Location = new Point(2, 2);
            this.pctVisualize.Name = "pctVisualize";
            this.pctVisualize.Size = new Size(0xb0, 0x62);
            this.pctVisualize.TabIndex = 5;
            this.pctVisualize.TabStop = false;
            this.pctVisualize.WaitOnLoad = true;
            this.pctVisualize.DoubleClick += new EventHandler(this.pctVisualize_DoubleClick);
            this.pctVisualize.MouseClick += new MouseEventHandler(this.pctVisualize_MouseClick);
            this.lblLineNo.BackColor = Color.White;
            this.lblLineNo.DoNotChangeFont = false;
            this.lblLineNo.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Bold);
            this.lblLineNo.ForeColor = Color.Black;
            this.lblLineNo.Location = new Point(2, 100);
            this.lblLineNo.Name = "lblLineNo";
            this.lblLineNo.Size = new Size(0xb0, 0x12);
            this.lblLineNo.TabIndex = 7;
            this.lblLineNo.Text = "aaLabel1";
            this.lblLineNo.TextAlign = ContentAlignment.BottomRight;
            this.cntxtVisualize.Items.AddRange(new ToolStripItem[] { this.removeImageToolStripMenuItem, this.deleteImageToolStripMenuItem });
            this.cntxtVisualize.Name = "cntxtVisualize";
            this.cntxtVisualize.Size = new Size(0xfb, 0x30);
            this.removeImageToolStripMenuItem.Name = "removeImageToolStripMenuItem";
            this.removeImageToolStripMenuItem.Size = new Size(250, 0x16);
            this.removeImageToolStripMenuItem.Text = ConstantStrings.UnlinkImage;
            this.removeImageToolStripMenuItem.Click += new EventHandler(this.removeImageToolStripMenuItem_Click);
            this.deleteImageToolStripMenuItem.Name = "deleteImageToolStripMenuItem";
            this.deleteImageToolStripMenuItem.Size = new Size(250, 0x16);
            this.deleteImageToolStripMenuItem.Text = ConstantStrings.DeleteImage;
            this.deleteImageToolStripMenuItem.Click += new EventHandler(this.deleteImageToolStripMenuItem_Click);
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(210, 210, 190);
            base.Controls.Add(this.lblLineNo);
            base.Controls.Add(this.pctVisualize);
            base.Name = "Visualize";
            base.Size = new Size(180, 120);
            ((ISupportInitialize) this.pctVisualize).EndInit();
            this.cntxtVisualize.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void pctVisualize_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // The Task is read from the Tag of the picture box's grandparent; if that Tag is
                // not a Task, or any later step fails, the empty catch swallows the exception and
                // nothing is shown.
                Task displayingTask = (Task) ((PictureBox) sender).Parent.Parent.Tag;
                // Substring(8) drops the "Line No:" prefix and the line is 1-based, so "Line No:3"
                // gives command index 2.
                int index = Convert.ToInt32(this.LineNo.Substring(8)) - 1;
                Image snapImage = ((Command) displayingTask.Commands[index]).GetSnapImage();
                UIConstants.ShowImage(snapImage);
            }
            catch
            {
            }
        }

        private void pctVisualize_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Opened at the screen cursor position rather than at a point relative to the
                // picture box.
                this.cntxtVisualize.Show(Cursor.Position);
            }
        }

        private void removeImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] strArray = new string[2];
            if (this.lblLineNo.Text != null)
            {
                strArray = this.lblLineNo.Text.ToString().Split(new char[] { ':' });
            }
            if (strArray.Length == 2)
            {
                // Parsed exactly as in the delete handler, so subscribers receive the 1-based line
                // number shown in the label.
                int lineNo = Convert.ToInt32(strArray[1]);
                if (removeImageHandler != null)
                {
                    removeImageHandler(lineNo);
                }
            }
        }

        static VisualizePctBoxControl()
        {
            // Runs once before the type is first used; LicenseManager.Validate throws a
            // LicenseException when no valid license is granted, so no instance can be created.
            LicenseManager.Validate(typeof(VisualizePctBoxControl));
        }

        /// <summary>
        /// Both delegates receive the line number parsed from the label text.
        /// </summary>
        public delegate void DeleteImage(int lineNo);

        public delegate void RemoveImage(int lineNo);
    }
}

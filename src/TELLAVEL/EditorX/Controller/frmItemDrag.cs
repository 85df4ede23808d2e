/*
 * A small borderless white form, kept out of the taskbar, that shows one bold label. Setting
 * LabelText changes the label, and the label's Resize handler then refits the form around it.
 */
namespace TELLAVEL.EditorX.Controller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmItemDrag : Form
    {
        private IContainer components;
        private System.Windows.Forms.Label lblText;

		protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
        {
            this.lblText = new System.Windows.Forms.Label();
            base.SuspendLayout();
            this.lblText.AutoSize = true;
            this.lblText.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblText.Location = new Point(0, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(0, 14);
            this.lblText.TabIndex = 0;
            this.lblText.Resize += new EventHandler(this.lblText_Resize);
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            base.ClientSize = new Size(10, 10);
            base.ControlBox = false;
            base.Controls.Add(this.lblText);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "frmItemDrag";
            base.ShowInTaskbar = false;
            base.ResumeLayout(false);
            base.PerformLayout();
        }

		public frmItemDrag()
        {
            this.InitializeComponent();
        }

		public string LabelText
        {
            get
            {
                return this.lblText.Text;
            }
            set
            {
                this.lblText.Text = value;
            }
        }

		/// <summary>
		/// Sizes the form to the label plus 10 pixels wide and 1 pixel high. For example, a label
		/// of 80×14 gives a form of 90×15.
		/// </summary>
		private void lblText_Resize(object sender, EventArgs e)
        {
            base.Width = this.lblText.Width + 10;
            base.Height = this.lblText.Height + 1;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace TA.CustomControls
{
    /// <summary>
    /// A text box with a lockable font, a tooltip text and F2 support: with EnableF2Support set,
    /// F2 opens F2Form as a dialog over the box, or without one the variable picker, which puts
    /// the picked (system) variable at the caret.
    /// </summary>
    public class AATextBox : TextBox
    {
        private System.Windows.Forms.ToolTip toolTip;
        private string toolTipText = string.Empty;

        public bool DoNotChangeFont { get; set; }

        public bool EnableF2Support { get; set; }

        public Form F2Form { get; set; }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (!this.DoNotChangeFont)
                {
                    base.Font = value;
                }
            }
        }

        public string ToolTip
        {
            get { return this.toolTipText; }
            set
            {
                this.toolTipText = value ?? string.Empty;
                if (this.toolTip == null)
                {
                    this.toolTip = new System.Windows.Forms.ToolTip();
                }
                this.toolTip.SetToolTip(this, this.toolTipText);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && this.EnableF2Support)
            {
                e.Handled = true;
                if (this.F2Form != null)
                    this.F2Form.ShowDialog(this);
                else
                    TELLAVEL.CustomControls.F2Support.ShowVaribleSelector(this, null, false, false, false, true, false, false, true);
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.toolTip != null)
            {
                this.toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

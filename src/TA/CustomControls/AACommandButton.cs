using System;
using System.Drawing;
using System.Windows.Forms;

namespace TA.CustomControls
{
    /// <summary>
    /// A command button with its own ButtonEnabled flag beside Enabled: while ButtonEnabled is
    /// false the button is dimmed (grey text, ButtonDisableImage) and ignores clicks, but it stays
    /// enabled as a control. OnButtonClick is raised for each click it accepts.
    /// </summary>
    public class AACommandButton : Button
    {
        public enum MouseSymbol
        {
            Default,
            Hand
        }

        private bool buttonEnabled = true;
        private Color enabledForeColor;
        private Image backGroundImage;
        private Image disableImage;
        private Font buttonTextFont;
        private MouseSymbol mousePointer = MouseSymbol.Default;
        private System.Windows.Forms.ToolTip toolTip;
        private string toolTipText = string.Empty;

        public event EventHandler OnButtonClick;

        public bool ButtonEnabled
        {
            get { return this.buttonEnabled; }
            set
            {
                if (this.buttonEnabled == value)
                {
                    return;
                }
                this.buttonEnabled = value;
                if (value)
                {
                    this.ForeColor = this.enabledForeColor;
                }
                else
                {
                    this.enabledForeColor = this.ForeColor;
                    this.ForeColor = SystemColors.GrayText;
                }
                this.ShowImage();
            }
        }

        public Image ButtonBackGroundImage
        {
            get { return this.backGroundImage; }
            set { this.backGroundImage = value; this.ShowImage(); }
        }

        /// <summary>Shown instead of ButtonBackGroundImage while ButtonEnabled is false.</summary>
        public Image ButtonDisableImage
        {
            get { return this.disableImage; }
            set { this.disableImage = value; this.ShowImage(); }
        }

        public string ButtonText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>Null keeps the control's Font.</summary>
        public Font ButtonTextFont
        {
            get { return this.buttonTextFont; }
            set
            {
                this.buttonTextFont = value;
                if (value != null)
                {
                    this.Font = value;
                }
            }
        }

        public new bool IsDefault
        {
            get { return base.IsDefault; }
            set { base.IsDefault = value; }
        }

        public MouseSymbol MousePointer
        {
            get { return this.mousePointer; }
            set
            {
                this.mousePointer = value;
                this.Cursor = value == MouseSymbol.Hand ? Cursors.Hand : Cursors.Default;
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

        private void ShowImage()
        {
            this.BackgroundImage = !this.buttonEnabled && this.disableImage != null ? this.disableImage : this.backGroundImage;
        }

        protected override void OnClick(EventArgs e)
        {
            if (!this.buttonEnabled)
            {
                return;
            }
            base.OnClick(e);
            if (this.OnButtonClick != null)
            {
                this.OnButtonClick(this, e);
            }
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

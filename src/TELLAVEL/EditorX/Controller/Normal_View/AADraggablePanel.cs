/*
 * A panel with a caption bar that can be dragged with the left mouse button to move it, or its
 * parent when ResizeParent is set. Its close label hides it and raises
 * OnEnableDisableDebugWatch(false).
 */
using System.Drawing;
using System.Windows.Forms;

namespace TELLAVEL.EditorX.Controller.Normal_View
{
    /// <summary>
    /// A floating panel with a caption bar: dragging the caption moves the panel inside its
    /// parent (or the parent itself when ResizeParent is set), and the close label hides it and
    /// tells the host that the debug watch it shows is off.
    /// </summary>
    public class AADraggablePanel : Panel
    {
        public delegate void EnableDisableDebugWatch(bool enabled);

        public event EnableDisableDebugWatch OnEnableDisableDebugWatch;

        public Label AAdragLabel;
        public Label LblClose;
        private Panel captionPanel;
        /// <summary>
        /// Where the left button went down, in caption label coordinates.
        /// </summary>
        private Point dragStart;
        private bool dragging;

        public AADraggablePanel()
        {
            captionPanel = new Panel();
            AAdragLabel = new Label();
            LblClose = new Label();

            captionPanel.Dock = DockStyle.Top;
            captionPanel.Height = 20;
            captionPanel.BackColor = Color.FromArgb(94, 125, 165);

            AAdragLabel.Dock = DockStyle.Fill;
            AAdragLabel.ForeColor = Color.White;
            AAdragLabel.TextAlign = ContentAlignment.MiddleLeft;
            AAdragLabel.Cursor = Cursors.SizeAll;
            AAdragLabel.MouseDown += OnCaptionMouseDown;
            AAdragLabel.MouseMove += OnCaptionMouseMove;
            AAdragLabel.MouseUp += OnCaptionMouseUp;

            LblClose.Dock = DockStyle.Right;
            LblClose.Width = 18;
            LblClose.Text = "X";
            LblClose.ForeColor = Color.White;
            LblClose.TextAlign = ContentAlignment.MiddleCenter;
            LblClose.Cursor = Cursors.Hand;
            LblClose.Click += OnCloseClick;

            // The fill label is added before the right-docked close label so that WinForms docks
            // the close label first, giving it its 18 pixels; the caption then fills what is left.
            captionPanel.Controls.Add(AAdragLabel);
            captionPanel.Controls.Add(LblClose);
            Controls.Add(captionPanel);
        }

        /// <summary>When set, dragging moves the parent control instead of the panel.</summary>
        public bool ResizeParent { get; set; }

        public void setLabelCaption(string caption)
        {
            AAdragLabel.Text = caption;
        }

        private Control Moved
        {
            // Falls back to the panel itself when ResizeParent is set but no parent exists yet.
            get { return ResizeParent && Parent != null ? Parent : this; }
        }

        private void OnCaptionMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag, though any button release ends one.
            if (e.Button != MouseButtons.Left)
                return;
            dragging = true;
            dragStart = e.Location;
        }

        private void OnCaptionMouseMove(object sender, MouseEventArgs e)
        {
            if (!dragging)
                return;
            Control moved = Moved;
            // The caption label moves along with the moved control, so each event's offset is
            // relative to the last move. Example: press at (10,5) and move to (15,5), and the
            // control moves 5 pixels right while the pointer is again at (10,5) in label terms.
            moved.Location = new Point(moved.Left + e.X - dragStart.X, moved.Top + e.Y - dragStart.Y);
        }

        private void OnCaptionMouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

        private void OnCloseClick(object sender, System.EventArgs e)
        {
            // Hiding comes before the event, so handlers already see the panel closed.
            Visible = false;
            if (OnEnableDisableDebugWatch != null)
                OnEnableDisableDebugWatch(false);
        }
    }
}

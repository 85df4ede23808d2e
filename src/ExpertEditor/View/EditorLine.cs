using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExpertEditor
{
    internal delegate void MarginMouseEventHandler(EditorLine margin, Point location, MouseButtons button);

    /// <summary>
    /// A margin drawn at the left of an editing surface: its bounds are laid out by the
    /// surface's OnPaint, which also hands it mouse downs, moves and leaves.
    /// </summary>
    internal abstract class EditorLine
    {
        protected ExpertEditorControl myParent;
        private Rectangle bounds;
        public Cursor Cursor = Cursors.Default;

        /// <summary>Raised by HandleMouseDown (a click in the margin).</summary>
        public event MarginMouseEventHandler MouseDown;

        protected EditorLine(ExpertEditorControl parent)
        {
            myParent = parent;
        }

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        public Rectangle DrawingArea
        {
            get { return bounds; }
        }

        public Rectangle GetBounds() { return bounds; }
        public void SetBounds(Rectangle value) { bounds = value; }

        /// <summary>The width wanted; a height of -1 takes the whole height.</summary>
        public virtual Size Size
        {
            get { return new Size(-1, -1); }
        }

        public virtual bool IsVisible
        {
            get { return true; }
        }

        public virtual void Paint(Graphics graphics, Rectangle clipRectangle)
        {
        }

        public virtual void HandleMouseDown(Point location, MouseButtons buttons)
        {
            MouseDown?.Invoke(this, location, buttons);
        }

        public virtual void HandleMouseMove(Point location, MouseButtons buttons)
        {
        }

        public virtual void HandleMouseLeave(EventArgs e)
        {
        }
    }
}

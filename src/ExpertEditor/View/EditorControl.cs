using System.Drawing;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    /// <summary>
    /// The icon margin: a strip one line high per line that shows the document's breakpoint
    /// markers of one kind (breakpoints in one margin, snap points in the other) and reports
    /// clicks through MouseDown.
    /// </summary>
    internal class EditorControl : EditorLine
    {
        private readonly string kind;
        private readonly Color color;
        private readonly bool snapBar;

        /// <summary>snapBar: the margin shows only while the view's snap bar is visible.</summary>
        public EditorControl(ExpertEditorControl parent, string kind, Color color, bool snapBar) : base(parent)
        {
            this.kind = kind;
            this.color = color;
            this.snapBar = snapBar;
        }

        public override bool IsVisible
        {
            get { return !snapBar || myParent.GetExpertView().IsSnapBarVisible; }
        }

        public ExpertEditorControl GetOwner() { return myParent; }

        public override Size Size
        {
            get { return new Size(myParent.GetEditorView().GetLineHeight() + 2, -1); }
        }

        public override void Paint(Graphics graphics, Rectangle clipRectangle)
        {
            if (clipRectangle.Width <= 0 || clipRectangle.Height <= 0)
                return;
            graphics.FillRectangle(SystemBrushes.Control, Bounds);
            int lineHeight = myParent.GetEditorView().GetLineHeight();
            foreach (BreakpointMarker marker in myParent.Context.GetBreakpointManager().GetBreakpoints())
            {
                if (marker.Kind != kind)
                    continue;
                int y = Bounds.Y + myParent.Context.GetVisibleRow(marker.GetLine()) * lineHeight - myParent.GetScrollPosition().Y;
                Rectangle r = new Rectangle(Bounds.X + 1, y + 1, lineHeight - 2, lineHeight - 2);
                if (r.IntersectsWith(clipRectangle))
                {
                    using (SolidBrush brush = new SolidBrush(color))
                        graphics.FillEllipse(brush, r);
                }
            }
        }
    }

    /// <summary>The editing surface's view of the document (held for its callers; the edit
    /// mode lives in the options, TextRenderer.GetMode()).</summary>
    internal class DocumentView
    {
    }
}

/*
 * Paints a column of cells down the editor, one cell per row and each one line height tall. Each
 * visible row is filled with a highlighting style's back color, or with
 * SystemColors.InactiveBorder when the parent is disabled. When line highlighting is on, a dashed
 * vertical line is also drawn at the margin's left edge. Brushes and pens come from the shared
 * PenBrushCache. The mouse handlers reset mouseDownArrow to -1 and request a repaint only when its
 * value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Drawing;
using AppResources;
using ExpertEditor;
using LicenseProviders;
using TextStyles;

namespace App.RowMargin
{
	/// <summary>
	/// Margin that shades the rows of the editor
	/// </summary>
	[LicenseProvider(typeof(ActivationKeyProvider))]
	internal class RowHighlightMargin : EditorLine
	{
		/// <summary>
		/// -1 means no value; the handlers here only ever set it back to -1.
		/// </summary>
		private int mouseDownArrow;

		public RowHighlightMargin(ExpertEditorControl parent) : base (parent)
		{
			mouseDownArrow = -1;
		}

		static RowHighlightMargin()
		{
			LicenseManager.Validate(typeof(RowHighlightMargin));
		}

		/// <summary>
		/// Returns the size of the margin
		/// </summary>
		public override Size Size
		{
			get
			{
                // Only the width, one line height, is fixed here; the height is passed as -1.
                return new Size(myParent.GetEditorView().GetLineHeight(), -1);
			}
		}

        /// <summary>
        /// Returns wether the margin is visible or not
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return myParent.GetTextRenderer().IsRowMarginVisible();
            }
        }

        /// <summary>
        /// Draws the margin
        /// </summary>
        /// <param name="graphics">The graphics where to draw to</param>
        /// <param name="clipRectangle">The drawing rectangle</param>
        public override void Paint(Graphics graphics, Rectangle clipRectangle)
        {
            if (ModuleLoader.ValidatePayload(1340))
            {
                return;
            }
            // An empty clip leaves nothing to repaint, so the style lookup and the row loop are
            // skipped.
            if ((clipRectangle.Width <= 0) || (clipRectangle.Height <= 0))
                return;
            TextStyle style = myParent.Context.GetHighlightingStrategy().GetStyle(ModuleLoader.DecryptPayloadString(123936));
            int num = 0;
            // The row count is the visible height plus the scroll remainder, divided by the line
            // height, plus one for a partly shown last row. For example, height 100, remainder 6
            // and line height 16 give 106/16 = 6, so rows 0 to 6 are tried.
            while (num < ((DrawingArea.Height + myParent.GetEditorView().GetDrawingRemainder()) / myParent.GetEditorView().GetLineHeight() + 1))
            {
                Rectangle r = DrawingArea;
                // Each cell starts num line heights below the top and is shifted up by the
                // remainder, so the first row can be partly scrolled off. With remainder 6 and
                // line height 16, row 1 starts at Top + 10.
                Rectangle result = new Rectangle(r.X, (DrawingArea.Top + (num * myParent.GetEditorView().GetLineHeight())) - myParent.GetEditorView().GetDrawingRemainder(), DrawingArea.Width, myParent.GetEditorView().GetLineHeight());
                // Rows outside the clip rectangle are not drawn at all.
                if (clipRectangle.IntersectsWith(result))
                {
                    if (myParent.Context.GetOptions().GetHighlightLines())
                    {
                        graphics.FillRectangle(PenBrushCache.GetBrush(myParent.Enabled ? style.BackColor : SystemColors.InactiveBorder), result);
                        // The dashed line sits on the margin's left edge and spans only this row's
                        // height.
                        graphics.DrawLine(PenBrushCache.GetDashedPen(style.ForeColor), this.Bounds.X, result.Y, this.Bounds.X, result.Bottom);
                    }
                    else
                    {
                        graphics.FillRectangle(PenBrushCache.GetBrush(myParent.Enabled ? style.BackColor : SystemColors.InactiveBorder), result);
                    }
                }
                num++;
            }
        }

        /// <summary>
        /// Handles the MouseMove message
        /// </summary>
        /// <param name="location">The location of the event</param>
        /// <param name="buttons">The buttons pressed</param>
        public override void HandleMouseMove(Point location, MouseButtons buttons)
        {
            if (ModuleLoader.ValidatePayload(1344))
            {
                bool flag = myParent.Context.GetOptions().IsRowMarginVisible();
                int lineFromYPosition = (location.Y + myParent.GetScrollPosition().Y) / myParent.GetEditorView().GetLineHeight();
                int selectableSmartLineFromLogicalLine = myParent.Context.GetLineAt(lineFromYPosition);
                // The handler acts only when the margin option is on and the mapped line is
                // non-negative and is not the last line.
                if ((flag && (selectableSmartLineFromLogicalLine >= 0)) && ((selectableSmartLineFromLogicalLine + 1) < myParent.Context.GetLineCount()))
                {
                    int num3 = mouseDownArrow;
                    mouseDownArrow = -1;
                    // Repainting only on an actual change avoids a redraw on every mouse move.
                    if (num3 != mouseDownArrow)
                    {
                        myParent.Repaint(this);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the mouse leave message
        /// </summary>
        /// <param name="e">Mouse leave EventArgs</param>
        public override void HandleMouseLeave(EventArgs e)
        {
            // Leaving the margin clears the value and repaints only if it was set.
            if (mouseDownArrow != -1)
            {
                mouseDownArrow = -1;
                myParent.Repaint(this);
            }
        }

        /// <summary>
        /// Handles the mos down message
        /// </summary>
        /// <param name="location">The point of the event</param>
        /// <param name="buttons">The pressed mouse buttons</param>
        public override void HandleMouseDown(Point location, MouseButtons buttons)
        {
            bool hightlight = myParent.Context.GetOptions().IsRowMarginVisible();
            int lineFromYPosition = (location.Y + myParent.GetScrollPosition().Y) / myParent.GetEditorView().GetLineHeight();
            int selectableSmartLineFromLogicalLine = myParent.Context.GetLineAt(lineFromYPosition);
            // Focus moves to the editor on every press, whether or not the press lands on a valid
            // line.
            myParent.Focus();
            if (hightlight && (selectableSmartLineFromLogicalLine >= 0))
            {
                int i = selectableSmartLineFromLogicalLine + 1;
                myParent.Context.GetLineCount();
            }
        }

        #region Auxiliar methods to paint the control

        /// <summary>
        /// Draws a filled box with a border taken from one of two styles, the second when hot, then
        /// a horizontal bar. When not opened, it also draws a vertical bar.
        /// </summary>
        void PaintMarker(Graphics g, RectangleF rect, bool opened, bool hot)
        {
            if (ModuleLoader.ValidatePayload(1348))
                return;
            TextStyle style = myParent.Context.GetHighlightingStrategy().GetStyle(ModuleLoader.DecryptPayloadString(123962));
            TextStyle element = myParent.Context.GetHighlightingStrategy().GetStyle(ModuleLoader.DecryptPayloadString(123986));
            TextStyle element2 = myParent.Context.GetHighlightingStrategy().GetStyle(ModuleLoader.DecryptPayloadString(124006));
            Rectangle rectangle = new Rectangle((int) rect.X, (int) rect.Y, (int) rect.Width, (int) rect.Height);
            g.FillRectangle(PenBrushCache.GetBrush(style.BackColor), rectangle);
            g.DrawRectangle(PenBrushCache.GetPen(hot ? element2.ForeColor : element.ForeColor), rectangle);
            // This is how far the bars are inset from the box edges. A 9-pixel-high box gives
            // round(9/8) = 1, plus 1, so an inset of 2.
            int num = ((int) Math.Round(rect.Height / 8.0)) + 1;
            // This is half the height, rounded up for odd heights. A height of 9 gives 4 + 1 = 5,
            // the offset of the horizontal bar from the top.
            int num2 = (rectangle.Height / 2) + (rectangle.Height % 2);
            g.DrawLine(PenBrushCache.GetPen(style.ForeColor), rect.X + num, rect.Y + num2, (rect.X + rect.Width) - num, rect.Y + num2);
            if (!opened)
            {
                g.DrawLine(PenBrushCache.GetPen(style.ForeColor), rect.X + num2, rect.Y + num, rect.X + num2, (rect.Y + rect.Height) - num);
            }
        }
        #endregion
	}
}

/*
 * Moves the caret one visual row down. It turns the caret's column into a pixel X, works out the
 * next row's Y in view coordinates, and asks the view which text location lies at that point.
 */
using System.Drawing;

namespace App.Editor.Actions
{
    internal class CaretDownAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var position = editor.GetCaret().GetCurrentLocation();
            var line = position.Y;
            var visualLine = editor.Context.GetVisibleRow(line);
            // The move happens only while the caret's visible row is before the visible row
            // reported for the line count.
            if (visualLine < editor.Context.GetVisibleRow(editor.Context.GetLineCount()))
            {
                // Subtracting the scroll position turns the row's unscrolled Y into a view Y.
                var point = new Point(editor.GetEditorView().GetColumnX(line, position.X), editor.GetEditorView().GetTextRegion().Y + ((visualLine + 1) * editor.GetEditorView().GetLineHeight()) - editor.GetEditorView().GetEditor().GetScrollPosition().Y);
                editor.GetCaret().SetPosition(editor.GetEditorView().GetWordLocationAt(point.X, point.Y));
                editor.MoveCursorDown();
            }
        }
    }
}

/*
 * Moves the caret one visual row up. It turns the caret's column into a pixel X, takes the
 * previous row's Y in view coordinates, and asks the view for the text location there.
 */
using System.Drawing;
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretUpAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var position = editor.GetCaret().GetCurrentLocation();
            var line = position.Y;
            var visualLine = editor.Context.GetVisibleRow(line);
            // Visible row 0 has no row above it, so the key does nothing there.
            if (visualLine > 0)
            {
                var point = new Point(editor.GetEditorView().GetColumnX(line, position.X), editor.GetEditorView().GetTextRegion().Y + ((visualLine - 1) * editor.GetEditorView().GetLineHeight()) - editor.GetEditorView().GetEditor().GetScrollPosition().Y);
                editor.GetCaret().SetPosition(editor.GetEditorView().GetWordLocationAt(point.X, point.Y));
                editor.MoveCursorDown();
            }
        }
    }
}

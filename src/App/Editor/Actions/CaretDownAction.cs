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
            // The visual line of GetLineCount() is the lower bound, so below it nothing moves.
            if (visualLine < editor.Context.GetVisibleRow(editor.Context.GetLineCount()))
            {
                var point = new Point(editor.GetFontMetrics().GetColumnX(line, position.X), editor.GetFontMetrics().GetTextRegion().Y + ((visualLine + 1) * editor.GetFontMetrics().GetLineHeight()) - editor.GetFontMetrics().GetEditor().GetScrollPosition().Y);
                editor.GetCaret().SetPosition(editor.GetFontMetrics().GetWordLocationAt(point.X, point.Y));
                editor.MoveCursorDown();
            }
        }
    }
}

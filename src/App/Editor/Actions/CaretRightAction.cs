/*
 * Steps the caret one column right. At a line end it wraps to column 0 of the next line, unless
 * the renderer allows the caret past the line end.
 */
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretRightAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var section = editor.Context.GetLine(editor.GetCaret().GetLine());
            var location = editor.GetCaret().GetCurrentLocation();
            if (location.X < section.GetLength() || editor.GetTextRenderer().AllowCaretBeyondLineEnd())
            {
                location.X += 1;
            }
            else if (location.Y + 1 < editor.Context.GetLineCount())
            {
                location.Y += 1;
                location.X = 0;
            }

            editor.GetCaret().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

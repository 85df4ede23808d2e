/*
 * Steps the caret one column left. From column 0 it wraps to the end of the previous line, and at
 * the document's first position it sets the same location again.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretLeftAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var location = editor.GetCaret().GetCurrentLocation();
            if (location.X > 0)
            {
                location.X -= 1;
            }
            else if (location.Y > 0)
            {
                var previousSection = editor.Context.GetLine(location.Y - 1);
                // The previous line's length excludes its delimiter, so the caret lands just after
                // its last character.
                location = new TELLAVEL.EditorX.Controller.WordLocation(previousSection.GetLength(), location.Y - 1);
            }

            editor.GetCaret().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

/*
 * Moves the caret to the end of the current run of same-category characters, then calls
 * MoveCursorRight. When the caret is already at or past the line's length, it wraps to column 0 of
 * the next line instead.
 */
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretEndAction : CaretRightAction
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var section = editor.Context.GetLine(editor.GetCaret().GetCurrentLocation().Y);
            editor.GetCaret().GetCurrentLocation();
            TELLAVEL.EditorX.Controller.WordLocation location;
            // GetLength excludes the delimiter, so a caret after the last character counts as the
            // line's end.
            if (editor.GetCaret().GetColumn() >= section.GetLength())
            {
                location = new TELLAVEL.EditorX.Controller.WordLocation(0, editor.GetCaret().GetLine() + 1);
            }
            else
            {
                var offset = EditorLibrary.ExpertTextParser.SkipSameCategoryRun(editor.Context, editor.GetCaret().GetPosition());
                location = editor.Context.OffsetToLocation(offset);
            }

            editor.GetCaret().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

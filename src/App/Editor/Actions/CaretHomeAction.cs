/*
 * Moves the caret back to the start of the run of same-category characters before it. At column 0
 * it uses the inherited left-arrow step, which wraps to the end of the previous line.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretHomeAction : App.Editor.Actions.CaretLeftAction
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            editor.GetCaret().GetCurrentLocation();
            if (editor.GetCaret().GetColumn() == 0)
            {
                base.HandleKeyPress(editor);
                return;
            }

            editor.Context.GetLine(editor.GetCaret().GetCurrentLocation().Y);
            // The caret's offset is scanned backward, then converted back into a line and column.
            var offset = EditorLibrary.ExpertTextParser.SkipSameCategoryRunBackward(editor.Context, editor.GetCaret().GetPosition());
            var location = editor.Context.OffsetToLocation(offset);
            editor.GetCaret().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretEndAction : CaretRightAction
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            var section = editor.Context.GetLine(editor.GetTextBuffer().GetCurrentLocation().Y);
            editor.GetTextBuffer().GetCurrentLocation();
            TELLAVEL.EditorX.Controller.WordLocation location;
            // At or past the line end this moves to the start of the next line. Otherwise it skips the
            // run of same-category characters ahead.
            if (editor.GetTextBuffer().GetColumn() >= section.GetLength())
            {
                location = new TELLAVEL.EditorX.Controller.WordLocation(0, editor.GetTextBuffer().GetLine() + 1);
            }
            else
            {
                var offset = EditorLibrary.ExpertTextParser.SkipSameCategoryRun(editor.Context, editor.GetTextBuffer().GetPosition());
                location = editor.Context.OffsetToLocation(offset);
            }

            editor.GetTextBuffer().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

using System.ComponentModel;
using System.Windows.Forms;

namespace App.Editor.Actions
{
    internal class CaretHomeAction : App.Editor.Actions.CaretLeftAction
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            editor.GetTextBuffer().GetCurrentLocation();
            // At column 0 this acts as a plain left move. Otherwise it jumps back over whitespace
            // before the caret.
            if (editor.GetTextBuffer().GetColumn() == 0)
            {
                base.HandleKeyPress(editor);
                return;
            }

            editor.Context.GetLine(editor.GetTextBuffer().GetCurrentLocation().Y);
            var offset = EditorLibrary.ExpertTextParser.SkipWhitespaceBackward(editor.Context, editor.GetTextBuffer().GetPosition());
            var location = editor.Context.OffsetToLocation(offset);
            editor.GetTextBuffer().SetPosition(location);
            editor.MoveCursorRight();
        }
    }
}

/*
 * Turns the inherited caret-right move into a selecting one: it saves the caret, runs the base
 * move, turns off clearing after the key, then selects old-to-new caret.
 */
using App.Editor.Actions;
using ExpertEditor;
using TELLAVEL.EditorX.Controller;

namespace CaretRestore
{
  internal class CaretRestoreAction : CaretRightAction
  {
    public override void HandleKeyPress(ExpertEditorControl editor)
    {
      WordLocation wordLocation = editor.GetCaret().GetCurrentLocation();
      base.HandleKeyPress(editor);
      editor.SetClearSelectionAfterKey(false);
      editor.GetSelectionManager().ChangeSelection(wordLocation, editor.GetCaret().GetCurrentLocation());
    }
  }
}

/*
 * Deletes the caret's whole line, then puts the caret at the offset where that line began. The
 * read-only check covers GetLength characters from the line's offset, while the delete removes
 * TotalLength characters. Afterwards a redraw from the deleted line's index to the end is queued
 * and committed. These steps are not wrapped in a batch update.
 */
using System.ComponentModel;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.DeleteLine
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class DeleteLineAction : ShortcutHandlerBase
    {
        static DeleteLineAction()
        {
            LicenseManager.Validate(typeof(DeleteLineAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            var lineIndex = controller.GetCaret().GetLine();
            var curLine = controller.Context.GetLine(lineIndex);
            // Any read-only character in the checked range cancels the whole deletion.
            if (controller.IsRangeReadOnly(curLine.GetOffset(), curLine.GetLength()))
            {
                return;
            }

            controller.Context.Delete(curLine.GetOffset(), curLine.TotalLength);
            // curLine was read before the delete, so its offset marks where the removed text
            // began.
            controller.GetCaret().SetPosition(controller.Context.OffsetToLocation(curLine.GetOffset()));
            controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, lineIndex)));
            controller.Context.CommitUpdate();
        }
    }
}

/*
 * Deletes from the caret to the end of the current line's content. The count is the content end
 * minus the caret offset, and only that one line is redrawn.
 */
using System.ComponentModel;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.DeleteToLineEnd
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class DeleteToLineEndAction : ShortcutHandlerBase
    {
        static DeleteToLineEndAction()
        {
            LicenseManager.Validate(typeof(DeleteToLineEndAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            var lineIndex = controller.GetCaret().GetLine();
            var curLine = controller.Context.GetLine(lineIndex);
            // For example, a line at offset 20 with length 10 and the caret at 24 gives delCount
            // 6, which deletes offsets 24 to 29. A caret already at the content end gives 0, and
            // the key does nothing.
            var delCount = curLine.GetOffset() + curLine.GetLength() - controller.GetCaret().GetPosition();
            if ((delCount > 0) && !controller.IsRangeReadOnly(controller.GetCaret().GetPosition(), delCount))
            {
                controller.Context.Delete(controller.GetCaret().GetPosition(), delCount);
                controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.SingleLine, new WordLocation(0, lineIndex)));
                controller.Context.CommitUpdate();
            }
        }
    }
}

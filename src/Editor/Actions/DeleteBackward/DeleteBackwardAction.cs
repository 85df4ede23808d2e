/*
 * Handles word-wise backward delete. A selection goes to the shared
 * DeleteActionBase.DeleteSelection. Otherwise the run of same-category characters before the caret
 * is removed, and then, if the caret is at the start of its line, the span back to the end of the
 * previous line is removed. Both steps run in order in one key press. The batch closes first, and
 * then a redraw from the caret's final line to the end is queued and committed.
 */
using System.ComponentModel;
using Editor.Actions.Delete;
using EditorLibrary;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.DeleteBackward
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class DeleteBackwardAction : ShortcutHandlerBase
    {
        static DeleteBackwardAction()
        {
            LicenseManager.Validate(typeof(DeleteBackwardAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.GetSelectionManager().HasSelection())
            {
                DeleteActionBase.DeleteSelection(controller);
                return;
            }

            controller.BeginBatchUpdate();
            // curLine is read once, before any deletion, and both branches compare the caret
            // against this same offset.
            var curLine = controller.Context.GetChunkForOffset(controller.GetCaret().GetPosition());
            // Only applies when the caret is past the line start; SkipSameCategoryRunBackward gives the
            // start of the run to remove.
            if (controller.GetCaret().GetPosition() > curLine.GetOffset())
            {
                var StartPosition = ExpertTextParser.SkipSameCategoryRunBackward(controller.Context, controller.GetCaret().GetPosition());
                if (StartPosition < controller.GetCaret().GetPosition())
                {
                    // If any part of the run is read-only, nothing is deleted and the caret stays
                    // where it was.
                    if (!controller.IsRangeReadOnly(StartPosition, controller.GetCaret().GetPosition() - StartPosition))
                    {
                        controller.Context.Delete(StartPosition, controller.GetCaret().GetPosition() - StartPosition);
                        controller.GetCaret().SetPosition(controller.Context.OffsetToLocation(StartPosition));
                    }
                }
            }

            // This check runs after the first branch. A run deletion that stopped exactly at
            // curLine's offset therefore also joins the previous line in the same press.
            if (controller.GetCaret().GetPosition() == curLine.GetOffset())
            {
                var index = controller.Context.GetLineByPosition(controller.GetCaret().GetPosition());
                if (index > 0)
                {
                    var newline = controller.Context.GetLine(index - 1);
                    // startWord is the end of the previous line's content, so count covers only
                    // the span between the two lines. For example, a previous line at offset 0
                    // with length 8 and a caret at 10 gives startWord 8 and count 2.
                    var startWord = newline.GetOffset() + newline.GetLength();
                    var count = controller.GetCaret().GetPosition() - startWord;
                    if (!controller.IsRangeReadOnly(startWord, count))
                    {
                        controller.Context.Delete(startWord, count);
                        controller.GetCaret().SetPosition(controller.Context.OffsetToLocation(startWord));
                    }
                }
            }

            controller.MoveCursorRight();
            controller.EndBatchUpdate();
            // The line index is read after EndBatchUpdate, so the redraw starts at the line where
            // the caret ended up.
            controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, controller.Context.GetLineByPosition(controller.GetCaret().GetPosition()))));
            controller.Context.CommitUpdate();
        }
    }
}

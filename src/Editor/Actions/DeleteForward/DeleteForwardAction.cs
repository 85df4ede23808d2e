/*
 * Handles word-wise forward delete as a subclass of DeleteActionBase. A selection goes to the
 * inherited DeleteSelection. At the end of a line's content, the base HandleKeyPress joins the
 * next line. Anywhere else, the run of same-category characters after the caret is removed, unless
 * part of it is read-only. After the batch closes, a redraw from the caret's line to the end is
 * queued and committed.
 */
using System.ComponentModel;
using Editor.Actions.Delete;
using EditorLibrary;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.DeleteForward
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class DeleteForwardAction : DeleteActionBase
    {
        static DeleteForwardAction()
        {
            LicenseManager.Validate(typeof(DeleteForwardAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.GetSelectionManager().HasSelection())
            {
                DeleteSelection(controller);
                return;
            }

            controller.BeginBatchUpdate();
            var curLine = controller.Context.GetChunkForOffset(controller.GetCaret().GetPosition());
            if (controller.GetCaret().GetPosition() == curLine.GetOffset() + curLine.GetLength())
            {
                // The base handler opens and closes its own BeginBatchUpdate/EndBatchUpdate pair
                // inside the batch opened here.
                base.HandleKeyPress(controller);
            }
            else
            {
                var endPosition = ExpertTextParser.SkipSameCategoryRun(controller.Context, controller.GetCaret().GetPosition());
                // An endPosition that is not past the caret means there is no run to remove, so
                // nothing is deleted.
                if (endPosition > controller.GetCaret().GetPosition() && !controller.IsRangeReadOnly(controller.GetCaret().GetPosition(), endPosition - controller.GetCaret().GetPosition()))
                {
                    controller.Context.Delete(controller.GetCaret().GetPosition(), endPosition - controller.GetCaret().GetPosition());
                }
            }

            controller.EndBatchUpdate();
            controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, controller.Context.GetLineByPosition(controller.GetCaret().GetPosition()))));
            controller.Context.CommitUpdate();
        }
    }
}

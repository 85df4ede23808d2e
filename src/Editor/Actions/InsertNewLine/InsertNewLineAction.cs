/*
 * Inserts a line break at the caret, unless the document is read-only or the controller's own
 * handling of '\n' takes the key. All edits share one undo group and one batch, and the finally
 * block closes both, even on the early return or an exception. After the insert, the formatting
 * service is told about the newline. The pending updates are then discarded and replaced by a
 * single redraw from the line above the caret to the end.
 */
using System;
using System.ComponentModel;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.InsertNewLine
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class InsertNewLineAction : ShortcutHandlerBase
    {
        static InsertNewLineAction()
        {
            LicenseManager.Validate(typeof(InsertNewLineAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.Context.IsReadOnly())
            {
                return;
            }

            controller.BeginBatchUpdate();
            controller.Context.GetUndoStack().BeginGroup();
            try
            {
                // A true result means the key was already handled. The finally block still ends
                // the undo group and the batch.
                if (controller.HandleKeyPress('\n'))
                {
                    return;
                }

                controller.InsertText(Environment.NewLine);
                var curLine = controller.GetCaret().GetLine();
                controller.Context.FormattingService.OnCommandEdited(controller, curLine, controller.GetCaret().GetPosition(), '\n');
                controller.MoveCursorRight();
                // Clearing first removes the updates queued during the insert, so only the range
                // queued next is redrawn.
                controller.Context.GetPendingUpdates().Clear();
                // curLine was read after the insert, so curLine - 1 starts the redraw one line
                // above the caret's line.
                controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, curLine - 1)));
            }
            finally
            {
                controller.Context.GetUndoStack().EndGroup();
                controller.EndBatchUpdate();
            }
        }
    }
}

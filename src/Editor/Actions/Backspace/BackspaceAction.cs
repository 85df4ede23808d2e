/*
 * Handles the Backspace key in the expert editor. A selection is removed through
 * DeleteActionBase.DeleteSelection. Otherwise the character or line break before the caret is
 * deleted, the caret moved to the deletion point and a redraw queued, all inside one batch update.
 * Nothing happens at offset 0 or when the character before the caret is read-only.
 */
using System.ComponentModel;
using Editor.Actions.Delete;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.Backspace
{
    /// <summary>
    /// Backspace: removes the selection, or the character before the caret; at a line start it
    /// joins the line to the one above.
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class BackspaceAction : ShortcutHandlerBase
    {
        /// <summary>
        /// Runs once before the class is first used. LicenseManager.Validate throws when no valid
        /// license is found, which leaves the type unusable.
        /// </summary>
        static BackspaceAction()
        {
            LicenseManager.Validate(typeof(BackspaceAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.GetSelectionManager().HasSelection())
            {
                DeleteActionBase.DeleteSelection(controller);
                return;
            }
            int position = controller.GetCaret().GetPosition();
            if (position <= 0 || controller.IsOffsetReadOnly(position - 1))
                return;
            controller.BeginBatchUpdate();
            int line = controller.GetCaret().GetLine();
            var section = controller.Context.GetLine(line);
            if (position == section.GetOffset())
            {
                // At a line start the delimiter of the line above goes.
                var previous = controller.Context.GetLine(line - 1);
                // This is the end of the previous line's text, so the deleted span is only its
                // delimiter. With the line above at offset 0, length 5 and a two-character
                // delimiter, position is 7, start is 5, and 2 characters are deleted.
                int start = previous.GetOffset() + previous.GetLength();
                controller.Context.Delete(start, position - start);
                controller.GetCaret().SetPosition(controller.Context.OffsetToLocation(start));
                // Every line below moves up by one, so the redraw runs from the joined line to the
                // end, while a plain deletion only redraws its own line.
                controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, line - 1)));
            }
            else
            {
                controller.Context.Delete(position - 1, 1);
                controller.GetCaret().SetPosition(controller.Context.OffsetToLocation(position - 1));
                controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.SingleLine, new WordLocation(0, line)));
            }
            controller.MoveCursorRight();
            controller.EndBatchUpdate();
        }
    }
}

/*
 * Handles forward delete and supplies the selection-deletion routine that the other delete actions
 * reuse. If text is selected, HandleKeyPress passes it to DeleteSelection. Otherwise it removes
 * one character at the caret, or, at the end of a line's content, joins the next line by deleting
 * the span between the two lines. Each edit runs between BeginBatchUpdate and EndBatchUpdate. The
 * static constructor checks the license once per type, before first use.
 */
using System.ComponentModel;
using ExpertAreaUpdates;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.Delete
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class DeleteActionBase : ShortcutHandlerBase
    {
        /// <summary>
        /// LicenseManager.Validate throws when no valid license can be granted, so a failed check
        /// here stops the type from initializing and every later use fails.
        /// </summary>
        static DeleteActionBase()
        {
            LicenseManager.Validate(typeof(DeleteActionBase));
        }

        /// <summary>
        /// Removes the selection by moving the caret to the first selected word and clearing the
        /// selection. It does nothing when the selection is empty.
        /// </summary>
        internal static void DeleteSelection(ExpertEditorControl controller)
        {
            // The read-only check comes before BeginBatchUpdate, so this early return leaves no
            // batch open and changes neither the caret nor the selection.
            if (controller.GetSelectionManager().IsSelectionReadOnly())
            {
                return;
            }

            controller.BeginBatchUpdate();
            // When the selection ends one line below the caret's line, the view's IsLastKeyDel
            // flag is set, as it is in the line-join path of HandleKeyPress.
            if (controller.GetSelectionManager().GetSelectionEnd().Line - controller.GetCaret().GetLine() == 1)
            {
                controller.GetExpertView().IsLastKeyDel = true;
            }

            // The caret is placed at the start of the first selection range before the range is
            // removed, so it ends up where the deleted text began.
            controller.GetCaret().SetPosition(controller.GetSelectionManager().GetSelections()[0].StartPosition);
            controller.GetSelectionManager().RemoveSelectedRange();
            controller.FocusEditor();
            controller.EndBatchUpdate();
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.GetSelectionManager().HasSelection())
            {
                DeleteSelection(controller);
                return;
            }

            // Read-only text at the caret blocks the delete.
            if (controller.IsOffsetReadOnly(controller.GetCaret().GetPosition()))
            {
                return;
            }

            // A caret at the text length has nothing after it, so the key is ignored.
            if (controller.GetCaret().GetPosition() < controller.Context.GetTextLength())
            {
                controller.BeginBatchUpdate();
                int index = controller.Context.GetLineByPosition(controller.GetCaret().GetPosition());
                var line = controller.Context.GetLine(index);
                // Caret at the end of the line's content: the span from the caret to the next
                // line's offset is deleted, which joins the two lines. For example, a line at
                // offset 10 with length 5, a caret at 15 and the next line at 17 gives Delete(15,
                // 2). On the last line nothing is removed.
                if (line.GetOffset() + line.GetLength() == controller.GetCaret().GetPosition())
                {
                    if (index + 1 < controller.Context.GetLineCount())
                    {
                        var nextLine = controller.Context.GetLine(index + 1);
                        controller.GetExpertView().IsLastKeyDel = true;
                        controller.Context.Delete(controller.GetCaret().GetPosition(), nextLine.GetOffset() - controller.GetCaret().GetPosition());
                        // The redraw runs from the joined line to the end, because every later
                        // line has moved up.
                        controller.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, index)));
                    }
                }
                else
                {
                    controller.Context.Delete(controller.GetCaret().GetPosition(), 1);
                }

                controller.EndBatchUpdate();
            }
        }
    }
}

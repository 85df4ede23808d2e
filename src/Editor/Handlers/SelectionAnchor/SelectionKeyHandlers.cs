/*
 * Wraps six caret-moving base commands so that each also sets a selection. Each handler records
 * the caret location, lets the base command's HandleKeyPress move the caret, turns off the
 * clear-selection-after-key flag, then passes the old and new locations to ChangeSelection. The
 * recorded location must therefore be read before the base call. A further handler selects from
 * (0,0) to the location of the text's end offset, unless the first selection already covers
 * exactly that span. The last handler only clears the selection.
 */
using System.Windows.Forms;
using Automation.Common;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.UI;
using ExpertEditor;
using ShortcutHandlers;
using Editor.Commands.Toggle;
using Editor.Commands.LineEnd;
using Editor.Commands.Reset;
using Editor.Commands.Normalize;
using Editor.Actions.SelectPageUp;
using Editor.Actions.SelectPageDown;

namespace Editor.Handlers.SelectionAnchor
{
    /// <summary>
    /// Adds the selection step after the column-toggle command's own key handling; the five classes
    /// below repeat the same three steps over other base commands.
    /// </summary>
    internal class SelectionAnchorKeeper : ToggleColumnCommand
    {
        public override void HandleKeyPress(ExpertEditorControl editor)
        {
            // Read before the base call; read afterwards, it would hold the moved position and
            // ChangeSelection would get the same location twice.
            WordLocation wordLocation = editor.GetCaret().GetCurrentLocation();
            base.HandleKeyPress(editor);
            // The selection is kept on every key press, whatever the base command did.
            editor.SetClearSelectionAfterKey(false);
            // The second location is read after the base command ran, so the span runs from the
            // pre-key caret to wherever the base command left it.
            editor.GetSelectionManager().ChangeSelection(wordLocation, editor.GetCaret().GetCurrentLocation());
        }
    }
}

namespace Editor.Handlers.SelectionRange
{

    internal class SelectionRangeKeeper : MoveToLineEndCommand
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

namespace Editor.Handlers.WordAnchor
{

    internal class WordAnchorSelector : ResetCursorCommand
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

namespace Editor.Handlers.WordRange
{

    internal class WordRangeSelector : SelectPageUpAction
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

namespace Editor.Handlers.WordTracker
{

    internal class WordSelectionTracker : NormalizeCursorCommand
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

namespace Editor.Handlers.WordGuard
{

    internal class WordSelectionGuard : SelectPageDownAction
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

namespace Editor.Handlers.LineExtender
{

    /// <summary>
    /// Selects from location (0,0) to the end of the document.
    /// </summary>
    internal class SelectionLineExtender : ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditorControl editor)
        {
            // Done before the early return, so the flag is cleared even when the selection is
            // left as it is.
            editor.SetClearSelectionAfterKey(false);

            WordLocation documentStart = new WordLocation(0, 0);
            // Converts the total text length, an offset one past the last character, into a
            // line/column location, so documentEnd follows the current text each time the key is
            // handled.
            WordLocation documentEnd = editor.Context.OffsetToLocation(editor.Context.GetTextLength());

            if (editor.GetSelectionManager().HasSelection())
            {
                // Only the first selection is compared; if it already spans exactly documentStart
                // to documentEnd, the handler returns and leaves the caret where it is.
                if (editor.GetSelectionManager().GetSelections()[0].StartPosition == documentStart && editor.GetSelectionManager().GetSelections()[0].EndPosition == documentEnd)
                {
                    return;
                }

            }

            // The caret is moved before the selection is set and before MoveCursorRight runs, to
            // the start of the line after documentEnd's line Y as returned by GetNextLineStart.
            editor.GetCaret().SetPosition(editor.GetSelectionManager().GetNextLineStart(documentEnd.Y));
            editor.GetSelectionManager().SetSelection(documentStart, documentEnd);
            editor.MoveCursorRight();
        }
    }
}

namespace Editor.Handlers.SelectionClear
{

    internal class SelectionClearer : ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditorControl editor)
        {
            // Unlike the other handlers, this one does not touch the clear-selection-after-key
            // flag.
            editor.GetSelectionManager().ClearSelection();
        }
    }

}

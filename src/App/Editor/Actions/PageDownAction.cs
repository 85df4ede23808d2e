/*
 * Scrolls the view down by one line height, capped at the scrollbar maximum. The caret is not
 * moved and the selection is kept after this key.
 */
using System;

namespace App.Editor.Actions
{
    internal class PageDownAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            editor.SetClearSelectionAfterKey(false);
            editor.GetScrollPanel().GetVerticalScroll().Value = Math.Min(editor.GetScrollPanel().GetVerticalScroll().Maximum, editor.GetScrollPosition().Y + editor.GetEditorView().GetLineHeight());
        }
    }
}

/*
 * Scrolls the view up by one line height, floored at the scrollbar minimum. The caret is not moved
 * and the selection is kept after this key.
 */
using System;

namespace App.Editor.Actions
{
    internal class PageUpAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            editor.SetClearSelectionAfterKey(false);
            editor.GetScrollPanel().GetVerticalScroll().Value = Math.Max(editor.GetScrollPanel().GetVerticalScroll().Minimum, editor.GetScrollPosition().Y - editor.GetEditorView().GetLineHeight());
        }
    }
}

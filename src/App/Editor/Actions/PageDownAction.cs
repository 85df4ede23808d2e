using System;

namespace App.Editor.Actions
{
    internal class PageDownAction : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            editor.SetIsScrollLocked(false);
            // Clamped because ScrollBar.Value throws when set above Maximum.
            editor.GetVerticalScrollBar().GetVerticalScroll().Value = Math.Min(editor.GetVerticalScrollBar().GetVerticalScroll().Maximum, editor.GetScrollPosition().Y + editor.GetEditorView().GetLineHeight());
        }
    }
}

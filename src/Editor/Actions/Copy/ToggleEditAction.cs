using ShortcutHandlers;
using ExpertEditor;

namespace Editor.Actions.Copy
{
	internal class ToggleEditAction : ShortcutHandlerBase
	{
		public override void HandleKeyPress(ExpertEditorControl editor)
		{
			// Scroll lock is released before the selection is acted on.
			editor.SetIsScrollLocked(false);
			editor.GetClipboard().EditCopy(null, null);
		}
	}
}

using ShortcutHandlers;
using ExpertEditor;

namespace Editor.Actions.Copy
{
	internal class ToggleEditAction : ShortcutHandlerBase
	{
		public override void HandleKeyPress(ExpertEditorControl editor)
		{
			// The selection is kept; the flag is cleared before the selection is acted on.
			editor.SetClearSelectionAfterKey(false);
			editor.GetClipboard().EditCopy(null, null);
		}
	}
}

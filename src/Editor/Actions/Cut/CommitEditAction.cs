using ShortcutHandlers;
using ExpertEditor;

namespace Editor.Actions.Cut
{
	internal class CommitEditAction : ShortcutHandlerBase
	{
		public override void HandleKeyPress(ExpertEditorControl editor)
		{
			// Leaves the selection untouched whenever editor.Context.IsReadOnly() returns true.
			if (editor.Context.IsReadOnly())
			{
				return;
			}
			editor.GetClipboard().OnDeleteCommand(null, null);
		}
	}
}

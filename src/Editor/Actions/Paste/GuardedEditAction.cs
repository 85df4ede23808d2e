using ShortcutHandlers;
using ExpertEditor;

namespace Editor.Actions.Paste
{
	/// <summary>
	/// Does nothing while editor.Context.IsReadOnly() returns true.
	/// </summary>
	internal class GuardedEditAction : ShortcutHandlerBase
	{
		public override void HandleKeyPress(ExpertEditorControl editor)
		{
			if (editor.Context.IsReadOnly())
			{
				return;
			}
			editor.GetClipboard().OnPasteCommand(null, null);
		}
	}
}

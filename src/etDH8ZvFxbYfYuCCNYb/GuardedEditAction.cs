using ShortcutHandlers;
using ExpertEditor;

namespace etDH8ZvFxbYfYuCCNYb
{
	/// <summary>
	/// Does nothing while editor.Context.eaiTmDMWP() returns true.
	/// </summary>
	internal class GuardedEditAction : ShortcutHandlerBase
	{
		public override void HandleKeyPress(ExpertEditorControl editor)
		{
			if (editor.Context.eaiTmDMWP())
			{
				return;
			}
			editor.GetSelection().eZTt5KM3j(null, null);
		}
	}
}

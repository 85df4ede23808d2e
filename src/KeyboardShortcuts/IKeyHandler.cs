/*
 * A key handler names its key combinations and acts on an editor.
 */
using System.Windows.Forms;
using ExpertEditor;

namespace KeyboardShortcuts
{
	internal interface IKeyHandler
	{
		void HandleKeyPress(ExpertEditorControl editor);
		Keys[] Keys
		{
			get;
			set;
		}
	}
}

using System.Windows.Forms;
using TELLAVEL.EditorX.Controller;
using ShortcutHandlers;
using ExpertEditor;
using FindReplace;

namespace FormHandlers
{
    /// <summary>
    /// Opens the find dialog for the current editor
    /// </summary>
    class FloatingFormHandler : ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditorControl a)
        {
            //Dispose the previous dialog
            if (Global.FileSystem != null)
            {
                // Only one find dialog exists at a time; the earlier one is disposed before a new
                // one takes its place.
                Global.FileSystem.Dispose();
            }

            Global.FileSystem = new FindDialog(a);
            Global.FileSystem.FormClosed += delegate(object sender, FormClosedEventArgs e)
                {
                Global.FileSystem.Dispose();
                };

            //Show the dialog
            Global.FileSystem.StartPosition = FormStartPosition.CenterScreen;
            // Show is modeless, so TopMost keeps the dialog above the editor while typing goes on.
            Global.FileSystem.TopMost = true;
            Global.FileSystem.TopLevel = true;
            Global.FileSystem.Show();
        }
    }
}

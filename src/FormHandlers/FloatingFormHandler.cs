/*
 * Replaces any open find dialog with a new one for the given editor, shown centered and topmost;
 * Global.FindWindow holds the one live dialog.
 */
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
            if (Global.FindWindow != null)
            {
                // Disposing the earlier dialog before the reference is replaced keeps a single
                // find window open.
                Global.FindWindow.Dispose();
            }

            Global.FindWindow = new FindDialog(a);
            // The handler reads Global.FindWindow when the dialog closes, not the instance created
            // here.
            Global.FindWindow.FormClosed += delegate(object sender, FormClosedEventArgs e)
                {
                Global.FindWindow.Dispose();
                };

            //Show the dialog
            Global.FindWindow.StartPosition = FormStartPosition.CenterScreen;
            Global.FindWindow.TopMost = true;
            Global.FindWindow.TopLevel = true;
            Global.FindWindow.Show();
        }
    }
}

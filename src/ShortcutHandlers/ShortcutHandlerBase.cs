using System.Windows.Forms;
using KeyboardShortcuts;
using ExpertEditor;

namespace ShortcutHandlers
{
    /// <summary>
    /// Base class of the handlers that react to a keyboard shortcut in the editor.
    /// </summary>
    abstract class ShortcutHandlerBase : IKeyHandler
    {

        #region IKeyHandler Members

        private Keys[] keys;

        public abstract void HandleKeyPress(ExpertEditorControl p);
        #endregion

        #region Public Properties
        /// <summary>
        /// The keys that trigger this handler. The setter keeps the given array itself, so later
        /// changes to it show here.
        /// </summary>
        public Keys[] Keys
        {
            get { return keys; }
            set { keys = value; }        
        }
        #endregion
    }
}

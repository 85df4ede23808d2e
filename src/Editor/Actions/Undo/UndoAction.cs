/*
 * Sends the shortcut to the expert view's Undo, with no checks of its own beyond the per-type
 * license validation.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;

namespace Editor.Actions.Undo
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class UndoAction : ShortcutHandlerBase
    {
        static UndoAction()
        {
            LicenseManager.Validate(typeof(UndoAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            controller.GetExpertView().Undo();
        }
    }
}

/*
 * Sends the shortcut to the expert view's Redo, with no checks of its own beyond the per-type
 * license validation.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;

namespace Editor.Actions.Redo
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class RedoAction : ShortcutHandlerBase
    {
        static RedoAction()
        {
            LicenseManager.Validate(typeof(RedoAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            controller.GetExpertView().Redo();
        }
    }
}

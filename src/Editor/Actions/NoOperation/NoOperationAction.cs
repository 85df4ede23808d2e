/*
 * Shortcut handler whose HandleKeyPress is empty, so a key bound to it makes no change in the
 * editor. Only the license check in its static constructor has any effect.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;

namespace Editor.Actions.NoOperation
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class NoOperationAction : ShortcutHandlerBase
    {
        static NoOperationAction()
        {
            LicenseManager.Validate(typeof(NoOperationAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
        }
    }
}

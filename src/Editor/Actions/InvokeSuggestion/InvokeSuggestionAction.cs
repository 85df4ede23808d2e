/*
 * Maps a shortcut to the controller's UpdateExpertWord call, with no checks of its own beyond the
 * per-type license validation.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;

namespace Editor.Actions.InvokeSuggestion
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class InvokeSuggestionAction : ShortcutHandlerBase
    {
        static InvokeSuggestionAction()
        {
            LicenseManager.Validate(typeof(InvokeSuggestionAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            controller.UpdateExpertWord();
        }
    }
}

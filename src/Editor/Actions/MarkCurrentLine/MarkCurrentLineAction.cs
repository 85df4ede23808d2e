/*
 * Stores the word under the caret as the editor context's cached parameter. Then, only when the
 * controller reports an expert word parameter, it shows suggestions for that word, limited to the
 * CNCTypeDefinition object type.
 */
using System.ComponentModel;
using Automation.Core.Shared.Enums;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;

namespace Editor.Actions.MarkCurrentLine
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class MarkCurrentLineAction : ShortcutHandlerBase
    {
        private const BaseObjectsTypes SuggestionObjectType = BaseObjectsTypes.CNCTypeDefinition;

        static MarkCurrentLineAction()
        {
            LicenseManager.Validate(typeof(MarkCurrentLineAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            // Caching happens before the check, so the word is stored even when no suggestions are
            // shown.
            controller.EditorContext.SetCachedParameter(controller.GetCurrentWord());
            if (controller.HasExpertWordParameter())
            {
                controller.ShowSuggestions(controller.GetCurrentWord(), SuggestionObjectType);
            }
        }
    }
}

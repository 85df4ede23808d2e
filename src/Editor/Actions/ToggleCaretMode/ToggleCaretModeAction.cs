/*
 * Switches the caret between insert and overwrite mode, and does nothing when the document is
 * read-only. The switch maps InsertMode to OverwriteMode and back. Any other CaretMode value
 * matches neither case and is left as it is.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace Editor.Actions.ToggleCaretMode
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class ToggleCaretModeAction : ShortcutHandlerBase
    {
        static ToggleCaretModeAction()
        {
            LicenseManager.Validate(typeof(ToggleCaretModeAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            if (controller.Context.IsReadOnly())
            {
                return;
            }

            switch (controller.GetCaret().GetCaretMode())
            {
                case CaretMode.InsertMode:
                    controller.GetCaret().SetCaretMode(CaretMode.OverwriteMode);
                    break;
                case CaretMode.OverwriteMode:
                    controller.GetCaret().SetCaretMode(CaretMode.InsertMode);
                    break;
            }
        }
    }
}

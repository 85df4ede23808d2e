/*
 * Moves the caret up one page. The target line from GetPageUpLine is clamped at 0, the caret is
 * placed at column 0 of that line, and then MoveCursorDown is called.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;

namespace Editor.Actions.SelectPageUp
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class SelectPageUpAction : ShortcutHandlerBase
    {
        static SelectPageUpAction()
        {
            LicenseManager.Validate(typeof(SelectPageUpAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            var curLine = controller.GetCaret().GetLine();
            // A negative page-up result, such as -3 near the top, becomes 0. When that equals
            // curLine, the key does nothing.
            var destLine = System.Math.Max(controller.Context.GetPageUpLine(curLine, controller.GetEditorView().GetLineHeight()), 0);
            if (curLine == destLine)
            {
                return;
            }

            controller.GetCaret().SetPosition(new WordLocation(0, destLine));
            controller.MoveCursorDown();
        }
    }
}

/*
 * Moves the caret down one page. The context computes the target line from the current line and
 * the view's line height, and the result is clamped to the last line. The caret is placed at
 * column 0 of that line, and then MoveCursorDown runs.
 */
using System.ComponentModel;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;

namespace Editor.Actions.SelectPageDown
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class SelectPageDownAction : ShortcutHandlerBase
    {
        static SelectPageDownAction()
        {
            LicenseManager.Validate(typeof(SelectPageDownAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            var curLine = controller.GetCaret().GetLine();
            // For example, with 50 lines, a page-down result of 60 is clamped to 49. On the last
            // line that clamp makes destLine equal curLine, so the key does nothing.
            var destLine = System.Math.Min(controller.Context.GetPageDownLine(curLine, controller.GetEditorView().GetLineHeight()), controller.Context.GetLineCount() - 1);
            if (curLine == destLine)
            {
                return;
            }

            controller.GetCaret().SetPosition(new WordLocation(0, destLine));
            controller.MoveCursorDown();
        }
    }
}

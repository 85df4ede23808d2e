using System.Drawing;
using System.Windows.Forms;

internal class CaretUpAction : ShortcutHandlers.ShortcutHandlerBase
{
    public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
    {
        var position = editor.GetTextBuffer().GetPosition();
        var line = position.Y;
        var visualLine = editor.Context.GetVisibleRow(line);
        // The first visual line has no line above, so nothing moves.
        if (visualLine > 0)
        {
            var point = new Point(editor.GetFontMetrics().GetColumnX(line, position.X), editor.GetFontMetrics().GetOrigin().Y + ((visualLine - 1) * editor.GetFontMetrics().GetLineHeight()) - editor.GetFontMetrics().GetEditor().GetScrollPosition().Y);
            editor.GetTextBuffer().SetPosition(editor.GetFontMetrics().PointToLocation(point));
            editor.MoveCursorDown();
        }
    }
}

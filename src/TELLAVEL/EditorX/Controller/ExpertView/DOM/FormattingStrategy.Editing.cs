namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The part of the formatting strategy that works through the editing surface.
    /// </summary>
    internal partial class FormattingStrategy
    {
        /// <summary>
        /// Called by the editor after a character was typed on a line. A line break gives the new
        /// line the leading blanks of the line before it, when it has none of its own.
        /// </summary>
        public void OnCommandEdited(ExpertEditor.ExpertEditorControl editor, int line, int offset, char typed)
        {
            if (typed != '\n' || line <= 0 || line >= editor.Context.GetLineCount())
            {
                return;
            }

            string previous = editor.Context.GetText(editor.Context.GetLine(line - 1));
            string indent = previous.Substring(0, previous.Length - previous.TrimStart(' ', '\t').Length);
            App.Editor.Sections.TextSection current = editor.Context.GetLine(line);
            string text = editor.Context.GetText(current);
            if (indent.Length == 0 || (text.Length > 0 && (text[0] == ' ' || text[0] == '\t')))
            {
                return;
            }

            editor.Context.InsertString(current.GetOffset(), indent);
            editor.GetCaret().SetPosition(new TELLAVEL.EditorX.Controller.WordLocation(editor.GetCaret().GetColumn() + indent.Length, line));
        }
    }
}

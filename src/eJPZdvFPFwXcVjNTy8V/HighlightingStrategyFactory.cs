namespace eJPZdvFPFwXcVjNTy8V
{
    /// <summary>
    /// How the document is edited beyond inserting and removing text: the search for the bracket
    /// that matches another.
    /// </summary>
    internal class HighlightingStrategyFactory
    {
        /// <summary>
        /// Searches back from offset for the open bracket that is not closed before offset;
        /// pairs met on the way are skipped. -1 when there is none.
        /// </summary>
        public int BackBrace(TextBuffer document, int offset, char open, char close)
        {
            int depth = 0;
            for (int i = offset; i >= 0; i--)
            {
                char c = document.GetCharAt(i);
                if (c == open)
                {
                    if (depth == 0)
                    {
                        return i;
                    }

                    depth--;
                }
                else if (c == close)
                {
                    depth++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Searches on from offset for the close bracket of a pair opened before offset; pairs met
        /// on the way are skipped. -1 when there is none.
        /// </summary>
        public int ForeBrace(TextBuffer document, int offset, char open, char close)
        {
            int depth = 0;
            for (int i = offset; i < document.GetTextLength(); i++)
            {
                char c = document.GetCharAt(i);
                if (c == close)
                {
                    if (depth == 0)
                    {
                        return i;
                    }

                    depth--;
                }
                else if (c == open)
                {
                    depth++;
                }
            }

            return -1;
        }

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
            editor.GetTextBuffer().SetPosition(new TELLAVEL.EditorX.Controller.WordLocation(editor.GetTextBuffer().GetColumn() + indent.Length, line));
        }
    }
}

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// How the document is edited beyond inserting and removing text: the search for the bracket
    /// that matches another.
    /// </summary>
    internal partial class FormattingStrategy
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
    }
}

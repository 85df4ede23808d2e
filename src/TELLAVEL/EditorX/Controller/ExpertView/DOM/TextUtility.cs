namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// Compares a region of a document with a word.
    /// </summary>
    internal static class TextUtility
    {
        /// <summary>
        /// True when the length characters at offset are exactly word.
        /// </summary>
        public static bool RegionMatches(TextBuffer buffer, int offset, int length, string word)
        {
            return RegionMatches(buffer, true, offset, length, word);
        }

        /// <summary>
        /// True when the length characters at offset are word; without caseSensitive the
        /// characters are compared upper-cased, as a case-insensitive key is stored.
        /// </summary>
        public static bool RegionMatches(TextBuffer buffer, bool caseSensitive, int offset, int length, string word)
        {
            if (length != word.Length || offset + length > buffer.GetTextLength())
            {
                return false;
            }

            for (int i = 0; i < length; i++)
            {
                char c = buffer.GetCharAt(offset + i);
                if ((caseSensitive ? c : char.ToUpper(c)) != word[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}

/*
 * Holds a document's characters in one StringBuilder, read and edited by offset and length.
 */
using System.Text;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The character storage of a document.
    /// </summary>
    internal class DocumentModel : IDataBufferLogic
    {
        private readonly StringBuilder content = new StringBuilder();

        public int Length => content.Length;

        public void Insert(int offset, string text) => content.Insert(offset, text);

        public void Remove(int offset, int length) => content.Remove(offset, length);

        /// <summary>
        /// Replacing 2 characters at offset 5 with "abc" removes offsets 5 and 6, then inserts the
        /// three characters at 5.
        /// </summary>
        public void Replace(int offset, int length, string text)
        {
            content.Remove(offset, length);
            content.Insert(offset, text);
        }

        /// <summary>
        /// An offset or length outside the content makes StringBuilder throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetText(int offset, int length) => content.ToString(offset, length);

        public char GetCharAt(int offset) => content[offset];

        public void SetContent(string text)
        {
            content.Clear();
            content.Append(text);
        }
    }
}

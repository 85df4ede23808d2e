namespace App.Editor.Sections
{
    /// <summary>
    /// Where a line stands in its document: its line number and start offset, as last set by the
    /// document's line list. Empty marks a line that was removed from the document.
    /// </summary>
    internal struct SectionState
    {
        public static readonly SectionState Empty = default(SectionState);

        private readonly bool valid;
        private readonly int lineNumber;
        private readonly int offset;

        public SectionState(int lineNumber, int offset)
        {
            valid = true;
            this.lineNumber = lineNumber;
            this.offset = offset;
        }

        public bool IsValid() => valid;

        /// <summary>
        /// The line number.
        /// </summary>
        public int GetLineNumber() => lineNumber;

        public int GetOffset() => offset;
    }
}

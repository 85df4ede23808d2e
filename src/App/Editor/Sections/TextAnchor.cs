using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace App.Editor.Sections
{
    /// <summary>
    /// A position inside a line that follows the edits of the document. Its offset is relative to
    /// the line; the line moves it on insert, remove, split and merge.
    /// </summary>
    internal sealed class TextAnchor
    {
        private TextSection section;
        private int offset;
        private AnchorMovementType movementType;

        public TextAnchor(TextSection section, int offset)
        {
            this.section = section;
            this.offset = offset;
        }

        public int GetOffset() => offset;

        public void SetOffset(int value) => offset = value;

        public void SetSection(TextSection value) => section = value;

        public AnchorMovementType GetMovementType() => movementType;

        public void SetMovementType(AnchorMovementType value) => movementType = value;

        /// <summary>
        /// True once the text around the anchor was removed.
        /// </summary>
        public bool IsDeleted => section == null;

        /// <summary>
        /// The anchor's place as column and line; Empty once deleted.
        /// </summary>
        public WordLocation GetLocation()
        {
            return section == null ? WordLocation.Empty : new WordLocation(offset, section.GetLineNumber());
        }

        internal void Delete(ref EditChange change)
        {
            section = null;
            change.AddDeleted(this);
        }
    }
}

using System.Drawing;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// Marks a range of the document: a block colour, an underline or a wave line, with an
    /// optional tip text. The range moves with the edits of the document.
    /// </summary>
    internal class TextMarker
    {
        private readonly TextMarkerType markerType;
        private readonly Color backColor;
        private readonly Color foreColor;
        private readonly string text;
        private readonly bool readOnly;

        public TextMarker(int offset, int length, TextMarkerType markerType, Color backColor, Color foreColor)
        {
            Offset = offset;
            Length = length;
            this.markerType = markerType;
            this.backColor = backColor;
            this.foreColor = foreColor;
        }

        public TextMarker(int offset, int length, TextMarkerType markerType, Color backColor, string text)
        {
            Offset = offset;
            Length = length;
            this.markerType = markerType;
            this.backColor = backColor;
            foreColor = backColor;
            this.text = text;
        }

        public int Offset { get; internal set; }

        public int Length { get; internal set; }

        public TextMarkerType GetMarkerType() => markerType;

        /// <summary>
        /// The block colour, or the line colour of an underline or wave line.
        /// </summary>
        public Color GetBackColor() => backColor;

        public Color GetForeColor() => foreColor;

        /// <summary>
        /// The tip text; null when there is none.
        /// </summary>
        public string GetText() => text;

        /// <summary>
        /// True when the marked text may not be edited. No marker of this program is made
        /// read-only, so this stays false.
        /// </summary>
        public bool IsReadOnly() => readOnly;
    }
}

using System;
using App.Editor.Sections;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    internal delegate void DocumentChangedEventHandler(object sender, DocumentChangedEventArgs e);

    internal delegate void LineLengthChangedEventHandler(object sender, LineLengthChangedEventArgs e);

    internal delegate void LineCountChangedEventHandler(object sender, LineCountChangedEventArgs e);

    /// <summary>
    /// An edit of the document: length characters at offset were replaced by text.
    /// </summary>
    internal class DocumentChangedEventArgs : EventArgs
    {
        private readonly int offset;
        private readonly int length;
        private readonly string text;

        public DocumentChangedEventArgs(TextBuffer document, int offset, int length, string text)
        {
            this.offset = offset;
            this.length = length;
            this.text = text;
        }

        public int GetOffset() => offset;

        public int GetLength() => length;

        public string GetText() => text;
    }

    /// <summary>
    /// A line changed its length; moved is the number of lines the same edit added (negative:
    /// removed) after it.
    /// </summary>
    internal class LineLengthChangedEventArgs : EventArgs
    {
        private readonly TextSection section;

        public LineLengthChangedEventArgs(TextBuffer document, TextSection section, int moved)
        {
            this.section = section;
        }

        public TextSection GetSection() => section;
    }

    /// <summary>
    /// The number of lines changed: lines were added (positive) or removed (negative) after the
    /// first line index.
    /// </summary>
    internal class LineCountChangedEventArgs : EventArgs
    {
        private readonly int firstLineIndex;
        private readonly int lines;

        public LineCountChangedEventArgs(TextBuffer document, int firstLineIndex, int lines)
        {
            this.firstLineIndex = firstLineIndex;
            this.lines = lines;
        }

        public int GetFirstLineIndex() => firstLineIndex;

        public int GetLines() => lines;
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using App.Editor.Sections;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The lines of a document, in order. Every line knows its number and start offset (its
    /// SectionState); an edit renumbers the lines from the first one it touched. A line's length
    /// (TextSection.TotalLength) includes its delimiter ("\n" or "\r\n",
    /// TextSection.DelimiterLength); the last line has none. There is always at least one line.
    /// </summary>
    internal class LineManager
    {
        private readonly TextBuffer document;
        private readonly List<TextSection> lines = new List<TextSection>();
        private readonly ReadOnlyCollection<TextSection> readOnlyLines;
        private HighlightingStrategy highlighting;

        public LineManager(TextBuffer document, HighlightingStrategy highlighting)
        {
            this.document = document;
            this.highlighting = highlighting;
            readOnlyLines = lines.AsReadOnly();
            lines.Add(new TextSection());
            Renumber(0);
        }

        public HighlightingStrategy Highlighting
        {
            get => highlighting;
            set
            {
                highlighting = value;
                highlighting?.MarkTokens(document, readOnlyLines);
            }
        }

        public int Count => lines.Count;

        public IList<TextSection> GetLines() => readOnlyLines;

        public TextSection GetLine(int index) => lines[index];

        /// <summary>
        /// The number of the line holding offset. The offset just past a delimiter belongs to the
        /// next line; the end of the text to the last line.
        /// </summary>
        public int GetLineNumber(int offset)
        {
            int low = 0, high = lines.Count - 1;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (lines[mid].GetOffset() <= offset)
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }

            return low;
        }

        /// <summary>
        /// Replaces every line by the lines of text. The storage must already hold text.
        /// </summary>
        public void SetContent(string text)
        {
            var change = new EditChange();
            foreach (var line in lines)
            {
                line.Detach(ref change);
            }

            lines.Clear();
            lines.Add(new TextSection());
            Renumber(0);
            InsertLines(0, text);
            highlighting?.MarkTokens(document, readOnlyLines);
        }

        /// <summary>
        /// Follows an insert of text at offset. The storage must already hold the text.
        /// </summary>
        public void Insert(int offset, string text)
        {
            int index = GetLineNumber(offset);
            int added = InsertLines(offset, text);
            Changed(index, added);
        }

        /// <summary>
        /// Follows a removal of length characters at offset. The storage must already be without
        /// them.
        /// </summary>
        public void Remove(int offset, int length)
        {
            if (length == 0)
            {
                return;
            }

            int first = GetLineNumber(offset);
            int last = GetLineNumber(offset + length);
            var line = lines[first];
            int column = offset - line.GetOffset();
            var change = new EditChange();
            if (first == last)
            {
                line.OnTextRemoved(ref change, column, length);
                line.TotalLength -= length;
            }
            else
            {
                // The tail of the first line, the lines between and the head of the last line go;
                // what is left of the last line joins the first one.
                var lastLine = lines[last];
                int endColumn = offset + length - lastLine.GetOffset();
                line.OnTextRemoved(ref change, column, line.TotalLength - column);
                for (int i = first + 1; i < last; i++)
                {
                    lines[i].Detach(ref change);
                }

                lastLine.OnTextRemoved(ref change, 0, endColumn);
                line.MergeFrom(lastLine, column);
                line.TotalLength = column + lastLine.TotalLength - endColumn;
                lastLine.Detach(ref change);
                lines.RemoveRange(first + 1, last - first);
            }

            Changed(first, first - last);
        }

        private void Changed(int first, int moved)
        {
            Renumber(first);
            int end = System.Math.Max(first, first + moved);
            for (int i = first; i <= end; i++)
            {
                SetDelimiter(lines[i]);
            }

            if (highlighting != null)
            {
                var changed = new List<TextSection>();
                for (int i = first; i <= end; i++)
                {
                    changed.Add(lines[i]);
                }

                highlighting.MarkTokens(document, changed);
            }

            document.OnLineLengthChanged(new LineLengthChangedEventArgs(document, lines[first], moved));
            if (moved != 0)
            {
                document.OnLineCountChanged(new LineCountChangedEventArgs(document, first, moved));
            }
        }

        /// <summary>
        /// Grows the line at offset by text and splits it after every "\n" of text. Returns the
        /// number of lines added.
        /// </summary>
        private int InsertLines(int offset, string text)
        {
            int index = GetLineNumber(offset);
            var line = lines[index];
            int column = offset - line.GetOffset();
            line.OnTextInserted(column, text.Length);
            line.TotalLength += text.Length;
            int added = 0;
            int consumed = 0;
            for (int k = text.IndexOf('\n'); k >= 0; k = text.IndexOf('\n', k + 1))
            {
                // The line is cut after the "\n"; its old delimiter goes to the new line.
                int end = column + k + 1 - consumed;
                var next = new TextSection();
                next.TotalLength = line.TotalLength - end;
                next.DelimiterLength = line.DelimiterLength;
                line.TotalLength = end;
                line.DelimiterLength = 0;
                line.SplitTo(next);
                line.DelimiterLength = 1;
                lines.Insert(index + added + 1, next);
                consumed += end;
                line = next;
                added++;
            }

            if (added > 0)
            {
                Renumber(index);
                for (int i = index; i <= index + added; i++)
                {
                    SetDelimiter(lines[i]);
                }
            }

            return added;
        }

        /// <summary>
        /// Sets the line's delimiter length from the text: 0 for the last line, 2 for "\r\n", 1
        /// for "\n".
        /// </summary>
        private void SetDelimiter(TextSection line)
        {
            int end = line.GetOffset() + line.TotalLength;
            if (line.GetLineNumber() == lines.Count - 1)
            {
                line.DelimiterLength = 0;
            }
            else
            {
                line.DelimiterLength = line.TotalLength >= 2 && document.GetCharAt(end - 2) == '\r' ? 2 : 1;
            }
        }

        private void Renumber(int from)
        {
            int offset = from == 0 ? 0 : lines[from - 1].GetOffset() + lines[from - 1].TotalLength;
            for (int i = from; i < lines.Count; i++)
            {
                lines[i].state = new SectionState(i, offset);
                offset += lines[i].TotalLength;
            }
        }
    }
}

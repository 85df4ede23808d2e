/*
 * Paints the text area of an editing surface and maps between pixels and document locations. Every
 * column sits on a fixed grid: its x is its tab-expanded visual column times one character width
 * measured from the font, less the horizontal scroll. Paint turns the vertical scroll into a top
 * visible row, maps each row to a document line through the document's row mapping, and for each
 * line crossing the clip draws marker fills, then selection, then characters, then wave
 * underlines, with the caret last. GetWordLocationAt runs this backwards, turning a point into a
 * row, a line and then a column. The metrics come from ResetLayout, which the constructor calls
 * and which needs calling again when the font changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Drawing;
using App.Editor.Sections;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    /// <summary>
    /// The text area of an editing surface: paints the visible lines with their spans, markers
    /// and selection, and converts between pixels and document locations. Columns are drawn on
    /// a fixed grid of the font's character width; a tab reaches the next tab stop.
    /// </summary>
    internal class EditorView : IDisposable
    {
        private readonly ExpertEditorControl editor;
        private Rectangle bounds;
        private int lineHeight;
        private int charWidth;
        private int spaceWidth;

        public Cursor Cursor = Cursors.IBeam;

        public EditorView(ExpertEditorControl editor)
        {
            this.editor = editor;
            ResetLayout();
        }

        private TextBuffer Document
        {
            get { return editor.Context; }
        }

        private int TabIndent
        {
            // Kept at least 1 so the tab-stop arithmetic below never divides by zero.
            get { return Math.Max(1, editor.GetExpertView().TabIndent); }
        }

        /// <summary>Measures the font again after the options changed.</summary>
        public void ResetLayout()
        {
            Font font = editor.GetTextRenderer().GetFont();
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                lineHeight = Math.Max(1, font.Height);
                // Ten M's measured without GDI+ padding and divided by ten give the grid width: a
                // 73.4 px measurement yields round(7.34) = 7. The Math.Max keeps it a valid
                // divisor for GetWidthInCols and GetLocationAtX.
                charWidth = Math.Max(1, (int)Math.Round(g.MeasureString("MMMMMMMMMM", font, 1000, StringFormat.GenericTypographic).Width / 10));
                // On a fixed grid a space is one ordinary column.
                spaceWidth = charWidth;
            }
        }

        public ExpertEditorControl GetEditor() { return editor; }
        public int GetLineHeight() { return lineHeight; }
        public int GetCharWidth() { return charWidth; }
        public int GetSpaceWidth() { return spaceWidth; }
        public Rectangle GetTextRegion() { return bounds; }
        public void SetBounds(Rectangle value) { bounds = value; }

        /// <summary>Lines that fit in the area, the partly shown last one included.</summary>
        public int GetVisibleLineCount() { return 1 + bounds.Height / lineHeight; }
        public int GetWidthInCols() { return bounds.Width / charWidth; }
        /// <summary>
        /// This is a visible row, not a document line; Paint maps it with GetLineAt. With scroll Y
        /// 45 and lineHeight 16, the top row is 2 and GetDrawingRemainder is 13.
        /// </summary>
        public int GetTopLine() { return editor.GetScrollPosition().Y / lineHeight; }
        /// <summary>How many pixels of the top line are scrolled out of view.</summary>
        public int GetDrawingRemainder() { return editor.GetScrollPosition().Y % lineHeight; }

        /// <summary>The visual column (tabs expanded) of a column of a line.</summary>
        public int GetColumnOffset(int line, int column)
        {
            // An unknown line is treated as one visual column per character.
            if (line < 0 || line >= Document.GetLineCount())
                return column;
            TextSection section = Document.GetLine(line);
            int visual = 0;
            // Only real characters are walked; columns past the end are added afterwards.
            int end = Math.Min(column, section.GetLength());
            for (int i = 0; i < end; i++)
            {
                // A tab jumps to the next multiple of TabIndent. With TabIndent 4, visual 5
                // becomes 8, and visual 4 also becomes 8, so a tab already on a stop still moves a
                // full stop.
                if (Document.GetCharAt(section.GetOffset() + i) == '\t')
                    visual = (visual / TabIndent + 1) * TabIndent;
                else
                    visual++;
            }
            // Columns past the line end count one each.
            return visual + Math.Max(0, column - end);
        }

        /// <summary>The x of a column of a line in the area, the horizontal scroll taken off.</summary>
        public int GetColumnX(int line, int column)
        {
            return GetColumnOffset(line, column) * charWidth - editor.GetScrollPosition().X;
        }

        /// <summary>The location on a line nearest to an x that includes the horizontal scroll.</summary>
        public WordLocation GetLocationAtX(int line, int x)
        {
            line = Math.Max(0, Math.Min(Document.GetLineCount() - 1, line));
            TextSection section = Document.GetLine(line);
            // Rounds x to the nearest grid column: with charWidth 8, x 12 gives (12 + 4) / 8 = 2.
            int wanted = (x + charWidth / 2) / charWidth;
            int visual = 0;
            for (int i = 0; i < section.GetLength(); i++)
            {
                int next = Document.GetCharAt(section.GetOffset() + i) == '\t' ? (visual / TabIndent + 1) * TabIndent : visual + 1;
                // Inside a wide character such as a tab, the caret goes after it only past its
                // middle. With a tab spanning 0 to 4, wanted 3 gives column i + 1 and wanted 2
                // gives i. For a one-column character, wanted equals visual, which gives i.
                if (wanted < next)
                    return new WordLocation(wanted - visual > (next - visual) / 2 ? i + 1 : i, line);
                visual = next;
            }
            int column = section.GetLength();
            // Past the line end the click keeps its column only when the options allow it;
            // otherwise it stops at the line length.
            if (editor.GetTextRenderer().AllowCaretBeyondLineEnd() && wanted > visual)
                column += wanted - visual;
            return new WordLocation(column, line);
        }

        /// <summary>The document location under a point of the area.</summary>
        public WordLocation GetWordLocationAt(int x, int y)
        {
            // The clamp guards a row beyond the last line, since GetLocationAtX expects a line
            // inside the document.
            int row = Math.Max(0, (y + editor.GetScrollPosition().Y) / lineHeight);
            int line = Math.Min(Document.GetLineCount() - 1, Document.GetLineAt(row));
            return GetLocationAtX(line, x + editor.GetScrollPosition().X);
        }

        public void Paint(Graphics g, Rectangle clip)
        {
            // The clip is cleared first, so with no document the area is simply blank.
            g.FillRectangle(SystemBrushes.Window, clip);
            if (Document == null)
                return;
            Font font = editor.GetTextRenderer().GetFont();
            int top = GetTopLine();
            int count = Document.GetLineCount();
            // The extra row covers the partly scrolled one at the bottom. The loop stops at the
            // first row that maps outside the document.
            for (int row = top; row <= top + GetVisibleLineCount(); row++)
            {
                int line = Document.GetLineAt(row);
                if (line < 0 || line >= count)
                    break;
                // Rows are placed from the full scroll, so the top row can start above the area by
                // GetDrawingRemainder pixels.
                int y = bounds.Y + row * lineHeight - editor.GetScrollPosition().Y;
                Rectangle lineRect = new Rectangle(bounds.X, y, bounds.Width, lineHeight);
                if (lineRect.IntersectsWith(clip))
                    PaintLine(g, line, lineRect, font);
            }
            editor.GetCaret().Paint(g);
        }

        private int X(int line, int column)
        {
            // Adds the area's left edge, giving control coordinates.
            return bounds.X + GetColumnX(line, column);
        }

        private void PaintLine(Graphics g, int line, Rectangle rect, Font font)
        {
            TextSection section = Document.GetLine(line);
            int offset = section.GetOffset();
            int length = section.GetLength();
            // A length of at least 1 lets an empty line still find markers at its offset.
            List<TextMarker> markers = Document.GetTextMarkers().GetMarkersInRange(offset, Math.Max(1, length));
            foreach (TextMarker marker in markers)
            {
                if (marker.GetMarkerType() != TextMarkerType.SolidBlock)
                    continue;
                // The marker is cut to this line and turned into columns. The fill is at least one
                // character wide, so a part of zero width still shows.
                int from = Math.Max(offset, marker.Offset) - offset;
                int to = Math.Min(offset + length, marker.Offset + marker.Length) - offset;
                g.FillRectangle(PenBrushCache.GetBrush(marker.GetBackColor()), X(line, from), rect.Y, Math.Max(charWidth, X(line, to) - X(line, from)), lineHeight);
            }
            foreach (ISelection selection in editor.GetSelectionManager().GetSelections())
            {
                if (selection.StartPosition.Y > line || selection.EndPosition.Y < line)
                    continue;
                int from = selection.StartPosition.Y == line ? selection.StartPosition.X : 0;
                int to = selection.EndPosition.Y == line ? selection.EndPosition.X : length;
                int width = X(line, to) - X(line, from) + (selection.EndPosition.Y > line ? charWidth : 0);
                g.FillRectangle(SystemBrushes.Highlight, X(line, from), rect.Y, width, lineHeight);
            }
            PaintText(g, line, section, rect.Y, font);
            foreach (TextMarker marker in markers)
            {
                if (marker.GetMarkerType() != TextMarkerType.WaveLine)
                    continue;
                int from = Math.Max(offset, marker.Offset) - offset;
                int to = Math.Min(offset + length, marker.Offset + marker.Length) - offset;
                int baseLine = rect.Y + lineHeight - 2;
                Pen pen = PenBrushCache.GetPen(marker.GetBackColor());
                // The wave is a 4 px zigzag along the bottom two pixels and is at least one
                // character wide.
                for (int x = X(line, from); x < Math.Max(X(line, from) + charWidth, X(line, to)); x += 4)
                {
                    g.DrawLine(pen, x, baseLine, x + 2, baseLine - 2);
                    g.DrawLine(pen, x + 2, baseLine - 2, x + 4, baseLine);
                }
            }
        }

        private void PaintText(Graphics g, int line, TextSection section, int y, Font font)
        {
            // Without spans, each visible character is drawn at its grid x. Tabs and spaces are
            // skipped because their background is already painted.
            if (section.Spans == null)
            {
                string text = Document.GetText(section);
                for (int i = 0; i < text.Length; i++)
                    if (text[i] != '\t' && text[i] != ' ')
                        DrawText(g, text[i].ToString(), font, TextColor(section.GetOffset() + i, SystemColors.WindowText), X(line, i), y);
                return;
            }
            // Tracks the column within the line: a word span advances by its length and any other
            // span by one.
            int column = 0;
            foreach (TextSpan span in section.Spans)
            {
                if (span.Type == TextWordType.Word)
                {
                    Color color = TextColor(section.GetOffset() + column, span.GetColor());
                    // A span without a font of its own uses the default one.
                    Font spanFont = span.GetFont(editor.GetTextRenderer().GetFontProvider()) ?? font;
                    string text = span.GetText();
                    for (int i = 0; i < text.Length; i++)
                        DrawText(g, text[i].ToString(), spanFont, color, X(line, column + i), y);
                    column += span.GetLength();
                }
                else
                    column++;
            }
        }

        /// <summary>Selected text is drawn in the highlight text colour, marked text in its marker's.</summary>
        private Color TextColor(int offset, Color color)
        {
            // Selection colour wins over markers. Only solid-block markers without text of their
            // own change the colour.
            if (editor.GetSelectionManager().IsOffsetSelected(offset))
                return SystemColors.HighlightText;
            foreach (TextMarker marker in Document.GetTextMarkers().GetMarkersForOffset(offset))
                if (marker.GetMarkerType() == TextMarkerType.SolidBlock && marker.GetText() == null)
                    return marker.GetForeColor();
            return color;
        }

        private void DrawText(Graphics g, string text, Font font, Color color, int x, int y)
        {
            // GenericTypographic drops the default string padding, so a glyph starts at the
            // computed x.
            g.DrawString(text, font, PenBrushCache.GetBrush(color), x, y, StringFormat.GenericTypographic);
        }

        public void Dispose()
        {
        }
    }
}

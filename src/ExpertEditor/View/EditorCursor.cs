using System;
using System.Drawing;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    /// <summary>
    /// The caret of an editing surface: a line and a column in the document, the insert or
    /// overwrite mode, and the pixel column kept while moving up and down. The editor draws it
    /// (EditorView.Paint) at GetCaretPoint().
    /// </summary>
    internal class EditorCursor : IDisposable
    {
        private readonly ExpertEditorControl editor;
        private int line;
        private int column;
        private int pixelColumn;
        private CaretMode mode = CaretMode.InsertMode;
        private Point caretPoint;

        public event EventHandler PositionChanged;

        public EditorCursor(ExpertEditorControl editor)
        {
            this.editor = editor;
        }

        private TextBuffer Document
        {
            get { return editor.Context; }
        }

        public int GetLine() { return line; }
        public int GetColumn() { return column; }
        public WordLocation GetCurrentLocation() { return new WordLocation(column, line); }

        /// <summary>The caret as an offset into the document text.</summary>
        public int GetPosition()
        {
            return Document.GetOffsetFromWordLocation(GetCurrentLocation());
        }

        public void SetPosition(WordLocation location)
        {
            location = ClampLocation(location);
            if (location.Y != line || location.X != column)
            {
                line = location.Y;
                column = location.X;
                Repaint();
                PositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetColumn(int value) { SetPosition(new WordLocation(value, line)); }
        public void SetLine(int value) { SetPosition(new WordLocation(column, value)); }

        public CaretMode GetCaretMode() { return mode; }
        public void SetCaretMode(CaretMode value)
        {
            mode = value;
            Repaint();
        }

        public int GetPixelColumn() { return pixelColumn; }
        public void SetPixelColumn(int value) { pixelColumn = value; }

        /// <summary>
        /// Keeps a location inside the document: the line in 0..last line, the column in 0..line
        /// length (past the end only when the options allow it).
        /// </summary>
        public WordLocation ClampLocation(WordLocation location)
        {
            int count = Document.GetLineCount();
            int y = Math.Max(0, Math.Min(count - 1, location.Y));
            int x = Math.Max(0, location.X);
            if (y >= 0 && y < count && !editor.GetTextRenderer().AllowCaretBeyondLineEnd())
                x = Math.Min(x, Document.GetLine(y).GetLength());
            return new WordLocation(x, Math.Max(0, y));
        }

        /// <summary>The caret's top-left point in the editor control's coordinates.</summary>
        public Point GetCaretPoint() { return caretPoint; }

        /// <summary>
        /// Checks the position against the document (which may have changed) and moves the
        /// drawn caret to it.
        /// </summary>
        public void Repaint()
        {
            if (editor.Context == null)
                return;
            WordLocation valid = ClampLocation(GetCurrentLocation());
            line = valid.Y;
            column = valid.X;
            EditorView view = editor.GetEditorView();
            Rectangle region = view.GetTextRegion();
            Point old = caretPoint;
            caretPoint = new Point(region.X + view.GetColumnX(line, column),
                region.Y + Document.GetVisibleRow(line) * view.GetLineHeight() - editor.GetScrollPosition().Y);
            editor.Invalidate(new Rectangle(old.X - 1, old.Y, 4, view.GetLineHeight()));
            editor.Invalidate(new Rectangle(caretPoint.X - 1, caretPoint.Y, 4, view.GetLineHeight()));
        }

        /// <summary>Starts over at the document's beginning (after new content or options).</summary>
        public void ResetPosition()
        {
            pixelColumn = 0;
            Repaint();
        }

        /// <summary>Draws the caret: a bar in insert mode, a block underline in overwrite mode.</summary>
        public void Paint(Graphics g)
        {
            if (!editor.Focused)
                return;
            EditorView view = editor.GetEditorView();
            if (mode == CaretMode.InsertMode)
                g.FillRectangle(SystemBrushes.WindowText, caretPoint.X, caretPoint.Y, 2, view.GetLineHeight());
            else
                g.FillRectangle(SystemBrushes.WindowText, caretPoint.X, caretPoint.Y + view.GetLineHeight() - 2, view.GetCharWidth(), 2);
        }

        public void Dispose()
        {
            PositionChanged = null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using App.Editor;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    /// <summary>Where a mouse selection was started: nowhere, in the margin (whole lines) or in the text.</summary>
    internal enum MouseCaretMode
    {
        Normal,
        SelectLines,
        AutoScroll
    }

    /// <summary>The mouse state of a selection in progress.</summary>
    internal class TextHighlighter
    {
        public MouseCaretMode fMouseCaretMode = MouseCaretMode.Normal;
    }

    /// <summary>
    /// The selection manager of an editing surface: the selected ranges of the document, how
    /// they are set, extended, read and removed.
    /// </summary>
    internal class ExpertTooltip : IDisposable
    {
        private readonly ExpertEditorControl editor;
        private readonly List<ISelection> selections = new List<ISelection>();
        private WordLocation selectionStart;
        internal TextHighlighter mouseState = new TextHighlighter();

        public event EventHandler SelectionChanged;

        public ExpertTooltip(ExpertEditorControl editor)
        {
            this.editor = editor;
        }

        private TextBuffer Document
        {
            get { return editor.Context; }
        }

        public List<ISelection> GetSelections() { return selections; }

        public bool HasSelection()
        {
            foreach (ISelection s in selections)
                if (!s.IsEmpty)
                    return true;
            return false;
        }

        /// <summary>True when the document is read-only or a read-only marker covers a selected range.</summary>
        public bool IsSelectionReadOnly()
        {
            if (Document.IsReadOnly())
                return true;
            foreach (ISelection s in selections)
                if (editor.IsRangeReadOnly(s.Offset, s.Length))
                    return true;
            return false;
        }

        /// <summary>
        /// True when a selection may only be copied, not moved: the document is read-only, or in
        /// design mode a read-only marker lies in it.
        /// </summary>
        public static bool IsCopyOnlySelection(TextBuffer document, ISelection selection)
        {
            if (document.IsReadOnly())
                return true;
            if (document.GetOptions().IsDesignMode())
                return document.GetTextMarkers().GetMarkersInRange(selection.Offset, selection.Length).Exists(m => m.IsReadOnly());
            return false;
        }

        public string GetSelectedText()
        {
            StringBuilder builder = new StringBuilder();
            foreach (ISelection s in selections)
                builder.Append(s.SelectedText);
            return builder.ToString();
        }

        public bool SelectionSpansLines()
        {
            foreach (ISelection s in selections)
                if (s.StartPosition.Y != s.EndPosition.Y)
                    return true;
            return false;
        }

        /// <summary>The end of the first selection (the caret's side of a keyboard selection).</summary>
        public WordLocation GetSelectionEnd()
        {
            return selections.Count > 0 ? selections[0].EndPosition : WordLocation.Empty;
        }

        public bool IsOffsetSelected(int offset)
        {
            return GetSelection(offset) != null;
        }

        /// <summary>The selection holding the offset (its end excluded), or null.</summary>
        public ISelection GetSelection(int offset)
        {
            foreach (ISelection s in selections)
                if (s.ContainsOffset(offset))
                    return s;
            return null;
        }

        /// <summary>True when a lies at or after b.</summary>
        public bool IsAtOrAfter(WordLocation a, WordLocation b)
        {
            return a.Y > b.Y || (a.Y == b.Y && a.X >= b.X);
        }

        public void SetSelection(ISelection selection)
        {
            ClearWithoutUpdate();
            selections.Add(selection);
            selectionStart = selection.StartPosition;
            editor.InvalidateRange(selection.StartPosition.Y, selection.EndPosition.Y);
            OnSelectionChanged();
        }

        /// <summary>Selects from start to end; the two may come in either order.</summary>
        public void SetSelection(WordLocation start, WordLocation end)
        {
            if (IsAtOrAfter(start, end))
            {
                WordLocation t = start;
                start = end;
                end = t;
            }
            SetSelection(new TextSelection(Document, start, end));
            selectionStart = start;
        }

        /// <summary>
        /// Extends the selection after a caret move from oldPosition to newPosition: a new
        /// selection starts at oldPosition, an existing one keeps its anchor.
        /// </summary>
        public void ChangeSelection(WordLocation oldPosition, WordLocation newPosition)
        {
            if (oldPosition == newPosition)
                return;
            WordLocation anchor;
            if (!HasSelection())
                anchor = oldPosition;
            else
            {
                ISelection s = selections[0];
                // The anchor is the end the caret did not sit on.
                anchor = s.StartPosition == oldPosition ? s.EndPosition : s.EndPosition == oldPosition ? s.StartPosition : selectionStart;
            }
            if (anchor == newPosition)
            {
                ClearSelection();
                return;
            }
            WordLocation from = anchor, to = newPosition;
            if (IsAtOrAfter(from, to))
            {
                from = newPosition;
                to = anchor;
            }
            int firstLine = Math.Min(from.Y, oldPosition.Y);
            int lastLine = Math.Max(to.Y, oldPosition.Y);
            ClearWithoutUpdate();
            selections.Add(new TextSelection(Document, from, to));
            selectionStart = anchor;
            editor.InvalidateRange(firstLine, lastLine);
            OnSelectionChanged();
        }

        /// <summary>The anchor of the selection made with the mouse.</summary>
        public WordLocation GetSelectionStart() { return selectionStart; }
        public void SetSelectionStart(WordLocation location) { selectionStart = location; }

        /// <summary>The start of the line after the given one, or the end of the last line.</summary>
        public WordLocation GetNextLineStart(int line)
        {
            if (line < Document.GetLineCount() - 1)
                return new WordLocation(0, line + 1);
            int last = Document.GetLineCount() - 1;
            return new WordLocation(Document.GetLine(last).GetLength(), last);
        }

        public void ClearSelection()
        {
            if (selections.Count == 0)
                return;
            int first = int.MaxValue, last = 0;
            foreach (ISelection s in selections)
            {
                first = Math.Min(first, s.StartPosition.Y);
                last = Math.Max(last, s.EndPosition.Y);
            }
            ClearWithoutUpdate();
            editor.InvalidateRange(first, last);
            OnSelectionChanged();
        }

        private void ClearWithoutUpdate()
        {
            selections.Clear();
        }

        /// <summary>Deletes the selected text, puts the caret at its start and clears the selection.</summary>
        public void RemoveSelectedRange()
        {
            if (!HasSelection() || IsSelectionReadOnly())
                return;
            editor.BeginBatchUpdate();
            try
            {
                Document.GetUndoStack().BeginGroup();
                WordLocation start = selections[0].StartPosition;
                for (int i = selections.Count - 1; i >= 0; i--)
                {
                    ISelection s = selections[i];
                    if (s.StartPosition.Y < start.Y || (s.StartPosition.Y == start.Y && s.StartPosition.X < start.X))
                        start = s.StartPosition;
                    Document.Delete(s.Offset, s.Length);
                }
                Document.GetUndoStack().EndGroup();
                ClearSelection();
                editor.GetCaret().SetPosition(start);
                editor.InvalidateFromLine(start.Y);
            }
            finally
            {
                editor.EndBatchUpdate();
            }
        }

        /// <summary>The selected ranges that typed or inserted text replaces.</summary>
        public List<ISelection> GetSelectionsToReplace() { return selections; }
        /// <summary>Removes the selected text before the text that replaces it goes in.</summary>
        public void RemoveTextToReplace() { RemoveSelectedRange(); }

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            SelectionChanged = null;
            selections.Clear();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using App.Editor.Sections;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using ExpertAreaUpdates;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Undo;
using TextCommandUndo;
using UndoOperations;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The text document of the expert view: the characters (DocumentModelService), their lines
    /// (ModelService), the text markers (MarkerService), the breakpoints (BreakpointService), the
    /// undo history and the queue of pending view updates. Offsets count characters from the
    /// start of the text; a WordLocation is a column and line.
    /// </summary>
    internal class TextBuffer
    {
        private readonly UndoStack undoStack = new UndoStack();
        private readonly List<ExpertAreaUpdate> pendingUpdates = new List<ExpertAreaUpdate>();
        private bool readOnly;
        private global::TextRenderer options;
        private ITask task;

        public TextBuffer()
        {
            DocumentModelService = new DocumentModel();
            FormattingService = new FormattingStrategy();
            ModelService = new LineManager(this, null);
            MarkerService = new MarkerCollection(this);
            BreakpointService = new BreakpointManager(this, ModelService);
        }

        public IDataBufferLogic DocumentModelService { get; set; }

        public LineManager ModelService { get; set; }

        public MarkerCollection MarkerService { get; set; }

        public BreakpointManager BreakpointService { get; set; }

        /// <summary>
        /// What the editing does besides the text itself: finding the bracket that matches another.
        /// </summary>
        public FormattingStrategy FormattingService { get; set; }

        /// <summary>
        /// The whole text was replaced.
        /// </summary>
        public event EventHandler ResetRequested;

        /// <summary>
        /// The text was changed by an insert, remove or replace.
        /// </summary>
        public event DocumentChangedEventHandler DocumentChanged;

        /// <summary>
        /// An edit changed the length of a line.
        /// </summary>
        public event LineLengthChangedEventHandler LineLengthChanged;

        /// <summary>
        /// An edit added or removed lines.
        /// </summary>
        public event LineCountChangedEventHandler LineCountChanged;

        /// <summary>
        /// CommitUpdate was called: the pending updates are to be shown.
        /// </summary>
        public event EventHandler UpdateCommitted;

        /// <summary>
        /// Sets the task whose commands the lines show, one command a line.
        /// </summary>
        public void OnTaskChanged(ITask task) => this.task = task;

        /// <summary>
        /// The task whose commands the lines show.
        /// </summary>
        public ITask GetTask() => task;

        public bool IsReadOnly() => readOnly;

        /// <summary>The editor options the document is shown with (shared with the expert view).</summary>
        public global::TextRenderer GetOptions() => options;

        public void SetOptions(global::TextRenderer value) => options = value;

        /// <summary>In debug mode undo and redo are refused.</summary>
        public bool IsInDebugMode() => options != null && options.IsInDebugMode();

        public void SetReadOnly(bool value) => readOnly = value;

        public UndoStack GetUndoStack() => undoStack;

        public MarkerCollection GetTextMarkers() => MarkerService;

        public BreakpointManager GetBreakpointManager() => BreakpointService;

        /// <summary>
        /// The highlighting of the lines; null (the default) leaves them uncut.
        /// </summary>
        public HighlightingStrategy GetHighlightingStrategy() => ModelService.Highlighting;

        public void SetHighlightingStrategy(HighlightingStrategy strategy) => ModelService.Highlighting = strategy;

        public int GetTextLength() => DocumentModelService.Length;

        public char GetCharAt(int offset) => DocumentModelService.GetCharAt(offset);

        public string GetText() => DocumentModelService.GetText(0, DocumentModelService.Length);

        public string GetText(int offset, int length) => DocumentModelService.GetText(offset, length);

        /// <summary>
        /// The text of the line, without its delimiter.
        /// </summary>
        public string GetText(TextSection line) => GetText(line.GetOffset(), line.GetLength());

        /// <summary>
        /// Replaces the whole text. The markers of the old text go, and so does the undo history.
        /// </summary>
        public void SetTextContent(string text)
        {
            int length = GetTextLength();
            DocumentModelService.SetContent(text);
            ModelService.SetContent(text);
            MarkerService.OnTextChanged(0, length, text.Length);
            undoStack.Clear();
            ResetRequested?.Invoke(this, EventArgs.Empty);
        }

        public void InsertString(int offset, string text)
        {
            if (readOnly)
            {
                return;
            }

            DocumentModelService.Insert(offset, text);
            ModelService.Insert(offset, text);
            MarkerService.OnTextChanged(offset, 0, text.Length);
            if (undoStack.Enabled)
            {
                undoStack.Push(new CommandChangeUndo(this, offset, text, GetCommands(GetLineByPosition(offset), text.Split('\n').Length)));
            }

            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(this, offset, 0, text));
        }

        public void Delete(int offset, int length)
        {
            if (readOnly)
            {
                return;
            }

            if (undoStack.Enabled)
            {
                string text = GetText(offset, length);
                int lines = Regex.Split(text, Environment.NewLine).Length;
                undoStack.Push(new CommandTextUndoOperation(this, offset, text, GetCommands(GetLineByPosition(offset), lines)));
            }

            DocumentModelService.Remove(offset, length);
            ModelService.Remove(offset, length);
            MarkerService.OnTextChanged(offset, length, 0);
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(this, offset, length, string.Empty));
        }

        public void Replace(int offset, int length, string text)
        {
            if (readOnly)
            {
                return;
            }

            if (undoStack.Enabled)
            {
                undoStack.Push(new TextChangeUndo(this, offset, GetText(offset, length), text));
            }

            DocumentModelService.Remove(offset, length);
            ModelService.Remove(offset, length);
            DocumentModelService.Insert(offset, text);
            ModelService.Insert(offset, text);
            MarkerService.OnTextChanged(offset, length, text.Length);
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(this, offset, length, text));
        }

        public int GetLineCount() => ModelService.Count;

        public TextSection GetLine(int index) => ModelService.GetLine(index);

        public IList<TextSection> GetLineSections() => ModelService.GetLines();

        /// <summary>
        /// The number of the line holding offset.
        /// </summary>
        public int GetLineByPosition(int offset) => ModelService.GetLineNumber(offset);

        /// <summary>
        /// The line holding offset.
        /// </summary>
        public TextSection GetChunkForOffset(int offset) => ModelService.GetLine(ModelService.GetLineNumber(offset));

        public WordLocation OffsetToLocation(int offset)
        {
            var line = GetChunkForOffset(offset);
            return new WordLocation(offset - line.GetOffset(), line.GetLineNumber());
        }

        /// <summary>
        /// A column past the end of its line gives the line's end; a line past the last gives 0.
        /// </summary>
        public int GetOffsetFromWordLocation(WordLocation location)
        {
            if (location.Y >= GetLineCount())
            {
                return 0;
            }

            var line = GetLine(location.Y);
            return line.GetOffset() + Math.Min(location.X, line.GetLength());
        }

        /// <summary>
        /// The row a line is shown on. Nothing is folded, so every line has its own row.
        /// </summary>
        public int GetVisibleRow(int line) => line;

        /// <summary>
        /// The line shown on a row: the row itself, as nothing is folded.
        /// </summary>
        public int GetLineAt(int row) => row;

        /// <summary>
        /// The first line of the fold holding line: the line itself, as nothing is folded.
        /// </summary>
        public int GetFoldingStartLine(int line) => line;

        /// <summary>
        /// The line count lines above line, stopping at the first line.
        /// </summary>
        public int GetPageUpLine(int line, int count) => Math.Max(0, line - count);

        /// <summary>
        /// The line count lines below line, stopping at the last line.
        /// </summary>
        public int GetPageDownLine(int line, int count) => Math.Min(GetLineCount() - 1, line + count);

        public List<ExpertAreaUpdate> GetPendingUpdates() => pendingUpdates;

        /// <summary>
        /// Queues an update of the view; CommitUpdate announces the queue.
        /// </summary>
        public void QueueUpdate(ExpertAreaUpdate update) => pendingUpdates.Add(update);

        public void CommitUpdate() => UpdateCommitted?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Copies of the commands of count lines from line, for an undo operation to put back;
        /// null without a task or when the task has no command for one of the lines.
        /// </summary>
        private List<ICommand> GetCommands(int line, int count)
        {
            if (task == null || line + count > task.Commands.Count)
            {
                return null;
            }

            var commands = new List<ICommand>();
            for (int i = 0; i < count; i++)
            {
                commands.Add(task.Commands[line + i].Clone());
            }

            return commands;
        }

        internal void OnLineLengthChanged(LineLengthChangedEventArgs e) => LineLengthChanged?.Invoke(this, e);

        internal void OnLineCountChanged(LineCountChangedEventArgs e) => LineCountChanged?.Invoke(this, e);
    }
}

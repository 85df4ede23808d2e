using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AppResources;
using App.RowMargin;
using CharPairMatching;
using ClipboardOperations;
using EditorLibrary;
using ExpertViewPanels;
using MouseSelection;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    internal delegate void ClickHandler(object sender, CompletionRequestEventArgs e);

    /// <summary>A request for the info tip of an offset, raised by the editor's Clicked event.</summary>
    internal class CompletionRequestEventArgs : EventArgs
    {
        private readonly int offset;
        private bool cancelled;
        private bool showAfterDelay;
        private string infoTip;

        public CompletionRequestEventArgs(int offset)
        {
            this.offset = offset;
        }

        /// <summary>True once a handler has answered the request.</summary>
        public bool IsCancelled() { return cancelled; }
        public void ShowTipAfterDelay() { showAfterDelay = true; }
        public int GetOffset() { return offset; }
        public void SetInfoTip(string text)
        {
            infoTip = text;
            cancelled = true;
        }
    }

    internal partial class ExpertEditorControl
    {
        public delegate void ContentChangedHandler();
        public delegate void ActionRequestedHandler(TaskActions action);
        public delegate void CommandIndexHandler(int line);
        public delegate void DebugBreakPointChangedHandler(bool moved);
        public delegate void BreakPointAddedHandler();
        public delegate void FocusChangedHandler(bool focused);

        /// <summary>Raised when a line starting with a function resource name is typed on.</summary>
        public event MarkerEventHandler evShowFunctionTooltip;
        /// <summary>Raised after a command's help template was inserted.</summary>
        public event EventHandler evCommandModification;

        /// <summary>
        /// Creates the editing surface of a pane: caret, selection, text view, clipboard, the
        /// breakpoint, snap point and row margins, the context menu and the mouse handling, and
        /// joins them to the document's events.
        /// </summary>
        public ExpertEditorControl(ExpertViewScrollPanel scrollPanel, ExpertViewControl expertView)
        {
            this.scrollPanel = scrollPanel;
            this.expertView = expertView;
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            ResizeRedraw = true;
            lastCaretLine = -1;
            resourceNames = new string[0];
            segments = new List<CharPairMatcher>();
            items = new List<EditorLine>();
            toolTip = new ToolTip();
            EditorContext = new ExpertTextParser.ExpertContext("", "", new Dictionary<string, string>(), ExpertTextParser.CursorPositions.Group);

            cursor = new EditorCursor(this);
            selectionManager = new ExpertTooltip(this);
            documentView = new DocumentView();
            editorView = new EditorView(this);
            clipboard = new CommandClipboard(this);

            breakPointMargin = new EditorControl(this, ModuleLoader.DecryptPayloadString(8986), Color.Red, false);
            snapPointMargin = new EditorControl(this, ModuleLoader.DecryptPayloadString(8904), Color.RoyalBlue, true);
            rowMargin = new RowHighlightMargin(this);
            items.Add(breakPointMargin);
            items.Add(snapPointMargin);
            items.Add(rowMargin);
            breakPointMargin.MouseDown += new MarginMouseEventHandler(OnBreakPointMarginClick);
            snapPointMargin.MouseDown += new MarginMouseEventHandler(OnSnapPointMarginClick);

            BuildContextMenu();
            contextMenu.Popup += new EventHandler(ContextMenuPopup);

            new MouseSelectionHandler(this).AttachEvents();

            cursor.PositionChanged += new EventHandler(OnCursorMoved);
            Context.ResetRequested += new EventHandler(OnEditorReset);
            Context.ResetRequested += new EventHandler(HideHintOnChange);
            Context.LineCountChanged += new TELLAVEL.EditorX.Controller.ExpertView.DOM.LineCountChangedEventHandler(OnEditorRefreshed);
            Context.GetBreakpointManager().BreakpointAdded += new MarkerEventHandler(OnDebugMarkerAdded);
            Context.GetBreakpointManager().BreakpointRemoved += new MarkerEventHandler(OnDebugMarkerRemoved);
            CommandActivated += new CommandIndexHandler(HandleCursorChange);
        }

        /// <summary>Text of the caret line, leading blanks included.</summary>
        internal string GetCurrentText()
        {
            return ExpertTextParser.GetSpanText(Context, GetCaret().GetLine());
        }

        /// <summary>The word (letters, digits, '_' and '$') around the caret, or "".</summary>
        internal string GetCurrentWord()
        {
            string line = GetCurrentText();
            int column = Math.Min(GetCaret().GetColumn(), line.Length);
            int start = column, end = column;
            while (start > 0 && IsWordChar(line[start - 1]))
                start--;
            while (end < line.Length && IsWordChar(line[end]))
                end++;
            return line.Substring(start, end - start);
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$';
        }

        /// <summary>Clicks a margin at a point, as the context menu's margin items do.</summary>
        internal void ClickMargin(EditorControl margin, Point location, MouseButtons button)
        {
            margin.HandleMouseDown(location, button);
        }

        /// <summary>Repaints one margin.</summary>
        internal void Repaint(EditorLine margin)
        {
            Invalidate(margin.GetBounds());
        }

        /// <summary>Inserts an empty line below the caret line and puts the caret on it.</summary>
        private void PerformInsert()
        {
            int line = GetCaret().GetLine();
            GetCaret().SetPosition(new WordLocation(Context.GetLine(line).GetLength(), line));
            InsertText(Environment.NewLine);
            MoveCursorRight();
        }

        /// <summary>The error underlines are shown again after the markers changed.</summary>
        private void ReValidateColoredErrors()
        {
            GetExpertView().outputWindow.RefreshErrors();
            Invalidate();
        }
    }
}

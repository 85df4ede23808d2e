/*
 * Implements a Windows Forms text editor control that shows the commands of an ITask as lines of
 * text and turns the edited text back into commands. OpenTask writes each command's FullInputText
 * as a line, with blank separator lines. FillInternalCommandClass parses the lines back into
 * Task.Commands. The view has a primary scroll panel and, after Split, an optional second panel
 * over the same document. Focus decides which panel is active, and caret moves on a panel update
 * the status bar. Edits queue updates on the document; EndUpdate commits them, and
 * ExpertAreaDocument_UpdateCommitted repaints the affected lines in both panels. Printing goes
 * through a lazily built PrintDocument whose printPosition carries on from page to page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Diagnostics;
using System.Drawing.Printing;

using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using Automation.Core.TaskModel.CommandModel;
using Automation.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using Automation.Core.TaskModel;
using ExpertViewPanels;
using App.Editor.Sections;
using AppResources;
using ExpertAreaUpdates;
using Editor.Positioning;
using EditorLibrary;
using LicenseProviders;
using App.Drawing;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    public partial class ExpertViewControl : ExpertViewControlBase, IExpertEditorControl2
    {
        /// <summary>
        /// Raised only through FireCCEvent, with an event name, a parameter name and a requested
        /// data type.
        /// </summary>
        public event CCEventHandler CCEvent;
        /// <summary>
        /// These seven events are raised only by InvokeNamedEvent, which passes the line number it
        /// received.
        /// </summary>
        public event OnRunFromStepHandler OnRunFromStep;
        public event OnEnableLineHandler OnEnableLine;
        public event OnDisableLineHandler OnDisableLine;
        public event OnAddBreakPointHandler OnAddBreakPoint;
        public event OnRemoveBreakPointHandler OnRemoveBreakPoint;
        public event OnAddSnapPointHandler OnAddSnapPoint;
        public event OnRemoveSnapPointHandler OnRemoveSnapPoint;

        public bool IsLastKeyDel;
        public bool IsLastKeyShiftDel;

        protected Panel expertAreaPanel;
        /// <summary>
        /// The primary panel. Most members act through it whether or not it is the active one:
        /// inserting, opening, validating, printing metrics, clipboard and selection.
        /// </summary>
        private ExpertViewScrollPanel expertAreaControl1;
        private Splitter expertAreaSplitter;
        /// <summary>
        /// Exists only while the view is split. Split creates and disposes it, and every use checks
        /// it for null first.
        /// </summary>
        private ExpertViewScrollPanel expertAreaControl2;
        private StatusStrip expertViewStatusBar;
        internal OutputWindow outputWindow;
        private ITask task;
        private bool breakAddedButNotSaved;
        /// <summary>
        /// The panel that last took focus, changed only through SetActiveExpertAreaControl. Row,
        /// Column, EndUpdate and InsertCommand read the caret from this panel.
        /// </summary>
        private ExpertViewScrollPanel activeExpertAreaControl;

        static ExpertViewControl()
        {
            // Runs once per type, before first use, so an invalid license stops the control before
            // any instance is built.
            LicenseManager.Validate(typeof(ExpertViewControl));
        }

        private void FireCCEvent(string eventName, string parameterName, string requestedDataType)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (this.CCEvent != null)
                this.CCEvent(eventName, parameterName, requestedDataType);
        }
        #region [Properties]

        /// <summary>
        /// Raised from Caret_PositionChanged with the active caret's column and zero-based row.
        /// </summary>
        internal event CursorPositionChangedHandler CursorPositionChanged;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int id;


        public int Column
        {
            get
            {
                // The column comes from the active panel, which in split mode may differ from the
                // primary panel.
                return activeExpertAreaControl.GetEditor().GetCaret().GetColumn();
            }
        }

        public ITask Task
        {
            get { return task; }
            set
            {
                // Until the document exists the new task is only stored; after that the document
                // is told about every replacement.
                task = value;
                if (expertAreaDocument != null)
                    expertAreaDocument.OnTaskChanged(task);
            }
        }

        public ContextMenu ExpertContextMenu
        {
            // Always the primary panel's menu, even when the second pane is active.
            get { return expertAreaControl1.GetContextMenu(); }
        }

        private void InsertTextInExpertView(int lineIndex, string selectedText)
        {
            // Inserts the full input text of the command at lineIndex at the primary panel's
            // caret, through InsertString.
            InsertString(Task.Commands[lineIndex].FullInputText);
        }

        public int Row
        {
            get
            {
                // Zero-based; the status bar shows this value plus one.
                return activeExpertAreaControl.GetEditor().GetCaret().GetLine();
            }
        }

        public int TotalRows
        {
            // The upper bound that DebugLineIndicate checks line numbers against.
            get { return expertAreaDocument.GetLineCount(); }
        }

        public bool SetDebugMode
        {
            get { return expertAreaDocument.IsInDebugMode(); }
            // The document reads debug mode from its options, which are markerPaint.
            set { markerPaint.SetDebugMode(value); }
        }

        public bool ValidSyntax
        {
            get
            {
                // first call the compile so that it shold produce below semi circles  
                // if we are not getting waveline after compilation denotes that script is syntactically correct
                // else there is a syntax error.
                bool isCompiled = Compile();
                // Each pass takes the start offset of line i and looks for a wave-line marker
                // there. One such marker returns false even when Compile reported success.
                int lineNumber = -1;
                for (int i = 0; i < expertAreaControl1.Document.GetLineCount(); i++)
                {
                    lineNumber = expertAreaControl1.Document.GetLineSections()[i].GetOffset();
                    if (expertAreaControl1.Document.GetTextMarkers().GetMarkersForOffset(lineNumber).Count > 0)
                    {
                        foreach (TextMarker commandMarker in expertAreaControl1.Document.GetTextMarkers().GetMarkersForOffset(lineNumber))
                        {
                            if (commandMarker.GetMarkerType() == TextMarkerType.WaveLine)
                            {
                                return false; // syntax error, code was not compiled.
                            }
                        }
                    }
                }
                // With no wave-line marker found, the result is whatever Compile returned, so a
                // compile failure without markers still yields false.
                return isCompiled;
            }
        }

        public bool BreakAddedButNotSaved
        {
            get { return breakAddedButNotSaved; }
            set { breakAddedButNotSaved = value; }
        }
        #endregion



        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

        }

        /// <summary>
        /// the given line will be inserted in the expert view in the current column and row selected
        /// </summary>
        public void InsertString(string line)
        {
            // Always writes into the primary panel's editor at its caret, not the active panel.
            expertAreaControl1.GetEditor().InsertText(line);
        }

        public void ClearTask()
        {
            // Empties only the command list; the text in the view stays until Clear or OpenTask
            // replaces it.
            this.Task.Commands.Clear();
        }

        public void OpenTask(string openFilePath)
        {
            // The path only gates the caret reset and is not read from. A blank or whitespace path
            // does nothing, and the path must not be null because Trim is called on it.
            if (openFilePath.Trim().Length > 0)
            {
                expertAreaControl1.UpdateScrollBars();
                expertAreaControl1.GetCaret().SetColumn(0);
                expertAreaControl1.GetCaret().SetLine(0);
                expertAreaControl1.GetCaret().Repaint();
                expertAreaControl1.ScrollToCaret();
            }
        }

        public string isAlreadyOpened()
        {
            // Returns the task's path only when a task exists, the path is non-empty and the file
            // is on disk; otherwise it returns an empty string.
            if (this.Task != null && this.Task.FilePath != "" && System.IO.File.Exists(this.Task.FilePath))
            {
                return this.Task.FilePath;
            }
            return "";
        }

        /// <summary>
        /// The called method will save the view data as task to given file.
        /// </summary>
        public string SaveTask(string saveFilePath)
        {
            string Message = "";
            if (saveFilePath.Trim().Length > 0)
            {
                try
                {

                    // The path is assigned before Save runs, so the task keeps the new path even
                    // when Save throws.
                    Task.FilePath = saveFilePath;
                    Message = Task.Save(saveFilePath);
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Management, Log.LogTypes.Error, "error while saving", string.Empty, ex);
                    Message = ex.Message;
                }
            }
            else
            {
                // A blank path returns this message without touching the task; otherwise the
                // result is Save's message or the exception text.
                return "Invalid Task File Path";
            }
            return Message;
        }

        public PrintDocument PrintDocument
        {
            get
            {
                // Built on first access, so the handlers are attached once; Dispose detaches them.
                if (printDocument == null)
                {
                    printDocument = new PrintDocument();
                    this.printDocument.BeginPrint += new PrintEventHandler(this.PrintDocument_BeginPrint);
                    this.printDocument.PrintPage += new PrintPageEventHandler(this.PrintDocument_PrintPage);
                }
                return printDocument;
            }
        }


        internal override ExpertViewScrollPanel ActiveExpertAreaControl
        {
            get { return activeExpertAreaControl; }
        }

        internal void SetActiveExpertAreaControl(ExpertViewScrollPanel c)
        {
            // The event fires only on a real change, so refocusing the same pane raises nothing.
            if (this.activeExpertAreaControl != c)
            {
                this.activeExpertAreaControl = c;
                if (this.ActiveExpertAreaControlChanged != null)
                    this.ActiveExpertAreaControlChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ActiveExpertAreaControlChanged;

        /// <summary>
        /// LineManager is built before BreakpointManager because the breakpoint manager takes
        /// view.ModelService; swapping these steps would pass it null.
        /// </summary>
        private TextBuffer GetInternalExpertEditorView()
        {
            // let us construct the expert editor view;
            TextBuffer view = new TextBuffer();
            view.DocumentModelService = new DocumentModel();
            view.FormattingService = new FormattingStrategy();
            view.ModelService = new LineManager(view, null);
            view.MarkerService = new MarkerCollection(view);
            view.BreakpointService = new BreakpointManager(view, view.ModelService);

            return view;
        }

        private void MovedCaretToRowPos(int rowNumber)
        {
            // Places the caret at column 0 of the given row and focuses the primary editor.
            expertAreaControl1.GetCaret().SetPosition(new WordLocation(0, rowNumber));
            expertAreaControl1.GetEditor().Focus();
        }
        /// <summary>
        /// status of the expert area control
        /// </summary>
        /// <param name="statusText">text information regarding any error</param>
        /// <param name="IsError">true if error is in the statusText</param>
        public void SetStatusText(string statusText, bool IsError)
        {
            // Item 2 is added by StatusbarRowColVisible, so the status bar must already hold three
            // items. The text is always red, the image appears only for an error with non-blank
            // text, and blank text hides the item.
            expertViewStatusBar.Items[2].Text = statusText;
            if (IsError == true && statusText.Trim().Length > 0)
                expertViewStatusBar.Items[2].Image = Routines.GetImage("enum.imgSmallVariableAssignment");
            else
                expertViewStatusBar.Items[2].Image = null;

            expertViewStatusBar.Items[2].ForeColor = Color.Red;
            expertViewStatusBar.Items[2].Visible = statusText.Trim().Length > 0;
        }

        internal virtual void InitializeExpertAreaControl(ExpertViewScrollPanel newControl)
        {
            // Hooks caret moves of a panel so the status bar and CursorPositionChanged follow it;
            // Split calls this for the second pane.
            newControl.GetEditor().GetCaret().PositionChanged += new EventHandler(Caret_PositionChanged);
        }

        public void OpenTask()
        {
            try
            {
                // Undo is off and panel events are suppressed while the text is rebuilt, so the
                // load cannot be undone. The finally block turns both back on even if loading
                // throws.
                expertAreaDocument.GetUndoStack().Enabled = false;
                expertAreaControl1.SetSuppressEvents(true);

                if (Task != null)
                {
                    this.expertAreaDocument.SetTextContent("");

                    // Every command except the last is followed by a blank separator, and a
                    // command with blank Group and Name adds only that separator. Example:
                    // commands A, blank, B give the lines "A", "", "", "B".
                    List<string> commandList = new List<string>();
                    for (int count = 0; count < Task.Commands.Count; count++)
                    {
                        if (Task.Commands[count].Group.Trim() == "" && Task.Commands[count].Name.Trim() == "")
                        {
                            if (count != Task.Commands.Count - 1)
                                commandList.Add("");
                        }
                        else
                        {
                            commandList.Add(Task.Commands[count].FullInputText);

                            if (count != Task.Commands.Count - 1)
                                commandList.Add("");

                        }
                    }
                    expertAreaControl1.GetEditor().InsertLines(commandList.ToArray());

                    // The disabled check reads the command with the same index as the text line.
                    // Any exception for a single line is ignored and the loop moves on.
                    for (int i = 0; i <= commandList.Count; i++)
                    {
                        try
                        {
                            TextSection lineSegment = this.expertAreaDocument.GetLine(i);
                            if (lineSegment != null)
                            {
                                lineSegment.Modified = true;
                                // Every loaded line is flagged Modified and Detached before
                                // indenting.
                                lineSegment.Detached = true;

                                if (Task.Commands[i].IsDisabled == true)
                                {
                                    this.expertAreaDocument.GetTextMarkers().AddMarker(new TextMarker(lineSegment.GetOffset(), lineSegment.GetLength(), TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarkerType.SolidBlock, EditorColours.CommandNotAssignedColor, EditorColours.CommandNotAssignedForeColor));
                                }
                            }
                        }
                        catch { }
                    }
                    // Indentation runs on the finished text, then the caret returns to the first
                    // line.
                    AutoIndenting();
                    expertAreaControl1.MoveCaretTo(0, 0);
                }
            }
            finally
            {
                expertAreaControl1.SetSuppressEvents(false);
                expertAreaControl1.ScrollRowIntoView(1);
                expertAreaDocument.GetUndoStack().Enabled = true;
            }

        }

        public void PaintDisableCommands()
        {
            // Command i is painted on document line i; a line that fails is skipped silently.
            for (int i = 0; i < this.Task.Commands.Count; i++)
            {
                try
                {
                    if (this.Task.Commands[i].IsDisabled == true)
                    {
                        TextSection lineSegment = this.expertAreaDocument.GetLine(i);
                        this.expertAreaDocument.GetTextMarkers().AddMarker(new TextMarker(lineSegment.GetOffset(), lineSegment.GetLength(), TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarkerType.SolidBlock, EditorColours.CommandNotAssignedColor, EditorColours.CommandNotAssignedForeColor));
                    }
                }
                catch { }
            }
        }
        public event TaskUpdate OnTaskUpdate;

        public void RaiseUpdateTaskEvent()
        {
            if (this.OnTaskUpdate != null)
            {
                // Notifies subscribers with TaskActions.Update, if there are any.
                this.OnTaskUpdate(TaskActions.Update);
            }
        }

        private void Caret_PositionChanged(object sender, EventArgs e)
        {
            if (this.CursorPositionChanged != null)
                this.CursorPositionChanged(new GridPoint(Column, Row));
            StatusbarRowColVisible();
            expertViewStatusBar.Items[0].Text = string.Format("Line : {0} Column : {1}", Row + 1, Column);
        }

        private void StatusbarRowColVisible()
        {
            if (this.expertViewStatusBar == null)
            {
                // The status bar is created here if it does not exist yet.
                this.expertViewStatusBar = new StatusStrip();
            }
            this.expertViewStatusBar.SendToBack();
            // Items are added only when there are fewer than three, so repeated calls do not
            // duplicate them. Index 0 is the label later overwritten with line and column, 1 is a
            // separator, and 2 is the status text of SetStatusText, hidden while it is empty.
            if (expertViewStatusBar.Items.Count < 3)
            {
                ToolStripStatusLabel statusBarPanel2 = new ToolStripStatusLabel();
                ToolStripSeparator seperator = new ToolStripSeparator();
                ToolStripStatusLabel statusBarPanel3 = new ToolStripStatusLabel();

                // Placeholder text that the first caret move replaces with the line and column.
                statusBarPanel2.Text = "Insert";
                statusBarPanel2.ToolTipText = "";
                statusBarPanel2.BorderStyle = Border3DStyle.Adjust;
                statusBarPanel2.AutoSize = true;
                // Placeholder for the status slot; it stays hidden until SetStatusText gives it
                // non-blank text.
                statusBarPanel3.Text = "Ln 1 Col 3";
                statusBarPanel3.ToolTipText = "";
                statusBarPanel3.Alignment = ToolStripItemAlignment.Left;
                statusBarPanel2.BorderStyle = Border3DStyle.Adjust;

                this.expertViewStatusBar.Items.Add(statusBarPanel2);
                this.expertViewStatusBar.Items.Add(seperator);
                this.expertViewStatusBar.Items.Add(statusBarPanel3);

                expertViewStatusBar.Items[0].BackColor = expertViewStatusBar.BackColor;
                expertViewStatusBar.Items[1].BackColor = expertViewStatusBar.BackColor;
                expertViewStatusBar.Items[2].Visible = false;

                this.expertViewStatusBar.SizingGrip = false;
                this.expertViewStatusBar.Visible = true;
            }
        }

        public override void OptionsChanged()
        {
            // Refreshes the column header of each pane that exists.
            expertAreaControl1.RefreshColumnHeader();
            if (expertAreaControl2 != null)
            {
                expertAreaControl2.RefreshColumnHeader();
            }
        }

        public void Split()
        {
            if (expertAreaControl2 == null)
            {
                // Starts at half the control's height, docked at the bottom. Its editor's focus
                // event makes it the active pane.
                this.expertAreaControl2 = new ExpertViewScrollPanel(this);
                this.expertAreaControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.expertAreaControl2.Height = this.Height / 2;
                this.expertAreaControl2.GetEditor().GotFocus += new EventHandler(expertAreaControl2_GotFocus);
                this.expertAreaSplitter = new Splitter();
                this.expertAreaSplitter.BorderStyle = BorderStyle.FixedSingle;
                this.expertAreaSplitter.Height = 8;
                this.expertAreaSplitter.Dock = DockStyle.Bottom;
                // The splitter is added before the panel. The panel, added last, docks first along
                // the bottom edge, and the splitter sits just above it.
                expertAreaPanel.Controls.Add(this.expertAreaSplitter);
                expertAreaPanel.Controls.Add(this.expertAreaControl2);
                InitializeExpertAreaControl(expertAreaControl2);
                expertAreaControl2.RefreshColumnHeader();
            }
            else
            {
                // The primary pane becomes active before the second one is disposed, so the active
                // reference never points at a disposed panel.
                SetActiveExpertAreaControl(expertAreaControl1);
                expertAreaPanel.Controls.Remove(this.expertAreaControl2);
                expertAreaPanel.Controls.Remove(this.expertAreaSplitter);
                expertAreaControl2.Dispose();
                expertAreaSplitter.Dispose();
                expertAreaControl2 = null;
                expertAreaSplitter = null;
            }
        }

        [Browsable(false)]
        public bool EnableUndo
        {
            get
            {
                return expertAreaDocument.GetUndoStack().CanUndo();
            }
        }

        [Browsable(false)]
        public bool EnableRedo
        {
            get
            {
                return expertAreaDocument.GetUndoStack().CanRedo();
            }
        }

        public void ResetUndoRedoStack()
        {
            if (expertAreaDocument != null)
            {
                // Empties the undo history only when a document exists.
                this.expertAreaDocument.GetUndoStack().Clear();
                this.expertAreaDocument.GetUndoStack().Clear();
            }
        }

        public void Undo()
        {
            // In debug mode undo is ignored.
            if (this.expertAreaDocument.IsInDebugMode() == true)
            {
                return;
            }
            if (this.expertAreaDocument.GetUndoStack().CanUndo() == true)
            {
                // The whole-area update queued inside BeginUpdate/EndUpdate is committed and
                // repainted once, at EndUpdate.
                BeginUpdate();
                this.expertAreaDocument.GetUndoStack().Undo();
                this.expertAreaDocument.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.WholeExpertArea));
                EndUpdate();
            }
        }

        public void Redo()
        {
            if (this.expertAreaDocument.IsInDebugMode() == true)
            {
                return;
            }
            if (this.expertAreaDocument.GetUndoStack().CanRedo() == true)
            {
                BeginUpdate();
                this.expertAreaDocument.GetUndoStack().Redo();
                this.expertAreaDocument.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.WholeExpertArea));
                EndUpdate();
            }
        }

        public virtual void SetHighlighting(string name)
        {
            // Looks the highlighter up by name and hands it to the document.
            expertAreaDocument.SetHighlightingStrategy(HighlightingManager.FindHighlighter(name));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The print handlers are detached before the document reference is dropped.
                if (this.printDocument != null)
                {
                    this.printDocument.BeginPrint -= new PrintEventHandler(this.PrintDocument_BeginPrint);
                    this.printDocument.PrintPage -= new PrintPageEventHandler(this.PrintDocument_PrintPage);
                    this.printDocument = null;
                }
                if (this.expertViewStatusBar != null)
                    this.expertViewStatusBar.Dispose();
                // Clears undo history and unhooks the commit handler before the panels are
                // disposed; this assumes expertAreaDocument is set.
                this.expertAreaDocument.GetUndoStack().Clear();
                this.expertAreaDocument.UpdateCommitted -= new EventHandler(this.ExpertAreaDocument_UpdateCommitted);
                if (this.expertAreaPanel != null)
                {
                    if (expertAreaControl2 != null)
                    {
                        expertAreaControl2.Dispose();
                        expertAreaSplitter.Dispose();
                        expertAreaControl2 = null;
                        expertAreaSplitter = null;
                    }
                    if (expertAreaControl1 != null)
                    {
                        expertAreaControl1.Dispose();
                    }
                    this.expertAreaPanel.Dispose();
                    this.expertAreaPanel = null;
                }
            }
            base.Dispose(disposing);

        }

        public override void EndUpdate()
        {
            base.EndUpdate();
            // Commits after the base class has ended the update. The caret repaints only once
            // IsInUpdate is false, so nested calls repaint once at the outermost end.
            this.expertAreaDocument.CommitUpdate();
            if (IsInUpdate == false)
            {
                ActiveExpertAreaControl.GetCaret().Repaint();
            }
        }
        private void ExpertAreaDocument_UpdateCommitted(object sender, EventArgs e)
        {
            // While an update is open the queued updates stay pending, to be handled after the
            // final commit.
            if (this.IsInUpdate == true)
                return;

            foreach (ExpertAreaUpdate eargs in this.expertAreaDocument.GetPendingUpdates())
            {

                switch (eargs.GetUpdateType())
                {
                    // Location Y is the line to repaint from, to the end of the view.
                    case ExpertAreaUpdateType.PositionToEnd:
                        this.expertAreaControl1.GetEditor().InvalidateFromLine(eargs.GetLocation().Y);
                        if (expertAreaControl2 != null)
                            this.expertAreaControl2.GetEditor().InvalidateFromLine(eargs.GetLocation().Y);
                        break;
                    case ExpertAreaUpdateType.SingleLine:
                    case ExpertAreaUpdateType.PositionToLineEnd:
                        this.expertAreaControl1.GetEditor().InvalidateLine(eargs.GetLocation().Y);
                        if (expertAreaControl2 != null)
                            this.expertAreaControl2.GetEditor().InvalidateLine(eargs.GetLocation().Y);
                        break;
                    case ExpertAreaUpdateType.SinglePosition:
                        // SinglePosition repaints line Y from column X to X.
                        this.expertAreaControl1.GetEditor().InvalidateLines(eargs.GetLocation().Y, eargs.GetLocation().X, eargs.GetLocation().X);
                        if (expertAreaControl2 != null)
                            this.expertAreaControl2.GetEditor().InvalidateLines(eargs.GetLocation().Y, eargs.GetLocation().X, eargs.GetLocation().X);
                        break;
                    // For LinesBetween, X and Y are the first and last line of the range.
                    case ExpertAreaUpdateType.LinesBetween:
                        this.expertAreaControl1.GetEditor().InvalidateRange(eargs.GetLocation().X, eargs.GetLocation().Y);
                        if (expertAreaControl2 != null)
                            this.expertAreaControl2.GetEditor().InvalidateRange(eargs.GetLocation().X, eargs.GetLocation().Y);
                        break;
                    case ExpertAreaUpdateType.WholeExpertArea:
                        this.expertAreaControl1.GetEditor().Invalidate();
                        if (expertAreaControl2 != null)
                            this.expertAreaControl2.GetEditor().Invalidate();
                        break;
                }
            }
            // Emptied after handling so a later commit does not repaint the same areas again.
            this.expertAreaDocument.GetPendingUpdates().Clear();
        }

        #region Debug Methods

        PrintDocument printDocument = null;

        /// <summary>
        /// Index of the next document line to print. It carries across PrintPage calls and is reset
        /// by BeginPrint.
        /// </summary>
        int printPosition;

        StringFormat printerFormat;



        private void PrintDocument_BeginPrint(object sender, PrintEventArgs ev)
        {
            printPosition = 0;
            // A clone is used so that setting tab stops does not change the shared
            // GenericTypographic format.
            printerFormat = (StringFormat)System.Drawing.StringFormat.GenericTypographic.Clone();
            float[] tabStops = new float[100];
            for (int i = 0; i < tabStops.Length; ++i)
            {
                // All 100 stops are one tab wide. Example: TabIndent 4 and a character width of 7
                // give a stop every 28 units.
                tabStops[i] = TabIndent * this.expertAreaControl1.GetEditor().GetEditorView().GetCharWidth();
            }
            printerFormat.SetTabStops(0.0f, tabStops);
        }

        private void MeasureWordInLine(ref float x, ref float y, float maxX, float printSizeWidth, float lineHeight)
        {
            // The span fits only if it ends strictly before maxX. Example: x 90, width 15, maxX
            // 100 gives 105, so the text wraps: x returns to evXCoordinate and y moves down one
            // line height.
            if (x + printSizeWidth < maxX)
            {
                x += printSizeWidth;
            }
            else
            {
                x = evXCoordinate;
                y += lineHeight;
            }
        }
        /// <summary>
        /// The x at which wrapped text restarts; both callers reset it to 0.
        /// </summary>
        float evXCoordinate = 0f;
        /// <summary>
        /// To return the max height of the line
        /// </summary>
        private float GetEachLineHeight(Graphics g, TextSection line, float maxX)
        {
            // Goes through the spans with the same wrap rules as DrawWordOnCurrentLine but draws
            // nothing. Line height comes from the control's Font, not from the spans' fonts.
            float x = 0, y = 0, lineHeight = Font.GetHeight(g);
            evXCoordinate = 0;
            FontProvider fontProvider = markerPaint.GetFontProvider();
            SizeF printSize;
            foreach (TextSpan word in line.Spans)
            {
                switch (word.Type)
                {
                    case TextWordType.Space:
                        MeasureWordInLine(ref x, ref y, maxX, expertAreaControl1.GetEditor().GetEditorView().GetSpaceWidth(), lineHeight);
                        break;
                    case TextWordType.Tab:
                        MeasureWordInLine(ref x, ref y, maxX, TabIndent * expertAreaControl1.GetEditor().GetEditorView().GetCharWidth(), lineHeight);
                        break;
                    case TextWordType.Word:
                        printSize = g.MeasureString(word.GetText(), word.GetFont(fontProvider), new SizeF(maxX, lineHeight * 100.0f), printerFormat);
                        MeasureWordInLine(ref x, ref y, maxX, printSize.Width, lineHeight);
                        break;
                }
            }
            // Adds the first row to the wrapped rows. Example: two wraps at height 12 give y 24,
            // so the result is 36.
            return y + lineHeight;
        }

        private void DrawWordOnCurrentLine(Graphics g, TextSection line, float yCord, RectangleF marginRect)
        {
            float x = 0, lineHeight = Font.GetHeight(g);
            evXCoordinate = 0;
            FontProvider fontProvider = markerPaint.GetFontProvider();
            SizeF layoutSizeLine;

            foreach (TextSpan word in line.Spans)
            {
                switch (word.Type)
                {
                    case TextWordType.Space:
                        // Spaces and tabs only advance x, so the wrapping matches the height
                        // measured earlier.
                        MeasureWordInLine(ref x, ref yCord, marginRect.Width, expertAreaControl1.GetEditor().GetEditorView().GetSpaceWidth(), lineHeight);
                        break;
                    case TextWordType.Tab:
                        MeasureWordInLine(ref x, ref yCord, marginRect.Width, TabIndent * expertAreaControl1.GetEditor().GetEditorView().GetCharWidth(), lineHeight);
                        break;
                    case TextWordType.Word:
                        // Each word is drawn at the current x offset from the left margin before x
                        // advances by its measured width.
                        g.DrawString(word.GetText(), word.GetFont(fontProvider), PenBrushCache.GetBrush(word.GetColor()), x + marginRect.Left, yCord);
                        layoutSizeLine = g.MeasureString(word.GetText(), word.GetFont(fontProvider), new SizeF(marginRect.Width, lineHeight * 100.0f), printerFormat);
                        MeasureWordInLine(ref x, ref yCord, marginRect.Width, layoutSizeLine.Width, lineHeight);
                        break;
                }
            }
        }

        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs ev)
        {
            Graphics g = ev.Graphics;
            float yPos;
            TextSection l;
            float neededHeight;
            Rectangle marginRect = ev.MarginBounds;
            yPos = marginRect.Top;
            // Fills the page from printPosition onward. A line that would pass the bottom margin
            // stops the loop without advancing, so it starts the next page.
            while (printPosition < expertAreaDocument.GetLineCount())
            {
                l = expertAreaDocument.GetLine(printPosition);
                // Lines with no spans use no height but still count as printed.
                if (l.Spans != null)
                {
                    neededHeight = GetEachLineHeight(g, l, ev.MarginBounds.Width);
                    if ((neededHeight + yPos) > ev.MarginBounds.Bottom)
                        break;
                    DrawWordOnCurrentLine(g, l, yPos, ev.MarginBounds);
                    yPos += neededHeight;
                }
                printPosition++;
            }

            // If we have more lines then lines per page...
            ev.HasMorePages = printPosition < expertAreaDocument.GetLineCount();
        }

        public void FillInternalCommandClass()
        {
            string ccSourceCode = "";
            // AddCommandSilently is true while the list is rebuilt from the text and false again
            // afterwards.
            this.Task.Commands.AddCommandSilently = true;
            this.Task.Commands.Clear();
            for (int i = 0; i < this.expertAreaDocument.GetLineCount(); i++)
            {
                ccSourceCode = ExpertTextParser.GetSpanText(this.expertAreaDocument, i);

                if (ccSourceCode.Trim().Length > 0)
                {
                    ExpertTextParser.ExpertContext expertPropertyValueList = new ExpertTextParser.ExpertContext();

                    // Lines are numbered from 1 for the parser.
                    expertPropertyValueList.ParseCommandText(ccSourceCode, i + 1);

                    // A line the parser rejects adds no command, so the command count can be lower
                    // than the line count.
                    if (expertPropertyValueList.ErrorMessage.Trim().Length == 0)
                    {
                        Command thisCommand = (Command)Command.Create(Task, expertPropertyValueList.FunctionName);
                        if (expertPropertyValueList.Parameters != null)
                        {
                            foreach (string key in expertPropertyValueList.Parameters.Keys)
                            {
                                thisCommand.SetParameterByExpertWord(key, expertPropertyValueList.Parameters[key]);
                            }
                        }
                        Task.Commands.Add(thisCommand);
                    }
                }
                else
                {
                    // A blank line becomes an empty command, keeping the blank lines.
                    Task.Commands.Add(new Command(Task, "", ""));
                }
            }
            this.Task.Commands.AddCommandSilently = false;
        }
        #endregion

        public bool Compile()
        {
            try
            {
                // Validates through the primary editor. Any exception is logged and reported as
                // false.
                return expertAreaControl1.GetEditor().ValidateAllCommands();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Management, Log.LogTypes.Error, "Not able to call the Script Compile method in editorx (Expert view) file", string.Empty, ex);
                return false;
            }
        }

        public void AutoIndenting()
        {
            this.expertAreaControl1.GetEditor().AutoIndentLines();
        }
        #region [LocalClipboardServices] Copy, Paste in Expert Area.

        public void Clear()
        {
            // Empties the text only; Task.Commands is not touched.
            this.expertAreaDocument.SetTextContent("");
        }

        public void SaveAsText(string SaveAsFilePath)
        {
            try
            {
                int countlines = 0;
                int count = 0;

                string[] stringCollection = null;

                string line = "";

                // The first pass counts non-blank lines to size the array, and the second fills it
                // with trimmed text. Example: "a", "", " b " give ["a", "b"].
                for (int i = 0; i < this.expertAreaDocument.GetLineCount(); i++)
                {
                    if (ExpertTextParser.GetSpanText(this.expertAreaDocument, i).Trim().Length > 0)
                    {
                        countlines++;
                    }
                }

                stringCollection = new string[countlines];

                for (int i = 0; i < this.expertAreaDocument.GetLineCount(); i++)
                {
                    line = ExpertTextParser.GetSpanText(this.expertAreaDocument, i).Trim();
                    if (line.Length > 0)
                    {
                        stringCollection[count] = line;
                        count++;
                    }
                }

                // An existing file is left as it is and nothing is written; errors are only
                // logged.
                if (!System.IO.File.Exists(SaveAsFilePath))
                {
                    System.IO.File.WriteAllLines(SaveAsFilePath, stringCollection);
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Management, Log.LogTypes.Error, "Not able to [save as - text data ) to the file ", string.Empty, ex);
            }
        }

        public void Delete()
        {
            // Runs only when the primary panel has a selection.
            if (this.expertAreaControl1.GetSelectionManager().GetSelectedText().Length > 0)
                this.expertAreaControl1.GetSelectionManager().RemoveSelectedRange();
        }

        public void Copy()
        {
            if (this.expertAreaControl1.GetSelectionManager().GetSelectedText().Length > 0)
            {
                // Copy Allowed
                this.expertAreaControl1.GetEditor().GetClipboard().EditCopy(null, null);
            }
        }

        public void Paste()
        {
            // Always passes the request on; the editor's clipboard handler decides what is
            // inserted.
            this.expertAreaControl1.GetEditor().GetClipboard().OnPasteCommand(null, null);
        }
        #endregion

        public void DebugLineIndicate(int lineNumber)
        {
            // Outside debug mode a message box is shown and nothing is marked.
            if (SetDebugMode == false)
            {
                MessageBox.Show("To draw the cursor the application expects to launch in debug mode", "TELLAVEL.EditorX Notification", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (lineNumber < 0 || lineNumber >= TotalRows) return;

            int count = this.expertAreaDocument.GetBreakpointManager().GetBreakpoints().Count;
            // Runs backwards so removing a breakpoint does not shift entries not yet checked. It
            // removes those whose Kind equals the string returned by
            // ModuleLoader.DecryptPayloadString.
            for (int i = count - 1; i >= 0; i--)
            {
                if (this.expertAreaDocument.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(131494)))
                    this.expertAreaDocument.GetBreakpointManager().RemoveBreakpoint(this.expertAreaDocument.GetBreakpointManager().GetBreakpoints()[i]);
            }
            // The new marker sits at the start offset of the requested line, and its Kind comes
            // from another DecryptPayloadString call.
            BreakpointMarker marker = new BreakpointMarker(this.expertAreaDocument, this.expertAreaDocument.OffsetToLocation(this.expertAreaDocument.GetLineSections()[lineNumber].GetOffset()));
            marker.Kind = ModuleLoader.DecryptPayloadString(131520);
            this.expertAreaDocument.GetBreakpointManager().AddBreakpoint(marker);
        }
        
        internal void InvokeNamedEvent(string eventName, int lineNumber)
        {
            // The name is compared with strings returned by ModuleLoader.DecryptPayloadString.
            // Only the first match raises its event, and a name with no match does nothing.
            if (eventName == ModuleLoader.DecryptPayloadString(131670))
            {
                if (OnRunFromStep != null)
                    OnRunFromStep(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131700))
            {
                if (OnEnableLine != null)
                    OnEnableLine(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131728))
            {
                if (OnDisableLine != null)
                    OnDisableLine(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131758))
            {
                if (OnAddBreakPoint != null)
                    OnAddBreakPoint(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131792))
            {
                if (OnRemoveBreakPoint != null)
                    OnRemoveBreakPoint(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131832))
            {
                if (OnAddSnapPoint != null)
                    OnAddSnapPoint(lineNumber);
            }
            else if (eventName == ModuleLoader.DecryptPayloadString(131864))
            {
                if (OnRemoveSnapPoint != null)
                    OnRemoveSnapPoint(lineNumber);
            }
        }

        public void PasteCommandImagesInTask()
        {
            try
            {
                List<string> listOfParameters = new List<string>();
                // Collects the values of image parameters from every buffered command, except
                // parameters named okimage in any letter case.
                for (int i = 0; i < TaskViewer.buffer.Length; i++)
                {
                    foreach (IParameter Ip in TaskViewer.buffer[i].Parameters)
                    {
                        Parameter parameter = (Parameter)Ip;
                        if (parameter.BaseValue.Type == BaseObjectsTypes.Image && parameter.Name.ToString().ToLower() != "okimage")
                            listOfParameters.Add(parameter.Value.ToString());
                    }
                }

                string[] listCopyParameters = listOfParameters.ToArray();
                // The resources come from the parent task of the first buffered command. Any
                // exception, including one from an empty buffer, is ignored.
                TaskViewer.buffer[0].ParentTask.TransferResources((Automation.Core.TaskModel.Task)Task, listCopyParameters, true);
            }
            catch { }
        }
        public bool InsertCommand(int index, ICommand icmd)
        {
            try
            {
                ActiveExpertAreaControl.SetSuppressEvents(true);
                // With no commands, the command is added and its text goes in at the current caret
                // position.
                if (Task.Commands.Count == 0)
                {
                    Task.Commands.Add(icmd);
                    ActiveExpertAreaControl.GetEditor().InsertText(icmd.FullInputText);
                }
                else
                {
                    Task.Commands.Insert(index + 1, icmd);
                    ActiveExpertAreaControl.GetCaret().SetPosition(new WordLocation(ActiveExpertAreaControl.GetEditor().Context.GetLineSections()[index].GetLength(), index));
                    ActiveExpertAreaControl.GetEditor().InsertText("\n");
                    ActiveExpertAreaControl.GetEditor().InsertText(icmd.FullInputText);
                }
                // The caret ends at column 0 of line index+1. Events are suppressed until the
                // finally block, and any exception returns false.
                ActiveExpertAreaControl.GetCaret().SetPosition(new WordLocation(0, index + 1));
                ActiveExpertAreaControl.GetEditor().FocusEditor();
                ActiveExpertAreaControl.GetEditor().Focus();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                ActiveExpertAreaControl.SetSuppressEvents(false);
            }
        }

        private void expertAreaControl2_GotFocus(object sender, EventArgs e)
        {
            // Subscribed in Split, so focus on the second pane makes it the active one.
            SetActiveExpertAreaControl(expertAreaControl2);
        }
        private void expertAreaControl1_GotFocus(object sender, EventArgs e)
        {
            SetActiveExpertAreaControl(expertAreaControl1);
        }
    }
}

/*
 * Hosts an editing surface with vertical and horizontal scroll bars and an optional ruler, and
 * keeps the view's task commands in step with the lines of its text buffer. Line-length and
 * line-count events from the buffer go through CommitCommand, InsertCommand and RemoveCommand,
 * which parse each line and write commands into Task.Commands at the same index. Document-change
 * and update-commit events drive scroll bar sizing. While the view is inside an update, that work
 * is deferred through changedDuringUpdate and pendingScrollPosition and replayed when the update
 * is committed. The suppressEvents flag, the view's IsLastKeyDel and IsLastKeyShiftDel flags and
 * _previousDeletedCommand are state shared between the event handlers and the command methods.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Automation.Common;
using Automation.Core.SystemVariables;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.VariableModel;
using TELLAVEL.EditorX.Controller;
using TA.Recorder.Standard;
using App.Editor.Sections;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using EditorLibrary;
using ExpertEditor;
using FindReplace;
using Editor.Input;
using LicenseProviders;
namespace ExpertViewPanels
{
    /// <summary>
    /// ToolboxItem(false) keeps the panel out of the designer toolbox. The LicenseProvider
    /// attribute ties the type to ActivationKeyProvider, which the static constructor validates.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.LicenseProvider(typeof(ActivationKeyProvider))]
    internal class ExpertViewScrollPanel : Panel
    {
        #region declaration(s)
        /// <summary>
        /// Slack used to size the width cache. UpdateScrollBars allocates lastVisibleLine + 100
        /// slots. ClearLinesWidthCache keeps and zeroes the array only if its length is at least
        /// line count + 200. For example, length 300 with 50 lines is kept, since 300 &gt;= 250.
        /// </summary>
        private const int MaxLinesWidthCache = 100;
        private TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertViewControl expertView;
        private RulerControl ruler;
        private FindDialog findDialog;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private ExpertEditorControl editor;
        /// <summary>
        /// showColumnHeader backs GetWheelEnabled and SetWheelEnabled, which gate OnMouseWheel.
        /// disposed makes Dispose run its cleanup once. While suppressEvents is true, both line
        /// handlers return at once.
        /// </summary>
        private bool showColumnHeader, disposed, suppressEvents;
        /// <summary>
        /// Holds a command saved while the last key was Del. CommitCommand reuses it when no other
        /// branch matches. RemoveCommand writes it back to rowIndex - 1 when both Del flags are
        /// set.
        /// </summary>
        private Command _previousDeletedCommand;
        /// <summary>
        /// Set by OnDocumentChanged while the view is in an update. OnUpdateCommitted reads it to
        /// run the deferred cache clear and scroll bar refresh.
        /// </summary>
        private bool changedDuringUpdate = false;
        private Point pendingScrollPosition;
        /// <summary>
        /// Holds the pixel width of each line by line index, where 0 means not yet measured. Stored
        /// widths are at least 1, so an empty line is not measured again until the cache is
        /// cleared.
        /// </summary>
        private int[] _maxLinesWidthCache;
        /// <summary>
        /// Turns wheel events into notch counts. HandleMouseWheel does nothing when the count it
        /// returns is 0.
        /// </summary>
        private MouseWheelAccumulator _MouseWheel;
        /// <summary>
        /// Margin used by the scroll methods when placing a line or column in view. It is set to 3
        /// in the constructor.
        /// </summary>
        private int viewTolerance;
        /// <summary>
        /// Backing delegate for the RightClick event. WndProc invokes it.
        /// </summary>
        private MouseEventHandler rightClickHandlers;
        /// <summary>
        /// CountExpertWords never resets this field, so each call adds to the total left by earlier
        /// calls.
        /// </summary>
        private int wordCount = 0; //Count the words
        /// <summary>
        /// SetDefaultValueIfRequired sets this to the command last committed. ResolveVariable and
        /// CountExpertWords read its ParentTask.Variables. Before any commit it is null, and the
        /// lookups then throw inside their try blocks, which log and return early.
        /// </summary>
        internal ICommand currentCommand;
        #endregion
        #region Constructor
        /// <summary>
        /// Creates a pane of the view: its editing surface and scroll bars, joined to the view's
        /// document so that edits keep the task's commands in step with the lines.
        /// </summary>
        public ExpertViewScrollPanel(TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertViewControl view)
        {
            // Assigned first because the Document property reads through expertView, and the
            // subscriptions below need it.
            expertView = view;
            viewTolerance = 3;
            _MouseWheel = new MouseWheelAccumulator();
            editor = new ExpertEditorControl(this, view);
            vScrollBar = new VScrollBar();
            hScrollBar = new HScrollBar();
            Controls.Add(editor);
            Controls.Add(vScrollBar);
            Controls.Add(hScrollBar);
            // Each scroll bar pushes its value into the editor's scroll position through these
            // handlers.
            vScrollBar.ValueChanged += new EventHandler(vScrollBar_ValueChanged);
            hScrollBar.ValueChanged += new EventHandler(hScrollBar_ValueChanged);
            ResizeRedraw = true;
            // Mouse wheel handling starts enabled.
            SetWheelEnabled(true);
            // The two line events keep Task.Commands aligned with the lines. The other three
            // events drive caret repaint, the width cache and scroll bar refresh.
            Document.LineLengthChanged += new LineLengthChangedEventHandler(OnLineLengthChanged);
            Document.LineCountChanged += new LineCountChangedEventHandler(OnLineCountChanged);
            Document.ResetRequested += new EventHandler(OnDocumentReset);
            Document.DocumentChanged += new DocumentChangedEventHandler(OnDocumentChanged);
            Document.UpdateCommitted += new EventHandler(OnUpdateCommitted);
        }
        #endregion
        #region Properties
        /// <summary>
        /// While true, OnLineLengthChanged and OnLineCountChanged ignore buffer changes, so callers
        /// can rewrite the text without touching the commands.
        /// </summary>
        public bool GetSuppressEvents()
        {
            return suppressEvents;
        }
        public void SetSuppressEvents(bool value)
        {
            suppressEvents = value;
        }
        public ExpertEditorControl GetEditor()
        {
            return editor;
        }
        public ExpertTooltip GetSelectionManager()
        {
            return editor.GetSelectionManager();
        }
        public EditorCursor GetCaret()
        {
            return editor.GetCaret();
        }
        [System.ComponentModel.Browsable(false)]
        public TextBuffer Document
        {
            // Returns null once Dispose has cleared expertView.
            get { return expertView != null ? expertView.expertAreaDocument : null; }
        }
        public TextRenderer GetViewSettings()
        {
            // Supplies the zoom and wheel-reversal settings read by HandleMouseWheel.
            return expertView != null ? expertView.markerPaint : null;
        }
        public HScrollBar GetHorizontalScroll()
        {
            return hScrollBar;
        }
        public VScrollBar GetVerticalScroll()
        {
            return vScrollBar;
        }
        /// <summary>
        /// Returns the flag stored in showColumnHeader, which SetWheelEnabled sets.
        /// </summary>
        public bool GetWheelEnabled()
        {
            return showColumnHeader;
        }
        public void SetWheelEnabled(bool value)
        {
            showColumnHeader = value;
        }
        public ContextMenu GetContextMenu()
        {
            return GetEditor().GetContextMenu();
        }
        #endregion
        #region control event(s)
        /// <summary>
        /// Called when one line's text changes, and also called directly by InsertCommand. It
        /// re-parses that line into the command at the same index.
        /// </summary>
        private void OnLineLengthChanged(object sender, LineLengthChangedEventArgs e)
        {
            if (suppressEvents)
                return;
            if (expertView.IsLastKeyDel)
            {
                if (e.GetSection().GetLineNumber() + 1 < expertView.Task.Commands.Count)
                {
                    _previousDeletedCommand = (Command)expertView.Task.Commands[e.GetSection().GetLineNumber() + 1];
                }
            }
            CommitCommand(e.GetSection().GetLineNumber());
            GetEditor().RequestUpdate();
        }
        /// <summary>
        /// e.GetLines() is positive for added lines and negative for removed ones, and the command
        /// list is adjusted by the same amount.
        /// </summary>
        private void OnLineCountChanged(object sender, LineCountChangedEventArgs e)
        {
            if (suppressEvents)
            {
                return;
            }
            // When the editor's current text is not blank, new commands go after the first line,
            // so that line keeps its command. For example, first index 2 with 2 lines inserts at 3
            // and 4. When the text is blank, the inserts go at 2 and 3.
            if (e.GetLines() > 0)
            {
                if (GetEditor().GetCurrentText().Trim().Length > 0)
                {
                    for (int i = 0; i < e.GetLines(); i++)
                    {
                        InsertCommand(e.GetFirstLineIndex() + (i + 1));
                    }
                }
                else
                {
                    for (int i = 0; i < e.GetLines(); i++)
                    {
                        InsertCommand(e.GetFirstLineIndex() + i);
                    }
                }
            }
            else if (GetEditor().GetCurrentText().Trim().Length > 0 || ExpertTextParser.GetSpanText(Document, e.GetFirstLineIndex() + 1) == "")
            {
                for (int i = 0; i < -e.GetLines(); i++)
                {
                    // RemoveCommand clears IsLastKeyDel, so in a multi-line removal only the first
                    // iteration saves a command.
                    if (expertView.IsLastKeyDel)
                    {
                        _previousDeletedCommand = (Command)expertView.Task.Commands[e.GetFirstLineIndex() + 1];
                    }
                    RemoveCommand(e.GetFirstLineIndex() + 1);
                }
            }
            else
            {
                // With exactly one line removed, the command after the first line goes. Otherwise
                // commands are taken from the first index itself. For example, first 3 with -3
                // lines removes the original commands 3, 4 and 5.
                for (int i = 0; i < -e.GetLines(); i++)
                {
                    if (e.GetLines() == -1)
                    {
                        RemoveCommand(e.GetFirstLineIndex() + 1);
                    }
                    else
                    {
                        RemoveCommand(e.GetFirstLineIndex());
                    }
                }
            }
            // Requests an editor update after the command list has changed.
            GetEditor().RequestUpdate();
        }
        /// <summary>
        /// Adds a blank command so that rowIndex lines up with its line, then commits that line's
        /// text. rowIndex must be a valid index into Document.GetLineSections(). When the list is
        /// empty, it is filled with one blank command per line instead of a single insert.
        /// </summary>
        internal void InsertCommand(int rowIndex)
        {
            // A null list is replaced with an empty collection bound to the task before any
            // insert.
            if (GetEditor().GetExpertView().Task.Commands == null)
            {
                GetEditor().GetExpertView().Task.Commands = new Automation.Core.TaskModel.CommandCollection(GetEditor().GetExpertView().Task);
            }
            // When the list is empty, rowIndex is ignored and one blank command is added per
            // editor line.
            if (GetEditor().GetExpertView().Task.Commands.Count == 0)
            {
                for (int i = 0; i < GetEditor().Context.GetLineCount(); i++)
                {
                    ICommand command1 = new Command(GetEditor().GetExpertView().Task, "", "");
                    GetEditor().GetExpertView().Task.Commands.Add(command1);
                }
            }
            else if (rowIndex >= GetEditor().GetExpertView().Task.Commands.Count)
            {
                ICommand command2 = new Command(GetEditor().GetExpertView().Task, "", "");
                GetEditor().GetExpertView().Task.Commands.Add(command2);
            }
            else
            {
                ICommand command3 = new Command(GetEditor().GetExpertView().Task, "", "");
                // Insert shifts the command at rowIndex and every later one down by one.
                GetEditor().GetExpertView().Task.Commands.Insert(rowIndex, command3);
            }
            // This goes through OnLineLengthChanged, so nothing is committed while suppress events
            // is set.
            OnLineLengthChanged(null, new LineLengthChangedEventArgs(Document, Document.GetLineSections()[rowIndex], 1));
        }
        /// <summary>
        /// Indexes at or past the end of the list are ignored.
        /// </summary>
        internal void RemoveCommand(int rowIndex)
        {
            if (rowIndex >= GetEditor().GetExpertView().Task.Commands.Count)
            {
                return;
            }
            // Removing an If or Loop command requests the ErrorHandling action, as CommitCommand
            // does for Label and Go To changes.
            if ((GetEditor().GetExpertView().Task.Commands[rowIndex].Group == Automation.Core.TaskModel.CommandModel.IfCondition.groupOfCommand) || (GetEditor().GetExpertView().Task.Commands[rowIndex].Group == Automation.Core.TaskModel.CommandModel.LoopCondition.groupOfCommand))
            {
                GetEditor().RequestAction(TaskActions.ErrorHandling);
            }
            GetEditor().GetExpertView().Task.Commands.RemoveAt(rowIndex);
            // After a removal caused by Shift+Del, the saved command is written into the slot
            // before rowIndex.
            if (expertView.IsLastKeyDel && expertView.IsLastKeyShiftDel)
            {
                expertView.Task.Commands[rowIndex - 1] = _previousDeletedCommand;
            }
            // Both flags are cleared after every removal, so a later removal does not restore the
            // saved command again.
            expertView.IsLastKeyDel = false;
            expertView.IsLastKeyShiftDel = false;
        }
        /// <summary>
        /// Parses the text of line index, passing the one-based line number index + 1. It then
        /// updates the command at that index, but only when the parser reports no error. Otherwise
        /// the command list stays unchanged.
        /// </summary>
        internal void CommitCommand(int index)
        {
            editor.EditorContext.ParseCommandText(ExpertTextParser.GetSpanText(Document, index), index + 1);
            if (editor.EditorContext.ErrorMessage.Trim().Length == 0)
            {
                if (index == 0 && GetEditor().GetExpertView().Task.Commands.Count == 0)
                {
                    for (int i = 0; i < GetEditor().Context.GetLineCount(); i++)
                    {
                        InsertCommand(i);
                    }
                }
                if (index < GetEditor().GetExpertView().Task.Commands.Count)
                {
                    // Builds a fresh command for the parsed function name. It serves as the
                    // comparison target and as the replacement when the group stays but the name
                    // changes.
                    Command command = (Command)Command.Create(expertView.Task, editor.EditorContext.FunctionName);
                    // When group and name both match, the existing command is kept, along with its
                    // parameters. A Go To command also requests ErrorHandling.
                    if (expertView.Task.Commands[index].Group.Equals(command.Group) && expertView.Task.Commands[index].Name.Equals(command.Name))
                    {
                        command = (Command)expertView.Task.Commands[index];
                        if (command.Group == "Blocks" && command.Name == "Go To")
                        {
                            GetEditor().RequestAction(TaskActions.ErrorHandling);
                        }
                    }
                    else if (editor.IsEditingCommand)
                    {
                        command = (Command)expertView.Task.Commands[index];
                        if (command.Group == "Blocks" && command.Name == "Label")
                        {
                            GetEditor().RequestAction(TaskActions.ErrorHandling);
                        }
                        editor.IsEditingCommand = false;
                    }
                    else if (expertView.Task.Commands[index].Group.Equals(command.Group) && !expertView.Task.Commands[index].Name.Equals(command.Name))
                    {
                        expertView.Task.Commands[index] = command;
                    }
                    else if (expertView.IsLastKeyDel)
                    {
                        command = _previousDeletedCommand;
                        expertView.IsLastKeyDel = false;
                    }
                    if (command != null)
                    {
                        // Setting attribute values
                        if (editor.EditorContext.Parameters != null)
                        {
                            // SetParameterByExpertWord returns a non-empty string for a parameter
                            // it could not set. Only the last such string is kept, and
                            // SetLineError receives an empty string when every key succeeded.
                            string _failedVariable = "";
                            foreach (String _key in editor.EditorContext.Parameters.Keys)
                            {
                                string _current = command.SetParameterByExpertWord(_key, editor.EditorContext.Parameters[_key]);
                                if (!string.IsNullOrEmpty(_current))
                                {
                                    _failedVariable = _current;
                                }
                            }
                            editor.SetLineError(_failedVariable, index, true);

                        }
                        bool _temp = false;
                        if (expertView.Task.Commands[index].Group == "Blocks" && expertView.Task.Commands[index].Name == "Label")
                        {
                            _temp = true;
                        }
                        // Also sets currentCommand, which the variable lookups read.
                        SetDefaultValueIfRequired(ref command);
                        expertView.Task.Commands[index] = command;
                        if (_temp)
                        {
                            GetEditor().RequestAction(TaskActions.ErrorHandling);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the leading array-variable reference of name, or an empty string. Text up to the
        /// first '$' is dropped, and the text must contain '(' and ')'. The part before '(' is
        /// wrapped in brackets and compared, ignoring case, with Array task variables and then with
        /// system variables. For example, "$x(1)[y]$rest" matches "[x]" and returns "$x(1)[y]$",
        /// which runs through the first ']' plus one character.
        /// </summary>
        public String ResolveVariable(string name)
        {
            string matchedVariable;
            int index = 0;

            if (name.Length > 1)
            {
                name = name.Substring(name.IndexOf('$') + 1);
                if (name.Contains("("))
                {
                    if (name.Contains(")"))
                    {

                        matchedVariable = "[" + name.Substring(0, name.IndexOf('(')) + "]";
                        try
                        {
                            index = name.IndexOf('[');
                            // A '[' must be present and must not be the last character, or nothing
                            // is returned.
                            if (index != -1)
                            {
                                if (index < name.Length - 1)
                                {
                                    foreach (IVariable _variable in currentCommand.ParentTask.Variables)
                                    {
                                        if (_variable.Type.Equals(Variable.Types.Array) && _variable.Name.ToLower().Equals(matchedVariable.ToLower()))
                                        {
                                            return "$" + name.Substring(0, name.IndexOf(']') + 2);
                                        }
                                    }

                                    foreach (Category category in Manager.Categories)
                                    {
                                        foreach (SystemVariable variable in category.Variables)
                                        {
                                            if (variable.Name.ToLower().Equals(matchedVariable.ToLower()))
                                            {
                                                return "$" + name.Substring(0, name.IndexOf(']') + 2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception, including a null currentCommand, is logged and the
                            // method returns an empty string.
                            Log.Write(Log.Modules.WCKEYPEDITOR, Log.LogTypes.Error, "Unable to Get Matched Variable in Word Counter", string.Empty, ex);
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Scans str from left to right. Each step consumes one token and adds 1 to the field wordCount,
        /// and the running value of wordCount is returned. A bracket group counts as one token when
        /// KeyStrokeEvent recognises it. For example, if "[x]" is recognised then "[x]ab" adds 3,
        /// otherwise the '[' and each later character count singly and it adds 5.
        /// </summary>
        public int CountExpertWords(string str)
        {
            char ch;
            String temp = "";
            string mVarCMD, mVar;
            int index;
            bool found = false;
            mVarCMD = str;

            while (mVarCMD.Length > 0)
            {
                if (mVarCMD.Substring(0, 1) == "[")
                {
                    string s = mVarCMD;
                    mVarCMD = mVarCMD.Substring(s.IndexOf('['));
                    if (mVarCMD.Contains("]"))
                    {
                        try
                        {
                            index = mVarCMD.IndexOf(']');

                            temp = mVarCMD.Substring(0, index + 1);
                            // When exactly "..." follows the ']', the key lookup uses "$R$"
                            // instead of the bracket text.
                            if (mVarCMD.Substring(index + 1).Equals("..."))
                            {
                                temp = "$R$";
                            }
                            KeyStrokeEvent _keyStrokeEvent = new KeyStrokeEvent();
                            int _der = _keyStrokeEvent.GetKeyFromChar(temp, true);

                            // A non-zero key from GetKeyFromChar means the bracket group is
                            // recognised and consumed whole.
                            if (_der != 0)
                            {
                                /*In case of ...*/
                                if (mVarCMD.Substring(index + 1).Equals("..."))
                                {
                                    // For "[x]...", this removes through ']' plus one character
                                    // and leaves "..". The two dots then count singly, so the
                                    // string adds 3 when recognised.
                                    mVarCMD = mVarCMD.Substring(mVarCMD.IndexOf(']') + 2);
                                }
                                else
                                {
                                    mVarCMD = mVarCMD.Substring(mVarCMD.IndexOf(']') + 1);
                                }
                            }

                            else if (mVarCMD.Length > 1)
                            {
                                // An unrecognised group drops only the '[', and the rest is
                                // scanned again.
                                mVarCMD = mVarCMD.Substring(1);
                            }
                            else
                            {
                                mVarCMD = string.Empty;
                            }
                            wordCount++;
                        }

                        catch (Exception ex)
                        {
                            Log.Write(Log.Modules.Editor, Log.LogTypes.Error, "Word counter incorrect", string.Empty, ex);
                            return wordCount;
                        }
                    }
                    else
                    {
                        // With no ']' anywhere, '[' counts as a single character.
                        ch = mVarCMD[0];
                        temp = Convert.ToString(ch);
                        if (mVarCMD.Length > 1)
                        {
                            mVarCMD = mVarCMD.Substring(1);
                        }
                        else
                        {
                            mVarCMD = "";
                        }
                        wordCount++;
                    }

                }
                else if (mVarCMD.Substring(0, 1) == "$")
                {
                    // A recognised array reference is consumed as one token.
                    mVar = ResolveVariable(mVarCMD);
                    if (!string.IsNullOrEmpty(mVar))
                    {
                        temp = mVar;

                        mVar = mVar.Substring(mVar.IndexOf('$') + 1);

                        if (mVarCMD.Equals(mVar))
                        {
                            mVarCMD = string.Empty;
                        }
                        else if (mVarCMD.Length > mVar.Length)
                        {
                            mVarCMD = mVarCMD.Substring(mVar.Length + 1);
                        }
                        wordCount++;
                    }
                    else if (mVarCMD.Length > 1)
                    {
                        // Looks for a closing '$'. "$v$abc" gives the candidate name "$v$".
                        mVar = mVarCMD.Substring(mVarCMD.IndexOf('$') + 1);

                        if (mVar.Contains("$"))
                        {
                            try
                            {
                                index = mVar.IndexOf('$');


                                if (index != -1)
                                {
                                    temp = "$" + mVar.Substring(0, index + 1);

                                    // The candidate is matched, ignoring case, against task
                                    // variables and then system variables.
                                    foreach (IVariable _variable in currentCommand.ParentTask.Variables)
                                    {
                                        if (_variable.Name.ToLower().Equals(temp.ToLower()))
                                        {
                                            found = true;
                                            break;
                                        }

                                    }
                                    if (!found)
                                    {
                                        foreach (Category category in Manager.Categories)
                                        {
                                            foreach (SystemVariable variable in category.Variables)
                                            {
                                                if (variable.Name.ToLower().Equals(temp.ToLower()))
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (!found)
                                    {
                                        // An unknown name drops only the leading '$' as a single
                                        // character.
                                        ch = mVarCMD[0];
                                        temp = Convert.ToString(ch);
                                        if (mVarCMD.Length > 1)
                                        {
                                            mVarCMD = mVarCMD.Substring(1);
                                        }
                                        else
                                        {
                                            mVarCMD = "";
                                        }
                                        wordCount++;
                                    }

                                    if (found)
                                    {
                                        // A known name is consumed through its closing '$'.
                                        // "$v$abc" continues with "abc" after adding 1.
                                        mVar = mVar.Substring(mVar.IndexOf('$') + 1);
                                        mVarCMD = mVar;
                                        wordCount++;
                                    }

                                    // Reset so the next '$' token starts a fresh search.
                                    found = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Write(Log.Modules.WCKEYPEDITOR, Log.LogTypes.Error, "Unable to Get Word Count in Word Counter", string.Empty, ex);
                                // Nothing was consumed, so the count reached so far is returned.
                                return wordCount;
                            }
                        }
                        else
                        {
                            // A '$' with no second '$' after it counts as a single character.
                            ch = mVarCMD[0];
                            temp = Convert.ToString(ch);
                            if (mVarCMD.Length > 1)
                            {
                                mVarCMD = mVarCMD.Substring(1);
                            }
                            else
                            {
                                mVarCMD = "";
                            }
                            wordCount++;
                        }

                    }
                    else
                    {
                        ch = mVarCMD[0];
                        temp = Convert.ToString(ch);
                        if (mVarCMD.Length > 1)
                        {
                            mVarCMD = mVarCMD.Substring(1);
                        }
                        else
                        {
                            mVarCMD = "";
                        }
                        wordCount++;
                    }
                }

                else
                {
                    // Every other character is its own token.
                    ch = mVarCMD[0];
                    temp = Convert.ToString(ch);
                    if (mVarCMD.Length > 1)
                    {
                        mVarCMD = mVarCMD.Substring(1);
                    }
                    else
                    {
                        mVarCMD = "";
                    }
                    wordCount++;
                }
            }
            return wordCount;
        }

        /// <summary>
        /// Runs after parsing and before the command is stored. It records the command in
        /// currentCommand and sets group-specific values.
        /// </summary>
        private void SetDefaultValueIfRequired(ref Command command)
        {
            try
            {
                this.currentCommand = command;
                // Every command whose group is "windows", ignoring case, is marked disabled.
                if (command.Group.ToLower() == "windows")
                {
                    command.IsDisabled = true;
                }
                else if (command.Group.ToLower() == "web" && command.Name.ToLower() == "switch frame")
                {
                    // For a web "switch frame" command, Identifier1 is set from the Container
                    // Object value. Values other than Named, Indexed and Identified leave it
                    // unchanged.
                    if (Convert.ToString(command.GetParameter("Container Object")) == "Named")
                    {
                        command.SetParameter("Identifier1", "Container Name");
                    }
                    else if (Convert.ToString(command.GetParameter("Container Object")) == "Indexed")
                    {
                        command.SetParameter("Identifier1", "Container Index");
                    }
                    else if (Convert.ToString(command.GetParameter("Container Object")) == "Identified")
                    {
                        command.SetParameter("Identifier1", "Container Id");
                    }
                    
                    // Identifier2 follows the same mapping from the Child Object value.
                    if (Convert.ToString(command.GetParameter("Child Object")) == "Named")
                    {
                        command.SetParameter("Identifier2", "Child Name");
                    }
                    else if (Convert.ToString(command.GetParameter("Child Object")) == "Indexed")
                    {
                        command.SetParameter("Identifier2", "Child Index");
                    }
                    else if (Convert.ToString(command.GetParameter("Child Object")) == "Identified")
                    {
                        command.SetParameter("Identifier2", "Child Id");
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Releases the resources used by control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes cleanup run once. The handlers are removed before expertView
            // is nulled, because Document reads through expertView and returns null without it.
            if (disposing && !disposed)
            {
                disposed = true;
                Document.ResetRequested -= new EventHandler(OnDocumentReset);
                Document.DocumentChanged -= new DocumentChangedEventHandler(OnDocumentChanged);
                Document.UpdateCommitted -= new EventHandler(OnUpdateCommitted);
                // From here on, Document and GetViewSettings return null.
                expertView = null;
                if (vScrollBar != null)
                {
                    vScrollBar.Dispose();
                    vScrollBar = null;
                }
                if (hScrollBar != null)
                {
                    hScrollBar.Dispose();
                    hScrollBar = null;
                }
                if (ruler != null)
                {
                    ruler.Dispose();
                    ruler = null;
                }
            }
            // The base call runs on every call, including repeated ones and finalizer calls.
            base.Dispose(disposing);
        }
        private void OnDocumentReset(object sender, EventArgs e)
        {
            // Only the caret is repainted when the document asks for a reset.
            GetCaret().Repaint();
        }
       
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Child bounds are recomputed on each resize. The ResizeRedraw flag set in the
            // constructor also repaints.
            LayoutControls();
        }
        /// <summary>
        /// The ruler, when present, takes one line height at the top. The right and bottom strips
        /// are reserved for the scroll bars, and LayoutScrollBars must follow because it reads
        /// editor.Bounds.
        /// </summary>
        public void LayoutControls()
        {
            int headerBottom = 0;
            int headerHeight = 0;
            if (ruler != null)
            {
                // For example, with Width 500, an arrow width of 17 and a line height of 15, the
                // ruler is 483 by 15 at the top, and the editor starts at y 15.
                ruler.Bounds = new Rectangle(0, 0, Width - SystemInformation.HorizontalScrollBarArrowWidth, editor.GetEditorView().GetLineHeight());

                headerBottom = ruler.Bounds.Bottom;
                headerHeight = ruler.Bounds.Height;
            }
            editor.Bounds = new Rectangle(0,
                headerBottom,
                Width - SystemInformation.HorizontalScrollBarArrowWidth,
                Height - SystemInformation.VerticalScrollBarArrowHeight - headerHeight);
            LayoutScrollBars();

        }
        public void LayoutScrollBars()
        {
            // The vertical bar sits right of the editor from y 0, so it spans the ruler row too.
            // The horizontal bar sits below the editor across the editor's width.
            vScrollBar.Bounds = new Rectangle(
                  editor.Bounds.Right,
                  0,
                  SystemInformation.HorizontalScrollBarArrowWidth,
                  Height - SystemInformation.VerticalScrollBarArrowHeight);
            hScrollBar.Bounds = new Rectangle(
                0,
                editor.Bounds.Bottom,
                Width - SystemInformation.HorizontalScrollBarArrowWidth,
                SystemInformation.VerticalScrollBarArrowHeight);
        }
        /// <summary>
        /// Outside an update, the width cache is cleared and the scroll bars are recomputed at
        /// once. Inside one, the change is only marked.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (!expertView.IsInUpdate)
            {
                ClearLinesWidthCache();
                UpdateScrollBars();
            }
            else
                changedDuringUpdate = true;
        }
        /// <summary>
        /// Runs its work only once IsInUpdate is false. It repaints the caret, replays a stored
        /// scroll position, then does any recompute deferred by OnDocumentChanged.
        /// </summary>
        private void OnUpdateCommitted(object sender, EventArgs e)
        {
            if (!expertView.IsInUpdate)
            {
                GetCaret().Repaint();
                if (pendingScrollPosition != Point.Empty)
                    ScrollToPosition(pendingScrollPosition.Y, pendingScrollPosition.X);

                if (changedDuringUpdate)
                {
                    ClearLinesWidthCache();
                    UpdateScrollBars();
                }
            }
        }
        /// <summary>
        /// Either zeroes the cache in place or drops it so UpdateScrollBars reallocates it. A null
        /// cache is left as it is.
        /// </summary>
        private void ClearLinesWidthCache()
        {
            if (_maxLinesWidthCache != null)
            {
                if (_maxLinesWidthCache.Length < Document.GetLineCount() + MaxLinesWidthCache * 2)
                {
                    _maxLinesWidthCache = null;
                    return;
                }
                System.Array.Clear(_maxLinesWidthCache, 0, _maxLinesWidthCache.Length);
            }
        }
        /// <summary>
        /// Creates and adds the ruler when the renderer shows it, and disposes it when hidden.
        /// Layout reruns only when the ruler is added or removed, and the scroll bars are always
        /// refreshed.
        /// </summary>
        public void RefreshColumnHeader()
        {
            editor.ResetAndRefresh();
            if (editor.GetTextRenderer().IsRulerVisible())
            {
                if (ruler == null)
                {
                    ruler = new RulerControl(editor);
                    this.Controls.Add(ruler);
                    LayoutControls();
                }
                else
                    ruler.Invalidate();
            }
            else
            {
                if (ruler != null)
                {
                    this.Controls.Remove(ruler);
                    ruler.Dispose();
                    ruler = null;
                    LayoutControls();
                }
            }
            UpdateScrollBars();
        }
        /// <summary>
        /// Clearing changedDuringUpdate first means a recompute deferred during an update is treated
        /// as done.
        /// </summary>
        public void UpdateScrollBars()
        {
            changedDuringUpdate = false;

            vScrollBar.Minimum = 0;
            // The vertical range is in pixels. SmallChange below is one line height, and
            // vScrollBar_ValueChanged uses the value directly as the pixel Y.
            vScrollBar.Maximum = editor.GetMaxScrollY();

            // find the widest line (useful for generous horizontal ScrollBar)
            int maxWidth = 0;
            int firstVisibleLine = editor.GetEditorView().GetTopLine();
            // The last visible line is clamped to the last line index. For example, with 25 lines
            // it cannot exceed 24.
            int lastVisibleLine = Document.GetLineAt(
                editor.GetEditorView().GetTopLine() + editor.GetEditorView().GetVisibleLineCount());
            if (lastVisibleLine >= Document.GetLineCount())
                lastVisibleLine = Document.GetLineCount() - 1;

            // The cache grows to lastVisibleLine + 100 slots whenever it is too short. Cached
            // widths are lost at that point.
            if (_maxLinesWidthCache == null || _maxLinesWidthCache.Length <= lastVisibleLine)
                _maxLinesWidthCache = new int[lastVisibleLine + MaxLinesWidthCache];

            // Only visible lines are measured, so maxWidth reflects the widest visible line and
            // not the whole document.
            for (int i = firstVisibleLine; i <= lastVisibleLine; i++)
            {
                TextSection tli = Document.GetLine(i);
                if (_maxLinesWidthCache[i] > 0)
                    maxWidth = System.Math.Max(maxWidth, _maxLinesWidthCache[i]);
                else
                {
                    int lineWidth = editor.GetEditorView().GetColumnOffset(i, tli.GetLength());
                    _maxLinesWidthCache[i] = System.Math.Max(1, lineWidth);
                    maxWidth = System.Math.Max(maxWidth, lineWidth);
                }
            }
            // The vertical bar shows only when all lines together are taller than the editor. For
            // example, 40 lines at 15 pixels is 600, which exceeds 400.
            if (editor.GetEditorView().GetLineHeight() * Document.GetLineCount() > editor.Height)
            {
                GetVerticalScroll().Visible = true;
            }
            else
            {
                GetVerticalScroll().Visible = false;
            }
            hScrollBar.Minimum = 0;
            // The horizontal maximum is 20 past the widest visible line, and never less than the
            // visible column count - 1.
            hScrollBar.Maximum = System.Math.Max(maxWidth + 20, editor.GetEditorView().GetWidthInCols() - 1);
            // Math.Max keeps the changes non-negative, since ScrollBar rejects negative
            // LargeChange and SmallChange values.
            vScrollBar.LargeChange = System.Math.Max(0, editor.GetEditorView().GetTextRegion().Height);
            vScrollBar.SmallChange = System.Math.Max(0, editor.GetEditorView().GetLineHeight());
            hScrollBar.LargeChange = System.Math.Max(0, editor.GetEditorView().GetWidthInCols() - 1);
            hScrollBar.SmallChange = System.Math.Max(0, editor.GetEditorView().GetCharWidth());
        }
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // The scroll bar value becomes the editor's pixel Y. The scroll bars are refreshed
            // because different lines are now visible.
            editor.SetScrollPosition(new Point(editor.GetScrollPosition().X, vScrollBar.Value));
            editor.Invalidate();
            UpdateScrollBars();
        }
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Columns become pixels, so value 5 with a char width of 8 gives X 40.
            editor.SetScrollPosition(new Point(hScrollBar.Value * editor.GetEditorView().GetCharWidth(), editor.GetScrollPosition().Y));
            editor.Invalidate();
        }
        public void HandleMouseWheel(MouseEventArgs e)
        {
            // Returns at once when there are no notches to apply.
            int delta = _MouseWheel.ConsumeWheelNotches(e);
            if (delta == 0)
                return;

            // With Ctrl held and zoom enabled, each event changes the font size by one point
            // whatever the notch count. Shrinking stops at 6, so 6.5 becomes 6.
            if ((Control.ModifierKeys & Keys.Control) != 0 && GetViewSettings().IsZoomEnabled())
            {
                // resize font (zoom)
                if (delta > 0)
                    expertView.Font = new Font(expertView.Font.Name, expertView.Font.Size + 1);
                else
                    expertView.Font = new Font(expertView.Font.Name, System.Math.Max(6, expertView.Font.Size - 1));
            }
            else
            {
                // Reversing the sign flips the scroll direction.
                if (GetViewSettings().IsWheelReversed())
                    delta = -delta;

                // scroll vertically
                int newValue = vScrollBar.Value + vScrollBar.SmallChange * delta;
                // The value is clamped to Maximum - LargeChange + 1, the highest value scrolling
                // can reach. For example, value 100 with SmallChange 15 and delta -2 gives 70.
                // Maximum 1000 with LargeChange 400 caps it at 601.
                vScrollBar.Value = System.Math.Max(vScrollBar.Minimum, System.Math.Min(
                    vScrollBar.Maximum - vScrollBar.LargeChange + 1, newValue));
            }
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // When wheel handling is disabled, only the base handler runs.
            if (GetWheelEnabled())
            {
                HandleMouseWheel(e);
            }
        }
        public void ScrollToCaret()
        {
            // Uses the caret's line and column as the target.
            ScrollToPosition(editor.GetCaret().GetLine(), editor.GetCaret().GetColumn());
        }
        /// <summary>
        /// witdh is a column. During an update the position is stored as (column, line) and
        /// replayed by OnUpdateCommitted when the update ends.
        /// </summary>
        public void ScrollToPosition(int line, int witdh)
        {
            if (expertView.IsInUpdate)
            {
                pendingScrollPosition = new Point(witdh, line);
                return;
            }
            // Cleared before scrolling, so a replay from OnUpdateCommitted runs once.
            pendingScrollPosition = Point.Empty;

            ScrollRowIntoView(line);

            // ensure horizontal ScrollBar is OK
            int first = hScrollBar.Value - hScrollBar.Minimum;
            int last = first + editor.GetEditorView().GetWidthInCols();

            // The column's offset is compared with the horizontal scroll range.
            int charWidth = editor.GetEditorView().GetColumnOffset(line, witdh);

            // A negative visible width resets the horizontal scroll and skips the checks below.
            if (editor.GetEditorView().GetWidthInCols() < 0)
            {
                hScrollBar.Value = 0;
                return;
            }

            // A position left of the view scrolls so it sits viewTolerance inside. For example,
            // offset 10 with first 20 gives value 7.
            if (charWidth < first)
            {
                int wantedValue = System.Math.Max(0, charWidth - viewTolerance);
                hScrollBar.Value = wantedValue;
            }
            else if (charWidth > last)
            {
                hScrollBar.Value = System.Math.Max(0, System.Math.Min(hScrollBar.Maximum,
                    charWidth - editor.GetEditorView().GetWidthInCols() + viewTolerance));
            }
        }
        public void ScrollRowIntoView(int line)
        {
            // Out-of-range lines are clamped to the document, then moved to the line
            // Document.GetFoldingStartLine returns.
            line = System.Math.Max(0, System.Math.Min(Document.GetLineCount() - 1, line));
            line = Document.GetFoldingStartLine(line);

            int firstVisibleLine = editor.GetEditorView().GetTopLine();
            // A partly drawn top line is not counted as visible.
            if (editor.GetEditorView().GetDrawingRemainder() > 0)
                firstVisibleLine++;

            // ensure this line is visible
            if (line - viewTolerance + 3 < firstVisibleLine)
            {
                vScrollBar.Value = System.Math.Max(0, System.Math.Min(
                    vScrollBar.Maximum, (line - viewTolerance + 3) * editor.GetEditorView().GetLineHeight()));
                // Called directly because ValueChanged does not fire when the value is unchanged.
                vScrollBar_ValueChanged(this, EventArgs.Empty);
            }
            else
            {
                int lastVisibleLine = firstVisibleLine + editor.GetEditorView().GetVisibleLineCount();
                if (line + viewTolerance - 1 > lastVisibleLine)
                {
                    if (editor.GetEditorView().GetVisibleLineCount() == 1)
                        vScrollBar.Value = System.Math.Max(0, System.Math.Min(
                            vScrollBar.Maximum, (line - viewTolerance - 1) * editor.GetEditorView().GetLineHeight()));
                    else
                        vScrollBar.Value = System.Math.Min(vScrollBar.Maximum,
                            (line - editor.GetEditorView().GetVisibleLineCount() + viewTolerance - 1)
                            * editor.GetEditorView().GetLineHeight());
                    vScrollBar_ValueChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Centres the line when the current top line is more than tolerance lines away from the
        /// centring target.
        /// </summary>
        public void ScrollRowIfFar(int line, int tolerance)
        {
            line = System.Math.Max(0, System.Math.Min(Document.GetLineCount() - 1, line));
            line = Document.GetFoldingStartLine(line);

            line -= editor.GetEditorView().GetVisibleLineCount() / 2;

            int firstVisibleLine = editor.GetEditorView().GetTopLine();
            if (editor.GetEditorView().GetDrawingRemainder() > 0)
                firstVisibleLine++;
            // For example, a top line of 50 against a target of 90 differs by 40. With tolerance
            // 10 that scrolls to 90 times the line height.
            if (System.Math.Abs(firstVisibleLine - line) > tolerance)
            {
                vScrollBar.Value = System.Math.Max(0, System.Math.Min(
                    vScrollBar.Maximum, (line - viewTolerance + 3) * editor.GetEditorView().GetLineHeight()));
                vScrollBar_ValueChanged(this, EventArgs.Empty);
            }
        }
        public void MoveCaretToRow(int line)
        {
            line = System.Math.Max(0, System.Math.Min(line, Document.GetLineCount() - 1));
            string text = Document.GetText(Document.GetLine(line));
            // The caret lands after the leading whitespace, so "    If" gives column 4.
            int indent = text.Length - text.TrimStart().Length;
            MoveCaretTo(line, indent);
        }
        /// <summary>
        /// Focus comes first. The selection is cleared before positioning, and the view scrolls
        /// to the final caret position.
        /// </summary>
        public void MoveCaretTo(int line, int col)
        {
            editor.Focus();
            editor.GetSelectionManager().ClearSelection();
            // WordLocation takes the column first, then the line.
            editor.GetCaret().SetPosition(new WordLocation(col, line));
            // ScrollToCaret reads the caret after MoveCursorRight has moved it.
            editor.MoveCursorRight();
            ScrollToCaret();
        }
        /// <summary>
        /// The delegate field rightClickHandlers backs RightClick. Add and remove retry with
        /// CompareExchange until no other thread has changed the field in between, so no lock is
        /// taken.
        /// </summary>
        public event MouseEventHandler RightClick
        {
            add
            {
                MouseEventHandler handler = rightClickHandlers;
                MouseEventHandler initialHandler;
                do
                {
                    initialHandler = handler;
                    MouseEventHandler handler1 = (MouseEventHandler)Delegate.Combine(initialHandler, value);
                    // CompareExchange returns the value it found. If that differs from
                    // initialHandler, another thread changed the field, and the loop retries from
                    // that value.
                    handler = Interlocked.CompareExchange(ref rightClickHandlers, handler1, initialHandler);
                } while (handler != initialHandler);
            }
            remove
            {
                MouseEventHandler handler = rightClickHandlers;
                MouseEventHandler initialHandler;
                do
                {
                    initialHandler = handler;
                    // Removal uses the same retry loop as add.
                    MouseEventHandler handler1 = (MouseEventHandler)Delegate.Remove(initialHandler, value);
                    handler = Interlocked.CompareExchange(ref rightClickHandlers, handler1, initialHandler);
                } while (handler != initialHandler);
            }
        }
        #region WndProc
        protected override void WndProc(ref Message msg)
        {
            // Acts only on message number 123, and only when a RightClick handler is attached.
            if (msg.Msg == 123 && rightClickHandlers != null)
            {
                long lp = msg.LParam.ToInt64();
                // LParam packs x in the low word and y in the high word. The short casts keep the
                // sign, so 0xFFFF reads as -1.
                int x = (short)(lp & 0xFFFFL);
                int y = (short)((lp & 0xFFFF0000L) >> 16);
                // When both coordinates are -1, handlers get the caret point one line lower, with
                // no button and a click count of 0.
                if (x == -1 && y == -1)
                {
                    Point pt = GetCaret().GetCaretPoint();
                    rightClickHandlers(this, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y + editor.GetEditorView().GetLineHeight(), 0));
                }
                else
                {
                    // Otherwise the screen point is converted to client coordinates and reported
                    // as a single right click.
                    Point pt = this.PointToClient(new Point(x, y));
                    rightClickHandlers(this, new MouseEventArgs(MouseButtons.Right, 1, pt.X, pt.Y, 0));
                }
            }
            // The base handler runs after the RightClick handlers, for every message.
            base.WndProc(ref msg);
        }
        #endregion
        protected override void OnEnter(EventArgs e)
        {
            // The caret is repainted before the base Enter handling runs.
            GetCaret().Repaint();
            base.OnEnter(e);
        }
        static ExpertViewScrollPanel()
        {
            // Runs once before the type is first used. LicenseManager.Validate throws a
            // LicenseException when no valid license is granted, so no panel is created.
            System.ComponentModel.LicenseManager.Validate(typeof(ActivationKeyProvider));
        }
        #endregion
    }
}

/*
 * Handles copy, delete and paste for an editor whose lines map one to one onto the commands of a
 * task. Copying whole lines stores clones of the commands in the static TaskViewer.buffer, and
 * copying part of one line puts text on the system clipboard and clears that buffer. Paste uses a
 * non-empty buffer first: it clones each buffered command, remaps its WindowScope to the current
 * task's windows, writes it into the command list at the caret line and inserts its text.
 * Otherwise paste inserts the clipboard's Unicode text, inside the same undo group. Clipboard
 * writes go through SetDataObject, which retries once on a timer and uses a thread-static version
 * so only the newest pending write retries.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

using Automation.Common;
using Automation.Core.Shared;

using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.WindowModel;

using App.Editor.Sections;
using ClipboardEventData;
using ClipboardEventHandlers;
using Editor.Actions.Delete;
using Editor.Handlers.LineExtender;
using EditorLibrary;
using ExpertAreaUpdates;
using ExpertEditor;
using RtfExport;
using Task = Automation.Core.TaskModel.Task;

namespace ClipboardOperations
{
    internal partial class CommandClipboard
    {
        /// <summary>
        /// Name of a custom clipboard format. Commandoutput stores a one-byte stream under it only
        /// when isreadonly is true.
        /// </summary>
        const string MSDEVLineSelect	= "MSDEVLineSelect";

        #region Fields
        ExpertEditorControl editorX;
        /// <summary>
        /// When set, CanPaste calls this in place of querying the system clipboard. It is static,
        /// so it affects every instance.
        /// </summary>
        public static EnabledCheck containsTextOverride;
        /// <summary>
        /// Counter that SetDataObject raises on each call. A pending retry compares it with the
        /// value its own call got, so a newer write supersedes older retries on the same thread.
        /// </summary>
        [ThreadStatic]
        private static int version;
        #endregion

        #region Events
        /// <summary>
        /// Raised by Commandoutput with the final text, after memo conversion, just before the
        /// clipboard is written.
        /// </summary>
        public event ContentChangedHandler ContentChanged;
        #endregion

        #region Properties

        public bool IsEnabled
		{
            get { return editorX.CanEdit(); }
        }

        public bool AlwaysEnabled
		{
            get { return true; }
        }

        public bool CanPaste
		{
            get
            {
                // Paste is offered only while CanEdit is true. The check looks only for
                // clipboard text, not at the command buffer.
                if (!editorX.CanEdit())
                    return false;

                // Copying the delegate to a local first means that if the field is cleared after
                // the null check, the call still has a delegate to invoke.
                EnabledCheck check = containsTextOverride;
                if (check != null)
                    return check();

                // ContainsText can throw ExternalException while the clipboard is held elsewhere.
                // That case is logged and reported as nothing to paste.
                try
                {
                    return System.Windows.Forms.Clipboard.ContainsText();
                }
                catch (ExternalException ex)
                {
                    Automation.Common.Log.Write(
                        Automation.Common.Log.Modules.DataIntegrity,
                        Automation.Common.Log.LogTypes.Error,
                        "Querying Clipboard Text Operation", "",
                        ex);
                    return false;
                }
            }
        }

        public bool CanSelectAll
		{
            get { return true; }
        }

        /// <summary>
        /// EditCopy does not check this itself, so callers that honour it keep copying away from
        /// read-only selections.
        /// </summary>
        public bool CanCopy
		{
            get { return (editorX.GetSelectionManager().HasSelection() && !editorX.GetSelectionManager().IsSelectionReadOnly()); }
        }
        #endregion

        #region Public
        public CommandClipboard(ExpertEditorControl editorX)
        {
            this.editorX = editorX;
			
            editorX.GetSelectionManager().SelectionChanged += new EventHandler(SelectionManager_SelectionChanged);
        }

        #endregion

        #region Delegates

        private void SelectionManager_SelectionChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Private
        /// <summary>
        /// Writes text to the system clipboard as Unicode text, with an optional read-only marker
        /// and RTF, and returns true. Empty text returns false without touching the clipboard. Null
        /// text throws when its Length is read. If the caret sits in a memo parameter of the caret
        /// line's command, the text is converted first.
        /// </summary>
        private bool Commandoutput(string text,bool isreadonly)
        {
            if (text.Length == 0)
                return false;
            else
            {
                // Parses the line text before the caret to find the name of the parameter the
                // caret is in.
                ExpertTextParser.ExpertContext s = new ExpertTextParser.ExpertContext();
                s.ParseCommandText(editorX.GetLineTextBeforeCaret(), editorX.GetCaret().GetLine());
                // Compares parameter words with that name case-insensitively through ToLower. Only
                // a match whose parameter is a memo converts the text and ends the loop. Other
                // matches keep scanning.
                for (int j = 0; j < editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters.Count; j++)
                    if (editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters[j].ExpertWord.ToLower().Equals(s.GetLastParameterName().ToLower()))
                    {
                        if (editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters[j].Memo)
                        {
                            text = Common.ConvertToNormalText(text);
                            // Turns every "\r\n" into Environment.NewLine first, so the next
                            // Replace catches each line break and turns it into the anchor string.
                            text = text.Replace("\r\n", Environment.NewLine);
                            text = text.Replace(Environment.NewLine, Common.AARVANCHOR);
                            break;
                        }
                    }
            }
            DataObject data = new DataObject();
            // autoConvert is true here, so readers may ask for the text in other text formats.
            data.SetData(DataFormats.UnicodeText, true, text);

            if (isreadonly)
            {
                // A single byte with value 1 only marks the data. autoConvert is false, so no
                // other format is derived from it.
                MemoryStream ms = new MemoryStream(1);
                ms.WriteByte(1);
                data.SetData(MSDEVLineSelect, false, ms);
            }

            if (editorX.Context.GetHighlightingStrategy().GetName() != "Converter")
            {
                // The RTF is built from the editor passed in, not from the text argument.
                data.SetData(DataFormats.Rtf, RtfConverter.ToRtf(editorX));
            }
                
            OnContentChanged(new ClipboardEventArgs(text));

            // The write may not finish here. On failure it is retried later, after the event above
            // has already fired.
            SetDataObject(data);
            return true;
        }

        /// <summary>
        /// Be noted that text is given by a line number starting from zero.
        /// </summary>
        private bool Commandoutputrange(int start,int end)
        {
            if (start < 0 || end < 0)
                return false;
            if (start > end)
                return false;
            // The bounds travel as the string "start-end", split on '-'. The checks above keep
            // both values non-negative, so no minus sign can split the string into extra parts.
            TaskViewer.buffer = new ICommand[CountRange(start + "-" + end)];
            for (int j = 0; j <= TaskViewer.buffer.Length - 1; j++)
            {
                // start is advanced in place, so slot j receives command start + j.
                TaskViewer.buffer[j] = editorX.GetExpertView().Task.Commands[start++].Clone();
            }
            return true;
        }

        /// <summary>
        /// Returns upper minus lower plus one by filling an array of the line numbers and taking
        /// its length. Example: "2-4" gives 3. A part that is not a number makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        private int CountRange(string range)
        {
            string[] parts = range.Split(new char[] { '-' });
            int[] bounds = Array.ConvertAll<string, int>(parts, part => Convert.ToInt32(part));
            int[] lines = new int[bounds[1] - bounds[0] + 1];
            for (int index = 0, line = bounds[0]; line <= bounds[1]; index++, line++)
            {
                lines[index] = line;
            }
            return lines.Length;
        }

        /// <summary>
        /// First tries to write immediately, with copy set to true so the data stays on the
        /// clipboard after the application exits. If that throws ExternalException, the error is
        /// logged and one delayed retry is scheduled 100 ms later.
        /// </summary>
        private static void SetDataObject(Object data)
        {
            // Holds this call's data and version for the retry lambda, so each failed call keeps
            // its own pair.
            ClipboardState cSDO = new ClipboardState();
            cSDO.dataObject = data;
            //*** Hack for a reentrancy problem
            cSDO.version = ++version;

            // The next lines are a bit of a hack to work around
            // a weird Clipboard retry error
            try
            {
                System.Windows.Forms.Clipboard.SetDataObject(cSDO.dataObject, true);
            }
            catch (ExternalException ex)
            {
                Automation.Common.Log.Write(
                    Automation.Common.Log.Modules.DataIntegrity,
                    Automation.Common.Log.LogTypes.Error,
                    "Retrying Clipboard SetData Operation", "",
                    ex);

                
                // Timer here is the Windows Forms timer, whose Tick runs on the thread's message
                // loop. The thread-static version read in the handler is therefore the same
                // thread's counter.
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += (sender, e) =>
                {
                    // Stopping and disposing at the start of the handler makes each timer fire
                    // only once.
                    timer.Stop();
                    timer.Dispose();
                    // Only the last one currently in queue wins the Clipboard.
                    // this prevents a bunch of Timer threads slamming the Clipboard
                    if (version == cSDO.version)
                    {
                        try
                        {
                            // This overload retries the write up to 10 times, 50 ms apart.
                            System.Windows.Forms.Clipboard.SetDataObject(cSDO.dataObject, true, 10, 50);
                        }
                        catch (ExternalException xex)
                        {
                            // A second failure is only logged. No further retry is scheduled.
                            Automation.Common.Log.Write(
                                Automation.Common.Log.Modules.DataIntegrity,
                                Automation.Common.Log.LogTypes.Error,
                                "Retrying Clipboard SetData Operation", "",
                                xex);
                        }
                    }
                };
                timer.Start();
            }
        }

        /// <summary>
        /// Text copied this way never carries the read-only marker.
        /// </summary>
        bool CopyTextToClipboard(string text)
        {
            return Commandoutput(text, false);
        }

        /// <summary>
        /// With a selection, it copies through EditCopy and then removes the selected range unless
        /// it is read-only. With no selection and whole-line delete enabled, it selects the caret
        /// line, copies that line's command to the buffer and removes the line. Each loop ends
        /// after its first pass.
        /// </summary>
        public void OnDeleteCommand(object sender, EventArgs e)
        {
            int line;
            TextSection section;
            if (editorX.GetSelectionManager().HasSelection())
            {
                if (editorX.GetSelectionManager().GetSelections().Count == 0)
                    return;

                foreach (ISelection selectedBox in editorX.GetSelectionManager().GetSelections())
                {
                    // The copy runs before the read-only check, so a read-only selection is still
                    // copied but not removed.
                    EditCopy(null, null);
                    if (editorX.GetSelectionManager().IsSelectionReadOnly())
                        return;
                    // The caret move and the removal share one batch update.
                    editorX.BeginBatchUpdate();
                    editorX.GetCaret().SetPosition(editorX.GetSelectionManager().GetSelections()[0].StartPosition);
                    editorX.GetSelectionManager().RemoveSelectedRange();
                    editorX.EndBatchUpdate();
                    break;
                }
            }
            else if (editorX.Context.GetOptions().IsWholeLineDelete())
            {
                line = editorX.Context.GetLineByPosition(editorX.GetCaret().GetPosition());
                section = editorX.Context.GetLine(line);
                editorX.Context.GetText(section.GetOffset(), section.TotalLength);
                // The selection spans TotalLength, not GetLength, so it covers the whole line
                // section that gets removed.
                editorX.GetSelectionManager().SetSelection(editorX.Context.OffsetToLocation(section.GetOffset()), editorX.Context.OffsetToLocation(section.GetOffset() + section.TotalLength));
                if (editorX.GetSelectionManager().GetSelections().Count == 0)
                    return;

                foreach (ISelection selecte in editorX.GetSelectionManager().GetSelections())
                {
                    // Buffers only the command on this line. A false result ends the loop without
                    // deleting anything.
                    if (!Commandoutputrange(selecte.StartPosition.Line, selecte.StartPosition.Line))
                        break;
                    if (editorX.GetSelectionManager().IsSelectionReadOnly())
                        return;
                    editorX.BeginBatchUpdate();
                    editorX.GetExpertView().IsLastKeyDel = true;
                    editorX.GetExpertView().IsLastKeyShiftDel = true;
                    editorX.GetCaret().SetPosition(editorX.Context.OffsetToLocation(section.GetOffset()));
                    editorX.GetSelectionManager().RemoveSelectedRange();
                    // Queues an update of type PositionToEnd from location (0, line), because
                    // every line after the removed one moves up.
                    editorX.Context.QueueUpdate(new ExpertAreaUpdate(ExpertAreaUpdateType.PositionToEnd, new WordLocation(0, line)));
                    editorX.EndBatchUpdate();
                    break;
                }
            }
            // Reached on every path that does not return early, including when neither branch ran.
            editorX.RequestUpdate();
        }

        /// <summary>
        /// Three cases. With no selection and a caret-line command whose Validate result is null or
        /// empty, the buffer becomes a clone of that command. A single selection on one line that
        /// does not cover the line copies text and clears the buffer. Otherwise each selection's
        /// line span goes to the buffer. With several selections, each one replaces the buffer, so
        /// the last one wins. With no selection and a failed Validate, nothing is copied.
        /// </summary>
        public void EditCopy(object sender, EventArgs e)
        {
            if (editorX.GetSelectionManager().GetSelections().Count == 0 && string.IsNullOrEmpty(editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Validate()))
            {
                TaskViewer.buffer = new ICommand[1];
                TaskViewer.buffer[0] = editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Clone();
                return;
            }
            else if (editorX.GetSelectionManager().GetSelections().Count == 1)
            {
                int count;
                WordLocation position = editorX.GetSelectionManager().GetSelections()[0].StartPosition;
                if (position.Line == editorX.GetSelectionManager().GetSelections()[0].EndPosition.Line)
                {
                    // Example: a line of length 15 with "OK" selected gives 15 against 2, so text
                    // is copied. Selecting the whole line gives 15 against 15, which falls through
                    // to copying the command. '~' characters are removed from the selected text
                    // before the lengths are compared.
                    count = editorX.Context.GetLineSections()[editorX.GetSelectionManager().GetSelections()[0].EndPosition.Line].GetLength();
                    if (count.CompareTo(editorX.GetSelectionManager().GetSelectedText().Replace("~",string.Empty).Length) != 0)
                    {
                        CopyTextToClipboard(editorX.GetSelectionManager().GetSelectedText());
                        // Clearing the buffer makes the next paste take the clipboard text instead
                        // of stale commands.
                        TaskViewer.buffer = null;
                        return;
                    }
                }
            }

            foreach (ISelection selectedBox in editorX.GetSelectionManager().GetSelections())
            {
                Commandoutputrange(selectedBox.StartPosition.Line, selectedBox.EndPosition.Line);
            }
        }

        /// <summary>
        /// Does nothing on a non-editable or read-only view. Everything else runs inside one undo
        /// group, so the whole paste undoes in one step.
        /// </summary>
        public void OnPasteCommand(object sender, EventArgs e)
        {
            if (!editorX.CanEdit())
                return;
            if (editorX.GetExpertView().IsReadOnly)
                return;

            editorX.Context.GetUndoStack().BeginGroup();

            if (TaskViewer.buffer != null && TaskViewer.buffer.Length > 0)
            {
                if (editorX.GetSelectionManager().HasSelection())
                {
                    editorX.GetCaret().SetPosition(editorX.GetSelectionManager().GetSelections()[0].StartPosition);
                    editorX.GetSelectionManager().RemoveSelectedRange();
                }

                // Scroll panel events stay suppressed while lines are written, and are turned back
                // on after the insert loop.
                editorX.GetScrollPanel().SetSuppressEvents(true);

                // The array is really a Command[], so storing a clone that is not a Command throws
                // ArrayTypeMismatchException.
                ICommand[] commands = new Command[TaskViewer.buffer.Length];

                for (int j = 0; j < TaskViewer.buffer.Length; j++)
                {
                    // Cloning again lets the same buffer be pasted many times, each paste getting
                    // its own command objects.
                    commands[j] = TaskViewer.buffer[j].Clone();
                    // A WindowScope other than "Object" is looked up in the clone's ParentTask,
                    // still the task it was copied from, and replaced by the current task's
                    // indicator for that window. A null value becomes "Object".
                    if (commands[j].Parameters["WindowScope"] != null)
                        if (commands[j].GetParameter("WindowScope") != null && !commands[j].GetParameter("WindowScope").ToString().Equals("Object"))
                        {

                            WindowStructure window = commands[j].ParentTask.Windows.GetWindow(Indicator.Parse(commands[j].GetParameter("WindowScope").ToString()));
                            commands[j].SetParameter("WindowScope", editorX.GetExpertView().Task.Windows.GetIndicator(window));
                        }
                        else
                            commands[j].SetParameter("WindowScope", "Object");
                    // Reset only after the remap, which needs the source task's windows.
                    commands[j].ParentTask = (Task)editorX.GetExpertView().Task;
                }
                if (TaskViewer.buffer.Length == 1)
                {
                    // A caret line past the last command, as in an empty task, gets a placeholder
                    // command so that its index exists for the caret-line assignment.
                    if (editorX.GetExpertView().Task.Commands.Count <= editorX.GetCaret().GetLine())
                    {
                        ICommand c = new Command(editorX.GetExpertView().Task, "", "");
                        editorX.GetExpertView().Task.Commands.Add(c);
                    }
                    // A single command replaces the caret line's command, and its text is inserted
                    // at the caret without a line break.
                    editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()] = (Command)commands[0];
                    editorX.InsertText(commands[0].FullInputText);
                    // A disabled command's line gets a solid block marker in the disabled colour.
                    if (editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].IsDisabled)
                    {
                        TextSection linee = editorX.GetExpertView().expertAreaDocument.GetLine(editorX.GetCaret().GetLine());
                        editorX.GetExpertView().expertAreaDocument.GetTextMarkers().AddMarker(new TextMarker(
                                           linee.GetOffset(), linee.GetLength(), TextMarkerType.SolidBlock, EditorColours.BackgroundColour,
                                           EditorColours.DisabledLineColor));
                    }
                }
                else
                {

                    for (int j = 0; j < commands.Length; j++)
                    {
                        if (j.Equals(0))
                        {
                            if (editorX.GetExpertView().Task.Commands.Count <= editorX.GetCaret().GetLine())
                                editorX.GetExpertView().Task.Commands.Add((Command)commands[j]);
                            editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()] = (Command)commands[j];
                            editorX.InsertText(commands[j].FullInputText);
                            editorX.InsertText("\r\n");
                            if (commands[j].IsDisabled)
                            {
                                // After the line break, the line just written is the one above the
                                // caret.
                                TextSection linee = editorX.GetExpertView().expertAreaDocument.GetLine(editorX.GetCaret().GetLine() - 1);
                                editorX.GetExpertView().expertAreaDocument.GetTextMarkers().AddMarker(new TextMarker(
                                            linee.GetOffset(), linee.GetLength(), TextMarkerType.SolidBlock, EditorColours.BackgroundColour,
                                            EditorColours.DisabledLineColor));
                            }
                        }
                        else
                        {
                            if (editorX.GetCaret().GetLine() < editorX.GetExpertView().Task.Commands.Count)
                            {
                                editorX.GetExpertView().Task.Commands.Insert(editorX.GetCaret().GetLine(), commands[j]);
                            }
                            else
                            {
                                editorX.GetExpertView().Task.Commands.Add((Command)commands[j]);
                            }

                            if (j != commands.Length - 1)
                            {
                                editorX.InsertText(commands[j].FullInputText);
                                editorX.InsertText("\r\n");
                            }
                            else
                                editorX.InsertText(commands[j].FullInputText);
                            if (commands[j].IsDisabled)
                            {
                                TextSection linee;
                                // Only the last command has no trailing break, so its line is
                                // still the caret line.
                                if (j != commands.Length - 1)
                                    linee = editorX.GetExpertView().expertAreaDocument.GetLine(editorX.GetCaret().GetLine() - 1);
                                else
                                    linee = editorX.GetExpertView().expertAreaDocument.GetLine(editorX.GetCaret().GetLine());
                                editorX.GetExpertView().expertAreaDocument.GetTextMarkers().AddMarker(new TextMarker(
                                            linee.GetOffset(), linee.GetLength(), TextMarkerType.SolidBlock, EditorColours.BackgroundColour,
                                            EditorColours.DisabledLineColor));
                            }
                        }
                    }
                }
                editorX.GetScrollPanel().SetSuppressEvents(false);

                /// The pasted command images should also be added to the command list
                editorX.GetExpertView().PasteCommandImagesInTask();


                // Requests the ErrorHandling action once if any pasted command belongs to that
                // group.
                foreach (ICommand comm in commands)
                {
                    if (comm.Group == "ErrorHandling")
                    {
                        editorX.RequestAction(TaskActions.ErrorHandling);
                        break;
                    }
                }

            }
            else
            {
                IDataObject dataObject = null;
                try
                {
                    // A failure here is logged, and dataObject stays null.
                    dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                }
                catch (ExternalException ex)
                {
                    Automation.Common.Log.Write(
                        Automation.Common.Log.Modules.DataIntegrity,
                        Automation.Common.Log.LogTypes.Error,
                        "Querying Clipboard Text Operation", "",
                        ex);
                }
                // The undo group begun above is closed on this early return too.
                if (dataObject == null)
                {
                    editorX.Context.GetUndoStack().EndGroup();
                    return;
                }

                // Only Unicode text is used. Other clipboard formats are ignored.
                if (dataObject.GetDataPresent(DataFormats.UnicodeText))
                {
                    string clipboardValue = (string)dataObject.GetData(DataFormats.UnicodeText);
                    if (!string.IsNullOrEmpty(clipboardValue))
                    {
                        ExpertTextParser.ExpertContext DefaultTypePosition = new ExpertTextParser.ExpertContext();
                        DefaultTypePosition.ParseCommandText(editorX.GetLineTextBeforeCaret(), editorX.GetCaret().GetLine());
                        // Unlike Commandoutput, this checks that a command exists at the caret
                        // line before reading its parameters.
                        if (editorX.GetExpertView().Task.Commands.Count > editorX.GetCaret().GetLine() && editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters != null && editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters.Count > 0)
                        {
                            for (int j = 0; j < editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters.Count; j++)
                                if (editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters[j].ExpertWord.ToLower().Equals(DefaultTypePosition.GetLastParameterName().ToLower()))
                                {
                                    if (editorX.GetExpertView().Task.Commands[editorX.GetCaret().GetLine()].Parameters[j].Memo)
                                    {
                                        clipboardValue = Common.ConvertToExpertCompatibleText(clipboardValue);
                                        break;
                                    }
                                }
                        }
                        // Line breaks are normalized before insertion, whether or not the memo
                        // conversion ran.
                        clipboardValue = clipboardValue.Replace("\r\n", Environment.NewLine);
                        if (editorX.GetSelectionManager().HasSelection())
                        {
                            editorX.GetCaret().SetPosition(editorX.GetSelectionManager().GetSelections()[0].StartPosition);
                            editorX.GetSelectionManager().RemoveSelectedRange();
                        }
                        editorX.InsertText(clipboardValue);

                    }
                }
            }
            // Closes the undo group for the buffer path and for the text path, including when the
            // text path inserted nothing.
            editorX.Context.GetUndoStack().EndGroup();
            editorX.RequestUpdate();
        }

        /// <summary>
        /// The wait cursor shows while the selection line extender handles the key. The finally
        /// block restores the default cursor even if that call throws.
        /// </summary>
        public void OnWaitCursorAction(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                new SelectionLineExtender().HandleKeyPress(editorX);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the delete action's key handling, then asks the editor to update.
        /// </summary>
        public void OnRefreshAction(object sender, EventArgs e)
        {
            new DeleteActionBase().HandleKeyPress(editorX);
            editorX.RequestUpdate();
        }

        protected virtual void OnContentChanged(ClipboardEventArgs e)
		{
			// ContentChanged is null when nothing has subscribed, so it is checked before raising.
			if ( ContentChanged != null ) ContentChanged(this,e);
		}
        #endregion

        #region Windows Clipboard support
        #region Interop

        /// <summary>
        /// One instance per SetDataObject call, captured by that call's retry lambda. version holds
        /// the counter value the call received.
        /// </summary>
        private sealed class ClipboardState
        {
            public int version;
            public Object dataObject;
        }
        #endregion
        #endregion
    }
}

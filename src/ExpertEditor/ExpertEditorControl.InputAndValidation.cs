/*
 * Handles mouse and keyboard input for the editor control, rebuilds debug markers from the task's
 * command list, and validates commands, marking errors with wave-line markers. Typed characters
 * pass read-only checks, then go to the key handlers or to insert or overwrite by caret mode, all
 * inside one batch update and undo group. Validation parses each line's text, asks the command and
 * a CommandValidator for errors, and passes each message to SetLineError, which adds or removes a
 * wave-line marker found at the line's start offset. Command index and editor line index are
 * treated as equal throughout, so the command at position n belongs to line n.
 */
using App.Editor.Sections;
using AppResources;
using Automation.Common;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using EditorControls;
using EditorLibrary;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;

namespace ExpertEditor
{
    /// <summary>
    /// Handles user interaction, calls parser and graphic layer to insert text.
    /// </summary>
    internal partial class ExpertEditorControl : Control
    {

        #region Events

        /// <summary>
        /// Rebuilds the breakpoint, snap point and disabled line markers from the task commands.
        /// </summary>
        /// <param name="addMarkers">Whether the markers are added again after clearing them.</param>
        public void RefreshDebugMarkers(bool addMarkers)
        {
            // Counts commands as they are visited, so command n is marked on editor line n; it
            // goes up once per command whether or not any marker is added.
            int line = 0;
            try
            {
                // Each guard returns before anything is removed, so with no context, manager,
                // breakpoint list or task the existing markers stay as they are.
                if ((Context == null))
                {
                    return;
                }

                if ((Context.GetBreakpointManager() == null))
                {
                    return;
                }

                if ((Context.GetBreakpointManager().GetBreakpoints() == null))
                {
                    return;
                }

                if ((GetExpertView().Task == null))
                {
                    return;
                }

                int i3 = 0;
                // Removes from the last index down so each removal cannot shift a breakpoint still
                // to be visited; with three breakpoints, indices 2, 1 and 0 are removed in turn.
                for (i3 = Context.GetBreakpointManager().GetBreakpoints().Count - 1; (i3 >= 0); i3 = (i3 - 1))
                {
                    Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i3]);
                }

                MarkerCollection markers = Context.GetTextMarkers();
                // Disabled-line markers are cleared with the breakpoints; when addMarkers is false
                // the method stops here, so the error markings are not reapplied either.
                markers.RemoveAll(IsDisabledMarker);
                if ((addMarkers == false))
                {
                    return;
                }

                BreakpointMarker breakpoint = null;
                BreakpointMarker snapPoint = null;
                foreach (ICommand command in GetExpertView().Task.Commands)
                {
                    if ((command.HasBreakPoint == true))
                    {
                        // A failure while adding one breakpoint is logged and written to the
                        // console, and the loop goes on to the snap point and disabled checks of
                        // the same command.
                        try
                        {
                            TextSection info = Context.GetLine(line);
                            breakpoint = new BreakpointMarker(Context, new WordLocation(info.GetOffset(), line));
                            // Breakpoints and snap points share one marker class and one
                            // breakpoint manager; only this Kind string tells them apart.
                            breakpoint.Kind = ModuleLoader.DecryptPayloadString(9010);
                            Context.GetBreakpointManager().AddBreakpoint(breakpoint);
                            InvalidateLine(line);
                            // The margin is painted at once through a new Graphics object rather
                            // than on a later repaint, and the using block disposes that Graphics.
                            using (Graphics g = breakPointMargin.GetOwner().CreateGraphics())
                                breakPointMargin.Paint(g, breakPointMargin.GetOwner().DisplayRectangle);
                        }
                        catch (Exception ex) { Log.Write(Log.Modules.ProvidersModule, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(9034), string.Empty, ex); Console.WriteLine(ex); }
                    }

                    // This branch has no local catch, so an exception here reaches the outer catch
                    // and ends the loop for every remaining command.
                    if ((command.HasSnapPoint == true))
                    {
                        TextSection info1 = Context.GetLine(line);
                        snapPoint = new BreakpointMarker(Context, new WordLocation(info1.GetOffset(), line));
                        snapPoint.Kind = ModuleLoader.DecryptPayloadString(9078);
                        Context.GetBreakpointManager().AddBreakpoint(snapPoint);
                        InvalidateLine(line);
                        using (Graphics g = snapPointMargin.GetOwner().CreateGraphics())
                            snapPointMargin.Paint(g, snapPointMargin.GetOwner().DisplayRectangle);
                    }

                    if ((command.IsDisabled == true))
                    {
                        TextSection info2 = Context.GetLine(line);
                        // The solid block covers the whole line, from its offset for its length,
                        // in the disabled colours.
                        Context.GetTextMarkers().AddMarker(new TextMarker(info2.GetOffset(), info2.GetLength(), TextMarkerType.SolidBlock, EditorColours.DisabledBackColor, EditorColours.DisabledForeColor));
                    }

                    line++;
                }

                // Error markings are reapplied after the marker set has been rebuilt.
                ReValidateColoredErrors();
            }
            catch (Exception ex) 
            { 
                // The outer catch only logs, so a failure leaves whatever markers were rebuilt
                // before it.
                Log.Write(Log.Modules.ProvidersModule, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(9100), string.Empty, ex);
            }
        }

        /// <summary>
        /// Delegate of HandleMouseLeave.
        /// </summary>
        /// <param name="e"><c>e</c>.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Resets the pointer and tells the last hovered item that the pointer left; clearing
            // activeItem lets the next OnMouseMove start with no item.
            Cursor = Cursors.Default;
            if (activeItem != null)
            {
                activeItem.HandleMouseLeave(EventArgs.Empty);
                activeItem = null;
            }
        }

        /// <summary>
        /// Delegate of HandleMouseDown.
        /// </summary>
        /// <param name="e"><c>e</c>.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The press point is stored before base.OnMouseDown raises the MouseDown event.
            MouseLocation = new Point(e.X, e.Y);
            base.OnMouseDown(e);
            // Any mouse press closes an open suggestion list and hides its tooltip.
            if (((suggestionList != null) && (suggestionList.Visible == true)))
            {
                suggestionList.DisposeEntries();
                toolTip.Hide(this);
            }

            // Every visible item whose bounds contain the point gets the press, so overlapping
            // items all receive it.
            foreach (EditorLine provider in items)
            {
                if (provider.IsVisible == true)
                {
                    if (provider.GetBounds().Contains(e.X, e.Y) == true)
                    {
                        provider.HandleMouseDown(new Point(e.X, e.Y), e.Button);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the mouse hover event.
        /// </summary>
        /// <param name="e"><c>e</c>.</param>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Gives the mouse wheel to the suggestion list while it is shown.
        /// </summary>
        /// <param name="e"><c>e</c>.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // While the suggestion list is shown, the wheel event is not passed to the base, so
            // the editor does not scroll; focus moves to the list instead.
            if ((suggestionList != null) && (suggestionList.Visible == true))
            {
                suggestionList.Focus();
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }

        /// <summary>
        /// Delegate of HandleMouseMove.
        /// </summary>
        /// <param name="e"><c>e</c>.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The first item whose bounds contain the pointer sets the cursor and gets the move;
            // the return means the text-area cursor logic below runs only when no item is under
            // the pointer.
            foreach (EditorLine provider in items)
            {
                Rectangle r = provider.GetBounds();
                if (r.Contains(e.X, e.Y) == true)
                {
                    Cursor = provider.Cursor;
                    provider.HandleMouseMove(new Point(e.X, e.Y), e.Button);
                    // When the pointer passes straight from one item to another, the old item gets
                    // its leave call before the new one becomes active.
                    if (activeItem != provider)
                    {
                        if (activeItem != null)
                        {
                            activeItem.HandleMouseLeave(EventArgs.Empty);
                        }

                        activeItem = provider;
                    }

                    return;
                }
            }

            // The pointer is over no item, so the item it last hovered is told it left.
            if (activeItem != null)
            {
                activeItem.HandleMouseLeave(EventArgs.Empty);
                activeItem = null;
            }

            // Over the text region, the pointer shows the default cursor above selected text while
            // no button is held, and the editor view's cursor elsewhere.
            Rectangle textArea = editorView.GetTextRegion();
            if (textArea.Contains(e.X, e.Y) == true)
            {
                // Converts control coordinates to text-area coordinates by subtracting the origin
                // of the text region.
                WordLocation clickResult = GetEditorView().GetWordLocationAt(e.X - GetEditorView().GetTextRegion().X, e.Y - GetEditorView().GetTextRegion().Y);
                if ((GetSelectionManager().IsOffsetSelected(Context.GetOffsetFromWordLocation(clickResult)) == true) && (MouseButtons == MouseButtons.None))
                {
                    Cursor = Cursors.Default;
                    return;
                }

                Cursor = editorView.Cursor;
                return;
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Processes keyboard input.
        /// </summary>
        /// <param name="c">Key pressed by user.</param>
        /// <returns>Key has been originaly processed or not.</returns>
        protected internal virtual bool HandleKeyPress(char c)
        {
            // True only when handlers are attached and the call returns true; if several handlers
            // are combined in the delegate, the last one's return value decides.
            return keyHandlers != null && keyHandlers(c);
        }

        /// <summary>
        /// Called when a character need to be inserted into the control.
        /// With this we accept every characer to be inserted into the control.
        /// e.g. Up, tab etc.
        /// </summary>
        /// <param name="charCode"><c>charCode</c>.</param>
        /// <returns><c>bool</c>.</returns>
        protected override bool IsInputChar(char charCode)
        {
            // Returning true for every character makes the control receive all characters as
            // input.
            return true;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// A read-only document makes every offset read-only; otherwise only design mode consults
        /// read-only markers at the offset, and outside design mode the answer is false.
        /// </summary>
        internal bool IsOffsetReadOnly(int offset)
        {
            if (Context.IsReadOnly())
            {
                return true;
            }
            if (GetTextRenderer().IsDesignMode())
            {
                List<TextMarker> markers = Context.GetTextMarkers().GetMarkersForOffset(offset);
                return markers.Exists(IsReadOnlyMarkerAtOffset);
            }
            return false;
        }


        /// <summary>
        /// Same rule as IsOffsetReadOnly, but checks the markers that fall within the range
        /// starting at offset for length characters.
        /// </summary>
        internal bool IsRangeReadOnly(int offset, int length)
        {
            if (Context.IsReadOnly())
            {
                return true;
            }
            if (GetTextRenderer().IsDesignMode())
            {
                List<TextMarker> markers = Context.GetTextMarkers().GetMarkersInRange(offset, length);
                return markers.Exists(IsReadOnlyMarkerInRange);
            }
            return false;
        }

        /// <summary>
        /// Inserts a text at specefied location, called from child control with editor actions.
        /// </summary>
        /// <param name="c"><c>c</c>.</param>
        public void HandleCharInput(char c)
        {
            // With a selection, the selection's read-only state decides; without one, the caret
            // offset does. Either read-only case drops the character before anything changes.
            if (GetSelectionManager().HasSelection())
            {
                if (GetSelectionManager().IsSelectionReadOnly())
                {
                    return;
                }
            }
            else if (IsOffsetReadOnly(GetCaret().GetPosition()))
            {
                return;
            }
            // Characters below a space, such as tab or carriage return, are dropped here.
            if ((c < ' '))
            {
                return;
            }

            // Hides the mouse pointer once while typing if it is over the control; cursorHidden
            // keeps the hide from repeating, and dragStartPoint keeps the screen position at the
            // moment it was hidden.
            if ((cursorHidden == false) && (GetTextRenderer().HideCursorWhileTyping() == true))
            {
                if (ClientRectangle.Contains(PointToClient(Cursor.Position)) == true)
                {
                    dragStartPoint = Cursor.Position;
                    cursorHidden = true;
                    Cursor.Hide();
                }
            }

            BeginBatchUpdate();
            // The insert and any edits made by the OnCommandEdited listeners form one undo step.
            // EndBatchUpdate and EndGroup run in the finally block so a throwing handler cannot
            // leave the update or the group open.
            Context.GetUndoStack().BeginGroup();
            try
            {

                // The key handlers get the character first; only when none takes it is it inserted
                // or overwritten by caret mode, and any other caret mode adds nothing.
                if (HandleKeyPress(c) == false)
                {
                    switch (GetCaret().GetCaretMode())
                    {
                        case CaretMode.InsertMode:
                            InsertChar(c);
                            break;

                        case CaretMode.OverwriteMode:
                            OverwriteChar(c);
                            break;
                    }
                }

                // The formatting service is told the caret line, the caret offset after the edit
                // and the character, even when a key handler consumed it.
                int line = GetCaret().GetLine();
                Context.FormattingService.OnCommandEdited(this, line, Context.GetOffsetFromWordLocation(GetCaret().GetCurrentLocation()), c);
            }
            finally
            {
                EndBatchUpdate();
                Context.GetUndoStack().EndGroup();
            }
        }

        /// <summary>
        /// Retrieves expert view line of text
        /// </summary>
        /// <returns>text in a string</returns>
        public string GetLineTextBeforeCaret()
        {
            // Empty document or caret at position zero gives an empty string.
            string line = string.Empty;
            int startLoc = 0;
            if (GetScrollPanel().Document.GetText().Length > 0 && GetCaret().GetPosition() > 0)
            {
                // Scans back from the character before the caret for a newline; startLoc keeps the
                // index of that newline, so the result starts with it. For "ab\ncd" with the caret
                // at 5, index 2 holds the newline and the result is "\ncd".
                for (int i = GetCaret().GetPosition() - 1; i > 0; i--)
                {
                    if (GetScrollPanel().Document.GetText()[i] == '\n')
                    {
                        startLoc = i;
                        break;
                    }
                }

                for (int i = startLoc; i < GetCaret().GetPosition(); i++)
                {
                    line += GetScrollPanel().Document.GetText()[i];
                }
            }

            return line;
        }

        /// <summary>
        /// Indents every line by the depth of the blocks it is nested in.
        /// </summary>
        public void AutoIndentLines()
        {
            // Prefixes that open a block: a line starting with one raises the depth for the lines
            // after it.
            string[] exceptions = {
                                      ModuleLoader.DecryptPayloadString(9144),
                                      ModuleLoader.DecryptPayloadString(9154),
                                      ModuleLoader.DecryptPayloadString(9186)
                                  };
            // Prefixes of lines that are indented one level less than the block they sit in.
            string[] commentIgnore = {
                                         ModuleLoader.DecryptPayloadString(9200),
                                         ModuleLoader.DecryptPayloadString(9218)
                                     };
            // Prefixes that close a block and lower the depth before their own line is indented.
            string[] exceptionsEnd = {
                                         ModuleLoader.DecryptPayloadString(9230),
                                         ModuleLoader.DecryptPayloadString(9244),
                                         ModuleLoader.DecryptPayloadString(9280)
                                     };
            int opencount = 0; // Number of open tags
            bool parent = false; // this line is indented one level less than its block

            string line = string.Empty;
            string parentWhiteSpaces = string.Empty;

            // Only leading tabs and spaces are replaced with tabs, so the line count stays the
            // same while the loop runs.
            for (int x = 0; x < Context.GetLineCount(); x++)
            {
                line = ExpertTextParser.GetSpanText(Context, x);
                // Blank lines are neither reindented nor allowed to change the depth.
                if (line.Trim().Length > 0)
                {

                    parent = false;
                    // Prefix matches are case-insensitive on the trimmed line; a line matching
                    // more than one prefix in the same array counts once for each match.
                    foreach (string s in commentIgnore)
                    {
                        if (line.ToUpper().Trim().StartsWith(s.ToUpper()))
                        {
                            parent = true;
                        }
                    }

                    // Lowering the depth first puts a closing line level with its opener: an
                    // opener at depth 0 makes the count 1, its body gets one tab, and the closer
                    // drops the count back to 0 and gets none.
                    foreach (string s in exceptionsEnd)
                    {
                        if (line.ToUpper().Trim().StartsWith(s.ToUpper()))
                        {
                            opencount--;
                        }
                    }

                    // At depth 0 such a line keeps the indent computed for the previous non-blank
                    // line.
                    if (parent)
                    {
                        if (opencount > 0)
                        {
                            parentWhiteSpaces = BuildIndent(opencount - 1);
                        }
                    }
                    else
                    {
                        // A count driven below zero by unmatched closers gives an empty indent,
                        // since BuildIndent adds nothing for zero or less.
                        parentWhiteSpaces = BuildIndent(opencount);
                    }

                    // Replace the leading whitespace with the indent
                    int startOffset = Context.GetLineSections()[x].GetOffset();
                    // firstChar ends as the number of leading tabs and spaces, which the Replace
                    // swaps for the computed tabs while leaving the rest of the line untouched.
                    int firstChar = 0;
                    for (firstChar = 0; firstChar < line.Length; firstChar++)
                    {
                        if ((line[firstChar] != '\t') && (line[firstChar] != ' '))
                        {
                            break;
                        }
                    }

                    Context.Replace(startOffset, firstChar, parentWhiteSpaces);

                    // The depth rises after the Replace, so an opening line stays at the outer
                    // level and only the lines after it are indented.
                    foreach (string s in exceptions)
                    {
                        if (line.ToUpper().Trim().StartsWith(s.ToUpper()))
                        {
                            opencount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returs a string containing <c>count</c> tabs
        /// </summary>
        /// <param name="count">Number of tabs</param>
        /// <returns>Returns a string containing <c>count</c> tabs</returns>
        private string BuildIndent(int count)
        {
            // Adds one tab per loop pass; a count of three gives three tabs.
            string indent = string.Empty;
            for (int x = 0; x < count; x++)
            {
                indent = indent + '\t';
            }

            return indent;
        }


        /// <summary>
        /// Validates the command on the caret line and marks its error.
        /// </summary>
        /// <returns>Whether the command is valid.</returns>
        private bool ValidateCurrentCommand()
        {
            // Uses a fresh local parser context rather than the EditorContext field used by
            // ValidateAllCommands.
            ExpertTextParser.ExpertContext info = default(ExpertTextParser.ExpertContext);
            info.ParseCommandText(ExpertTextParser.GetSpanText(Context, GetCaret().GetLine()), Convert.ToInt32(GetCaret().GetLine()));
            // Checks run in order: parse, text still inside a string, the command's own Validate,
            // then ValidateCommand; each later check runs only while no message has been set.
            if (info.IsInsideString)
            {
                info.ErrorMessage = ModuleLoader.DecryptPayloadString(9298);
            }

            if (string.IsNullOrEmpty(info.ErrorMessage))
            {
                // The caret line indexes the task's command list directly, so line n is checked
                // against command n.
                info.ErrorMessage = GetExpertView().Task.Commands[GetCaret().GetLine()].Validate();
            }

            if (string.IsNullOrEmpty(info.ErrorMessage))
            {
                info.ValidateCommand(GetExpertView().Task.Commands[GetCaret().GetLine()]);
            }

            // All wave markers on the line are cleared first; SetLineError with reset true then
            // adds a marker for a message, or removes markers when the message is empty.
            ClearWaveMarkers(GetCaret().GetLine());
            SetLineError(info.ErrorMessage, GetCaret().GetLine(), true);

            // The output window reloads the error list after the caret line's marking changes.
            GetExpertView().outputWindow.RefreshErrors();
            return string.IsNullOrEmpty(info.ErrorMessage);
        }

        public bool ValidateAllCommands()
        {
            string value = string.Empty;
            bool errorFound = false;
            bool isPreviouseError = false;
            // The caret line is validated first, and if it fails the method returns false without
            // scanning any other line.
            if ((GetExpertView().Task.Commands.Count > 0) && (ValidateCurrentCommand() == false))
            {
                return false;
            }

            for (int x = 0; x < Context.GetLineCount(); x++)
            {
                // Lines marked Detached by an earlier pass are skipped.
                if (Context.GetLineSections()[x].Detached)
                {
                    continue;
                }

                isPreviouseError = false;
                value = ExpertTextParser.GetSpanText(Context, x);
                if (value.Trim().Length > 0)
                {
                    // The shared EditorContext is reparsed for each line and given the line number
                    // counted from one.
                    EditorContext.ParseCommandText(value, x + 1);
                    int length154 = EditorContext.ErrorMessage.Length;
                    if (length154.Equals(0))
                    {
                        // Only text that parsed without error goes on to command validation and
                        // then to the CommandValidator.
                        EditorContext.ValidateCommand(GetExpertView().Task.Commands[x]);
                        if (string.IsNullOrEmpty(EditorContext.ErrorMessage))
                        {
                            var designer = new CommandValidator();
                            // The command is cast with as, which yields null when it is not a
                            // Command.
                            string[] myParameters = designer.GetErrors(GetExpertView().Task.Commands[x] as Command);
                            if (myParameters != null)
                            {
                                // Each non-empty message calls SetLineError without reset; once
                                // the first adds a wave marker at the line start, later calls find
                                // it and return, so one marker per line is shown.
                                foreach (string cmd in myParameters)
                                {
                                    if (string.IsNullOrEmpty(cmd))
                                    {
                                        continue;
                                    }
                                    {
                                        SetLineError(cmd, x, false);
                                        errorFound = true;
                                        isPreviouseError = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            SetLineError(EditorContext.ErrorMessage, x, false);
                            errorFound = true;
                            isPreviouseError = true;
                        }
                    }
                    else
                    {
                        // Set line number as error line
                        SetLineError(EditorContext.ErrorMessage, x, false);
                        errorFound = true;
                        isPreviouseError = true;
                    }
                }

                // Lines that produced no error, blank ones included, are marked Detached and
                // skipped by later passes.
                if (isPreviouseError == false)
                {
                    Context.GetLineSections()[x].Detached = true;
                }
            }

            // Any line error returns false before the task-level check runs.
            if (errorFound == true)
            {
                return false;
            }

            // Check if any more errors found
            var error = GetExpertView().Task.ValidateCommands();
            if (string.IsNullOrEmpty(error) == false)
            {
                GetExpertView().outputWindow.AddCustomError(ModuleLoader.DecryptPayloadString(9332), error);
                return false;
            }

            GetExpertView().outputWindow.RemoveCustomError(ModuleLoader.DecryptPayloadString(9346));
            return true;
        }


        /// <summary>
        /// Removes the wave line markers of a line
        /// </summary>
        /// <param name="hintPositio">Line Number where error was found</param>
        private void ClearWaveMarkers(int hintPositio)
        {
            // A null line section leaves the markers as they are.
            TextSection lineInfo = Context.GetLineSections()[hintPositio];
            if (lineInfo != null)
            {
                // Visits every offset of the line and removes wave markers found there back to
                // front, so a removal does not shift the indices still to be read; a marker
                // covering several offsets is removed at the first one it is found at.
                for (int x = lineInfo.GetOffset(); x < lineInfo.GetOffset() + lineInfo.GetLength(); x++)
                {
                    if (Context.GetTextMarkers().GetMarkersForOffset(x).Count > 0)
                    {
                        for (int i = Context.GetTextMarkers().GetMarkersForOffset(x).Count - 1; i >= 0; i--)
                        {
                            if (Context.GetTextMarkers().GetMarkersForOffset(x)[i].GetMarkerType() == TextMarkerType.WaveLine)
                            {
                                Context.GetTextMarkers().RemoveMarker(Context.GetTextMarkers().GetMarkersForOffset(x)[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Highlights the error some how
        /// </summary>
        /// <param name="erroElemnt">The error</param>
        /// <param name="hintPositon">The line number where the error has occured</param>
        /// <param name="reset">Whether existing wave line markers of the line are replaced</param>
        public void SetLineError(string erroElemnt, int hintPositon, bool reset)
        {
            // Only markers found at the line's start offset are looked at, so wave markers
            // starting later in the line are not affected.
            if (Context.GetLineSections()[hintPositon] == null)
            {
                return;
            }

            int start = Context.GetLineSections()[hintPositon].GetOffset();
            // A non-empty message adds a marker; an empty message can only remove one.
            if (erroElemnt.Trim().Length > 0)
            {
                if (Context.GetTextMarkers().GetMarkersForOffset(start).Count > 0)
                {
                    for (int i = Context.GetTextMarkers().GetMarkersForOffset(start).Count - 1; i >= 0; i--)
                    {
                        if (Context.GetTextMarkers().GetMarkersForOffset(start)[i].GetMarkerType() == TextMarkerType.WaveLine)
                        {
                            // With reset an existing wave marker is replaced; without it, the
                            // first one found ends the call and the existing marker stays.
                            if (reset == true)
                            {
                                Context.GetTextMarkers().RemoveMarker(Context.GetTextMarkers().GetMarkersForOffset(start)[i]);
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }

                // The new marker spans the whole line; a line at offset 40 with length 12 is
                // marked over offsets 40 through 51.
                int end = Context.GetLineSections()[hintPositon].GetLength();
                Context.GetTextMarkers().AddMarker(new TextMarker(start, end, TextMarkerType.WaveLine, Color.Blue, erroElemnt));
                InvalidateLine(hintPositon);
                return;
            }
            else
            {
                // Lines starting with either of these two strings keep their wave markers when the
                // message is empty.
                if (ExpertTextParser.GetSpanText(Context, hintPositon).StartsWith(ModuleLoader.DecryptPayloadString(9360)) || ExpertTextParser.GetSpanText(Context, hintPositon).StartsWith(ModuleLoader.DecryptPayloadString(9378)))
                {
                    return;
                }

                if (Context.GetTextMarkers().GetMarkersForOffset(start).Count > 0)
                {
                    for (int i = Context.GetTextMarkers().GetMarkersForOffset(start).Count - 1; i >= 0; i--)
                    {
                        if (Context.GetTextMarkers().GetMarkersForOffset(start)[i].GetMarkerType() == TextMarkerType.WaveLine)
                        {
                            // Without reset an empty message leaves every marker in place.
                            if (reset == true)
                            {
                                Context.GetTextMarkers().RemoveMarker(Context.GetTextMarkers().GetMarkersForOffset(start)[i]);
                                InvalidateLine(hintPositon);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the extension of the parameter last named on the caret line.
        /// </summary>
        /// <returns>The parameter extension.</returns>
        private string GetCurrentParameterExtension()
        {
            try
            {
                // Guards against a caret line past the last command, which would index beyond the
                // command list.
                if (GetExpertView().Task.Commands.Count > GetCaret().GetLine())
                {
                    foreach (IParameter param in GetExpertView().Task.Commands[GetCaret().GetLine()].Parameters)
                    {
                        // The first parameter whose ExpertWord matches the last parameter name in
                        // EditorContext, ignoring case, gives the extension.
                        if (param.ExpertWord.ToLower().Equals(EditorContext.GetLastParameterName().ToLower()))
                        {
                            return param.Extension;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and falls through to the default value below.
                Log.Write(Log.Modules.ProvidersModule, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(9402), string.Empty, ex);
            }

            // Returned when the line has no command, no parameter matches, or a failure occurred.
            return ModuleLoader.DecryptPayloadString(9430);
        }
        #endregion
    }
}

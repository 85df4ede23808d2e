/*
 * Handles the expert editor's menu and margin actions on task commands: enabling or disabling
 * commands, editing a command through its dialog, toggling breakpoints and snap points from the
 * margins, and reacting to debug markers being added or removed. The list
 * GetExpertView().Task.Commands is indexed by editor line, so each handler turns a line number
 * into a command index. It then changes that command's flags and mirrors the change in Context's
 * text markers or breakpoint manager. Most handlers push undo actions inside a BeginGroup/EndGroup
 * pair, invalidate the affected lines, and finish by raising an event or requesting an update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Core.TaskModel.CommandModel;
using TELLAVEL.EditorX.UI;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.Properties;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.Controller.ExpertView.Undo;
using AppResources;
using EditorLibrary;
using App.Editor.Sections;

namespace ExpertEditor
{
    internal partial class ExpertEditorControl : Control
    {
        /// <summary>
        /// The lowercased menu-item text is compared with a stored string to choose the direction.
        /// On a match, commands are enabled and their disabled shading is removed. Otherwise,
        /// commands are disabled, their breakpoints and snap points are removed, and shading is
        /// added. When a selection exists, every line of every selection is processed. Otherwise
        /// only the caret line is processed. All undo actions land in one group, so a single undo
        /// reverts the whole toggle.
        /// </summary>
        private void OnToggleCommandEnabledClick(object sender, EventArgs args)
        {
            // This is set when any touched command's Group contains a stored string. The
            // error-handling action is then requested once, after the undo group closes, however
            // many lines matched.
            bool hasErrorHandling = false;
            // This group is closed only at the EndGroup call after the branches. Every branch
            // falls through to that call, so the group is always balanced on normal exit.
            Context.GetUndoStack().BeginGroup();
            // Because the menu text is lowercased before the comparison, a match is possible only
            // when the stored string is itself lowercase.
            if (((MenuItem)sender).Text.ToLower() == ModuleLoader.DecryptPayloadString(8458))
            {
                if (GetSelectionManager().GetSelections().Count != 0)
                {
                    foreach (ISelection selection in GetSelectionManager().GetSelections())
                    {
                        WordLocation start = selection.StartPosition;
                        int line = start.Line;
                        while (line <= selection.EndPosition.Line)
                        {
                            // The bounds check skips lines that have no command, such as lines
                            // past the end of the list. In this enable path, commands whose
                            // uppercased Group equals a stored string are also skipped and stay
                            // disabled.
                            if (line >= 0 && GetExpertView().Task.Commands.Count > line && !GetExpertView().Task.Commands[line].Group.ToUpper().Equals(ModuleLoader.DecryptPayloadString(8474)))
                            {
                                GetExpertView().Task.Commands[line].IsDisabled = false;
                                if (!hasErrorHandling && GetExpertView().Task.Commands[line].Group.ToLower().Contains(ModuleLoader.DecryptPayloadString(8492)))
                                {
                                    hasErrorHandling = true;
                                }
                                TextSection section = Context.GetLine(line);
                                // Markers are looked up by the line's start offset, so only
                                // markers found at that offset are candidates for removal.
                                List<TextMarker> markers = Context.GetTextMarkers().GetMarkersForOffset(section.GetOffset());
                                // The loop walks backwards so that RemoveMarker does not shift the
                                // indices of markers still to be visited. A marker is removed only
                                // when both its fore and back colours equal the breakpoint colour
                                // pair, which is the shading the disable path adds.
                                for (int i = markers.Count - 1; i >= 0; i--)
                                {
                                    Color foreColor = markers[i].GetForeColor();
                                    if (foreColor.Equals(EditorColours.BreakPointFgColor))
                                    {
                                        Color backColor = markers[i].GetBackColor();
                                        if (backColor.Equals(EditorColours.BreakPointBgColor))
                                        {
                                            Context.GetTextMarkers().RemoveMarker(markers[i]);
                                        }
                                    }
                                }
                                // The action records the line as now enabled, so undoing the group
                                // restores the earlier state.
                                Context.GetUndoStack().Push(new SetCommandEnabledAction(Context, line, true));
                                InvalidateLine(line);
                            }
                            line++;
                        }
                    }
                }
                else if (GetExpertView().Task.Commands.Count > GetCaret().GetLine())
                {
                    GetExpertView().Task.Commands[GetCaret().GetLine()].IsDisabled = false;
                    if (!hasErrorHandling && GetExpertView().Task.Commands[GetCaret().GetLine()].Group.ToLower().Contains(ModuleLoader.DecryptPayloadString(8522)))
                    {
                        hasErrorHandling = true;
                    }
                    TextSection section = Context.GetLine(GetCaret().GetLine());
                    List<TextMarker> markers = Context.GetTextMarkers().GetMarkersForOffset(section.GetOffset());
                    for (int i = markers.Count - 1; i >= 0; i--)
                    {
                        Color foreColor = markers[i].GetForeColor();
                        if (foreColor.Equals(EditorColours.BreakPointFgColor))
                        {
                            if (markers[i].GetBackColor().Equals(EditorColours.BreakPointBgColor))
                            {
                                Context.GetTextMarkers().RemoveMarker(markers[i]);
                            }
                        }
                    }
                    Context.GetUndoStack().Push(new SetCommandEnabledAction(Context, cursor.GetLine(), true));
                    InvalidateLine(GetCaret().GetLine());
                }
            }
            else if (GetSelectionManager().GetSelections().Count != 0)
            {
                foreach (ISelection selection in GetSelectionManager().GetSelections())
                {
                    WordLocation start = selection.StartPosition;
                    int line = start.Line;
                    while (line <= selection.EndPosition.Line)
                    {
                        // The disable path has no Group exclusion: any line that has a command is
                        // disabled.
                        if (line >= 0 && GetExpertView().Task.Commands.Count > line)
                        {
                            GetExpertView().Task.Commands[line].IsDisabled = true;
                            if (!hasErrorHandling && GetExpertView().Task.Commands[line].Group.ToLower().Contains(ModuleLoader.DecryptPayloadString(8552)))
                            {
                                hasErrorHandling = true;
                            }
                            // The breakpoint list is scanned only when the command's own flags say
                            // it has a breakpoint or a snap point. The scan runs backwards because
                            // RemoveBreakpoint shrinks the list.
                            if (GetExpertView().Task.Commands[line].HasBreakPoint || GetExpertView().Task.Commands[line].HasSnapPoint)
                            {
                                for (int i = Context.GetBreakpointManager().GetBreakpoints().Count - 1; i >= 0; i--)
                                {
                                    int markerLine = Context.GetBreakpointManager().GetBreakpoints()[i].GetLine();
                                    // A breakpoint on this line is matched against two kinds in
                                    // turn. The first kind clears HasBreakPoint and the second
                                    // clears HasSnapPoint, so both flags stay in step with the
                                    // manager.
                                    if (markerLine.Equals(line) && Context.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(8582)))
                                    {
                                        Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i]);
                                        GetExpertView().Task.Commands[line].HasBreakPoint = false;
                                    }
                                    else
                                    {
                                        int otherLine = Context.GetBreakpointManager().GetBreakpoints()[i].GetLine();
                                        if (otherLine.Equals(line) && Context.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(8606)))
                                        {
                                            Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i]);
                                            GetExpertView().Task.Commands[line].HasSnapPoint = false;
                                        }
                                    }
                                }
                            }
                            TextSection section = Context.GetLine(line);
                            // The shading covers the line's full offset and length in the
                            // breakpoint colour pair. This is the exact pair the enable path looks
                            // for when removing it.
                            Context.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.BreakPointBgColor, EditorColours.BreakPointFgColor));
                            Context.GetUndoStack().Push(new SetCommandEnabledAction(Context, line, false));
                            InvalidateLine(line);
                        }
                        line++;
                    }
                }
            }
            else if (GetExpertView().Task.Commands.Count > GetCaret().GetLine())
            {
                GetExpertView().Task.Commands[GetCaret().GetLine()].Clone();
                GetExpertView().Task.Commands[GetCaret().GetLine()].IsDisabled = true;
                if (!hasErrorHandling && GetExpertView().Task.Commands[GetCaret().GetLine()].Group.ToLower().Contains(ModuleLoader.DecryptPayloadString(8628)))
                {
                    hasErrorHandling = true;
                }
                // This is the same breakpoint and snap-point removal as in the selection loop,
                // applied to the caret line.
                if (GetExpertView().Task.Commands[GetCaret().GetLine()].HasBreakPoint || GetExpertView().Task.Commands[GetCaret().GetLine()].HasSnapPoint)
                {
                    for (int i = Context.GetBreakpointManager().GetBreakpoints().Count - 1; i >= 0; i--)
                    {
                        int markerLine = Context.GetBreakpointManager().GetBreakpoints()[i].GetLine();
                        if (markerLine.Equals(GetCaret().GetLine()) && Context.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(8658)))
                        {
                            Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i]);
                            GetExpertView().Task.Commands[GetCaret().GetLine()].HasBreakPoint = false;
                        }
                        else if (Context.GetBreakpointManager().GetBreakpoints()[i].GetLine().Equals(GetCaret().GetLine()) && Context.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(8682)))
                        {
                            Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i]);
                            GetExpertView().Task.Commands[GetCaret().GetLine()].HasSnapPoint = false;
                        }
                    }
                }
                // The caret line gets the same whole-line shading, so a disabled command looks the
                // same whether it was reached by selection or by caret.
                TextSection section = Context.GetLine(GetCaret().GetLine());
                Context.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.BreakPointBgColor, EditorColours.BreakPointFgColor));
                Context.GetUndoStack().Push(new SetCommandEnabledAction(Context, cursor.GetLine(), false));
                InvalidateLine(GetCaret().GetLine());
            }
            // The group is closed before the error-handling action is requested, so that request
            // is not part of the undoable group.
            Context.GetUndoStack().EndGroup();
            if (hasErrorHandling)
            {
                RequestAction(TaskActions.ErrorHandling);
            }
            // An update is requested on every path, including when no line was changed.
            RequestUpdate();
        }
        /// <summary>
        /// The command on the caret line is edited in its dialog, and the edited command or
        /// commands are written back into both the model and the text. The edit is cancelled early
        /// when PromptForMissingParameters returns false, and commands rejected by
        /// IsEditableCommand only produce an information message.
        /// </summary>
        public void OnEditCommandClick(object sender, EventArgs args)
        {
            if (!PromptForMissingParameters())
            {
                return;
            }
            try
            {
                if (IsEditableCommand(GetExpertView().Task.Commands[GetCaret().GetLine()].Group, GetExpertView().Task.Commands[GetCaret().GetLine()].Name))
                {
                    // The clone is taken before the dialog opens. On Cancel it is put back into
                    // the list, and when OK yields no command array it becomes the undo record.
                    ICommand original = GetExpertView().Task.Commands[GetCaret().GetLine()].Clone();
                    BaseCommandUI commandUI = new BaseCommandUI(GetExpertView().Task.Commands[GetCaret().GetLine()]);
                    // IsModified is set before the dialog is shown, so it stays set even when the
                    // dialog is cancelled.
                    GetExpertView().Task.Commands[GetCaret().GetLine()].IsModified = true;
                    if (commandUI.ShowUI() == System.Windows.Forms.DialogResult.OK)
                    {
                        // IsEditingCommand stays true while the text is rewritten and is reset
                        // after the undo group closes.
                        IsEditingCommand = true;
                        SelectCurrentLine();
                        Context.GetUndoStack().BeginGroup();
                        ICommand[] commands = commandUI.GetIcmdArray(GetExpertView().Task.Commands[GetCaret().GetLine()].Group, GetExpertView().Task.Commands[GetCaret().GetLine()].Name);
                        // A null or empty array means the dialog changed the existing command in
                        // place. That case records the original for undo and rewrites the line
                        // from the command's FullInputText.
                        if (commands == null || commands.Length <= 0)
                        {
                            Context.GetUndoStack().Push(new ReplaceCommandAction(Context, cursor.GetLine(), original));
                            OverwriteText(GetExpertView().Task.Commands[GetCaret().GetLine()].FullInputText);
                        }
                        else
                        {
                            // Scroll-panel events are suppressed while several lines are
                            // rewritten, and re-enabled after the loop.
                            GetScrollPanel().SetSuppressEvents(true);
                            for (int i = 0; i < commands.Length; i++)
                            {
                                if (i == 0)
                                {
                                    // The first returned command replaces the current entry with a
                                    // clone, and its text overwrites the line.
                                    GetExpertView().Task.Commands[cursor.GetLine()] = (ICommand)commands[i].Clone();
                                    Context.GetUndoStack().Push(new ReplaceCommandAction(Context, cursor.GetLine(), commands[i]));
                                    OverwriteText(commands[i].FullInputText);
                                    RequestUpdate();
                                }
                                else if (i > 0)
                                {
                                    // Each further command gets new text inserted first. An undo
                                    // record with an empty placeholder command is pushed, then the
                                    // command is inserted into Task.Commands at the cursor's line,
                                    // recorded again, and its text is written. For example, an
                                    // array of three commands yields one replacement followed by
                                    // two insertions.
                                    InsertText(ModuleLoader.DecryptPayloadString(8704));
                                    Context.GetUndoStack().Push(new ReplaceCommandAction(Context, cursor.GetLine(), new Command(GetExpertView().Task, "", "")));
                                    GetExpertView().Task.Commands.Insert(cursor.GetLine(), commands[i]);
                                    Context.GetUndoStack().Push(new ReplaceCommandAction(Context, cursor.GetLine(), commands[i]));
                                    OverwriteText(commands[i].FullInputText);
                                }
                            }
                            GetScrollPanel().SetSuppressEvents(false);
                        }
                        Context.GetUndoStack().EndGroup();
                        IsEditingCommand = false;
                        // After the rewrite, a disabled command gets its whole-line shading added
                        // again, using the same colour pair as the toggle handler.
                        if (GetExpertView().Task.Commands[GetCaret().GetLine()].IsDisabled)
                        {
                            TextSection section = Context.GetLine(GetCaret().GetLine());
                            Context.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.BreakPointBgColor, EditorColours.BreakPointFgColor));
                        }
                    }
                    else
                    {
                        // On Cancel, the clone replaces the entry, so changes the dialog made to
                        // the live command are dropped.
                        GetExpertView().Task.Commands[cursor.GetLine()] = original;
                    }
                    Focus();
                }
                else
                {
                    MessageBox.Show(Resources.Msg_NotEditableCommands, ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            catch
            {
            }
        }
        public void RedrawMargin(EditorLine margin)
        {
            // redrawnMargin is set only around the synchronous Update, so the paint triggered here
            // sees it. It is reset to null straight after.
            redrawnMargin = margin;
            Invalidate(redrawnMargin.GetBounds());
            Update();
            redrawnMargin = null;
        }
        /// <summary>
        /// The removed marker's Kind picks the repaint. The first kind is compared
        /// case-sensitively, the second case-insensitively. Only the second kind invokes the named
        /// event on the expert view with the marker's line.
        /// </summary>
        private void OnDebugMarkerRemoved(object sender, MarkerEventArgs args)
        {
            try
            {
                if (args.GetMarker().Kind == ModuleLoader.DecryptPayloadString(8710))
                {
                    DrawBreakPointColour(Color.Yellow, args);
                }
                else if (args.GetMarker().Kind.ToLower().Equals(ModuleLoader.DecryptPayloadString(8736)))
                {
                    DrawBreakPointColour(EditorColours.CFLeft, args);
                    GetExpertView().InvokeNamedEvent(ModuleLoader.DecryptPayloadString(8760), args.GetMarker().GetLine());
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The added marker's Kind picks the reaction. The first kind highlights the line yellow on
        /// black and moves to it. The second kind only repaints the line. Any other kind gets the
        /// CF colours, and a named event is invoked with the line.
        /// </summary>
        private void OnDebugMarkerAdded(object sender, MarkerEventArgs args)
        {
            if (args.GetMarker().Kind == ModuleLoader.DecryptPayloadString(8800))
            {
                HighlightMarkerLine(Color.Yellow, Color.Black, args);
                MoveToLine(args.GetMarker().GetLine());
                return;
            }
            if (args.GetMarker().Kind == ModuleLoader.DecryptPayloadString(8826))
            {
                InvalidateLine(args.GetMarker().GetLine());
                return;
            }
            HighlightMarkerLine(EditorColours.CFLeft, EditorColours.CFRight, args);
            GetExpertView().InvokeNamedEvent(ModuleLoader.DecryptPayloadString(8848), args.GetMarker().GetLine());
        }
        /// <summary>
        /// Line offset and length come from the line sections indexed by the marker's line. The
        /// marker is added only while IsDebugMarkerVisible is true, but the line is invalidated in
        /// both cases.
        /// </summary>
        internal void HighlightMarkerLine(
            Color backColor, Color foreColor,
            MarkerEventArgs e)
        {
            int offset = Context.GetLineSections()[e.GetMarker().GetLine()].GetOffset();
            int length = Context.GetLineSections()[e.GetMarker().GetLine()].GetLength();
            if (GetExpertView().IsDebugMarkerVisible)
            {
                Context.GetTextMarkers().AddMarker(new TextMarker(offset, length, TextMarkerType.SolidBlock, backColor, foreColor));
            }
            InvalidateLine(e.GetMarker().GetLine());
        }
        /// <summary>
        /// Each marker's offset is mapped back to its line, and that line is invalidated. A line
        /// with several markers is invalidated once per marker.
        /// </summary>
        internal void RepaintMarkerLines()
        {
            int line = -1;
            foreach (TextMarker marker in Context.GetTextMarkers().GetMarkers())
            {
                line = Context.GetLineByPosition(marker.Offset);
                InvalidateLine(line);
            }
        }
        internal void DrawBreakPointColour(
            Color backColor,
            MarkerEventArgs e)
        {
        }
        /// <summary>
        /// A left click in the snap-point margin toggles a snap point on the clicked line. Blank
        /// lines and lines starting with any entry of resourceNames are ignored. A warning is shown
        /// when the command disallows snapping or is disabled. Unlike breakpoints, snap-point
        /// changes push nothing onto the undo stack.
        /// </summary>
        private void OnSnapPointMarginClick(
            EditorLine line, Point location, MouseButtons button)
        {
            if (button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            EditorControl control = (EditorControl)line;
            Rectangle bounds = control.GetOwner().GetEditorView().GetTextRegion();
            // The click's Y position relative to the top of the text region, with X fixed at 0, is
            // turned into a word location, whose Line is then used as the command index.
            WordLocation position = control.GetOwner().editorView.GetWordLocationAt(0, location.Y - bounds.Top);
            string text = ExpertTextParser.GetSpanText(Context, position.Line);
            if (text.Trim().Length == 0)
            {
                return;
            }
            if (GetExpertView().Task.Commands[position.Line].AllowSnap && !GetExpertView().Task.Commands[position.Line].IsDisabled)
            {
                foreach (string name in resourceNames)
                {
                    if (text.Trim().StartsWith(name))
                    {
                        return;
                    }
                }
                // When the line already has a breakpoint, the list is searched backwards for one
                // of the snap kind. If one is found it is removed, the flag is cleared and the
                // handler returns, so a second click turns the snap point off. If none is found,
                // the code falls through and adds one.
                if (Context.GetBreakpointManager().HasBreakpoint(position.Line))
                {
                    for (int i = Context.GetBreakpointManager().GetBreakpoints().Count - 1; i >= 0; i--)
                    {
                        if (Context.GetBreakpointManager().GetBreakpoints()[i].GetLine().Equals(position.Line)
                            && Context.GetBreakpointManager().GetBreakpoints()[i].Kind.Equals(ModuleLoader.DecryptPayloadString(8882)))
                        {
                            Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[i]);
                            GetExpertView().Task.Commands[position.Line].HasSnapPoint = false;
                            InvalidateLine(position.Line);
                            return;
                        }
                    }
                }
                // A new marker of the snap kind is added, and the margin is painted at once with
                // its own Graphics instead of waiting for a later paint.
                BreakpointMarker snapPoint = new BreakpointMarker(Context, position);
                snapPoint.Kind = ModuleLoader.DecryptPayloadString(8904);
                Context.GetBreakpointManager().AddBreakpoint(snapPoint);
                using (Graphics g = control.GetOwner().CreateGraphics())
                    control.Paint(g, control.GetOwner().DisplayRectangle);
                GetExpertView().Task.Commands[position.Line].HasSnapPoint = true;
                RaiseBreakPointAdded();
                return;
            }
            MessageBox.Show(Resources.Msg_SetSnapPoint, ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        /// <summary>
        /// A left click in the breakpoint margin toggles a breakpoint on the clicked line. Clicks
        /// past the end of the command list are ignored. Invalid or disabled commands are rejected
        /// with a message. Each toggle is pushed as its own undo group, and the handler then either
        /// requests an update or, in debug mode, raises the debug-breakpoint-changed event.
        /// </summary>
        private void OnBreakPointMarginClick(
            EditorLine line,
            Point
                    location,
            MouseButtons button)
        {
            if (button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            EditorControl
                control = (EditorControl)line;
            Rectangle pRectangle = control.GetOwner().GetEditorView().GetTextRegion();
            WordLocation p = control.GetOwner().editorView.GetWordLocationAt(0, location.Y - pRectangle.Top);
            string pCommand = ExpertTextParser.GetSpanText(Context, p.Line);
            if (GetExpertView().Task.Commands.Count <= 0)
            {
                return;
            }
            if (GetExpertView().Task.Commands.Count <= p.Line)
            {
                return;
            }
            // Because && binds tighter than ||, the test reads as (Group matches AND Name matches)
            // OR IsDisabled. A disabled command is therefore rejected whatever its Group and Name.
            if (GetExpertView().Task.Commands[p.Line].Group.ToUpper().Equals(ModuleLoader.DecryptPayloadString(8926))
                && GetExpertView().Task.Commands[p.Line].Name.ToUpper().Equals(ModuleLoader.DecryptPayloadString(8944)) || GetExpertView().Task.Commands[p.Line].IsDisabled)
            {
                MessageBox.Show(Resources.Msg_InvalidCommandForBreakPoint, ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            foreach (string temp in resourceNames)
            {
                if (pCommand.Trim().StartsWith(temp))
                {
                    return;
                }
            }
            // Only a breakpoint of the breakpoint kind on this line is removed. Removal pushes
            // SetBreakPointAction with true, and adding pushes it with false, so the two
            // directions record opposite flags.
            if (Context.GetBreakpointManager().HasBreakpoint(p.Line))
            {
                for (int pIndex = Context.GetBreakpointManager().GetBreakpoints().Count - 1; pIndex >= 0; pIndex--)
                {
                    if (Context.GetBreakpointManager().GetBreakpoints()[pIndex].GetLine().Equals(p.Line)
                        && Context.GetBreakpointManager().GetBreakpoints()[pIndex].Kind.Equals(ModuleLoader.DecryptPayloadString(8962)))
                    {
                        Context.GetBreakpointManager().RemoveBreakpoint(Context.GetBreakpointManager().GetBreakpoints()[pIndex]);
                        GetExpertView().Task.Commands[p.Line].HasBreakPoint = false;
                        Context.GetUndoStack().BeginGroup();
                        Context.GetUndoStack().Push(new SetBreakPointAction(Context, p.Line, true));
                        Context.GetUndoStack().EndGroup();
                        InvalidateLine(p.Line);
                        // Outside debug mode, only an update is requested. In debug mode,
                        // listeners are told the breakpoint changed instead.
                        if (!Context.IsInDebugMode())
                        {
                            RequestUpdate();
                            return;
                        }
                        RaiseDebugBreakPointChanged();
                        return;
                    }
                }
            }
            // This path is reached when the line had no breakpoint of this kind. The margin is
            // repainted immediately, the command flag is set, and the added event is raised before
            // the update or debug notification.
            BreakpointMarker CBreakPoint = new BreakpointMarker(Context, p);
            CBreakPoint.Kind = ModuleLoader.DecryptPayloadString(8986);
            Context.GetBreakpointManager().AddBreakpoint(CBreakPoint);
            using (Graphics g = control.GetOwner().CreateGraphics())
                control.Paint(g, control.GetOwner().DisplayRectangle);
            GetExpertView().Task.Commands[p.Line].HasBreakPoint = true;
            Context.GetUndoStack().BeginGroup();
            Context.GetUndoStack().Push(new SetBreakPointAction(Context, p.Line, false));
            Context.GetUndoStack().EndGroup();
            RaiseBreakPointAdded();
            if (!Context.IsInDebugMode())
            {
                RequestUpdate();
                return;
            }
            RaiseDebugBreakPointChanged();
        }
        /// <summary>
        /// The event fires only when a handler is attached and the caret line is not negative. The
        /// caret line is passed as the argument.
        /// </summary>
        public void RaiseCommandActivated()
        {
            if (commandActivated != null && GetCaret().GetLine() >= 0)
            {
                commandActivated(GetCaret().GetLine());
            }
        }
        /// <summary>
        /// Handlers always receive true.
        /// </summary>
        private void RaiseDebugBreakPointChanged()
        {
            if (debugBreakPointChangedHandlers != null)
            {
                debugBreakPointChangedHandlers(true);
            }
        }
        private void RaiseBreakPointAdded()
        {
            if (breakPointAddedHandlers != null)
            {
                breakPointAddedHandlers();
            }
        }
        /// <summary>
        /// This overload passes the isAutoScrolling field as the focus argument. The overload below
        /// passes the caller's value instead.
        /// </summary>
        private void RaiseFocusChanged()
        {
            if (focusChangedHandlers != null)
            {
                focusChangedHandlers(isAutoScrolling);
            }
        }
        private void RaiseFocusChanged(bool isFocused)
        {
            if (focusChangedHandlers != null)
            {
                focusChangedHandlers(isFocused);
            }
        }
    }
}

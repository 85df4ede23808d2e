/*
 * Three undo entries that change a task's command for one line, together with the text buffer's
 * markers or breakpoints. Each reads the task from the document when it runs. Each skips its
 * command change when the task is absent or the line is past its commands. Undo and Redo call one
 * private method with opposite arguments, so an entry can be replayed back and forth.
 */
using App.Editor.Sections;
using AppResources;
using Automation.Core.TaskModel.CommandModel;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace TELLAVEL.EditorX.Controller.ExpertView.Undo
{
    /// <summary>
    /// Undo entry for enabling (enabled true) or disabling a line's command. A disabled line is
    /// covered by the disabled-line block marker.
    /// </summary>
    internal class SetCommandEnabledAction : IUndoOperation
    {
        private readonly TextBuffer document;
        private readonly int line;
        private readonly bool enabled;

        public SetCommandEnabledAction(TextBuffer document, int line, bool enabled)
        {
            this.document = document;
            this.line = line;
            this.enabled = enabled;
        }

        public void Undo() => SetEnabled(!enabled);

        public void Redo() => SetEnabled(enabled);

        private void SetEnabled(bool value)
        {
            var task = document.GetTask();
            if (task == null || line >= task.Commands.Count || line >= document.GetLineCount())
            {
                return;
            }

            // The command's IsDisabled flag is the inverse of value.
            task.Commands[line].IsDisabled = !value;
            TextSection section = document.GetLine(line);
            if (value)
            {
                // Removes only markers that start at this line's start offset and carry both
                // colours used when disabling, so other markers on the line stay.
                document.GetTextMarkers().RemoveAll(m => m.Offset == section.GetOffset() && m.GetBackColor() == EditorColours.BreakPointBgColor && m.GetForeColor() == EditorColours.BreakPointFgColor);
            }
            else
            {
                // Covers the whole line, from its current start offset for its current length.
                document.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.BreakPointBgColor, EditorColours.BreakPointFgColor));
            }
        }
    }

    /// <summary>
    /// Undo entry for a breakpoint removed from a line (removed true) or added to it.
    /// </summary>
    internal class SetBreakPointAction : IUndoOperation
    {
        private readonly TextBuffer document;
        private readonly int line;
        private readonly bool removed;

        public SetBreakPointAction(TextBuffer document, int line, bool removed)
        {
            this.document = document;
            this.line = line;
            this.removed = removed;
        }

        /// <summary>
        /// With removed true, undo adds the breakpoint back and redo removes it again.
        /// </summary>
        public void Undo() => SetBreakpoint(removed);

        public void Redo() => SetBreakpoint(!removed);

        private void SetBreakpoint(bool value)
        {
            // The kind the breakpoint margin gives the breakpoints it adds.
            string kind = ModuleLoader.DecryptPayloadString(8986);
            var manager = document.GetBreakpointManager();
            if (value)
            {
                // Placed at column 0 of the line.
                manager.AddBreakpoint(new BreakpointMarker(document, new WordLocation(0, line)) { Kind = kind });
            }
            else
            {
                // FindAll builds a new list, so removing from the manager inside the loop does not
                // change the sequence being enumerated.
                foreach (var breakpoint in manager.GetBreakpoints().FindAll(b => b.GetLine() == line && b.Kind == kind))
                {
                    manager.RemoveBreakpoint(breakpoint);
                }
            }

            var task = document.GetTask();
            // The command's flag is set only when the line has a command; the breakpoint itself is
            // added or removed either way.
            if (task != null && line < task.Commands.Count)
            {
                task.Commands[line].HasBreakPoint = value;
            }
        }
    }

    /// <summary>
    /// Undo entry for a line's command replaced: undo puts command at the line, redo the command
    /// the line had when the entry was made.
    /// </summary>
    internal class ReplaceCommandAction : IUndoOperation
    {
        private readonly TextBuffer document;
        private readonly int line;
        private readonly ICommand command;
        private readonly ICommand replacement;

        public ReplaceCommandAction(TextBuffer document, int line, ICommand command)
        {
            this.document = document;
            this.line = line;
            this.command = command;
            var task = document.GetTask();
            if (task != null && line < task.Commands.Count)
            {
                // Captures the line's command when the entry is made. If the task has no command
                // there, it stays null and Redo changes nothing.
                replacement = task.Commands[line];
            }
        }

        public void Undo() => Put(command);

        public void Redo() => Put(replacement);

        private void Put(ICommand value)
        {
            var task = document.GetTask();
            // A null value, a missing task or a line past the commands leaves the task untouched.
            if (value != null && task != null && line < task.Commands.Count)
            {
                task.Commands[line] = value;
            }
        }
    }
}

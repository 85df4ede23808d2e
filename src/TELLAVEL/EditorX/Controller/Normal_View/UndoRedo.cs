using System.Collections.Generic;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;

namespace TELLAVEL.EditorX.Controller.Normal_View
{
    /// <summary>
    /// Undo and redo of the normal view: each change of the task's command list first records
    /// the list as it was; undo and redo swap the task's list with the recorded one.
    /// </summary>
    public class UndoRedo
    {
        private readonly Stack<ICommand[]> undo = new Stack<ICommand[]>();
        private readonly Stack<ICommand[]> redo = new Stack<ICommand[]>();

        public bool CanUndo
        {
            get { return undo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return redo.Count > 0; }
        }

        /// <summary>Records the task's commands before a change; a new change drops the redo steps.</summary>
        public void Record(ITask task)
        {
            undo.Push(Snapshot(task));
            redo.Clear();
        }

        public bool Undo(ITask task)
        {
            return Swap(task, undo, redo);
        }

        public bool Redo(ITask task)
        {
            return Swap(task, redo, undo);
        }

        public void Reset()
        {
            undo.Clear();
            redo.Clear();
        }

        private static bool Swap(ITask task, Stack<ICommand[]> from, Stack<ICommand[]> to)
        {
            if (from.Count == 0 || task == null)
                return false;
            to.Push(Snapshot(task));
            ICommand[] commands = from.Pop();
            task.Commands.Clear();
            bool silent = task.Commands.AddCommandSilently;
            task.Commands.AddCommandSilently = true;
            foreach (ICommand command in commands)
                task.Commands.Add(command);
            task.Commands.AddCommandSilently = silent;
            return true;
        }

        private static ICommand[] Snapshot(ITask task)
        {
            List<ICommand> commands = new List<ICommand>();
            foreach (ICommand command in task.Commands)
                commands.Add(command.Clone());
            return commands.ToArray();
        }
    }
}

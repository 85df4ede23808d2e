/*
 * Keeps a task's commands in an ordered list and ties each command it stores to that task. Add,
 * Insert and the index setter pass the command through Adopt, which sets its ParentTask when the
 * owning task is a Task. Add and Insert then raise CommandAdded, with the command as sender,
 * unless AddCommandSilently is set. Removing and clearing raise no event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Automation.Core.TaskModel.CommandModel;

namespace Automation.Core.TaskModel
{
    /// <summary>The commands of a task, in order; one command stands for one line of the task.</summary>
    public class CommandCollection : IEnumerable<ICommand>
    {
        private readonly List<ICommand> items = new List<ICommand>();
        private readonly ITask task;

        public CommandCollection(ITask task)
        {
            this.task = task;
        }

        /// <summary>Raised for each command added, unless AddCommandSilently is set.</summary>
        public event EventHandler CommandAdded;

        /// <summary>While set, adding a command raises no CommandAdded.</summary>
        public bool AddCommandSilently { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public ICommand this[int index]
        {
            get { return items[index]; }
            // Replacing a command adopts the new one but raises no CommandAdded.
            set { items[index] = Adopt(value); }
        }

        public void Add(ICommand command)
        {
            items.Add(Adopt(command));
            // The event comes after the command is in the list, so a handler already sees the new
            // Count.
            OnCommandAdded(command);
        }

        public void Insert(int index, ICommand command)
        {
            items.Insert(index, Adopt(command));
            OnCommandAdded(command);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<ICommand> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private ICommand Adopt(ICommand command)
        {
            // A null command is stored as it is, and with an ITask that is not a Task the command
            // keeps its current ParentTask.
            if (command != null && task is Task)
                command.ParentTask = (Task)task;
            return command;
        }

        private void OnCommandAdded(ICommand command)
        {
            if (!AddCommandSilently && CommandAdded != null)
                CommandAdded(command, EventArgs.Empty);
        }
    }
}

using System.Collections.Generic;

namespace TELLAVEL.EditorX.Controller.ExpertView.Undo
{
    /// <summary>
    /// The undo and redo history of a document. Operations pushed between BeginGroup and the
    /// matching EndGroup are undone and redone as one step. While Enabled is false, pushed
    /// operations are dropped; the undo operations themselves turn it off while they edit.
    /// </summary>
    internal class UndoStack
    {
        private readonly Stack<IUndoOperation> undo = new Stack<IUndoOperation>();
        private readonly Stack<IUndoOperation> redo = new Stack<IUndoOperation>();
        private List<IUndoOperation> group;
        private int groupDepth;

        public bool Enabled { get; set; } = true;

        public bool CanUndo() => undo.Count > 0;

        public bool CanRedo() => redo.Count > 0;

        public void BeginGroup()
        {
            if (groupDepth++ == 0)
            {
                group = new List<IUndoOperation>();
            }
        }

        public void EndGroup()
        {
            if (groupDepth == 0 || --groupDepth > 0)
            {
                return;
            }

            var done = group;
            group = null;
            if (done.Count == 1)
            {
                undo.Push(done[0]);
            }
            else if (done.Count > 1)
            {
                undo.Push(new OperationGroup(done));
            }
        }

        public void Push(IUndoOperation operation)
        {
            if (!Enabled)
            {
                return;
            }

            if (group != null)
            {
                group.Add(operation);
            }
            else
            {
                undo.Push(operation);
            }

            redo.Clear();
        }

        public void Undo()
        {
            if (undo.Count > 0)
            {
                var operation = undo.Pop();
                operation.Undo();
                redo.Push(operation);
            }
        }

        public void Redo()
        {
            if (redo.Count > 0)
            {
                var operation = redo.Pop();
                operation.Redo();
                undo.Push(operation);
            }
        }

        public void Clear()
        {
            undo.Clear();
            redo.Clear();
        }

        /// <summary>
        /// Several operations as one: undone last to first, redone first to last.
        /// </summary>
        private sealed class OperationGroup : IUndoOperation
        {
            private readonly List<IUndoOperation> operations;

            public OperationGroup(List<IUndoOperation> operations)
            {
                this.operations = operations;
            }

            public void Undo()
            {
                for (int i = operations.Count - 1; i >= 0; i--)
                {
                    operations[i].Undo();
                }
            }

            public void Redo()
            {
                foreach (var operation in operations)
                {
                    operation.Redo();
                }
            }
        }
    }
}

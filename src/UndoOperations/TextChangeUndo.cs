namespace UndoOperations
{
    using System;
    using System.ComponentModel;
    using LicenseProviders;
    using TELLAVEL.EditorX.Controller.ExpertView.Undo;
    using TELLAVEL.EditorX.Controller.ExpertView.DOM;

    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class TextChangeUndo : IUndoOperation
    {
        private TextBuffer textArea;
        private int offset;
        private string oldValue;
        private string newValue;

        /// <summary>
        /// The argument order is newValue before oldValue. Offset may equal the buffer length,
        /// which allows a change at the very end.
        /// </summary>
        public TextChangeUndo(TextBuffer textArea, int offset, string newValue, string oldValue)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException("textArea");
            }
            if ((offset < 0) || (offset > textArea.GetTextLength()))
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            this.textArea = textArea;
            this.offset = offset;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// Undo and Redo invert each other: each removes the text the other inserted at offset.
        /// Both assume the buffer there still holds that text.
        /// </summary>
        public void Redo()
        {
            this.textArea.GetUndoStack().Enabled = false;
            this.textArea.Replace(this.offset, this.newValue.Length, this.oldValue);
            this.textArea.GetUndoStack().Enabled = true;
        }

        public void Undo()
        {
            this.textArea.GetUndoStack().Enabled = false;
            this.textArea.Replace(this.offset, this.oldValue.Length, this.newValue);
            this.textArea.GetUndoStack().Enabled = true;
        }

        static TextChangeUndo()
        {
            LicenseManager.Validate(typeof(TextChangeUndo));
        }
    }
}

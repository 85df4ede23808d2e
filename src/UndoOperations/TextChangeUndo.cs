/*
 * Records one text replacement in a TextBuffer so it can be undone and redone by replacing the
 * same span at the same offset.
 */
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
        private string insertedText;
        private string removedText;

        /// <summary>
        /// The removed text comes before the inserted text. Offset may equal the buffer length,
        /// which allows a change at the very end.
        /// </summary>
        public TextChangeUndo(TextBuffer textArea, int offset, string removedText, string insertedText)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException("textArea");
            }
            // The offset is checked only here, against the buffer's length at construction time.
            if ((offset < 0) || (offset > textArea.GetTextLength()))
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            this.textArea = textArea;
            this.offset = offset;
            this.insertedText = insertedText;
            this.removedText = removedText;
        }

        public void Redo()
        {
            // The undo stack is disabled while replaying so the replacement is not recorded as a
            // new undo step; for offset 4, removed "ab" and inserted "xyz", Redo replaces 2
            // characters with "xyz".
            this.textArea.GetUndoStack().Enabled = false;
            this.textArea.Replace(this.offset, this.removedText.Length, this.insertedText);
            this.textArea.GetUndoStack().Enabled = true;
        }

        public void Undo()
        {
            this.textArea.GetUndoStack().Enabled = false;
            // The inverse step: the 3 characters of "xyz" at offset 4 are replaced by "ab" again.
            this.textArea.Replace(this.offset, this.insertedText.Length, this.removedText);
            this.textArea.GetUndoStack().Enabled = true;
        }

        static TextChangeUndo()
        {
            // Validates the license once before first use, throwing if none is granted.
            LicenseManager.Validate(typeof(TextChangeUndo));
        }
    }
}

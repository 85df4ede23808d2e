using System;
using System.Collections.Generic;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.Controller.ExpertView.Undo;
using TELLAVEL.EditorX.Controller;
using System.Text.RegularExpressions;
using Automation.Core.TaskModel.CommandModel;
using System.ComponentModel;
using App.Editor.Sections;
using LicenseProviders;

namespace TextCommandUndo
{
    /// <summary>
    /// Class used for Undo/Redo Functionality
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class CommandTextUndoOperation : IUndoOperation
    {
        /// <summary>
        /// The text buffer the operation works on.
        /// </summary>
        private TextBuffer textBuffer;
        private int offset;
        private string text;
        /// <summary>
        /// Keeps the command model
        /// </summary>
        private List<ICommand> commands;

        /// <summary>
        /// commands holds, for each line of the removed text from the one at offset, the command
        /// to put back on undo; null puts none back.
        /// </summary>
        public CommandTextUndoOperation(TextBuffer textBuffer, int offset, string text, List<ICommand> commands)
        {
            this.textBuffer = textBuffer;
            this.offset = offset;
            this.text = text;
            this.commands = commands;
        }


        /// <summary>
        /// Redo Command
        /// </summary>
        public void Redo()
        {
            // The flag is cleared while the buffer is edited and set to true again afterwards, on
            // every path through Redo and Undo.
            textBuffer.GetUndoStack().Enabled = false;
            // Redo removes text.Length characters at offset. Undo puts the same text back at the
            // same offset.
            textBuffer.Delete(offset, text.Length);
            //Reset notify redmark remarks enable.
            textBuffer.GetUndoStack().Enabled = true;
        }


        /// <summary>
        /// Undo Command
        /// </summary>
        public void Undo()
        {
            // Same flag handling as in Redo: cleared here, set to true again at the end of Undo.
            textBuffer.GetUndoStack().Enabled = false;
            textBuffer.InsertString(offset, text);
            if (commands != null && commands.Count > 0)
            {
                // Restored commands are stored per line, starting at the line that contains
                // offset.
                int lineIndex = textBuffer.GetLineByPosition(offset);
                string[] lines = Regex.Split(text, Environment.NewLine);
                if (lines.Length > 1 && !text.Equals(lines[lines.Length - 1]))
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // The Clone result is stored, not the instance kept by this operation.
                        textBuffer.GetTask().Commands[lineIndex] = commands[i].Clone();
                        // A disabled command has its restored line marked again as a solid block.
                        if (commands[i].IsDisabled)
                        {
                            TextSection section = textBuffer.GetLine(lineIndex);
                            textBuffer.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.DisabledCommandBackColor, EditorColours.DisabledCommandForeColor));
                        }
                        lineIndex++;
                    }
                }
                else
                {
                    // Single-line text uses only commands[0].
                    textBuffer.GetTask().Commands[lineIndex] = commands[0].Clone();
                    if (commands[0].IsDisabled)
                    {
                        TextSection section = textBuffer.GetLine(lineIndex);
                        textBuffer.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.DisabledCommandBackColor, EditorColours.DisabledCommandForeColor));
                    }
                }
            }
            //Reset notify redmark remarks enable.
            textBuffer.GetUndoStack().Enabled = true;
        }

        /// <summary>
        /// LicenseManager.Validate throws without a valid licence, so the first use of this type
        /// fails with a TypeInitializationException.
        /// </summary>
        static CommandTextUndoOperation()
        {
            LicenseManager.Validate(typeof(CommandTextUndoOperation));
        }
    }
}

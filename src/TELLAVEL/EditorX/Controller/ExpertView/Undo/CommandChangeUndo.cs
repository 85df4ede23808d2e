/*
 * Undo record for text inserted at offset, together with the commands of its lines. Undo deletes
 * text.Length characters at offset. Redo reinserts the text, then writes a clone of each stored
 * command into the task's command list at the matching line, and marks each disabled command's
 * line with a solid block in the disabled colours.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Automation.Core.TaskModel.CommandModel;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using App.Editor.Sections;

namespace TELLAVEL.EditorX.Controller.ExpertView.Undo
{
	internal class CommandChangeUndo : IUndoOperation
	{
		private TextBuffer buffer;

		private int offset;

		private string text;

		private List<ICommand> commands;

		/// <summary>
		/// commands holds, for each line of text from the one at offset, the command to put back
		/// on redo; null puts none back.
		/// </summary>
		public CommandChangeUndo(TextBuffer buffer, int offset, string text, List<ICommand> commands)
		{
			this.buffer = buffer;
			this.offset = offset;
			this.text = text;
			this.commands = commands;
		}

		public void Undo()
		{
			// Enabled stays false while the buffer changes, in both Undo and Redo.
			buffer.GetUndoStack().Enabled = false;
			buffer.Delete(offset, text.Length);
			buffer.GetUndoStack().Enabled = true;
		}
		public void Redo()
		{
			buffer.GetUndoStack().Enabled = false;
			buffer.InsertString(offset, text);
			if (commands != null && commands.Count > 0)
			{
				int line = buffer.GetLineByPosition(offset);
				string[] lines = Regex.Split(text, "\n");
				if (lines.Length > 1 && !text.Equals("\n"))
				{
					for (int index = 0; index < lines.Length; index++)
					{
						buffer.GetTask().Commands[line] = commands[index].Clone();
						if (commands[index].IsDisabled)
						{
							TextSection section = buffer.GetLine(line);
							buffer.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.DisabledCommandBackColor, EditorColours.DisabledCommandForeColor));
						}
						line++;
					}
				}
				else
				{
					buffer.GetTask().Commands[line] = commands[0].Clone();
					if (commands[0].IsDisabled)
					{
						TextSection section = buffer.GetLine(line);
						buffer.GetTextMarkers().AddMarker(new TextMarker(section.GetOffset(), section.GetLength(), TextMarkerType.SolidBlock, EditorColours.DisabledCommandBackColor, EditorColours.DisabledCommandForeColor));
					}
				}
			}
			buffer.GetUndoStack().Enabled = true;
		}
	}
}

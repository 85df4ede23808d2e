/*
 * Declares what copy and paste use around the clipboard: an event-args class that carries the
 * copied text, two delegates, and RtfConverter. ToRtf walks every selection line by line and cuts
 * each line to the selected columns. It then escapes the text and wraps it in an RTF header that
 * names the editor's font and holds a one-colour table.
 */
using System;
using System.Text;
using App.Editor.Sections;
using ExpertEditor;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ClipboardEventData
{
    /// <summary>The text a copy or cut put on the clipboard.</summary>
    internal class ClipboardEventArgs : EventArgs
    {
        private readonly string text;

        public ClipboardEventArgs(string text)
        {
            this.text = text;
        }

        public string GetText() { return text; }
    }
}

namespace ClipboardEventHandlers
{
    internal delegate void ContentChangedHandler(object sender, ClipboardEventData.ClipboardEventArgs e);
    /// <summary>Answers whether the clipboard can be pasted from, in place of the clipboard query.</summary>
    internal delegate bool EnabledCheck();
}

namespace RtfExport
{
    /// <summary>Writes the selected text of an editor as RTF in the editor font.</summary>
    internal static class RtfConverter
    {
        public static string ToRtf(ExpertEditorControl editor)
        {
            StringBuilder colors = new StringBuilder();
            System.Collections.Generic.List<System.Drawing.Color> table = new System.Collections.Generic.List<System.Drawing.Color>();
            StringBuilder body = new StringBuilder();
            foreach (ISelection selection in editor.GetSelectionManager().GetSelections())
            {
                for (int line = selection.StartPosition.Y; line <= selection.EndPosition.Y; line++)
                {
                    TextSection section = editor.Context.GetLine(line);
                    // The first line starts at the selection's start column, the last ends at its
                    // end column, and lines in between are taken whole. The length is clamped to
                    // the line and to zero: on a 10-character line, from 4 with to 20 gives 6
                    // characters, and from 12 gives 0.
                    int from = line == selection.StartPosition.Y ? selection.StartPosition.X : 0;
                    int to = line == selection.EndPosition.Y ? selection.EndPosition.X : section.GetLength();
                    string text = editor.Context.GetText(section.GetOffset() + from, Math.Max(0, Math.Min(to, section.GetLength()) - from));
                    // The colour is the same for every line, so the table only ever gets one
                    // entry.
                    System.Drawing.Color color = System.Drawing.SystemColors.WindowText;
                    int index = table.IndexOf(color);
                    if (index < 0)
                    {
                        table.Add(color);
                        index = table.Count - 1;
                        colors.AppendFormat("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
                    }
                    // Entry 0 of an RTF colour table is the empty auto entry written by
                    // "{\colortbl ;", so table index 0 is written as \cf1.
                    body.Append("\\cf").Append(index + 1).Append(' ').Append(Escape(text));
                    // \par is written only between lines of one selection; separate selections are
                    // appended with nothing between them.
                    if (line < selection.EndPosition.Y)
                        body.Append("\\par ");
                }
            }
            return "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 " + editor.GetTextRenderer().GetFont().Name + ";}}{\\colortbl ;" + colors + "}\\f0 " + body + "}";
        }

        private static string Escape(string text)
        {
            StringBuilder b = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    b.Append('\\').Append(c);
                else if (c == '\t')
                    b.Append("\\tab ");
                else if (c > 127)
                    b.Append("\\u").Append((int)c).Append('?');
                else
                    b.Append(c);
            }
            return b.ToString();
        }
    }
}

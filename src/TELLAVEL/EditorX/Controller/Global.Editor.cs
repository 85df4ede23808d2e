using System.Windows.Forms;

namespace TELLAVEL.EditorX.Controller
{
    public static partial class Global
    {
        /// <summary>The find and replace window of the expert editor, one at a time.</summary>
        internal static Form FindWindow;

        /// <summary>
        /// The character that opens a statement: the line break before it, which the caret line's
        /// text (ExpertEditorControl.GetLineTextBeforeCaret) starts with on every line but the first.
        /// </summary>
        public static string statementstartchar = "\n";

        /// <summary>
        /// The text of a help entry in a language. No translation tables ship with this library,
        /// so the text is shown as it is written.
        /// </summary>
        internal static string Translate(string text, string language)
        {
            return text;
        }
    }

    /// <summary>Line break characters of the editor's texts.</summary>
    internal static class Constants
    {
        public const string CR = "\r";
        public const string LF = "\n";
    }
}

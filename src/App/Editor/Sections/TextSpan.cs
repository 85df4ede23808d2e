using System.Drawing;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TextStyles;

namespace App.Editor.Sections
{
    /// <summary>
    /// One run of a line as the highlighting cut it: a word with its style, or a single space or
    /// tab.
    /// </summary>
    internal sealed class TextSpan
    {
        public static readonly TextSpan Space = new TextSpan(TextWordType.Space);
        public static readonly TextSpan Tab = new TextSpan(TextWordType.Tab);

        private readonly TextBuffer document;
        private readonly TextSection line;
        private readonly int offset;
        private readonly int length;
        private readonly TextStyle style;
        private readonly TextWordType type;

        private TextSpan(TextWordType type)
        {
            this.type = type;
            length = 1;
        }

        /// <summary>
        /// A word at offset (relative to the line) with the given length.
        /// </summary>
        public TextSpan(TextBuffer document, TextSection line, int offset, int length, TextStyle style)
        {
            this.document = document;
            this.line = line;
            this.offset = offset;
            this.length = length;
            this.style = style;
            type = TextWordType.Word;
        }

        public TextWordType Type => type;

        public int GetLength() => length;

        public string GetText()
        {
            switch (type)
            {
                case TextWordType.Space:
                    return " ";
                case TextWordType.Tab:
                    return "\t";
                default:
                    return document.GetText(line.GetOffset() + offset, length);
            }
        }

        public TextStyle GetStyle() => style;

        public Color GetColor() => style == null ? Color.Black : style.ForeColor;

        public Font GetFont(FontProvider fontProvider)
        {
            return style == null ? fontProvider.GetRegularFont() : style.SelectFont(fontProvider);
        }

    }
}

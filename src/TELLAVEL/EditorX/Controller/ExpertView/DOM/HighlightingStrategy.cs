using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using App.Editor.Sections;
using TextStyles;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The highlighting of a document: cuts every line into spaces, tabs and words and gives each
    /// word its style. A span (text from an open to a close character) may go on over several
    /// lines; the spans still open at the end of a line are kept in the line's OpenSpans and carried
    /// into the next line. Made without a definition it colours nothing: every word gets the
    /// default style.
    /// </summary>
    internal class HighlightingStrategy
    {
        private readonly Dictionary<string, TextStyle> styles = new Dictionary<string, TextStyle>();
        private readonly List<RuleSet> ruleSets = new List<RuleSet>();
        private TextStyle defaultStyle = new TextStyle(Color.Black, false, false);
        private TextStyle digitStyle;
        private readonly string name;

        /// <summary>
        /// The plain highlighting, named "Converter": copying text from it gives no rich text.
        /// </summary>
        public HighlightingStrategy()
        {
            name = "Converter";
        }

        /// <summary>
        /// Reads a SyntaxDefinition element: attribute name; children Environment (one element
        /// per named style), Default and Digits (style attributes) and RuleSets (RuleSet
        /// children, the first without a name being the main one).
        /// </summary>
        public HighlightingStrategy(XmlElement definition)
        {
            name = definition.GetAttribute("name");
            foreach (XmlElement child in definition.ChildNodes.OfType<XmlElement>())
            {
                switch (child.Name)
                {
                    case "Environment":
                        foreach (XmlElement style in child.ChildNodes.OfType<XmlElement>())
                        {
                            styles[style.Name] = new TextStyle(style);
                        }

                        break;
                    case "Default":
                        defaultStyle = new TextStyle(child);
                        break;
                    case "Digits":
                        digitStyle = new TextStyle(child);
                        break;
                    case "RuleSets":
                        foreach (XmlElement ruleSet in child.ChildNodes.OfType<XmlElement>())
                        {
                            ruleSets.Add(new RuleSet(ruleSet));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The name of the syntax definition.
        /// </summary>
        public string GetName() => name;

        /// <summary>
        /// The named style of the environment (margins, markers, ...); the default style for a
        /// name the definition does not hold.
        /// </summary>
        public TextStyle GetStyle(string name)
        {
            return styles.TryGetValue(name, out var style) ? style : defaultStyle;
        }

        /// <summary>
        /// Highlights the given lines, and the lines after them for as long as the spans still
        /// open at a line's end differ from before.
        /// </summary>
        public void MarkTokens(TextBuffer document, IList<TextSection> lines)
        {
            var all = document.GetLineSections();
            var done = new HashSet<TextSection>();
            foreach (var first in lines.OrderBy(l => l.GetLineNumber()))
            {
                for (int n = first.GetLineNumber(); n < all.Count && done.Add(all[n]); n++)
                {
                    var line = all[n];
                    var stack = n > 0 && all[n - 1].OpenSpans != null ? all[n - 1].OpenSpans.CloneStack() : new ImmutableStack();
                    line.Spans = MarkLine(document, line, stack);
                    bool same = line.OpenSpans != null && line.OpenSpans.SequenceEqual(stack);
                    line.OpenSpans = stack;
                    if (same)
                    {
                        break;
                    }
                }
            }
        }

        private List<TextSpan> MarkLine(TextBuffer document, TextSection line, ImmutableStack stack)
        {
            var spans = new List<TextSpan>();
            int offset = line.GetOffset();
            int length = line.GetLength();
            int start = 0;
            for (int i = 0; i < length; i++)
            {
                char c = document.GetCharAt(offset + i);
                SyntaxSpan span = stack.IsEmpty() ? null : stack.Peek();
                if (c == ' ' || c == '\t')
                {
                    AddWord(document, line, spans, start, i, span);
                    spans.Add(c == ' ' ? TextSpan.Space : TextSpan.Tab);
                    start = i + 1;
                }
                else if (span != null)
                {
                    if (c == span.EscapeChar && span.EscapeChar != '\0')
                    {
                        i++;
                    }
                    else if (c == span.CloseChars[0])
                    {
                        AddWord(document, line, spans, start, i + 1, span);
                        stack.Pop();
                        start = i + 1;
                    }
                }
                else
                {
                    var ruleSet = ruleSets.FirstOrDefault();
                    var opened = ruleSet?.Spans.Find(s => s.OpenChars[0] == c);
                    if (opened != null)
                    {
                        AddWord(document, line, spans, start, i, null);
                        stack.Push(opened);
                        start = i;
                    }
                    else if (ruleSet != null && ruleSet.IsDelimiter(c))
                    {
                        AddWord(document, line, spans, start, i, null);
                        AddWord(document, line, spans, i, i + 1, null);
                        start = i + 1;
                    }
                }
            }

            AddWord(document, line, spans, start, length, stack.IsEmpty() ? null : stack.Peek());
            return spans;
        }

        /// <summary>
        /// Adds the word from start to end (relative to the line), styled by the open span, a
        /// keyword, as digits, or by default.
        /// </summary>
        private void AddWord(TextBuffer document, TextSection line, List<TextSpan> spans, int start, int end, SyntaxSpan span)
        {
            if (end <= start)
            {
                return;
            }

            TextStyle style = span?.BasePattern;
            if (style == null)
            {
                var ruleSet = ruleSets.FirstOrDefault();
                style = ruleSet?.KeyWords.Find(document, line, start, end - start) as TextStyle;
            }

            if (style == null && digitStyle != null && IsNumber(document, line.GetOffset() + start, end - start))
            {
                style = digitStyle;
            }

            spans.Add(new TextSpan(document, line, start, end - start, style ?? defaultStyle));
        }

        private static bool IsNumber(TextBuffer document, int offset, int length)
        {
            for (int i = 0; i < length; i++)
            {
                if (!char.IsDigit(document.GetCharAt(offset + i)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Caching;
using TextStyles;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// A rule set of a syntax definition: the characters that end a word, the spans (text between
    /// an open and a close character) and the keywords with their styles.
    /// </summary>
    internal class RuleSet
    {
        private readonly bool[] delimiters = new bool[256];
        private readonly List<SyntaxSpan> spans = new List<SyntaxSpan>();
        private readonly PrefixTrie keyWords;

        /// <summary>
        /// Reads a RuleSet element: attribute ignorecase; children Delimiters (the characters as
        /// text), Span (attributes name, bold, italic, color, escapecharacter; children Begin and
        /// End holding one character each) and KeyWords (style attributes; Key children with
        /// attribute word).
        /// </summary>
        public RuleSet(XmlElement element)
        {
            Name = element.GetAttribute("name");
            IgnoreCase = element.GetAttribute("ignorecase") == "true";
            keyWords = new PrefixTrie(!IgnoreCase);
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                switch (child.Name)
                {
                    case "Delimiters":
                        foreach (char c in child.InnerText)
                        {
                            delimiters[c % 256] = true;
                        }

                        break;
                    case "Span":
                        string escape = child.GetAttribute("escapecharacter");
                        spans.Add(new SyntaxSpan(
                            child.GetAttribute("name"),
                            child.GetAttribute("bold") == "true",
                            child.GetAttribute("italic") == "true",
                            child.GetAttribute("color"),
                            IgnoreCase,
                            escape.Length > 0 ? escape[0] : '\0',
                            child["Begin"].InnerText[0],
                            child["End"].InnerText[0]));
                        break;
                    case "KeyWords":
                        var style = new TextStyle(child);
                        foreach (XmlElement key in child.GetElementsByTagName("Key"))
                        {
                            keyWords.Insert(key.GetAttribute("word"), style);
                        }

                        break;
                }
            }
        }

        public string Name { get; }

        public bool IgnoreCase { get; }

        public List<SyntaxSpan> Spans => spans;

        public PrefixTrie KeyWords => keyWords;

        public bool IsDelimiter(char c) => delimiters[c % 256];
    }
}

using System.Collections.Generic;
using System.Xml;
using XmlResources;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// Gives the highlighting for a syntax mode name. The definitions are the syntax modes of the
    /// resource catalog, read on first request.
    /// </summary>
    internal static class HighlightingManager
    {
        private static readonly Dictionary<string, HighlightingStrategy> loaded = new Dictionary<string, HighlightingStrategy>();

        /// <summary>
        /// The highlighting of the named mode; plain highlighting for a name the catalog does not
        /// know.
        /// </summary>
        public static HighlightingStrategy FindHighlighter(string name)
        {
            if (!loaded.TryGetValue(name, out var strategy))
            {
                var catalog = new XmlResourceCatalog();
                foreach (SyntaxMode mode in catalog.Entries)
                {
                    if (mode.Name == name)
                    {
                        using (var reader = catalog.OpenResourceReader(mode))
                        {
                            var definition = new XmlDocument();
                            definition.Load(reader);
                            strategy = new HighlightingStrategy(definition.DocumentElement);
                        }
                    }
                }

                loaded[name] = strategy = strategy ?? new HighlightingStrategy();
            }

            return strategy;
        }
    }
}

// STAND-IN: the string resources of the VisualTriggerEditor assembly, which cannot be had here.
// Only the entries the expert text parser reads are declared: the markers it returns for an open
// string literal (the quote that opened it) and the keywords of a condition.
namespace VisualTriggerEditor.Resource
{
    internal static class ApplicationResources
    {
        internal const string STR_START_C = "\"";
        internal const string STR_START_B = "'";
        internal const string GLOBAL_TRUE = "true";
        internal const string GLOBAL_FALSE = "false";
        internal const string GLOBAL_NOT = "not";
        internal const string GLOBAL_OR = "or";
        internal const string GLOBAL_AND = "and";
        internal const string NO_TEXT = "";
    }
}

namespace Automation.Common
{
    /// <summary>
    /// Text helpers shared by the views. A line break inside a value cannot stand in a command's
    /// one-line expert text; there it is written as the anchor AARVANCHOR.
    /// </summary>
    public static class Common
    {
        public const string AARVANCHOR = "\u00B6";

        /// <summary>The value as the expert text holds it: line breaks become anchors.</summary>
        public static string ConvertToExpertCompatibleText(string text)
        {
            if (text == null)
                return null;
            return text.Replace("\r\n", AARVANCHOR).Replace("\n", AARVANCHOR);
        }

        /// <summary>The value as it is: anchors become line breaks again.</summary>
        public static string ConvertToNormalText(string text)
        {
            if (text == null)
                return null;
            return text.Replace(AARVANCHOR, "\r\n");
        }
    }

    /// <summary>File extensions of the product's files.</summary>
    public static class EnvironmentVariables
    {
        public const string EXT_TASKFILE = ".task";
    }
}

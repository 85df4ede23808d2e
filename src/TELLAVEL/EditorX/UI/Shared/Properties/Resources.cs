/*
 * Fixed texts for the shared editor UI. They are the placeholder entries a value list shows to
 * open a file, folder, connection-string or registry-key picker, plus a dialog title and an error
 * text.
 */
namespace TELLAVEL.EditorX.UI.Shared.Properties
{
    /// <summary>Texts of the shared editor UI: the pickers the expert view's value list offers.</summary>
    public static class Resources
    {
        public const string tgtFileNameArtificialValue = "<Select a file...>";
        public const string tgtFolderNameArtificialValue = "<Select a folder...>";
        public const string tgtpForDataLink = "<Build a connection string...>";
        public const string tgtpForRegistryLink = "<Select a registry key...>";
        public const string tgtSelectFileDialogBoxTitle = "Select a file for ";
        public const string For = ", ";
        public const string tgtUserControlErrorFetchingZealingValue = "Error while fetching the value.";
        public const string tgtRootPath = "\\My Projects";
        /// <summary>
        /// A single line feed, not a carriage return and line feed pair.
        /// </summary>
        public const string tgtTerminator = "\n";
    }
}

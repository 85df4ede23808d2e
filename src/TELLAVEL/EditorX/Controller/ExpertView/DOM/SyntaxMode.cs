namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// A syntax mode: a named syntax definition and the resource file that holds it.
    /// </summary>
    internal class SyntaxMode
    {
        private readonly string fileName;
        private readonly string name;

        public SyntaxMode(string fileName, string name, string extensions)
        {
            this.fileName = fileName;
            this.name = name;
        }

        public string Name => name;

        /// <summary>
        /// The file name of the definition.
        /// </summary>
        public string GetFileName() => fileName;
    }
}

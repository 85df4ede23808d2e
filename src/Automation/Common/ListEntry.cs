namespace Automation.Common
{
    /// <summary>
    /// An entry of the expert view's suggestion list: the code it inserts, the text it is shown
    /// with (the code itself when none is given) and its icon. Caption, group and help are not
    /// kept: the list shows none of them.
    /// </summary>
    public class ListEntry
    {
        private readonly string code;
        private readonly string shelledCode;
        private readonly int imageIndex;

        public ListEntry(string code, int imageIndex)
            : this(code, string.Empty, imageIndex, string.Empty, string.Empty, string.Empty)
        {
        }

        public ListEntry(string code, string shelledCode, int imageIndex, string caption, string group, string help)
        {
            this.code = code;
            this.shelledCode = shelledCode;
            this.imageIndex = imageIndex;
        }

        public string getCode()
        {
            return code;
        }

        public string getShelledCode()
        {
            return string.IsNullOrEmpty(shelledCode) ? code : shelledCode;
        }

        public int getImageIndex()
        {
            return imageIndex;
        }
    }
}

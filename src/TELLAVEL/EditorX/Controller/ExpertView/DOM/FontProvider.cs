using System.Drawing;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The four faces of the editor font: regular, bold, italic and bold italic.
    /// </summary>
    internal class FontProvider
    {
        private Font regular;
        private Font bold;
        private Font italic;
        private Font boldItalic;

        public FontProvider(Font font)
        {
            SetFont(font);
        }

        /// <summary>
        /// Replaces the base font and builds the other three faces from it.
        /// </summary>
        public void SetFont(Font font)
        {
            regular = font;
            bold = new Font(font, FontStyle.Bold);
            italic = new Font(font, FontStyle.Italic);
            boldItalic = new Font(font, FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// The regular face.
        /// </summary>
        public Font GetRegularFont() => regular;

        /// <summary>
        /// The bold face.
        /// </summary>
        public Font GetBoldFont() => bold;

        /// <summary>
        /// The italic face.
        /// </summary>
        public Font GetItalicFont() => italic;

        /// <summary>
        /// The bold italic face.
        /// </summary>
        public Font GetBoldItalicFont() => boldItalic;
    }
}

using System;
using System.Drawing;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using LicenseProviders;
#pragma warning disable 1591

namespace TextStyles
{
    /// <summary>
    /// Contains the marker info like color, type of marker
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class TextStyle
    {
        /// <summary>
        /// isGradient is true only for the two-colour constructors.
        /// </summary>
        private Color foreColor;
        private Color backColor;
        private bool isBold;
        private bool isItalic;
        private bool hasForeColor;
        private bool isGradient;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public TextStyle(String value, Boolean isBold, Boolean isItalic, Boolean isUnderline)
        {
            // Every constructor starts from WhiteSmoke, and only the two-colour constructors
            // replace it.
            this.backColor = Color.WhiteSmoke;
            Color color = default(Color);
            // Looks up the Color property named by value, such as "Red". The name is
            // case-sensitive, and an unknown name makes InvokeMember throw.
            this.foreColor = (Color)(color.GetType().InvokeMember(value, BindingFlags.GetProperty, null, color, null));
            this.hasForeColor = true;
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public TextStyle(Color value, Boolean isBold, Boolean isItalic)
        {
            this.backColor = Color.WhiteSmoke;
            this.hasForeColor = true;
            this.foreColor = value;
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        /// <summary>
        /// Reads the style of a syntax-definition element: attribute color names a Color
        /// property, as in the string constructor; bold and italic are "true" or absent.
        /// </summary>
        public TextStyle(System.Xml.XmlElement element)
        {
            this.backColor = Color.WhiteSmoke;
            if (element.HasAttribute("color"))
            {
                this.foreColor = Color.FromName(element.GetAttribute("color"));
                this.hasForeColor = true;
            }
            this.isBold = element.GetAttribute("bold") == "true";
            this.isItalic = element.GetAttribute("italic") == "true";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public TextStyle(Color value, Color backColor, Boolean isBold, Boolean isItalic)
        {
            // WhiteSmoke is overwritten a few lines below by the backColor argument.
            this.backColor = Color.WhiteSmoke;
            this.hasForeColor = true;
            this.isGradient = true;
            this.foreColor = value;
            this.backColor = backColor;
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public TextStyle(String value, String backColor, Boolean isBold, Boolean isItalic)
        {
            this.backColor = Color.WhiteSmoke;
            this.hasForeColor = true;
            this.isGradient = true;
            // Both strings go through ParseColor, so each may carry a "*percent" suffix.
            this.foreColor = ParseColor(value);
            this.backColor = ParseColor(backColor);
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public TextStyle(string value, bool isBold, bool isItalic)
        {
            this.backColor = Color.WhiteSmoke;
            this.hasForeColor = true;
            // value may carry a "*percent" suffix, as handled by ParseColor.
            this.foreColor = ParseColor(value);
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        /// <summary>
        /// Gets the color from a hexadecimal string.
        /// </summary>
        /// <param name="a">The hexadecimal color string.</param>
        /// <returns></returns>
        private static System.Drawing.Color ParseHexColor(string a)
        {
            int alpha = 255;
            int strPart = 0;

            // Accepts "#RRGGBB" or "#AARRGGBB". The first character is skipped, and any length
            // above 7 is read as having alpha, otherwise alpha stays 255. Example: "#80FF0000"
            // gives alpha 128, red 255, green 0, blue 0.
            if (a.Length > 7)
            {
                // Shifts the red, green and blue reads two characters right, past the alpha
                // digits.
                strPart = 2;
                //Parse alpha value
                alpha = int.Parse(a.Substring(1, 2), NumberStyles.HexNumber);
            }

            //Parse Red value
            int red = int.Parse(a.Substring(1 + strPart, 2), NumberStyles.HexNumber);

            //Parse Green value
            int green = int.Parse(a.Substring(3 + strPart, 2), NumberStyles.HexNumber);

            //Parse Blue Value
            int blue = int.Parse(a.Substring(5 + strPart, 2), NumberStyles.HexNumber);

            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Gets the named color, optionally scaled by a percentage.
        /// </summary>
        /// <param name="colorName">The color name.</param>
        /// <returns></returns>
        private Color ParseColor(string colorName)
        {
            // colorName is "Name" or "Name*percent", such as "Red*50". With more than one '*', no
            // scaling is applied.
            string[] parts = colorName.Split('*');
            Color color = default(Color);

            //Get the color by looking at the property name.
            //Case 1: The property is public and static.   
            PropertyInfo property = typeof(System.Drawing.Color).GetProperty(parts[0], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            // The lookup is case-sensitive. An unknown name leaves property null, and this line
            // then throws NullReferenceException.
            color = (Color)property.GetValue(null, null);

            //Check for supplied percentage.
            if (parts.Length == 2)
            {
                // The percentage is parsed with the current culture. Example: "Red*50" gives 0.5,
                // so R 255 becomes 127.
                double percent = double.Parse(parts[1]) / 100;
                // Alpha becomes 255 here. A percentage that pushes a channel above 255, such as
                // "Red*200", makes FromArgb throw ArgumentException.
                color = Color.FromArgb((int)(color.R * percent), (int)(color.G * percent), (int)(color.B * percent));
            }

            return color;
        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <param name="fontProvider">The font provider.</param>
        /// <returns></returns>
        public System.Drawing.Font SelectFont(FontProvider fontProvider)
        {
            // Each of the four IsBold and IsItalic combinations maps to exactly one fontProvider
            // member.
            if (this.IsBold)
            {
                if (!this.IsItalic)
                {
                    return fontProvider.GetBoldFont();
                }
                else
                    return fontProvider.GetBoldItalicFont();
            }
            else
            {
                if (!this.IsItalic)
                {
                    return fontProvider.GetRegularFont();
                }
                else
                    return fontProvider.GetItalicFont();
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "IsUnderline: " + this.IsBold + "IsBold: " + this.IsItalic + "ForeColor: " + this.ForeColor + "BackColor: " + this.BackColor;
        }

        /// <summary>
        /// Gets a value indicating whether a fore color is set.
        /// </summary>
        /// <value><c>true</c> if a fore color is set; otherwise, <c>false</c>.</value>
        public bool HasForeColor
        {
            get { return hasForeColor; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is gradient.
        /// </summary>
        /// <value><c>true</c> if this instance is gradient; otherwise, <c>false</c>.</value>
        public bool IsGradient
        {
            get { return this.isGradient; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bold.
        /// </summary>
        /// <value><c>true</c> if this instance is bold; otherwise, <c>false</c>.</value>
        public bool IsBold
        {
            get { return isBold; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is italic.
        /// </summary>
        /// <value><c>true</c> if this instance is italic; otherwise, <c>false</c>.</value>
        public bool IsItalic
        {
            get { return isItalic; }
        }

        /// <summary>
        /// Gets the back color.
        /// </summary>
        /// <value>The back color.</value>
        public Color BackColor
        {
            get { return backColor; }
        }

        /// <summary>
        /// Gets the color of the fore.
        /// </summary>
        /// <value>The color of the fore.</value>
        public Color ForeColor
        {
            get { return foreColor; }
        }

        /// <summary>
        /// Throws through type initialisation when the licence check fails.
        /// </summary>
        static TextStyle()
        {
            LicenseManager.Validate(typeof(TextStyle));
        }
    }
}
#pragma warning restore 1591

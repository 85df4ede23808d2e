using System;
using System.Drawing;
using System.ComponentModel;
using TextStyles;
using LicenseProviders;
#pragma warning disable 1591

namespace ImageStyles
{
    /// <summary>
    /// Marker info for image markers.
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class ImageTextStyle : TextStyle
    {
        /// <summary>
        /// Both constructors forward to the two-colour TextStyle constructors, so IsGradient is
        /// true and BackColor comes from the argument instead of WhiteSmoke.
        /// </summary>
        private Image backgroundImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public ImageTextStyle(Color value, Color backColor, Boolean isBold, Boolean isItalic)
            : base(value, backColor, isBold, isItalic)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTextStyle"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        public ImageTextStyle(String value, String backColor, Boolean isBold, Boolean isItalic)
            : base(value, backColor, isBold, isItalic)
        {
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public Image BackgroundImage
        {
            get { return backgroundImage; }
        }

        /// <summary>
        /// Runs the licence check on first use. The base TextStyle check also runs when a base
        /// member is first touched.
        /// </summary>
        static ImageTextStyle()
        {
            LicenseManager.Validate(typeof(ImageTextStyle));
        }
    }
}
#pragma warning restore 1591

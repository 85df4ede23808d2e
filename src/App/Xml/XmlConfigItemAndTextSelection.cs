using System.ComponentModel;
using System.Xml;
using AppResources;
using LicenseProviders;
using TextStyles;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace App.Xml
{
    /// <summary>
    /// Defines a colored text item read from xml
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class XmlConfigItem
    {
        private string myText;
        private TextStyle myColors;
        private bool myEnabled;

        #region Getters
        /// <summary>
        /// Returns the item text
        /// </summary>
        public string GetText()
        {
            return myText;
        }

        /// <summary>
        /// Returns the item colors
        /// </summary>
        public TextStyle GetColors()
        {
            return myColors;
        }

        /// <summary>
        /// Returns wether the item is enabled or not
        /// </summary>
        public bool IsEnabled()
        {
            return myEnabled;
        }
        #endregion

        #region CTOR
        /// <summary>
        /// Creates an item from the specified element
        /// </summary>
        /// <param name="element">The xml element holding the text and colors</param>
        public XmlConfigItem(XmlElement element) 
        {
            // The colours are read from the same element that holds the text.
            this.myColors = new TextStyle(element);
            // InnerText joins the text of all child nodes.
            this.myText = element.InnerText;
            // With no attribute, myEnabled stays false. bool.Parse accepts only true or false,
            // ignoring case and surrounding spaces, and throws FormatException on anything else.
            if (element.Attributes[ModuleLoader.DecryptPayloadString(124042)] != null)
            {
                myEnabled = bool.Parse(element.Attributes[ModuleLoader.DecryptPayloadString(124066)].InnerText);
            }
        }

        static XmlConfigItem()
        {
            // A failing licence check throws here, and the type cannot be used.
            LicenseManager.Validate(typeof(XmlConfigItem));
        }
        #endregion
    }
}

namespace App.Editor
{
    /// <summary>
    /// Represents a text selection and its positions
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class TextSelection : ISelection
    {
        private TextBuffer myView;
        private WordLocation myStartPosition;
        private WordLocation myEndPosition;
        private bool myRectangularSelection;

        /// <summary>
        /// Starts the selection
        /// </summary>
        /// <param name="parent">The text holding the selection</param>
        /// <param name="start">The start position for the selection</param>
        /// <param name="end">The end position for the selection</param>
        public TextSelection(TextBuffer parent, WordLocation start, WordLocation end)
        {
            // The rectangular flag starts false.
            myView = parent;
            myStartPosition = start;
            myEndPosition = end;
        }

        static TextSelection()
        {
            LicenseManager.Validate(typeof(TextSelection));
        }

        /// <summary>
        /// Gets or sets the selection start position
        /// </summary>
        public WordLocation StartPosition
        {
            set
            {
                myStartPosition = value;
            }
            get
            {
                return myStartPosition;
            }
        }

        /// <summary>
        /// Gets or sets the selection end position
        /// <remarks>It is excluded from the selection</remarks>
        /// </summary>
        public WordLocation EndPosition
        {
            set
            {
                myEndPosition = value;
            }
            get
            {
                return myEndPosition;
            }
        }

        /// <summary>
        /// Gets the selection start position in the document
        /// </summary>
        public int Offset
        {
            get
            {
                // Recomputed from the buffer on every read, so it follows changes to the
                // positions.
                return myView.GetOffsetFromWordLocation(myStartPosition);
            }

        }
        /// <summary>
        /// Gets the selection end position in the document
        /// </summary>
        public int EndOffset
        {
            get
            {
                return myView.GetOffsetFromWordLocation(myEndPosition);
            }

        }

        /// <summary>
        /// Gets the selections length
        /// </summary>
        public int Length
        {
            get
            {
                // Negative when the end lies before the start. The positions are never reordered.
                return EndOffset - Offset;
            }

        }

        /// <summary>
        /// The selected text
        /// </summary>
        public string SelectedText
        {
            get
            {
                // A missing buffer yields null instead of text.
                if (myView == null) return null;

                // A reversed selection yields null rather than text.
                if (Length < 0) return null;
                return myView.GetText(Offset, Length);
            }

        }

        /// <summary>
        /// Gets or sets whether this is a rectangular selection or not
        /// </summary>
        public bool IsRectangularSelection
        {
            set
            {
                myRectangularSelection = value;
            }
            get
            {
                return myRectangularSelection;
            }

        }

        #region Helper methods
        /// <summary>
        /// Checks whether the selection is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return StartPosition == EndPosition;
            }
        }

        /// <summary>
        /// Checks whether a given offset is in the selection
        /// </summary>
        /// <param name="offset">The offset in the document</param>
        /// <returns>true, if the offset lies between the start and the end offset
        /// of the selection. False otherwise</returns>
        public bool ContainsOffset(int offset)
        {
            // Both ends are inclusive. For offsets 10 to 15, an offset of 15 returns true.
            return Offset <= offset && offset <= EndOffset;
        }

        /// <summary>
        /// Checks whether a given position is in the selection
        /// </summary>
        public bool ContainsPosition(WordLocation where)
        {
            // When this check returns true, only the end column of a one-row selection is tested.
            if (ModuleLoader.ValidatePayload(1352))
                return StartPosition.Y != EndPosition.Y || where.X <= EndPosition.X;

            // An empty selection contains no position.
            if(IsEmpty) return false;

            // Three cases are accepted. The row lies strictly between the start and end rows. Or
            // it is the start row, at or after the start column (and, for a one-row selection, at
            // or before the end column). Or it is the end row of a multi-row selection, at or
            // before the end column.
            if ((StartPosition.Y < where.Y && where.Y < EndPosition.Y) ||
                (StartPosition.Y == where.Y && StartPosition.X <= where.X && (StartPosition.Y != EndPosition.Y || where.X <= EndPosition.X)) ||
                (EndPosition.Y == where.Y && StartPosition.Y != EndPosition.Y && where.X <= EndPosition.X))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Returns a string representation of the selection
        /// </summary>
        public override string ToString()
        {
            // Both positions are formatted with a format string obtained from ModuleLoader.
            return string.Format(ModuleLoader.DecryptPayloadString(124090), myStartPosition, myEndPosition);
        }
        #endregion
    }
}

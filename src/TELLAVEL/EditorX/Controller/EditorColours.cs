using System.Drawing;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// The colours of the expert editor. The block of a disabled command's line has one colour
    /// pair under several names, so that a test for any of the names finds the block whoever
    /// added it.
    /// </summary>
    internal static class EditorColours
    {
        public static readonly Color BackgroundColour = Color.White;

        public static readonly Color DisabledBackColor = Color.LightGray;
        public static readonly Color DisabledForeColor = Color.DimGray;
        public static readonly Color DisabledLineColor = Color.DarkGray;

        /// <summary>
        /// The block pair of a disabled line (back, fore).
        /// </summary>
        public static readonly Color BreakPointBgColor = DisabledBackColor;
        public static readonly Color BreakPointFgColor = DisabledForeColor;
        public static readonly Color DisabledCommandBackColor = DisabledBackColor;
        public static readonly Color DisabledCommandForeColor = DisabledForeColor;
        public static readonly Color DisabledBlockBackColor = DisabledBackColor;
        public static readonly Color DisabledBlockForeColor = DisabledForeColor;

        /// <summary>
        /// The debugger's marks: the current line, and the lines it reports on (back, fore).
        /// </summary>
        public static readonly Color CFLeft = Color.LightGreen;
        public static readonly Color CFRight = Color.Black;

        public static readonly Color CommandNotAssignedColor = Color.MistyRose;
        public static readonly Color CommandNotAssignedForeColor = Color.DarkRed;

        public static readonly Color MarkerColor = Color.LightSteelBlue;
        public static readonly Color MarkerTextColor = Color.Black;
    }
}

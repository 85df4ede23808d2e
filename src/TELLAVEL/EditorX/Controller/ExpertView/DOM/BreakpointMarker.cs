using App.Editor.Sections;
using TELLAVEL.EditorX.Controller;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// A mark on a line of the document: a breakpoint, a snap point or the debugger's current
    /// line, told apart by Kind. It stays on its line while lines are added or removed above it.
    /// </summary>
    internal class BreakpointMarker
    {
        private readonly WordLocation location;
        private readonly TextAnchor anchor;

        public BreakpointMarker(TextBuffer document, WordLocation location)
        {
            this.location = location;
            if (location.Y >= 0 && location.Y < document.GetLineCount())
            {
                TextSection line = document.GetLine(location.Y);
                anchor = line.CreateAnchor(System.Math.Max(0, System.Math.Min(location.X, line.GetLength())));
                // Text inserted at the mark, as a new line above it, takes the mark along.
                anchor.SetMovementType(AnchorMovementType.AfterInsertion);
            }
        }

        public string Kind { get; set; }

        /// <summary>
        /// The line the mark is on now; the line it was made on once its text is gone.
        /// </summary>
        public int GetLine()
        {
            return anchor == null || anchor.IsDeleted ? location.Y : anchor.GetLocation().Y;
        }
    }

    internal delegate void MarkerEventHandler(object sender, MarkerEventArgs e);

    internal class MarkerEventArgs : System.EventArgs
    {
        private readonly BreakpointMarker marker;

        public MarkerEventArgs(BreakpointMarker marker)
        {
            this.marker = marker;
        }

        public BreakpointMarker GetMarker() => marker;
    }
}

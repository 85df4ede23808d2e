/*
 * Keeps a document's breakpoint markers in the order they were added and raises BreakpointAdded or
 * BreakpointRemoved as they change; HasBreakpoint asks each marker for its current line.
 */
using System.Collections.Generic;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The breakpoints, snap points and debug-line marks of a document.
    /// </summary>
    internal class BreakpointManager
    {
        private readonly List<BreakpointMarker> breakpoints = new List<BreakpointMarker>();

        public BreakpointManager(TextBuffer document, LineManager lines)
        {
        }

        public event MarkerEventHandler BreakpointAdded;

        public event MarkerEventHandler BreakpointRemoved;

        /// <summary>
        /// Hands out the list itself, so changes made through it raise neither event.
        /// </summary>
        public List<BreakpointMarker> GetBreakpoints() => breakpoints;

        public void AddBreakpoint(BreakpointMarker marker)
        {
            // Nothing stops a marker from being added twice; it is then held twice.
            breakpoints.Add(marker);
            BreakpointAdded?.Invoke(this, new MarkerEventArgs(marker));
        }

        public void RemoveBreakpoint(BreakpointMarker marker)
        {
            // Removing a marker that is not held raises nothing.
            if (breakpoints.Remove(marker))
            {
                BreakpointRemoved?.Invoke(this, new MarkerEventArgs(marker));
            }
        }

        public bool HasBreakpoint(int line)
        {
            return breakpoints.Exists(b => b.GetLine() == line);
        }
    }
}

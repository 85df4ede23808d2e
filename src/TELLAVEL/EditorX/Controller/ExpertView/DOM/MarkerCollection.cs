using System;
using System.Collections.Generic;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// The text markers of a document. Markers follow the edits: text inserted before a marker
    /// moves it, text inserted inside it widens it, removed text shrinks it, and a marker whose
    /// text is removed completely goes.
    /// </summary>
    internal class MarkerCollection
    {
        private readonly List<TextMarker> markers = new List<TextMarker>();

        public MarkerCollection(TextBuffer document)
        {
        }

        public IList<TextMarker> GetMarkers() => markers.AsReadOnly();

        public void AddMarker(TextMarker marker) => markers.Add(marker);

        public void RemoveMarker(TextMarker marker) => markers.Remove(marker);

        public void RemoveAll(Predicate<TextMarker> match) => markers.RemoveAll(match);

        /// <summary>
        /// The markers whose range holds offset (its end included).
        /// </summary>
        public List<TextMarker> GetMarkersForOffset(int offset)
        {
            return markers.FindAll(m => m.Offset <= offset && offset <= m.Offset + m.Length);
        }

        /// <summary>
        /// The markers that overlap the length characters at offset.
        /// </summary>
        public List<TextMarker> GetMarkersInRange(int offset, int length)
        {
            return markers.FindAll(m => m.Offset <= offset + length && offset <= m.Offset + m.Length);
        }

        /// <summary>
        /// Moves the markers after removed characters were replaced by inserted ones at offset.
        /// </summary>
        internal void OnTextChanged(int offset, int removed, int inserted)
        {
            for (int i = markers.Count - 1; i >= 0; i--)
            {
                var marker = markers[i];
                int start = marker.Offset;
                int end = start + marker.Length;
                if (removed > 0)
                {
                    start = Shrink(start, offset, removed);
                    end = Shrink(end, offset, removed);
                    if (end == start && marker.Length > 0)
                    {
                        markers.RemoveAt(i);
                        continue;
                    }
                }

                if (start >= offset)
                {
                    start += inserted;
                }

                if (end > offset)
                {
                    end += inserted;
                }

                marker.Offset = start;
                marker.Length = end - start;
            }
        }

        private static int Shrink(int position, int offset, int removed)
        {
            if (position <= offset)
            {
                return position;
            }

            return position >= offset + removed ? position - removed : offset;
        }
    }
}

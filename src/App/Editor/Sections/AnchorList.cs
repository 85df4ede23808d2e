/*
 * Keeps a line's anchors in a private list in insertion order. Add appends without checking for
 * duplicates, Remove drops the first equal entry, and enumeration walks the list in order.
 */
using System.Collections;
using System.Collections.Generic;

namespace App.Editor.Sections
{
    /// <summary>
    /// The anchors of one line.
    /// </summary>
    internal sealed class AnchorList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public void Add(T item) => items.Add(item);

        public bool Remove(T item) => items.Remove(item);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

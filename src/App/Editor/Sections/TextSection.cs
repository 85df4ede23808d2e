/*
 * Keeps a line's position state, lengths, styled spans and a lazily created anchor list.
 * OnTextRemoved, OnTextInserted, MergeFrom and SplitTo rebase or delete anchors as the text
 * changes, and each of them clears Modified. Detach invalidates the state and deletes every
 * anchor, recording each deletion in the given change. SpanAt and GetStyleAt find a span by adding
 * up span lengths from the line's start.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace App.Editor.Sections
{
    /// <summary>
    /// Holds one line of text: its length with and without its delimiter, its styled runs and its
    /// anchors. Anchor offsets are relative to the section and are kept in step as text is
    /// inserted, removed, merged or split.
    /// </summary>
    internal sealed class TextSection : ISection
    {
        /// <summary>
        /// IsEmpty reports false only while this state is valid, and Detach resets it to
        /// SectionState.Empty.
        /// </summary>
        internal SectionState state;
        /// <summary>
        /// totalLength includes the delimiter and GetLength subtracts it: for "abc\r\n", 5 - 2 = 3.
        /// </summary>
        private int totalLength;
        private int delimiterLength;
        private List<TextSpan> spans;
        private ImmutableStack openSpans;
        private bool modified;
        private bool detached;
        /// <summary>
        /// The list is created by the first AddAnchor and set to null by Detach or by a MergeFrom
        /// into another section, so every loop checks for null first.
        /// </summary>
        private AnchorList<TextAnchor> anchors;

        /// <summary>
        /// Setting true also clears Detached, while setting false leaves Detached as it is.
        /// </summary>
        public bool Modified
        {
            get => modified;
            set
            {
                modified = value;
                if (value)
                {
                    detached = false;
                }
            }
        }

        public bool Detached
        {
            get => detached;
            set => detached = value;
        }

        /// <summary>
        /// For spans of length 3 and 4, offset 5 falls in the second span because 3 &lt;= 5 &lt; 7.
        /// Offsets at or past the total give null.
        /// </summary>
        public TextSpan SpanAt(int offset)
        {
            var position = 0;
            foreach (var span in spans)
            {
                if (offset < position + span.GetLength())
                {
                    return span;
                }

                position += span.GetLength();
            }

            return null;
        }

        /// <summary>
        /// True when the state is invalid, not when the line has no text.
        /// </summary>
        public bool IsEmpty => !state.IsValid();

        public int GetLineNumber() => state.GetLineNumber();

        public int GetOffset() => state.GetOffset();

        public int GetLength() => totalLength - delimiterLength;

        /// <summary>
        /// Offset and Length are read-only through the interface, and their setters throw
        /// NotSupportedException.
        /// </summary>
        int ISection.Offset
        {
            get => GetOffset();
            set => throw new System.NotSupportedException();
        }

        int ISection.Length
        {
            get => GetLength();
            set => throw new System.NotSupportedException();
        }

        public int TotalLength
        {
            get => totalLength;
            internal set => totalLength = value;
        }

        public int DelimiterLength
        {
            get => delimiterLength;
            internal set => delimiterLength = value;
        }

        public List<TextSpan> Spans
        {
            get => spans;
            set => spans = value;
        }

        /// <summary>
        /// Uses the same walk as SpanAt, but gives a default black style when Spans is null or the
        /// offset is past the last span.
        /// </summary>
        public TextStyles.TextStyle GetStyleAt(int offset)
        {
            if (Spans != null)
            {
                var position = 0;
                foreach (var span in Spans)
                {
                    if (offset < position + span.GetLength())
                    {
                        return span.GetStyle();
                    }

                    position += span.GetLength();
                }
            }

            return new TextStyles.TextStyle(System.Drawing.Color.Black, false, false);
        }

        public ImmutableStack OpenSpans
        {
            get => openSpans;
            set => openSpans = value;
        }

        /// <summary>
        /// Joins span texts in order. Unlike GetStyleAt, a null Spans throws here.
        /// </summary>
        public string GetText()
        {
            var text = string.Empty;
            foreach (var span in Spans)
            {
                text += span.GetText();
            }

            return text;
        }

        public override string ToString()
        {
            if (IsEmpty)
            {
                return "{-Invalid- length: " + GetLength() + " startOffset: " + delimiterLength + " endOffset: " + TotalLength + "}";
            }
            else
            {
                return "{Type: " + GetLineNumber() + " offset: " + GetOffset() + " length: " + GetLength() + " startOffset: " + delimiterLength + " endOffset: " + TotalLength + "}";
            }
        }

        /// <summary>
        /// Accepts offsets 0 through GetLength() inclusive, so an anchor may sit after the last
        /// character but never inside the delimiter.
        /// </summary>
        public TextAnchor CreateAnchor(int absolute)
        {
            if (absolute < 0 || absolute > GetLength())
            {
                throw new System.ArgumentOutOfRangeException("absolute");
            }

            var anchor = new TextAnchor(this, absolute);
            AddAnchor(anchor);
            return anchor;
        }

        private void AddAnchor(TextAnchor anchor)
        {
            if (anchors == null)
            {
                anchors = new AnchorList<TextAnchor>();
            }

            anchors.Add(anchor);
        }

        internal void Detach(ref EditChange change)
        {
            state = SectionState.Empty;
            if (anchors != null)
            {
                foreach (TextAnchor anchor in anchors)
                {
                    anchor.Delete(ref change);
                }

                anchors = null;
            }
        }

        internal void OnTextRemoved(ref EditChange change, int offset, int length)
        {
            // A zero-length removal returns before Modified is touched.
            if (length == 0)
            {
                return;
            }

            Modified = false;
            if (anchors != null)
            {
                System.Collections.Generic.List<TextAnchor> deleted = null;
                // Anchors strictly after offset and before offset+length are deleted, and those at
                // or past the range end shift back by length. For a removal of 3 at offset 2, an
                // anchor at 4 is deleted, one at 7 becomes 4, and one at 2 stays.
                foreach (TextAnchor anchor in anchors)
                {
                    if (anchor.GetOffset() > offset)
                    {
                        if (anchor.GetOffset() >= offset + length)
                        {
                            anchor.SetOffset(anchor.GetOffset() - length);
                        }
                        else
                        {
                            if (deleted == null)
                            {
                                deleted = new List<TextAnchor>();
                            }

                            anchor.Delete(ref change);
                            deleted.Add(anchor);
                        }
                    }
                }

                // Deleted anchors are removed after the loop rather than while it enumerates the
                // list.
                if (deleted != null)
                {
                    foreach (var anchor in deleted)
                    {
                        anchors.Remove(anchor);
                    }
                }
            }
        }

        internal void OnTextInserted(int offset, int length)
        {
            if (length == 0)
            {
                return;
            }

            Modified = false;
            if (anchors != null)
            {
                foreach (TextAnchor anchor in anchors)
                {
                    // An anchor exactly at the insertion offset stays put if its movement type is
                    // BeforeInsertion and moves otherwise. For an insertion of 2 at offset 5, a
                    // BeforeInsertion anchor at 5 stays and any other anchor at 5 becomes 7.
                    if (anchor.GetMovementType() == AnchorMovementType.BeforeInsertion ? anchor.GetOffset() > offset : anchor.GetOffset() >= offset)
                    {
                        anchor.SetOffset(anchor.GetOffset() + length);
                    }
                }
            }
        }

        /// <summary>
        /// Moves all of other's anchors here and adds offsetShift to each offset. Nulling
        /// other.anchors leaves each anchor in one section's list only.
        /// </summary>
        internal void MergeFrom(TextSection other, int offsetShift)
        {
            Modified = false;
            if (other.anchors != null)
            {
                foreach (TextAnchor anchor in other.anchors)
                {
                    anchor.SetSection(this);
                    AddAnchor(anchor);
                    anchor.SetOffset(anchor.GetOffset() + offsetShift);
                }

                other.anchors = null;
            }
        }

        /// <summary>
        /// Uses the current GetLength as the split point and moves anchors past it to target,
        /// rebased to target's start. An anchor exactly at the split point moves unless it is
        /// BeforeInsertion. With a length of 4, an anchor at 6 becomes 2 in target.
        /// </summary>
        internal void SplitTo(TextSection target)
        {
            Modified = false;
            if (anchors != null)
            {
                System.Collections.Generic.List<TextAnchor> moved = null;
                foreach (TextAnchor anchor in anchors)
                {
                    if (anchor.GetMovementType() == AnchorMovementType.BeforeInsertion ? anchor.GetOffset() > GetLength() : anchor.GetOffset() >= GetLength())
                    {
                        anchor.SetSection(target);
                        target.AddAnchor(anchor);
                        anchor.SetOffset(anchor.GetOffset() - GetLength());
                        if (moved == null)
                        {
                            moved = new System.Collections.Generic.List<TextAnchor>();
                        }

                        moved.Add(anchor);
                    }
                }

                // Moved anchors leave this list only after enumeration, and GetLength is
                // unaffected by the moves, so every anchor is tested against the same split point.
                if (moved != null)
                {
                    foreach (var anchor in moved)
                    {
                        anchors.Remove(anchor);
                    }
                }
            }
        }
    }
}

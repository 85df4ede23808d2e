/*
 * Tests of the expert view's TextBuffer. They cover how inserts and deletes keep line offsets, how
 * offsets and column/line locations convert into each other, and how anchors, text markers and
 * breakpoints move with edits. They also cover undo and redo, including a group undone as one
 * step, and the failure of a removal with undo enabled and of a highlighter lookup.
 */
using System;
using System.Linq;
using System.Drawing;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Undo is off unless asked for: the undo entry of a removal needs the licence.
        /// </summary>
        private static TextBuffer Document(string text, bool undo = false)
        {
            var document = new TextBuffer();
            document.SetTextContent(text);
            // Enabled is set after SetTextContent, so the initial text is never an undo step.
            document.GetUndoStack().Enabled = undo;
            return document;
        }

        [Fact]
        public void EditsAcrossLinesKeepLinesAndOffsets()
        {
            var document = Document("ab\r\ncd");
            document.InsertString(1, "X\nY");
            Assert.Equal("aX\nYb\r\ncd", document.GetText());
            Assert.Equal(3, document.GetLineCount());
            Assert.Equal(new[] { 0, 3, 7 }, new[] { 0, 1, 2 }.Select(i => document.GetLine(i).GetOffset()));
            Assert.Equal(new[] { 2, 2, 2 }, new[] { 0, 1, 2 }.Select(i => document.GetLine(i).GetLength()));
            Assert.Equal(4, document.GetLine(1).TotalLength);

            document.Delete(1, 4);
            Assert.Equal("a\r\ncd", document.GetText());
            Assert.Equal(2, document.GetLineCount());
            Assert.Equal(3, document.GetLine(1).GetOffset());
            Assert.Equal(1, document.GetLineByPosition(4));
        }

        [Fact]
        public void OffsetsAndLocationsConvertBothWays()
        {
            var document = Document("one\ntwo\n");
            // Locations are (column, line). Offset 6 is the second o of "two". Offset 8, after the
            // final "\n", is column 0 of an empty third line.
            Assert.Equal(new WordLocation(2, 1), document.OffsetToLocation(6));
            Assert.Equal(new WordLocation(0, 2), document.OffsetToLocation(8));
            Assert.Equal(6, document.GetOffsetFromWordLocation(new WordLocation(2, 1)));
            // Column 9 is past the end of "two" (offset 4, length 3), so the offset is clamped to
            // the line end, 7.
            Assert.Equal(7, document.GetOffsetFromWordLocation(new WordLocation(9, 1)));
        }

        [Fact]
        public void AnchorMovesWithEditsBeforeIt()
        {
            var document = Document("first\nsecond");
            // Column 3 of "second", which is offset 9.
            var anchor = document.GetLine(1).CreateAnchor(3);
            document.InsertString(6, ">>");
            Assert.Equal(new WordLocation(5, 1), anchor.GetLocation());
            document.InsertString(0, "zero\n");
            Assert.Equal(new WordLocation(5, 2), anchor.GetLocation());
            document.Delete(0, 11);
            Assert.Equal(new WordLocation(5, 0), anchor.GetLocation());
            // The deleted range 0 to 6 covers column 5, so the anchor is marked deleted rather
            // than moved.
            document.Delete(0, 6);
            Assert.True(anchor.IsDeleted);
        }

        [Fact]
        public void MarkersAndBreakpointsAreAddedFoundAndRemoved()
        {
            var document = Document("a = 1\nb = 2\nc = 3");
            // Covers offsets 6 to 10, which is "b = 2". After the one-character insert it covers 7
            // to 11, so offset 8 hits it and offset 2 does not.
            var marker = new TextMarker(6, 5, TextMarkerType.WaveLine, Color.Red, "tip");
            document.GetTextMarkers().AddMarker(marker);
            document.InsertString(0, "x");
            Assert.Same(marker, Assert.Single(document.GetTextMarkers().GetMarkersForOffset(8)));
            Assert.Empty(document.GetTextMarkers().GetMarkersForOffset(2));
            document.GetTextMarkers().RemoveMarker(marker);
            Assert.Empty(document.GetTextMarkers().GetMarkersInRange(0, document.GetTextLength()));

            var breakpoints = document.GetBreakpointManager();
            BreakpointMarker added = null;
            breakpoints.BreakpointAdded += (s, e) => added = e.GetMarker();
            var breakpoint = new BreakpointMarker(document, new WordLocation(0, 0)) { Kind = "break" };
            breakpoints.AddBreakpoint(breakpoint);
            Assert.Same(breakpoint, added);
            document.InsertString(0, "new line\n");
            Assert.True(breakpoints.HasBreakpoint(1));
            Assert.False(breakpoints.HasBreakpoint(0));
            breakpoints.RemoveBreakpoint(breakpoint);
            Assert.Empty(breakpoints.GetBreakpoints());
        }

        [Fact]
        public void EditIsUndoneAndRedoneAndAGroupAsOneStep()
        {
            var document = Document("line", undo: true);
            var undo = document.GetUndoStack();
            document.InsertString(4, "!");
            // The two inserts inside the group form one undo step, separate from the "!" insert.
            undo.BeginGroup();
            document.InsertString(0, "a\n");
            document.InsertString(0, "b");
            undo.EndGroup();
            Assert.Equal("ba\nline!", document.GetText());

            // A single Undo reverts the whole group, leaving one line.
            undo.Undo();
            Assert.Equal("line!", document.GetText());
            Assert.Equal(1, document.GetLineCount());
            undo.Redo();
            Assert.Equal("ba\nline!", document.GetText());
            Assert.Equal(3, document.GetLine(1).GetOffset());
            undo.Undo();
            undo.Undo();
            Assert.Equal("line", document.GetText());
            Assert.False(undo.CanUndo());
            Assert.True(undo.CanRedo());
        }

        /// <summary>
        /// Without a licence installed, a delete with undo enabled fails while a type initializes.
        /// The text is left unchanged, and the highlighter lookup fails the same way.
        /// </summary>
        [Fact]
        public void RemovalWithUndoAndHighlightingNeedTheLicence()
        {
            var document = Document("text", undo: true);
            Assert.Throws<TypeInitializationException>(() => document.Delete(0, 1));
            Assert.Equal("text", document.GetText());
            Assert.Throws<TypeInitializationException>(() => HighlightingManager.FindHighlighter("§13436"));
        }
    }
}

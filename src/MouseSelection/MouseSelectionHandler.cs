/*
 * Turns mouse events on the editor control into caret moves, word and line selections,
 * drag-and-drop of selected text, and info tips. AttachEvents wires the handlers. OnMouseDown
 * places the caret, keeps a selection that was pressed on, or selects a word on a double click.
 * OnMouseMove then either extends the selection through DragSelectLines or starts a drag once the
 * pointer leaves a selection that was pressed on, and OnMouseUp and OnMouseLeave reset the press
 * state. The handlers share the private press fields and the selection manager's
 * mouseState.fMouseCaretMode, so a change to one handler's flags affects the others.
 */
namespace MouseSelection
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using TELLAVEL.EditorX.Controller;
	using TELLAVEL.EditorX.Controller.ExpertView.DOM;
	using App.Editor.Sections;
			using ExpertEditor;

	/// <summary>
	/// This class is used to process mouse input to the expert editor
	/// control.
	/// </summary>
	internal class MouseSelectionHandler
	{
		/// <summary>
		/// Every caret, selection and view call goes through this control; the handler keeps no
		/// text of its own.
		/// </summary>
		private ExpertEditorControl editor;

		/// <summary>
		/// Set by OnDoubleClick; the next OnMouseDown consumes it and returns early, unless a mouse
		/// move clears it first.
		/// </summary>
		private bool fPretendWindowFocused;
		/// <summary>
		/// Set just before DoDragDrop starts; while true, click, double-click and mouse-down
		/// handlers return at once, and the first following mouse move clears it.
		/// </summary>
		private bool fIsMouseDragDown;

		/// <summary>
		/// The button of the last press inside the text region; it picks the left-button or
		/// right-button path in OnMouseDown.
		/// </summary>
		private MouseButtons fMouseButton;


		/// <summary>
		/// When true, the mouse went down inside the current selection.
		/// </summary>
		private bool fMouseDownOnSelection;

		/// <summary>
		/// (-1, -1) marks that no press point is recorded.
		/// </summary>
		private static readonly Point kInvalidPoint = new Point(-1, -1);

		/// <summary>
		/// Point of the press inside the text region; the drag threshold in OnMouseMove is measured
		/// from it, and up or leave resets it.
		/// </summary>
		private Point fMouseDownPoint;

		/// <summary>
		/// Point of the last press; a press with Clicks == 2 counts as a double click only within
		/// DoubleClickSize of it.
		/// </summary>
		private Point fDoubleClickPoint;

		/// <summary>
		/// True from a press inside the text region until mouse up or leave; drag-selecting in
		/// OnMouseMove requires it.
		/// </summary>
		private bool fMouseDown;

        /// <summary>
        /// Bounds of the word picked by a double click, Empty when none; while set, DragSelectLines
        /// keeps that whole word selected.
        /// </summary>
        private WordLocation fDoubleClickStartWord;
        private WordLocation fDoubleClickEndWord;


		/// <summary>
		/// Stores the editor and starts with no press point and no double-clicked word; no events
		/// arrive until AttachEvents is called.
		/// </summary>
		public MouseSelectionHandler(ExpertEditorControl editorX)
		{
			// Store the reference to the parent editor control
			editor = editorX;

			fMouseDownPoint = kInvalidPoint;
			fDoubleClickPoint = kInvalidPoint;

            fDoubleClickStartWord = WordLocation.Empty;
            fDoubleClickEndWord = WordLocation.Empty;
		}


		/// <summary>
		/// Call once per handler: each call adds another copy of every handler, so each event would
		/// then be processed twice.
		/// </summary>
		public void AttachEvents()
		{
			// Add the mouse event listeners to the editor control
			//
			editor.Click += OnMouseClick;
			editor.MouseMove += OnMouseMove;
			editor.MouseDown += OnMouseDown;
			editor.DoubleClick += OnDoubleClick;
			editor.MouseLeave += OnMouseLeave;
			editor.MouseUp += OnMouseUp;

			// Add the focus event listeners to the editor control
			//
			editor.LostFocus += OnLostFocus;

			// Attach to control events so that we can show info tips
			//
			editor.Clicked += new ClickHandler(OnEditorInfoQuery);
		}


		/// <summary>
		/// Scans forward on the line holding offset and returns the first offset of stopChar, or
		/// the line end if it is absent; e.g. a line at 10 of length 7 holding s="ab"; searched
		/// from 13 for a quote gives 15, and without one gives 17.
		/// </summary>
		private int FindCharOnLine(TextBuffer text, int offset, char stopChar)
		{
			TextSection line = text.GetChunkForOffset(offset);

			int maxOffset = line.GetOffset() + line.GetLength();

			while((offset < maxOffset) && (text.GetCharAt(offset) != stopChar))
			{
				offset++;
			}

			return offset;
		}


		/// <summary>
		/// WinForms raises this after the second MouseDown, so setting the flag makes the next
		/// press (a third click) be ignored unless the mouse moves first.
		/// </summary>
		private void OnDoubleClick(object sender, System.EventArgs e)
		{
			if(fIsMouseDragDown)
			{
				// If we're dragging then we don't care about
				// double clicks - however we do get the
				// event when doing drags - so
				// just ignore it
				//
				return;
			}

			editor.GetSelectionManager().mouseState.fMouseCaretMode = MouseCaretMode.SelectLines;
			fPretendWindowFocused = true;
		}

		/// <summary>
		/// Defers CheckFocus through BeginInvoke so it runs after this event returns, when the
		/// focus change has taken effect.
		/// </summary>
		private void OnLostFocus(object sender, System.EventArgs e)
		{
			{
				MethodInvoker mi = new MethodInvoker(CheckFocus);

				editor.BeginInvoke(mi);
			}
		}

		private void CheckFocus()
		{
			// Passes true when the editor lacks focus or the pointer is outside its client area,
			// and false only when both hold.
			editor.RestoreCursor(!editor.Focused || !editor.ClientRectangle.Contains(editor.PointToClient(Cursor.Position)));
		}


        /// <summary>
        /// A cancelled request is left alone; otherwise the tip text is the first marker text found
        /// at the offset, with CR turned to LF, and when no marker has text the delayed tip is
        /// requested with no text set.
        /// </summary>
        private void OnEditorInfoQuery(object sender, CompletionRequestEventArgs e)
        {
            if (e.IsCancelled())
            {
                return;
            }

            e.ShowTipAfterDelay();

            List<TextMarker> markers = editor.Context.GetTextMarkers().GetMarkersForOffset(e.GetOffset());

            string text = null;

            foreach (TextMarker marker in markers)
            {
                if (marker.GetText() != null)
                {
                    text = marker.GetText().Replace(Constants.CR, Constants.LF);

                    e.SetInfoTip(text);

                    return;
                }
            }
        }


		private void OnMouseUp(object sender,
            MouseEventArgs e)
		{
			// fMouseDownOnSelection is left set here because WinForms raises Click after MouseUp,
			// and OnMouseClick still needs it.
			editor.GetSelectionManager().mouseState.fMouseCaretMode = MouseCaretMode.Normal;
 
			fMouseDown = false;
			fMouseDownPoint = kInvalidPoint;
		}


		private void OnMouseMove(object sender,
            MouseEventArgs e)
		{
			// Save away mouse point
			//
			editor.MouseLocation = e.Location;

			// Now check to see if we're drag selecting.
			//
			switch(editor.GetSelectionManager().mouseState.fMouseCaretMode)
			{
				// In AutoScroll mode every move extends the selection by lines and skips the rest,
				// including the drag threshold check.
				case MouseCaretMode.AutoScroll:
					DragSelectLines();
					return;
			}

			editor.RestoreCursor(false);

			// Ignore the first move after a drag/drop
			//
			if(fIsMouseDragDown)
			{
				// DoDragDrop blocks until the drop ends, so this is the first move after it;
				// clearing the flag re-enables the press handlers.
				fIsMouseDragDown = false;
				return;
			}

			// Any move cancels the skipping of the next press set by OnDoubleClick.
			fPretendWindowFocused = false;

			// Save away mouse point
			//
			editor.MouseLocation = new Point(e.X, e.Y);

			// A press on the selection never drag-selects; it starts drag-and-drop once the
			// pointer moves half of DragSize from the press point, e.g. 2 pixels if DragSize were
			// 4 by 4.
			if(fMouseDownOnSelection)
			{
				if (Math.Abs(fMouseDownPoint.X - e.X) >= SystemInformation.DragSize.Width / 2 ||
					Math.Abs(fMouseDownPoint.Y - e.Y) >= SystemInformation.DragSize.Height / 2)
				{
					// Cleared first so a single press starts at most one drag.
					fMouseDownOnSelection = false;
					ISelection selection = editor.GetSelectionManager().GetSelection(editor.GetCaret().GetPosition());

					if(selection != null)
					{
						string text = selection.SelectedText;
						// For copy-only selections Move is not offered, so a drop cannot remove
						// the source text.
						bool copyOnly = ExpertTooltip.IsCopyOnlySelection(editor.Context, selection);

						if((text != null) && (text.Length > 0))
						{
							System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();

							// The text goes in as Unicode text and the ISelection object as a
							// second format, so a target can take either.
							dataObject.SetData(DataFormats.UnicodeText, true, text);
							dataObject.SetData(selection);

							// Set before DoDragDrop so press and click events that arrive around
							// the drag are ignored.
							fIsMouseDragDown = true;

							editor.DoDragDrop(dataObject, copyOnly ? (DragDropEffects.Scroll | DragDropEffects.Copy) : (DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move));
						}
					}
				}

				return;
			}

			// Extends the selection only while the left button is held after a press inside the
			// text region in SelectLines mode.
			if((e.Button == MouseButtons.Left) && fMouseDown && editor.GetSelectionManager().mouseState.fMouseCaretMode == MouseCaretMode.SelectLines)
			{
				DragSelectLines();
			}
		}


		private void OnMouseClick(object sender, System.EventArgs e)
		{
			Point mousePoint = editor.MouseLocation;


			if(fIsMouseDragDown)
			{
				return;
			}


			// Reached when a press on the selection ended without a drag: the selection collapses
			// and the caret goes to the click point.
			if(fMouseDownOnSelection)
			{
				//
				// Positioning the caret causes a scroll if the line
				// is out of view. To avoid this, we check whether the
				// point is in the text region
				//
				Rectangle textRegion = editor.GetEditorView().GetTextRegion();

				if(textRegion.Contains(mousePoint.X, mousePoint.Y))
				{
					editor.GetSelectionManager().ClearSelection();

					// Hit-testing takes coordinates relative to the text region, so its origin is
					// subtracted.
					WordLocation wordLocation = editor.GetEditorView().GetWordLocationAt(mousePoint.X - editor.GetEditorView().GetTextRegion().X, mousePoint.Y - editor.GetEditorView().GetTextRegion().Y);

					editor.GetCaret().SetPosition(wordLocation);
					editor.MoveCursorRight();
				}
			}
		}
        


		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			editor.MouseLocation = e.Location;

			Point mousePoint = e.Location;

			// Now check wheter we're dragging, and if a
			// drag/drop operation is underway, or just a single
			// click down to be processed
			//
			if(fIsMouseDragDown)
			{
				// Means we're in drag/drop mode, so we ignore these
				// events
				//
				return;
			}


			if(fPretendWindowFocused)
			{
				fPretendWindowFocused = false;

				// Means we've had two clicks, so ignore this
				// one, the focus was set on the first
				//
				return;
			}


			Rectangle textRegion = editor.GetEditorView().GetTextRegion();

			// Presses outside the text region change no caret or selection; they only focus the
			// editor below.
			if(textRegion.Contains(mousePoint.X, mousePoint.Y))
			{
				fMouseDown = true;
				// SelectLines mode lets moves with the button held extend the selection from here.
				editor.GetSelectionManager().mouseState.fMouseCaretMode = MouseCaretMode.SelectLines;
				fMouseButton = e.Button;

				// Check for a double click using the system metrics
				//
				if(fMouseButton == MouseButtons.Left && 
					e.Clicks == 2)
				{
					// Compares with the previous press; e.g. with a DoubleClickSize of 4 by 4,
					// presses at (100,50) then (103,52) give dx 3 and dy 2 and select a word,
					// while (106,50) gives dx 6 and is handled as a new single press.
					int dx = Math.Abs(fDoubleClickPoint.X - e.X);
					int dy = Math.Abs(fDoubleClickPoint.Y - e.Y);

					if((dx <= System.Windows.Forms.SystemInformation.DoubleClickSize.Width) 
						&& (dy <= System.Windows.Forms.SystemInformation.DoubleClickSize.Height))
					{
						// Is Double click, so select the word
						//
						DragSelectWords();

						fDoubleClickPoint = new Point(e.X, e.Y);

						// Only when the mode reads AutoScroll after DragSelectWords and both word
						// bounds are set are they written back to the first selection and then
						// cleared.
						if (editor.GetSelectionManager().mouseState.fMouseCaretMode == MouseCaretMode.AutoScroll &&
							fDoubleClickStartWord.IsEmpty == false &&
							fDoubleClickEndWord.IsEmpty == false &&
							editor.GetSelectionManager().GetSelections().Count > 0)
						{
							editor.GetSelectionManager().GetSelections()[0].StartPosition = fDoubleClickStartWord;
							editor.GetSelectionManager().GetSelections()[0].EndPosition = fDoubleClickEndWord;

							editor.GetSelectionManager().SetSelectionStart(fDoubleClickStartWord);

							fDoubleClickStartWord = WordLocation.Empty;
							fDoubleClickEndWord = WordLocation.Empty;
						}

						// Returning here skips the single-press path, which would forget the word
						// bounds that DragSelectLines needs.
						return;
					}
				}

				// A single press forgets the last double-clicked word, so later drags select
				// plainly from the caret.
				fDoubleClickStartWord = fDoubleClickEndWord = WordLocation.Empty;
				fDoubleClickPoint = fMouseDownPoint = new Point(e.X, e.Y);

				if(fMouseButton == MouseButtons.Left)
				{
					// Shift with the left button extends the selection to the press point instead
					// of moving the caret.
					if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
					{
						DragSelectLines();
					}
					else
					{
						WordLocation newLocation = editor.GetEditorView().GetWordLocationAt(mousePoint.X - editor.GetEditorView().GetTextRegion().X, mousePoint.Y - editor.GetEditorView().GetTextRegion().Y);

						fMouseDownOnSelection = false;

						int i = editor.Context.GetOffsetFromWordLocation(newLocation);

						// A press inside an existing selection keeps it, so a later move can drag
						// it or a click can collapse it.
						if (editor.GetSelectionManager().HasSelection() &&
							editor.GetSelectionManager().IsOffsetSelected(i))
						{
							fMouseDownOnSelection = true;  
						}
						else
						{
							editor.GetSelectionManager().ClearSelection();

							// The caret moves only when Y lies strictly between 0 and the text
							// region height; otherwise the selection is cleared and the caret
							// stays.
							if (mousePoint.Y > 0 && 
								mousePoint.Y < editor.GetEditorView().GetTextRegion().Height)
							{
								WordLocation wordLocation = default(WordLocation);

								wordLocation.Y = Math.Min(editor.Context.GetLineCount() - 1, newLocation.Y);
								wordLocation.X = newLocation.X;

								editor.GetCaret().SetPosition(wordLocation);
								editor.MoveCursorRight();
							}
						}
					}
				}
				else if(fMouseButton == MouseButtons.Right)
				{
					WordLocation newLocation = editor.GetEditorView().GetWordLocationAt(
						mousePoint.X - editor.GetEditorView().GetTextRegion().X, mousePoint.Y - editor.GetEditorView().GetTextRegion().Y);

					int newLocationOffset = editor.Context.GetOffsetFromWordLocation(newLocation);

					// A right press inside the selection keeps it; anywhere else it clears it and
					// places the caret as the left button does.
					if(!editor.GetSelectionManager().HasSelection() || !editor.GetSelectionManager().IsOffsetSelected(newLocationOffset))
					{
						editor.GetSelectionManager().ClearSelection();

						if(mousePoint.Y > 0 && mousePoint.Y < editor.GetEditorView().GetTextRegion().Height)
						{
							WordLocation wordLocation = default(WordLocation);

							wordLocation.Y = Math.Min(editor.Context.GetLineCount() - 1, newLocation.Y);
							wordLocation.X = newLocation.X;

							editor.GetCaret().SetPosition(wordLocation);
							editor.MoveCursorRight();
						}
					}
				}
			}

			// Every press not ignored above ends by focusing the editor, including presses outside
			// the text region.
			editor.Focus();
		}


        private bool IsIdentifierPartChar(char c)
        {
            // Unicode letters and digits and the underscore count: 'a', '7' and '_' do, '.' and '
            // ' do not.
            return char.IsLetterOrDigit(c) || c == '_';
        }


        /// <summary>
        /// Gets the offset for a word start
        /// </summary>
        private int GetWordStartOffset(TextBuffer text, int offset)
        {
            // Four cases, shown on a line at 0 holding "foo  bar": inside spaces (offset 4) it
            // backs up to 3; on a word char or a space after one (offset 6 or 3) it backs to the
            // word start, 5 or 0; after punctuation it steps back one; otherwise it returns offset
            // unchanged.
            TextSection line = text.GetChunkForOffset(offset);
       
            if((offset > 0) && Char.IsWhiteSpace(text.GetCharAt(offset - 1)) && Char.IsWhiteSpace(text.GetCharAt(offset)))
            {
                // Always allow progress backwards, and not stop at the ident char as this results
                // in an expansion of the selection instead of a contraction
                //
                while((offset > line.GetOffset()) && Char.IsWhiteSpace(text.GetCharAt(offset - 1)))
                {
                    offset--;
                }

                return offset;
            }


            if(IsIdentifierPartChar(text.GetCharAt(offset)) ||
                ((offset > 0) && Char.IsWhiteSpace(text.GetCharAt(offset)) && IsIdentifierPartChar(text.GetCharAt(offset - 1))))
            {
                while((offset > line.GetOffset()) && IsIdentifierPartChar(text.GetCharAt(offset - 1)))
                {
                    offset--;
                }

                return offset;
            }

            if((offset > 0) && !Char.IsWhiteSpace(text.GetCharAt(offset - 1)) && (IsIdentifierPartChar(text.GetCharAt(offset - 1)) == false))
            {
                return Math.Max(0, offset - 1);
            }

            return offset;
        }


        /// <summary>
        /// Gets the word end offset, including proceeding whitespace
        /// </summary>
        private int GetWordEndOffset(TextBuffer text, int offset)
        {
            TextSection line = text.GetChunkForOffset(offset);

            // An empty line has no char to inspect, so the offset is returned unchanged.
            if(line.GetLength() == 0)
            {
                return offset;
            }

            int maxOffset = line.GetOffset() + line.GetLength();

            // Clamps to the line's last char so the reads below stay on this line.
            offset = Math.Min(offset, maxOffset - 1);


            // On "foo  bar" at 0, offset 1 scans to 3, just past the word.
            if(IsIdentifierPartChar(text.GetCharAt(offset)))
            {
                // Simple forwards scan until the end of the identifier
                //
                while((offset < maxOffset) && IsIdentifierPartChar(text.GetCharAt(offset)))
                {
                    offset++;
                }

                return offset;
            }


            // Inside a run of spaces (offset 4) it skips to 5; at the first space after a word
            // (offset 3) it stays at 3, and on punctuation the end is one past it.
            if(Char.IsWhiteSpace(text.GetCharAt(offset)))
            {
                // Whitespace, so skip forwards until we get to a non-whitespace
                // char
                //
                if((offset > 0) && Char.IsWhiteSpace(text.GetCharAt(offset - 1)))
                {
                    while((offset < maxOffset) && Char.IsWhiteSpace(text.GetCharAt(offset)))
                    {
                        offset++;
                    }
                }

                return offset;
            }
            else
            {
                return Math.Max(0, offset + 1);
            }
        }


		private void OnMouseLeave(object sender, System.EventArgs e)
		{
			// The pointer has left the control, so the cursor state is checked at once instead of
			// deferred.
			CheckFocus();

			// Clearing the press state stops drag-selecting if the pointer returns with the button
			// up.
			fMouseDown = false;
			fMouseDownPoint = kInvalidPoint;
		}



        private void DragSelectLines()
        {
            Point p = editor.MouseLocation;

            // X is clamped to 0 so a pointer left of the text region hits the line start.
            WordLocation location = editor.GetEditorView().GetWordLocationAt(Math.Max(0, p.X - editor.GetEditorView().GetTextRegion().X), p.Y - editor.GetEditorView().GetTextRegion().Y);

            location = editor.GetCaret().ClampLocation(location);

            WordLocation caretLocation = editor.GetCaret().GetCurrentLocation();

            // Without AutoScroll, an unchanged location needs no work.
            if (caretLocation == location && editor.GetSelectionManager().mouseState.fMouseCaretMode != MouseCaretMode.AutoScroll)
            {
                return;
            }

            // In AutoScroll the caret snaps to a line start: above the selection start it goes to
            // the start of the pointer's line, otherwise to the start of the next line, so whole
            // lines are selected.
            if (editor.GetSelectionManager().mouseState.fMouseCaretMode == MouseCaretMode.AutoScroll)
            {
                if (location.Y < editor.GetSelectionManager().GetSelectionStart().Y)
                {
                    editor.GetCaret().SetPosition(new WordLocation(0, location.Y));
                }
                else
                {
                    editor.GetCaret().SetPosition(editor.GetSelectionManager().GetNextLineStart(location.Y));
                }
            }
            else
            {
                editor.GetCaret().SetPosition(location);
            }

            if((fDoubleClickStartWord.IsEmpty == false) &&
                editor.GetSelectionManager().GetSelections().Count > 0 &&
                editor.GetSelectionManager().mouseState.fMouseCaretMode == MouseCaretMode.SelectLines)
            {
                // The two word bounds are ordered by IsAtOrAfter, so the branches below do not depend
                // on the order in which they were stored.
                WordLocation startLocation = editor.GetSelectionManager().IsAtOrAfter(fDoubleClickStartWord, fDoubleClickEndWord) ? fDoubleClickEndWord : fDoubleClickStartWord;
                WordLocation endLocation = editor.GetSelectionManager().IsAtOrAfter(fDoubleClickStartWord, fDoubleClickEndWord) ? fDoubleClickStartWord : fDoubleClickEndWord;

                if(editor.GetSelectionManager().IsAtOrAfter(endLocation, location) &&
                    editor.GetSelectionManager().IsAtOrAfter(location, startLocation))
                {
                    // The current mouse position is inside the selection made from the double click,
                    // so we need to ensure that we preserve this selection, and ONLY extend the
                    // selection when the mouse moves outside of the word
                    //
                    editor.GetSelectionManager().ChangeSelection(startLocation, endLocation);
                }
                else if(editor.GetSelectionManager().IsAtOrAfter(endLocation, location))
                {
                    // The pointer is before the word: the start moves to the start of the word
                    // under the pointer and the end stays at the word end.
                    int i = editor.Context.GetOffsetFromWordLocation(location);

                    startLocation = editor.Context.OffsetToLocation(GetWordStartOffset(editor.Context, i));

                    editor.GetSelectionManager().ChangeSelection(startLocation, endLocation);
                }
                else
                {
                    // The pointer is past the word: the end extends to the end of the word under
                    // the pointer; e.g. on "foo  bar baz" with bar at 5..8, a drag to offset 10
                    // selects 5..12.
                    int i = editor.Context.GetOffsetFromWordLocation(location);

                    endLocation = editor.Context.OffsetToLocation(GetWordEndOffset(editor.Context, i));

                    editor.GetSelectionManager().ChangeSelection(startLocation, endLocation);
                }
            }
            else
            {
                // Without word bounds the selection runs from the caret as it was before this call
                // to its new position.
                editor.GetSelectionManager().ChangeSelection(caretLocation, editor.GetCaret().GetCurrentLocation());
            }

            editor.MoveCursorRight();
        }

        private void DragSelectWords()
        {
            // Works from the caret, which the first press placed, and uses the pointer only to
            // check it is in the text region.
            Point p = editor.MouseLocation;

            editor.GetSelectionManager().ClearSelection();

            if(editor.GetEditorView().GetTextRegion().Contains(p.X, p.Y))
            {
                if(editor.GetCaret().GetPosition() < editor.Context.GetTextLength())
                {
                    char c = editor.Context.GetCharAt(editor.GetCaret().GetPosition());

                    // A quote selects from it through the closing quote on the same line.
                    if(c == '"')
                    {
                        if(editor.GetCaret().GetPosition() < editor.Context.GetTextLength())
                        {
                            fDoubleClickStartWord = editor.GetCaret().GetCurrentLocation();

                            // E.g. s="ab"; at offset 10 with the caret on the quote at 12: the
                            // search from 13 finds 15, and i becomes 16, so 12..16 holds "ab" with
                            // its quotes.
                            int i = FindCharOnLine(editor.Context, editor.GetCaret().GetPosition() + 1, '"');

                            if(i > editor.GetCaret().GetPosition() && i < editor.Context.GetTextLength())
                            {
                                i++;
                            }

                            fDoubleClickEndWord = editor.Context.OffsetToLocation(i);
                        }
                    }
                    else
                    {
                        fDoubleClickStartWord = editor.Context.OffsetToLocation(GetWordStartOffset(editor.Context, editor.GetCaret().GetPosition()));
                        fDoubleClickEndWord = editor.Context.OffsetToLocation(GetWordEndOffset(editor.Context, editor.GetCaret().GetPosition()));
                    }

                    // The caret goes to the word end, the same end that DragSelectLines keeps
                    // while the pointer stays inside the word.
                    editor.GetCaret().SetPosition(fDoubleClickEndWord);

                    editor.GetSelectionManager().ChangeSelection(fDoubleClickStartWord, fDoubleClickEndWord);
                }


                // Writes the word bounds straight into the first selection and anchors the
                // selection start at the word start, so a drag that follows extends from this
                // word.
                if(editor.GetSelectionManager().GetSelections().Count > 0)
                {
                    ISelection firstSelection = editor.GetSelectionManager().GetSelections()[0];

                    firstSelection.StartPosition = fDoubleClickStartWord;
                    firstSelection.EndPosition = fDoubleClickEndWord;

                    editor.GetSelectionManager().SetSelectionStart(fDoubleClickStartWord);
                }

                editor.MoveCursorRight();
                editor.Refresh();
            }
        }
    }
}

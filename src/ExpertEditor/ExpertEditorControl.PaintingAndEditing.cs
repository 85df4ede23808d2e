/*
 * Paints the control and edits the text at the caret. Painting lays the visible side components
 * out left to right and gives the remaining width to the text view. The edit methods open a batch
 * update on the expert view only when none is already open, so a call made inside an outer batch
 * neither ends that batch nor repaints. Each edit then invalidates only the rows it changed,
 * computed from visible row, line height and scroll offset. When the caret leaves a line, that
 * line is re-parsed and validated and its error markers are refreshed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

using Automation.Core.Shared.Common;
using Automation.Core.TaskModel.CommandModel.ParameterModel;

using App.Editor.Sections;
using AppResources;
using EditorLibrary;

namespace ExpertEditor
{
	internal partial class ExpertEditorControl : Control
	{
		#region Events
		/// <summary>
		/// Lays out as it paints: each visible item is placed at the running x offset h, with v
		/// staying 0 so items span the full height. If an item's bounds change and the clip does
		/// not cover the item, a full Invalidate queues another pass so everything is drawn at the
		/// new positions. layoutChange records whether any bounds moved, so the scroll bars are
		/// recalculated only then.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{	
			// Draw all of the views in turn.
			
			int h = 0;
			int v = 0;				
			bool layoutChange = false;			
			
			System.Drawing.Graphics g = e.Graphics;
			System.Drawing.Rectangle clip = e.ClipRectangle;
			// True only when the clip is the whole client area; in that case no extra Invalidate
			// is needed, because the entire control is already being redrawn.
			bool fullInvalidate = (clip.X == 0) && (clip.Y == 0) && (clip.Width == base.Width) && (clip.Height == base.Height);
			
			g.TextRenderingHint = GetTextRenderer().GetRenderingHint();

			// Redraw the header segment.
			if (redrawnMargin != null) 
			{
				// The margin is painted before the empty-clip check, so it is drawn even when
				// there is no clip area.
				this.redrawnMargin.Paint(g, redrawnMargin.GetBounds());
			}

			// Don't bother redraw if no region in view.
			if ((clip.Width <= 0) || (clip.Height <= 0)) return;

			// Iterate through the left-hand components.
			foreach (var control in items) 
			{
				if (control.IsVisible) 
				{
					// Example: visible items of widths 20 and 30 get x = 0 and x = 20, and the
					// document area then starts at h = 50.
					Rectangle currentBounds = new Rectangle (h, v, control.Size.Width, Height - v);
					if (currentBounds != control.GetBounds()) 
					{
						// Check for current body change.
						if (!fullInvalidate && !clip.Contains(currentBounds))
							Invalidate();
						layoutChange = true;
						control.SetBounds (currentBounds);
					}
					// The width is read back from GetBounds after SetBounds, so h advances by the
					// width the component actually holds.
					h += control.GetBounds().Width;
					if (clip.IntersectsWith (currentBounds)) 
					{
						// Each item paints only the part of the clip that overlaps it, given in
						// control coordinates.
						currentBounds.Intersect (clip);
						if (!currentBounds.IsEmpty) 
							control.Paint (g, currentBounds);
					}
				}
			}

			// Need to redraw the document area.
			Rectangle documentBounds = new Rectangle (h, v, Width - h, Height - v);
			// The document takes whatever width the items leave. When its region changes, the
			// caret repaint is posted with BeginInvoke so that it runs after this paint, against
			// the new bounds.
			if (documentBounds != editorView.GetTextRegion()) 
			{
				layoutChange = true;
				editorView.SetBounds (documentBounds);
				BeginInvoke(new MethodInvoker(cursor.Repaint));
			}
			if (clip.IntersectsWith(documentBounds)) 
			{
				documentBounds.Intersect(clip);
				if (!documentBounds.IsEmpty) 
					editorView.Paint(g, documentBounds);
			}

			if (layoutChange) scrollPanel.UpdateScrollBars();					
			
			base.OnPaint(e);
		}
		#endregion

		#region Public Methods
		public void FocusEditor()
		{		
			// Only scrolls the caret into view; unlike MoveToLine it does not call Focus.
			scrollPanel.ScrollToCaret();	
		}//end method public FocusEditor


		public void MoveToLine(int line)
		{
			scrollPanel.ScrollRowIntoView(line);	
			scrollPanel.Focus();			
		}//end method public void MoveToLine
		

		/// <summary>
		/// Must be paired with EndBatchUpdate; the edit methods check IsInUpdate so that they never
		/// open a second batch.
		/// </summary>
		public void BeginBatchUpdate()
		{
			this.expertView.BeginUpdate();
		}


		public void EndBatchUpdate()
		{
			this.expertView.EndUpdate();
		}//end method public void EndBatchUpdate()

		private String MakeSpaces(int spaces)
		{
			return new string (' ', spaces);
		}


		/// <summary>
		/// Turns whitespace other than tab and newline into a plain space, so a carriage return
		/// becomes ' '. The selection removal and the insert share one undo group, so a single undo
		/// reverts both. If the caret is past the end of the line, spaces pad up to the caret.
		/// Example: line length 5, caret column 8, typing 'x' inserts "   x", which puts x at
		/// column 8.
		/// </summary>
		public void InsertChar(char c)
		{
			// When an outer batch is already open, this method neither begins nor ends one and
			// skips invalidation, leaving the repaint to the outer caller.
			bool dontStartUpdate = this.expertView.IsInUpdate;				
			if (!dontStartUpdate)
			{
				BeginBatchUpdate();
			}

			if (char.IsWhiteSpace (c) && c != '\t' && c != '\n') c = ' ';
			
			this.Context.GetUndoStack().BeginGroup();

			// A selection is replaced: the caret goes to its start and the selected text is
			// removed before typing.
			if (Context.GetOptions().GetMode() == ExpertModes.ModeNameEditMode && GetSelectionManager().GetSelectionsToReplace().Count > 0)
			{
				// The caret moves to the start of the first selection before the removal, so the
				// typed character lands where the selection began.
				GetCaret().SetPosition(GetSelectionManager().GetSelectionsToReplace()[0].StartPosition);
				GetSelectionManager().RemoveTextToReplace();
			}

			TextSection l = Context.GetLine (GetCaret().GetLine());

			int position = GetCaret().GetPosition();
			int columnNumber = GetCaret().GetColumn();

			if(c == System.Convert.ToChar('*'))
			{
				Automation.Core.Shared.Enums.BaseObjectsTypes lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.UNDEFINED;
				DetermineContextType(out lastBaseObject);
				if(lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTION_PARAMETER_STRING)
				{
					// x is where the current parameter value starts in the line's span text once a
					// ModuleLoader string has been removed from it.
					int x = ExpertTextParser.GetSpanText(Context, cursor.GetLine()).Replace(ModuleLoader.DecryptPayloadString(12488), "").IndexOf( this.GetCurrentParameterValue() );
					ExpertTextParser.GetSpanText(Context, cursor.GetLine()).Replace(ModuleLoader.DecryptPayloadString(12494), "").Substring(x, this.GetCurrentParameterValue().Length);

					// Accepts only caret column x+1 or x+length+1, the two ends of the value with
					// a one-column offset. Example: value "abc" at index 4 matches columns 5 and
					// 8.
					if((this.cursor.GetCurrentLocation().Column==(x+1))||(this.cursor.GetCurrentLocation().Column==(x+this.GetCurrentParameterValue().Length+1)))
					{
						string strValue;

						// The ModuleLoader string goes before the value at the start position and
						// after it at the end position.
						if(this.cursor.GetCurrentLocation().Column==(x+1))
							strValue = ModuleLoader.DecryptPayloadString(12500) + GetCurrentParameterValue();
						else
							strValue = GetCurrentParameterValue() + ModuleLoader.DecryptPayloadString(12506);
						
						TELLAVEL.EditorX.UI.Window window = new TELLAVEL.EditorX.UI.Window();
						// The indicator is set only when the suggestion list holds
						// string-parameter items, and the list is hidden before the indicator is
						// set.
						if (suggestionList.ObjectType() == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTION_PARAMETER_STRING)
						{
							window.GetCurrentWinStructure(GetExpertView().Task.Commands[GetCaret().GetLine()], false);
							suggestionList.Visible = false;
							window.SetWindowIndicator(GetExpertView().Task.Commands[GetCaret().GetLine()], strValue, false, suggestionList.commands.ToArray(), suggestionList.SelectedIndex, suggestionList.optionList, suggestionList.InsertionIndex());
						}
					}
				}
			}
			
			// Padding is added only when the caret is past the line end and the character is not a
			// newline; a newline there is inserted without padding.
			if(l.GetLength()< columnNumber && c !='\n')
				// Insert data using spaces.
				Context.InsertString(position,MakeSpaces(columnNumber-l.GetLength()) + c);
			
			else
				Context.InsertString(position,Convert.ToString(c));
			
			this.Context.GetUndoStack().EndGroup();
			
			// The column advances by one even after padding, because the caret column was already
			// the target column.
			GetCaret().SetColumn (GetCaret().GetColumn() + 1);
			
			if(!dontStartUpdate)
			{
				EndBatchUpdate();
				InvalidateCaretLine( GetCaret().GetLine(),GetCaret().GetColumn());
			}
		}


		/// <summary>
		/// Inserts each string at the caret and moves the caret to the end of what was inserted.
		/// Every element except the last gets "\n" appended in place, so the caller's array is
		/// changed. Example: {"a", "b"} inserts "a\n", then "b", leaving the caret after b on the
		/// next line.
		/// </summary>
		public void InsertLines(string[] rgch)
		{
			bool dontStartUpdate = this.expertView.IsInUpdate;				
			if (!dontStartUpdate)
			{
				BeginBatchUpdate();
			}

			try
			{
				// The wait cursor is set inside try, so finally restores it and closes the batch
				// even if an insert throws.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				
				for (int i = 0; i < rgch.Length; i++) 
				{
					// Each string takes a line of its own: all but the last end with a line break.
					if (i < rgch.Length - 1) rgch[i] = rgch[i] + "\n";
					// Despite its name, this holds the caret's character offset in the document,
					// not a line number.
					int lineBefore = Context.GetOffsetFromWordLocation(GetCaret().GetCurrentLocation());
					
					TextSection line = Context.GetLine (GetCaret().GetLine());
					
					if (line.GetLength() < GetCaret().GetColumn()) 
					{
						int nSpaces = GetCaret().GetColumn() - line.GetLength();
						Context.InsertString (lineBefore, MakeSpaces(nSpaces) + rgch[i]);
						// The caret moves past the padding plus the text: offset + nSpaces +
						// length, converted back to a location.
						GetCaret().SetPosition (Context.OffsetToLocation(lineBefore + (rgch[i].Length + nSpaces)));
					} 
					else 
					{
						Context.InsertString(lineBefore, rgch[i]);
						GetCaret().SetPosition (Context.OffsetToLocation(lineBefore + rgch[i].Length));
					}
					InvalidateCaretLine( GetCaret().GetLine(),GetCaret().GetColumn());
				}
			} 
			finally 
			{
				if(!dontStartUpdate)
				{				
					EndBatchUpdate();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}//end method public InsertLines (string[])

		
		/// <summary>
		/// Inserts one string at the caret, with padding when the caret is past the line end,
		/// inside an undo group and after removing any selection. If the caret ends on a different
		/// line, every row from the starting line down is invalidated, because the rows below
		/// shift; otherwise only the caret line is repainted.
		/// </summary>
		public void InsertText(string s)
		{
			bool dontStartUpdate = this.expertView.IsInUpdate;				
			if (!dontStartUpdate)
			{
				BeginBatchUpdate();
			}

			try 
			{
				this.Context.GetUndoStack().BeginGroup();

				if (Context.GetOptions().GetMode() == ExpertModes.ModeNameEditMode && GetSelectionManager().GetSelectionsToReplace().Count > 0)
				{
					GetCaret().SetPosition(GetSelectionManager().GetSelectionsToReplace()[0].StartPosition);
					GetSelectionManager().RemoveTextToReplace();
				}

				int posBefore = Context.GetOffsetFromWordLocation(GetCaret().GetCurrentLocation());
				int lineBefore = GetCaret().GetLine();
				TextSection line = Context.GetLine (GetCaret().GetLine());

				if (line.GetLength() < GetCaret().GetColumn()) 
				{
					int nSpaces = GetCaret().GetColumn() - line.GetLength();
					Context.InsertString (posBefore, MakeSpaces(nSpaces) + s);
					GetCaret().SetPosition (Context.OffsetToLocation(posBefore + s.Length + nSpaces));
				} 
				else 
				{
					Context.InsertString (posBefore , s);
					GetCaret().SetPosition (Context.OffsetToLocation(posBefore + s.Length));
				}
				this.Context.GetUndoStack().EndGroup();
				
				if(lineBefore != GetCaret().GetLine())
					InvalidateFromLine(lineBefore);
				else
					InvalidateCaretLine( GetCaret().GetLine(),GetCaret().GetColumn());
			} 
			finally 
			{
				if(!dontStartUpdate)
				{
					EndBatchUpdate();
				}
			}
		}//end method InsertText (string s)
		
		
		/// <summary>
		/// Replaces the character under the caret when the caret offset is before the line end
		/// (offset + length); otherwise it inserts. Example: a line at offset 100 with length 10
		/// has its last character replaced at caret offset 109, while offset 110 appends.
		/// </summary>
		public void OverwriteChar (char c)
		{
			bool dontStartUpdate = this.expertView.IsInUpdate;				
			if (!dontStartUpdate)
			{
				BeginBatchUpdate();
			}

			if (Context.GetOptions().GetMode() == ExpertModes.ModeNameEditMode && GetSelectionManager().GetSelectionsToReplace().Count > 0)
			{
				GetCaret().SetPosition(GetSelectionManager().GetSelectionsToReplace()[0].StartPosition);
				GetSelectionManager().RemoveTextToReplace();
			}

			int lineBefore = this.GetCaret().GetLine();
			TextSection line = Context.GetLine (lineBefore);
			int posBefore = Context.GetOffsetFromWordLocation(GetCaret().GetCurrentLocation());
			if (posBefore < line.GetOffset() + line.GetLength())
				Context.Replace (posBefore, 1, char.ToString (c));
			else
				Context.InsertString (posBefore, char.ToString (c));

			if(!dontStartUpdate)
			{				
				EndBatchUpdate();
				// The invalidation uses the column from before the advance that follows.
				InvalidateCaretLine( lineBefore,GetCaret().GetColumn());
			}
			GetCaret().SetColumn( GetCaret().GetColumn()+1);
		}//end method public OverwriteChar

		
		/// <summary>
		/// Inserts s at the caret offset, then moves the column on by s.Length.
		/// </summary>
		public void OverwriteText(string s)
		{
			bool dontStartUpdate = this.expertView.IsInUpdate;				
			if (!dontStartUpdate)
			{
				BeginBatchUpdate();
			}

			if (Context.GetOptions().GetMode() == ExpertModes.ModeNameEditMode && GetSelectionManager().GetSelectionsToReplace().Count > 0)
			{
				GetCaret().SetPosition(GetSelectionManager().GetSelectionsToReplace()[0].StartPosition);
				GetSelectionManager().RemoveTextToReplace();
			}

			int lineBefore = this.GetCaret().GetLine();
			TextSection line = Context.GetLine (lineBefore);
			int posBefore = Context.GetOffsetFromWordLocation(GetCaret().GetCurrentLocation());
			Context.InsertString (posBefore, s);
			if(!dontStartUpdate)
			{				
				EndBatchUpdate();
				InvalidateCaretLine( lineBefore,GetCaret().GetColumn());
			}
			GetCaret().SetColumn(GetCaret().GetColumn() + s.Length);
		}//end method public OverwriteText
		
		
		/// <summary>
		/// Calls base.Dispose first, and the disposed flag keeps the cleanup from running twice.
		/// The handlers are removed from the cursor and the context so that those objects stop
		/// referring to this control. An item is disposed only if it implements IDisposable.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && !disposed) 
			{
				disposed = true;

				if (this.cursor != null)
				{
					this.cursor.PositionChanged -= new EventHandler(OnCursorMoved);
					this.cursor.Dispose();
				}
				if (selectionManager != null) this.selectionManager.Dispose();
				
				this.Context.ResetRequested -= new EventHandler(OnEditorReset);

				this.scrollPanel = null;
				this.expertView = null;

				foreach (var ctrl in items)
				{
					if (ctrl is System.IDisposable) (ctrl as System.IDisposable).Dispose();
				}

				editorView.Dispose ();
			}
		}// end method protected override void Dispose (bool disposing)

		/// <summary>
		/// Stores the pixel x of the caret's current column plus the horizontal scroll as the
		/// caret's pixel column; MoveCursorDown reads that value back through GetLocationAtX.
		/// </summary>
		public void MoveCursorRight()
		{
			GetCaret().SetPixelColumn(GetEditorView().GetColumnX(GetCaret().GetLine(), GetCaret().GetColumn())+ (this.GetScrollPosition().X));
		}//end method public void MoveCursorRight()
	
		public void MoveCursorDown()
		{
			GetCaret().SetPosition(editorView.GetLocationAtX(GetCaret().GetLine(),GetCaret().GetPixelColumn()+ (this.GetScrollPosition().X)));
		}//end method public void MoveCursorDown()

		/// <summary>
		/// The layout is reset before the caret, so the caret positions itself against the fresh
		/// layout; Refresh then repaints synchronously.
		/// </summary>
		public void ResetAndRefresh()
		{
			this.editorView.ResetLayout();
			this.cursor.ResetPosition();
			this.cursor.Repaint();
			this.Refresh();
		}

		/// <summary>
		/// Column 0 gives x = 0, so the whole row width is invalidated.
		/// </summary>
		internal void InvalidateLine(int line)
		{
			InvalidateLinesAt(0, line, line);
		}

		internal void InvalidateLines(int startLine, int endLine, int column)
		{
			InvalidateRange(startLine, startLine);
		}

		internal void InvalidateRange(int startLine, int endLine)
		{
			InvalidateLinesAt(0, startLine, endLine);
		}

		/// <summary>
		/// Maps the logical line to its visible row, converts it to pixels and subtracts the
		/// vertical scroll, clamping at 0; everything from there to the bottom is invalidated.
		/// Example: row 10, line height 16, scroll 64 gives top 96.
		/// </summary>
		internal void InvalidateFromLine(int line)
		{
			line = Context.GetVisibleRow(line);
			int top = Math.Max(0, line * editorView.GetLineHeight());
			top = Math.Max(0, top - scrollOffset.Y);
			Rectangle area = new Rectangle(0, top, Width, Height - top);
			Invalidate(area);
		}

		internal void InvalidateCaretLine(int line, int column)
		{
			InvalidateLinesAt(column, line, line);
		}

		/// <summary>
		/// Uses integer division, so a partly scrolled-off row still counts as the first visible
		/// one. Example: scroll 40, height 16 gives row 2.
		/// </summary>
		private int FirstVisibleLine()
		{
			return GetScrollPosition().Y / editorView.GetLineHeight();
		}

		/// <summary>
		/// Converts the column to pixels with a single character width for every character.
		/// </summary>
		internal void InvalidateLinesAt(int column, int startLine, int endLine)
		{
			InvalidateInterval(column * GetEditorView().GetCharWidth(), startLine, endLine);
		}

		private void InvalidateInterval(int x, int startLine, int endLine)
		{
			// Clamps both rows to the window of visible rows, so rows that are off screen add no
			// height.
			startLine = Math.Max(Context.GetVisibleRow(startLine), FirstVisibleLine());
			endLine = Math.Min(Context.GetVisibleRow(endLine), FirstVisibleLine() + editorView.GetVisibleLineCount());
			int top = Math.Max(0, startLine * editorView.GetLineHeight());
			// Each line counts one extra pixel, and the rectangle below starts 1 pixel higher and
			// is 3 pixels taller, so the edges of the rows are covered. Example: rows 3..4, line
			// height 16, scroll 0 give top 48 and height 34, so the rectangle is y 47, height 37.
			int height = Math.Min(editorView.GetTextRegion().Height, (1 + endLine - startLine) * (editorView.GetLineHeight() + 1));
			Rectangle area = new Rectangle(0, top - 1 - scrollOffset.Y, Width, height + 3);
			Invalidate(area);
		}

		public void HideAutoComplete()
		{
			// Safe to call before the suggestion list exists.
			if (suggestionList != null)
			{
				suggestionList.Visible = false;
			}
		}
		#endregion

		#region Delegates Handle
		private void OnCursorMoved(object sender, System.EventArgs e)
		{
			// Nothing is checked while the scroll panel suppresses events, and lastCaretLine is
			// not updated then either.
			if(this.GetScrollPanel().GetSuppressEvents())
				return;

			// lastCaretLine is set at the end of this method.
			// Checks run only when the caret has left that line, and a negative value means there
			// is no previous line.
			if(lastCaretLine >= 0 && lastCaretLine != GetCaret().GetLine() )
			{
				if(lastCaretLine<GetExpertView().Task.Commands.Count)
				{
					// A command whose group is "asc", in any case, gets a solid block marker over
					// the whole line it left.
					if(GetExpertView().Task.Commands[lastCaretLine].Group.ToLower()=="asc")
					{
						TextSection line = this.Context.GetLine(lastCaretLine);
						
						this.Context.GetTextMarkers().AddMarker(new TextMarker(line.GetOffset(),line.GetLength(),TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarkerType.SolidBlock,TELLAVEL.EditorX.Controller.EditorColours.MarkerColor,TELLAVEL.EditorX.Controller.EditorColours.MarkerTextColor));
						InvalidateLine(lastCaretLine);
					}

					// The flag is set to true after this check, so a line is validated again only
					// after something clears it.
					if(this.Context.GetLineSections()[lastCaretLine] != null && !this.Context.GetLineSections()[lastCaretLine].Modified)
					{
						ExpertTextParser.ExpertContext r = default(ExpertTextParser.ExpertContext);
						// r is a struct local, so the calls on it below change this copy. Errors
						// are taken in order: parse result, then the command's own Validate, then
						// ValidateCommand, each step running only while no message is set.
						r.ParseCommandText(ExpertTextParser.GetSpanText(this.Context, lastCaretLine), System.Convert.ToInt32(lastCaretLine));
						if(r.IsInsideString)
							r.ErrorMessage = "F2 Support";
						if(String.IsNullOrEmpty(r.ErrorMessage))
							r.ErrorMessage = GetExpertView().Task.Commands[lastCaretLine].Validate();

						if(String.IsNullOrEmpty(r.ErrorMessage))
							r.ValidateCommand(GetExpertView().Task.Commands[lastCaretLine]);
						
						// The old wave markers are cleared before the new error is set, so stale
						// markers do not remain.
						ClearWaveMarkers(lastCaretLine);
						SetLineError(r.ErrorMessage,lastCaretLine,true);
						
						// Paint foreground errors
						GetExpertView().outputWindow.RefreshErrors();

						this.Context.GetLineSections()[lastCaretLine].Modified = true;
					}
				}
				else
				{
					// Lines past the command list only have their markers cleared.
					ClearWaveMarkers(lastCaretLine);

					// Paint foreground errors
					GetExpertView().outputWindow.RefreshErrors();
				}

				this.lastCaretLine = this.GetCaret().GetLine();
			}
		}

		/// <summary>
		/// The comparisons are trimmed and case-insensitive. "line" with the command process or
		/// copy is not editable, and neither are the listed names. Everything else needs a valid
		/// group and a non-empty command. Any exception, including a null strLine hitting Trim, is
		/// logged and gives false.
		/// </summary>
		private bool IsEditableCommand(string strLine, string strCommand)
		{
			try
			{
				// Line Field
				if( strLine.Trim().ToLower() == "line")
				{
					if(strCommand.Trim().ToLower() == "process"|| strCommand.Trim().ToLower() == "copy")
						return false;
				}

				if( strLine.Trim().ToLower() == "code" || 
					strLine.Trim().ToLower() == "module" ||  
					strLine.Trim().ToLower() == "detail" ||  
					strLine.Trim().ToLower() == "original" ||  
					strLine.Trim().ToLower() == "variable" ||  
					strLine.Trim().ToLower() == "period" ) 
					return false;
				
				if( !MyXmlMap.IsValidGroup(strLine) || String.IsNullOrEmpty(strCommand) )
					return false;

				return true;
			}
			catch( Exception ex )
			{
				Automation.Common.Log.Write( Automation.Common.Log.Modules.Grid,Automation.Common.Log.LogTypes.Error,"ASC Find Error",String.Empty,ex);
				return false;
			}
		}
		#endregion

		#region Private Function
		/// <summary>
		/// Returns the current line's leading indent plus one tab for each keyword the trimmed line
		/// starts with, so two matching keywords, where one is a prefix of the other, add two tabs.
		/// </summary>
		private void GetIndentedText(out string text)
		{		
			//Get line
			string line = GetCurrentText();					
			text = ExpertTextParser.GetLeadingIndent(line);			
			
			foreach (string keyword in ExpertTextParser.ValueKeywords)
			{
				if (line.Trim().ToUpper().StartsWith(keyword.ToUpper()))
				{
					text = text + '\t';
				}
			}
		}//end method private void GetIndentedText
		
		
		/// <summary>
		/// Maps the parsed cursor position to an object type. A value position with parameters and
		/// parameter enums returns ENUM and true at once. Otherwise the type is resolved, and
		/// groups, fields, commands, tasks, variables or ENUM return false. All other cases return
		/// true.
		/// </summary>
		private bool DetermineContextType( out Automation.Core.Shared.Enums.BaseObjectsTypes lastBaseObject)
		{
			lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.UNDEFINED;
			
			if(EditorContext.CursorPosition == ExpertTextParser.CursorPositions.None)
			{
				lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.UNDEFINED;
			}
			
			else if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
			{	
				lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTIONS;
			}
			
			else if( ( EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_Constant)
				|| ( EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String)  )
			{
				if( (EditorContext.Parameters.Count > 0) && (EditorContext.GetParameterEnums() != null))
				{
					lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTION_PARAMETER_ENUM;
					return true;
				}

				lastBaseObject = ExpertTextParser.ResolveBaseObjectType(EditorContext);

				if( lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_GROUPS
					|| lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FIELDS
					|| lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_COMMANDS
					|| lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_TASKS
					|| lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_VARIABLES
					|| lastBaseObject == Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTION_PARAMETER_ENUM
					|| EditorContext.CursorPosition == ExpertTextParser.CursorPositions.OutOfFunction )
				{
					return false;
				}
			}	
			else if( EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_Variable)
			{	
				lastBaseObject = Automation.Core.Shared.Enums.BaseObjectsTypes.OBJECTS_FUNCTION_PARAMETER_VARIABLE;
			}		
			
			return true;
		}//end method private bool DetermineContextType
		
		
		/// <summary>
		/// True only at a string-value position: the last key of Parameters, in key order, must
		/// equal some parameter's ExpertWord, ignoring case, and that parameter must have
		/// F2Support. The guards make the result false for a null or empty parameter set, a null
		/// task, or a caret line with no command or no parameters.
		/// </summary>
		internal bool HasExpertWordParameter()
		{
			if (EditorContext.Parameters == null) return false;
			if (EditorContext.Parameters.Count <= 0) return false;
			if (GetExpertView().Task == null) return false;
			if (GetCaret().GetLine() >= GetExpertView().Task.Commands.Count || GetExpertView().Task.Commands[GetCaret().GetLine()].Parameters == null) return false;
			if(EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String)
			{
				int index = EditorContext.Parameters.Keys.Count - 1;
				string[] keys = new string[EditorContext.Parameters.Count];
				EditorContext.Parameters.Keys.CopyTo(keys, 0);
				
				if(GetCaret().GetLine() < GetExpertView().Task.Commands.Count)
				{
					foreach (IParameter p in GetExpertView().Task.Commands[GetCaret().GetLine()].Parameters)
					{
						if (p.ExpertWord.ToUpper().Equals(keys[index].ToUpper()) && p.F2Support)
							return true;	
					}
				}
			}//end if

			return false;
		}

		/// <summary>
		/// Forces a full collection; any exception from it is ignored.
		/// </summary>
		private void CollectGarbage()
		{
			try
			{
				GC.Collect();	
			}
			catch
			{}
		}
		#endregion
	}//end class internal partial class ExpertEditorControl : Control
}//end namespace ExpertEditor

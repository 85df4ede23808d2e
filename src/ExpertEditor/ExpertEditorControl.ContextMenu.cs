/*
 * Builds the editor control's right-click menu and handles its item clicks. ContextMenuPopup first
 * calls BuildContextMenu, which creates 22 items while the menu is null and, on every call, sets a
 * fixed group of them from the read-only state. ContextMenuPopup then adjusts single items from
 * the command count, the undo stack, the selection's shape, the clipboard and the disabled flag of
 * the commands under the caret or selection. BuildContextMenu addresses items by index, while
 * ContextMenuPopup mostly looks them up by the Name keys set there, so the two must stay in step.
 * The copy and delete handlers act on the caret line when nothing is selected.
 */
using TELLAVEL.EditorX.Controller;
using System;
using System.Windows.Forms;

namespace ExpertEditor
{

	internal partial class ExpertEditorControl : System.Windows.Forms.Control
	{
		/// <summary>
		/// Enables and disables items each time it runs, and later steps overwrite earlier ones.
		/// The blanket disable for an empty command list comes first, so the checks after it can
		/// switch single items back on. When ValidatePayload(144) returns true, the method returns
		/// at once and BuildContextMenu is not called.
		/// </summary>
		void ContextMenuPopup(Object sender, EventArgs e)
		{
			if (AppResources.ModuleLoader.ValidatePayload(144))
			{
				return;
			}

			// Must come first. It creates the menu on first use, and every string-keyed lookup
			// below relies on the Name values it assigns. It also resets the read-only-dependent
			// items before they are adjusted here.
			this.BuildContextMenu();


			// With no commands, every item is disabled, including items that need no command. The
			// checks below re-enable only what their own conditions allow.
			if (this.GetExpertView().Task.Commands.Count == 0)
			{
				for (int i = 0; i < this.contextMenu.MenuItems.Count; i++)
				{
					this.contextMenu.MenuItems[i].Enabled = false;
				}
			}

			// String indexers find items by the Name assigned in BuildContextMenu. The undo stack
			// decides this pair on every popup, whatever the command count above.
			if (this.Context.GetUndoStack().CanUndo())
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7054)].Enabled = true;
			}
			else
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7066)].Enabled = false;
			}

			if (this.Context.GetUndoStack().CanRedo())
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7078)].Enabled = true;
			}
			else
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7090)].Enabled = false;
			}



			// Follows HasSelection on every popup, even after the blanket disable above.
			this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7102)].Enabled = this.GetSelectionManager().HasSelection();

			if (this.GetExpertView().Task.Commands.Count != 0)
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7112)].Enabled = true;
			}

			// Enabled when the shared TaskViewer.buffer holds data or the clipboard reports it can
			// paste. When both are empty, the item is disabled.
			if ((TaskViewer.buffer != null && TaskViewer.buffer.Length > 0) || this.GetClipboard().CanPaste)
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7124)].Enabled = true;
			}
			else
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7138)].Enabled = false;
			}

			// Items in this block change only when the document is editable. In read-only mode
			// they keep what BuildContextMenu and the empty-list disable left.
			if (!this.Context.IsReadOnly())
			{
				if (this.GetExpertView().Task.Commands.Count > 0)
				{
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7202)].Enabled = true;

#region selection group
					// Taken when there is no selection, or when the first selection starts and
					// ends on one line. Only the first selection is tested here, and only the
					// command at the caret line decides the pair below.
					if ((this.GetSelectionManager().GetSelections().Count == 0) || ((this.GetSelectionManager().GetSelections().Count > 0) && (this.GetSelectionManager().GetSelections()[0].StartPosition.Line == this.GetSelectionManager().GetSelections()[0].EndPosition.Line)))
					{

						// The caret line is used directly as an index into Commands. A disabled
						// command outside the matched group turns the first item on and the second
						// off, and an enabled one does the reverse. A group match turns both off,
						// because the first two branches exclude it.
						if (this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].IsDisabled && !this.IsCommandGroupMatch(this.GetCaret().GetLine()))
						{
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7218)].Enabled = true;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7234)].Enabled = false;
						}
						else if (!this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].IsDisabled && !this.IsCommandGroupMatch(this.GetCaret().GetLine()))
						{
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7252)].Enabled = false;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7268)].Enabled = true;
						}
						else if (this.IsCommandGroupMatch(this.GetCaret().GetLine()))
						{
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7286)].Enabled = false;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7302)].Enabled = false;
						}
					}
					else
					{
						// Reached when the first selection spans several lines. Both items start
						// off and are turned on only by what the scan finds.
						if ((this.GetSelectionManager().GetSelections().Count > 0) && (this.GetSelectionManager().GetSelections()[0].StartPosition.Line != this.GetSelectionManager().GetSelections()[0].EndPosition.Line))
						{


							bool hasDisabledCommand = false;
							bool hasEnabledCommand = false;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7320)].Enabled = false;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7336)].Enabled = false;
							// Every selection is scanned, not only the first. _start_line moves in
							// step with _, so both hold the current line number.
							foreach (TELLAVEL.EditorX.Controller.ExpertView.DOM.ISelection _selection in this.GetSelectionManager().GetSelections())
							{
								int _start_line = _selection.StartPosition.Line;

								for (int _ = _selection.StartPosition.Line; _ <= _selection.EndPosition.Line; _++, _start_line++)
								{
									if ((!this.GetExpertView().Task.Commands[_start_line].IsDisabled) && (!hasEnabledCommand))
									{
										hasEnabledCommand = true;
									}
									else if (this.GetExpertView().Task.Commands[_start_line].IsDisabled && !hasDisabledCommand && !this.IsCommandGroupMatch(_start_line))
									{
										hasDisabledCommand = true;
									}

									// Leaves only the inner line loop. The foreach still moves on
									// to the next selection, where both flags stay set.
									if (hasEnabledCommand && hasDisabledCommand)
									{
										break;
									}
								}
							}

							// Disabled lines whose group matches fall through both branches above.
							// A range made only of such lines sets neither flag, so both items
							// stay off.
							if (hasDisabledCommand)
							{
								this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7354)].Enabled = true;
							}
							if (hasEnabledCommand)
							{
								this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7370)].Enabled = true;
							}
						}
						else if ((this.GetSelectionManager().GetSelections().Count != 0) && (this.GetSelectionManager().GetSelections()[0].StartPosition.Line == this.GetSelectionManager().GetSelections()[0].EndPosition.Line))
						{
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7388)].Enabled = true;
							this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7404)].Enabled = true;
						}
					}

					#endregion

				}
				else
				{//No tasks
					// With the document editable and no commands, these three items are forced
					// off.
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7152)].Enabled = false;
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7168)].Enabled = false;
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7184)].Enabled = false;
				}
			}



			#region menu items selection group


			// Runs in every mode, read-only included, after the block above. With commands
			// present, no selection enables two items, a one-line first selection enables two
			// others, and a multi-line first selection disables two. An empty command list
			// disables two.
			if (this.GetExpertView().Task.Commands.Count > 0)
			{
				if (this.GetSelectionManager().GetSelections().Count == 0)
				{
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7492)].Enabled = true;
					// This uses a literal index, not a key, so it depends on the order in
					// BuildContextMenu. Item 17 is the one wired to SnapPointClicked.
					this.contextMenu.MenuItems[17].Enabled = true;
				}
				else if ((this.GetSelectionManager().GetSelections().Count != 0) && (this.GetSelectionManager().GetSelections()[0].StartPosition.Line == this.GetSelectionManager().GetSelections()[0].EndPosition.Line))
				{
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7528)].Enabled = true;
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7564)].Enabled = true;
				}
				else
				{
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7598)].Enabled = false;
					this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7634)].Enabled = false;
				}
			}
			else
			{
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7422)].Enabled = false;
				this.contextMenu.MenuItems[AppResources.ModuleLoader.DecryptPayloadString(7458)].Enabled = false;
			}

            #endregion

		}
		/// <summary>
		/// Uppercases the command's Group with the current culture and compares it exactly with the
		/// string from DecryptPayloadString(7668), so only the Group side's casing is ignored. The
		/// index goes straight into Commands, as in ContextMenuPopup.
		/// </summary>
		bool IsCommandGroupMatch(int index)
		{
			if (this.GetExpertView().Task.Commands[index].Group.ToUpper().Equals(AppResources.ModuleLoader.DecryptPayloadString(7668)))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		void SelectCurrentLine()
		{
			if ((this.GetCaret().GetLine() >= 0) && (this.GetSelectionManager().GetSelectedText() == ""))
			{
				WordLocation _start_word_location = new WordLocation(0, this.GetCaret().GetLine());
				WordLocation _end_word_location = new WordLocation(this.Context.GetLine(this.GetCaret().GetLine()).GetLength(),
																   this.GetCaret().GetLine());
				this.GetSelectionManager().SetSelection(_start_word_location, _end_word_location);
			}
		}

		void SelectEntireDocument()
		{
			if (this.Context.GetLineCount() > 0)
			{
				WordLocation _start_word_location = new WordLocation(0, 0);
				// The end column is the last line's length.
				WordLocation _end_word_location = new WordLocation(
						this.Context.GetLine(this.Context.GetLineCount() -
												  1).GetLength(),
								this.Context.GetLineCount() - 1);
				this.GetSelectionManager().SetSelection(_start_word_location, _end_word_location);
			}
		}

		/// <summary>
		/// Creates the menu only while contextMenu is null, then on every call sets eleven items
		/// from the read-only state. When ValidatePayload(148) returns true, it returns before both
		/// steps.
		/// </summary>
		void BuildContextMenu()
		{
			if (AppResources.ModuleLoader.ValidatePayload(148))
			{
				return;
			}

			if (this.contextMenu == null)
			{
				#region context menu
				this.contextMenu = new ContextMenu();
				// Each item is added and then named through its index. The indices in these Name
				// assignments, in the read-only block below and in ContextMenuPopup's literal
				// index 17 all depend on this insertion order. Items added without an EventHandler
				// get no click action here.
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7686),
									new EventHandler(this.OnEditCommandClick)));
				this.contextMenu.MenuItems[0].Name = AppResources.ModuleLoader.DecryptPayloadString(7714);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7738)));
				this.contextMenu.MenuItems[1].Name = AppResources.ModuleLoader.DecryptPayloadString(7744);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7758),
									new EventHandler(this.UndoClicked)));
				this.contextMenu.MenuItems[2].Name = AppResources.ModuleLoader.DecryptPayloadString(7770);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7782),
									new EventHandler(this.RedoClicked)));
				this.contextMenu.MenuItems[3].Name = AppResources.ModuleLoader.DecryptPayloadString(7794);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7806)));
				this.contextMenu.MenuItems[4].Name = AppResources.ModuleLoader.DecryptPayloadString(7812);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7826),
									new EventHandler(this.CopyClicked)));
				this.contextMenu.MenuItems[5].Name = AppResources.ModuleLoader.DecryptPayloadString(7836);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7846),
									new EventHandler(this.PasteClicked)));
				this.contextMenu.MenuItems[6].Name = AppResources.ModuleLoader.DecryptPayloadString(7858);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7870),
									new EventHandler(this.CutClicked)));
				this.contextMenu.MenuItems[7].Name = AppResources.ModuleLoader.DecryptPayloadString(7884);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7898),
									new EventHandler(this.DeleteClicked)));
				this.contextMenu.MenuItems[8].Name = AppResources.ModuleLoader.DecryptPayloadString(7914);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7930)));
				this.contextMenu.MenuItems[9].Name = AppResources.ModuleLoader.DecryptPayloadString(7936);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7952),
									new EventHandler(this.SelectAllClicked)));
				this.contextMenu.MenuItems[10].Name = AppResources.ModuleLoader.DecryptPayloadString(7976);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(7998)));
				this.contextMenu.MenuItems[11].Name = AppResources.ModuleLoader.DecryptPayloadString(8004);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8020),
									new EventHandler(this.InsertClicked)));
				this.contextMenu.MenuItems[12].Name = AppResources.ModuleLoader.DecryptPayloadString(8060);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8094)));
				this.contextMenu.MenuItems[13].Name = AppResources.ModuleLoader.DecryptPayloadString(8100);
				// Indices 14 and 15 share the same click handler, OnToggleCommandEnabledClick.
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8116),
									new EventHandler(this.OnToggleCommandEnabledClick)));
				this.contextMenu.MenuItems[14].Name = AppResources.ModuleLoader.DecryptPayloadString(8132);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8148),
									new EventHandler(this.OnToggleCommandEnabledClick)));
				this.contextMenu.MenuItems[15].Name = AppResources.ModuleLoader.DecryptPayloadString(8166);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8184),
									new EventHandler(this.BreakPointClicked)));
				this.contextMenu.MenuItems[16].Name = AppResources.ModuleLoader.DecryptPayloadString(8222);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8258),
									new EventHandler(this.SnapPointClicked)));
				this.contextMenu.MenuItems[17].Name = AppResources.ModuleLoader.DecryptPayloadString(8294);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8328)));
				this.contextMenu.MenuItems[18].Name = AppResources.ModuleLoader.DecryptPayloadString(8334);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8350),
									new EventHandler(this.AutoIndentClicked)));
				this.contextMenu.MenuItems[19].Name = AppResources.ModuleLoader.DecryptPayloadString(8376);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8400)));
				this.contextMenu.MenuItems[20].Name = AppResources.ModuleLoader.DecryptPayloadString(8406);
				this.contextMenu.MenuItems.Add(new MenuItem(AppResources.ModuleLoader.DecryptPayloadString(8422),
									new EventHandler(this.FormatClicked)));
				this.contextMenu.MenuItems[21].Name = AppResources.ModuleLoader.DecryptPayloadString(8440);
				// The menu is attached to the control's ContextMenu property once, inside the
				// creation block.
				this.ContextMenu = this.contextMenu;
#endregion

			}
			// Runs on every call, so these items track changes in the read-only state. Indices 12,
			// 17 and 21 are not in this list.
			contextMenu.MenuItems[0].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[2].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[3].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[5].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[6].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[7].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[8].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[14].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[15].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[16].Enabled = !Context.IsReadOnly();
			this.contextMenu.MenuItems[19].Enabled = !Context.IsReadOnly();
		}

		/// <summary>
		/// Handler of item 19, which is disabled in read-only mode.
		/// </summary>
		void AutoIndentClicked(Object sender, EventArgs e)
		{
			this.GetExpertView().AutoIndenting();
		}

		/// <summary>
		/// Handler of item 2; redo below is item 3. Both go through the expert view, while
		/// ContextMenuPopup reads Context's undo stack.
		/// </summary>
		void UndoClicked(Object sender, EventArgs e)
		{
			this.GetExpertView().Undo();
		}

		void RedoClicked(Object sender, EventArgs e)
		{
			this.GetExpertView().Redo();
		}

		/// <summary>
		/// With nothing selected, the caret line is selected first. Copying without a selection
		/// therefore copies that whole line and leaves it selected.
		/// </summary>
		void CopyClicked(Object sender, EventArgs e)
		{
			if (this.GetSelectionManager().GetSelectedText() == "")
			{
				this.SelectCurrentLine();
			}

			this.GetClipboard().EditCopy(null, null);
		}
		/// <summary>
		/// Handler of item 21, which BuildContextMenu does not disable in read-only mode.
		/// </summary>
		void FormatClicked(Object sender, EventArgs e)
		{
			this.ValidateAllCommands();
		}
		/// <summary>
		/// Content-changed is raised only when TaskViewer.buffer holds data after OnPasteCommand
		/// returns. If the buffer is empty or null, nothing is raised.
		/// </summary>
		public void PasteClicked(Object sender, EventArgs e)
		{
			GetClipboard().OnPasteCommand(null, null);
			if ((TaskViewer.buffer != null) && (TaskViewer.buffer.Length > 0))
			{
				this.RaiseContentChanged();
			}
		}

		/// <summary>
		/// Runs the clipboard's OnDeleteCommand and raises content-changed only when
		/// TaskViewer.buffer is non-empty. CollectGarbage runs in every case.
		/// </summary>
		public void CutClicked(Object sender, EventArgs e)
		{
			this.GetClipboard().OnDeleteCommand(null, null);
			if ((TaskViewer.buffer != null) && (TaskViewer.buffer.Length > 0))
			{
				this.RaiseContentChanged();
			}

			this.CollectGarbage();
		}

		/// <summary>
		/// As in CopyClicked, an empty selection first grows to the caret line, so the whole line
		/// is removed.
		/// </summary>
		public void DeleteClicked(Object sender, EventArgs e)
		{
			if (this.GetSelectionManager().GetSelectedText() == "")
			{
				this.SelectCurrentLine();
			}

			this.GetSelectionManager().RemoveSelectedRange();
		}

		void SelectAllClicked(Object sender, EventArgs e)
		{
			this.SelectEntireDocument();
		}

		/// <summary>
		/// BuildContextMenu's read-only block does not reset item 12, so this check is what stops
		/// an insert on a read-only document.
		/// </summary>
		void InsertClicked(Object sender, EventArgs e)
		{
			if (Context.IsReadOnly() == false)
			{
				this.PerformInsert();
			}
		}

		public void BreakPointClicked(Object sender, EventArgs e)
		{
			// The x coordinate is fixed at 7 and only y follows the caret, so the margin is
			// clicked on the caret's line.
			this.ClickMargin(this.GetBreakPointMargin(),
						   new System.Drawing.Point(7, this.GetCaret().GetCaretPoint().Y),
						   MouseButtons.Left);
			
		}

		/// <summary>
		/// Sends the same fixed-x left click as BreakPointClicked, at the caret's y coordinate, but
		/// to the snap point margin. This is the handler of item 17.
		/// </summary>
		public void SnapPointClicked(Object sender, EventArgs e)
		{
			this.ClickMargin(this.GetSnapPointMargin(),
						   new System.Drawing.Point(7, this.GetCaret().GetCaretPoint().Y),
						   MouseButtons.Left);
		}
    }
}

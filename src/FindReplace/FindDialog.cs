/*
 * A find-and-replace form that searches the attached editor's text line by line, then selects,
 * highlights or overwrites the matches. The document and the lastMatch position are state shared
 * by the handlers: setting the document, the constructor and any edit of the search text reset the
 * position, and Find Next and Replace All resume from it. Highlights are gray-on-white SolidBlock
 * markers that ClearHighlights removes before Find Next, before Highlight All and when the form
 * closes. Find Next, Highlight All, Replace All and control setup do their work only when
 * ModuleLoader.ValidatePayload returns false.
 */
using AppResources;
using Automation.Common;
using EditorLibrary;
using ExpertEditor;
using LicenseProviders;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using TA.CustomControls;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.UI;
namespace FindReplace
{
	[LicenseProvider(typeof(ActivationKeyProvider))]
	internal class FindDialog : System.Windows.Forms.Form
	{
		internal ExpertEditorControl GetDocument()
		{
			return this.document;
		}

		/// <summary>
		/// Positions from a previous document are meaningless, so both are reset: the search start
		/// to (0,0) and the last match to (-1,0), just before the first column.
		/// </summary>
		internal void SetDocument(ExpertEditorControl value)
		{
			this.document = value;
			this.searchStart = new TELLAVEL.EditorX.Controller.WordLocation(0, 0);
			this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(-1, 0);
		}

		public FindDialog(ExpertEditorControl editor)
		{
			this.InitializeComponent();
			this.SetDocument(editor);
			// The search box is prefilled only from a non-empty selection with no line break,
			// since each search works inside one line. Setting Text raises FindTextChanged, which
			// enables the buttons.
			if ((!string.IsNullOrEmpty(editor.GetSelectionManager().GetSelectedText()) && !editor.GetSelectionManager().GetSelectedText().Contains(System.Environment.NewLine)))
			{
				this.findTextBox.Text = editor.GetSelectionManager().GetSelectedText();
				this.findTextBox.SelectAll();
			}
			this.searchStart = new TELLAVEL.EditorX.Controller.WordLocation(0, 0);
			this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(-1, 0);
		}

		/// <summary>
		/// The three search buttons are enabled only when the search text has a non-whitespace
		/// character, so "  " disables them. The positions are reset so that a changed term is
		/// searched from the top.
		/// </summary>
		private void FindTextChanged(object sender, System.EventArgs e)
		{
			if (this.findTextBox.Text.Trim().Length == 0)
			{
				this.findNextButton.ButtonEnabled = false;
				this.replaceAllButton.ButtonEnabled = false;
				this.highlightAllButton.ButtonEnabled = false;
			}
			else
			{
				this.findNextButton.ButtonEnabled = true;
				this.replaceAllButton.ButtonEnabled = true;
				this.highlightAllButton.ButtonEnabled = true;
			}
			this.searchStart = new TELLAVEL.EditorX.Controller.WordLocation(0, 0);
			this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(-1, 0);
		}

		private void FindNextClick(object sender, System.EventArgs e)
		{
			if (!ModuleLoader.ValidatePayload(12))
			{
				string lineText = "";
				if ((this.GetDocument() != null))
				{
					this.ClearHighlights();
					this.GetDocument().GetSelectionManager().ClearSelection();
					int i = 0;
					int column = 0;
					int line = this.lastMatch.Line;
					bool found = false;
					for (i = 0; (i < this.GetDocument().Context.GetLineCount()); i = (i + 1))
					{
						// On the line of the previous match, search resumes one character past its
						// start so the same hit is not returned again. Any other line, or the
						// reset value (-1,0), is searched from column 0.
						if (((this.lastMatch.Line != line) 
									|| (this.lastMatch.Column < 0)))
						{
							column = 0;
						}
						else
						{
							column = (this.lastMatch.Column + 1);
						}
						lineText = ExpertTextParser.GetSpanText(this.GetDocument().Context, line);
						// A replace or an edit since the previous match can leave it past the line's end.
						column = Math.Min(column, lineText.Length);
						// Match case compares ordinally. Otherwise the comparison is
						// current-culture and ignores case.
						if (this.matchCaseCheck.Checked)
						{
							column = lineText.IndexOf(this.findTextBox.Text, column, System.StringComparison.Ordinal);
						}
						else
						{
							column = lineText.IndexOf(this.findTextBox.Text, column, System.StringComparison.CurrentCultureIgnoreCase);
						}
						// With Match whole word, a match inside a longer word is passed over and the
						// same line is searched on from it.
						if ((column >= 0) && this.matchWholeWordCheck.Checked && !this.IsWholeWord(lineText, column))
						{
							this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(column, line);
							// A rejected hit does not use up a line visit. For "cat" in "concat
							// cat", the hit at column 3 follows 'n' and is stored, so the next
							// pass searches from column 4 and finds column 7.
							i = (i - 1);
							continue;
						}
						if ((column >= 0))
						{
							this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(column, line);
							this.GetDocument().GetSelectionManager().ClearSelection();
							// The selection runs from the match column to that column plus the
							// length of the search text, all on one line.
							this.GetDocument().GetSelectionManager().SetSelection(this.lastMatch, new TELLAVEL.EditorX.Controller.WordLocation((this.lastMatch.Column + this.findTextBox.Text.Length), line));
							this.GetDocument().GetScrollPanel().ScrollRowIntoView(line);
							found = true;
							break;
						}
						if ((line >= this.GetDocument().Context.GetLineCount() - 1))
						{
							line = 0;
						}
						else
						{
							line = (line + 1);
						}
					}
					if ((found == false))
					{
						System.Windows.Forms.MessageBox.Show(ModuleLoader.DecryptPayloadString(474), Automation.Common.Routines.GetProductTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					}
				}
			}
		}

		/// <summary>
		/// Marks every occurrence on every line. Each search restarts one character past the
		/// previous hit, so overlapping hits are all marked: "aa" in "aaa" marks columns 0 and 1.
		/// The do-loop ends when IndexOf returns -1. A hit rejected by Match whole word gets no
		/// marker, but the search still moves past it.
		/// </summary>
		private void HighlightAllClick(object sender, System.EventArgs e)
		{
			if (ModuleLoader.ValidatePayload(16))
			{
			}
			else
			{
				if (string.IsNullOrEmpty(this.findTextBox.Text))
				{
					return;
				}
				this.ClearHighlights();
				string line = "";
				this.GetDocument().GetSelectionManager().ClearSelection();
				if ((this.GetDocument() != null))
				{
					int start = -1;
					for (int idx = 0; (idx < this.GetDocument().Context.GetLineCount()); idx = (idx + 1))
					{
						line = ExpertTextParser.GetSpanText(this.GetDocument().Context, idx);
						start = -1;
						do
						{
							if (this.matchCaseCheck.Checked)
							{
								start = line.IndexOf(this.findTextBox.Text, (start + 1), System.StringComparison.Ordinal);
							}
							else
							{
								start = line.IndexOf(this.findTextBox.Text, (start + 1), System.StringComparison.OrdinalIgnoreCase);
							}
							if ((start >= 0) && (!this.matchWholeWordCheck.Checked || this.IsWholeWord(line, start)))
							{
								// Markers take an absolute offset, so the column and line are
								// converted first.
								int startChar = this.GetDocument().Context.GetOffsetFromWordLocation(new TELLAVEL.EditorX.Controller.WordLocation(start, idx));
								// These exact colors and this marker type are what
								// IsHighlightMarker matches. A change here without the same change
								// there would leave highlights that can't be cleared.
								this.GetDocument().Context.GetTextMarkers().AddMarker(new TextMarker(startChar, this.findTextBox.Text.Length, TextMarkerType.SolidBlock, System.Drawing.Color.Gray, System.Drawing.Color.White));
							}
						}
						while ((start != -1));
					}
					this.GetDocument().Refresh();
				}
			}
		}

		/// <summary>
		/// Removes the highlights so that they don't stay in the editor after the dialog closes.
		/// </summary>
		private void DialogFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			this.ClearHighlights();
		}

		/// <summary>
		/// Only markers that match IsHighlightMarker are removed, and any other marker type stays.
		/// The predicate is created on first use and then shared through a static field.
		/// </summary>
		private void ClearHighlights()
		{
			if (((this.GetDocument() != null) 
						&& (this.GetDocument().Context != null)))
			{
				MarkerCollection markers = this.GetDocument().Context.GetTextMarkers();
				if ((highlightMarkerFilter == null))
				{
					highlightMarkerFilter = new System.Predicate<TextMarker>(IsHighlightMarker);
				}
				markers.RemoveAll(highlightMarkerFilter);
				this.GetDocument().Refresh();
			}
		}

		private void CloseClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FindTextEnter(object sender, System.EventArgs e)
		{
			// BeginInvoke defers SelectAll until the focus change has been handled.
			this.BeginInvoke(new System.Action(this.SelectFindText));
		}

		private void ReplaceClick(object sender, System.EventArgs e)
		{
			// Replaces only in an editable view with a single-line selection, normally the match
			// that Find Next selected. It then moves on to the next match.
			if (((this.GetDocument().GetExpertView().IsReadOnly == false) 
						&& ((this.GetDocument().GetSelectionManager().HasSelection() == true) 
						&& (this.GetDocument().GetSelectionManager().SelectionSpansLines() == false))))
			{
				this.GetDocument().OverwriteText(this.replaceTextBox.Text);
				this.FindNextClick(sender, e);
			}
		}

		private void ReplaceAllClick(object sender, System.EventArgs e)
		{
			if (ModuleLoader.ValidatePayload(20))
			{
			}
			else
			{
				string line = "";
				int replacements = 0;
				if ((this.GetDocument() != null))
				{
					this.GetDocument().GetSelectionManager().ClearSelection();
					// The whole document is searched, so a previous Find Next match holds back none of its line.
					this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(-1, 0);
					int i = 0;
					int column = 0;
					int idx = 0;
					bool found = false;
					for (i = 0; (i < this.GetDocument().Context.GetLineCount()); i = (i + 1))
					{
						if (((this.lastMatch.Line != idx) 
									|| (this.lastMatch.Column < 0)))
						{
							column = 0;
						}
						else
						{
							column = (this.lastMatch.Column + 1);
						}
						line = ExpertTextParser.GetSpanText(this.GetDocument().Context, idx);
						if (this.matchCaseCheck.Checked)
						{
							column = line.IndexOf(this.findTextBox.Text, column, System.StringComparison.Ordinal);
						}
						else
						{
							column = line.IndexOf(this.findTextBox.Text, column, System.StringComparison.CurrentCultureIgnoreCase);
						}
						if ((column >= 0) && this.matchWholeWordCheck.Checked && !this.IsWholeWord(line, column))
						{
							this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(column, idx);
							i = (i - 1);
							continue;
						}
						if ((column >= 0))
						{
							this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation(column, idx);
							this.GetDocument().GetSelectionManager().ClearSelection();
							this.GetDocument().GetSelectionManager().SetSelection(this.lastMatch, new TELLAVEL.EditorX.Controller.WordLocation((this.lastMatch.Column + this.findTextBox.Text.Length), idx));
							this.GetDocument().OverwriteText(this.replaceTextBox.Text);
							replacements = (replacements + 1);
							found = true;
							// The line is searched on after the replacement, so every occurrence on it
							// is replaced.
							this.lastMatch = new TELLAVEL.EditorX.Controller.WordLocation((column + this.replaceTextBox.Text.Length - 1), idx);
							// Replacements do not use up line visits, so each line is still
							// visited once.
							i = (i - 1);
							continue;
						}
						if ((idx >= this.GetDocument().Context.GetLineCount() - 1))
						{
							idx = 0;
						}
						else
						{
							idx = (idx + 1);
						}
					}
					if ((found == false))
					{
						System.Windows.Forms.MessageBox.Show(ModuleLoader.DecryptPayloadString(544), Automation.Common.Routines.GetProductTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						// Returning here keeps the count message from appearing when nothing was
						// replaced.
						return;
					}
				}
				System.Windows.Forms.MessageBox.Show(string.Format(ModuleLoader.DecryptPayloadString(614), replacements), Automation.Common.Routines.GetProductTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing 
						&& (this.components != null)))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires their handlers. The three search buttons
		/// start disabled until FindTextChanged enables them. Find Next is the form's AcceptButton
		/// and Close is its CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			if (!ModuleLoader.ValidatePayload(24))
			{
				this.panel = new TA.CustomControls.AAPanel();
				this.replaceAllButton = new TA.CustomControls.AACommandButton();
				this.findLabel = new TA.CustomControls.AALabel();
				this.matchWholeWordCheck = new TA.CustomControls.AACheckBox();
				this.matchCaseCheck = new TA.CustomControls.AACheckBox();
				this.findNextButton = new TA.CustomControls.AACommandButton();
				this.replaceLabel = new TA.CustomControls.AALabel();
				this.findTextBox = new TA.CustomControls.AATextBox();
				this.replaceTextBox = new TA.CustomControls.AATextBox();
				this.highlightAllButton = new TA.CustomControls.AACommandButton();
				this.closeButton = new TA.CustomControls.AACommandButton();
				this.panel.SuspendLayout();
				this.SuspendLayout();
				// 
				// panel
				// 
				this.panel.BackColor = System.Drawing.Color.FromArgb(210, 210, 190);
				this.panel.Controls.Add(this.highlightAllButton);
				this.panel.Controls.Add(this.replaceTextBox);
				this.panel.Controls.Add(this.findTextBox);
				this.panel.Controls.Add(this.replaceLabel);
				this.panel.Controls.Add(this.findNextButton);
				this.panel.Controls.Add(this.matchCaseCheck);
				this.panel.Controls.Add(this.matchWholeWordCheck);
				this.panel.Controls.Add(this.findLabel);
				this.panel.Controls.Add(this.replaceAllButton);
				this.panel.InnerPanelColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.panel.IsRoundedPanel = true;
				this.panel.Location = new System.Drawing.Point(6, 6);
				this.panel.Name = "panel";
				this.panel.OuterBorderColor = System.Drawing.Color.FromArgb(190, 190, 160);
				this.panel.Size = new System.Drawing.Size(403, 134);
				this.panel.TabIndex = 0;
				this.panel.XPosition = 3;
				this.panel.YPosition = 3;
				// 
				// replaceAllButton
				// 
				this.replaceAllButton.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.replaceAllButton.ButtonBackGroundImage = null;
				this.replaceAllButton.ButtonDisableImage = null;
				this.replaceAllButton.ButtonEnabled = false;
				this.replaceAllButton.ButtonText = "Replace All";
				this.replaceAllButton.ButtonTextFont = null;
				this.replaceAllButton.Cursor = System.Windows.Forms.Cursors.Default;
				this.replaceAllButton.IsDefault = false;
				this.replaceAllButton.Location = new System.Drawing.Point(308, 80);
				this.replaceAllButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Default;
				this.replaceAllButton.Name = "replaceAllButton";
				this.replaceAllButton.Size = new System.Drawing.Size(82, 22);
				this.replaceAllButton.TabIndex = 6;
				this.replaceAllButton.Text = "Replace All";
				this.replaceAllButton.ToolTip = "";
				this.replaceAllButton.UseVisualStyleBackColor = false;
				this.replaceAllButton.OnButtonClick += new System.EventHandler(this.ReplaceAllClick);
				// 
				// findLabel
				// 
				this.findLabel.AutoSize = true;
				this.findLabel.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.findLabel.DoNotChangeFont = false;
				this.findLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
				this.findLabel.ForeColor = System.Drawing.Color.Black;
				this.findLabel.Location = new System.Drawing.Point(14, 18);
				this.findLabel.Name = "label1";
				this.findLabel.Size = new System.Drawing.Size(58, 14);
				this.findLabel.TabIndex = 1;
				this.findLabel.Text = "Find What:";
				// 
				// matchWholeWordCheck
				// 
				this.matchWholeWordCheck.AutoSize = true;
				this.matchWholeWordCheck.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.matchWholeWordCheck.Location = new System.Drawing.Point(95, 108);
				this.matchWholeWordCheck.Name = "matchCase";
				this.matchWholeWordCheck.Size = new System.Drawing.Size(113, 17);
				this.matchWholeWordCheck.TabIndex = 3;
				this.matchWholeWordCheck.Text = "&Match whole word";
				this.matchWholeWordCheck.UseVisualStyleBackColor = false;
				// 
				// matchCaseCheck
				// 
				this.matchCaseCheck.AutoSize = true;
				this.matchCaseCheck.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.matchCaseCheck.Location = new System.Drawing.Point(95, 83);
				this.matchCaseCheck.Name = "matchCaseCheck";
				this.matchCaseCheck.Size = new System.Drawing.Size(82, 17);
				this.matchCaseCheck.TabIndex = 2;
				this.matchCaseCheck.Text = "Match &case";
				this.matchCaseCheck.UseVisualStyleBackColor = false;
				// 
				// findNextButton
				// 
				this.findNextButton.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.findNextButton.ButtonBackGroundImage = null;
				this.findNextButton.ButtonDisableImage = null;
				this.findNextButton.ButtonEnabled = false;
				this.findNextButton.ButtonText = "Find Next";
				this.findNextButton.ButtonTextFont = null;
				this.findNextButton.Cursor = System.Windows.Forms.Cursors.Default;
				this.findNextButton.IsDefault = false;
				this.findNextButton.Location = new System.Drawing.Point(308, 16);
				this.findNextButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Default;
				this.findNextButton.Name = "findButton";
				this.findNextButton.Size = new System.Drawing.Size(82, 22);
				this.findNextButton.TabIndex = 4;
				this.findNextButton.Text = "Find Next";
				this.findNextButton.ToolTip = "";
				this.findNextButton.UseVisualStyleBackColor = false;
				this.findNextButton.OnButtonClick += new System.EventHandler(this.FindNextClick);
				// 
				// replaceLabel
				// 
				this.replaceLabel.AutoSize = true;
				this.replaceLabel.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.replaceLabel.DoNotChangeFont = false;
				this.replaceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
				this.replaceLabel.ForeColor = System.Drawing.Color.Black;
				this.replaceLabel.Location = new System.Drawing.Point(14, 51);
				this.replaceLabel.Name = "label2";
				this.replaceLabel.Size = new System.Drawing.Size(73, 14);
				this.replaceLabel.TabIndex = 14;
				this.replaceLabel.Text = "Replace With:";
				// 
				// findTextBox
				// 
				this.findTextBox.BackColor = System.Drawing.Color.White;
				this.findTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.findTextBox.DoNotChangeFont = false;
				this.findTextBox.EnableF2Support = true;
				this.findTextBox.F2Form = null;
				this.findTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.findTextBox.ForeColor = System.Drawing.Color.Black;
				this.findTextBox.Location = new System.Drawing.Point(95, 17);
				this.findTextBox.Name = "searchStringComboBox";
				this.findTextBox.Size = new System.Drawing.Size(196, 20);
				this.findTextBox.TabIndex = 0;
				this.findTextBox.ToolTip = "";
				this.findTextBox.TextChanged += new System.EventHandler(this.FindTextChanged);
				this.findTextBox.Enter += new System.EventHandler(this.FindTextEnter);
				// 
				// replaceTextBox
				// 
				this.replaceTextBox.BackColor = System.Drawing.Color.White;
				this.replaceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.replaceTextBox.DoNotChangeFont = false;
				this.replaceTextBox.EnableF2Support = true;
				this.replaceTextBox.F2Form = null;
				this.replaceTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.replaceTextBox.ForeColor = System.Drawing.Color.Black;
				this.replaceTextBox.Location = new System.Drawing.Point(95, 48);
				this.replaceTextBox.Name = "replacementComboBox";
				this.replaceTextBox.Size = new System.Drawing.Size(196, 20);
				this.replaceTextBox.TabIndex = 1;
				this.replaceTextBox.ToolTip = "";
				// 
				// highlightAllButton
				// 
				this.highlightAllButton.BackColor = System.Drawing.Color.FromArgb(238, 238, 230);
				this.highlightAllButton.ButtonBackGroundImage = null;
				this.highlightAllButton.ButtonDisableImage = null;
				this.highlightAllButton.ButtonEnabled = false;
				this.highlightAllButton.ButtonText = "Highlight All";
				this.highlightAllButton.ButtonTextFont = null;
				this.highlightAllButton.Cursor = System.Windows.Forms.Cursors.Default;
				this.highlightAllButton.IsDefault = false;
				this.highlightAllButton.Location = new System.Drawing.Point(308, 47);
				this.highlightAllButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Default;
				this.highlightAllButton.Name = "highlightButton";
				this.highlightAllButton.Size = new System.Drawing.Size(82, 22);
				this.highlightAllButton.TabIndex = 5;
				this.highlightAllButton.Text = "Highlight All";
				this.highlightAllButton.ToolTip = "";
				this.highlightAllButton.UseVisualStyleBackColor = false;
				this.highlightAllButton.OnButtonClick += new System.EventHandler(this.HighlightAllClick);
				// 
				// closeButton
				// 
				this.closeButton.BackColor = System.Drawing.Color.FromArgb(210, 210, 190);
				this.closeButton.ButtonBackGroundImage = null;
				this.closeButton.ButtonDisableImage = null;
				this.closeButton.ButtonEnabled = true;
				this.closeButton.ButtonText = "Close";
				this.closeButton.ButtonTextFont = null;
				this.closeButton.Cursor = System.Windows.Forms.Cursors.Default;
				this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.closeButton.IsDefault = false;
				this.closeButton.Location = new System.Drawing.Point(323, 146);
				this.closeButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Default;
				this.closeButton.Name = "closeButton";
				this.closeButton.Size = new System.Drawing.Size(84, 25);
				this.closeButton.TabIndex = 1;
				this.closeButton.Text = "Close";
				this.closeButton.ToolTip = "";
				this.closeButton.UseVisualStyleBackColor = false;
				this.closeButton.OnButtonClick += new System.EventHandler(this.CloseClick);
				// 
				// FindDialog
				// 
				this.AcceptButton = this.findNextButton;
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
				this.BackColor = System.Drawing.Color.FromArgb(210, 210, 190);
				this.CancelButton = this.closeButton;
				this.ClientSize = new System.Drawing.Size(416, 177);
				this.Controls.Add(this.closeButton);
				this.Controls.Add(this.panel);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "FindReplaceForm";
				this.Text = "Find and Replace";
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogFormClosing);
				this.panel.ResumeLayout(false);
				this.panel.PerformLayout();
				this.ResumeLayout(false);
			}
		}

		/// <summary>
		/// Requires an exact match of type, back color and fore color. A SolidBlock marker in other
		/// colors is kept.
		/// </summary>
		private static bool IsHighlightMarker(TextMarker marker)
		{
			if (((marker.GetMarkerType() == TextMarkerType.SolidBlock) 
						&& ((marker.GetBackColor() == System.Drawing.Color.Gray) 
						&& (marker.GetForeColor() == System.Drawing.Color.White))))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when the match of the search text at column is not part of a longer word.
		/// </summary>
		private bool IsWholeWord(string line, int column)
		{
			// A match starting at column 0, or ending at or past the end of the line, counts as
			// bounded on that side, so no index outside the line is read.
			int end = (column + this.findTextBox.Text.Length);
			return ((column == 0) || !ExpertTextParser.IsIdentifierChar(line[column - 1]))
				&& ((end >= line.Length) || !ExpertTextParser.IsIdentifierChar(line[end]));
		}

		private void SelectFindText()
		{
			this.findTextBox.SelectAll();
		}

		static FindDialog()
		{
			// Runs once before the type is first used. LicenseManager.Validate throws a
			// LicenseException if the ActivationKeyProvider grants no license, so the dialog
			// cannot be created.
			global::System.ComponentModel.LicenseManager.Validate(typeof(FindDialog));
		}

		/// <summary>
		/// The editor that all handlers search and change. Handlers check it for null before they
		/// search.
		/// </summary>
		private ExpertEditorControl document;

		private global::TELLAVEL.EditorX.Controller.WordLocation searchStart;

		/// <summary>
		/// Column and line of the last accepted or skipped hit. A column of -1 means there is no
		/// previous match.
		/// </summary>
		private global::TELLAVEL.EditorX.Controller.WordLocation lastMatch;

		private global::System.ComponentModel.IContainer components;

		private global::TA.CustomControls.AAPanel panel;

		private global::TA.CustomControls.AALabel findLabel;

		private global::TA.CustomControls.AACheckBox matchCaseCheck;

		private global::TA.CustomControls.AACheckBox matchWholeWordCheck;

		private global::TA.CustomControls.AACommandButton findNextButton;

		private global::TA.CustomControls.AALabel replaceLabel;

		private global::TA.CustomControls.AACommandButton highlightAllButton;

		private global::TA.CustomControls.AATextBox replaceTextBox;

		private global::TA.CustomControls.AATextBox findTextBox;

		private global::TA.CustomControls.AACommandButton replaceAllButton;

		private global::TA.CustomControls.AACommandButton closeButton;

		/// <summary>
		/// Static, so one predicate instance serves every dialog.
		/// </summary>
		private static global::System.Predicate<TextMarker> highlightMarkerFilter;
	}
}

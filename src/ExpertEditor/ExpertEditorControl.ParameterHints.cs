/*
 * Shows a tooltip for the function highlighted in the suggestion list, hides it when the list
 * changes, and checks a command's parameters before use. The parameter check walks the parameters
 * of the command on the caret's line and collects those whose value is not among its enum keys. It
 * asks the user once, and on OK writes each collected default back to that command. Small
 * predicates classify parameter names and text markers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using System.Text.RegularExpressions;

using EditorLibrary;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.UI;
using EditorControls;

namespace ExpertEditor
{
	internal partial class ExpertEditorControl : global::System.Windows.Forms.Control
	{
		
		/// <summary>
		/// The name is lowercased before comparison, but the value is compared as given in the
		/// first branch and lowercased in the later ones; a name outside every listed group returns
		/// true, and the listed group including the empty name returns false.
		/// </summary>
		private bool IsHintSuppressed(string name, string value)
		{
			string text = name.ToLower();
			// For this name the result is true unless the value equals one of two strings exactly,
			// case included.
			if (text == AppResources.ModuleLoader.DecryptPayloadString(12744))
			{
				return value != AppResources.ModuleLoader.DecryptPayloadString(12914) && value != AppResources.ModuleLoader.DecryptPayloadString(12926);
			}
			if (text == AppResources.ModuleLoader.DecryptPayloadString(12752) || text == AppResources.ModuleLoader.DecryptPayloadString(12764) || text == AppResources.ModuleLoader.DecryptPayloadString(12778) || text == AppResources.ModuleLoader.DecryptPayloadString(12798) || text == AppResources.ModuleLoader.DecryptPayloadString(12818) || text == AppResources.ModuleLoader.DecryptPayloadString(12836) || text == "")
			{
				return false;
			}
			if (text == AppResources.ModuleLoader.DecryptPayloadString(12872))
			{
				return !value.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(12940));
			}
			if (text == AppResources.ModuleLoader.DecryptPayloadString(12902))
			{
				return !value.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(12950)) && !value.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(12964));
			}
			return true;
		}
		
		/// <summary>
		/// Acts only while the cursor is in a function position; an empty list text hides the
		/// tooltip instead.
		/// </summary>
		private void ShowParameterHint(object sender, EventArgs e)
		{
			if (this.EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
			{
				if (this.suggestionList.Text.Length > 0)
				{
					if (this.toolTip != null)
					{
						// The title encodes group and entry, so an already shown hint for the same
						// entry is kept rather than rebuilt on every event.
						if (this.EditorContext.GetGroupName() + AppResources.ModuleLoader.DecryptPayloadString(12976) + this.suggestionList.Text + AppResources.ModuleLoader.DecryptPayloadString(12982) == this.toolTip.ToolTipTitle)
						{
							return;
						}
						// The old tooltip is disposed before a new one replaces it.
						this.toolTip.Dispose();
					}
					this.toolTip = new ToolTip();
					System.Drawing.RectangleF rectangleF = this.suggestionList.SelectedItemBounds();
					// x adds the item's X, the list's left edge and the list's width, placing the
					// hint just right of the list; y lines up with the selected item's top.
					int x = Convert.ToInt32(rectangleF.X) + this.suggestionList.Location.X + this.suggestionList.Width;
					int y = Convert.ToInt32(this.suggestionList.SelectedItemBounds().Y) + this.suggestionList.Location.Y;
					// The hint joins the input text looked up for "group.entry" with the
					// translated text for the same group and entry.
					string hintText = ExpertTextParser.LookupInputText(this.EditorContext.GetGroupName() + '.' + this.suggestionList.Text, true) + AppResources.ModuleLoader.DecryptPayloadString(12990) + ExpertTextParser.TranslateText(this.EditorContext.GetGroupName(), this.suggestionList.Text);
					this.toolTip.OwnerDraw = false;
					this.toolTip.ToolTipTitle = this.EditorContext.GetGroupName() + AppResources.ModuleLoader.DecryptPayloadString(12996) + this.suggestionList.Text + AppResources.ModuleLoader.DecryptPayloadString(13002);
					this.toolTip.Show(hintText, this, x, y);
					return;
				}
				this.toolTip.Hide(this);
			}
		}
		
		private void HandleCursorChange(int line)
		{
			this.MoveToLine(line);
		}
		
		/// <summary>
		/// Only a visible list is cleared, and the tooltip is hidden with it.
		/// </summary>
		private void HideHintOnChange(object sender, EventArgs e)
		{
			if (this.suggestionList != null && this.suggestionList.Visible)
			{
				this.suggestionList.DisposeEntries();
				this.toolTip.Hide(this);
			}
		}
		
		/// <summary>
		/// Returns true when no parameter needs changing or the user accepts the defaults, and
		/// false on Cancel; the suggestion list is hidden first so it does not cover the dialog.
		/// </summary>
		private bool PromptForMissingParameters()
		{
			if (this.suggestionList != null && this.suggestionList.Visible)
			{
				this.suggestionList.Visible = false;
			}
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string text = string.Empty;
			IEnumerator<IParameter> enumerator = this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Parameters.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					IParameter current = enumerator.Current;
					// Parameters with a null or empty value, and those without enum values, are
					// skipped.
					if (current.Value != null && !string.IsNullOrEmpty(current.Value.ToString()))
					{
						Dictionary<string, string> enumValues = current.GetEnumValues(false);
						if (enumValues != null && enumValues.Count > 0)
						{
							bool flag = false;
							foreach (KeyValuePair<string, string> current2 in enumValues)
							{
								// Keys are compared case-insensitively, so a value "Yes" matches a
								// key "yes".
								if (current2.Key.ToLower().Equals(current.Value.ToString().ToLower()))
								{
									flag = true;
									break;
								}
							}
							if (!flag && this.ShouldPromptParameters())
							{
								// The message names only the first mismatching parameter; with two
								// or more, it is replaced by a general message below.
								if (string.IsNullOrEmpty(text))
								{
									text = AppResources.ModuleLoader.DecryptPayloadString(13010) + current.ExpertWord + AppResources.ModuleLoader.DecryptPayloadString(13032);
								}
								// Dictionary.Add throws if two parameters share a name, and the
								// default value is assumed non-null.
								dictionary.Add(current.Name, current.DefaultValue.ToString());
							}
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			if (dictionary.Count != 0)
			{
				if (dictionary.Count > 1)
				{
					text = AppResources.ModuleLoader.DecryptPayloadString(13144);
				}
				DialogResult dialogResult = MessageBox.Show(text, ControllerConstants.ElveRoTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
				if (dialogResult == DialogResult.OK)
				{
					foreach (KeyValuePair<string, string> current3 in dictionary)
					{
						// Each default is written through SetParameter on the command at the
						// caret's line, looked up again on each pass.
						this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].SetParameter(current3.Key, current3.Value);
					}
					return true;
				}
			}
			else
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns false for two group and name combinations and for groups matching three group
		/// tests, two equalities and one substring test; any exception while reading the command,
		/// such as a caret line out of range, yields true.
		/// </summary>
		private bool ShouldPromptParameters()
		{
			bool result;
			try
			{
				if (this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Group.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13270)) && this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Name.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13284)))
				{
					result = false;
					return result;
				}
				if (this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Group.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13296)) && this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Name.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13316)))
				{
					result = false;
					return result;
				}
				if (this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Group.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13332)) || this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Group.ToLower().Contains(AppResources.ModuleLoader.DecryptPayloadString(13340)) || this.GetExpertView().Task.Commands[this.GetCaret().GetLine()].Group.ToLower().Equals(AppResources.ModuleLoader.DecryptPayloadString(13356)))
				{
					result = false;
					return result;
				}
				result = true;
			}
			catch
			{
				result = true;
			}
			return result;
		}
		
		/// <summary>
		/// A marker counts only when both of its colours match one of the two disabled colour pairs.
		/// </summary>
		private static bool IsDisabledMarker(global::TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarker marker)
		{
			return (marker.GetBackColor() == global::TELLAVEL.EditorX.Controller.EditorColours.DisabledBlockBackColor && marker.GetForeColor() == global::TELLAVEL.EditorX.Controller.EditorColours.DisabledBlockForeColor) || (marker.GetBackColor() == global::TELLAVEL.EditorX.Controller.EditorColours.DisabledCommandBackColor && marker.GetForeColor() == global::TELLAVEL.EditorX.Controller.EditorColours.DisabledCommandForeColor);
		}
		
		private static bool IsReadOnlyMarkerAtOffset(global::TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarker marker)
		{
			return marker.IsReadOnly();
		}
		
		private static bool IsReadOnlyMarkerInRange(global::TELLAVEL.EditorX.Controller.ExpertView.DOM.TextMarker marker)
		{
			return marker.IsReadOnly();
		}
	}
}

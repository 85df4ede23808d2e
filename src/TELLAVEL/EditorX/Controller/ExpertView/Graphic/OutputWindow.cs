/*
 * User control listing errors as rows of line number and description, hidden whenever the list is
 * empty. RefreshErrors rebuilds the rows from the text markers of the buffer passed to
 * SetErrorReport. AddCustomError and RemoveCustomError keep keyed rows alongside them, but a
 * refresh clears all rows, custom ones included. Double-clicking a row raises OnDoubleClickError
 * with a zero-based line.
 */
using System;
using System.Windows.Forms;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
	/// <summary>
	///    Output window.
	/// </summary>
	public partial class OutputWindow : UserControl
	{
		/// <summary>
		/// Backing delegate for the custom event accessors; null until a handler subscribes.
		/// </summary>
		private OnDoubleClickErrorHandler OnDoubleClickErrorEvent;
		/// <summary>
		/// Setting it does not redraw the list; RefreshErrors must be called afterwards.
		/// </summary>
		private TextBuffer _script;

		#region Events

		/// <summary>
		///    Сalled when the user selects the error.
		/// </summary>
		public event OnDoubleClickErrorHandler OnDoubleClickError
		{
			add { OnDoubleClickErrorEvent += value; }
			remove { OnDoubleClickErrorEvent -= value; }
		}

		#endregion

		#region Script

		internal TextBuffer GetErrorReport()
		{
			return _script;
		}

		internal void SetErrorReport(TextBuffer value)
		{
			_script = value;
		}

		#endregion

		#region Constructor

		/// <summary>
		///    Init. class.
		/// </summary>
		public OutputWindow()
		{
			InitializeComponent();
			// Columns take 7% and 90% of the width, e.g. 346 pixels gives 24 and 311.
			columnHeader1.Width = Convert.ToInt32(Width*0.07);
			columnHeader2.Width = Convert.ToInt32(Width*0.9);
			// The buffer is still null here, so this clears the designer's two blank rows and
			// hides the control.
			RefreshErrors();
		}

		#endregion

		#region Public methods

		/// <summary>
		///    Update error list.
		/// </summary>
		public void RefreshErrors()
		{
			lvErrors.Items.Clear();
			if (_script != null && _script.GetTextMarkers() != null)
			{
				foreach (TextMarker error in _script.GetTextMarkers().GetMarkers())
				{
					// Markers at or past the end of the text, or with empty text, are skipped.
					if (error.Offset < _script.GetTextLength() && !string.IsNullOrEmpty(error.GetText()))
					{
						// The buffer's line index is zero-based and is shown one-based, so a
						// marker on the first line shows 1.
						int rowIndex = GetErrorReport().GetLineByPosition(error.Offset) + 1;
						ListViewItem _item = lvErrors.Items.Add(new ListViewItem(rowIndex.ToString()));
						_item.SubItems.Add(error.GetText());
					}
				}
			}
			if (lvErrors.Items.Count > 0)
				lvErrors.Sort();
			UpdateVisible();
		}

		#endregion

		#region Screen in the resizes

		private void OutputWindow_SizeChanged(object o, EventArgs e)
		{
			columnHeader1.Width = Convert.ToInt32(Width*0.07);
			columnHeader2.Width = Convert.ToInt32(Width*0.9);
		}

		#endregion

		#region Navigate to line

		private void lvErrors_DoubleClick(object sender, EventArgs e)
		{
			if (lvErrors.Items.Count > 0)
			{
				try
				{
					// Throws when nothing is selected, and the conversion throws on an empty row
					// such as a custom error without a line; the empty catch ignores both.
					int selectedIndex = lvErrors.SelectedIndices[0];
					int lineRow = Convert.ToInt32(lvErrors.Items[selectedIndex].Text);

					// Converts the shown one-based line back to zero-based.
					if (OnDoubleClickErrorEvent != null)
						OnDoubleClickErrorEvent(lineRow - 1);
				}
				catch
				{
				}
			}
		}

		#endregion

		#region Remove custom Error

		/// <summary>
		///    Remove error from list.
		/// </summary>
		/// <param name="key">Error key.</param>
		public void RemoveCustomError(string key)
		{
			// Matches the item name that AddCustomError set from the key; nothing happens if no
			// row has it.
			lvErrors.Items.RemoveByKey(key);
			UpdateVisible();
		}

		#endregion

		#region Add Custom Error

		/// <summary>
		///    Add error to list.
		/// </summary>
		/// <param name="key">Error key.</param>
		/// <param name="errorDescription">Error description.</param>
		public void AddCustomError(string key, string errorDescription)
		{
			// Removing first keeps at most one row per key.
			RemoveCustomError(key);
			string row = string.Empty;
			try
			{
				// For "Error at TriggerLine 12 bad", the marker starts at 9, the spaces found are
				// at 20 and 23, so the substring is " 12" and row becomes "12"; if no space
				// follows the number the length is negative, Substring throws and row stays empty.
				if (errorDescription.IndexOf("TriggerLine") != -1)
				{
					// The row is the word between the space that ends the 11-letter marker and the
					// next space.
					row =
						errorDescription.Substring(
							errorDescription.IndexOf(' ', errorDescription.IndexOf("TriggerLine") + 11),
							errorDescription.IndexOf(' ', errorDescription.IndexOf("TriggerLine") + 12) -
							errorDescription.IndexOf(' ', errorDescription.IndexOf("TriggerLine") + 11)).Trim();
				}
			}
			catch
			{
			}
			// The key becomes the item name, which RemoveCustomError later matches.
			ListViewItem _item = lvErrors.Items.Add(key, row, string.Empty);
			_item.SubItems.Add(errorDescription);
			UpdateVisible();
		}

		#endregion

		#region Supporting methods

		private void UpdateVisible()
		{
			// Visibility follows the row count after every change.
			if (lvErrors.Items.Count.Equals(0))
			{
				Visible = false;
			}
			else
				Visible = true;
		}

		#endregion
	}
}

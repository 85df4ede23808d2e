namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	/// <summary>
	/// Describes how the line viewer should behave
	/// </summary>
	public enum LineViewerStyle
	{
		/// <summary>
		/// don't show the line viewer
		/// </summary>
		None,
		/// <summary>
		/// show where the current row is in the file based on the vertical scrollbar
		/// </summary>
		FullRow
	}
}

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
	/// <summary>
	/// caret mode in the text area - insert / overwrite mode
	/// </summary>
	public enum CaretMode {
		/// <summary>
		/// inserts the typed characters
		/// </summary>
		InsertMode,
		/// <summary>
		/// overwrites the old text
		/// </summary>
		OverwriteMode
	}
}

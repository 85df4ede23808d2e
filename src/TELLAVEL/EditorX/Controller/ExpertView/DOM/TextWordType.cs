namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	/// <summary>
	/// Word is 0 and so the default. Spaces and tabs are kept as separate kinds.
	/// </summary>
	public enum TextWordType
	{
		/// <summary>
		/// word consists of letters
		/// </summary>
		Word,
		/// <summary>
		/// word consists of whitespace
		/// </summary>
		Space,
		/// <summary>
		/// word consists of tabs
		/// </summary>
		Tab
	}
}

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	/// <summary>
	/// Smart builds on Auto. None is 0 and so the default.
	/// </summary>
	public enum IndentStyle
	{
		/// <summary>
		/// Do not change the indentation
		/// </summary>
		None,
		
		/// <summary>
		/// Automatically insert the indentation of the previous line
		/// </summary>
		Auto,
		
		/// <summary>
		/// Indent like Auto; use language-specific rules for the known languages to create a smart
		/// indentation.
		/// </summary>
		Smart
	}
}

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	public enum DocumentSelectionMode
	{
		Normal,
		Additive
	}
	
	/// <summary>
	/// None is 0, so the default is no highlighting.
	/// </summary>
	public enum BracketHighlightingStyle
	{
		/// <summary>
		/// Do not highlight brackets
		/// </summary>
		None,
		/// <summary>
		/// Set highlighting on the bracket before the caret
		/// </summary>
		OnBracket,
		/// <summary>
		/// Set highlighting on the bracket after the caret
		/// </summary>
		AfterBracket
	}
	
	/// <summary>
	/// Only two values, so a bool-like switch on them is exhaustive.
	/// </summary>
	public enum BracketMatchingStyle
	{
		Before,
		After
	}
}

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	/// <summary>
	/// Invisible is 0, so a default marker draws nothing.
	/// </summary>
	public enum TextMarkerType
	{
		Invisible,		// marks do not have to be visible
		SolidBlock,		// selection-like background color
		Underlined,		// underlined text
		WaveLine		// wavy line (like a misspelled word)
	}
}

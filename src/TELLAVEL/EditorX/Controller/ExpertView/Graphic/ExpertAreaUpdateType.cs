namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
	/// <summary>
	/// Every member starts from FirstLine. FirstColumn is read only by the position members and
	/// LinesBetween.
	/// </summary>
	public enum ExpertAreaUpdateType
	{
		WholeExpertArea, // update the whole text area (rectangular area from FirstLine and below)
		SingleLine,		// update only the single line FirstLine
		SinglePosition,	// update only the single character at FirstLine, FirstColumn
		PositionToLineEnd,	// update from FirstLine, FirstColumn to the end of the line
		PositionToEnd, // update from FirstLine, FirstColumn to the end of the document
		LinesBetween	// update from FirstLine to FirstColumn lines
	}
}

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	/// <summary>
	/// The choice only matters for an insert exactly at the anchor offset. BeforeInsertion, value
	/// 0, is the default.
	/// </summary>
	enum AnchorMovementType
	{
		/// <summary>
		/// When you do an insert at the text anchor position, the text anchor will stay before the inserted text,
		/// and therefore behind it.
		///   [anchorpos]
		///   Insert(anchorpos, "text") - insert at the anchor position
		///   [anchorpos]text
		/// </summary>
		BeforeInsertion, // anchor stays at old location
		/// <summary>
		/// When you do an insert at the text anchor position, the text anchor will move in front of the inserted text.
		///   [anchorpos]
		///   Insert(anchorpos, "text") - insert at the anchor position
		///   text[anchorpos]
		/// </summary>
		AfterInsertion    // anchor moves with text
	}
}

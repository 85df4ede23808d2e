namespace TELLAVEL.EditorX.Controller.ExpertView.Undo
{
	/// <summary>
	/// Describes a undo operation stored in the undo stack.
	/// </summary>
	public interface IUndoOperation
	{
		/// <summary>
		/// Both calls act on the same stored operation, so each must restore the state the other
		/// left.
		/// </summary>
		void Undo();
		void Redo();
	}
}

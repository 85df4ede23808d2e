/*
 * Interfaces for an editor's text model: a selection addressed by offsets or word positions, a
 * section as an offset and length, and a character buffer with offset-based editing and reading.
 */
namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	public interface ISelection
  {
      bool ContainsOffset(int offset);
      bool ContainsPosition(WordLocation position);

      WordLocation StartPosition { get; set; }
      WordLocation EndPosition { get; set; }

      int Offset { get; }
      int EndOffset { get; }

      int Length { get; }
      bool IsRectangularSelection { get; }
      bool IsEmpty { get; }

      string SelectedText { get; }
  }

	public interface ISection
	{

		int Offset
		{
			get;
			set;
		}

		int Length
		{
			get;
			set;
		}
	}

	public interface IDataBufferLogic
	{
		/// <summary>
		/// Offsets and lengths in these methods count characters from the start of the buffer whose
		/// size this reports.
		/// </summary>
		int Length
		{
			get;
		}

		void Insert(int offset, string text);
		void Remove(int offset, int length);
		void Replace(int offset, int length, string text);
		string GetText(int offset, int length);
		char GetCharAt(int offset);

		/// <summary>
		/// Replaces the complete content of the buffer.
		/// </summary>
		void SetContent(string text);
	}

	
}

/*
 * A mutable pair of word locations, start and end, set through the properties by the constructor
 * and changeable afterwards.
 */
using TELLAVEL.EditorX.Controller;

namespace WordPairs
{
	internal class WordPair
	{
		
		private WordLocation start;
		
		private WordLocation end;
		
		public WordLocation Start
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}
		
		public WordLocation End
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
		}
		
		public WordPair(WordLocation start, WordLocation end)
		{
			this.Start = start;
			this.End = end;
		}
	}
}

/*
 * Finds the partner of a bracket-like character next to the caret and returns both positions as a
 * pair. The buffer's bracket-matching style decides whether the character at the caret or the one
 * after it is examined. An opening character is searched forward and a closing character backward,
 * each through a parser helper. A failed search, or any other character, yields null.
 */
using System;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using EditorLibrary;

namespace CharPairMatching
{
	internal class CharPairMatcher
	{
		
		private char openChar;
		
		private char closeChar;
		
		public char OpenChar
		{
			get
			{
				return this.openChar;
			}
			set
			{
				this.openChar = value;
			}
		}
		
		public char CloseChar
		{
			get
			{
				return this.closeChar;
			}
			set
			{
				this.closeChar = value;
			}
		}
		
		public global::WordPairs.WordPair FindMatch(global::TELLAVEL.EditorX.Controller.ExpertView.DOM.TextBuffer buffer, int position)
		{
			int index;
			// With style After, the character at the caret is tested; otherwise the next one is,
			// e.g. position 4 gives index 5.
			if (buffer.GetOptions().GetBracketMatchingStyle() == BracketMatchingStyle.After)
			{
				index = position;
			}
			else
			{
				index = position + 1;
			}
			// Clamping keeps the read inside the buffer, e.g. length 10 and index 10 reads
			// character 9, while the location below uses the unclamped index.
			char c = buffer.GetCharAt(Math.Max(0, Math.Min(buffer.GetTextLength() - 1, index)));
			WordLocation location = buffer.OffsetToLocation(index);
			if (c == this.openChar)
			{
				if (index < buffer.GetTextLength())
				{
					// The forward search starts one past the opening character so the opener
					// itself is not counted.
					int match = ExpertTextParser.FindMatchingDelimiter(buffer, index + 1, this.openChar, this.closeChar);
					if (match >= 0)
					{
						WordLocation matchLocation = buffer.OffsetToLocation(match);
						// In both branches the pair's start is the found partner and its end is
						// the character at index.
						return new global::WordPairs.WordPair(matchLocation, location);
					}
				}
			}
			else if (c == this.closeChar && index > 0)
			{
				// The index > 0 guard keeps this backward start from becoming -1.
				int match = ExpertTextParser.FindMatchingBracket(buffer, index - 1, this.openChar, this.closeChar);
				if (match >= 0)
				{
					WordLocation matchLocation = buffer.OffsetToLocation(match);
					return new global::WordPairs.WordPair(matchLocation, location);
				}
			}
			return null;
		}
		
		public CharPairMatcher(char openChar, char closeChar)
		{
			this.openChar = openChar;
			this.closeChar = closeChar;
		}
	}
}

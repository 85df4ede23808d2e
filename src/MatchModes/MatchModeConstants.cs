/*
 * Three integer codes, 0 to 2, for no match, an open match and a close match.
 */
namespace MatchModes
{
	internal class MatchModeConstants
	{
		
		public const int ModeNone = 0;
		
		public const int ModeOpen = 1;
		
		public const int ModeClose = 2;
	}
}

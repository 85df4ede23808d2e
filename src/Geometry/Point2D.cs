/*
 * A mutable pair of integer coordinates held in public fields.
 */
namespace Geometry
{
	internal class Point2D
	{
		
		public int X;
		
		public int Y;
	}
}

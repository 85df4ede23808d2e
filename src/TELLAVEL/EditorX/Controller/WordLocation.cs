/*
 * A value type for a column and line position, compared field by field, with a hash that gives
 * equal positions equal hashes and an Empty marker of (-1, -1).
 */
namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// A place in the document as column (X) and line (Y), both counted from 0. Empty is (-1, -1).
    /// </summary>
    public struct WordLocation
    {
        public static readonly WordLocation Empty = new WordLocation(-1, -1);

        public int X;
        public int Y;

        public WordLocation(int column, int line)
        {
            X = column;
            Y = line;
        }

        public int Column
        {
            get { return X; }
            set { X = value; }
        }

        public int Line
        {
            get { return Y; }
            set { Y = value; }
        }

        public bool IsEmpty
        {
            // Both fields must be -1, so (-1, 5) is not empty.
            get { return this == Empty; }
        }

        public override string ToString()
        {
            return "(Line " + Y + ", Col " + X + ")";
        }

        public override int GetHashCode()
        {
            return unchecked(87 ^ (X << 16) ^ Y);
        }

        public override bool Equals(object obj)
        {
            // Null or a value of any other type gives false.
            return obj is WordLocation && (WordLocation)obj == this;
        }

        public static bool operator ==(WordLocation a, WordLocation b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(WordLocation a, WordLocation b)
        {
            return a.X != b.X || a.Y != b.Y;
        }
    }
}

namespace BalancedTree
{
	/// <summary>
	/// A node of the red-black tree whose owner IBalancedTreeOps tells about rotations and changed
	/// children.
	/// </summary>
	internal sealed class BalancedNode<T>
	{
		internal BalancedNode<T> Left;
		internal BalancedNode<T> Right;
		internal BalancedNode<T> Parent;
		internal T Value;

		internal BalancedNode(T value)
		{
			Value = value;
		}
	}
}

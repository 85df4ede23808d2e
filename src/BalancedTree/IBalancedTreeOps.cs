/*
 * Declares the ordering, equality and per-node update hooks that balanced-tree code over
 * BalancedNode<T> needs after children change or a rotation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace BalancedTree
{
	internal interface IBalancedTreeOps<T> : IComparer<T>
	{
		bool Equals(T a, T b);
		void UpdateAfterChildrenChange(BalancedNode<T> node);
		void UpdateAfterRotateLeft(BalancedNode<T> node);
		void UpdateAfterRotateRight(BalancedNode<T> node);
	}
}

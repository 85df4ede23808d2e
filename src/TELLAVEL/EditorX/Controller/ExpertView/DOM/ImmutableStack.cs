/*
 * A stack of SyntaxSpan values kept as a linked list of read-only nodes, so CloneStack copies only
 * the top reference, and the clone and original then push and pop independently while sharing
 * older nodes. Enumeration walks from top to bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	internal sealed class ImmutableStack : ICloneable, IEnumerable<SyntaxSpan>
	{
		internal sealed class StackNode
		{
			public readonly StackNode previous;

			public readonly SyntaxSpan value;
			public StackNode(StackNode previousNode, SyntaxSpan span)
			{
				previous = previousNode;
				value = span;
			}
		}

		public struct StackEnumerator : global::System.Collections.Generic.IEnumerator<SyntaxSpan>, global::System.IDisposable, global::System.Collections.IEnumerator
		{
			private ImmutableStack.StackNode node;
			internal StackEnumerator(StackNode start)
			{
				node = start;
			}

			public SyntaxSpan Current
			{
				get
				{
					return node.value;
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return node.value;
				}
			}

			public void Dispose()
			{
				node = null;
			}
			public bool MoveNext()
			{
				node = node.previous;
				return node != null;
			}
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}
		private StackNode top = null;

		/// <summary>
		/// Pop and Peek need a non-empty stack, as top is null when empty; call IsEmpty first.
		/// </summary>
		public SyntaxSpan Pop()
		{
			SyntaxSpan result = top.value;
			top = top.previous;
			return result;
		}

		public SyntaxSpan Peek()
		{
			return top.value;
		}
		public void Push(SyntaxSpan span)
		{
			top = new StackNode(top, span);
		}

		public bool IsEmpty()
		{
			return top == null;
		}

		public ImmutableStack CloneStack()
		{
			return new ImmutableStack
			{
				top = top
			};
		}
		object ICloneable.Clone()
		{
			return this.CloneStack();
		}

		public StackEnumerator GetStackEnumerator()
		{
			// Starts at a sentinel node whose previous is top, so the first MoveNext lands on the
			// top element, and an empty stack yields nothing.
			return new StackEnumerator(new StackNode(top, null));
		}
		IEnumerator<SyntaxSpan> IEnumerable<SyntaxSpan>.GetEnumerator()
		{
			return this.GetStackEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetStackEnumerator();
		}
	}
}

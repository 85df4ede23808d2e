using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Editor.Sections;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using LicenseProviders;
namespace Caching
{

	/// <summary>
    /// Implements a simple tree-dictionary collection used to store the possible words, aka ExpertWords, for the Expert View.
	/// </summary>
	[DefaultMember("Item"), System.ComponentModel.LicenseProvider(typeof(ActivationKeyProvider))]
	internal class PrefixTrie
	{
		/// <summary>
		/// Implments the nodes of our tree-dictionary.
		/// </summary>
		[DefaultMember("Item"), System.ComponentModel.LicenseProvider(typeof(ActivationKeyProvider))]
		private class TrieNode
		{
			/// <summary>
			/// A node can hold a word longer than its depth, because Insert stores the full key at
			/// the first free slot.
			/// </summary>
			public TrieNode(object value, string key)
			{
				this.key = key;
				this.value = value;
			}

			static TrieNode()
			{
				// Validate throws when no valid license is found, which fails the type initializer
				// and leaves nodes unusable.
				LicenseManager.Validate(typeof(TrieNode));
			}

            // obtains the child node, if any, for the specified index/character
            // expected input is char in range [0-255] inclusive

            [SpecialName]
            public TrieNode GetChild(int index)
            {
                // Reads never allocate, so a node without children answers null for every index.
                if (children != null)
                {
                    return children[index];
                }
                return null;
            }

            // sets the child node for the specified index/character
            // expected input is char in range [0-255] inclusive

            [SpecialName]
            public void SetChild(int index, PrefixTrie.TrieNode child)
            {
                // The 256-slot array is created only for the first child, keeping leaves small.
                if (children == null)
                {
                    children = new PrefixTrie.TrieNode[256];
                }
                children[index] = child;
            }

            /// <summary>
            /// Our vector of children and their respective values.
            /// Size will be 256: one entry per character code modulo 256.
            /// </summary>
            private PrefixTrie.TrieNode[] children;

            /// <summary>
            /// The string part of this node, if there is one.
            /// For example, the children of this node have more character added to this string part.
            /// So a string might be "eclip", the child of this part might be "eclipse", there would be an 's' in the vector of children.
            /// </summary>
            /// <remarks>
            ///     Also, this entire node might not have a string at times, depending on how it's initialized.
            /// </remarks>
            public string key;
            /// <summary>
            /// The type object for what this particular node represents.
            /// </summary>
            public object value;
		}
		/// <summary>
		/// The root holds no word; lookups and inserts always step to a child first.
		/// </summary>
		private PrefixTrie.TrieNode root;
		private bool caseSensitive;
		private int count;

		public PrefixTrie(bool caseSensitive)
		{
			root = new PrefixTrie.TrieNode(null, null);
			this.caseSensitive = caseSensitive;
		}

		static PrefixTrie()
		{
			LicenseManager.Validate(typeof(PrefixTrie));
		}

        /// <summary>
        /// Gets the number of insertions made into the tree.
        /// </summary>
        [SpecialName]
        public int GetCount()
        {
            return count;
        }

        /// <summary>
        /// Used to get the data associated with the word found at the given position of the buffer.
        /// </summary>
        [SpecialName]
        public object Find(TextBuffer buffer, TextSection section, int start, int length)
        {
            if (length == 0)
            {
                return null;
            }
            PrefixTrie.TrieNode node = root;
            // Section offset plus start gives the buffer position of the word's first character.
            int offset = section.GetOffset() + start;
            if (caseSensitive)
            {
                for (int i = 0; i < length; i++)
                {
                    // Characters above 255 share slots, e.g. 321 % 256 = 65 lands with 'A', so
                    // reaching a node proves nothing until its full key is checked.
                    int index = buffer.GetCharAt(offset + i) % 256;
                    node = node.GetChild(index);
                    if (node == null)
                    {
                        return null;
                    }
                    // The first stored word along the path that passes the check is returned, so a
                    // shorter word wins over a longer one sharing its prefix.
                    if (node.value != null && TextUtility.RegionMatches(buffer, offset, length, node.key))
                    {
                        return node.value;
                    }
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    // Upper-casing each buffer character matches the upper-cased keys Insert
                    // stores.
                    int index = char.ToUpper(buffer.GetCharAt(offset + i)) % 256;
                    node = node.GetChild(index);
                    if (node == null)
                    {
                        return null;
                    }
                    if (node.value != null && TextUtility.RegionMatches(buffer, caseSensitive, offset, length, node.key))
                    {
                        return node.value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Used to set the data associated with a string.
        /// </summary>
        /// <param name="key">The string used as the index/pointer to the data.</param>
        /// <param name="value">The data to be associated with the string key.</param>
        [SpecialName]
        public void Insert(string key, object value)
        {
            PrefixTrie.TrieNode parent = root;
            PrefixTrie.TrieNode node = root;
            if (!caseSensitive)
            {
                // Keys are stored upper-case so Find can match them case-insensitively.
                key = key.ToUpper();
            }
            // This counts calls, not distinct words: replacing a word, an empty key and each
            // re-insert below all add one.
            count++;
            for (int i = 0; i < key.Length; i++)
            {
                int index = key[i] % 256;
                node = node.GetChild(index);
                if (node == null)
                {
                    // The whole key goes into one new node, so a tail with no siblings costs a
                    // single node rather than one per character.
                    parent.SetChild(index, new PrefixTrie.TrieNode(value, key));
                    return;
                }
                // A word parked here whose length differs from i is cleared and inserted again so
                // it can settle elsewhere and free this node.
                if (node.key != null && node.key.Length != i)
                {
                    string movedKey = node.key;
                    object movedValue = node.value;
                    node.value = node.key = null;
                    Insert(movedKey, movedValue);
                }
                // This overwrites any word already ending at this node.
                if (i == key.Length - 1)
                {
                    node.key = key;
                    node.value = value;
                    return;
                }
                parent = node;
            }
        }

	}
}

/*
 * Holds the settings of one syntax span: a display name, a base text style with optional primary
 * and secondary styles, open and close characters, an escape character and several flags. The
 * constructor sets the primary and secondary styles to the base style, so their getters fall back
 * to the base only if those fields are null. Only Scope and CaseSensitive have setters; the other
 * values are fixed once constructed.
 */
using TELLAVEL.EditorX.Controller;
using TextStyles;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
	internal sealed class SyntaxSpan
	{
		
		/// <summary>
		/// Set from the constructor and independent of caseSensitive, which starts false and
		/// changes only through its setter.
		/// </summary>
		private bool ignoreCase;
		
		private TextStyle basePattern;
		
		private TextStyle primaryPattern;
		
		private TextStyle secondaryPattern;
		
		private char[] openChars;
		
		private char[] closeChars;
		
		private string displayName;
		
		private string extraText;
		
		private RuleSet scope;
		
		private char escapeChar;
		
		private bool caseSensitive;
		
		private bool useRegex;
		
		private bool? tristateOption;
		
		private bool isEnabled;
		
		internal RuleSet Scope
		{
			get
			{
				return this.scope;
			}
			set
			{
				this.scope = value;
			}
		}
		
		public bool CaseSensitive
		{
			get
			{
				return this.caseSensitive;
			}
			set
			{
				this.caseSensitive = value;
			}
		}
		
		public bool IgnoreCase
		{
			get
			{
				return this.ignoreCase;
			}
		}
		
		/// <summary>
		/// Returns the array itself, so a caller can change its contents in place.
		/// </summary>
		public char[] OpenChars
		{
			get
			{
				return this.openChars;
			}
		}
		
		public char[] CloseChars
		{
			get
			{
				return this.closeChars;
			}
		}
		
		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
		}
		
		public TextStyle BasePattern
		{
			get
			{
				return this.basePattern;
			}
		}
		
		public TextStyle PrimaryPattern
		{
			get
			{
				// Falls back to the base style when no primary style is set.
				if (this.primaryPattern != null)
				{
					return this.primaryPattern;
				}
				return this.basePattern;
			}
		}
		
		public TextStyle SecondaryPattern
		{
			get
			{
				if (this.secondaryPattern == null)
				{
					return this.basePattern;
				}
				return this.secondaryPattern;
			}
		}
		
		public string ExtraText
		{
			get
			{
				return this.extraText;
			}
		}
		
		public bool? TristateOption
		{
			get
			{
				return this.tristateOption;
			}
		}
		
		public bool UseRegex
		{
			get
			{
				return this.useRegex;
			}
		}
		
		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
		}
		
		public char EscapeChar
		{
			get
			{
				return this.escapeChar;
			}
		}
		
		/// <summary>
		/// Bold, italic and colour go into one TextStyle whose fourth argument is always true here;
		/// each of the open and close characters becomes a one-element array, e.g. '(' gives ['('].
		/// </summary>
		public SyntaxSpan(string displayName, bool bold, bool italic, string color, bool ignoreCase, char escapeChar, char openChar, char closeChar)
		{
			this.basePattern = new TextStyle(color, bold, italic, true);
			this.escapeChar = escapeChar;
			this.displayName = displayName;
			this.ignoreCase = ignoreCase;
			this.openChars = new char[]
			{
				openChar
			};
			this.primaryPattern = this.basePattern;
			this.closeChars = new char[]
			{
				closeChar
			};
			this.secondaryPattern = this.basePattern;
		}
	}
}

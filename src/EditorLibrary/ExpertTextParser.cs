/*
 * Parses and navigates the text of an expert-mode script editor. Static helpers scan a TextBuffer
 * or plain strings by character class (identifier, whitespace, other) to find words, brackets,
 * indentation and the expression before the caret, and decide when to insert a space
 * automatically. The nested ExpertContext struct parses one command line shaped like
 * Group.Function(name=value, ...) into FunctionName, a Parameters dictionary and a CursorPosition
 * saying what the end of the text is on. ValidateCommand then checks those parsed values against
 * an ICommand. ResolveBaseObjectType links the two halves by handing a parsed context to
 * ItemCatalog. The static keyword tables are filled once, after license validation, in the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TA.CustomControls;
using System.Text;
using System.Windows.Forms;
using Automation;
using Automation.Core.Shared.Api.Common;
using Automation.Common;
using Automation.Core.Shared.Api.OmronV6;
using Automation.Core.Shared.Api.OmronV8;
using Automation.Core.Shared.Api.UIEditorCommon;
using Automation.Core.Shared.Api.CommonInterfaces;
using Automation.Core.Shared.Assets;
using Automation.Core.Shared.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using System.Web;
using AppResources;
using App.Editor.Sections;
using EditorX.Catalogs;
using ExpertEditor;
using LicenseProviders;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace EditorLibrary
{
    /// <summary>
    /// LicenseManager.Validate in each static constructor uses the provider named here, so the
    /// license check runs before any member of the type is first used.
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal sealed class ExpertTextParser
    {
        /// <summary>
        /// Shared by every caller: GetIndentLevel resets it and then leaves it holding the
        /// indentation it counted.
        /// </summary>
        private static string tabs;
        private char[] separators;
        public static string[] ValueKeywords;
        private static string[] reservedWords;
        /// <summary>
        /// Prefixes that GetIndentLevel counts as one extra indentation level.
        /// </summary>
        private static string[] controlicons;
        /// <summary>
        /// Lines that start with one of these are not parsed by ParseCommandText; the array is
        /// empty, so that early return never happens.
        /// </summary>
        private static string[] ignoredPrefixes;

        public ExpertTextParser()
        {
            separators = new char[] { '(', ',', '=', ' ' };
        }

        static ExpertTextParser()
        {
            // Runs first, so a failed check (LicenseManager.Validate throws) stops type
            // initialization before any table is filled, and later uses of the type fail.
            LicenseManager.Validate(typeof(ExpertTextParser));
            tabs = "";
            // Each table holds six strings from ModuleLoader.DecryptPayloadString. ValueKeywords
            // is public, so other code can read it.
            ValueKeywords = new string[] { ModuleLoader.DecryptPayloadString(128254), ModuleLoader.DecryptPayloadString(128262), ModuleLoader.DecryptPayloadString(128274), ModuleLoader.DecryptPayloadString(128286), ModuleLoader.DecryptPayloadString(128302), ModuleLoader.DecryptPayloadString(128322) };
            reservedWords = new string[] { ModuleLoader.DecryptPayloadString(128336), ModuleLoader.DecryptPayloadString(128350), ModuleLoader.DecryptPayloadString(128368), ModuleLoader.DecryptPayloadString(128380), ModuleLoader.DecryptPayloadString(128396), ModuleLoader.DecryptPayloadString(128416) };
            controlicons = new string[] { ModuleLoader.DecryptPayloadString(128436), ModuleLoader.DecryptPayloadString(128444), ModuleLoader.DecryptPayloadString(128456), ModuleLoader.DecryptPayloadString(128470), ModuleLoader.DecryptPayloadString(128482), ModuleLoader.DecryptPayloadString(128498) };
            ignoredPrefixes = new string[0];
        }

		#region Public Methods

        /// <summary>
        /// Converts only the leading run of spaces and tabs; the rest of the line is copied
        /// unchanged. Every tabSize spaces become one tab and an existing tab is kept. Example with
        /// tabSize 4 and "      x" (six spaces): the first four spaces give a tab, two remain
        /// pending, 'x' stops the loop, and the result is "\t  x". Spaces that have not yet made a
        /// full tab before a tab character are dropped, so "  \tx" gives "\tx". A line of only
        /// whitespace gives just its tabs, with the pending spaces dropped.
        /// </summary>
        static public string ConvertSpacesToTabs(string text, int tabSize)
        {

            StringBuilder str = new StringBuilder(text.Length);
            int tabs = 0;
            int i = 0;
            for (i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    tabs++;
                    if (tabs == tabSize)
                    {
                        str.Append("\t");
                        tabs = 0;
                    }
                    else
                        continue;
                }
                else if (text[i] == '\t')
                {
                    str.Append("\t");
                    tabs = 0;
                    continue;
                }
                else
                {
                    break;
                }
            }

            // i - tabs steps back over the pending spaces so they are kept in front of the first
            // non-blank character.
            if (i < text.Length)
                str.Append(text.Substring(i - tabs));
            return str.ToString();
        }

        /// <summary>
        /// Uses char.IsLetterOrDigit, so non-ASCII letters and digits count as identifier
        /// characters as well.
        /// </summary>
        static public bool IsIdentifierChar(char c)
        {
            if (char.IsLetterOrDigit(c) || c == '_')
                return true;
            else
                return false;
        }

        /// <summary>
        /// Walks backward from position to the start of the expression being typed: identifiers,
        /// '.', "-&gt;", whitespace, and whole () or [] groups that are jumped over via
        /// FindMatchingBracket. It stops at a line break, '}', a keyword, or any other character.
        /// The text from that start to the editor's current caret (which can differ from position)
        /// is returned trimmed. A quote close to position returns a resource marker instead, and a
        /// quote further back returns null.
        /// </summary>
        static public string GetExpressionAtCursor(ExpertEditorControl editor, int position)
        {
            TextBuffer buffer = editor.Context;
            int pos = position;

            while (pos > 0)
            {
                char current = buffer.GetCharAt(pos - 1);
                // The loop reads the character before pos, so pos always marks the end of the part
                // still to be examined.
                if (current == '\n' || current == '\r' || current == '}')
                {
                    break;
                }
                else if (current == '"')
                {
                    // A double quote within the two characters before position yields the
                    // STR_START_C marker; one further back means the expression ran into a string,
                    // so null is returned.
                    if (pos < position - 1)
                        return null;
                    else
                        return VisualTriggerEditor.Resource.ApplicationResources.STR_START_C;
                }
                else if (current == '\'')
                {
                    // Same rule for a single quote, using the STR_START_B marker.
                    if (pos < position - 1)
                        return null;
                    else
                        return VisualTriggerEditor.Resource.ApplicationResources.STR_START_B;
                }
                else if (current == ')')
                {
                    // The ')' is at pos - 1, so the search for its '(' starts one character before
                    // it. The returned offset becomes pos. A negative result ends the loop and
                    // makes the method return an empty string.
                    pos = FindMatchingBracket(buffer, pos - 2, '(', ')');
                    continue;
                }
                else if (current == ']')
                {
                    pos = FindMatchingBracket(buffer, pos - 2, '[', ']');
                    continue;
                }
                else if (current == '.')
                {
                    pos--;
                    continue;
                }
                else if (current == '>')
                {
                    // '>' is only accepted as the second half of "->"; both characters are skipped
                    // together.
                    if (pos < 2 || buffer.GetCharAt(pos - 2) != '-')
                        break;
                    pos -= 2;
                    continue;
                }

                // Whitespace between parts is skipped, so "a . b" or "foo bar" are read as one
                // expression.
                if (char.IsWhiteSpace(current))
                {
                    pos--;
                    continue;
                }

                // Extends start backward over the whole identifier that ends at pos - 1.
                int start = pos - 1;
                if (!IsIdentifierChar(buffer.GetCharAt(start)))
                    break;
                while (start > 0 && IsIdentifierChar(buffer.GetCharAt(start - 1)))
                    start--;

                string word = buffer.GetText(start, pos - start).Trim();
                // A keyword from the resources, or the one extra string, ends the expression so it
                // is not made part of it.
                if (word == VisualTriggerEditor.Resource.ApplicationResources.GLOBAL_TRUE || word == VisualTriggerEditor.Resource.ApplicationResources.GLOBAL_FALSE || word == VisualTriggerEditor.Resource.ApplicationResources.GLOBAL_NOT || word == VisualTriggerEditor.Resource.ApplicationResources.GLOBAL_OR || word == VisualTriggerEditor.Resource.ApplicationResources.GLOBAL_AND || word == ModuleLoader.DecryptPayloadString(128190) || (word.Length > 0 && !IsIdentifierChar(word[0])))
                    break;

                pos = start;
            }

            // Reached when bracket matching returned a negative offset.
            if (pos < 0)
                return string.Empty;

            // If bracket matching moved pos onto an earlier line, only the text after the last
            // line break is kept.
            int caret = editor.GetCaret().GetPosition();
            string text = buffer.GetText(pos, caret - pos).TrimEnd();
            int lineBreak = text.LastIndexOf('\n');
            if (lineBreak >= 0)
                pos += lineBreak + 1;

            return buffer.GetText(pos, caret - pos).Trim();
        }

        /// <summary>
        /// Same three classes as CharacterType; SkipSameCategoryRun and SkipSameCategoryRunBackward
        /// compare these values.
        /// </summary>
        static public CharacterType GetCharacterType(char c)
        {
            if (IsIdentifierChar(c))
                return CharacterType.LetterDigitOrUnderscore;
            if (char.IsWhiteSpace(c))
                return CharacterType.WhiteSpace;
            return CharacterType.Other;
        }
        /// <summary>
        /// Returns the first non-whitespace offset at or after pos, or the text length if only
        /// whitespace follows. Line breaks count as whitespace, so this can cross lines.
        /// </summary>
        static public int SkipWhitespace(TextBuffer source, int pos)
        {
            while (pos < source.GetTextLength() && char.IsWhiteSpace(source.GetCharAt(pos))) ++pos;
            return pos;
        }
        /// <summary>
        /// Moves past identifier characters but never beyond the end of the chunk that contains
        /// pos.
        /// </summary>
        static public int SkipWordForward(TextBuffer source, int pos)
        {
            var sl = source.GetChunkForOffset(pos);
            var last = sl.GetOffset() + sl.GetLength();
            while (pos < last && IsIdentifierChar(source.GetCharAt(pos))) ++pos;
            return pos;
        }
        /// <summary>
        /// Mirror of SkipWordForward, bounded by the start of the chunk that contains pos.
        /// </summary>
        static public int SkipWordBackward(TextBuffer source, int pos)
        {
            var sl = source.GetChunkForOffset(pos);
            while (pos > sl.GetOffset() && IsIdentifierChar(source.GetCharAt(pos - 1))) --pos;
            return pos;
        }
        /// <summary>
        /// Counts characters from pos to the end of the current argument's value. Before the first
        /// '=' every character is counted. After it, ')' or ',' returns count - 1 and '"' or '$'
        /// returns count + 1. Example with "a=5)" from pos: 'a' 1, '=' 2, '5' 3, then ')' returns
        /// 2. With "a=\"x" the quote returns 3. With no stop character the count to the end of the
        /// text is returned. Exceptions are logged, and the count reached so far is returned.
        /// </summary>
        static public int CountCharsUntilArgumentEnd(TextBuffer source, int pos)
        {
            int count = 0;
            try
            {
                bool afterAssign = false;
                while (pos < source.GetText().Length)
                {
                    // Only the first '=' switches modes; later '=' characters are counted like any
                    // other.
                    if (source.GetCharAt(pos) == '=' && !afterAssign)
                        afterAssign = true;
                    if (afterAssign)
                    {
                        if (source.GetCharAt(pos) == ')' || source.GetCharAt(pos) == ',')
                            return count - 1;
                        if (source.GetCharAt(pos) == '"' || source.GetCharAt(pos) == '$')
                            return count + 1;
                    }
                    pos++;
                    count++;
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Editor, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(128202), string.Empty, ex);
            }
            return count;
        }
        /// <summary>
        /// Moves past the run of characters with the same class as the one at pos, then past any
        /// whitespace that follows, staying inside pos's chunk. Example in "foo  bar" from 0: the
        /// letters take it to 3, the spaces to 5.
        /// </summary>
        static public int SkipSameCategoryRun(TextBuffer source, int pos)
        {
            var sl = source.GetChunkForOffset(pos);
            var last = sl.GetOffset() + sl.GetLength();
            var fore = GetCharacterType(source.GetCharAt(pos));
            while (pos < last && GetCharacterType(source.GetCharAt(pos)) == fore) ++pos;
            while (pos < last && GetCharacterType(source.GetCharAt(pos)) == CharacterType.WhiteSpace) ++pos;
            return pos;
        }
        /// <summary>
        /// Moves back over the run whose class matches the character before pos. If that run was
        /// whitespace, it also moves back over the run before it, so "foo  |bar" goes back to the
        /// start of "foo". The chunk start is the lower bound, and pos 0 is returned unchanged.
        /// </summary>
        static public int SkipSameCategoryRunBackward(TextBuffer source, int pos)
        {
            if (pos > 0)
            {
                var sl = source.GetChunkForOffset(pos);
                var fore = GetCharacterType(source.GetCharAt(pos - 1));
                while (pos > sl.GetOffset() && GetCharacterType(source.GetCharAt(pos - 1)) == fore) --pos;
                if (fore == CharacterType.WhiteSpace)
                    if (pos > sl.GetOffset())
                    {
                        fore = GetCharacterType(source.GetCharAt(pos - 1));
                        while (pos > sl.GetOffset() && GetCharacterType(source.GetCharAt(pos - 1)) == fore) --pos;
                    }
            }
            return pos;
        }

        /// <summary>
        /// Returns the text of the line with that index, or "" when there is no such line or it is
        /// empty.
        /// </summary>
        static public string GetSpanText(TextBuffer self, int index)
        {
            var sl = self.GetLine(index);
            if (sl != null)
            {
                if (sl.GetLength() > 0)
                    return self.GetText(sl.GetOffset(), sl.GetLength());
                else
                    return "";
            }
            else
                return "";
        }

        /// <summary>
        /// Delegates to the buffer's FormattingService.BackBrace; GetExpressionAtCursor uses the
        /// result as its new scan offset.
        /// </summary>
        static public int FindMatchingBracket(TextBuffer l, int pos, char f, char b)
        {
            return l.FormattingService.BackBrace(l, pos, f, b);
        }

        /// <summary>
        /// Delegates to FormattingService.ForeBrace with the same arguments.
        /// </summary>
        static public int FindMatchingDelimiter(TextBuffer l, int pos, char f, char b)
        {
            return l.FormattingService.ForeBrace(l, pos, f, b);
        }

        /// <summary>The offset of the first character at or after offset that is not a space or tab.</summary>
        static public int FindFirstNonBlank(TextBuffer s, int offset)
        {
            // Unlike SkipWhitespace, stops at '\r' and '\n', so it never leaves the current line.
            // Returns the text length if only blanks follow.
            while (offset < s.GetTextLength() && (s.GetCharAt(offset) == ' ' || s.GetCharAt(offset) == '\t'))
                offset++;
            return offset;
        }

        /// <summary>
        /// Looks up the line by index and tests it with IsBlankSpan.
        /// </summary>
        static public bool IsBlankAt(TextBuffer s, int i)
        {
            return IsBlankSpan(s, s.GetLine(i));
        }

        /// <summary>
        /// True when every character of the section is whitespace; a zero-length section is blank
        /// as well.
        /// </summary>
        static public bool IsBlankSpan(TextBuffer s, TextSection l)
        {
            for (int i = l.GetOffset(); i < l.GetOffset() + l.GetLength(); i++)
            {
                var c = s.GetCharAt(i);
                if (!char.IsWhiteSpace(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Identifier characters plus '.', so dotted names such as "a.b.c" are read as one run.
        /// </summary>
        static private bool IsQualifiedNameChar(char cur)
        {
            return IsIdentifierChar(cur) || cur == '.';
        }

        /// <summary>
        /// Returns the whole dotted name around pos. Example: in "a.b c" at pos 2, back reaches 0
        /// and forw stays 2, giving "a.b". A negative pos, a pos on the buffer's final character or
        /// beyond, or a pos not on a name character gives "".
        /// </summary>
        static public string GetQualifiedNameAt(TextBuffer l, int pos)
        {
            if (pos < 0 || pos >= l.GetTextLength() - 1 || !IsQualifiedNameChar(l.GetCharAt(pos)))
                return string.Empty;

            int back = pos;
            int forw = pos;
            while (back > 0 && IsQualifiedNameChar(l.GetCharAt(back - 1)))
                --back;
            while (forw < l.GetTextLength() - 1 && IsQualifiedNameChar(l.GetCharAt(forw + 1)))
                ++forw;

            return l.GetText(back, forw - back + 1);
        }

        /// <summary>
        /// Counts leading spaces and tabs, one level each, and adds one more level when the whole
        /// string t, including its leading whitespace, starts with one of the controlicons entries.
        /// Example: "\t  x" gives 3. The counted indentation is also left in the static tabs field.
        /// </summary>
        static public int GetIndentLevel(string t)
        {
            tabs = "";
            for (int i = 0; i < t.Length; i++)
            {
                if (t[i] != ' ' && t[i] != '\t')
                {
                    for (int j = 0; j < controlicons.Length; j++)
                    {
                        if (t.StartsWith(controlicons[j]))
                        {

                            tabs += '\t';
                            break;
                        }
                    }
                    break;
                }
                else
                {
                    tabs += t[i];
                }
            }

            return tabs.Length;
        }

        /// <summary>
        /// Returns the leading spaces and tabs after skipping any leading '\n' characters. Example:
        /// "\n\n  \tfoo" gives "  \t". '\r' is not skipped, so a "\r\n" start gives "". Text that
        /// is only '\n' characters gives "".
        /// </summary>
        static public string GetLeadingIndent(string t)
        {
            int i = 0;

            if (t.Length == 0) return "";
            while (t[i] == '\n')
            {
                i++;
                if (i >= t.Length) break;
            }
            t = t.Substring(i);
            i = 0;

            for (; i < t.Length; i++)
            {
                if (t[i] != ' ' && t[i] != '\t')
                    break;
            }

            return (i >= 0 ? t.Substring(0, i) : "");
        }

        /// <summary>
        /// True when c equals the NO_TEXT resource string or appears in the table below. The table
        /// holds the ASCII letters, the digits, the space and the punctuation of a standard
        /// keyboard, but not the single quote, so that character, control characters and non-ASCII
        /// letters all give false.
        /// </summary>
        static public bool IsCommandSymbol(char c)
        {
            if (c.ToString() == VisualTriggerEditor.Resource.ApplicationResources.NO_TEXT)
                return true;

            char[] delims = new [] { 
                ' ', '~', ',', '`', '!', '1', '@', '2', '#', '3', '$', '4', '%', '5', '^', '6', '&', '7', '*', '8', '(', '9', ')', '0', '_', '-', '+', '=',
                'Q', 'q', 'W', 'w', 'E', 'e', 'R', 'r', 'T', 't', 'Y', 'y', 'U', 'u', 'I', 'i', 'O', 'o', 'P', 'p', '{', '[', '}', ']', '|', '\\', '"', 
                ':', ';', 'L', 'l', 'K', 'k', 'J', 'j', 'H', 'h', 'G', 'g', 'F', 'f', 'D', 'd', 'S', 's', 'A', 'a', 'Z', 'z', 'X', 'x', 'C', 'c', 'V', 'v', 
                'B', 'b', 'N', 'n', 'M', 'm', '<', ',', '>', '.', '?', '/'
            };
            foreach (char deli in delims)
            {
                if (deli == c)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Passes both arguments unchanged to MyXmlMap.GetInputText.
        /// </summary>
        static public string LookupInputText(string root , bool forHint)
        {
            return MyXmlMap.GetInputText(root, forHint);
        }

        /// <summary>
        /// Passes the text and language code to the controller's Translate.
        /// </summary>
        static public string TranslateText(string text, string language)
        {
            return TELLAVEL.EditorX.Controller.Global.Translate(text, language);
        }

        /// <summary>
        /// Gives the same answer as IsIdentifierChar, because char.IsLetterOrDigit is true exactly
        /// when IsLetter or IsDigit is.
        /// </summary>
        static public bool IsLetterDigitOrUnderscore(char c)
        {
            if (char.IsLetter(c) == true)
                return true;
            if (char.IsDigit(c) == true)
                return true;
            if (c == '_')
                return true;
            return false;
        }

        /// <summary>
        /// Decides whether a space should be inserted when character a is typed, using the text in
        /// source and toSource. Only letters and digits can trigger it, and never when toSource
        /// starts with '@' after trimming. With both texts non-blank, it returns true when the last
        /// character of source and the character of toSource at that same index are both symbols.
        /// With only toSource non-blank, it returns true when toSource's first character is a
        /// symbol (a leading space counts, since ClassifyInputChar treats it as one). With both
        /// blank, it returns true for a letter. Otherwise it returns false.
        /// </summary>
        static public bool ShouldAutoInsertSpace(string source, string toSource, char a)
        {
            // a <= 31 also covers '\r' and '\n'; all control characters are rejected here.
            if (a == '\r' || a == '\n' || a == ' ' || a <= 31) return false;

            if (char.IsLetterOrDigit(a) == false)
                return false;

            if (toSource.Trim().StartsWith("@") == true)
                return false;

            if (source.Trim().Length > 0 && toSource.Trim().Length > 0)
            {
                if (toSource.Length > source.Length)
                {
                    // Guarded by the length test above, so toSource[source.Length] is always in
                    // range.
                    if (ClassifyInputChar((int)source[source.Length - 1]) == InputCharacterTypes.Symbol && ClassifyInputChar((int)toSource[source.Length]) == InputCharacterTypes.Symbol)
                        return true;
                }
            }
            else if (source.Trim().Length == 0 && toSource.Trim().Length > 0)
            {
                if ((ClassifyInputChar((int)toSource[0]) == InputCharacterTypes.Symbol))
                    return true;
            }
            else if (source.Trim().Length == 0 && toSource.Trim().Length == 0)
            {
                if (char.IsLetter(a) == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the run of letters, digits and underscores at the end of line, gathering them
        /// backward and reversing at the end. Example: "call foo_1" gives "foo_1". A line that ends
        /// in any other character, or is empty, gives "".
        /// </summary>
        public static string GetTrailingWord(string line)
        {
            string expWord = "";
            if (line.Length >= 0)
                for (int i = line.Length - 1; i >= 0; i--)
                {
                    if (char.IsLetterOrDigit(line[i]) || line[i] == '_')
                        expWord += line[i];
                    else
                        break;
                }
            char[] charArray = expWord.ToCharArray();
            System.Array.Reverse(charArray);

            return new string(charArray);
        }

        /// <summary>
        /// ASCII-only classification by code: 65-90 and 97-122 are letters and 48-57 are digits.
        /// Only 8 (backspace) and 13 (carriage return) are control. Everything else, including
        /// space, tab, 10 (line feed) and non-ASCII letters, is a symbol.
        /// </summary>
        public static InputCharacterTypes ClassifyInputChar(int ch)
        {
            if ((ch >= 65 && ch <= 90) || (ch >= 97 && ch <= 122))
                return InputCharacterTypes.Letter;
            if (ch >= 48 && ch <= 57)
                return InputCharacterTypes.Digit;
            if (ch == 8 || ch == 13)
                return InputCharacterTypes.Control;
            return InputCharacterTypes.Symbol;
        }

		/// <summary>
		/// Looks up a variable type only when a last parameter name exists and the cursor is on a
		/// constant or string value. Otherwise it returns OmronFactoryInterface. The context is
		/// handed to ItemCatalog through its static WorkingScript right before GetBaseObjectType
		/// is called.
		/// </summary>
		public static BaseObjectsTypes ResolveBaseObjectType(ExpertContext context)
		{
			if (context.GetLastParameterName().Trim().Length > 0)
			{
				if (context.CursorPosition == CursorPositions.Value_Constant || context.CursorPosition == CursorPositions.Value_String)
				{
					ItemCatalog.WorkingScript = context;
					return ItemCatalog.GetBaseObjectType();
				}
			}
			return BaseObjectsTypes.OmronFactoryInterface;
		}

        #endregion

        /// <summary>
        /// A mutable struct, so assigning or passing it copies the fields. A copy's cache updates
        /// from GetParameterEnums do not reach the original, but Parameters and the enum dictionary
        /// are references and stay shared between copies.
        /// </summary>
        public struct ExpertContext
        {
            /// <summary>
            /// Group, function and parameter name used by the last GetParameterEnums lookup; they
            /// form its cache key.
            /// </summary>
            private string cachedGroup;
            private string cachedFunction;
            private string cachedParameter;
            /// <summary>
            /// The result of the last lookup, returned again while the cache key is unchanged.
            /// </summary>
            private Dictionary<string, string> parameterEnums;
            public string FunctionName;
            public Dictionary<string, string> Parameters;
            public CursorPositions CursorPosition;
            public string ErrorMessage;
            public bool IsInsideString;

            static ExpertContext()
            {
                // Same license check as the outer class, run before the struct's first use.
                LicenseManager.Validate(typeof(ExpertContext));
            }

            /// <summary>
            /// Starts with an empty cache and IsInsideString false; parameters are taken as given,
            /// not copied.
            /// </summary>
            public ExpertContext(string functionName, string errorMessage, Dictionary<string, string> pParameters, CursorPositions cursorPosition)
            {
                FunctionName = functionName;
                Parameters = pParameters;
                ErrorMessage = errorMessage;
                CursorPosition = cursorPosition;
                cachedGroup = string.Empty;
                cachedFunction = string.Empty;
                cachedParameter = string.Empty;
                parameterEnums = new Dictionary<string, string>();
                IsInsideString = false;
            }

            /// <summary>
            /// Returns the key that comes last in the dictionary's enumeration order, or "" when
            /// there are no parameters. ParseCommandText only adds keys or overwrites their values,
            /// in the order the names appear in the text.
            /// </summary>
            public string GetLastParameterName()
            {
                if (Parameters != null && Parameters.Count > 0)
                {
                    string[] keys = new string[Parameters.Keys.Count];
                    Parameters.Keys.CopyTo(keys, 0);
                    return keys[keys.Length - 1];
                }
                return "";
            }

            /// <summary>
            /// When Parameters is non-null but empty, this looks up the key "", which throws
            /// KeyNotFoundException unless ParseCommandText stored an empty name (from text such as
            /// "F(=1)").
            /// </summary>
            public string GetLastParameterValue()
            {
                if (Parameters != null)
                    return Parameters[GetLastParameterName()];
                return "";
            }

            /// <summary>
            /// Everything before the last dot. Example: "A.B.Func" gives "A.B", and "Func" with no
            /// dot gives "".
            /// </summary>
            public string GetGroupName()
            {
                if (FunctionName != "")
                {
                    string[] parts = FunctionName.Split(new char[] { '.' });
                    string group = "";
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        if (group == "")
                            group = parts[i];
                        else
                            group = group + '.' + parts[i];
                    }
                    return group;
                }
                return "";
            }

            /// <summary>
            /// The part after the last dot. Example: "A.B.Func" gives "Func", and "A." gives "".
            /// </summary>
            public string GetFunctionPart()
            {
                if (FunctionName != "")
                {
                    string[] parts = FunctionName.Split(new char[] { '.' });
                    return parts[parts.Length - 1];
                }
                return "";
            }

            public string GetCachedParameter()
            {
                return cachedParameter;
            }

            /// <summary>
            /// Changes the parameter name that GetParameterEnums compares against, so the next call
            /// can treat the cache as stale.
            /// </summary>
            public void SetCachedParameter(string value)
            {
                cachedParameter = value;
            }

            /// <summary>
            /// Returns the enum values for the last parameter of FunctionName, cached by group,
            /// function and parameter name, all compared without regard to case. Returns null when
            /// there are no parameters. When the function has no group, cachedGroup stays empty and
            /// every call looks the values up again.
            /// </summary>
            public Dictionary<string, string> GetParameterEnums()
            {
                if (Parameters == null)
                    return null;
                if (Parameters.Count <= 0)
                    return null;

                string[] keys = new string[Parameters.Count];
                Parameters.Keys.CopyTo(keys, 0);

                // First use, or no group: record the key and fall through to the lookup.
                if (string.IsNullOrEmpty(cachedGroup))
                {
                    cachedGroup = GetGroupName();
                    cachedFunction = GetFunctionPart();
                    cachedParameter = keys[keys.Length - 1];
                }
                else if (cachedGroup.ToLower().Equals(GetGroupName().ToLower()) && cachedFunction.ToLower().Equals(GetFunctionPart().ToLower()) && cachedParameter.ToLower().Equals(keys[keys.Length - 1].ToLower()))
                {
                    return parameterEnums;
                }
                else
                {
                    cachedGroup = GetGroupName();
                    cachedFunction = GetFunctionPart();
                    cachedParameter = keys[keys.Length - 1];
                    if (parameterEnums == null)
                        parameterEnums = new Dictionary<string, string>();
                    // Clearing empties the same dictionary object that an earlier call returned,
                    // so callers holding that result see it emptied.
                    parameterEnums.Clear();
                }

                if (parameterEnums == null)
                    parameterEnums = new Dictionary<string, string>();
                // The looked-up dictionary replaces the field, so the cleared object is no longer
                // the cached one.
                parameterEnums = MyXmlMap.GetParameterEnumsByExpWord(FunctionName, keys[keys.Length - 1]);
                return parameterEnums;
            }

            /// <summary>
            /// Resets all parsed state, then parses in two phases. The first loop reads the head up
            /// to '('. The second loop is a state machine over the parameter list with five states:
            /// expecting a name, plain value, string literal, $variable$, and number. The loop
            /// stops at the first error, storing a message in ErrorMessage that is formatted with
            /// the character index. At the end CursorPosition tells completion code what the end of
            /// the text is on. Exceptions are logged and turned into ErrorMessage.
            /// </summary>
            public void ParseCommandText(string text, int position)
            {
                try
                {
                    // Format string filled with the index of the offending character.
                    string errorFormat = ModuleLoader.DecryptPayloadString(128518);
                    FunctionName = "";
                    ErrorMessage = "";
                    Parameters = new Dictionary<string, string>();
                    // Blank text keeps this Group position, an empty FunctionName and no
                    // parameters.
                    CursorPosition = CursorPositions.Group;
                    if (string.IsNullOrEmpty(text.Trim()))
                    {
                        ErrorMessage = "";
                        return;
                    }
                    text = text.Trim();
                    foreach (string prefix in ExpertTextParser.ignoredPrefixes)
                    {
                        if (text.StartsWith(prefix))
                            return;
                    }

                    // expectName means a parameter name is being read. hasIndex means the name
                    // contained '['. concatenation means a '+' was just read. afterSpace means a
                    // space ended the current word.
                    bool expectName = false;
                    bool hasIndex = false;
                    bool concatenation = false;
                    bool afterSpace = false;
                    // inString, stringClosed and quoteEscaped together track a quoted value, in
                    // which a doubled quote adds one quote character.
                    bool inString = false;
                    bool stringClosed = false;
                    bool quoteEscaped = false;
                    bool inVariable = false;
                    bool inNumber = false;
                    string token = "";
                    string parameterName = "";
                    int index = 0;
                    char ch = ' ';

                    // Head phase. Letters and '_' build the token until a space is seen. After a
                    // space, a letter is an error, so "Foo Bar(" fails at 'B' while "Foo (" and "A
                    // .B(" are accepted. Digits in the head are errors too.
                    for (; index < text.Length; index++)
                    {
                        ch = text[index];
                        if ((char.IsLetter(ch) || ch == '_') && !afterSpace)
                        {
                            token += ch.ToString();
                            continue;
                        }
                        if (ch == '(')
                        {
                            // FunctionName is the whole trimmed head before '(', dots and inner
                            // spaces included.
                            FunctionName = text.Substring(0, index);
                            CursorPosition = CursorPositions.Parameter;
                            token = "";
                            afterSpace = false;
                            // break skips the for-loop increment, so the '(' is stepped over here
                            // before the second loop starts.
                            index++;
                            break;
                        }
                        if (ch == '.')
                        {
                            // A dot only moves the cursor state and clears afterSpace; the token
                            // keeps growing across dots.
                            CursorPosition = CursorPositions.Function;
                            afterSpace = false;
                        }
                        else if (ch == Convert.ToChar(ModuleLoader.DecryptPayloadString(128596)))
                        {
                            // One specific character, obtained through
                            // ModuleLoader.DecryptPayloadString, is reported as an error at its
                            // index.
                            ErrorMessage = string.Format(errorFormat, index);
                            return;
                        }
                        else if (ch == ' ')
                        {
                            afterSpace = true;
                        }
                        else
                        {
                            // Any other character ends parsing with a message that has no index.
                            ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(128602), new object[0]);
                            return;
                        }
                    }

                    // Without a '(' in the text, index already equals the length and this loop
                    // does not run.
                    expectName = true;
                    hasIndex = false;
                    for (; index < text.Length; index++)
                    {
                        ch = text[index];
                        // Once ')' has closed the list, any further non-space character is an
                        // error at its index.
                        if (CursorPosition == CursorPositions.OutOfFunction)
                        {
                            ErrorMessage = string.Format(errorFormat, index);
                            break;
                        }

                        if (expectName)
                        {
                            CursorPosition = CursorPositions.Parameter;
                            // Name characters are letters, digits, '_' and brackets. The brackets
                            // are dropped from the token but set hasIndex, so "Items[2]" is stored
                            // as "Items2".
                            if ((char.IsLetter(ch) || char.IsDigit(ch) || ch == '_' || ch == '[' || ch == ']') && !afterSpace)
                            {
                                if (!ch.Equals('[') && !ch.Equals(']'))
                                    token += ch.ToString();
                                if (ch.Equals('['))
                                    hasIndex = true;
                                continue;
                            }
                            // A space after a name marks its end, so a later name character falls
                            // through to the error.
                            if (ch == ' ')
                            {
                                if (token.Trim().Length > 0)
                                    afterSpace = true;
                                continue;
                            }
                            // An empty list such as "F()" ends the parse here. The rest of the
                            // text is not examined, and CursorPosition stays Parameter.
                            if (ch == ')' && token.Trim().Length == 0)
                            {
                                index++;
                                break;
                            }
                            // The name is stored with an empty value at once, so
                            // GetLastParameterName sees it while its value is still being typed.
                            if (ch == '=')
                            {
                                parameterName = token;
                                token = "";
                                Parameters.Add(parameterName, "");
                                CursorPosition = CursorPositions.Value_Constant;
                                expectName = false;
                                afterSpace = false;
                                continue;
                            }
                            ErrorMessage = string.Format(errorFormat, index);
                            break;
                        }

                        if (!inString && !inVariable && !inNumber)
                        {
                            // A finished value is stored at ',' or ')'. An empty value is accepted
                            // only when the name had an index: "a[1]=," stores "", while "a=," is
                            // an error.
                            if ((token.Trim().Length > 0 || hasIndex) && (ch == ',' || ch == ')'))
                            {
                                if (!Parameters.ContainsKey(parameterName))
                                    Parameters.Add(parameterName, token);
                                else
                                    Parameters[parameterName] = token;
                                expectName = true;
                                hasIndex = false;
                                concatenation = false;
                                CursorPosition = ch == ',' ? CursorPositions.Parameter : CursorPositions.OutOfFunction;
                                parameterName = "";
                                token = "";
                                continue;
                            }
                            // '+' is kept in the token and allows a new string, variable or number
                            // to follow it.
                            if (token.Trim().Length > 0 && ch == '+')
                            {
                                concatenation = true;
                                token += ch;
                                continue;
                            }
                            if (ch == ' ')
                                continue;
                            // The opening quote is not added to the token. quoteEscaped is set so
                            // that the closing quote is read as the end of the string.
                            if (ch == '"' && (token == "" || concatenation))
                            {
                                CursorPosition = CursorPositions.Value_String;
                                inString = true;
                                stringClosed = false;
                                quoteEscaped = true;
                                concatenation = false;
                                continue;
                            }
                            // A variable value keeps its '$' markers in the token, for example
                            // "$my-var$".
                            if (ch == '$' && (token == "" || concatenation))
                            {
                                CursorPosition = CursorPositions.Value_Variable;
                                token += ch;
                                inVariable = true;
                                concatenation = false;
                                continue;
                            }
                            // char.IsNumber starts a number, but only char.IsDigit and '.' extend
                            // it.
                            if (char.IsNumber(ch) && (token == "" || concatenation))
                            {
                                CursorPosition = CursorPositions.Value_Constant;
                                token += ch;
                                inNumber = true;
                                concatenation = false;
                                continue;
                            }
                            // Any other character is an error at its index.
                            ErrorMessage = string.Format(errorFormat, index);
                            break;
                        }

                        if (inString && !inVariable && !inNumber)
                        {
                            // The first quote closes the string; the next character decides
                            // whether it was really a doubled quote.
                            if (ch == '"' && !stringClosed)
                            {
                                stringClosed = true;
                                quoteEscaped = false;
                                continue;
                            }
                            // A quote right after the closing quote is a doubled quote: one '"' is
                            // added and the string reopens. Example: "a""b" stores a"b.
                            if (ch == '"' && stringClosed && !quoteEscaped)
                            {
                                token += ch.ToString();
                                quoteEscaped = true;
                                stringClosed = false;
                                continue;
                            }
                            // A space or '+' after the closing quote is read again in the plain value
                            // state, which skips spaces, joins with '+' and stores at ',' or ')'.
                            if (stringClosed && (ch == ' ' || ch == '+'))
                            {
                                Parameters[parameterName] = token;
                                inString = false;
                                index--;
                                continue;
                            }
                            // ',' after the string expects the next name; ')' leaves the function.
                            if (stringClosed && (ch == ',' || ch == ')'))
                            {
                                Parameters[parameterName] = token;
                                inString = false;
                                expectName = true;
                                token = "";
                                if (ch == ',')
                                {
                                    CursorPosition = CursorPositions.Parameter;
                                    expectName = true;
                                    continue;
                                }
                                CursorPosition = CursorPositions.OutOfFunction;
                                expectName = false;
                                continue;
                            }
                            // Any character inside an open string, ',' and ')' included, becomes
                            // part of the value.
                            if (!stringClosed)
                            {
                                token += ch.ToString();
                                continue;
                            }
                            ErrorMessage = string.Format(errorFormat, index);
                            break;
                        }

                        // The second '$' closes the variable and returns to the plain value state,
                        // where ',' or ')' stores the value. A ',' before that closing '$' is an
                        // error.
                        if (!inString && inVariable && !inNumber)
                        {
                            if (ch == '$')
                            {
                                inVariable = false;
                                token += ch;
                                continue;
                            }
                            if (!char.IsLetter(ch) && token.Trim().Length == 0)
                            {
                                ErrorMessage = string.Format(errorFormat, index);
                                break;
                            }
                            if (char.IsLetterOrDigit(ch) || ch == '-' || ch == '_')
                            {
                                token += ch.ToString();
                                continue;
                            }
                            ErrorMessage = string.Format(errorFormat, index);
                            break;
                        }

                        // A non-number character ends the number, and index-- makes the loop read
                        // that character again in the plain value state.
                        if (!inString && !inVariable && inNumber)
                        {
                            if (char.IsDigit(ch) || ch == '.')
                            {
                                token += ch.ToString();
                            }
                            else
                            {
                                inNumber = false;
                                index--;
                            }
                        }
                    }

                    // True only when the text ends inside an open string. Right after the closing
                    // quote, stringClosed makes it false.
                    IsInsideString = inString && !stringClosed;
                    // With no '(', FunctionName is the head read so far. Example: "Motor.Sta"
                    // gives FunctionName "Motor.Sta" with CursorPosition Function.
                    if (CursorPosition == CursorPositions.Group || CursorPosition == CursorPositions.Function)
                    {
                        if (token.Trim().Length > 0)
                            FunctionName = text.Substring(0, index);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and its message appended to a fixed prefix in
                    // ErrorMessage.
                    Log.Write(Log.Modules.Editor, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(128666), string.Empty, ex);
                    ErrorMessage = ModuleLoader.DecryptPayloadString(128684) + ex.Message;
                }
            }

            /// <summary>
            /// Runs only when parsing produced no error and a command is given. The group,
            /// function, unknown-name and single-enum checks stop at the first failure. The Boolean
            /// and enum-key checks overwrite ErrorMessage and go on. Finally the first non-empty
            /// error from CommandValidator replaces whatever was stored, so a later problem can
            /// hide an earlier one.
            /// </summary>
            public void ValidateCommand(ICommand command)
            {
                if (string.IsNullOrEmpty(ErrorMessage) && command != null)
                {
                    if (!string.IsNullOrEmpty(command.Group) && !MyXmlMap.IsValidGroup(command.Group))
                    {
                        ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(128732), command.Group);
                        return;
                    }
                    // Checked only when command.Name is non-empty; the lookup passes command.Group
                    // and command.API.
                    if (!string.IsNullOrEmpty(command.Name) && !MyXmlMap.IsValidFunction(command.Group, command.API))
                    {
                        ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(128790), command.Group);
                        return;
                    }

                    if (Parameters != null)
                    {
                        foreach (KeyValuePair<string, string> pair in Parameters)
                        {
                            bool found = false;
                            foreach (IParameter parameter in command.Parameters)
                            {
                                // Parameter names match ExpertWord without regard to case.
                                if (parameter.ExpertWord.ToLower().Equals(pair.Key.ToLower()))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(128898), pair.Key);
                                return;
                            }
                        }
                    }

                    foreach (IParameter parameter in command.Parameters)
                    {
                        Dictionary<string, string> enumValues = parameter.GetEnumValues(true);
                        // Unlike the name check above, this lookup uses ExpertWord with exact
                        // case. A Boolean value must equal one of two fixed strings, and an empty
                        // value is an error only for a non-optional parameter.
                        if (parameter.Type == BaseObjectsTypes.Boolean && Parameters != null && Parameters.ContainsKey(parameter.ExpertWord))
                        {
                            if (!string.IsNullOrEmpty(Parameters[parameter.ExpertWord]))
                            {
                                if (!Parameters[parameter.ExpertWord].Equals(ModuleLoader.DecryptPayloadString(128992)) && !Parameters[parameter.ExpertWord].Equals(ModuleLoader.DecryptPayloadString(129002)))
                                    ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(129010), parameter.Caption);
                            }
                            else if (!parameter.Optional)
                            {
                                ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(129096), parameter.Caption);
                            }
                        }

                        if (enumValues != null && enumValues.Count > 0)
                        {
                            if (parameter.Visible && Parameters != null)
                            {
                                // The parsed value is skipped when the enum allows an empty value
                                // or one specific value, or when the parameter was not typed.
                                // Otherwise it must equal one of the enum's values, compared with
                                // exact case.
                                if (enumValues.ContainsValue(string.Empty) || enumValues.ContainsValue(ModuleLoader.DecryptPayloadString(129182)) || !Parameters.ContainsKey(parameter.ExpertWord))
                                    continue;
                                string value = Parameters[parameter.ExpertWord];
                                if (!enumValues.ContainsValue(value))
                                {
                                    ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(129188), parameter.Caption);
                                    return;
                                }
                            }

                            // This check runs for visible and hidden parameters alike. It compares
                            // the enum's keys, without regard to case, with the command's own
                            // current parameter Value, not with the parsed text. A blank key or
                            // one specific key counts as a match.
                            bool matched = false;
                            foreach (KeyValuePair<string, string> item in enumValues)
                            {
                                if (item.Key.Trim().Length.Equals(0) || item.Key.Trim().Equals(ModuleLoader.DecryptPayloadString(129274)))
                                {
                                    matched = true;
                                    break;
                                }
                                if (item.Key.ToLower().Equals(parameter.Value.ToString().ToLower()))
                                {
                                    matched = true;
                                    break;
                                }
                            }
                            if (!matched)
                                ErrorMessage = string.Format(ModuleLoader.DecryptPayloadString(129280), parameter.Caption);
                        }
                    }

                    CommandValidator validator = new CommandValidator();
                    string[] errors = validator.Validate(command as Command);
                    if (errors != null)
                    {
                        foreach (string error in errors)
                        {
                            if (!string.IsNullOrEmpty(error))
                            {
                                ErrorMessage = error;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Character classes compared by SkipSameCategoryRun and SkipSameCategoryRunBackward.
        /// </summary>
        public enum CharacterType : int
        {
            LetterDigitOrUnderscore = 0,
            WhiteSpace = 1,
            Other = 2,
        }

        /// <summary>
        /// What the end of the parsed text is on. Group or Function while the head is read,
        /// Parameter while a name is read, a Value_ state by the kind of value being read, and
        /// OutOfFunction after the closing ')'.
        /// </summary>
        public enum CursorPositions : int
        {
            Group = 0,
            Function = 1,
            Parameter = 2,
            Value_String = 3,
            Value_Variable = 4,
            Value_Constant = 5,
            OutOfFunction = 6,
            None = 7,
            Member = 8,
        }

        /// <summary>
        /// Classes returned by ClassifyInputChar and tested by ShouldAutoInsertSpace.
        /// </summary>
        public enum InputCharacterTypes : int
        {
            Letter = 0,
            Digit = 1,
            Symbol = 2,
            Control = 3,
        }
    }
}

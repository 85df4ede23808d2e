/*
 * Moves the caret to the content of a quoted string value in the argument list of the caret's
 * line. The first loop skips to just past the first '('. The second loop is a state machine. It
 * looks for '=', then reads each value as a quoted string, a '$'-delimited name or a number, and
 * ',' or ')' ends the value. The caret goes just inside the opening quote of the first string
 * value whose quote index is greater than result. If there is none, it goes to the first string
 * value. If there are no string values, it goes to column 0.
 */
using System.ComponentModel;
using EditorLibrary;
using ExpertEditor;
using LicenseProviders;
using ShortcutHandlers;
using TELLAVEL.EditorX.Controller;

namespace Editor.Actions.SelectParameter
{
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class SelectParameterAction : ShortcutHandlerBase
    {
        static SelectParameterAction()
        {
            LicenseManager.Validate(typeof(SelectParameterAction));
        }

        public override void HandleKeyPress(ExpertEditorControl controller)
        {
            var line = ExpertTextParser.GetSpanText(controller.Context, controller.GetCaret().GetLine());
            // result holds the caret's GetPosition value and is compared directly against indexes
            // into line.
            var result = controller.GetCaret().GetPosition();
            var findString = false;
            var stringOn = false;
            var readOn = false;
            var isSemicolonMet = false;
            var isChar1Met = false;
            var isChar2Met = false;
            var asNumber = false;
            var curString = "";
            var curLexem = 0;
            var startResult = 0;
            var curChar = ' ';
            // With no '(', curLexem ends at line.Length, the second loop never runs, and the caret
            // goes to column 0.
            for (; curLexem < line.Length; curLexem++)
            {
                curChar = line[curLexem];
                if (curChar == '(')
                {
                    curLexem++;
                    break;
                }
            }

            findString = true;
            for (; curLexem < line.Length; curLexem++)
            {
                curChar = line[curLexem];
                // findString means a value is being looked for. Everything up to the next '=' is
                // skipped, and curString is reset there.
                if (findString)
                {
                    if (curChar == '=')
                    {
                        curString = "";
                        findString = false;
                    }
                }
                else
                {
                    // Idle value state: no string, '$' name or number is open. Spaces are ignored
                    // here.
                    if (!stringOn && !isChar2Met && !asNumber)
                    {
                        if ((curChar == ',') || (curChar == ')'))
                        {
                            findString = true;
                            readOn = false;
                            curString = "";
                        }
                        else
                        {
                            // A '+' after non-blank text sets readOn, which lets the next string,
                            // '$' or digit start a joined part of the same value.
                            if ((curString.Trim().Length > 0) && (curChar == '+'))
                            {
                                readOn = true;
                                curString += curChar;
                            }
                            else
                            {
                                if (curChar != ' ')
                                {
                                    if (curChar == '"')
                                    {
                                        if ((curString == "") || readOn)
                                        {
                                            // Only the first string start seen in the whole line
                                            // is kept in startResult, as the fallback target.
                                            if (startResult <= 0)
                                            {
                                                startResult = curLexem + 1;
                                            }

                                            // Example: for Call(a="x", b="y") with result 10, the
                                            // quote at 7 is not past 10, so the string is read.
                                            // The quote at 14 is past 10, so the caret goes to
                                            // column 15. With result 20, no quote qualifies, and
                                            // the final line uses startResult 8.
                                            if (curLexem > result)
                                            {
                                                controller.GetCaret().SetPosition(new WordLocation(curLexem + 1, controller.GetCaret().GetLine()));
                                                return;
                                            }

                                            stringOn = true;
                                            isSemicolonMet = false;
                                            isChar1Met = true;
                                            readOn = false;
                                        }

                                        continue;
                                    }

                                    // A '$' that doesn't start a name falls through to the digit
                                    // check below.
                                    if (curChar == '$')
                                    {
                                        if ((curString == "") || readOn)
                                        {
                                            curString += curChar;
                                            isChar2Met = true;
                                            readOn = false;
                                            continue;
                                        }
                                    }

                                    if (char.IsNumber(curChar) && ((curString == "") || readOn))
                                    {
                                        curString += curChar;
                                        asNumber = true;
                                        readOn = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (stringOn && !isChar2Met && !asNumber)
                    {
                        // Inside a string, the first '"' sets isSemicolonMet, which marks the
                        // string as possibly closed.
                        if ((curChar == '\"') && !isSemicolonMet)
                        {
                            isSemicolonMet = true;
                            isChar1Met = false;
                            continue;
                        }

                        // A second '"' right after that one is kept as a literal quote, and the
                        // string stays open.
                        if ((curChar == '\"') && (isSemicolonMet != false) && !isChar1Met)
                        {
                            curString += curChar;
                            isChar1Met = true;
                            isSemicolonMet = false;
                            continue;
                        }

                        // After a closing quote, a space or '+' ends the string mode. A '+'
                        // consumed here does not set readOn.
                        if (isSemicolonMet && (curChar == ' ' || curChar == '+'))
                        {
                            stringOn = false;
                            continue;
                        }

                        if (isSemicolonMet && (curChar == ',' || curChar == ')'))
                        {
                            stringOn = false;
                            // Stepping back one index makes the ',' or ')' run again in the idle
                            // state, where it ends the value.
                            curLexem--;
                            continue;
                        }

                        if (!isSemicolonMet)
                        {
                            curString += curChar;
                            continue;
                        }
                    }
                    else if (!stringOn && isChar2Met && !asNumber)
                    {
                        // The second '$' closes the name. Until then, letters, digits, '-' and '_'
                        // are appended.
                        if (curChar == '$')
                        {
                            isChar2Met = false;
                            curString += curChar;
                            continue;
                        }

                        if ((char.IsLetter(curChar) || (curString.Trim().Length != 0)) && (char.IsLetterOrDigit(curChar) || curChar == '-' || curChar == '_'))
                        {
                            curString += curChar;
                        }
                    }
                    else if (!stringOn && !isChar2Met)
                    {
                        // A number collects digits and '.'. Any other character ends it, and
                        // curLexem-- runs that character again in the idle state.
                        if (asNumber)
                        {
                            if (char.IsDigit(curChar) || curChar == '.')
                            {
                                curString += curChar;
                            }
                            else
                            {
                                asNumber = false;
                                curLexem--;
                            }
                        }
                    }
                }
            }

            // Reached only when no string start lies past result. startResult is 0 if no string
            // value was found.
            controller.GetCaret().SetPosition(new WordLocation(startResult, controller.GetCaret().GetLine()));
        }
    }
}

/*
 * Writes a chosen suggestion or a picked value into the expert editor's text, and drives the
 * suggestion list from the keyboard. OnKeyDown moves the list's selection with arrow and page keys
 * and commits it on Enter or Tab through CommitSelection. CommitSelection calls PickAndInsertValue
 * and then reparses the line to decide whether to open further suggestions. PickAndInsertValue
 * turns some special list entries into a file, folder, data link or registry picker, puts the
 * result inside the surrounding quotes or in place of the partly typed word, and then updates
 * window or service parameters of the command on the caret's line. InsertHelpTemplate, with
 * MapTypeName, adds multi-line templates for some command groups, and all of these methods share
 * the caret, the suggestion list, the tooltip and EditorContext.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Automation.Common;
using Automation.Core.Shared.Common;
using Automation.Core.Shared.Enums;
using TELLAVEL.EditorX.UI.Shared;
using TELLAVEL.EditorX.UI.Shared.Properties;
using TELLAVEL.EditorX.Controller;
using MSDASC;
using ADODB;
using App.Editor;
using AppResources;
using EditorControls;
using EditorLibrary;
using ParameterCoding;

namespace ExpertEditor
{
    internal partial class ExpertEditorControl : Control
    {
        #region Private Functions
        /// <summary>
        /// text is the line text before the caret, or the word being completed, and is also where
        /// the trailing word to replace is taken from. When overrideValue is false the value comes
        /// from the list's current text, otherwise from text itself.
        /// </summary>
        private void PickAndInsertValue(String text, Boolean overrideValue = false)
        {
            String value;

            if (overrideValue == false)
            {
                value = suggestionList.Text;
            }
            else
            {
                value = text;
            }

            // Special entries are matched case-insensitively against the list's own text rather
            // than against value, so a visible list showing the file-name entry opens the file
            // dialog even when overrideValue is true. Value is reset to empty so that a cancelled
            // dialog inserts nothing.
            if (suggestionList.Visible && suggestionList.Text.ToUpper() == Resources.tgtFileNameArtificialValue.ToUpper())
            {
                value = "";
                OpenFileDialog ofd = new OpenFileDialog();

                ofd.Title = Resources.tgtSelectFileDialogBoxTitle + EditorContext.FunctionName + Resources.For + EditorContext.GetLastParameterName();
                ofd.InitialDirectory = GetInitialFolder();
                ofd.Filter = MyXmlMap.GetFileFilter(GetExpertView().Task.Commands[GetCaret().GetLine()].Group, GetExpertView().Task.Commands[GetCaret().GetLine()].Name, EditorContext.GetCachedParameter(), true, GetExpertView().Task.Commands[GetCaret().GetLine()].API);
                // The list entries are cleared and the tooltip hidden before the modal dialog
                // opens, so neither stays on screen above it.
                suggestionList.DisposeEntries();
                toolTip.Hide(this);
                // Existence checks are off, so the dialog accepts the path of a file or folder
                // that does not exist yet.
                ofd.CheckFileExists = false;
                ofd.CheckPathExists = false;
                ofd.ShowDialog();
                // A cancelled dialog leaves FileName empty, so value stays empty and the
                // quoted-string branch below skips the insert.
                if (ofd.FileName.Trim().Length > 0)
                {
                    value = ofd.FileName;
                }
                ofd.Dispose();
            }
            else if (suggestionList.Visible && suggestionList.Text.ToUpper() == Resources.tgtFolderNameArtificialValue.ToUpper())
            {
                value = "";
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                suggestionList.DisposeEntries();
                toolTip.Hide(this);
                fbd.ShowDialog();
                if (fbd.SelectedPath.Trim().Length > 0)
                {
                    value = fbd.SelectedPath;
                }
                fbd.Dispose();
            }
            else if (suggestionList.Visible && suggestionList.Text.ToUpper() == Resources.tgtpForDataLink.ToUpper())
            {
                try
                {
                    suggestionList.DisposeEntries();
                    toolTip.Hide(this);
                    value = "";
                    // The MSDASC Data Link dialog returns an ADO connection object, or null when
                    // cancelled; only its connection string is kept as the value.
                    DataLinks datalinks = new DataLinksClass();
                    object dataLink = ((MSDASC.IDataSourceLocator) datalinks).PromptNew();
                    if (dataLink != null)
                    {
                        _Connection conn = (_Connection)dataLink;
                        value = conn.ConnectionString;
                        // In ADO a State of 1 means open, so an open connection is closed because
                        // only its string is needed.
                        if (conn.State == 1) { conn.Close(); }
                    }
                    datalinks = null;
                }
                catch(Exception e)
                {
                    // On failure value keeps whatever it held when the exception was thrown, and
                    // the error is both logged and shown to the user.
                    Log.Write(Log.Modules.usercontrol, Log.LogTypes.exception, Resources.tgtUserControlErrorFetchingZealingValue, string.Empty, e);
                    MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (suggestionList.Visible && suggestionList.Text.ToUpper() == Resources.tgtpForRegistryLink.ToUpper())
            {
                suggestionList.DisposeEntries();
                CommonMethods common = new CommonMethods();
                // The value is whatever string the registry browser window returns.
                value = common.ShowRegistryBrowserWindow();
            }
            else
            {
                // An ordinary entry takes the same value as chosen at the top of the method.
                if (overrideValue == false)
                {
                    value = suggestionList.Text;
                }
                else
                {
                    value = text;
                }
                // Command-handling identifiers are wrapped in dollar signs, so an entry Init is
                // inserted as $Init$.
                if (suggestionList.ObjectType() == BaseObjectsTypes.commandHandlingId)
                {
                    value = '$' + value + '$';
                }
            }

            // Inside a string value the text between the enclosing quotes is selected first, so
            // InsertText replaces it. An empty value leaves the quoted text as it was.
            if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SelectQuotedText();
                    InsertText(value);
                }
            }
            else
            {
                // Elsewhere the partly typed trailing word of text is replaced. For example, text
                // ending in Fil gives a length of 3, and those 3 characters before the caret are
                // swapped for the value. The caret column then moves forward by the value's
                // length.
                Int32 wordLength = ExpertTextParser.GetTrailingWord(text).Length;
                GetCaret().GetPosition();
                if (wordLength > 0)
                {
                    Context.Replace(GetCaret().GetPosition() - wordLength, wordLength, value);
                    GetCaret().SetColumn(GetCaret().GetColumn() + value.Length);
                }

                else
                {
                    // With no trailing word the value is inserted at the caret.
                    InsertText(value);
                }
            }
            // For a window parameter, unless the list holds handlers, the command on the caret's
            // line gets its window structure and indicator from the list's text, commands,
            // selection and options. The return skips the service step below.
            if (suggestionList.ObjectType() != BaseObjectsTypes.handlerId && GetCurrentParameterType() == BaseObjectsTypes.windowId)
            {
                TELLAVEL.EditorX.UI.Window w = new TELLAVEL.EditorX.UI.Window();
                w.GetCurrentWinStructure(GetExpertView().Task.Commands[GetCaret().GetLine()], false);
                w.SetWindowIndicator(GetExpertView().Task.Commands[GetCaret().GetLine()], suggestionList.Text, false, suggestionList.commands.ToArray(),
                 suggestionList.SelectedIndex, suggestionList.optionList, suggestionList.InsertionIndex());
                return;
            }
            // For a service parameter two parameters of the command are set, both named by strings
            // from ModuleLoader. One receives the service name that ServiceNameResolver finds for
            // the list text, and the other receives the list text itself.
            if (GetCurrentParameterType() == BaseObjectsTypes.serviceId)
            {
                ServiceNameResolver resolver = new ServiceNameResolver();
                GetExpertView().Task.Commands[GetCaret().GetLine()].SetParameter(ModuleLoader.DecryptPayloadString(9690), resolver.FindServiceName(suggestionList.Text));
                GetExpertView().Task.Commands[GetCaret().GetLine()].SetParameter(ModuleLoader.DecryptPayloadString(9716), suggestionList.Text);
            }
        }

        /// <summary>
        /// Picks the file dialog's starting folder from the group and name of the command on the
        /// caret's line, both compared in lower case. Directory, file or folder commands named
        /// delete, exists or management start at the application path plus the root-path resource.
        /// Every other command starts on the desktop. Any exception, such as a caret line with no
        /// command, gives an empty string.
        /// </summary>
        private string GetInitialFolder()
        {
            string sGrp;
            try
            {
                sGrp = string.Empty;
                // ReSharper disable once RedundantAssignment
                switch (GetExpertView().Task.Commands[GetCaret().GetLine()].Group.ToLower())
                {
                    case "directory":
                    case "file":
                    case "folder":
                        {
                            // ReSharper disable once RedundantAssignment
                            switch (GetExpertView().Task.Commands[GetCaret().GetLine()].Name.ToLower())
                            {
                                case "delete":
                                case "exists":
                                case "management":
                                    {
                                        sGrp = Routines.GetApplicationPath() + Resources.tgtRootPath;
                                        break;
                                    }

                                default:
                                    {
                                        sGrp = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                                        break;
                                    }
                            }
                            break;
                        }

                    default:
                        {
                            sGrp = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            break;
                        }
                }
                return sGrp;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Scans five operator strings and acts on the first one that equals the current group name
        /// or is followed by a dot at its start. That match inserts a template of lines and moves
        /// the caret back into it. The loop ends after that first match.
        /// </summary>
        private void InsertHelpTemplate(Boolean bGetSelection = false)
        {
            String[] operators = new String[] { ModuleLoader.DecryptPayloadString(9926), ModuleLoader.DecryptPayloadString(9934), ModuleLoader.DecryptPayloadString(9950), ModuleLoader.DecryptPayloadString(9962), ModuleLoader.DecryptPayloadString(9992) };
            string sResult = string.Empty;
            // Only the branch that clears this flag skips the closing line and its caret
            // placement.
            bool bIsTestCmd = true;
            Int32 iPos;
            foreach (String opt in operators)
            {
                if (EditorContext.GetGroupName().ToUpper().Equals(opt.ToUpper()) || EditorContext.GetGroupName().ToUpper().StartsWith(opt.ToUpper() + '.'))
                {
                    // iPos is measured from the start of the caret's line before anything is
                    // inserted, and is later used as the column the caret returns to.
                    iPos = ExpertTextParser.CountCharsUntilArgumentEnd(Context, Context.GetLineSections()[GetCaret().GetLine()].GetOffset());
                    // The leading indent of the current line is kept so that the closing line
                    // lines up with the opening one.
                    currentValue = ExpertTextParser.GetLeadingIndent(ExpertTextParser.GetSpanText(Context, GetCaret().GetLine()));
                    if (EditorContext.GetGroupName().ToUpper() == ModuleLoader.DecryptPayloadString(10026))
                    {
                        InsertText(ModuleLoader.DecryptPayloadString(10034));
                        InsertText('\t' + argumentIndent);
                    }
                    else if (EditorContext.GetGroupName().ToUpper().Contains(ModuleLoader.DecryptPayloadString(10040)))
                    {
                        bIsTestCmd = false;
                        InsertText(ModuleLoader.DecryptPayloadString(10056));
                        InsertText('\t' + argumentIndent);
                    }
                    else if (EditorContext.GetGroupName().ToUpper() == ModuleLoader.DecryptPayloadString(10062))
                    {
                        // The function part of the context is turned into a placeholder through
                        // MapTypeName.
                        sResult = EditorContext.GetFunctionPart();
                        InsertText(ModuleLoader.DecryptPayloadString(10074));
                        InsertText('\t' + MapTypeName(sResult));
                    }
                    else if (EditorContext.GetGroupName().ToUpper() == ModuleLoader.DecryptPayloadString(10080))
                    {
                        sResult = EditorContext.GetFunctionPart();
                        InsertText(ModuleLoader.DecryptPayloadString(10114));
                        InsertText(ModuleLoader.DecryptPayloadString(10120) + '"' + ModuleLoader.DecryptPayloadString(10196) + '"' + ModuleLoader.DecryptPayloadString(10214));
                        InsertText(ModuleLoader.DecryptPayloadString(10220));
                        InsertText('\t' + MapTypeName(ModuleLoader.DecryptPayloadString(10226)));
                    }
                    else
                    {
                        InsertText(ModuleLoader.DecryptPayloadString(10270));
                        InsertText('\t' + fallbackText);
                    }
                    // A test-style template gets a closing line made of the saved indent, a fixed
                    // string and the operator, with one operator replaced by another string.
                    if (bIsTestCmd)
                    {
                        InsertText(ModuleLoader.DecryptPayloadString(10276));
                        InsertText(currentValue + ModuleLoader.DecryptPayloadString(10282) + (opt != ModuleLoader.DecryptPayloadString(10292) ? opt : ModuleLoader.DecryptPayloadString(10326)));
                        // The caret goes to column iPos two lines up. It goes three lines up when
                        // bGetSelection is set, when iPos is negative, or when the operator is one
                        // particular string.
                        if (!bGetSelection && iPos >= 0 && opt != ModuleLoader.DecryptPayloadString(10338))
                        {
                            GetCaret().SetPosition(new WordLocation(iPos, GetCaret().GetLine() - 2));
                        }
                        else
                        {
                            GetCaret().SetPosition(new WordLocation(iPos, GetCaret().GetLine() - 3));
                        }
                    }
                    else if (!bGetSelection && iPos >= 0)
                    {
                        GetCaret().SetPosition(new WordLocation(iPos, GetCaret().GetLine() - 1));
                    }
                    // For every operator but one, the loop simply stops here. That one operator
                    // also requests the ErrorHandling action before returning.
                    if (!opt.Equals(ModuleLoader.DecryptPayloadString(10372)))
                    {
                        break;
                    }
                    RequestAction(TaskActions.ErrorHandling);
                    return;
                }
            }
        }

        /// <summary>
        /// Lower-cases key and compares it with seven strings, returning the field that belongs to
        /// the matching one. An unmatched key returns tooltipText. A null key throws in ToLower and
        /// is caught, which also returns tooltipText.
        /// </summary>
        private string MapTypeName(string key)
        {
            try
            {
                String sAvoidBlankSpace = string.Empty;
                string sKey = key.ToLower();
                if (sKey == ModuleLoader.DecryptPayloadString(10402))
                {
                    sAvoidBlankSpace = this.fileName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10446))
                {
                    sAvoidBlankSpace = this.languageName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10488))
                {
                    sAvoidBlankSpace = this.doubleTypeName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10530))
                {
                    sAvoidBlankSpace = this.cultureName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10576))
                {
                    sAvoidBlankSpace = this.booleanTypeName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10612))
                {
                    sAvoidBlankSpace = this.dateTypeName;
                }
                else if (sKey == ModuleLoader.DecryptPayloadString(10652))
                {
                    sAvoidBlankSpace = this.objectTypeName;
                }
                else
                {
                    sAvoidBlankSpace = this.tooltipText;
                }
                return sAvoidBlankSpace;
            }
            catch
            {
                return this.tooltipText;
            }
        }

        /// <summary>
        /// Selects the text between the quotes around the caret, after reparsing the line so that
        /// CursorPosition is current.
        /// </summary>
        private void SelectQuotedText()
        {
            try
            {
                EditorContext.ParseCommandText(GetLineTextBeforeCaret(), GetCaret().GetLine());
                string sLine = ExpertTextParser.GetSpanText(Context, GetCaret().GetLine());
                if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String)
                {
                    int iStart = 0;
                    int iEnd = 0;
                    // The left scan starts at the character just before the caret and stops above
                    // index 0, so a quote at index 0 is never found. For the line X "abc" with the
                    // caret at column 4, the quote at index 2 gives iStart 3.
                    for (int i = GetCaret().GetColumn() - 1; i > 0; i--)
                    {
                        if (sLine[i] == '"')
                        {
                            iStart = i + 1;
                            break;
                        }
                    }
                    // The right scan starts at the caret. In the same example the quote at index 6
                    // gives iEnd 6, so abc is selected.
                    for (int i = GetCaret().GetColumn(); i < sLine.Length; i++)
                    {
                        if (sLine[i] == '"')
                        {
                            iEnd = i;
                            break;
                        }
                    }
                    // With empty quotes and the caret between them, both scans give 3. Nothing is
                    // selected and the value goes in at the caret.
                    if (iStart < iEnd)
                    {
                        GetSelectionManager().SetSelection(new TextSelection(Context, new WordLocation(iStart, GetCaret().GetLine()), new WordLocation(iEnd, GetCaret().GetLine())));
                    }
                }
            }
            catch (Exception e)
            {
                // Errors, for example a caret column past the end of the line, are logged and
                // shown as a warning.
                Log.Write(Log.Modules.usercontrol, Log.LogTypes.exception, ModuleLoader.DecryptPayloadString(10736), string.Empty, e);
                MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
        #region Protected Functions
        /// <summary>
        /// Commits the selected entry, then reparses the line to decide what the next suggestions
        /// are. At a member position it simulates a dot keypress to reopen the list. If the list
        /// stays hidden, Backspace is passed to ProcessDialogKey. At a function position it shows
        /// handler suggestions and simulates a dot when any exist, or an opening parenthesis when
        /// none do, then refreshes value suggestions. Any other position closes the list and hides
        /// the tooltip.
        /// </summary>
        private void CommitSelection()
        {
            PickAndInsertValue(ExpertTextParser.GetTrailingWord(GetLineTextBeforeCaret()), false);
            EditorContext.ParseCommandText(GetLineTextBeforeCaret(), GetCaret().GetLine());
            if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Member)
            {
                this.OnKeyPress(new KeyPressEventArgs('.'));
                if (!suggestionList.Visible)
                {
                    this.ProcessDialogKey(Keys.Back);
                }
            }
            else
            {
                if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
                {
                    ShowSuggestions(GetLineTextBeforeCaret(), BaseObjectsTypes.handlerId);
                    if (suggestionList.Items.Count > 0)
                    {
                        this.OnKeyPress(new KeyPressEventArgs('.'));
                    }
                    else
                    {
                        this.OnKeyPress(new KeyPressEventArgs('('));
                    }
                    this.RefreshValueSuggestions();
                }
                else
                {
                    suggestionList.Dispose();
                    toolTip.Hide(this);
                }
            }
        }


        #endregion

        #region Overriden Functions
        /// <summary>
        /// Nothing happens while suggestionList is null. While it is visible, the navigation and
        /// commit keys are handled here so the editor does not also act on them. While it is
        /// hidden, only Enter is intercepted, for auto-indentation.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (suggestionList != null)
            {
                if (suggestionList.Visible)
                {
                    // Each key applies only without Ctrl, Alt or Shift, except Escape.
                    if (e.Control == false && e.Alt == false && e.Shift == false && (e.KeyCode == Keys.Up || e.KeyCode == Keys.PageUp))
                    {
                        if (suggestionList.Items.Count > 0)
                        {
                            // Up selects the previous entry. PageUp briefly focuses the list and
                            // sends a real Up key with redraw turned off, then returns focus to
                            // the editor. With nothing selected, either key selects the first
                            // entry.
                            if (suggestionList.HasSelection())
                            {
                                if (e.KeyCode == Keys.Up)
                                {
                                    suggestionList.SelectPrevious();
                                }
                                else
                                {
                                    ExpertListBox.DisableRedraw(suggestionList);
                                    suggestionList.Focus();
                                    SendKeys.SendWait("{UP}");
                                    this.Focus();
                                    ExpertListBox.EnableRedraw(suggestionList);
                                }
                            }
                            else
                            {
                                suggestionList.SelectedIndex = 0;
                            }
                        }
                        // Marking the key handled keeps the editor's caret from moving while the
                        // list is being navigated.
                        e.Handled = true;
                        return;
                    }
                    else if (e.Control == false && e.Alt == false && e.Shift == false && (e.KeyCode == Keys.Down || e.KeyCode == Keys.PageDown))
                    {
                        if (suggestionList.Items.Count > 0)
                        {
                            // Down selects the next entry. PageDown sends a Right key to the
                            // focused list in the same way as PageUp.
                            if (e.KeyCode == Keys.Down)
                            {
                                suggestionList.SelectNext();
                            }
                            else
                            {
                                ExpertListBox.DisableRedraw(suggestionList);
                                suggestionList.Focus();
                                SendKeys.SendWait("{RIGHT}");
                                this.Focus();
                                ExpertListBox.EnableRedraw(suggestionList);
                            }
                        }
                        e.Handled = true;
                        return;
                    }
                    else if (e.Control == false && e.Alt == false && e.Shift == false && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
                    {
                        // Left and Right dispose the list and the tooltip. The key is not marked
                        // handled, so the caret still moves.
                        if (suggestionList != null)
                        {
                            suggestionList.Dispose();
                        }
                        if (toolTip != null)
                        {
                            toolTip.Dispose();
                        }
                        return;
                    }
                    else if (e.Control == false && e.Alt == false && e.Shift == false && (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab))
                    {
                        // Enter or Tab with a selection commits it and suppresses the key, so no
                        // newline or tab is typed. Without a selection the list closes and the key
                        // goes through as normal.
                        if (suggestionList.HasSelection() == true)
                        {
                            CommitSelection();
                            e.SuppressKeyPress = true;
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            suggestionList.DisposeEntries();
                            toolTip.Hide(this);
                            return;
                        }
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        // Escape closes the list whatever modifiers are held.
                        suggestionList.DisposeEntries();
                        toolTip.Hide(this);
                        // never remove this
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    if (e.Control == false && e.Alt == false && e.Shift == false && e.KeyCode == Keys.Enter && GetCaret().GetLine() >= 0)   //  enter key is pressed
                    {
                        String sResult = "";
                        // GetIndentedText supplies the indent for the new line. When it is
                        // non-empty, the terminator and the indent are inserted in place of the
                        // default Enter. When it is empty, Enter is left to the normal handling.
                        GetIndentedText(out sResult);

                        if (sResult.Length > 0)
                        {

                            e.Handled = true; //prevent "ding" from NT
                            e.SuppressKeyPress = true;
                            InsertText(Resources.tgtTerminator);
                            InsertText(sResult);
                        }
                    }
                }
            }
        }

        #endregion
    }

}

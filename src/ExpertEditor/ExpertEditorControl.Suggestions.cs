/*
 * Handles typing, editor keys and the suggestion popup for an editor control that shows a task's
 * commands, one command per line. OnKeyPress reads the text before the caret and has EditorContext
 * parse it. DetermineContextType then says what kind of value is expected, and the key press
 * opens, filters, commits or closes the ExpertListBox popup, or inserts a function argument
 * template after '(' or Tab. ProcessDialogKey sends non-character keys through OnKeyDown, then
 * HandleEditorKey, which runs the view's key handler and then refreshes value suggestions. Most of
 * these methods read EditorContext state such as CursorPosition, IsInsideString and the cached
 * parameter, so ParseCommandText must run for the caret line before that state is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using TA.Automation.Core.Common;
using TA.Automation.Core.Common.Processes;
using TA.Automation.Core.Common.Exceptions;
using TA.Automation.Core.Common.Interprocess;
using TA.Automation.Core.Common.Exceptions.Automation;
using BaseObjectsTypes = Automation.Core.Shared.Enums.BaseObjectsTypes;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using TELLAVEL.EditorX.Controller;
using AppResources;
using EditorControls;
using EditorLibrary;
using KeyboardShortcuts;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace ExpertEditor
{
    internal partial class ExpertEditorControl : Control
    {
        #region Property

        #region protected
        /// <summary>
        /// Raises clickHandlers with the given arguments; nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnToolTipRequest(CompletionRequestEventArgs e)
        {
            if (clickHandlers != null)
                clickHandlers(this, e);
        }
        #endregion protected
        #endregion Property

        #region Event Handlers
        /// <summary>
        /// After a refresh the caret is repainted, the whole control is invalidated and the scroll
        /// bars are resynchronised with the document.
        /// </summary>
        private void OnEditorRefreshed(object sender, EventArgs e)
        {
            GetCaret().Repaint();
            Invalidate();
            scrollPanel.UpdateScrollBars();
        }

        private void OnEditorReset(object sender, EventArgs e)
        {
            GetCaret().SetPosition(new WordLocation(0, 0));
            GetSelectionManager().GetSelections().Clear();
        }
        #endregion Event Handlers
        #region KeyPress

        /// <summary>
        /// The typed character is not yet in the document, so the methods below append it to the
        /// parsed text themselves, and every early return with Handled set stops the character from
        /// being inserted by HandleCharInput.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Character code 6 skips all parsing and suggestion handling and goes straight to
            // normal input.
            if (e.KeyChar == 6)
            {

                base.OnKeyPress(e);
                HandleCharInput(e.KeyChar);
                return;
            }
            // The current line text before the caret is read only when the document has text;
            // otherwise the empty string is parsed.
            string txtValue = "";
            if (GetScrollPanel().Document.GetText().Length > 0)
            {
                txtValue = GetLineTextBeforeCaret();       //Gives Current Line
            }

            // A line beginning with any entry of resourceNames raises evShowFunctionTooltip with a
            // marker at the caret (WordLocation takes column, then line), then takes the character
            // as plain input without suggestions.
            foreach (string str in resourceNames)
            {
                if (txtValue.StartsWith(str))
                {
                    evShowFunctionTooltip?.Invoke(this, new MarkerEventArgs(new BreakpointMarker(Context, new WordLocation(GetCaret().GetColumn(), GetCaret().GetLine()))));
                    base.OnKeyPress(e);
                    HandleCharInput(e.KeyChar);
                    return;
                }
            }

            // Parsing the trimmed line updates EditorContext.CursorPosition for this line, and
            // DetermineContextType returns whether an expected type exists and gives that type in
            // e2.
            txtValue = txtValue.Trim();
            EditorContext.ParseCommandText(txtValue, GetCaret().GetLine());
            BaseObjectsTypes e2 = BaseObjectsTypes.None;
            bool bHasType = DetermineContextType(out e2);

            string strTemp;
            // With the popup hidden, this branch may open it. With the popup visible, the later
            // branches close it, commit a selection, reopen it for methods or narrow it by the
            // word being typed.
            if (((suggestionList == null) || (suggestionList.Visible == false)))
            {
                // Opens only when a type is known and the caret is in a string or variable value,
                // or when ShouldAutoInsertSpace accepts this character for the line. The typed
                // character is appended to the filter text because the document does not hold it
                // yet.
                if (bHasType && (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String || EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_Variable || ExpertTextParser.ShouldAutoInsertSpace(txtValue, ExpertTextParser.GetSpanText(Context, GetCaret().GetLine()), e.KeyChar)))
                {
                    strTemp = $"{txtValue}{e.KeyChar}";
                    ShowSuggestions(strTemp, e2);
                    this.Focus();

                    // ShowSuggestions inserts variable text directly, so returning with Handled
                    // set keeps the typed character out of the line.
                    if (e2 == BaseObjectsTypes.Variable)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (!bHasType)
            {
                suggestionList.DisposeEntries();
                toolTip.Hide(this);
            }
            else if (ExpertTextParser.ClassifyInputChar(e.KeyChar) == ExpertTextParser.InputCharacterTypes.Symbol)
            {
                // A symbol commits the highlighted entry in place of the trailing word. The line
                // is then read and parsed again because the insertion changed it, so the signature
                // check below sees the new text.
                if (suggestionList.HasSelection())
                {
                    string TempValue = ExpertTextParser.GetTrailingWord(txtValue);
                    PickAndInsertValue(TempValue, false);
                    txtValue = GetLineTextBeforeCaret();
                    EditorContext.ParseCommandText(txtValue, GetCaret().GetLine());
                }
                suggestionList.DisposeEntries();
                toolTip.Hide(this);
                this.Focus();
            }
            else if (e.KeyChar == '.' || e.KeyChar == '(')
            {
                // A '.' or '(' while the popup is open reopens it with method entries for the text
                // so far, without the typed character.
                ShowSuggestions(txtValue, BaseObjectsTypes.TaskMethod);

                this.Focus();
            }
            else
            {
                // Any other character extends the text, and the popup's replacement word becomes
                // the trailing word including that character.
                txtValue = $"{txtValue}{e.KeyChar}";
                suggestionList.setReplacment(ExpertTextParser.GetTrailingWord(txtValue));
                this.Focus();
            }

            // Runs after whichever branch above ran, so any '.' that reaches here opens the method
            // list, even when the popup was hidden.
            if (e.KeyChar == '.')
            {
                ShowSuggestions(txtValue, BaseObjectsTypes.TaskMethod);
                this.Focus();
            }

            /*****Automatic Function Signature Display******/
            if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
            {

                // In function position, '(' or Tab inserts the argument text that LookupInputText
                // returns. With "a, b" as an example, Tab inserts "(a, b)" and '(' inserts "(a,
                // b)" as well, built from the typed character plus the text and a closing
                // parenthesis.
                if (e.KeyChar == '(' || e.KeyChar == '\t')
                {
                    currentValue = ExpertTextParser.LookupInputText(txtValue.Trim(), false);
                    if (currentValue.Length > 0)
                    {
                        // The insertion, the help template and the caret moves form one undo
                        // group, so a single undo removes the whole template.
                        Context.GetUndoStack().BeginGroup();
                        if (e.KeyChar == '\t')
                            InsertText($"({currentValue})");
                        else

                            InsertText($"{e.KeyChar}{currentValue})");
                        this.Focus();
                        // The line is remembered before InsertHelpTemplate runs, because special
                        // pairs return the caret to column 0 of this line.
                        int iTemp = GetCaret().GetLine();
                        // IsSpecialWordPair checks the group name and function part, and the
                        // result is passed to InsertHelpTemplate.
                        bool bConditionCheck = IsSpecialWordPair(EditorContext.GetGroupName(), EditorContext.GetFunctionPart());

                        InsertHelpTemplate(bConditionCheck);


                        // For ordinary functions the caret is moved to the column
                        // CountCharsUntilArgumentEnd gives, counted from the line section's
                        // offset. A negative result leaves the caret where it is.
                        if (!bConditionCheck)
                        {
                            int index = -1;
                            index = ExpertTextParser.CountCharsUntilArgumentEnd(Context, Context.GetLineSections()[GetCaret().GetLine()].GetOffset());
                            if (index >= 0)
                            {
                                GetCaret().SetPosition(new WordLocation(index, GetCaret().GetLine()));
                            }
                        }
                        Context.GetUndoStack().EndGroup();
                        // Handled and the return skip base.OnKeyPress and HandleCharInput, so the
                        // '(' or Tab is not inserted a second time.
                        e.Handled = true;
                        if (bConditionCheck)
                        {
                            // Special pairs end with the caret at the start of the remembered
                            // line, and evCommandModification is raised with null sender and
                            // arguments.
                            GetCaret().SetPosition(new WordLocation(0, iTemp));
                            evCommandModification?.Invoke(null, null);
                        }
                        return;

                    }
                    // When no argument text is found, empty parentheses are inserted and the key
                    // is consumed.
                    if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
                    {
                        InsertText("()");
                        e.Handled = true;
                        return;
                    }
                }
            }
            /*****Automatic Function Signature Display Ends******/

            base.OnKeyPress(e);
            // Every path that did not return earlier inserts the typed character normally here.
            HandleCharInput(e.KeyChar);
        }

        /// <summary>
        /// This method check the Method on base of Methodname and its parameters
        /// </summary>
        /// <param name="strMethodName"></param>
        /// <param name="strParameters"></param>
        /// <returns></returns>
        private bool IsSpecialWordPair(string strMethodName, string strParameters)
        {
            // Returns true for the command and function-part pairs that get the special template,
            // and false for all others. Command names are compared after lowering; some function
            // parts are compared exactly and others after lowering. Some commands, such as the if
            // block, variable, dialog, select case and SQL, match whatever the second part is.
            if (strMethodName.ToLower().Equals(Value.CMD_IF_BLOCK.ToLower()))
                return true;
            // For the type converter command, only the listed converter methods match; the first
            // five are compared case-sensitively and the rest after lowering.
            if (strMethodName.ToLower().Equals(Value.CMD_TYPE_CONVERTER.ToLower()))
            {
                if (strParameters.Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertColor))
                    return true;
                else if (strParameters.Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertFlagEnumValue))
                    return true;
                else if (strParameters.Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertIntoEnumList))
                    return true;
                else if (strParameters.Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertIntoEnumValue))
                    return true;
                else if (strParameters.Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertObject))
                    return true;
                else if (strParameters.ToLower().Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertIntoMessage.ToLower()))
                    return true;
                else if (strParameters.ToLower().Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertMessageIntoXmlElement.ToLower()))
                    return true;
                else if (strParameters.ToLower().Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertStringArrayIntoString.ToLower()))
                    return true;
                else if (strParameters.ToLower().Equals(Value.CMD_TYPE_CONVERTER_METHOD_ConvertXmlNodeListIntoXml.ToLower()))
                    return true;
                else if (strParameters.ToLower().Equals(ModuleLoader.DecryptPayloadString(11252).ToLower()))
                    return true;

            }

            if (strMethodName.ToLower().Equals(Value.CMD_VARIABLE.ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_DIALOG.ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_IMAGE_FROM_BYTES) && strParameters.ToLower().Equals(Value.CMD_IMAGE_FROM_BYTES_ARGB))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_SELECT_CASE.ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_CASE.ToLower()) && strParameters.Equals(ModuleLoader.DecryptPayloadString(11398)))
                return true;
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11432).ToLower()) && strParameters.Equals(ModuleLoader.DecryptPayloadString(11462)))
                return true;
            // Rules using EndsWith match any command name with that ending, not only one exact
            // name.
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11474).ToLower()) || strMethodName.ToLower().EndsWith(ModuleLoader.DecryptPayloadString(11510).ToLower()))
                return true;
            if (strMethodName.ToLower().EndsWith(ModuleLoader.DecryptPayloadString(11548).ToLower()))
                return true;
            if (strMethodName.ToLower().EndsWith(ModuleLoader.DecryptPayloadString(11572).ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11602).ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11612).ToLower()))
                return true;
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11642).ToLower()))
                return true;
            // These four command names share one list of four accepted function parts, each
            // compared case-sensitively.
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11668).ToLower()) || strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11692).ToLower()) || strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11708).ToLower()) || strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11716).ToLower()))
            {
                if (strParameters.Equals(ModuleLoader.DecryptPayloadString(11740)))
                    return true;
                else if (strParameters.Equals(ModuleLoader.DecryptPayloadString(11760)))
                    return true;
                else if (strParameters.Equals(ModuleLoader.DecryptPayloadString(11780)))
                    return true;
                else if (strParameters.Equals(ModuleLoader.DecryptPayloadString(11828)))
                    return true;
            }
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11848).ToLower()) && strParameters.ToLower().Equals(ModuleLoader.DecryptPayloadString(11858)))
                return true;
            // A mail command matches only together with the alternate view or attachment part.
            if ((strMethodName.ToLower().Equals(Value.CMD_MAILMESSAGE) || strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(11902))) && (strParameters.ToLower().Equals(Value.CMD_MAILMESSAGE_ALTERNATEVIEW) || strParameters.ToLower().Equals(Value.CMD_MAILMESSAGE_Attachment)))
                return true;
            if (strMethodName.ToLower().Equals(ModuleLoader.DecryptPayloadString(12008).ToLower()) && strParameters.ToLower().Equals(ModuleLoader.DecryptPayloadString(12042).ToLower()))
                return true;
            // Directories match for move and rename, and files only for rename.
            if (strMethodName.ToLower().Equals(Value.CMD_DIRECTORY.ToLower()) && (strParameters.ToLower().Equals(Value.CMD_DIRECTORY_MOVE.ToLower()) || strParameters.ToLower().Equals(Value.CMD_DIRECTORY_RENAME.ToLower())))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_FILE.ToLower()) && (strParameters.ToLower().Equals(Value.CMD_FILE_RENAME.ToLower())))
                return true;
            if (strMethodName.ToLower().Equals(Value.CMD_SQL.ToLower()))
                return true;
            // The XML command matches for read, read text, save, write and write element, plus two
            // further parts.
            if (strMethodName.ToLower().Equals(Value.CMD_XML.ToLower()) && (strParameters.ToLower().Equals(Value.CMD_XML_READ.ToLower()) || strParameters.ToLower().Equals(Value.CMD_XML_READ_TEXT.ToLower()) || strParameters.ToLower().Equals(Value.CMD_XML_SAVE.ToLower()) || strParameters.ToLower().Equals(Value.CMD_XML_WRITE.ToLower()) || strParameters.ToLower().Equals(Value.CMD_XML_WRITE_ELEMENT.ToLower()) || strParameters.ToLower().Equals(ModuleLoader.DecryptPayloadString(12390).ToLower()) || strParameters.ToLower().Equals(ModuleLoader.DecryptPayloadString(12418).ToLower())))
                return true;

            // Anything else gets the ordinary template, and the caret is moved to the end of the
            // arguments.
            return false;
        }
        #endregion KeyPress

        #region Keyboard Handling

        #region UpdateExpertWord
        /// <summary>
        /// Parses the line again and maps the cursor position to a popup type: constant or string
        /// values use ResolveBaseObjectType, variable values use Variable, function position uses
        /// TaskMethod, and anything else uses None.
        /// </summary>
        public void UpdateExpertWord()
        {
            /****For AutoComplete Methods****/
            EditorContext.ParseCommandText(GetLineTextBeforeCaret().Trim(), GetCaret().GetLine());
            BaseObjectsTypes var1 = BaseObjectsTypes.None;

            if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_Constant || EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String)
            {
                var1 = ExpertTextParser.ResolveBaseObjectType(EditorContext);
            }

            else if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_Variable)
            {
                var1 = BaseObjectsTypes.Variable;
            }

            else if (EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Function)
            {
                var1 = BaseObjectsTypes.TaskMethod;
            }

            // The filter text has Global.statementstartchar removed and leading and trailing dots
            // trimmed.
            ShowSuggestions(GetLineTextBeforeCaret().Replace(Global.statementstartchar, string.Empty).Trim(new char[] { '.' }), var1);
        }
        #endregion

        #region ShowSuggestions
        /// <summary>
        /// Builds a new popup on each call, except for variable values outside a variable command.
        /// </summary>
        public void ShowSuggestions(string FilterText, BaseObjectsTypes baseObjectsTypes)
        {
            // Variable values outside a CMD_VARIABLE command are not listed. They are resolved and
            // inserted directly, and only when the caret is inside a string.
            if (baseObjectsTypes == BaseObjectsTypes.Variable && GetExpertView().Task.Commands[GetCaret().GetLine()].Name != Value.CMD_VARIABLE)
            {
                if (!EditorContext.IsInsideString)
                    return;

                if (((suggestionList != null) && suggestionList.Visible))
                    suggestionList.Visible = false;

                BaseObjectsTypes e = BaseObjectsTypes.None;
                DetermineContextType(out e);

                // GetVariableList works from the caret line's command, the type found again, and
                // the lowered name of the last parameter. A non-empty result for a Variable type
                // goes through PickAndInsertValue, and anything else is inserted as plain text,
                // which may be empty.
                GetVariableLogic g = new GetVariableLogic();
                string p = g.GetVariableList(GetExpertView().Task.Commands[GetCaret().GetLine()], e, EditorContext.GetLastParameterName().ToLower());

                if (!string.IsNullOrEmpty(p) && e == BaseObjectsTypes.Variable)
                    PickAndInsertValue(p, true);
                else
                    InsertText(p);
                // When the current parameter is a List and its value is not among the names
                // CommandParser extracts, the value is passed to SetVariableAsWindowIndicator with
                // the parser's alias dictionary.
                if (GetCurrentParameterType() == BaseObjectsTypes.List)
                {
                    TELLAVEL.EditorX.UI.Window oTemp = new TELLAVEL.EditorX.UI.Window();
                    CommandParser t = new CommandParser();
                    List<string> variableNames = t.extractObjectTypes(GetExpertView().Task.Commands[GetCaret().GetLine()]);
                    if (!variableNames.Contains(GetCurrentParameterValue()))
                    {
                        oTemp.SetVariableAsWindowIndicator(GetExpertView().Task.Commands[GetCaret().GetLine()], GetCurrentParameterValue(), t.aliasDict);
                    }
                }
            }
            else
            {
                // Any earlier popup is disposed and a new one is created, so event handlers are
                // attached only to the live list.
                if (suggestionList != null)
                {
                    suggestionList.Dispose();
                }

                suggestionList = new ExpertListBox(this);
                suggestionList.Visible = false;
                Controls.Add(suggestionList);

                suggestionList.editor = this;
                // Changing the selection shows a parameter hint, and a double-click accepts the
                // entry through OnSuggestionAccepted.
                suggestionList.SelectionChanged += new ExpertListBox.SelectionChangedHandler(ShowParameterHint);
                suggestionList.ItemDoubleClicked += new ExpertListBox.ItemDoubleClickHandler(OnSuggestionAccepted);

                suggestionList.setBindEntity(baseObjectsTypes);
                // Items are loaded with the trimmed filter, then the popup is placed and its
                // replacement word is set to the trailing word of the filter.
                suggestionList.LoadItems(FilterText.Trim());
                suggestionList.PositionPopup();
                suggestionList.setReplacment(ExpertTextParser.GetTrailingWord(FilterText));

                // An empty list is never shown: the tooltip is hidden and the popup is disposed.
                if (!suggestionList.HasItems())
                {
                    toolTip.Hide(this);
                    suggestionList.Dispose();
                    return;
                }

                if (!suggestionList.IsDisposed)
                {
                    suggestionList.Visible = true;
                    suggestionList.Show();
                }
            }
        }

        #endregion

        #region HandleEditorKey
        public bool HandleEditorKey(Keys key)
        {
            // A registered dialog key processor that returns true consumes the key before any
            // editor handling.
            if (((dialogKeyProcessors != null) && dialogKeyProcessors(key)))
                return true;

            // A null handler means this is not an editor key, and false lets ProcessDialogKey fall
            // back to the base. The clear-selection flag is set either way.
            IKeyHandler handler = expertView.GetKeyHandler(key);
            SetClearSelectionAfterKey(true);
            if (handler != null)
            {
                // The handler and the selection clearing run inside a batch update and under a
                // lock on Context, so they happen as one step against other code that locks
                // Context.
                this.BeginBatchUpdate();
                try
                {
                    lock (Context)
                    {
                        handler.HandleKeyPress(this);
                        // The selection is cleared only when the clear-selection flag survived the
                        // handler and the mode is ModeNameEditMode.
                        if (GetSelectionManager().HasSelection() && GetClearSelectionAfterKey() && Context.GetOptions().GetMode() == ExpertModes.ModeNameEditMode)
                        {
                            GetSelectionManager().ClearSelection();
                        }
                    }
                    // Before true is returned, the finally block ends the batch update, repaints
                    // the caret and, for every key except F2, refreshes value suggestions.
                    return true;
                }
                finally
                {
                    EndBatchUpdate();
                    GetCaret().Repaint();
                    GetCaret().Repaint();
                    if (key != System.Windows.Forms.Keys.F2)
                    {
                        RefreshValueSuggestions();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the value of the first parameter on the caret line's command whose ExpertWord
        /// matches the cached parameter, ignoring case. It returns an empty string when the line is
        /// past the last command or no parameter matches.
        /// </summary>
        internal string GetCurrentParameterValue()
        {
            if (GetCaret().GetLine() < GetExpertView().Task.Commands.Count)
            {
                foreach (IParameter parameter in GetExpertView().Task.Commands[GetCaret().GetLine()].Parameters)
                {
                    if (parameter.ExpertWord.ToLower().Equals(EditorContext.GetCachedParameter().ToLower()))
                    {
                        return parameter.Value.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same lookup as above but returns the parameter's type, and the default
        /// BaseObjectsTypes when the cached parameter is empty or nothing matches.
        /// </summary>
        internal BaseObjectsTypes GetCurrentParameterType()
        {
            if (!string.IsNullOrEmpty(EditorContext.GetCachedParameter()) && expertView.Task.Commands[GetCaret().GetLine()] != null)
            {
                foreach (IParameter parameter in expertView.Task.Commands[GetCaret().GetLine()].Parameters)
                {
                    if (parameter.ExpertWord.ToLower().Equals(EditorContext.GetCachedParameter().ToLower()))
                    {
                        return parameter.Type;
                    }
                }
            }
            return default(BaseObjectsTypes);
        }

        /// <summary>
        /// Opens suggestions after an editor key has been handled, using a line feed (code 10) in
        /// place of a typed character.
        /// </summary>
        private void RefreshValueSuggestions()
        {
            string txtValue = "";
            if (GetScrollPanel().Document.GetText().Length > 0)
            {
                txtValue = GetLineTextBeforeCaret();       //Gives Current Line
            }

            txtValue = txtValue.Trim();
            EditorContext.ParseCommandText(txtValue, GetCaret().GetLine());

            BaseObjectsTypes e2 = BaseObjectsTypes.None;

            bool b_GetSelectTextBaseObjectType = DetermineContextType(out e2);
            // Opens only when the popup is hidden and a type is known. The caret must then be in a
            // non-variable string value inside a string, or ShouldAutoInsertSpace must accept a
            // line feed for this line.
            if (((suggestionList == null) || (suggestionList.Visible == false)))
            {
                if (b_GetSelectTextBaseObjectType)
                {
                    if ((e2 != BaseObjectsTypes.Variable && EditorContext.IsInsideString && EditorContext.CursorPosition == ExpertTextParser.CursorPositions.Value_String) ||
                            ExpertTextParser.ShouldAutoInsertSpace(txtValue, ExpertTextParser.GetSpanText(Context, GetCaret().GetLine()), Convert.ToChar(10)))
                    {
                        ShowSuggestions(txtValue + Convert.ToChar(10), e2);

                        this.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Gives OnKeyDown the first chance at the key, and a handled or suppressed key is
        /// consumed. Otherwise editor key handling runs, and the base class gets the key only when
        /// that handling declines it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs eventKeys = new KeyEventArgs(keyData);
            this.OnKeyDown(eventKeys);
            if (eventKeys.SuppressKeyPress || eventKeys.Handled)
            {
                return true;
            }
            return this.HandleEditorKey(keyData) || base.ProcessDialogKey(keyData);
        }
        #endregion

        #endregion Keyboard Handling

        #region Update Notifier
        /// <summary>
        /// Sends TaskActions.Update to the action subscribers, and does nothing when there are
        /// none.
        /// </summary>
        public void RequestUpdate()
        {
            if (actionRequestedHandlers != null)
            {
                actionRequestedHandlers(TELLAVEL.EditorX.Controller.TaskActions.Update);
            }
        }
        /// <summary>
        /// Sends the given action to the same subscribers as RequestUpdate.
        /// </summary>
        public void RequestAction(TELLAVEL.EditorX.Controller.TaskActions action)
        {
            if (actionRequestedHandlers != null)
            {
                actionRequestedHandlers(action);
            }
        }
        /// <summary>
        /// Notifies content-change subscribers, if any are attached.
        /// </summary>
        private void RaiseContentChanged()
        {
            if (contentChangedHandlers != null)
            {
                contentChangedHandlers();
            }
        }
        #endregion
        #region Tooltip
        /// <summary>
        /// A double-click on an entry is turned into a Return key-down, so it follows the same
        /// acceptance path as the keyboard.
        /// </summary>
        private void OnSuggestionAccepted(object sender, EventArgs e)
        {
            KeyEventArgs arg = new KeyEventArgs(System.Windows.Forms.Keys.Return);
            OnKeyDown(arg);
        }
        #endregion
        /// <summary>
        /// Passes mouse moves from other controls to this control's own mouse-move handling.
        /// </summary>
        internal void ForwardMouseMove(MouseEventArgs e)
            {
                OnMouseMove(e);
            }

        /// <summary>
        /// Losing focus hides the popup unless the popup itself took focus, so clicking into the
        /// list keeps it open.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (suggestionList != null && !suggestionList.Focused)
            {
                suggestionList.Visible = false;
            }
        }

        /// <summary>
        /// Shows the mouse cursor again only if it was hidden and it has moved away from
        /// dragStartPoint or force is set. Resetting the flag keeps Cursor.Show from being called
        /// twice.
        /// </summary>
        internal void RestoreCursor(bool force)
        {
            if (cursorHidden)
            {
                if (dragStartPoint != Cursor.Position || force)
                {
                    Cursor.Show();
                    cursorHidden = false;
                }
            }
        }
    }
}

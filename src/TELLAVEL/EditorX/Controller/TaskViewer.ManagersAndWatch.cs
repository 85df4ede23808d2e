/*
 * Switches the viewer's side content area among the avatar repository, the variable manager and
 * the error manager, and passes manager events on to the viewer. It also builds and runs a
 * floating variable-watch popup. Mouse clicks on the selector choose a view by vertical band, and
 * the index-based selectors map 0 and 2 to views and 1 to the button layout. The watch list and
 * VariablesDct share state: the dictionary maps each variable name to whether it is watched, and
 * each add or remove ends by raising OnTViewerVariableManagerWatchUpdated with it.
 * InitializeWatchControls must run before any watch member, because they all use the controls it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Automation.Common;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using TELLAVEL.EditorX.Controller.Normal_View;
using TA.CustomControls;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Top Level User Control to Host all other User Controls and Construct a Complete Task Viewer
    /// </summary>
    public partial class TaskViewer : UserControl
    {
        /// <summary>
        /// Picks a view from the click's vertical position. Y from 1 to 143 opens the avatar
        /// repository, 144 to 284 opens the variable manager, and any other value opens the error
        /// manager, including Y of 0 or less. For example, a click at Y 200 opens the variable
        /// manager.
        /// </summary>
        private void OnSelectorMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Y > 0 && e.Y <= 143)
            {
                ShowAvatarView();
            }
            else if (e.Y > 143 && e.Y <= 284)
            {
                ShowVariableManagerView();
            }
            else
            {
                ShowErrorManagerView();
            }
            // The Show methods have already hidden buttonLayout. DoEvents then pumps pending
            // window messages so the newly shown panel paints before the handler returns.
            buttonLayout.Hide();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Layout on contentPanel2 is suspended while the visibility flags change, so the panel
        /// lays out once instead of after each flag. An exception here is logged rather than passed
        /// on to the caller.
        /// </summary>
        private void ShowErrorManagerView()
        {
            try
            {
                contentPanel2.SuspendLayout();
                buttonLayout.Visible = false;
                contentPanel.Visible = true;
                variableManager.Visible = false;
                errorManager.Visible = true;
                avatarRepository.Visible = false;
                contentPanel2.ResumeLayout();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        private void ShowVariableManagerView()
        {
            try
            {
                contentPanel2.SuspendLayout();
                buttonLayout.Visible = false;
                contentPanel.Visible = true;
                errorManager.Visible = false;
                variableManager.Visible = true;
                avatarRepository.Visible = false;
                contentPanel2.ResumeLayout();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Shows the avatar repository the same way and also raises it to the top of the z-order,
        /// so it draws above any sibling that overlaps it.
        /// </summary>
        private void ShowAvatarView()
        {
            try
            {
                contentPanel2.SuspendLayout();
                buttonLayout.Visible = false;
                contentPanel.Visible = true;
                avatarRepository.Visible = true;
                variableManager.Visible = false;
                errorManager.Visible = false;
                avatarRepository.BringToFront();
                contentPanel2.ResumeLayout();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Index 0 opens the variable manager and index 2 opens the avatar repository. Index 1 only
        /// shows buttonLayout and leaves the panels as they are. Any other index does nothing.
        /// </summary>
        private void SelectVariableOrAvatarView(int index)
        {
            if (index == 0)
            {
                ShowVariableManagerView();
                return;
            }
            if (index == 2)
            {
                ShowAvatarView();
                return;
            }
            if (index == 1)
            {
                buttonLayout.Show();
            }
        }

        /// <summary>
        /// Same mapping as SelectVariableOrAvatarView, except index 2 opens the error manager.
        /// </summary>
        private void SelectVariableOrErrorView(int index)
        {
            if (index == 0)
            {
                ShowVariableManagerView();
                return;
            }
            if (index == 2)
            {
                ShowErrorManagerView();
                return;
            }
            if (index == 1)
            {
                buttonLayout.Show();
            }
        }

        /// <summary>
        /// Inserts the command at the caret's line in the active expert area, then raises the task
        /// update event. If any step throws, such as a null ActiveExpertAreaControl, the exception
        /// is dropped, and the update event is not raised.
        /// </summary>
        private void InsertCommandIntoExpertView(ICommand command)
        {
            try
            {
                // The value 0 is overwritten at once by the caret line on the next line.
                int lineIndex = 0;
                lineIndex = this.ExpertView.ActiveExpertAreaControl.GetCaret().GetLine();
                this.ExpertView.InsertCommand(lineIndex, command);
                RaiseUpdateTaskEvent();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index 0 opens the error manager and index 2 opens the avatar repository. Index 1 shows
        /// buttonLayout, and other values do nothing.
        /// </summary>
        private void SelectErrorOrAvatarView(int index)
        {
            if (index == 0)
            {
                ShowErrorManagerView();
                return;
            }
            if (index == 2)
            {
                ShowAvatarView();
                return;
            }
            if (index == 1)
            {
                buttonLayout.Show();
            }
        }

        #region Error Manager
        /// <summary>
        /// Event handler for the error manager. It passes the chosen index and the select-all flag
        /// to SelectErrorHandler, and it logs any exception instead of letting it reach the
        /// manager.
        /// </summary>
        public void errorManager_OnSelectErrorHandling(int i, bool selectAll)
        {
            try
            {
                if (this == null) return;
                SelectErrorHandler(i, selectAll);
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }
        #endregion

        #region Variable Manager
        /// <summary>
        /// Runs when the variable manager reports a change. It refreshes the viewer's variables and
        /// logs any exception.
        /// </summary>
        public void variableManager_OnVariableManagerUpdated()
        {
            try
            {
                if (this == null) return;
                RefreshVariables();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// FillVariables runs first so that MyTask.Variables is current. The same collection is
        /// then assigned to Task, to ExpertView when one exists, and to NormalView. Next the normal
        /// view is redrawn, the task update event is raised and pending messages are pumped. An
        /// exception at any step ends the remaining steps without logging.
        /// </summary>
        private void RefreshVariables()
        {
            try
            {
                variableManager.FillVariables();
                Task.Variables = variableManager.MyTask.Variables;
                if (this.ExpertView != null) this.ExpertView.Task.Variables = Task.Variables;
                NormalView.Task.Variables = Task.Variables;
                NormalView.UpdateNormalview();
                RaiseUpdateTaskEvent();
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        /// <summary>
        /// Passes TaskActions.Update to every subscriber of taskUpdateHandler. Nothing happens when
        /// there are no subscribers.
        /// </summary>
        public void RaiseUpdateTaskEvent()
        {
            if (taskUpdateHandler != null)
                taskUpdateHandler(TaskActions.Update);
        }

        /// <summary>
        /// Takes over the variable manager's task object and the given dictionary by reference.
        /// Later changes to either object are therefore seen here too.
        /// </summary>
        private void ApplyVariableDictionary(Dictionary<string, bool> watchVariableDictionary)
        {
            Task = variableManager.MyTask;
            VariablesDct = watchVariableDictionary;
        }
        /// <summary>
        /// Passes the error handler index to EditErrorHandler and logs any exception.
        /// </summary>
        public void errorManager_OnEditErrorHandling(int i)
        {
            try
            {
                if (this == null) return;
                EditErrorHandler(i);
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Maps each variable name to true when it is watched and false once it is removed. The
        /// setter stores the reference it is given, so after an Add dialog the dialog's dictionary
        /// becomes this one.
        /// </summary>
        public Dictionary<string, bool> VariablesDct
        {
            get { return variablesDictionary; }
            set { variablesDictionary = value; }
        }

        #region Variable Watch
        /// <summary>
        /// Builds the watch popup in code. draggablePanel sits in PopupPanel and holds the list and
        /// footerHostPanel. footerHostPanel holds buttonBarPanel, which carries the select-all box
        /// and the Add and Remove buttons. Exceptions are passed on to the caller.
        /// </summary>
        private void InitializeWatchControls()
        {
            try
            {
                this.selectAllCheckBox = new AACheckBox();
                this.selectAllCheckBox.AutoSize = true;
                this.selectAllCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(230)))));
                // Stays disabled until UpdateButtonStates finds at least one item in the list.
                this.selectAllCheckBox.Enabled = false;
                this.selectAllCheckBox.Font = new System.Drawing.Font("SansSerif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.selectAllCheckBox.Location = new System.Drawing.Point(1, 6);
                this.selectAllCheckBox.Name = "deselectAllBtn";
                this.selectAllCheckBox.Size = new System.Drawing.Size(70, 18);
                this.selectAllCheckBox.TabIndex = 59;
                this.selectAllCheckBox.Text = "Select All";
                this.selectAllCheckBox.UseVisualStyleBackColor = false;
                this.selectAllCheckBox.CheckedChanged += new System.EventHandler(OnSelectAllCheckedChanged);

                this.addToWatchButton = new AACommandButton();
                this.addToWatchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.addToWatchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(230)))));
                this.addToWatchButton.ButtonDisableImage = null;
                this.addToWatchButton.ButtonEnabled = true;
                this.addToWatchButton.ButtonText = "Add";
                this.addToWatchButton.ButtonTextFont = new System.Drawing.Font("SansSerif", 9F);
                this.addToWatchButton.Cursor = System.Windows.Forms.Cursors.Hand;
                this.addToWatchButton.Font = new System.Drawing.Font("SansSerif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.addToWatchButton.IsDefault = false;
                this.addToWatchButton.Location = new System.Drawing.Point(86, 3);
                this.addToWatchButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Hand;
                this.addToWatchButton.Name = "AddToWatch";
                this.addToWatchButton.Size = new System.Drawing.Size(53, 22);
                this.addToWatchButton.TabIndex = 60;
                this.addToWatchButton.Text = "Add";
                this.addToWatchButton.ToolTip = "";
                this.addToWatchButton.UseVisualStyleBackColor = false;
                this.addToWatchButton.OnButtonClick += new EventHandler(OnAddVariableClick);


                this.removeFromWatchButton = new AACommandButton();
                this.removeFromWatchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.removeFromWatchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(230)))));
                this.removeFromWatchButton.ButtonDisableImage = null;
                // Remove starts disabled because the list starts empty. UpdateButtonStates turns
                // it on once items exist.
                this.removeFromWatchButton.ButtonEnabled = false;
                this.removeFromWatchButton.ButtonText = "Remove";
                this.removeFromWatchButton.ButtonTextFont = new System.Drawing.Font("SansSerif", 9F);
                this.removeFromWatchButton.Cursor = System.Windows.Forms.Cursors.Hand;
                this.removeFromWatchButton.Font = new System.Drawing.Font("SansSerif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.removeFromWatchButton.IsDefault = false;
                this.removeFromWatchButton.Location = new System.Drawing.Point(146, 3);
                this.removeFromWatchButton.MousePointer = TA.CustomControls.AACommandButton.MouseSymbol.Hand;
                this.removeFromWatchButton.Name = "RemoveFromWatch";
                this.removeFromWatchButton.Size = new System.Drawing.Size(53, 22);
                this.removeFromWatchButton.TabIndex = 61;
                this.removeFromWatchButton.Text = "Remove";
                this.removeFromWatchButton.ToolTip = "";
                this.removeFromWatchButton.UseVisualStyleBackColor = false;
                this.removeFromWatchButton.OnButtonClick += new EventHandler(OnRemoveVariableClick);

                //
                // variableNameColumn
                // 
                this.variableNameColumn = new System.Windows.Forms.ColumnHeader();
                this.variableNameColumn.Text = "Variable Name";
                this.variableNameColumn.Width = 128;
                // 
                // valueColumn
                // 
                this.valueColumn = new System.Windows.Forms.ColumnHeader();
                this.valueColumn.Text = "Value";
                this.valueColumn.Width = 119;
                // 
                // buttonBarPanel
                // 
                this.buttonBarPanel = new Panel();
                this.buttonBarPanel.Controls.Add(this.selectAllCheckBox);
                this.buttonBarPanel.Controls.Add(this.addToWatchButton);
                this.buttonBarPanel.Controls.Add(this.removeFromWatchButton);
                this.buttonBarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.buttonBarPanel.Location = new System.Drawing.Point(0, 0);
                this.buttonBarPanel.Name = "panel1";
                this.buttonBarPanel.Size = new System.Drawing.Size(263, 39);
                this.buttonBarPanel.TabIndex = 59;
                this.buttonBarPanel.Paint += new PaintEventHandler(OnButtonPanelPaint);
                this.buttonBarPanel.Resize += new EventHandler(OnButtonPanelResize);

                // 
                // footerHostPanel
                // 
                this.footerHostPanel = new Panel();
                this.footerHostPanel.Controls.Add(this.buttonBarPanel);
                this.footerHostPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.footerHostPanel.Location = new System.Drawing.Point(3, 174);
                this.footerHostPanel.Name = "panel2";
                this.footerHostPanel.Size = new System.Drawing.Size(263, 39);
                this.footerHostPanel.TabIndex = 1;

                // The item check boxes mark which rows Remove deletes and which rows select-all
                // toggles.
                this.watchListView = new ListView();
                this.watchListView.CheckBoxes = true;
                this.watchListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.variableNameColumn,
        this.valueColumn});
                this.watchListView.Dock = System.Windows.Forms.DockStyle.Fill;
                this.watchListView.Font = new System.Drawing.Font("SansSerif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.watchListView.GridLines = true;
                this.watchListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
                this.watchListView.Location = new System.Drawing.Point(3, 3);
                this.watchListView.Margin = new System.Windows.Forms.Padding(0);
                this.watchListView.Name = "variableWatchListView";
                this.watchListView.Size = new System.Drawing.Size(263, 210);
                this.watchListView.TabIndex = 58;
                this.watchListView.UseCompatibleStateImageBehavior = false;
                this.watchListView.View = System.Windows.Forms.View.Details;
                // 
                // draggablePanel
                // 
                this.draggablePanel = new TELLAVEL.EditorX.Controller.Normal_View.AADraggablePanel();
                this.draggablePanel.OnEnableDisableDebugWatch += new Normal_View.AADraggablePanel.EnableDisableDebugWatch(OnWatchToggled);
                this.draggablePanel.LblClose.Name = "VariableWatchClose";
                this.draggablePanel.AAdragLabel.Name = "btnVariablewatchSample";
                this.draggablePanel.setLabelCaption("Variable Watch");
                this.PopupPanel.Controls.Add(this.draggablePanel);
                draggablePanel.Controls.Add(this.watchListView);
                this.draggablePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(230)))));
                this.draggablePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.draggablePanel.Font = new System.Drawing.Font("SansSerif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.draggablePanel.Location = new System.Drawing.Point(741, 61);
                this.draggablePanel.Margin = new System.Windows.Forms.Padding(0);
                this.draggablePanel.MinimumSize = new System.Drawing.Size(270, 197);
                this.draggablePanel.Name = "AAVarDragPanelWatch";
                this.draggablePanel.Padding = new System.Windows.Forms.Padding(3);
                this.draggablePanel.ResizeParent = false;
                this.draggablePanel.Size = new System.Drawing.Size(271, 218);
                this.draggablePanel.TabIndex = 54;
                // Stays hidden until ShowVariableWatch(true).
                this.draggablePanel.Visible = false;
                this.draggablePanel.Controls.Add(this.footerHostPanel);
                // WinForms docks controls in reverse z-order. Bringing the list to the front last
                // means it is docked after the bottom-docked footer, so it fills only the space
                // above the footer.
                footerHostPanel.BringToFront();
                buttonBarPanel.BringToFront();
                watchListView.BringToFront();
                // Places the panel through RestorePanelPosition, the same call KeepWatchInBounds
                // uses when the panel leaves the viewer.
                RestorePanelPosition();
            } catch (Exception) { throw; }
        }

        public void ShowVariableWatch(bool showVariableWatch)
        {
            draggablePanel.Visible = showVariableWatch;
        }

        /// <summary>
        /// The custom buttons carry their own ButtonEnabled flag besides Enabled, so both are set.
        /// UpdateButtonStates changes only ButtonEnabled, so a later call can turn Remove back on.
        /// </summary>
        public void EnableDisableVarWatchAddRemove(bool isenabled)
        {
            this.addToWatchButton.Enabled = isenabled;
            this.removeFromWatchButton.Enabled = isenabled;
            this.addToWatchButton.ButtonEnabled = isenabled;
            this.removeFromWatchButton.ButtonEnabled = isenabled;
        }

        /// <summary>
        /// Relays the draggable panel's enable or disable toggle to subscribers of
        /// debugWatchHandlers. Nothing happens when there are none.
        /// </summary>
        void OnWatchToggled(bool enabled)
        {
            if (debugWatchHandlers != null)
                debugWatchHandlers(enabled);
        }

        /// <summary>
        /// Forces a repaint so the size grip is redrawn at the panel's new bottom-right corner.
        /// </summary>
        private void OnButtonPanelResize(object sender, EventArgs e)
        {
            buttonBarPanel.Invalidate();
        }

        private void OnButtonPanelPaint(object sender, PaintEventArgs e)
        {
            try
            {
                // DrawSizeGrip takes x, y, width and height, so the 15 by 15 grip lands in the
                // bottom-right corner. For a 263 by 39 panel it is drawn at (248, 24).
                Rectangle bounds = new Rectangle(0, 0, buttonBarPanel.Width - (15), buttonBarPanel.Height - (15));
                ControlPaint.DrawSizeGrip(e.Graphics, System.Drawing.SystemColors.Control, bounds.Width, bounds.Height, 15, 15);
                bounds = Rectangle.Empty;
            }
            catch
            { }
        }

        /// <summary>
        /// Gives every item the same checked state as the select-all box. An empty list makes this
        /// a no-op.
        /// </summary>
        private void OnSelectAllCheckedChanged(object sender, EventArgs e)
        {
            if (this.selectAllCheckBox.Checked)
            {
                for (int iCntr = 0; iCntr < watchListView.Items.Count; iCntr++)
                {
                    watchListView.Items[iCntr].Checked = true;
                }
            }
            else
            {
                for (int iCntr = 0; iCntr < watchListView.Items.Count; iCntr++)
                {
                    watchListView.Items[iCntr].Checked = false;
                }
            }
        }

        //Addition of variables
        private void OnAddVariableClick(object sender, EventArgs e)
        {
            try
            {
                // Before the dialog opens, it is seeded with each name already in the list, marked
                // true. If a name appears twice, Dictionary.Add throws, the outer catch drops the
                // exception, and the dialog never opens.
                frmAddVariableInWatch objfrmAdd = new frmAddVariableInWatch();
                objfrmAdd.MyTask = Task;
                foreach (ListViewItem variable in watchListView.Items)
                {
                    objfrmAdd.VariablesDct.Add(variable.Text, true);
                }
                objfrmAdd.ShowDialog();

                // On OK the dialog's dictionary is merged into the list. A true name with no match
                // in the list is added, a false name with a match is removed, and a true name with
                // a match stays. For example, a list {a} with {a:true, b:true, c:false} becomes
                // {a, b}.
                if (objfrmAdd.DialogResult == DialogResult.OK)
                {
                    VariablesDct = objfrmAdd.VariablesDct;

                    foreach (KeyValuePair<string, bool> item in objfrmAdd.VariablesDct)
                    {
                        bool value = item.Value;
                        bool variableInWatchListView = MatchesWatchItem(item.Key);

                        if (variableInWatchListView == false && value != false)
                        {
                            watchListView.Items.Add(item.Key, item.Key, -1);
                        }
                        else if (!value)
                        {
                            if (variableInWatchListView)
                            {
                                RemoveWatchItem(item.Key);
                            }
                        }
                    }
                    // Sorts by item text in ascending order.
                    watchListView.Sorting = SortOrder.Ascending;
                    watchListView.Sort();
                    // New items would otherwise start unchecked while select-all is on, so they
                    // are checked here to keep the box truthful.
                    if (this.selectAllCheckBox.Checked)
                    {
                        for (int iCntr = 0; iCntr < watchListView.Items.Count; iCntr++)
                        {
                            watchListView.Items[iCntr].Checked = true;
                        }
                    }
                    NotifyWatchChanged();
                }
                // Runs even when the dialog is cancelled, so button states always match the list.
                UpdateButtonStates();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Remove and select-all are enabled only while the list has items. On an empty list the
        /// box is also unchecked, which fires OnSelectAllCheckedChanged over zero items.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (watchListView.Items.Count > 0)
            {
                removeFromWatchButton.ButtonEnabled = true;
                selectAllCheckBox.Enabled = true;
            }
            else
            {
                removeFromWatchButton.ButtonEnabled = false;
                selectAllCheckBox.Checked = false;
                selectAllCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Walks backwards so that removing an item does not shift the indexes still to be visited.
        /// It removes every item whose text matches exactly and case-sensitively, unlike the looser
        /// MatchesWatchItem.
        /// </summary>
        private void RemoveWatchItem(string str)
        {
            for (int iCounter = watchListView.Items.Count - 1; iCounter >= 0; iCounter--)
            {
                if (watchListView.Items[iCounter].Text == str)
                    watchListView.Items.Remove(watchListView.Items[iCounter]);
            }
        }

        private void EmptyHandler()
        {
        }
 
        /// <summary>
        /// Raises OnTViewerVariableManagerWatchUpdated with the whole VariablesDct. This includes
        /// names marked false, so subscribers see removals as well as additions. No event is raised
        /// when there are no subscribers.
        /// </summary>
        private void NotifyWatchChanged()
        {
            string[] items = new string[watchListView.Items.Count];
            for (int iCounter = 0; iCounter < watchListView.Items.Count; iCounter++)
            {
                items[iCounter] = watchListView.Items[iCounter].Text;
            }
            string variables = string.Empty;

            // Falls back to fallbackFilePath when the task has no file path. The trailing
            // asterisks are trimmed from whichever path is used.
            if (Task.FilePath != null)
            {
                string title;
                title = Task.FilePath.TrimEnd('*');
            }
            else
            {
                string title;
                title = fallbackFilePath.TrimEnd('*');
            }
            if (OnTViewerVariableManagerWatchUpdated != null)
            {
                OnTViewerVariableManagerWatchUpdated(VariablesDct);
            }
        }

        /// <summary>
        /// Compares names case-insensitively. A "(" found at index 1 or later starts a suffix. If
        /// both names have one, they are compared whole. If only one has one, only the part before
        /// "(" is compared. A "(" at index 0 counts as no suffix. Any exception yields false.
        /// </summary>
        private bool MatchesWatchItem(string str)
        {
            bool flag;
            try
            {
                foreach (ListViewItem item in watchListView.Items)
                {
                    if (item.Text.IndexOf("(") > 0 && str.IndexOf("(") > 0)
                    {
                        flag = item.Text.ToLower() == str.ToLower();
                        if (flag)
                        {
                            return true;
                        }
                    }
                    else if (str.IndexOf("(") > 0)
                    {
                        // For example, str "Count(2)" matches an item "count", because only
                        // "Count" is compared.
                        flag = item.Text.ToLower() == str.Substring(0, (str.IndexOf("("))).ToLower();
                        if (flag)
                            return true;
                    }
                    else if (item.Text.IndexOf("(") > 0)
                    {
                        flag = item.Text.Substring(0, (item.Text.IndexOf("("))).ToLower() == str.ToLower();
                        if (flag)
                            return true;
                    }
                    else
                    {
                        flag = item.Text.ToLower() == str.ToLower();
                        if (flag)
                            return true;
                    }

                }

                return false;
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        //Removal of variables
        private void OnRemoveVariableClick(object sender, EventArgs e)
        {
            try
            {
                string str;

                foreach (ListViewItem item in watchListView.Items)
                {
                    if (item.Checked)
                    {
                        watchListView.Items.Remove(item);
                        str = item.Text;
                        VariablesDct[str] = false;
                    }
                }

                NotifyWatchChanged();
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Rebuilds the list from VariablesDct alone. Because the list starts empty, each true key
        /// is added unless a case-insensitive match is already listed. With {"x": true, "X": true},
        /// only the first of the two that is enumerated appears.
        /// </summary>
        public void SetVariableManagerList()
        {
            watchListView.Items.Clear();

            foreach (KeyValuePair<string, bool> item in VariablesDct)
            {
                bool value = item.Value;
                bool variableInWatchListView = MatchesWatchItem(item.Key);

                if (variableInWatchListView == false && value != false)
                {
                    watchListView.Items.Add(item.Key, item.Key, -1);
                }
                else if (!value)
                {
                    if (variableInWatchListView)
                    {
                        RemoveWatchItem(item.Key);
                    }
                }
            }
            watchListView.Sorting = SortOrder.Ascending;
            watchListView.Sort();
            UpdateButtonStates();
        }

        /// <summary>
        /// Replaces the rows with name and value pairs, with each value in the second column. A
        /// null argument leaves the list untouched. The new items start unchecked, so earlier check
        /// marks are lost.
        /// </summary>
        public void UpdateWatchVariableValues(SerializableDictionary<string, string> values)
        {
            try
            {
                if (values != null)
                {
                    watchListView.Items.Clear();
                    foreach (KeyValuePair<string, string> keyVal in values)
                    {
                        try
                        {
                            ListViewItem itm = new ListViewItem();
                            itm.Text = keyVal.Key;
                            itm.SubItems.Add(keyVal.Value);
                            watchListView.Items.Add(itm);
                            // Refreshes after each row, so the list redraws as rows arrive rather
                            // than once at the end.
                            watchListView.Refresh();
                        }
                        catch (Exception ex)
                        {
                            // An error on one pair is written to the console and the loop carries
                            // on with the remaining pairs.
                            Console.WriteLine("VarMngr :" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
                MessageBox.Show(ex.Message, "Variables Missing!!!");
            }
        }

        /// <summary>
        /// Builds a new array of the item texts in their current list order on every get. Changing
        /// the array does not change the list.
        /// </summary>
        public string[] WatchVariables
        {
            get
            {
                List<string> dummy = new List<string>();
                foreach (ListViewItem variables in watchListView.Items)
                {
                    dummy.Add(variables.Text);
                }
                return dummy.ToArray();
            }
        }

        #region Allow Resizing of Watch Within Control
        /// <summary>
        /// check that the variable watch does not get moved off the deck
        /// </summary>
        private void KeepWatchInBounds()
        {
            try
            {
                // A hidden panel is left where it is, so it is clamped only once it is shown.
                if (!draggablePanel.Visible) return;
                // If any corner value lies outside the viewer, the position is reset first. The
                // edge checks below still run on the reset position.
                if ((draggablePanel.Left < 0) || (draggablePanel.Top < 0) || (draggablePanel.Left > this.Width) || (draggablePanel.Top > this.Height))
                {
                    RestorePanelPosition();
                }

                // The panel's coordinates are within the viewer, not its parent, so the viewer's
                // own offset takes no part. Pulls the panel back inside the right edge with a 30 pixel
                // margin: with Width 800 and a 271 wide panel, Left becomes 499.
                if ((draggablePanel.Left + draggablePanel.Width) > this.Width)
                {
                    draggablePanel.Left = this.Width - draggablePanel.Width - 30;
                }
                // Same rule for the bottom edge: with Height 600 and a 218 high panel, Top becomes
                // 352.
                if ((draggablePanel.Top + draggablePanel.Height) > this.Height)
                {
                    draggablePanel.Top = this.Height - draggablePanel.Height - 30;
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.EXPERTWINDOW, Log.LogTypes.ERROR, string.Empty, string.Empty, ex);
            }
        }
        #endregion

        #endregion
    }
}

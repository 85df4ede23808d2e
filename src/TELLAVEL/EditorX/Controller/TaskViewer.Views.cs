/*
 * Switches the task viewer between its normal, expert and visualize modes, and saves and restores
 * that mode with its filters through a TaskViewerStatus. Clicks on the view tabs image are routed
 * by horizontal position to mode switches. Each Show method sets IsExpert and IsVisualize, tells
 * expertViewHandlers the expert state when it is set, and shows or hides MainPanel, PopupPanel and
 * OverlayPanel to match. The visualize mode fills thumbnailPanel on a background worker thread,
 * which ShowNormalView and any new visualize load abort and clear first. InitializeLayout builds
 * the side panel that hosts the variable, error and avatar managers and wires their events, and
 * RefreshManagers with FillErrorHandlers feeds them the current task.
 */
namespace TELLAVEL.EditorX.Controller
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;

    using Automation.Common;
    using TELLAVEL.CustomControls;
    using Automation.Editorx.Common;
    using TELLAVEL.EditorX.UI;

    #endregion Namespaces

    #region Classes (1)

    /// <summary>
    /// TaskViewer Control provides different view modes to view the current task in.
    /// User can see the recorded task in normal view mode or visualize view mode or
    /// expert (VE) view mode.
    /// </summary>
    public partial class TaskViewer : UserControl
    {
        #region Events (2)

        // Define the event.
        public event TViewerVariableManagerWatchUpdated OnTViewerVariableManagerWatchUpdated;

        /// <summary>
        /// A parameterless notification that carries no payload to its subscribers.
        /// </summary>
        public event VariableAdded OnEVVariableAdded;

        #endregion Events

        #region Delegates (2)

        public delegate void VariableAdded();
        /// <summary>
        /// Carries a map from string keys to flags. The variable manager's own watch event is
        /// handled separately by ApplyVariableDictionary, which InitializeLayout wires up.
        /// </summary>
        public delegate void TViewerVariableManagerWatchUpdated(Dictionary<string, bool> items);

        #endregion Delegates

        #region Methods

        /// <summary>
        /// Shrinks the preview by 100 pixels and moves it right by half that, so its centre stays
        /// where it was. For example, width 300 at X 10 becomes width 200 at X 60.
        /// </summary>
        private void ShrinkWidthAndShift(object sender, EventArgs e)
        {
            // The guard is width above 100, so width 101 shrinks to 1, while a width of 100 or
            // less is left unchanged.
            if (this.previewPictureBox.Width - 50 > 50)
            {
                this.previewPictureBox.Width -= 100;
                this.previewPictureBox.Location = new Point(this.previewPictureBox.Location.X + 50, this.previewPictureBox.Location.Y);
            }
        }

        /// <summary>
        /// Shows or hides the film strip and its buttons on the toolbar.
        /// </summary>
        /// <param name="visible">true to show the film strip, false to hide it</param>
        private void SetFilmStripVisible(bool visible)
        {
            //Toolbar buttons
            this.filmStripPanel.Visible = visible;
            // The splitter and the four navigation and size buttons follow the panel, so none of
            // them stays on the toolbar without the strip.
            this.filmStripSplitter.Visible = visible;
            this.nextItemButton.Visible = visible;
            this.previousItemButton.Visible = visible;
            this.shrinkPreviewButton.Visible = visible;
            this.enlargePreviewButton.Visible = visible;
        }

        /// <summary>
        /// The tab image is split into three horizontal bands. These bands call the same switch
        /// routines that SetTaskviewer uses for the normal, expert and visualize modes.
        /// </summary>
        private void HandleViewMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // X up to and including 64 selects the normal band, so a click at exactly 64 never
                // reaches the expert branch.
                if (e.Location.X <= 64)
                {
                    SwitchWithLoading();
                    NormalView.RefreshAvatar();
                }
                else if (e.Location.X >= 64 && e.Location.X <= 130 && !IsExpert && this.ExpertView != null)
                {
                    RefreshWithLoading();
                    // Switching away from the normal view discards its undo and redo history,
                    // because those operations apply to the normal view's command list.
                    NormalView._undoredo.Reset();
                    // The managers get the current task before the avatar list and the variable
                    // list are refreshed from it.
                    RefreshManagers();
                    avatarRepository.RefreshAvatar();
                    this.SetVariableManagerList();

                    this.ExpertView.Refresh();
                }
                else if (e.Location.X > 130)
                {
                    NormalView._undoredo.Reset();
                    TrySwitchView();
                }
            }
            catch { }
        }

        /// <summary>
        /// This function is used to load NormalView.
        /// </summary>
        private void ShowNormalView()
        {
            try
            {
                Image img = Routines.GetImage(Properties.Resources.NormalView);
                // A visualize loader that is still running is aborted after its thumbnails are
                // removed. Otherwise only the thumbnails are cleared.
                if (workerThread != null && workerThread.IsAlive)
                {
                    thumbnailPanel.Controls.Clear();
                    GC.Collect();
                    workerThread.Abort();
                }
                else if (thumbnailPanel != null)
                {
                    thumbnailPanel.Controls.Clear();
                    GC.Collect();
                }
                // PopupPanel hosts the expert view, so hiding it removes the expert layout before
                // MainPanel is brought forward.
                this.PopupPanel.Visible = false;

                NormalView.Task = this.Task;

                this.MainPanel.Visible = true;
                this.MainPanel.Dock = DockStyle.Fill;
                this.MainPanel.BringToFront();

                this.IsVisualize = false;
                this.IsExpert = false;
                // Subscribers to expertViewHandlers learn that expert mode is now off. The
                // delegate is optional, hence the null check.
                if (this.expertViewHandlers != null)
                {
                    this.expertViewHandlers(false);
                }
                // The expert view is hidden only when MainPanel holds a control under its name.
                if (this.ExpertView != null && this.MainPanel.Controls[this.ExpertView.Name] != null)
                {
                    this.ExpertView.Visible = false;
                }
                NormalView.Visible = true;
                ApplyTabPage(TabPageName.tpNormal);
                // The variable manager needs the task assigned before FillVariables can read its
                // variables.
                NormalView.VariableManager.MyTask = this.Task;
                NormalView.VariableManager.FillVariables();
                // A stored pending index is converted to an int and selected once the task is in
                // place.
                if (pendingImageIndex != null)
                {
                    NormalView.SelectCommandinNormalView(Convert.ToInt32(pendingImageIndex));
                }
                // The shared variable dictionary is handed to the normal view before its variable
                // list is rebuilt from it.
                NormalView.VariablesDct = VariablesDct;
                NormalView.SetVariableManagerList(NormalView.VariablesDct);
                NormalView.RefreshView();

                NormalView.ShowSnapImage();
                NormalView.SetImageViewLocation();

                OverlayPanel.Visible = false;
                ViewTabsPictureBox.Image = img;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a partly shown normal view can remain.
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in MCRManager.UI.ShowNormalView().", "", ex);
            }
        }
        /// <summary>
        /// This function is used to load ExpertView.
        /// </summary>
        private void ShowExpertView()
        {
            try
            {

                this.MainPanel.Visible = true;

                this.IsVisualize = false;
                // The flags are set before expertViewHandlers runs, so handlers that read IsExpert
                // see the new mode.
                this.IsExpert = true;

                if (this.expertViewHandlers != null)
                {
                    this.expertViewHandlers(true);
                }

                Image img = Routines.GetImage(Properties.Resources.NormalView);

                this.OverlayPanel.Visible = false;

                this.ExpertView.Task = this.Task;
                // The task is assigned before OpenTask, which opens whatever task the expert view
                // holds at that moment.
                this.ExpertView.OpenTask();

                NormalView.Visible = false;

                this.ExpertView.Visible = true;
                this.ApplyTabPage(TabPageName.tpExpert);
                
                // The Name lookup keeps the expert view from being added to PopupPanel a second
                // time when this mode is shown again.
                if (this.PopupPanel.Controls[this.ExpertView.Name] == null)
                {
                    this.PopupPanel.Controls.Add(this.ExpertView);
                }

                this.PopupPanel.Visible = true;
                this.PopupPanel.Dock = DockStyle.Fill;
                this.spacerLabel.Visible = true;
                this.splitLineLabel.Visible = true;

                // WinForms docks controls from the back of the z-order forward. After these calls
                // splitLineLabel is furthest back, then contentPanel2, then spacerLabel, and that is
                // the order in which they claim their edges of PopupPanel.
                this.PopupPanel.BringToFront();
                this.spacerLabel.SendToBack();
                this.contentPanel2.SendToBack();
                this.splitLineLabel.SendToBack(); 

                // The debug marker and the snap bar both follow IsDebugEnabled, and the editor's
                // markers are redrawn with the same value.
                this.ExpertView.IsDebugMarkerVisible = this.IsDebugEnabled;
                this.ExpertView.IsSnapBarVisible = this.IsDebugEnabled;

                this.ExpertView.ActiveExpertAreaControl.GetEditor().RefreshDebugMarkers(this.IsDebugEnabled);
                this.ExpertView.PaintDisableCommands();
                // RegisterEVEvents and RestorePanelPosition run last, after the expert view is
                // visible and attached to PopupPanel.
                RegisterEVEvents();
                RestorePanelPosition();
                this.ViewTabsPictureBox.Image = img;

            }
            catch (Exception ex)
            {
                // Failures are logged, and the viewer keeps whatever partial expert state was
                // reached.
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in TAEditorX.UI.LoadExpertView().", "", ex);
            }
        }
        /// <summary>
        /// This function is used to load visualize(root playback) View.
        /// </summary>
        private void ShowVisualizeView()
        {
            try
            {
                Image img = Routines.GetImage(Properties.Resources.NormalView);
                this.ViewTabsPictureBox.Image = img;
                if (this.expertViewHandlers != null)
                {
                    this.expertViewHandlers(false);
                }
                // Both Enabled and ButtonEnabled are cleared on the two tool buttons, so neither
                // responds while thumbnails are shown.
                this.ToolButton1.Enabled = false;
                this.ToolButton1.ButtonEnabled = false;
                this.ToolButton2.Enabled = false;
                this.ToolButton2.ButtonEnabled = false;

                // OverlayPanel fills the viewer and sits in front, while the header panel is sent
                // behind it.
                OverlayPanel.Visible = true;
                OverlayPanel.BringToFront();
                OverlayPanel.Dock = DockStyle.Fill;
                this.headerPanel.SendToBack();

                this.IsVisualize = true;
                this.IsExpert = false;
                // A running loader is aborted and the field is set to null. With no loader at all,
                // existing thumbnails are cleared directly.
                if (this.workerThread != null)
                {
                    if (this.workerThread.IsAlive)
                    {
                        thumbnailPanel.Controls.Clear();
                        GC.Collect();
                        this.workerThread.Abort();
                        this.workerThread = null;
                    }
                }
                else
                {
                    if (thumbnailPanel != null)
                    {
                        thumbnailPanel.Controls.Clear();
                        GC.Collect();
                    }
                }
                if (this.expertViewHandlers != null)
                {
                    this.expertViewHandlers(false);
                }
                // Thumbnails are loaded on a new named thread, so this method returns before
                // loading has finished.
                this.workerThread = new Thread(new ThreadStart(LoadVisualizeThumbnails));
                this.workerThread.Name = "LoadVisualizeView";
                this.workerThread.Start();
                // Entering the visualize view resets isModified to false.
                this.isModified = false;
                this.OverlayPanel.Location = new Point(0, 42);
                // MainPanel is hidden last, after the overlay already covers the viewer.
                this.MainPanel.Visible = false;

            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in TAEditorX.UI.LoadVisualize().", "", ex);
            }
        }

        void ReservedHandler()
        {
        }
        /// <summary>
        /// GetSaveAsTextEventData:This function is used to save the events for editing in notepad.
        /// </summary>
        /// <returns></returns>
        public string[] GetSaveAsTextEventData()
        {
            try
            {
                // Delegates to the normal view. Any exception turns into a null result, so callers
                // must check for null.
                return NormalView.GetSaveAsTextEventData();
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// SetTaskviewer(TaskViewerStatus taskstatus) :This function is used to restore the task viewer
        /// from the given status.
        /// </summary>
        /// <param name="taskstatus"></param>
        public void SetTaskviewer(TaskViewerStatus taskstatus)
        {
            // Restores the viewer in a fixed order: the modified flag, the task, and the undo/redo
            // object, then the mode switch, then variables, filters and avatar indexes.
            try
            {
                isModified = taskstatus.UpdateTaskFlag;
                Task = taskstatus.Task;
                // The normal view takes the status's undo/redo object itself, so later edits
                // continue that history.
                NormalView._undoredo = taskstatus._undoredo;
                if (taskstatus.ViewMode == ViewModes.Normal)
                {
                    // For normal mode, the flags and the selection are set before
                    // SwitchWithLoading so that the switch starts from them.
                    IsExpert = false;
                    IsVisualize = false;
                    NormalView.Task = Task;
                    if (taskstatus.SelectedIndexCollection != null)
                    {
                        NormalView.SelectedIndexesCollection = taskstatus.SelectedIndexCollection;
                    }

                    SwitchWithLoading();
                }
                else if (taskstatus.ViewMode == ViewModes.Expert)
                {
                    RefreshWithLoading();
                }
                else if (taskstatus.ViewMode == ViewModes.Visualize)
                {
                    TrySwitchView();
                }

                // VariablesDct is assigned after the mode switch for every mode.
                VariablesDct = taskstatus.VariablesDct;
                if (taskstatus.ViewMode == ViewModes.Normal)
                {
                    // The normal filter boxes are restored with the same field pairing that
                    // GetTaskViewerStatus writes, for example chkFilterBlank with IsMouseClicks.
                    // Both methods must change together.
                    NormalView.chkFilterBlank.Checked = taskstatus.FiltersNormalView.IsMouseClicks;
                    NormalView.chkFilterDelay.Checked = taskstatus.FiltersNormalView.IsDelays;
                    NormalView.chkFilterKeystrokes.Checked = taskstatus.FiltersNormalView.IsKeystrokes;
                    NormalView.chkFilterSMARTRecorder.Checked = taskstatus.FiltersNormalView.IsSMARTRecorder;
                    NormalView.chkFilterOthers.Checked = taskstatus.FiltersNormalView.IsOthers;
                    NormalView.chkFilterWindows.Checked = taskstatus.FiltersNormalView.IsWindows;
                    NormalView.cmbFilterWindows.Text = taskstatus.FiltersNormalView.Windowname;
                    NormalView.chkFilterCheckPoint.Checked = taskstatus.FiltersNormalView.IsCheckpoint;
                    NormalView.VariablesDct = this.VariablesDct;
                    NormalView.SetVariableManagerList(this.NormalView.VariablesDct);
                    NormalView.AvatarRepositoryIndex = taskstatus.AvatarRepositoryIndexNV;
                    NormalView.RefreshAvatar();
                }
                // The visualize filters are restored in every mode, mirroring GetTaskViewerStatus:
                // setFilterCheckBox to IsKeystrokes, loopFilterCheckBox to IsMouseClicks,
                // generalFilterCheckBox to IsOthers.
                setFilterCheckBox.Checked = taskstatus.FiltersVisualizeView.IsKeystrokes;
                loopFilterCheckBox.Checked = taskstatus.FiltersVisualizeView.IsMouseClicks;
                generalFilterCheckBox.Checked = taskstatus.FiltersVisualizeView.IsOthers;
                if (taskstatus.ViewMode == ViewModes.Expert)
                {
                    // Expert mode refreshes the managers and the variable list before applying the
                    // stored avatar index and refreshing the avatar view.
                    RefreshManagers();
                    this.SetVariableManagerList();
                    avatarRepository.AvatarRepositoryIndex = taskstatus.AvatarRepositoryIndexEV;
                    avatarRepository.RefreshAvatar();
                }
                // Visualize mode restores the normal filters and both avatar indexes without
                // refreshing either view.
                if (taskstatus.ViewMode == ViewModes.Visualize)
                {
                    NormalView.chkFilterBlank.Checked = taskstatus.FiltersNormalView.IsMouseClicks;
                    NormalView.chkFilterDelay.Checked = taskstatus.FiltersNormalView.IsDelays;
                    NormalView.chkFilterKeystrokes.Checked = taskstatus.FiltersNormalView.IsKeystrokes;
                    NormalView.chkFilterSMARTRecorder.Checked = taskstatus.FiltersNormalView.IsSMARTRecorder;
                    NormalView.chkFilterOthers.Checked = taskstatus.FiltersNormalView.IsOthers;
                    NormalView.chkFilterWindows.Checked = taskstatus.FiltersNormalView.IsWindows;
                    NormalView.cmbFilterWindows.Text = taskstatus.FiltersNormalView.Windowname;
                    NormalView.chkFilterCheckPoint.Checked = taskstatus.FiltersNormalView.IsCheckpoint;
                    NormalView.AvatarRepositoryIndex = taskstatus.AvatarRepositoryIndexNV;
                    avatarRepository.AvatarRepositoryIndex = taskstatus.AvatarRepositoryIndexEV;
                }

            }
            catch { }
        }
        /// <summary>
        /// GetTaskViewerStatus():This function is used to get the active viewmode of taskviewer.
        /// </summary>
        /// <returns></returns>
        public TaskViewerStatus GetTaskViewerStatus()
        {
            try
            {
                TaskViewerStatus taskstatus = new TaskViewerStatus();

                taskstatus.Task = Task;
                // IsVisualize is checked first, so it decides the stored mode even when IsExpert
                // is also set.
                if (IsVisualize == true)
                {
                    taskstatus.ViewMode = ViewModes.Visualize;
                }
                else if (IsExpert == true)
                {
                    taskstatus.ViewMode = ViewModes.Expert;
                }
                else
                {
                    taskstatus.ViewMode = ViewModes.Normal;
                }
                taskstatus.UpdateTaskFlag = isModified;
                taskstatus.SelectedIndexCollection = SelectedCmdsCollection;
                // The field pairing here must match SetTaskviewer, which reads these same fields
                // back into the same boxes.
                taskstatus.FiltersNormalView.IsMouseClicks = NormalView.chkFilterBlank.Checked;
                taskstatus.FiltersNormalView.IsDelays = NormalView.chkFilterDelay.Checked;
                taskstatus.FiltersNormalView.IsKeystrokes = NormalView.chkFilterKeystrokes.Checked;
                taskstatus.FiltersNormalView.IsSMARTRecorder = NormalView.chkFilterSMARTRecorder.Checked;
                taskstatus.FiltersNormalView.IsOthers = NormalView.chkFilterOthers.Checked;
                taskstatus.FiltersNormalView.IsWindows = NormalView.chkFilterWindows.Checked;
                taskstatus.FiltersNormalView.Windowname = NormalView.cmbFilterWindows.Text;
                taskstatus.FiltersNormalView.IsCheckpoint = NormalView.chkFilterCheckPoint.Checked;
                taskstatus.FiltersVisualizeView.IsKeystrokes = setFilterCheckBox.Checked;
                taskstatus.FiltersVisualizeView.IsMouseClicks = loopFilterCheckBox.Checked;
                taskstatus.FiltersVisualizeView.IsOthers = generalFilterCheckBox.Checked;
                taskstatus.VariablesDct = VariablesDct;
                // In the expert and visualize modes the status's own undo/redo object is reset
                // first.
                if (IsVisualize == false && IsExpert == false)
                {
                    taskstatus._undoredo = NormalView._undoredo;
                }
                else
                {
                    taskstatus._undoredo.Reset();
                }
                // The status ends up carrying the normal view's undo/redo object whichever mode is
                // active.
                taskstatus._undoredo = NormalView._undoredo;
                taskstatus.AvatarRepositoryIndexNV = NormalView.AvatarRepositoryIndex;
                taskstatus.AvatarRepositoryIndexEV = avatarRepository.AvatarRepositoryIndex;
                return taskstatus;
            }
            catch
            {
                // On failure a fresh empty status is returned, so callers never receive null.
                return new TaskViewerStatus();
            }
        }
        /// <summary>
        /// ResetTaskViewer():This function is used to  clear the viewmode in taskviewer.
        /// </summary>

        public void ResetTaskViewer()
        {
            try
            {
                // The expert view is detached from PopupPanel and dropped before a new one is
                // created for the next task.
                NormalView.ResetVirtualListSize();
                if (ExpertView != null)
                    this.PopupPanel.Controls.Remove(ExpertView);

                ExpertView = null;
                // The expert view is recreated here, where the edition has one, before
                // ShowNormalView runs.
                InitializeExpertView();
                MainPanel.Visible = true;
                // The viewer is left in normal mode with the visualize placeholder and overlay
                // hidden.
                ShowNormalView();
                IsVisualize = false;
                placeholderLabel.Visible = false;
                this.OverlayPanel.Visible = false;
                // The banner image replaces the tab image, and the thumbnails are cleared before a
                // collection is requested.
                Image img = Routines.GetImage(Properties.Resources.TABlueBanner);
                thumbnailPanel.Controls.Clear();
                this.ViewTabsPictureBox.Image = img;
                img = null;
                GC.Collect(); 
            }
            catch { }
        }

        public void EmptyVisualizeView()
        {
            // Thumbnails are cleared only when some exist, but a collection is requested in every
            // case.
            if (thumbnailPanel.Controls.Count > 0)
            {
                thumbnailPanel.Controls.Clear();

            }
            GC.Collect();
        }
        /// <summary>
        /// Function to Displays the ErrorManager in Normal view or Expert View based on the parameter IsExpert,
        /// if the Expert view is true, it displays the errormanager for expert view else it is for normal view.
        /// </summary>
        public void DisplayErrorManager()
        {
            // Only the expert flag is checked, so in visualize mode the normal view's error
            // manager is shown.
            if (IsExpert == true)
            {
                ShowErrorManagerView();
            }
            else
            {
                NormalView.DisplayErrorManager();
            }
        }
        /// <summary>
        /// Function to Displays the VariableManager in Normal view or Expert View based on the parameter IsExpert,
        /// if the Expert view is true, it displays the variablemanager for expert view else it is for normal view.
        /// </summary>
        public void DisplayVariableManager()
        {
            // Visualize mode also falls through to the normal view's variable manager.
            if (IsExpert == true)
            {
                ShowVariableManagerView();
            }
            else
            {
                NormalView.DisplayVariableManager();
            }
        }
        /// <summary>
        /// Function to Displays the AvatarManager in Normal view or Expert View based on the parameter IsExpert,
        /// if the Expert view is true, it displays the avatarmanager for expert view else it is for normal view.
        /// </summary>
        public void DisplayAvatarManager()
        {
            // Visualize mode also falls through to the normal view's avatar manager.
            if (IsExpert == true)
            {
                ShowAvatarView();
            }

            else
            {
                NormalView.DisplayAvatarManager();
            }

        }

        private void OnUndoClicked(object sender, EventArgs e)
        {
            // True requests undo and false requests redo, as the redo handler below shows.
            this.HandleUndoRedoAction(true);
        }

        private void OnRedoClicked(object sender, EventArgs e)
        {
            this.HandleUndoRedoAction(false);
        }

        #endregion Methods

        #region Panel Creation

        /// <summary>
        /// Function to create the bottom panel holding the variable manager, error manager
        /// and avatar repository controls.
        /// </summary>
        private void InitializeLayout()
        {
            // This must run before ShowExpertView, which reorders spacerLabel, contentPanel2 and
            // splitLineLabel inside PopupPanel. An exception here is swallowed and leaves later
            // fields unset.
            try
            {
                this.contentPanel2 = new Panel();
                this.contentPanel = new Panel();
                this.leftPanel = new Panel();
                this.buttonLayout = new TableLayoutPanel();
                this.spacerLabel = new Label();
                this.splitLineLabel = new Label();
                // Layout is suspended while the children are configured and resumed once they are
                // added, so the panels are arranged in one pass.
                this.contentPanel2.SuspendLayout();
                this.leftPanel.SuspendLayout();

                /*Split line*/
                splitLineLabel.BackColor = Color.FromArgb(190, 190, 160);
                // The split line is a 1-pixel label docked to the top of PopupPanel.
                splitLineLabel.Dock = DockStyle.Top;
                splitLineLabel.Location = new System.Drawing.Point(10, 10);
                splitLineLabel.Name = "panelSpLine";
                splitLineLabel.Size = new System.Drawing.Size(1500, 1);
                splitLineLabel.TabIndex = 48;

                /*Split line*/
                spacerLabel.BackColor = Color.White;
                // The spacer is a 5-pixel white label, also docked to the top.
                spacerLabel.Dock = DockStyle.Top;
                spacerLabel.Location = new Point(10, 10);
                spacerLabel.Name = "panelSpLine";
                spacerLabel.Size = new System.Drawing.Size(1016, 5);
                spacerLabel.TabIndex = 48;
                spacerLabel.SendToBack();

                contentPanel2.AutoSize = true;
                contentPanel2.BackColor = Color.White;
                // contentPanel2 is docked right and holds the manager area docked right plus the
                // selector strip docked left.
                contentPanel2.Controls.Add(this.contentPanel);
                contentPanel2.Controls.Add(this.leftPanel);
                contentPanel2.Dock = DockStyle.Right;
                contentPanel2.Location = new System.Drawing.Point(477, 0);
                contentPanel2.Margin = new System.Windows.Forms.Padding(0);
                contentPanel2.Name = "plSpLineContainer";
                contentPanel2.Size = new System.Drawing.Size(21, 357);
                contentPanel2.TabIndex = 50;

                this.contentPanel.AutoSize = true;
                this.contentPanel.BackColor = System.Drawing.Color.FromArgb(210, 210, 190);
                this.contentPanel.Dock = System.Windows.Forms.DockStyle.Right;
                this.contentPanel.Location = new System.Drawing.Point(21, 0);
                this.contentPanel.Margin = new System.Windows.Forms.Padding(0);
                this.contentPanel.Name = "pnlMain";
                // contentPanel starts with zero width and AutoSize on, so it grows to fit
                // whichever manager is visible.
                this.contentPanel.Size = new System.Drawing.Size(0, 357);
                this.contentPanel.TabIndex = 48;

                this.leftPanel.AutoSize = true;
                this.leftPanel.BackColor = System.Drawing.Color.White;
                this.leftPanel.Controls.Add(this.buttonLayout);
                this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
                this.leftPanel.Location = new System.Drawing.Point(0, 0);
                this.leftPanel.Margin = new System.Windows.Forms.Padding(0);
                this.leftPanel.Name = "pnlLeft";
                this.leftPanel.Size = new System.Drawing.Size(21, 357);
                this.leftPanel.TabIndex = 47;

                this.buttonLayout.Anchor = AnchorStyles.Left;
                this.buttonLayout.BackgroundImage = Routines.GetImage(Properties.Resources.HideSecondSheetPanel);
                this.buttonLayout.BackgroundImageLayout = ImageLayout.None;
                // The selector is one column of three rows at 33.33 percent each, so the rows
                // split its height equally. Clicks on it go to OnSelectorMouseClick.
                this.buttonLayout.ColumnCount = 1;
                this.buttonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this.buttonLayout.Cursor = Cursors.Hand;
                this.buttonLayout.Location = new Point(2, -34);
                this.buttonLayout.Margin = new Padding(0);
                this.buttonLayout.Name = "pnlUpDownpanelTab";
                this.buttonLayout.RowCount = 3;
                this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
                this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
                this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
                this.buttonLayout.Size = new System.Drawing.Size(19, 425);
                this.buttonLayout.TabIndex = 49;

                this.PopupPanel.Controls.Add(this.contentPanel2);
                this.PopupPanel.Controls.Add(this.splitLineLabel);
                this.PopupPanel.Controls.Add(this.spacerLabel);
                contentPanel2.ResumeLayout(false);
                contentPanel2.PerformLayout();
                this.leftPanel.ResumeLayout(false);

                this.variableManager = new VariableManagerControl();
                this.errorManager = new ErrorManagerControl();
                // The avatar repository is built with the current task field, so that field should
                // be set before layout runs.
                this.avatarRepository = new TELLAVEL.EditorX.Controller.AvatarRepository.UsrCntAvatarRepositoryControl(task);
                this.avatarRepository.Visible = false;
                // Each manager's view-change event selects between the other two views, letting
                // the three controls act as tabs of one area.
                this.avatarRepository.OnAvatarViewChange += new TELLAVEL.EditorX.Controller.AvatarRepository.UsrCntAvatarRepositoryControl.AvatarRepositoryDel(this.SelectVariableOrErrorView);
                this.avatarRepository.OnCommandAdded += new TELLAVEL.EditorX.Controller.AvatarRepository.UsrCntAvatarRepositoryControl.CommandAddedDel(this.InsertCommandIntoExpertView);
                this.avatarRepository.OnRepositoryChanged += new TELLAVEL.EditorX.Controller.AvatarRepository.UsrCntAvatarRepositoryControl.RepositoryChanged(this.OnAvatarRepositoryChanged);

                // All three managers start hidden until one is selected.
                this.variableManager.Visible = false;
                this.errorManager.Visible = false;
                
                this.variableManager.OnVariableManagerUpdated += new VariableManagerControl.VariableManagerUpdated(this.variableManager_OnVariableManagerUpdated);
                this.variableManager.OnTViewerVariableManagerWatchUpdated += new VariableManagerControl.TViewerVariableManagerWatchUpdated(ApplyVariableDictionary);
                this.variableManager.OnVariableViewChange += new VariableManagerControl.VariableViewChange(this.SelectErrorOrAvatarView);

                this.errorManager.OnEditErrorHandling += new ErrorManagerControl.EditErrorHandling(this.errorManager_OnEditErrorHandling);
                this.errorManager.OnSelectErrorHandling += new ErrorManagerControl.SelectErrorHandling(this.errorManager_OnSelectErrorHandling);
                this.errorManager.OnErrorViewChange += new ErrorManagerControl.ErrorViewChange(this.SelectVariableOrAvatarView);
                this.buttonLayout.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSelectorMouseClick);


                /*Panel of the pannel visibilty*/
                this.contentPanel.Visible = false;
                this.contentPanel.Controls.Add(this.variableManager);
                this.variableManager.Dock = DockStyle.Left;
                this.contentPanel.Controls.Add(this.errorManager);
                this.errorManager.Dock = DockStyle.Left;
                this.contentPanel.Controls.Add(this.avatarRepository);
                this.avatarRepository.Dock = DockStyle.Left;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Avatar Repository

        /// <summary>
        /// Raises the update task event when the avatar repository of an unsaved task holds avatars.
        /// </summary>
        private void OnAvatarRepositoryChanged()
        {
            // The update event is raised only for a task without a file path that holds at least
            // one local avatar. A saved task, or one with zero avatars, raises nothing.
            if (string.IsNullOrEmpty(task.FilePath) && task.LocalAvatar.Avatars.Count > 0)
            {
                RaiseUpdateTaskEvent();
            }
        }

        /// <summary>
        /// Assigns the current task to the avatar repository, variable manager and error manager.
        /// </summary>
        private void RefreshManagers()
        {
            // Each manager gets the task before it fills itself. The error manager's list is then
            // built from the task's commands.
            try
            {
                avatarRepository.MyTask = Task;
                variableManager.MyTask = Task;
                variableManager.FillVariables();
                errorManager.MyTask = Task;
                FillErrorHandlers();
            }
            catch { }
        }

        /// <summary>
        /// Collects the enabled error handling commands of the task and fills the error manager.
        /// </summary>
        private void FillErrorHandlers()
        {
            try
            {
                // Both collections are emptied first, so a null task still ends with an empty
                // error tree.
                errorHandlerCommands.Clear();
                errorManager.ErrorHandlerCommands.Clear();
                if (Task != null)
                {
                    for (int index = 0; index < Task.Commands.Count; index++)
                    {
                        // A command qualifies when its group and name are both empty strings and
                        // it is not disabled. For commands 0 (named), 1 (unnamed, no group,
                        // enabled) and 2 (disabled), only index 1 is added.
                        if (Task.Commands[index].Group == "" && !Task.Commands[index].IsDisabled && Task.Commands[index].Name == "")
                        {
                            // Keys are positions in Task.Commands, so each entry still points at
                            // its command's place in the task.
                            errorHandlerCommands.Add(index, Task.Commands[index]);
                        }
                    }
                }
                errorManager.ErrorHandlerCommands = errorHandlerCommands;
                errorManager.FillErrorManagerTreeView();
                // The normal view's error manager is refreshed as well, so both views reflect the
                // same list.
                NormalView.UpdateErrorManager();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "", string.Empty, ex);
            }
        }

        #endregion Avatar Repository
    }
    #endregion Classes
}

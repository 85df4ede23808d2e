/*
 * Lists a task's commands as rows, one per command that passes the kind filters, each row's Tag
 * holding the command's index in the task. Selection, editing and debugging all work on those task
 * indexes, not on row positions. Every edit records the task in _undoredo first and then goes
 * through Changed. Changed rebuilds the rows, reselects, refreshes the error manager and raises
 * OnTaskUpdate. The variable, error and avatar managers share one side panel, only one shown at a
 * time, and each one's header switches to the other two. Copy and paste go through
 * TaskViewer.buffer, which every viewer shares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Automation.Core.Shared.Common;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using TELLAVEL.EditorX.Controller.AvatarRepository;
using TELLAVEL.EditorX.UI;

namespace TELLAVEL.EditorX.Controller.Normal_View
{
    /// <summary>
    /// The normal view of a task: one row per command (line, marks, group, name, command text),
    /// filtered by kind, with the editing, debugging and manager panels the task viewer drives.
    /// Commands are addressed by their index in the task; the rows shown map back to them.
    /// </summary>
    public class NormalViewControl : UserControl
    {
        public delegate void TaskUpdate(TaskActions action);
        public delegate void RunFromStep(int commandId);
        public delegate void EnableDebugging();
        public delegate void EnableDisableSnapImage(bool enable);
        public delegate void EnableDisableDebugWatch(bool enable);
        public delegate void CommandCopied();
        public delegate void VariableAdded();
        public delegate void TViewerVariableManagerWatchUpdated(Dictionary<string, bool> items);

        public event TaskUpdate OnTaskUpdate;
        public event RunFromStep OnRunFromStep;
        public event EnableDebugging OnEnableDebugging;
        public event EnableDisableSnapImage OnEnableDisableSnapImage;
        public event EnableDisableDebugWatch OnEnableDisableDebugWatch;
        public event CommandCopied OnCommandCopied;
        public event VariableAdded OnVariableAdded;
        public event TViewerVariableManagerWatchUpdated OnTViewerVariableManagerWatchUpdated;

        /// <summary>
        /// Each edit calls Record(task) before changing the task; Undo and Redo report whether they
        /// changed anything.
        /// </summary>
        public UndoRedo _undoredo = new UndoRedo();
        public CheckBox chkFilterBlank;
        public CheckBox chkFilterDelay;
        public CheckBox chkFilterKeystrokes;
        public CheckBox chkFilterSMARTRecorder;
        public CheckBox chkFilterOthers;
        public CheckBox chkFilterWindows;
        public ComboBox cmbFilterWindows;
        public CheckBox chkFilterCheckPoint;
        public VariableManagerControl VariableManager;
        public ErrorManagerControl ErrorManager;
        public UsrCntAvatarRepositoryControl AvatarManager;

        private readonly ListView list = new ListView();
        private readonly FlowLayoutPanel filterPanel = new FlowLayoutPanel();
        private readonly Panel sidePanel = new Panel();
        private readonly PictureBox snapView = new PictureBox();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private ToolStripMenuItem watchItem;
        private ITask task;
        /// <summary>
        /// A command index; -1 matches no row, so no row is drawn as the debug line.
        /// </summary>
        private int debugLine = -1;
        /// <summary>
        /// The user's snap-view toggle; the picture is shown only when this is set and the selected
        /// command also has a snap image.
        /// </summary>
        private bool snapViewVisible;
        private bool isDebugEnabled;
        private bool showBreakPoints = true;
        private bool highlightNonCbs;

        public NormalViewControl()
        {
            // Each filter box starts ticked and rebuilds the rows when toggled; IsShown maps
            // command groups to these boxes.
            chkFilterBlank = AddFilter("Mouse");
            chkFilterDelay = AddFilter("Delay");
            chkFilterKeystrokes = AddFilter("Keystrokes");
            chkFilterSMARTRecorder = AddFilter("SMART Recorder");
            chkFilterWindows = AddFilter("Windows");
            cmbFilterWindows = new ComboBox { Width = 120 };
            // Typing in the window box refilters on each change of the text.
            cmbFilterWindows.TextChanged += delegate { RefreshView(); };
            filterPanel.Controls.Add(cmbFilterWindows);
            chkFilterCheckPoint = AddFilter("Checkpoint");
            chkFilterOthers = AddFilter("Others");
            filterPanel.Dock = DockStyle.Top;
            filterPanel.AutoSize = true;

            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.Columns.Add("Line", 45);
            list.Columns.Add("", 30);
            list.Columns.Add("Group", 100);
            list.Columns.Add("Name", 100);
            list.Columns.Add("Command", 500);
            list.SelectedIndexChanged += delegate { OnSelectionChanged(); };
            list.DoubleClick += delegate { EditCommand(-1); };
            list.KeyDown += OnListKeyDown;

            VariableManager = new VariableManagerControl();
            ErrorManager = new ErrorManagerControl();
            AvatarManager = new UsrCntAvatarRepositoryControl(null);
            VariableManager.OnVariableManagerUpdated += OnVariablesUpdated;
            // The watch list is both stored here and passed on to the host.
            VariableManager.OnTViewerVariableManagerWatchUpdated += delegate(Dictionary<string, bool> items)
            {
                VariablesDct = items;
                if (OnTViewerVariableManagerWatchUpdated != null)
                    OnTViewerVariableManagerWatchUpdated(items);
            };
            // Each manager's header names the other two managers, so the same index means a
            // different manager depending on which header raised it (see ShowManager).
            VariableManager.OnVariableViewChange += delegate(int index) { ShowManager(index, ErrorManager, AvatarManager); };
            ErrorManager.OnErrorViewChange += delegate(int index) { ShowManager(index, VariableManager, AvatarManager); };
            AvatarManager.OnAvatarViewChange += delegate(int index) { ShowManager(index, VariableManager, ErrorManager); };
            ErrorManager.OnSelectErrorHandling += SelectCommand;
            // The command is selected first so the row is in view while its dialog is open.
            ErrorManager.OnEditErrorHandling += delegate(int index) { SelectCommand(index, false); EditCommand(index); };
            AvatarManager.OnRepositoryChanged += RaiseUpdateTaskEvent;
            // All three managers fill the side panel; ShowManager decides which one is visible.
            foreach (Control manager in new Control[] { VariableManager, ErrorManager, AvatarManager })
            {
                manager.Dock = DockStyle.Fill;
                manager.Visible = false;
                sidePanel.Controls.Add(manager);
            }
            sidePanel.Dock = DockStyle.Left;
            sidePanel.Width = 240;
            sidePanel.Visible = false;

            snapView.SizeMode = PictureBoxSizeMode.Zoom;
            snapView.BorderStyle = BorderStyle.FixedSingle;
            snapView.Size = new Size(240, 160);
            snapView.Visible = false;

            menu.Items.Add("Edit", null, delegate { EditCommand(-1); });
            menu.Items.Add("Delete", null, delegate { DeleteCommands(); });
            menu.Items.Add("Copy", null, delegate { CopyCommands(); });
            menu.Items.Add("Paste", null, delegate { PasteCommands(); });
            menu.Items.Add("Duplicate", null, delegate { HandleDuplicateAction(); });
            menu.Items.Add("Enable/Disable", null, delegate { ToggleEnableCommands(); });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Breakpoint", null, delegate { ToggleBreakpoint(); });
            menu.Items.Add("Snap Point", null, delegate { StartDebugInSnapPoint(); });
            menu.Items.Add("Run From This Step", null, delegate { RaiseRunFromStepEvent(); });
            watchItem = new ToolStripMenuItem("Variable Watch", null, delegate { ToggleVariableWatch(); });
            menu.Items.Add(watchItem);
            menu.Items.Add("Snap Image", null, delegate { DisplaySnapViewImage(!snapViewVisible); });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Undo", null, delegate { HandleUndoRedoActionsMenu(true); });
            menu.Items.Add("Redo", null, delegate { HandleUndoRedoActionsMenu(false); });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Variable Manager", null, delegate { DisplayVariableManager(); });
            menu.Items.Add("Error Manager", null, delegate { DisplayErrorManager(); });
            menu.Items.Add("Avatar Repository", null, delegate { DisplayAvatarManager(); });
            // Set on both the control and the list so that a right-click on the filter bar or on
            // the rows opens the same menu.
            ContextMenuStrip = menu;
            list.ContextMenuStrip = menu;

            // WinForms docks the last added control first: the filter bar takes the top, the side
            // panel the left, and the list fills the rest. The undocked snap view is positioned by
            // hand.
            Controls.Add(snapView);
            Controls.Add(list);
            Controls.Add(sidePanel);
            Controls.Add(filterPanel);
            // Keeps the snap view in the lower right corner as the control is resized.
            Resize += delegate { SetImageViewLocation(); };
        }

        #region Properties

        public ITask Task
        {
            get { return task; }
            set
            {
                // The setter passes the task on to all three managers, so they always work on the
                // same task as the rows.
                task = value;
                VariableManager.MyTask = value;
                ErrorManager.MyTask = value;
                AvatarManager.MyTask = value;
            }
        }

        public bool IsDebugStarted { get; set; }

        public bool IsDebugEnabled
        {
            get { return isDebugEnabled; }
            // Refreshes because CreateRow only marks the debug line while debugging is enabled.
            set { isDebugEnabled = value; RefreshView(); }
        }

        public bool EnableVarWatch
        {
            get { return watchItem.Checked; }
            set { watchItem.Checked = value; }
        }

        public bool IsShowBreakPoints
        {
            get { return showBreakPoints; }
            set { showBreakPoints = value; RefreshView(); }
        }

        public bool IsHookScriptEnabled { get; set; }

        /// <summary>Rows of commands the command map does not know are drawn highlighted.</summary>
        public bool HightlightNonCBSCommands
        {
            get { return highlightNonCbs; }
            // Takes effect at the next RefreshView, which CreateRow's colouring depends on.
            set { highlightNonCbs = value; }
        }

        public bool CanUndo
        {
            get { return _undoredo.CanUndo; }
        }

        public bool CanRedo
        {
            get { return _undoredo.CanRedo; }
        }

        public bool LockVarManagerMenuItems
        {
            get { return VariableManager.LockMenuItems; }
            set { VariableManager.LockMenuItems = value; }
        }

        /// <summary>The watched variables, name to watched.</summary>
        public Dictionary<string, bool> VariablesDct { get; set; }

        /// <summary>The selected commands' indexes in the task.</summary>
        public int[] SelectedIndexesCollection
        {
            // The getter returns task indexes in ascending order.
            get { return GetSelectedIndices(); }
            set
            {
                // Commands hidden by the filters have no row, so their indexes are dropped
                // silently.
                list.SelectedIndices.Clear();
                if (value == null)
                    return;
                foreach (int index in value)
                {
                    ListViewItem item = FindRow(index);
                    if (item != null)
                        item.Selected = true;
                }
            }
        }

        public int AvatarRepositoryIndex
        {
            get { return AvatarManager.AvatarRepositoryIndex; }
            set { AvatarManager.AvatarRepositoryIndex = value; }
        }

        #endregion Properties

        #region Showing the task

        /// <summary>Shows the task afresh: no undo history, the managers filled, the first row selected.</summary>
        public void OpenTask()
        {
            // Clearing the history first means undo can never step back into a previously opened
            // task.
            _undoredo.Reset();
            UpdateNormalview();
            if (list.Items.Count > 0)
                list.Items[0].Selected = true;
        }

        /// <summary>Fills the rows and the managers from the task.</summary>
        public void UpdateNormalview()
        {
            // Reassigning the same task pushes it to the managers again before they are refilled.
            Task = task;
            VariableManager.FillVariables();
            UpdateErrorManager();
            RefreshView();
        }

        /// <summary>Rebuilds the rows from the task's commands, keeping the selection.</summary>
        public void RefreshView()
        {
            // Selection is saved as task indexes, so it survives the rebuild even when filters
            // change which rows exist. Example: commands 0 to 4 with the Delay command 1 hidden
            // give rows tagged 0, 2, 3, 4, and row 1 is command 2.
            int[] selected = GetSelectedIndices();
            list.BeginUpdate();
            list.Items.Clear();
            if (task != null)
            {
                for (int i = 0; i < task.Commands.Count; i++)
                {
                    ICommand command = task.Commands[i];
                    if (IsShown(command))
                        list.Items.Add(CreateRow(i, command));
                }
            }
            list.EndUpdate();
            SelectedIndexesCollection = selected;
        }

        public void ResetVirtualListSize()
        {
            // The list holds real rows, so this just rebuilds them.
            RefreshView();
        }

        private ListViewItem CreateRow(int index, ICommand command)
        {
            // The breakpoint mark follows showBreakPoints; the snap mark is always drawn.
            string marks = (showBreakPoints && command.HasBreakPoint ? "\u25CF" : "") + (command.HasSnapPoint ? "\u25C6" : "");
            // Column one is 1-based while the Tag is 0-based: the command at index 4 shows line
            // "5".
            ListViewItem item = new ListViewItem(new string[] { (index + 1).ToString(), marks, command.Group, command.Name, command.FullInputText });
            item.Tag = index;
            if (command.IsDisabled)
                item.ForeColor = Color.Gray;
            // Only one background applies, in this order: the debug line, then a breakpoint, then
            // a command with a non-empty group that MyXmlMap.IsValidFunction rejects.
            if (isDebugEnabled && index == debugLine)
                item.BackColor = Color.Yellow;
            else if (showBreakPoints && command.HasBreakPoint)
                item.BackColor = Color.MistyRose;
            else if (highlightNonCbs && command.Group.Length > 0 && !MyXmlMap.IsValidFunction(command.Group, command.API))
                item.BackColor = Color.LightGoldenrodYellow;
            return item;
        }

        /// <summary>Whether the filters let a command's kind through (a ticked filter shows its kind).</summary>
        private bool IsShown(ICommand command)
        {
            string group = command.Group;
            // Groups are matched in this order, ignoring case, and every group not listed falls to
            // Others, including the empty group of error handling commands. Example: "SMARTClick"
            // matches the SMART prefix, and "Mouse" is governed by chkFilterBlank.
            if (group.Equals("Mouse", StringComparison.OrdinalIgnoreCase))
                return chkFilterBlank.Checked;
            if (group.Equals("Delay", StringComparison.OrdinalIgnoreCase))
                return chkFilterDelay.Checked;
            if (group.Equals("Keystrokes", StringComparison.OrdinalIgnoreCase))
                return chkFilterKeystrokes.Checked;
            if (group.StartsWith("SMART", StringComparison.OrdinalIgnoreCase))
                return chkFilterSMARTRecorder.Checked;
            // The group tested is "Window" while the box reads "Windows". An empty window text
            // shows every Window command; otherwise only those whose input text contains it,
            // ignoring case.
            if (group.Equals("Window", StringComparison.OrdinalIgnoreCase))
                return chkFilterWindows.Checked && (cmbFilterWindows.Text.Length == 0 || command.FullInputText.IndexOf(cmbFilterWindows.Text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (group.Equals("Checkpoint", StringComparison.OrdinalIgnoreCase))
                return chkFilterCheckPoint.Checked;
            return chkFilterOthers.Checked;
        }

        private CheckBox AddFilter(string text)
        {
            CheckBox box = new CheckBox { Text = text, Checked = true, AutoSize = true };
            box.CheckedChanged += delegate { RefreshView(); };
            filterPanel.Controls.Add(box);
            return box;
        }

        /// <summary>The filters cannot be changed while a debug run is going on.</summary>
        public void enableDisableFilterPanel(bool debugStarted)
        {
            // Disabling the panel disables every filter box and the window text with it.
            filterPanel.Enabled = !debugStarted;
        }

        /// <summary>The rows as text, one line each: line, group, name and command, tab-separated.</summary>
        public string[] GetSaveAsTextEventData()
        {
            List<string> lines = new List<string>();
            foreach (ListViewItem item in list.Items)
                lines.Add(item.Text + "\t" + item.SubItems[2].Text + "\t" + item.SubItems[3].Text + "\t" + item.SubItems[4].Text);
            return lines.ToArray();
        }

        #endregion Showing the task

        #region Selection

        public int[] GetSelectedIndices()
        {
            List<int> indexes = new List<int>();
            foreach (ListViewItem item in list.SelectedItems)
                indexes.Add((int)item.Tag);
            // Sorted ascending by task index, which DeleteCommands needs to remove from the end
            // and InsertCopies needs to find the last selected command.
            indexes.Sort();
            return indexes.ToArray();
        }

        /// <summary>Selects the command at index (all rows when selectAll) and brings it into view.</summary>
        public void SelectCommand(int index, bool selectAll)
        {
            // The old selection is cleared first. An index whose command is filtered out therefore
            // leaves nothing selected, and selectAll selects only the visible rows.
            list.SelectedIndices.Clear();
            if (selectAll)
            {
                foreach (ListViewItem row in list.Items)
                    row.Selected = true;
                return;
            }
            ListViewItem item = FindRow(index);
            if (item == null)
                return;
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        /// <summary>Selects the command on the given line (1-based).</summary>
        public void SelectCommandinNormalView(int lineNo)
        {
            SelectCommand(lineNo - 1, false);
        }

        private ListViewItem FindRow(int index)
        {
            // A linear search by Tag; it returns null for commands the filters hide.
            foreach (ListViewItem item in list.Items)
            {
                if ((int)item.Tag == index)
                    return item;
            }
            return null;
        }

        private void OnSelectionChanged()
        {
            int[] selected = GetSelectedIndices();
            ShowSnapImage();
            if (OnEnableDisableSnapImage != null)
                OnEnableDisableSnapImage(selected.Length == 1 && SnapImage(task.Commands[selected[0]]) != null);
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteCommands();
            else if (e.Control && e.KeyCode == Keys.C)
                CopyCommands();
            else if (e.Control && e.KeyCode == Keys.V)
                PasteCommands();
            else if (e.Control && e.KeyCode == Keys.D)
                HandleDuplicateAction();
            else if (e.Control && e.KeyCode == Keys.Z)
                HandleUndoRedoActionsMenu(true);
            else if (e.Control && e.KeyCode == Keys.Y)
                HandleUndoRedoActionsMenu(false);
            else if (e.KeyCode == Keys.Enter)
                EditCommand(-1);
        }

        #endregion Selection

        #region Editing

        /// <summary>
        /// Adds a command of the group and function (with the command map's parameters) at index,
        /// or at the end for -1; additionalData is what was recorded with it.
        /// </summary>
        public void AddCommand(string grp, string name, int index, string additionalData)
        {
            if (task == null)
                return;
            // The command is named "group.name", and additionalData is stored on it as EventData.
            ICommand command = Command.Create(task, grp + "." + name);
            ((Command)command).EventData = additionalData;
            // An index below zero or past the end appends: with 10 commands, an index of -1 or 15
            // becomes 10.
            if (index < 0 || index > task.Commands.Count)
                index = task.Commands.Count;
            _undoredo.Record(task);
            task.Commands.Insert(index, command);
            Changed(new int[] { index });
        }

        /// <summary>Opens the command at index (the selected one for -1) in its editing dialog.</summary>
        public void EditCommand(int index)
        {
            // With -1 the lowest selected command is edited; with none selected nothing happens.
            if (index < 0)
            {
                int[] selected = GetSelectedIndices();
                if (selected.Length == 0)
                    return;
                index = selected[0];
            }
            ICommand command = task.Commands[index];
            // Commands with an empty group and name (the ones UpdateErrorManager lists as error
            // handling) are not opened here.
            if (command.Group.Length == 0 && command.Name.Length == 0)
                return;
            // The dialog edits the command in place, so the clone is what a cancel puts back.
            ICommand original = command.Clone();
            BaseCommandUI commandUI = new BaseCommandUI(command);
            if (commandUI.ShowUI() != DialogResult.OK)
            {
                task.Commands[index] = original;
                return;
            }
            // The dialog may produce several commands for one edit.
            ICommand[] commands = commandUI.GetIcmdArray(command.Group, command.Name);
            // The undo record is taken of the task as it was before the dialog changed the command.
            task.Commands[index] = original;
            _undoredo.Record(task);
            task.Commands[index] = command;
            if (commands != null && commands.Length > 0)
            {
                // The first produced command replaces the edited one and the rest follow it: three
                // commands at index 4 occupy 4, 5 and 6.
                task.Commands[index] = commands[0];
                for (int i = 1; i < commands.Length; i++)
                    task.Commands.Insert(index + i, commands[i]);
            }
            // Only the command at index is marked modified and selected, even when more were
            // inserted after it.
            task.Commands[index].IsModified = true;
            Changed(new int[] { index });
        }

        public void DeleteCommands()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            _undoredo.Record(task);
            // Removing from the highest index down keeps the lower selected indexes valid.
            // Example: with 2 and 5 selected, 5 goes first, then 2.
            for (int i = selected.Length - 1; i >= 0; i--)
                task.Commands.RemoveAt(selected[i]);
            // The lowest removed index is selected again, clamped to the new end. Example: six
            // commands with 4 and 5 deleted leave four, and index 3 is selected.
            Changed(task.Commands.Count == 0 ? new int[0] : new int[] { Math.Min(selected[0], task.Commands.Count - 1) });
        }

        /// <summary>Puts copies of the selected commands in the buffer shared by all viewers.</summary>
        public void CopyCommands()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            ICommand[] copies = new ICommand[selected.Length];
            for (int i = 0; i < selected.Length; i++)
                copies[i] = task.Commands[selected[i]].Clone();
            // The buffer is static on TaskViewer, so a copy in one viewer can be pasted in
            // another; cloning keeps later edits to the originals out of it.
            TaskViewer.buffer = copies;
            if (OnCommandCopied != null)
                OnCommandCopied();
        }

        public bool CheckIfBufferIsNull()
        {
            return TaskViewer.buffer == null;
        }

        /// <summary>Inserts copies of the buffer after the selected commands (at the end when none is selected).</summary>
        public void PasteCommands()
        {
            if (task == null || TaskViewer.buffer == null)
                return;
            // InsertCopies clones each buffered command again, so the same buffer can be pasted
            // any number of times.
            InsertCopies(TaskViewer.buffer);
        }

        /// <summary>Inserts copies of the selected commands after them.</summary>
        public void HandleDuplicateAction()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            ICommand[] commands = new ICommand[selected.Length];
            for (int i = 0; i < selected.Length; i++)
                commands[i] = task.Commands[selected[i]];
            InsertCopies(commands);
        }

        private void InsertCopies(ICommand[] commands)
        {
            int[] selected = GetSelectedIndices();
            // Inserts after the highest selected index, or appends when nothing is selected.
            // Example: with 2, 3 and 7 selected, two commands go to 8 and 9 in their given order
            // and end up selected.
            int at = selected.Length == 0 ? task.Commands.Count : selected[selected.Length - 1] + 1;
            _undoredo.Record(task);
            int[] inserted = new int[commands.Length];
            for (int i = 0; i < commands.Length; i++)
            {
                ICommand copy = commands[i].Clone();
                copy.ParentTask = task as Task;
                task.Commands.Insert(at + i, copy);
                inserted[i] = at + i;
            }
            Changed(inserted);
        }

        /// <summary>Disables the selected commands, or enables them when the first is disabled.</summary>
        public void ToggleEnableCommands()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            _undoredo.Record(task);
            // The first selected command decides the direction for all of them: a mix of enabled
            // and disabled becomes all disabled when the first is enabled.
            bool disable = !task.Commands[selected[0]].IsDisabled;
            foreach (int index in selected)
                task.Commands[index].IsDisabled = disable;
            Changed(selected);
        }

        public void HandleUndoRedoActionsMenu(bool isUndo)
        {
            // Changed, with the current selection, runs only when the undo or redo actually
            // changed the task.
            if (isUndo ? _undoredo.Undo(task) : _undoredo.Redo(task))
                Changed(GetSelectedIndices());
        }

        public void ResetUndoRedoStack()
        {
            _undoredo.Reset();
        }

        private void Changed(int[] select)
        {
            // Rows are rebuilt before selecting, because the new indexes may have no row until the
            // rebuild. The error manager is refreshed next, and the host is told last.
            RefreshView();
            SelectedIndexesCollection = select;
            UpdateErrorManager();
            RaiseUpdateTaskEvent();
        }

        public void RaiseUpdateTaskEvent()
        {
            if (OnTaskUpdate != null)
                OnTaskUpdate(TaskActions.Update);
        }

        #endregion Editing

        #region Debugging

        /// <summary>
        /// Sets the breakpoint on the selected commands, or clears it when the first has one.
        /// Setting one asks for debugging to be enabled.
        /// </summary>
        public void ToggleBreakpoint()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            // The first selected command decides whether all are set or cleared. Breakpoint and
            // snap point changes are not recorded in _undoredo.
            bool set = !task.Commands[selected[0]].HasBreakPoint;
            foreach (int index in selected)
                task.Commands[index].HasBreakPoint = set;
            PointToggled(set);
        }

        /// <summary>
        /// Sets the snap point (the debug run takes a snap image there) on the selected commands
        /// that allow one and are enabled, or clears it when the first has one.
        /// </summary>
        public void StartDebugInSnapPoint()
        {
            int[] selected = GetSelectedIndices();
            if (task == null || selected.Length == 0)
                return;
            bool set = !task.Commands[selected[0]].HasSnapPoint;
            foreach (int index in selected)
            {
                ICommand command = task.Commands[index];
                // Clearing applies to every selected command; setting skips commands that disallow
                // snapping or are disabled. Example: selecting a disabled and an enabled snappable
                // command sets the point only on the second.
                if (!set || (command.AllowSnap && !command.IsDisabled))
                    command.HasSnapPoint = set;
            }
            PointToggled(set);
        }

        private void PointToggled(bool set)
        {
            RefreshView();
            RaiseUpdateTaskEvent();
            // Debugging is requested only when a point was set and debugging is still off.
            if (set && !isDebugEnabled && OnEnableDebugging != null)
                OnEnableDebugging();
        }

        /// <summary>Marks the command the debug run is at and brings it into view.</summary>
        public void RefreshDebugLine(int line)
        {
            // line is a task index, matched against row Tags. It is drawn yellow only while
            // IsDebugEnabled is set, and it has no row while its command is filtered out.
            debugLine = line;
            RefreshView();
            ListViewItem item = FindRow(line);
            if (item != null)
                item.EnsureVisible();
        }

        /// <summary>Asks the host to run the task from the first selected command.</summary>
        public void RaiseRunFromStepEvent()
        {
            int[] selected = GetSelectedIndices();
            // Runs from the lowest selected index.
            if (selected.Length > 0 && OnRunFromStep != null)
                OnRunFromStep(selected[0]);
        }

        private void ToggleVariableWatch()
        {
            // The menu item's tick holds the state, and the event carries the new value.
            EnableVarWatch = !EnableVarWatch;
            if (OnEnableDisableDebugWatch != null)
                OnEnableDisableDebugWatch(EnableVarWatch);
        }

        public void DisplaySnapViewImage(bool visible)
        {
            snapViewVisible = visible;
            ShowSnapImage();
        }

        /// <summary>Shows the selected command's snap image, when the snap view is on and it has one.</summary>
        public void ShowSnapImage()
        {
            int[] selected = GetSelectedIndices();
            // Only the first selected command's image is used; with no image the snap view is
            // hidden and keeps no picture.
            Image image = snapViewVisible && selected.Length > 0 ? SnapImage(task.Commands[selected[0]]) : null;
            snapView.Image = image;
            snapView.Visible = image != null;
            if (image != null)
            {
                SetImageViewLocation();
                snapView.BringToFront();
            }
        }

        private static Image SnapImage(ICommand command)
        {
            // Only commands of the concrete Command type can have a snap image.
            Command recorded = command as Command;
            return recorded == null ? null : recorded.GetSnapImage();
        }

        /// <summary>Keeps the snap view in the lower right corner of the rows.</summary>
        public void SetImageViewLocation()
        {
            // A 20 pixel margin from the list's right and bottom edges, never below 0. Example:
            // list right at 800 and view width 240 give x 540.
            snapView.Location = new Point(Math.Max(0, list.Right - snapView.Width - 20), Math.Max(0, list.Bottom - snapView.Height - 20));
        }

        #endregion Debugging

        #region Managers

        public void DisplayVariableManager()
        {
            ShowManager(VariableManager);
        }

        public void DisplayErrorManager()
        {
            ShowManager(ErrorManager);
        }

        public void DisplayAvatarManager()
        {
            ShowManager(AvatarManager);
            AvatarManager.RefreshAvatar();
        }

        private void ShowManager(Control manager)
        {
            // Exactly one manager is left visible, and the side panel is opened.
            foreach (Control control in sidePanel.Controls)
                control.Visible = control == manager;
            sidePanel.Visible = true;
        }

        /// <summary>A manager's menu: item 0 and 2 open the other managers, item 1 closes the panel.</summary>
        private void ShowManager(int index, Control first, Control second)
        {
            // && binds tighter than ||. Example: from the variable manager, where first is the
            // error manager and second the avatar repository, 0 shows errors, 1 closes the panel,
            // and 2 goes through DisplayAvatarManager so the avatars are refreshed too.
            if (index == 1)
                sidePanel.Visible = false;
            else if (index == 0 && first == AvatarManager || index == 2 && second == AvatarManager)
                DisplayAvatarManager();
            else
                ShowManager(index == 0 ? first : second);
        }

        /// <summary>Ticks the watched variables in the variable manager.</summary>
        public void SetVariableManagerList(Dictionary<string, bool> items)
        {
            VariableManager.SetWatchList(items);
        }

        /// <summary>Lists the task's enabled error handling commands in the error manager.</summary>
        public void UpdateErrorManager()
        {
            // Cleared first so entries from before an edit don't linger. Keys are task indexes,
            // which the error manager hands back for selecting and editing.
            ErrorManager.ErrorHandlerCommands.Clear();
            if (task != null)
            {
                for (int index = 0; index < task.Commands.Count; index++)
                {
                    ICommand command = task.Commands[index];
                    // Error handling commands are recognised by an empty group and name; disabled
                    // ones are left out.
                    if (command.Group == "" && command.Name == "" && !command.IsDisabled)
                        ErrorManager.ErrorHandlerCommands.Add(index, command);
                }
            }
            ErrorManager.FillErrorManagerTreeView();
        }

        private void OnVariablesUpdated()
        {
            // The host hears of the variable change first, then of the task update.
            if (OnVariableAdded != null)
                OnVariableAdded();
            RaiseUpdateTaskEvent();
        }

        public void RefreshAvatar()
        {
            AvatarManager.RefreshAvatar();
        }

        public bool IsAvatarLoading()
        {
            return AvatarManager.IsAvatarLoading;
        }

        public void StopAvatarLoading()
        {
            AvatarManager.StopAvatarLoading();
        }

        #endregion Managers
    }
}

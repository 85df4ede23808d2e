/*
 * A WinForms user control that shows one task in a normal view and, when the license allows, an
 * expert view, and passes the events those views raise on to its own subscribers. The constructor
 * reads the product type, applies license limits, builds the views and layout, and starts on the
 * normal tab. Setting Task always gives the task to the normal view first, then either reloads the
 * expert view or refreshes the normal view, depending on IsExpert and IsVisualize. Each public
 * event keeps its subscribers in a private delegate field through compare-and-swap accessors, and
 * private Handle methods forward normal-view notifications through those fields. In visualize mode
 * a panel is filled with one thumbnail box per command snap image, and every control change is
 * sent through Invoke to the UI thread.
 */
namespace TELLAVEL.EditorX.Controller
{
    using Automation.Common;
    using Automation.Core.TaskModel;
    using Automation.Core.TaskModel.CommandModel;
    using TA.CustomControls;
    using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TELLAVEL.EditorX.Controller.Normal_View;
    using System.Threading;
    using System.Collections.Generic;
    using System.Drawing;
    using LicenseProviders;
    using EventArgs = System.EventArgs;

    [LicenseProvider(typeof(ActivationKeyProvider))]
    public partial class TaskViewer : UserControl
    {
        // Fields
        private int taskId;
        private ITask task;
        /// <summary>
        /// Command position stored by HandleRemoveImage and HandleDeleteImage just before they call
        /// the clear or delete handler; LoadVisualizeThumbnails resets it to null whenever
        /// thumbnails are rebuilt.
        /// </summary>
        private int? pendingImageIndex;
        private bool isVisualizing;
        /// <summary>
        /// Static, so every TaskViewer instance in the process shares this one array.
        /// </summary>
        public static ICommand[] buffer;
        /// <summary>
        /// Backing field for OnTaskUpdate, raised by both NotifyTaskAction and HandleTaskUpdate;
        /// null when nobody is subscribed, which is why each raiser checks for null first.
        /// </summary>
        private TaskUpdate taskUpdateHandler;
        private RunFromStep runFromStepHandlers;
        private EnableDebugButton debugEnabledHandlers;
        private EnableDisableSnapImage snapImageHandlers;
        private EnableDisableDebugWatch debugWatchHandlers;
        private bool isDebugOn;
        private VisibleNONCBSCommand nonCbsCommandHandlers;
        /// <summary>
        /// Backs the OnVisualize event even though its name and type differ from the event's name.
        /// </summary>
        private DisableDebugging disableDebugging;
        private bool isTaskSaved;
        private bool hasCopiedCommand;
        private VariableAdded variableAddedHandlers;
        private TogglesSnapPoint snapPointHandlers;
        private ExpertViewVisibleDelegate expertViewHandlers;
        /// <summary>
        /// Starts as true in the constructor, and every task update sets it back to true.
        /// </summary>
        private bool isModified;
        public ExpertViewControl ExpertView;
        private FlowLayoutPanel thumbnailPanel;
        private TabPage expertTab;
        private AALabel placeholderLabel;
        private ToolStripMenuItem clearImagesMenuItem;
        private ToolStripMenuItem deleteCommandsMenuItem;
        private ContextMenuStrip contextMenu;
        private Panel emptyStatePanel;
        private bool refreshNormalView;
        /// <summary>
        /// Gates expert view work: ApplyTaskToViews builds and fills the expert view, and OpenTask
        /// opens it, only when this is true.
        /// </summary>
        private bool hasExpertLicense;
        private Image runImage;
        private Image runFromHereImage;
        private Image debugImage;
        private Image watchImage;
        private Routines.ProductTypes productType;
        /// <summary>
        /// Backing field for IsExpert, which decides which view the Task setter and the
        /// avatar-loading methods act on.
        /// </summary>
        private bool expertMode;
        private Thread workerThread;
        /// <summary>
        /// Returned by reference from SelectedCmdsCollection, so callers share and can change this
        /// exact array.
        /// </summary>
        private int[] selectedCommands;
        private bool isRefreshing;
        private TViewerVariableManagerWatchUpdated watchUpdatedHandler;
        private AvatarRepository.UsrCntAvatarRepositoryControl avatarRepository;
        private VariableManagerControl variableManager;
        private ErrorManagerControl errorManager;
        private VariableAdded variableAddedNotifier;
        private Panel contentPanel2;
        private Panel contentPanel;
        private Panel leftPanel;
        private TableLayoutPanel buttonLayout;
        private Label spacerLabel;
        private Label splitLineLabel;
        public ErrorHandlerCommands errorHandlerCommands;
        private TELLAVEL.EditorX.Controller.Normal_View.AADraggablePanel draggablePanel;
        private ListView watchListView;
        private ColumnHeader variableNameColumn;
        private ColumnHeader valueColumn;
        private Panel footerHostPanel;
        private Panel buttonBarPanel;
        private AACheckBox selectAllCheckBox;
        private AACommandButton removeFromWatchButton;
        private AACommandButton addToWatchButton;
        /// <summary>
        /// Maps a variable name to a flag; starts empty and is replaced as a whole through
        /// VariablesDct when the normal view reports watch changes.
        /// </summary>
        private Dictionary<string, bool> variablesDictionary;
        private string fallbackFilePath;
        private System.ComponentModel.IContainer components;
        private Panel ToolBarPanel;
        private AALabel TitleLabel;
        private AACommandButton ToolButton3;
        private AACommandButton ToolButton7;
        private AACommandButton ToolButton4;
        private AACommandButton ToolButton6;
        private AACommandButton ToolButton5;
        public NormalViewControl NormalView;
        private TabPage normalTab;
        private Button previousItemButton;
        private Button nextItemButton;
        private Panel previewPanel;
        private PictureBox previewPictureBox;
        private Button enlargePreviewButton;
        private Button shrinkPreviewButton;
        private Panel filmStripPanel;
        private Label descriptionLabel;
        private Label commentLabel;
        private Splitter filmStripSplitter;
        private FlowLayoutPanel filmStripFlow;
        private AALabel infoLabel;
        private LinkLabel helpLink;
        private AALabel subtitleLabel;
        private AAPanel headerPanel;
        private AACheckBox generalFilterCheckBox;
        private AACheckBox setFilterCheckBox;
        private AALabel headerLabel;
        private AACheckBox loopFilterCheckBox;
        private PictureBox ViewTabsPictureBox;
        private Panel ViewTabsPanel;
        private Panel MainPanel;
        private Panel OverlayPanel;
        private BackgroundWorker LoadWorker;
        private AALabel avatarLabel;
        private AALabel nameLabel;
        private AALabel topDivider;
        private AALabel bottomDivider;
        private AACommandButton ToolButton2;
        private AACommandButton ToolButton1;
        private Panel PopupPanel;

        /// <summary>
        /// Subscribers are stored in taskUpdateHandler through lock-free accessors instead of a
        /// lock; the other events below use the same pattern on their own fields.
        /// </summary>
        public event TaskUpdate OnTaskUpdate
        {

            // Takes a snapshot of the field, builds the combined delegate, and swaps it in only if
            // the field still holds the snapshot. If another thread changed the field in between,
            // CompareExchange returns that newer value, the check fails, and the loop retries with
            // it, so no concurrent subscription is lost.
            add
            {
                TaskUpdate task;
                TaskUpdate _OnTaskUpdate = this.taskUpdateHandler;
                do
                {
                    task = _OnTaskUpdate;
                    TaskUpdate task1 = (TaskUpdate)Delegate.Combine(task, value);
                    _OnTaskUpdate = Interlocked.CompareExchange<TaskUpdate>(ref this.taskUpdateHandler, task1, task);
                }
                while (_OnTaskUpdate != task);
            }
            // Delegate.Remove drops the last matching entry in the invocation list and returns the
            // list unchanged when value is not in it. Removing the only handler gives null, which
            // makes the raisers skip the call. The same retry loop guards against concurrent
            // changes.
            remove
            {
                TaskUpdate task;
                TaskUpdate _OnTaskUpdate = this.taskUpdateHandler;
                do
                {
                    task = _OnTaskUpdate;
                    TaskUpdate task1 = (TaskUpdate)Delegate.Remove(task, value);
                    _OnTaskUpdate = Interlocked.CompareExchange<TaskUpdate>(ref this.taskUpdateHandler, task1, task);
                }
                while (_OnTaskUpdate != task);
            }
        }

        /// <summary>
        /// Raised by HandleRunFromStep with the command ID that the normal view passes to it.
        /// </summary>
        public event RunFromStep OnRunFromStep
        {

            add
            {
                RunFromStep step;
                RunFromStep _OnRunFromStep = this.runFromStepHandlers;
                do
                {
                    step = _OnRunFromStep;
                    RunFromStep step1 = (RunFromStep)Delegate.Combine(step, value);
                    _OnRunFromStep = Interlocked.CompareExchange<RunFromStep>(ref this.runFromStepHandlers, step1, step);
                }
                while (_OnRunFromStep != step);
            }
            remove
            {
                RunFromStep step;
                RunFromStep _OnRunFromStep = this.runFromStepHandlers;
                do
                {
                    step = _OnRunFromStep;
                    RunFromStep step1 = (RunFromStep)Delegate.Remove(step, value);
                    _OnRunFromStep = Interlocked.CompareExchange<RunFromStep>(ref this.runFromStepHandlers, step1, step);
                }
                while (_OnRunFromStep != step);
            }
        }

        /// <summary>
        /// Raised by HandleEnableDebugging, always with true, and only while the normal view does
        /// not report debugging as enabled.
        /// </summary>
        public event EnableDebugButton onDebugEnabled
        {

            add
            {
                EnableDebugButton button;
                EnableDebugButton _onDebugEnabled = this.debugEnabledHandlers;
                do
                {
                    button = _onDebugEnabled;
                    EnableDebugButton button1 = (EnableDebugButton)Delegate.Combine(button, value);
                    _onDebugEnabled = Interlocked.CompareExchange<EnableDebugButton>(ref this.debugEnabledHandlers, button1, button);
                }
                while (_onDebugEnabled != button);
            }
            remove
            {
                EnableDebugButton button;
                EnableDebugButton _onDebugEnabled = this.debugEnabledHandlers;
                do
                {
                    button = _onDebugEnabled;
                    EnableDebugButton button1 = (EnableDebugButton)Delegate.Remove(button, value);
                    _onDebugEnabled = Interlocked.CompareExchange<EnableDebugButton>(ref this.debugEnabledHandlers, button1, button);
                }
                while (_onDebugEnabled != button);
            }
        }

        /// <summary>
        /// Raised by HandleSnapImageToggle, which passes the normal view's flag through unchanged.
        /// </summary>
        public event EnableDisableSnapImage OnEnableDisableSnapImage
        {

            add
            {
                EnableDisableSnapImage image;
                EnableDisableSnapImage _OnEnableDisableSnapImage = this.snapImageHandlers;
                do
                {
                    image = _OnEnableDisableSnapImage;
                    EnableDisableSnapImage image1 = (EnableDisableSnapImage)Delegate.Combine(image, value);
                    _OnEnableDisableSnapImage = Interlocked.CompareExchange<EnableDisableSnapImage>(ref this.snapImageHandlers, image1, image);
                }
                while (_OnEnableDisableSnapImage != image);
            }
            remove
            {
                EnableDisableSnapImage image;
                EnableDisableSnapImage _OnEnableDisableSnapImage = this.snapImageHandlers;
                do
                {
                    image = _OnEnableDisableSnapImage;
                    EnableDisableSnapImage image1 = (EnableDisableSnapImage)Delegate.Remove(image, value);
                    _OnEnableDisableSnapImage = Interlocked.CompareExchange<EnableDisableSnapImage>(ref this.snapImageHandlers, image1, image);
                }
                while (_OnEnableDisableSnapImage != image);
            }
        }

        /// <summary>
        /// Raised by HandleDebugWatchToggle with the normal view's flag.
        /// </summary>
        public event EnableDisableDebugWatch OnEnableDisableDebugWatch
        {

            add
            {
                EnableDisableDebugWatch watch;
                EnableDisableDebugWatch _OnEnableDisableDebugWatch = this.debugWatchHandlers;
                do
                {
                    watch = _OnEnableDisableDebugWatch;
                    EnableDisableDebugWatch watch1 = (EnableDisableDebugWatch)Delegate.Combine(watch, value);
                    _OnEnableDisableDebugWatch = Interlocked.CompareExchange<EnableDisableDebugWatch>(ref this.debugWatchHandlers, watch1, watch);
                }
                while (_OnEnableDisableDebugWatch != watch);
            }
            remove
            {
                EnableDisableDebugWatch watch;
                EnableDisableDebugWatch _OnEnableDisableDebugWatch = this.debugWatchHandlers;
                do
                {
                    watch = _OnEnableDisableDebugWatch;
                    EnableDisableDebugWatch watch1 = (EnableDisableDebugWatch)Delegate.Remove(watch, value);
                    _OnEnableDisableDebugWatch = Interlocked.CompareExchange<EnableDisableDebugWatch>(ref this.debugWatchHandlers, watch1, watch);
                }
                while (_OnEnableDisableDebugWatch != watch);
            }
        }
        /// <summary>
        /// Holds a separate flag of its own; HandleEnableDebugging reads NormalView.IsDebugEnabled,
        /// not this property.
        /// </summary>
        public bool IsDebugEnabled { get { return this.isDebugOn; } set { isDebugOn = value; } }
        public event VisibleNONCBSCommand OnVisibleNONCBSCommand
        {

            add
            {
                VisibleNONCBSCommand command;
                VisibleNONCBSCommand _OnNonCBSMenu = this.nonCbsCommandHandlers;
                do
                {
                    command = _OnNonCBSMenu;
                    VisibleNONCBSCommand command1 = (VisibleNONCBSCommand)Delegate.Combine(command, value);
                    _OnNonCBSMenu = Interlocked.CompareExchange<VisibleNONCBSCommand>(ref this.nonCbsCommandHandlers, command1, command);
                }
                while (_OnNonCBSMenu != command);
            }
            remove
            {
                VisibleNONCBSCommand command;
                VisibleNONCBSCommand _OnNonCBSMenu = this.nonCbsCommandHandlers;
                do
                {
                    command = _OnNonCBSMenu;
                    VisibleNONCBSCommand command1 = (VisibleNONCBSCommand)Delegate.Remove(command, value);
                    _OnNonCBSMenu = Interlocked.CompareExchange<VisibleNONCBSCommand>(ref this.nonCbsCommandHandlers, command1, command);
                }
                while (_OnNonCBSMenu != command);
            }
        }

        /// <summary>
        /// Subscribers are kept in the disableDebugging field, using the same compare-and-swap
        /// pattern as OnTaskUpdate.
        /// </summary>
        public event DisableDebugging OnVisualize
        {

            add
            {
                DisableDebugging debugging;
                DisableDebugging _OnVisualize = this.disableDebugging;
                do
                {
                    debugging = _OnVisualize;
                    DisableDebugging debugging1 = (DisableDebugging)Delegate.Combine(debugging, value);
                    _OnVisualize = Interlocked.CompareExchange<DisableDebugging>(ref this.disableDebugging, debugging1, debugging);
                }
                while (_OnVisualize != debugging);
            }
            remove
            {
                DisableDebugging debugging;
                DisableDebugging _OnVisualize = this.disableDebugging;
                do
                {
                    debugging = _OnVisualize;
                    DisableDebugging debugging1 = (DisableDebugging)Delegate.Remove(debugging, value);
                    _OnVisualize = Interlocked.CompareExchange<DisableDebugging>(ref this.disableDebugging, debugging1, debugging);
                }
                while (_OnVisualize != debugging);
            }
        }

        /// <summary>
        /// Raised by HandleVariableAdded, but only after the variable manager has been refilled.
        /// </summary>
        public event VariableAdded OnVariableAdded
        {

            add
            {
                VariableAdded added;
                VariableAdded _OnVariableUpdate = this.variableAddedHandlers;
                do
                {
                    added = _OnVariableUpdate;
                    VariableAdded added1 = (VariableAdded)Delegate.Combine(added, value);
                    _OnVariableUpdate = Interlocked.CompareExchange<VariableAdded>(ref this.variableAddedHandlers, added1, added);
                }
                while (_OnVariableUpdate != added);
            }
            remove
            {
                VariableAdded added;
                VariableAdded _OnVariableUpdate = this.variableAddedHandlers;
                do
                {
                    added = _OnVariableUpdate;
                    VariableAdded added1 = (VariableAdded)Delegate.Remove(added, value);
                    _OnVariableUpdate = Interlocked.CompareExchange<VariableAdded>(ref this.variableAddedHandlers, added1, added);
                }
                while (_OnVariableUpdate != added);
            }
        }

        /// <summary>
        /// Raised without arguments by RaiseSnapPointToggle.
        /// </summary>
        public event TogglesSnapPoint OnToggleSnapPoint
        {

            add
            {
                TogglesSnapPoint point;
                TogglesSnapPoint _OnToggleSnapPoint = this.snapPointHandlers;
                do
                {
                    point = _OnToggleSnapPoint;
                    TogglesSnapPoint point1 = (TogglesSnapPoint)Delegate.Combine(point, value);
                    _OnToggleSnapPoint = Interlocked.CompareExchange<TogglesSnapPoint>(ref this.snapPointHandlers, point1, point);
                }
                while (_OnToggleSnapPoint != point);
            }
            remove
            {
                TogglesSnapPoint point;
                TogglesSnapPoint _OnToggleSnapPoint = this.snapPointHandlers;
                do
                {
                    point = _OnToggleSnapPoint;
                    TogglesSnapPoint point1 = (TogglesSnapPoint)Delegate.Remove(point, value);
                    _OnToggleSnapPoint = Interlocked.CompareExchange<TogglesSnapPoint>(ref this.snapPointHandlers, point1, point);
                }
                while (_OnToggleSnapPoint != point);
            }
        }

        /// <summary>
        /// Subscribers are kept in expertViewHandlers, using the same compare-and-swap pattern as
        /// the other events.
        /// </summary>
        public event ExpertViewVisibleDelegate OnExpertViewVisible
        {

            add
            {
                ExpertViewVisibleDelegate delegate3;
                ExpertViewVisibleDelegate _OnExpertViewVisible = this.expertViewHandlers;
                do
                {
                    delegate3 = _OnExpertViewVisible;
                    ExpertViewVisibleDelegate delegate1 = (ExpertViewVisibleDelegate)Delegate.Combine(delegate3, value);
                    _OnExpertViewVisible = Interlocked.CompareExchange<ExpertViewVisibleDelegate>(ref this.expertViewHandlers, delegate1, delegate3);
                }
                while (_OnExpertViewVisible != delegate3);
            }
            remove
            {
                ExpertViewVisibleDelegate delegate3;
                ExpertViewVisibleDelegate _OnExpertViewVisible = this.expertViewHandlers;
                do
                {
                    delegate3 = _OnExpertViewVisible;
                    ExpertViewVisibleDelegate delegate1 = (ExpertViewVisibleDelegate)Delegate.Remove(delegate3, value);
                    _OnExpertViewVisible = Interlocked.CompareExchange<ExpertViewVisibleDelegate>(ref this.expertViewHandlers, delegate1, delegate3);
                }
                while (_OnExpertViewVisible != delegate3);
            }
        }

        /// <summary>
        /// Applies license restrictions before any view or layout initializer runs. It then selects
        /// the normal tab and sets up the watch controls. draggablePanel is brought to the front
        /// last, so it sits above every control added before it in the z-order.
        /// </summary>
        public TaskViewer()
        {
            isModified = true;
            errorHandlerCommands = new ErrorHandlerCommands();
            variablesDictionary = new Dictionary<string, bool>();
            fallbackFilePath = string.Empty;
            productType = Routines.GetProductType();
            ApplyLicenseRestrictions();
            InitializeExpertView();
            InitializeComponents();
            InitializeLayout();
            InitializeTreeViewFont();
            ApplyTabPage(TabPageName.tpNormal);
            InitializeWatchControls();
            this.draggablePanel.BringToFront();
        }
        public int Id
        {
            get
            {
                return taskId;
            }
            set
            {
                this.taskId = value;
            }
        }

        /// <summary>
        /// Does the same as HandleTaskUpdate, plus one step: it refreshes the managers when the
        /// action is ErrorHandling. Subscribers are notified before that refresh and before the
        /// buttons are re-enabled.
        /// </summary>
        private void NotifyTaskAction(TaskActions taskAction)
        {
            if (this.taskUpdateHandler != null)
            {
                this.taskUpdateHandler(taskAction);
            }
            if(taskAction.Equals(TaskActions.ErrorHandling))
            {
                RefreshManagers();
            }
            EnableDisableTaskButtons(true);
            isModified = true;
        }

        /// <summary>
        /// The events are static on VisualizePctBoxControl. A handler left attached keeps this
        /// viewer reachable through the static delegate, so call this when the viewer is discarded.
        /// Any exception from the removal is ignored.
        /// </summary>
        public void UnRegisterEvent()
        {
            try
            {
                VisualizePctBoxControl.OnRemoveImage -= new VisualizePctBoxControl.RemoveImage(HandleRemoveImage);
                VisualizePctBoxControl.OnDeleteImage -= new VisualizePctBoxControl.DeleteImage(HandleDeleteImage);
            }
            catch { }
        }

        public ITask Task
        {
            get { return this.task; }
            set
            {
                this.task = value;
                //Alert. Do not change order of the below lines.
                NormalView.Task = this.task;
                // By this point this.Task already returns the new value. The expert branch clears
                // the view, sets the task and reopens it, and any failure there is swallowed,
                // which can leave the expert view half loaded.
                if (this.ExpertView != null && this.IsExpert)
                {
                    try
                    {
                        this.ExpertView.Clear();
                        this.ExpertView.Task = this.task;
                        this.ExpertView.OpenTask();
                    }
                    catch { }
                }
                else if (!this.IsVisualize && !this.IsExpert && this.Task != null)
                {
                    // Reached only in normal, non-visualize mode with a non-null task. A null
                    // task, or visualize mode, leaves the normal view holding the task without
                    // refreshing it. The hybrid smart recorder property then sets non-CBS
                    // visibility, and if that fails it is skipped.
                    NormalView.UpdateNormalview();
                    try
                    {
                        UpdateNonCbsVisibility(this.Task.Properties.IsHybridSmartRecorder);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// The expert view is opened only when it exists and the license allows it; the normal view
        /// is always opened. The return value is always an empty string.
        /// </summary>
        public string OpenTask()
        {
            if (this.hasExpertLicense && this.ExpertView != null)
            {
                this.ExpertView.OpenTask();
            }

            NormalView.OpenTask();

            return string.Empty;
        }

        public bool IsSaved
        {
            get { return this.isTaskSaved; }
            set
            {
                isTaskSaved = value;
            }
        }

        public bool IsVisualize
        {
            get { return this.isVisualizing; }
            set { this.isVisualizing = value; }
        }

        public bool IsExpert
        {
            get { return this.expertMode; }
            set { this.expertMode = value; }
        }

        /// <summary>
        /// Expert mode asks the avatar repository and normal mode asks the normal view. In
        /// visualize mode outside expert mode the result is false.
        /// </summary>
        public bool IsAvatarLoading()
        {
            bool Loading = false;

            if (IsExpert)
            {
                Loading = avatarRepository.IsAvatarLoading;

            }
            else if (!IsExpert && !IsVisualize)
            {
                Loading = NormalView.IsAvatarLoading();
            }
            return Loading;
        }

        /// <summary>
        /// Asks the active source to stop, then blocks the caller until loading reports false.
        /// DoEvents pumps the message queue on each pass so UI-thread work can finish, and the 1 ms
        /// sleep keeps the loop from spinning at full speed. Because DoEvents can run other event
        /// handlers, re-entrant calls can happen here. In visualize mode the loop ends at once.
        /// </summary>
        public void StopAvatarLoading()
        {
            if (IsExpert)
            {
                avatarRepository.StopAvatarLoading();

            }
            else if (!IsExpert && !IsVisualize)
            {
                NormalView.StopAvatarLoading();
            }
            while (IsAvatarLoading())
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        public int[] SelectedCmdsCollection
        {
            get { return this.selectedCommands; }
            set { selectedCommands = value; }
        }

        private void SetViewTabsVisible(bool Visible)
        {
            // Failures while toggling the view tabs panel are ignored.
            try
            {
                // Hides or shows the whole tab strip panel; the tabs themselves are left
                // unchanged.
                ViewTabsPanel.Visible = Visible;
            }
            catch { }
        }

        private void ApplyTaskToViews(ITask task)
        {
            try
            {
                // The whole method is inside a catch-all, so a failure at any step silently skips
                // every later step, including the image loads and the tab switch.
                this.Dock = DockStyle.Fill;
                if (this.hasExpertLicense)
                {
                    // The expert view is created again on each call when licensed, then given the
                    // task; the normal view gets the task whatever the license.
                    InitializeExpertView();
                    this.ExpertView.Task = task;
                }
                NormalView.Task = task;
                // Each handler is removed before it is added. Delegates built from the same method
                // and target compare equal, so repeated calls do not leave duplicate subscriptions
                // to these events.
                NormalView.OnTaskUpdate -= new NormalViewControl.TaskUpdate(HandleTaskUpdate);
                NormalView.OnRunFromStep -= new NormalViewControl.RunFromStep(HandleRunFromStep);
                NormalView.OnEnableDebugging -= new NormalViewControl.EnableDebugging(HandleEnableDebugging);
                NormalView.OnEnableDisableSnapImage -= new NormalViewControl.EnableDisableSnapImage(HandleSnapImageToggle);
                NormalView.OnCommandCopied -= new NormalViewControl.CommandCopied(HandleCommandCopied);
                NormalView.OnVariableAdded -= new NormalViewControl.VariableAdded(HandleVariableAdded);
                NormalView.OnTaskUpdate += new NormalViewControl.TaskUpdate(HandleTaskUpdate);
                NormalView.OnRunFromStep += new NormalViewControl.RunFromStep(HandleRunFromStep);
                NormalView.OnEnableDebugging += new NormalViewControl.EnableDebugging(HandleEnableDebugging);
                NormalView.OnEnableDisableSnapImage += new NormalViewControl.EnableDisableSnapImage(HandleSnapImageToggle);
                NormalView.OnEnableDisableDebugWatch += new NormalViewControl.EnableDisableDebugWatch(HandleDebugWatchToggle);
                NormalView.OnCommandCopied += new NormalViewControl.CommandCopied(HandleCommandCopied);
            NormalView.OnVariableAdded += new NormalViewControl.VariableAdded(HandleVariableAdded);

            NormalView.OnTViewerVariableManagerWatchUpdated += new NormalViewControl.TViewerVariableManagerWatchUpdated(OnWatchVariablesUpdated);

            // Images are loaded by embedded resource name each time the task is applied.
            this.runImage = Routines.GetImage("TA.EditorX.Controller.Run.png");
            this.runFromHereImage = Routines.GetImage("TA.EditorX.Controller.Run_From_Here.png");
            this.debugImage = Routines.GetImage("TA.EditorX.Controller.Debug.png");
            this.watchImage = Routines.GetImage("TA.EditorX.Controller.Watch.png");
            // Ends on the normal tab whatever tab was shown before.
            ApplyTabPage(TabPageName.tpNormal);
            }
            catch { }
        }

        private void OnWatchVariablesUpdated(Dictionary<string, bool> watchVariableDictionary)
        {
            // Replaces the reference rather than copying entries, so this control and the normal
            // view end up pointing at the same dictionary instance.
            VariablesDct = watchVariableDictionary;
        }

        private void MarkBreakAddedUnsaved(bool value)
        {
            // Does nothing when no expert view has been created.
            if (this.ExpertView != null)
            {
                this.ExpertView.BreakAddedButNotSaved = true;
            }
        }

        private void RaiseSnapPointToggle()
        {
            // With no subscribers, nothing happens.
            if (this.snapPointHandlers != null)
            {
                this.snapPointHandlers();
            }
        }

        private void StartLoadWorker(object sender, EventArgs args)
        {
            // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker is
            // still busy, so a second start before the first load ends fails.
            this.LoadWorker.RunWorkerAsync();
        }

        private void LoadTaskInBackground(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. BeginInvoke queues ApplyTaskToViews on the UI thread with
            // the Task value as it is at queue time, and returns without waiting, so the worker
            // can finish before the views are filled.
            this.BeginInvoke(new LoadTaskDelegate(ApplyTaskToViews), new object[] { Task });
            System.Windows.Forms.Application.DoEvents();
        }

        private void HandleRunFromStep(int CommandID)
        {
            if (this.runFromStepHandlers != null)
            {
                this.runFromStepHandlers(CommandID);
            }
        }

        private void HandleEnableDebugging()
        {
            // Subscribers are not notified again while the normal view already reports debugging
            // as on.
            if (NormalView.IsDebugEnabled)
            {
                return;
            }
            if (this.debugEnabledHandlers != null)
            {
                this.debugEnabledHandlers(true);
            }
        }

        /// <summary>
        /// Forwards normal-view updates to OnTaskUpdate subscribers, then re-enables the task
        /// buttons and marks the task as modified.
        /// </summary>
        private void HandleTaskUpdate(TaskActions taskAction)
        {
            if (this.taskUpdateHandler != null)
            {
                this.taskUpdateHandler(taskAction);
            }
            EnableDisableTaskButtons(true);
            isModified = true;
        }

        private void HandleSnapImageToggle(bool Value)
        {
            if (this.snapImageHandlers != null)
            {
                this.snapImageHandlers(Value);
            }
        }
        private void HandleDebugWatchToggle(bool Value)
        {
            if (this.debugWatchHandlers != null)
            {
                this.debugWatchHandlers(Value);
            }
        }

        private void HandleCommandCopied()
        {
            // A copy in the normal view only changes whether paste is available; nothing else is
            // updated here.
            EnableDisablePasteButton();
        }

        public void SetFocus()
        {
            // Messages are pumped before focusing, so pending layout and paint run first. The
            // selection is then reset to one entry, and every failure is swallowed.
            try
            {
                System.Windows.Forms.Application.DoEvents();
                NormalView.Focus();
                SelectedCmdsCollection = new int[1];
                SelectedCmdsCollection[0]=0;
                NormalView.SelectCommandinNormalView(1);
                System.Windows.Forms.Application.DoEvents();
            }
            catch { }
        }

        private void HandleVariableAdded()
        {
            // Refilled before the event is raised, so subscribers that read the variable manager
            // see the new variable.
            variableManager.FillVariables();
            if (this.variableAddedHandlers != null)
            {

                this.variableAddedHandlers();
            }
        }

        /// <summary>
        /// Each control change goes through Invoke, which runs the delegate on the control's UI
        /// thread and waits for it to finish.
        /// </summary>
        private void LoadVisualizeThumbnails()
        {
            MethodInvoker miHighlightSelected = null;
            MethodInvoker miShowLinkPanel = null;
            ApplyTabPage(TabPageName.tpVisualize);
            // Any command position left over from a previous remove or delete is cleared before
            // the thumbnails are rebuilt.
            this.pendingImageIndex = null;
            if (thumbnailPanel == null)
            {
                thumbnailPanel = new FlowLayoutPanel();
            }
            this.Invoke(new MethodInvoker(ResetTaskView));

            try
            {
                MethodInvoker miThumbnailAdded = null;
                bool checkImg = false;
                int counter = 0;
                Image bmp = null;
                Image bmp_1 = null;
                // The panel's Tag holds the task that the thumbnails were built from.
                thumbnailPanel.Tag = this.Task;

                foreach (Command com in Task.Commands)
                {
                    // The counter advances for every command, including those without a snap
                    // image, so LineNo keeps the command's 1-based position. For example, if only
                    // the third command has an image, its box shows "3" and its Tag is
                    // "<EventData>|3".
                    counter++;
                    bmp_1 = com.GetSnapImage();
                    if (bmp_1 != null)
                    {
                        // Every snap image is scaled to a fixed 176 by 98 box, so images with a
                        // different aspect ratio are stretched.
                        bmp = bmp_1.GetThumbnailImage(176, 98, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
                        VisualizePctBoxControl pctBox = new VisualizePctBoxControl();
                        pctBox.VisualizeImage = bmp;
                        pctBox.LineNo = counter.ToString();
                        pctBox.Visible = true;
                        pctBox.Tag = com.EventData + "|" + counter;
                        pctBox.Click += new EventHandler(SelectControl);

                        // The string indexer returns null when a child with that name is missing.
                        // The Click subscription would then throw, and the catch below logs the
                        // error and stops the loop.
                        pctBox.Controls["pctVisualize"].Click += new EventHandler(OnPictureBoxClick);

                        pctBox.Controls["lblLineNo"].Click += new EventHandler(OnLabelClick);

                        this.Invoke(new MethodInvoker(delegate()
                        {
                            thumbnailPanel.Controls.Add(pctBox);
                        }));

                        // Because checkImg stays false, this runs after every added thumbnail and
                        // re-enables the buttons and repaints each time. The invoker is built once
                        // and reused.
                        if (thumbnailPanel.Controls.Count > 0 && !checkImg)
                        {
                            if (miThumbnailAdded == null)
                            {
                                miThumbnailAdded = new MethodInvoker(delegate()
                                {
                                    EnableDisableTaskButtons(true);
                                    this.Refresh();
                                });
                            }

                            this.Invoke(miThumbnailAdded);
                        }
                    }
                }
                if (miHighlightSelected == null)
                {
                    miHighlightSelected = new MethodInvoker(HighlightSelectedLines);
                }
                // Selected lines are highlighted only after all thumbnails exist, and only when
                // the loop finished without an exception.
                this.Invoke(miHighlightSelected);

                bmp_1 = null;
                bmp = null;
                // The bitmap references are dropped first, so the forced collection can reclaim
                // the last original snap image and thumbnail.
                GC.Collect();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Loading the Snap image from model instance", string.Empty, ex);
            }
            finally
            {
                // This is in finally, so it also runs after an error. If no command had an image,
                // or the loop failed before adding one, the link panel is shown instead of an
                // empty panel.
                if (thumbnailPanel.Controls.Count == 0)
                {
                    if (miShowLinkPanel == null)
                        miShowLinkPanel = new MethodInvoker(ShowLinkPanel);

                    this.Invoke(miShowLinkPanel);
                }
            }
        }

        //---------------------------------------------------------------------------
        public bool ThumbnailCallback()
        {
            // Passed as the abort callback to GetThumbnailImage and always returns true.
            return true;
        }

        private void HandleRemoveImage(int commandCounter)
        {
            // The position is stored before the clear handler runs, so it is already set when that
            // handler is called with null sender and arguments.
            pendingImageIndex = commandCounter;
            ClearSelectedParameters(null, null);
        }
        private void HandleDeleteImage(int commandCounter)
        {
            // Same order as HandleRemoveImage, but the stored position is followed by the delete
            // handler.
            pendingImageIndex = commandCounter;
            DeleteSelectedCommands(null, null);
        }
    }
}

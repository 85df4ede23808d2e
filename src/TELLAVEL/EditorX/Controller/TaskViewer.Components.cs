namespace TELLAVEL.EditorX.Controller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Automation.Common;
    using Automation.Core.TaskModel.CommandModel;
    using TA.CustomControls;
    using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
    using TELLAVEL.EditorX.Controller.Normal_View;

    public partial class TaskViewer : UserControl
    {
        /// <summary>
        /// Set beside hasExpertLicense by ApplyLicenseRestrictions.
        /// </summary>
        private bool egM4Bllnol;

        /// <summary>
        /// Creates the expert view, only where the edition grants it; otherwise ExpertView stays
        /// null and the viewer runs with its normal and visualize views. A view built earlier is
        /// taken out of PopupPanel first, so that ShowExpertView adds the new one.
        /// </summary>
        private void InitializeExpertView()
        {
            if (!this.hasExpertLicense)
            {
                return;
            }
            if (this.ExpertView != null && this.PopupPanel != null)
            {
                this.PopupPanel.Controls.Remove(this.ExpertView);
            }
            this.ExpertView = new ExpertViewControl();
            this.ExpertView.Name = "ExpertView";
            this.ExpertView.Dock = DockStyle.Fill;
            this.ExpertView.Visible = false;
        }

        /// <summary>
        /// Builds the viewer's frame: the toolbar with the view strip and the task buttons, the
        /// main panel holding the normal view and the film strip, the popup panel that takes the
        /// expert view and its managers, and the overlay of the visualize view, which
        /// InitializeComponent fills. The loader runs when the control loads.
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                this.components = new Container();
                this.LoadWorker = new BackgroundWorker();
                this.ToolBarPanel = new Panel();
                this.ViewTabsPanel = new Panel();
                this.ViewTabsPictureBox = new PictureBox();
                this.MainPanel = new Panel();
                this.PopupPanel = new Panel();
                this.OverlayPanel = new Panel();
                this.NormalView = new NormalViewControl();
                this.filmStripPanel = new Panel();
                this.filmStripSplitter = new Splitter();
                this.filmStripFlow = new FlowLayoutPanel();
                this.previewPanel = new Panel();
                this.previewPictureBox = new PictureBox();
                this.commentLabel = new Label();
                this.descriptionLabel = new Label();
                this.SuspendLayout();

                // The strip's picture shows the three view tabs; a click picks a view by its X.
                this.ViewTabsPictureBox.Dock = DockStyle.Fill;
                this.ViewTabsPictureBox.Cursor = Cursors.Hand;
                this.ViewTabsPictureBox.Name = "pbViewTabs";
                this.ViewTabsPictureBox.MouseDown += new MouseEventHandler(this.HandleViewMouseDown);
                this.ViewTabsPanel.Controls.Add(this.ViewTabsPictureBox);
                this.ViewTabsPanel.Location = new Point(0, 0);
                this.ViewTabsPanel.Name = "pnlViewTabs";
                this.ViewTabsPanel.Size = new Size(200, 42);

                this.ToolBarPanel.BackColor = Color.FromArgb(238, 238, 230);
                this.ToolBarPanel.Dock = DockStyle.Top;
                this.ToolBarPanel.Name = "pnlToolBar";
                this.ToolBarPanel.Size = new Size(900, 42);
                this.ToolBarPanel.Controls.Add(this.ViewTabsPanel);
                this.ToolButton1 = this.CreateToolButton("Undo", 0, new EventHandler(this.OnUndoClicked));
                this.ToolButton2 = this.CreateToolButton("Redo", 1, new EventHandler(this.OnRedoClicked));
                this.ToolButton3 = this.CreateToolButton("Edit", 2, new EventHandler(this.OnEditButtonClick));
                this.ToolButton4 = this.CreateToolButton("Delete", 3, new EventHandler(this.OnDeleteButtonClick));
                this.ToolButton5 = this.CreateToolButton("Copy", 4, new EventHandler(this.OnCopyButtonClick));
                this.ToolButton6 = this.CreateToolButton("Paste", 5, new EventHandler(this.OnPasteButtonClick));
                this.ToolButton7 = this.CreateToolButton("Menu", 6, new EventHandler(this.OnMenuButtonClick));

                // The film strip's buttons stay hidden until SetFilmStripVisible shows them.
                this.previousItemButton = this.CreateStripButton("<", 7, new EventHandler(this.SelectPreviousFilmStripItem));
                this.nextItemButton = this.CreateStripButton(">", 8, new EventHandler(this.SelectNextFilmStripItem));
                this.enlargePreviewButton = this.CreateStripButton("+", 9, new EventHandler(this.pbxBigger_Click));
                this.shrinkPreviewButton = this.CreateStripButton("-", 10, new EventHandler(this.ShrinkWidthAndShift));

                // The film strip: thumbnails above, the selected one enlarged below with its
                // comment and description.
                this.filmStripFlow.Dock = DockStyle.Top;
                this.filmStripFlow.AutoScroll = true;
                this.filmStripFlow.Name = "flpFilmStrip";
                this.filmStripFlow.Size = new Size(900, 120);
                this.filmStripFlow.Resize += new EventHandler(this.OnFilmStripResize);
                this.filmStripSplitter.Dock = DockStyle.Top;
                this.filmStripSplitter.Name = "splFilmStrip";
                this.previewPictureBox.BackgroundImageLayout = ImageLayout.Stretch;
                this.previewPictureBox.BorderStyle = BorderStyle.FixedSingle;
                this.previewPictureBox.Location = new Point(224, 5);
                this.previewPictureBox.Name = "pbxPreview";
                this.previewPictureBox.Size = new Size(452, 150);
                this.previewPictureBox.SizeChanged += new EventHandler(this.OnPreviewSizeChanged);
                this.previewPictureBox.Click += new EventHandler(this.OnPreviewPictureClick);
                this.commentLabel.AutoSize = true;
                this.commentLabel.Dock = DockStyle.Bottom;
                this.commentLabel.Name = "lblComment";
                this.commentLabel.Click += new EventHandler(this.OnDescriptionLabelClick);
                this.descriptionLabel.AutoSize = true;
                this.descriptionLabel.Dock = DockStyle.Bottom;
                this.descriptionLabel.Name = "lblDescription";
                this.descriptionLabel.Click += new EventHandler(this.OnDescriptionLabelClick);
                this.previewPanel.Controls.Add(this.previewPictureBox);
                this.previewPanel.Controls.Add(this.commentLabel);
                this.previewPanel.Controls.Add(this.descriptionLabel);
                this.previewPanel.Dock = DockStyle.Fill;
                this.previewPanel.Name = "pnlPreview";
                this.filmStripPanel.Controls.Add(this.previewPanel);
                this.filmStripPanel.Controls.Add(this.filmStripSplitter);
                this.filmStripPanel.Controls.Add(this.filmStripFlow);
                this.filmStripPanel.Dock = DockStyle.Bottom;
                this.filmStripPanel.Name = "pnlFilmStrip";
                this.filmStripPanel.Size = new Size(900, 320);
                this.filmStripPanel.Visible = false;

                this.NormalView.Dock = DockStyle.Fill;
                this.NormalView.Name = "NormalView";
                this.MainPanel.Controls.Add(this.NormalView);
                this.MainPanel.Controls.Add(this.filmStripPanel);
                this.MainPanel.Dock = DockStyle.Fill;
                this.MainPanel.Name = "pnlMain";

                this.PopupPanel.BackColor = Color.White;
                this.PopupPanel.Dock = DockStyle.Fill;
                this.PopupPanel.Name = "pnlExpert";
                this.PopupPanel.Visible = false;

                this.OverlayPanel.Visible = false;

                this.LoadWorker.DoWork += new DoWorkEventHandler(this.LoadTaskInBackground);

                // Fill panels go in first and the toolbar last, so the toolbar docks first.
                this.Controls.Add(this.OverlayPanel);
                this.Controls.Add(this.PopupPanel);
                this.Controls.Add(this.MainPanel);
                this.Controls.Add(this.ToolBarPanel);
                this.BackColor = Color.White;
                this.Name = "TaskViewer";
                this.Size = new Size(900, 600);
                this.Load += new EventHandler(this.StartLoadWorker);
                this.SizeChanged += new EventHandler(this.OnRefreshRequested);
                this.ResumeLayout(false);

                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in TaskViewer.InitializeComponents().", string.Empty, ex);
            }
        }

        private AACommandButton CreateToolButton(string text, int index, EventHandler click)
        {
            AACommandButton button = new AACommandButton();
            button.BackColor = Color.FromArgb(238, 238, 230);
            button.ButtonText = text;
            button.Cursor = Cursors.Hand;
            button.Location = new Point(208 + index * 64, 9);
            button.Name = "btn" + text;
            button.Size = new Size(60, 24);
            button.TabIndex = index;
            button.Text = text;
            button.ToolTip = text;
            button.OnButtonClick += click;
            this.ToolBarPanel.Controls.Add(button);
            return button;
        }

        private Button CreateStripButton(string text, int index, EventHandler click)
        {
            Button button = new Button();
            button.Location = new Point(208 + 7 * 64 + (index - 7) * 28, 9);
            button.Size = new Size(24, 24);
            button.TabIndex = index;
            button.Text = text;
            button.Visible = false;
            button.Click += click;
            this.ToolBarPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Toggles the snap point (snapPoint true) or the breakpoint of the command on the expert
        /// view's caret line: the command's flag flips and the view rebuilds its markers from the
        /// flags. A caret below the last command does nothing.
        /// </summary>
        private void ToggleExpertPoint(bool snapPoint)
        {
            int line = this.ExpertView.ActiveExpertAreaControl.GetCaret().GetLine();
            if (line < 0 || line >= this.ExpertView.Task.Commands.Count)
            {
                return;
            }
            ICommand command = this.ExpertView.Task.Commands[line];
            if (snapPoint)
            {
                command.HasSnapPoint = !command.HasSnapPoint;
            }
            else
            {
                command.HasBreakPoint = !command.HasBreakPoint;
            }
            this.ExpertView.ActiveExpertAreaControl.GetEditor().RefreshDebugMarkers(true);
        }

        /// <summary>
        /// The managers docked beside the expert view list their entries in tree views; they
        /// take one font.
        /// </summary>
        private void InitializeTreeViewFont()
        {
            Font treeFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.variableManager.Font = treeFont;
            this.errorManager.Font = treeFont;
            this.avatarRepository.Font = treeFont;
        }
    }
}

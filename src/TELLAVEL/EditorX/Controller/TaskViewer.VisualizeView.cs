/*
 * Builds the Visualize page of TaskViewer. It has a header with a "Sort by:" label and three
 * filter checkboxes, and a flow panel of thumbnails that stays hidden until shown. It also has a
 * placeholder label, a hidden notice panel with a link, and a right-click menu. ResetTaskView
 * returns the page to its empty state, and ShowLinkPanel swaps the notice panel in.
 * HighlightSelectedLines marks the thumbnails that match the NormalView selection.
 */
namespace TELLAVEL.EditorX.Controller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using TA.CustomControls;
    using TELLAVEL.EditorX;
    using TELLAVEL.EditorX.Controller;

    public partial class TaskViewer : UserControl
    {
		/// <summary>
		/// The remove and delete handlers attach to static events on VisualizePctBoxControl, so any
		/// thumbnail instance can raise them into this viewer.
		/// </summary>
		private void InitializeComponent()
        {
            this.placeholderLabel = new AALabel();
            this.thumbnailPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenu = new ContextMenuStrip();
            this.clearImagesMenuItem = new ToolStripMenuItem();
            this.deleteCommandsMenuItem = new ToolStripMenuItem();
            this.emptyStatePanel = new Panel();
            this.infoLabel = new AALabel();
            this.subtitleLabel = new AALabel();
            this.helpLink = new LinkLabel();
            this.headerPanel = new AAPanel();
            this.loopFilterCheckBox = new AACheckBox();
            this.setFilterCheckBox = new AACheckBox();
            this.generalFilterCheckBox = new AACheckBox();
            this.headerLabel = new AALabel();
            this.bottomDivider = new AALabel();
            this.topDivider = new AALabel();
            this.headerPanel.SuspendLayout();
            this.emptyStatePanel.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.OverlayPanel.SuspendLayout();
            this.headerPanel.BackColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.headerPanel.Controls.Add(this.generalFilterCheckBox);
            this.headerPanel.Controls.Add(this.loopFilterCheckBox);
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Controls.Add(this.setFilterCheckBox);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.InnerPanelColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.headerPanel.OuterBorderColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.headerPanel.IsRoundedPanel = false;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerPanel.Name = "SlideViewHdr";
            this.headerPanel.OuterBorderColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.headerPanel.Size = new System.Drawing.Size(0x362, 0x1c);
            this.headerPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.headerPanel.TabIndex = 2;
            this.loopFilterCheckBox.AutoSize = true;
            this.loopFilterCheckBox.BackColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.loopFilterCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.loopFilterCheckBox.Location = new System.Drawing.Point(0x4c, 6);
            this.loopFilterCheckBox.Name = "SortByDate";
            this.loopFilterCheckBox.Size = new System.Drawing.Size(0x5f, 0x12);
            this.loopFilterCheckBox.TabIndex = 1;
            this.loopFilterCheckBox.Text = "As it similar to";
            this.loopFilterCheckBox.UseVisualStyleBackColor = false;
            this.loopFilterCheckBox.Checked = true;
            this.loopFilterCheckBox.CheckedChanged += new EventHandler(this.ApplyLoopCommandsFilter);
            this.setFilterCheckBox.AutoSize = true;
            this.setFilterCheckBox.BackColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.setFilterCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.setFilterCheckBox.Location = new System.Drawing.Point(0xb7, 6);
            this.setFilterCheckBox.Name = "SortByName";
            this.setFilterCheckBox.Size = new System.Drawing.Size(0x54, 0x12);
            this.setFilterCheckBox.TabIndex = 0x27;
            this.setFilterCheckBox.Text = "As pointed";
            this.setFilterCheckBox.UseVisualStyleBackColor = false;
            this.setFilterCheckBox.Checked = true;
            this.setFilterCheckBox.CheckedChanged += new EventHandler(this.ApplySetCommandsFilter);
            this.generalFilterCheckBox.AutoSize = true;
            this.generalFilterCheckBox.BackColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.generalFilterCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.generalFilterCheckBox.Location = new System.Drawing.Point(0x115, 6);
            this.generalFilterCheckBox.Name = "SortSorceImg";
            this.generalFilterCheckBox.Size = new System.Drawing.Size(0x3e, 0x12);
            this.generalFilterCheckBox.TabIndex = 0x29;
            this.generalFilterCheckBox.Text = "Import";
            this.generalFilterCheckBox.UseVisualStyleBackColor = false;
            this.generalFilterCheckBox.Checked = true;
            this.generalFilterCheckBox.CheckedChanged += new EventHandler(this.ApplyGeneralCommandsFilter);
            this.headerLabel.AutoSize = true;
            this.headerLabel.BackColor = System.Drawing.Color.FromArgb(0xee, 0xee, 230);
            this.headerLabel.DoNotChangeFont = false;
            this.headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold);
            this.headerLabel.ForeColor = System.Drawing.Color.Black;
            this.headerLabel.Location = new System.Drawing.Point(9, 7);
            this.headerLabel.Name = "SortSlideView";
            this.headerLabel.Size = new System.Drawing.Size(0x33, 14);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "Sort by:";
            this.emptyStatePanel.Controls.Add(this.helpLink);
            this.emptyStatePanel.Controls.Add(this.subtitleLabel);
            this.emptyStatePanel.Controls.Add(this.infoLabel);
            this.emptyStatePanel.Location = new System.Drawing.Point(0, 0x26);
            this.emptyStatePanel.Name = "NotInSplintPnl";
            this.emptyStatePanel.Size = new System.Drawing.Size(0x2ee, 0x2d);
            this.emptyStatePanel.TabIndex = 2;
            this.emptyStatePanel.Visible = false;
            this.infoLabel.AutoSize = true;
            this.infoLabel.BackColor = System.Drawing.Color.Transparent;
            this.infoLabel.DoNotChangeFont = false;
            this.infoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.infoLabel.ForeColor = System.Drawing.Color.Black;
            this.infoLabel.Location = new System.Drawing.Point(4, 4);
            this.infoLabel.Name = "PVPath2";
            this.infoLabel.Size = new System.Drawing.Size(0x1f8, 14);
            this.infoLabel.TabIndex = 0;
            this.infoLabel.Text = "Slideview image files are not same as Splint's image files.";
            this.subtitleLabel.AutoSize = true;
            this.subtitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.subtitleLabel.DoNotChangeFont = false;
            this.subtitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.subtitleLabel.ForeColor = System.Drawing.Color.Black;
            this.subtitleLabel.Location = new System.Drawing.Point(4, 0x15);
            this.subtitleLabel.Name = "PVPath0";
            this.subtitleLabel.Size = new System.Drawing.Size(0x14d, 14);
            this.subtitleLabel.TabIndex = 1;
            this.subtitleLabel.Text = "Slideview path is same as Splint's path :   ";
            this.helpLink.AutoSize = true;
            this.helpLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.helpLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.helpLink.Location = new System.Drawing.Point(0x151, 0x15);
            this.helpLink.Name = "PVPath1";
            this.helpLink.Size = new System.Drawing.Size(0x172, 14);
            this.helpLink.TabIndex = 2;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Please use the same Splint image files for this patient";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkColor = System.Drawing.Color.Blue;
            this.helpLink.ActiveLinkColor = System.Drawing.Color.Blue;
            this.helpLink.Click += new EventHandler(this.OnLinkClicked);
            this.helpLink.BackColor = System.Drawing.Color.Transparent;
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.clearImagesMenuItem, this.deleteCommandsMenuItem });
            this.contextMenu.Name = "MouseRightClickMenuStrip";
            this.contextMenu.Size = new System.Drawing.Size(0xf7, 70);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuOpening);
            this.clearImagesMenuItem.Name = "AddToolStripMenuItem2";
            this.clearImagesMenuItem.Size = new System.Drawing.Size(0xf6, 0x16);
            this.clearImagesMenuItem.Text = "Add Image";
            this.clearImagesMenuItem.Click += new EventHandler(this.ClearSelectedParameters);
            this.deleteCommandsMenuItem.Name = "DeleteToolStripMenuItem2";
            this.deleteCommandsMenuItem.Size = new System.Drawing.Size(0xf6, 0x16);
            this.deleteCommandsMenuItem.Text = "Delete All";
            this.deleteCommandsMenuItem.Click += new EventHandler(this.DeleteSelectedCommands);
            this.placeholderLabel.AutoSize = true;
            this.placeholderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold);
            this.placeholderLabel.Text = "No Image(s) to Display";
            this.placeholderLabel.Location = new System.Drawing.Point(0, 0x26);
            this.placeholderLabel.BackColor = System.Drawing.Color.Transparent;
            this.OverlayPanel.AutoScroll = true;
            this.OverlayPanel.Controls.Add(this.headerPanel);
            this.OverlayPanel.Controls.Add(this.thumbnailPanel);
            this.OverlayPanel.Controls.Add(this.placeholderLabel);
            this.OverlayPanel.Controls.Add(this.emptyStatePanel);
            this.OverlayPanel.Location = new System.Drawing.Point(4, 4);
            this.OverlayPanel.Name = "TaskPagePnl";
            this.OverlayPanel.Size = new System.Drawing.Size(0xc0, 0x49);
            this.OverlayPanel.TabIndex = 2;
            this.OverlayPanel.Text = "Visualize";
            this.OverlayPanel.BackColor = System.Drawing.Color.FromArgb(0xff, 0xff, 0xff);
            this.thumbnailPanel.AutoScroll = true;
            this.thumbnailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.thumbnailPanel.Location = new System.Drawing.Point(0, 0);
            this.thumbnailPanel.Name = "AddImgPnl";
            this.thumbnailPanel.Size = new System.Drawing.Size(0xc0, 0x49);
            this.thumbnailPanel.TabIndex = 0;
            this.thumbnailPanel.Scroll += new ScrollEventHandler(this.OnFilmStripScroll);
            this.thumbnailPanel.MouseWheel += new MouseEventHandler(this.OnFilmStripMouseDown);
            this.thumbnailPanel.MouseEnter += new EventHandler(this.OnFocusPanelClick);
            this.thumbnailPanel.PreviewKeyDown += new PreviewKeyDownEventHandler(this.HandlePreviewKeyDown);
            this.thumbnailPanel.Visible = false;
            this.thumbnailPanel.TabStop = false;
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.emptyStatePanel.ResumeLayout(false);
            this.emptyStatePanel.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.OverlayPanel.ResumeLayout(true);

            this.headerPanel.Controls.Add(this.topDivider);
            this.topDivider.BackColor = System.Drawing.Color.FromArgb(190, 190, 160);
            this.topDivider.Dock = System.Windows.Forms.DockStyle.Top;
            this.topDivider.DoNotChangeFont = false;
            this.topDivider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f);
            this.topDivider.ForeColor = System.Drawing.Color.Black;
            this.topDivider.Location = new System.Drawing.Point(1, 0);
            this.topDivider.Name = "Title_BorderTop";
            this.topDivider.Size = new System.Drawing.Size(0x361, 1);
            this.topDivider.TabIndex = 0x36;

            this.headerPanel.Controls.Add(this.bottomDivider);
            this.bottomDivider.BackColor = System.Drawing.Color.FromArgb(190, 190, 160);
            this.bottomDivider.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomDivider.DoNotChangeFont = false;
            this.bottomDivider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f);
            this.bottomDivider.ForeColor = System.Drawing.Color.Black;
            this.bottomDivider.Location = new System.Drawing.Point(1, 0);
            this.bottomDivider.Name = "Title_BorderBot";
            this.bottomDivider.Size = new System.Drawing.Size(0x361, 1);
            this.bottomDivider.TabIndex = 0x36;

            VisualizePctBoxControl.OnRemoveImage += new VisualizePctBoxControl.RemoveImage(HandleRemoveImage);
            VisualizePctBoxControl.OnDeleteImage += new VisualizePctBoxControl.DeleteImage(HandleDeleteImage);
        }

		private void ResetTaskView()
        {
            this.thumbnailPanel.Visible = false;
            this.placeholderLabel.Visible = true;
            EnableDisableTaskButtons(false);
            this.ToolButton6.Enabled = false;
            this.ToolButton6.ButtonEnabled = false;
            this.ToolButton7.Enabled = true;
            this.ToolButton7.ButtonEnabled = true;
            // The controls are copied to an array before Clear so that each thumbnail is disposed
            // after it leaves the panel, not while the live collection is being enumerated.
            Control[] thumbnails = new Control[this.thumbnailPanel.Controls.Count];
            this.thumbnailPanel.Controls.CopyTo(thumbnails, 0);
            this.thumbnailPanel.Controls.Clear();
            foreach (Control thumbnail in thumbnails) thumbnail.Dispose();
            this.placeholderLabel.BringToFront();
            // Restores the checked state that InitializeComponent gives all three filters.
            this.setFilterCheckBox.Checked = true;
            this.loopFilterCheckBox.Checked = true;
            this.generalFilterCheckBox.Checked = true;
            this.OverlayPanel.Refresh();
        }

		private void HighlightSelectedLines()
        {
            // Every control in the panel must be a VisualizePctBoxControl or the cast throws.
            // Matching thumbnails turn red, and non-matching ones keep their current color.
            foreach (VisualizePctBoxControl control in this.thumbnailPanel.Controls)
            {
                foreach (int num in this.NormalView.GetSelectedIndices())
                {
                    if (control.AbsoluteLineNo.Equals(num))
                    {
                        control.BackColor = System.Drawing.Color.Red;
                        break;
                    }
                }
            }
        }

		private void ShowLinkPanel()
        {
            this.placeholderLabel.Visible = false;
            this.placeholderLabel.SendToBack();
            // Places the notice panel at y 44, below the 28-pixel header.
            this.emptyStatePanel.Location = new System.Drawing.Point(0, 0x2c);
            this.emptyStatePanel.Visible = true;
            this.emptyStatePanel.BringToFront();
            this.thumbnailPanel.Visible = false;
        }

		private enum TabPageName
        {
            tpNormal,
            tpExpert,
            tpVisualize,
            tpSlideView
        }
    }
}

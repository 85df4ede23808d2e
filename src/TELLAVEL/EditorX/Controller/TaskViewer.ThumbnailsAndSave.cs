/*
 * Manages a strip of thumbnail controls for a task's commands: selecting them, clearing or
 * deleting the commands they represent, filtering which ones show, and saving the task. Selection
 * is stored only as a red BackColor on each VisualizePctBoxControl in thumbnailPanel.
 * pendingImageIndex holds the 1-based command number of the latest pick, taken from the second '|'
 * part of the thumbnail's Tag. The clear and delete handlers walk the panel, map each red
 * thumbnail back to Task.Commands by its number, then notify NormalView and set isModified.
 * SaveTask validates the task and either saves to its current path or runs a save dialog loop
 * guarded by CheckFileAlreadyOpen and IsTaskOpenInOtherViewer, then resets undo history and writes
 * a log entry.
 */
#pragma warning disable 108
#pragma warning disable 114
using AppResources;
using TA.CustomControls;
using TELLAVEL.Language;
using TELLAVEL.SMARTRecording;
using TELLAVEL.UserEvents;
using TELLAVEL.VariablePackage;
using Automation.Common;
using Automation.Commands;
using Automation.Core;
using Automation.Core.BaseClasses;
using Automation.Core.BaseObjects;
using Automation.Core.Interfaces;
using Automation.Core.Shared;
using Automation.Core.Shared.Enums;
using Automation.Core.Shared.Structures;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.ParameterModel;
using Automation.Core.Validations;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;

namespace TELLAVEL.EditorX.Controller
{
    public partial class TaskViewer : UserControl
    {
        /// <summary>
        /// Asks for confirmation, then for every red thumbnail nulls the BaseValue of one named
        /// parameter on its command and removes the thumbnail; the command itself stays in
        /// Task.Commands. Nothing happens unless the panel has thumbnails and pendingImageIndex has
        /// a value, which SelectControl or Ctrl+A sets. Exceptions are swallowed, so a failure part
        /// way through leaves the earlier thumbnails already removed.
        /// </summary>
        private void ClearSelectedParameters(System.Object sender, EventArgs e)
        {
            try
            {
                if ((this.thumbnailPanel.Controls.Count <= 0 ? false : this.pendingImageIndex.HasValue))
                {
                    DialogResult dialogResult = MessageBox.Show(ModuleLoader.DecryptPayloadString(64450), ControllerConstants.ElveRoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (dialogResult == DialogResult.Yes)
                    {
                        VisualizePctBoxControl visualizePctBoxControl = null;
                        Int32 num = 0;
                        num = 0;
                        while (num < this.thumbnailPanel.Controls.Count)
                        {
                            visualizePctBoxControl = (VisualizePctBoxControl)this.thumbnailPanel.Controls[num];
                            if (visualizePctBoxControl.BackColor == Color.Red)
                            {
                                // The command number is the trimmed text starting one character
                                // past where the marker string begins in LineNo, made 0-based. If
                                // the marker is absent, IndexOf gives -1, so the whole LineNo is
                                // parsed. If that text is 4, Task.Commands[3] is the one changed.
                                this.Task.Commands[Convert.ToInt32(visualizePctBoxControl.LineNo.ToString().Substring(visualizePctBoxControl.LineNo.IndexOf(ModuleLoader.DecryptPayloadString(64630)) + 1).Trim()) - 1].Parameters[ModuleLoader.DecryptPayloadString(64636)].BaseValue = null;
                                // Removing at num shifts the next thumbnail into slot num, so num
                                // is stepped back before the increment and that slot is checked
                                // again.
                                this.thumbnailPanel.Controls.RemoveAt(num);
                                num--;
                            }
                            num++;
                        }
                        // Selecting the first remaining thumbnail through SelectControl refreshes
                        // pendingImageIndex from its Tag. When e is null (from the Delete key) and
                        // Ctrl is not held, SelectControl skips its colour logic and only updates
                        // the index.
                        if (this.thumbnailPanel.Controls.Count > 0)
                        {
                            visualizePctBoxControl = (VisualizePctBoxControl)this.thumbnailPanel.Controls[0];
                            visualizePctBoxControl.BackColor = Color.Red;
                            this.SelectControl(visualizePctBoxControl, e);
                        }
                        else
                        {
                            // With no thumbnails left, the empty-state panel is shown and brought
                            // above the others.
                            this.emptyStatePanel.Visible = true;
                            this.emptyStatePanel.BringToFront();
                        }
                        // NormalView is notified and isModified set once, after all removals, and
                        // only on the Yes path.
                        this.NormalView.RaiseUpdateTaskEvent();
                        this.isModified = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the commands behind every red thumbnail. The confirmation text names only the
        /// command at pendingImageIndex, even when several thumbnails are selected. Convert.ToInt32
        /// on the nullable yields its value, and HasValue is checked first.
        /// </summary>
        private void DeleteSelectedCommands(System.Object sender, EventArgs e)
        {
            try
            {
                if ((this.thumbnailPanel.Controls.Count <= 0 ? false : this.pendingImageIndex.HasValue))
                {
                    DialogResult dialogResult = MessageBox.Show(string.Format(ControllerConstants.msg_DeleteActionConfirmation, Routines.GetActionName(this.Task.Commands[Convert.ToInt32(this.pendingImageIndex) - 1].Group, this.Task.Commands[Convert.ToInt32(this.pendingImageIndex) - 1].Name)), ControllerConstants.ElveRoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (dialogResult == DialogResult.Yes)
                    {
                        VisualizePctBoxControl visualizePctBoxControl = null;
                        Int32 num = 0;
                        num = 0;
                        while (num < this.thumbnailPanel.Controls.Count)
                        {
                            visualizePctBoxControl = (VisualizePctBoxControl)this.thumbnailPanel.Controls[num];
                            Boolean flag = visualizePctBoxControl.LineNo.ToString().Substring(visualizePctBoxControl.LineNo.IndexOf(ModuleLoader.DecryptPayloadString(64652)) + 1).Trim() == this.pendingImageIndex.ToString().Trim();
                            if (flag)
                            {
                                break;
                            }
                            num++;
                        }
                        VisualizePctBoxControl visualizePctBoxControl2 = null;
                        VisualizePctBoxControl visualizePctBoxControl3 = null;
                        num = 0;
                        // The bound reads Controls.Count on each pass, so it follows the panel as
                        // it shrinks.
                        while (num <= this.thumbnailPanel.Controls.Count - 1)
                        {
                            visualizePctBoxControl2 = (VisualizePctBoxControl)this.thumbnailPanel.Controls[num];
                            if (visualizePctBoxControl2.BackColor == Color.Red)
                            {
                                // Removing the command before renumbering means each later red
                                // thumbnail is parsed after earlier removals are reflected in its
                                // label, keeping number and list index aligned.
                                this.Task.Commands.RemoveAt(Convert.ToInt32(visualizePctBoxControl2.LineNo.ToString().Substring(visualizePctBoxControl2.LineNo.IndexOf(ModuleLoader.DecryptPayloadString(64658)) + 1).Trim()) - 1);
                                for (Int32 i = num; i <= this.thumbnailPanel.Controls.Count - 1; i = checked(i + 1))
                                {
                                    visualizePctBoxControl3 = (VisualizePctBoxControl)this.thumbnailPanel.Controls[i];
                                    // Renumbers every thumbnail from this position to the end,
                                    // including the one about to be removed, so that each LineNo
                                    // and the number ending its Tag still match their command's
                                    // position after RemoveAt shifts the list. For example, with
                                    // thumbnails 1 to 5 and number 3 removed, the labels 3, 4 and
                                    // 5 become 2, 3 and 4. Later red thumbnails in the same pass
                                    // then resolve to the correct index.
                                    visualizePctBoxControl3.LineNo = checked((Convert.ToInt16(visualizePctBoxControl3.LineNo.ToString().Substring(visualizePctBoxControl3.LineNo.IndexOf(ModuleLoader.DecryptPayloadString(64664)) + 1).Trim()) - 1).ToString());
                                    // Tag keeps everything up to and including its last '|' and
                                    // gets the new AbsoluteLineNo appended. A Tag without '|'
                                    // gives LastIndexOf -1 and Substring(0, 0), so it becomes just
                                    // the number.
                                    visualizePctBoxControl3.Tag = visualizePctBoxControl3.Tag.ToString().Substring(0, visualizePctBoxControl3.Tag.ToString().LastIndexOf('|') + 1) + visualizePctBoxControl3.AbsoluteLineNo;
                                }
                                // The thumbnail at num is the red one just handled, renumbered by
                                // the loop above. It is removed from the panel, and num is stepped
                                // back so the control that moved into its slot is checked next.
                                visualizePctBoxControl3 = (VisualizePctBoxControl)this.thumbnailPanel.Controls[num];
                                this.thumbnailPanel.Controls.Remove(visualizePctBoxControl3);
                                num--;
                            }
                            num++;
                        }
                        // RefreshView rebuilds NormalView from the changed command list before the
                        // update event is raised.
                        this.NormalView.RefreshView();
                        this.NormalView.RaiseUpdateTaskEvent();
                        this.thumbnailPanel.Refresh();
                        this.isModified = true;
                        // Only the first thumbnail's colour changes here. SelectControl is not
                        // called, so pendingImageIndex keeps the value it had before the delete.
                        if (this.thumbnailPanel.Controls.Count > 0)
                        {
                            visualizePctBoxControl = (VisualizePctBoxControl)this.thumbnailPanel.Controls[0];
                            visualizePctBoxControl.BackColor = Color.Red;
                        }
                        else
                        {
                            this.emptyStatePanel.Visible = true;
                            this.emptyStatePanel.BringToFront();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ctrl+A marks every thumbnail red and sets pendingImageIndex to 1, which meets the
        /// HasValue guard of the clear and delete handlers. The Delete key goes to
        /// ClearSelectedParameters, which clears a parameter rather than deleting commands, and
        /// passes null for both sender and e.
        /// </summary>
        private void HandlePreviewKeyDown(System.Object sender, PreviewKeyDownEventArgs e)
        {
            if ((e.Modifiers == Keys.Control ? e.KeyCode == Keys.A : false))
            {
                VisualizePctBoxControl visualizePctBoxControl = null;
                Int32 num = 0;
                // Hidden thumbnails are included, because the filters only set Visible and keep
                // the controls in the panel. A following clear therefore acts on them too.
                while (num <= this.thumbnailPanel.Controls.Count - 1)
                {
                    visualizePctBoxControl = (VisualizePctBoxControl)this.thumbnailPanel.Controls[num];
                    visualizePctBoxControl.BackColor = Color.Red;
                    num++;
                }
                this.pendingImageIndex = new Nullable<Int32>(1);
            }
            if (e.KeyCode == Keys.Delete)
            {
                this.ClearSelectedParameters(null, null);
            }
        }

        /// <summary>
        /// Runs before the context menu opens. When the source control's Name equals the marker
        /// string, it returns without changing anything. Otherwise the source is cast to
        /// VisualizePctBoxControl.
        /// </summary>
        private void ContextMenuOpening(System.Object sender, CancelEventArgs e)
        {
            Boolean isThumbnailSource = ((ContextMenuStrip)sender).SourceControl.Name.ToString() != ModuleLoader.DecryptPayloadString(64670);
            if (!isThumbnailSource)
            {
                return;
            }
            VisualizePctBoxControl sourceControl = (VisualizePctBoxControl)((ContextMenuStrip)sender).SourceControl;
            Boolean flag = sourceControl.BackColor != Color.Red;
            if (flag)
            {
                // Right-clicking an unselected thumbnail cancels the menu, so it only opens over a
                // red one.
                e.Cancel = true;
            }
            // The two menu items are enabled exactly when the panel holds at least one thumbnail.
            // This is set even when the menu was cancelled above.
            Boolean flag2 = this.thumbnailPanel.Controls.Count <= 0;
            if (flag2)
            {
                this.deleteCommandsMenuItem.Enabled = false;
                this.clearImagesMenuItem.Enabled = false;
            }
            else
            {
                this.deleteCommandsMenuItem.Enabled = true;
                this.clearImagesMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Updates the selection colour for a thumbnail, then records its command number. With Ctrl
        /// held, a left or right click turns it red. A left click on a red one returns it to the
        /// unselected colour (210, 210, 190), while a right click leaves it red so a context menu
        /// can act on the whole selection. The sender must be the VisualizePctBoxControl itself.
        /// </summary>
        private void SelectControl(System.Object sender, EventArgs e)
        {
            try
            {
                VisualizePctBoxControl selectedControl = sender as VisualizePctBoxControl;
                if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                {
                    if (e.GetType() == typeof(MouseEventArgs) ? (((MouseEventArgs)e).Button == MouseButtons.Left ? true : ((MouseEventArgs)e).Button == MouseButtons.Right) : false)
                    {
                        if (selectedControl.BackColor != Color.Red)
                        {
                            selectedControl.BackColor = Color.Red;
                        }
                        else if (((MouseEventArgs)e).Button != MouseButtons.Right)
                        {
                            selectedControl.BackColor = Color.FromArgb(210, 210, 190);
                        }
                    }
                }
                else if (e != null)
                {
                    // Without Ctrl, a right click on an unselected thumbnail makes it the only
                    // selection. A right click on a red thumbnail keeps any multi-selection
                    // intact.
                    if (e.GetType() == typeof(MouseEventArgs) ? ((MouseEventArgs)e).Button == MouseButtons.Right : false)
                    {
                        if (selectedControl.BackColor != Color.Red)
                        {
                            foreach (Control control in this.thumbnailPanel.Controls)
                            {
                                control.BackColor = Color.FromArgb(210, 210, 190);
                            }
                            selectedControl.BackColor = Color.Red;
                        }
                    }
                    else
                    {
                        // The type checks use exact equality, so derived event-args types count as
                        // neither mouse nor key events. They fall into the last branch, which adds
                        // the thumbnail to the selection without clearing the others.
                        Boolean isLeftClick = (e.GetType() == typeof(MouseEventArgs)) ? (((MouseEventArgs)e).Button == MouseButtons.Left) : false;
                        if (isLeftClick || e.GetType() == typeof(KeyEventArgs))
                        {
                            foreach (Control control2 in this.thumbnailPanel.Controls)
                            {
                                control2.BackColor = Color.FromArgb(210, 210, 190);
                            }
                            selectedControl.BackColor = Color.Red;
                        }
                        else
                        {
                            selectedControl.BackColor = Color.Red;
                        }
                    }
                }
                // Tag is split on '|', and only a Tag with exactly two parts updates
                // pendingImageIndex. For Tag "a|7", pendingImageIndex becomes 7, which callers
                // read as Task.Commands[6]. Any other shape leaves the previous index.
                String[] array = new String[0];
                if (selectedControl.Tag != null)
                {
                    array = selectedControl.Tag.ToString().Split(new Char[]
                    {
                        '|'
                    });
                }
                if (array.Length == 2)
                {
                    this.pendingImageIndex = new Nullable<Int32>(Convert.ToInt32(array[1]));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The click is forwarded with the PictureBox's parent as sender, so SelectControl receives
        /// the thumbnail container rather than the child.
        /// </summary>
        private void OnPictureBoxClick(System.Object sender, EventArgs e)
        {
            PictureBox pictureBox = sender as PictureBox;
            this.SelectControl(pictureBox.Parent, e);
        }

        /// <summary>
        /// Same forwarding as OnPictureBoxClick, for an AALabel child of a thumbnail.
        /// </summary>
        private void OnLabelClick(System.Object sender, EventArgs e)
        {
            AALabel label = sender as AALabel;
            this.SelectControl(label.Parent, e);
        }

        /// <summary>
        /// Sets pendingImageIndex by converting the parent's whole Tag to an integer, then hides
        /// the parent. Hiding keeps the control in the panel, so loops in this class still visit it
        /// and Ctrl+A still marks it.
        /// </summary>
        private void OnPictureBoxDismissed(System.Object sender, EventArgs e)
        {
            PictureBox pictureBox = sender as PictureBox;
            this.pendingImageIndex = new Nullable<Int32>(Convert.ToInt32(pictureBox.Parent.Tag));
            pictureBox.Parent.Hide();
        }

        /// <summary>
        /// Same as OnPictureBoxDismissed, with an AALabel child as sender.
        /// </summary>
        private void OnLabelDismissed(System.Object sender, EventArgs e)
        {
            AALabel aALabel = sender as AALabel;
            this.pendingImageIndex = new Nullable<Int32>(Convert.ToInt32(aALabel.Parent.Tag));
            aALabel.Parent.Hide();
        }

        /// <summary>
        /// Same as OnLabelDismissed, for the label's close click.
        /// </summary>
        private void OnLabelCloseClicked(System.Object sender, EventArgs e)
        {
            AALabel aALabel = sender as AALabel;
            this.pendingImageIndex = new Nullable<Int32>(Convert.ToInt32(aALabel.Parent.Tag));
            aALabel.Parent.Hide();
        }

        /// <summary>
        /// Shows or hides thumbnails according to setFilterCheckBox. A thumbnail is affected when
        /// its command's lowercased Group equals one marker, or when Group, Name and one
        /// parameter's value match a second set of markers. All other thumbnails keep their current
        /// visibility. The command is found from the Tag's second part, as in SelectControl.
        /// </summary>
        private void ApplySetCommandsFilter(System.Object sender, EventArgs e)
        {
            try
            {
                // Layout is suspended while Visible is toggled on many controls and resumed in
                // finally. The panel therefore lays out once, even when a lookup throws.
                this.thumbnailPanel.SuspendLayout();
                foreach (Control item in this.thumbnailPanel.Controls)
                {
                    VisualizePctBoxControl visualizePctBoxControl = item as VisualizePctBoxControl;
                    String[] array = new String[0];
                    Boolean flag = visualizePctBoxControl.Tag != null;
                    if (flag)
                    {
                        array = visualizePctBoxControl.Tag.ToString().Split(new Char[]
						{
							'|'
						});
                    }
                    Boolean flag3 = array.Length == 2;
                    if (flag3)
                    {
                        Boolean flag5 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() == ModuleLoader.DecryptPayloadString(64696);
                        if (flag5)
                        {
                            Boolean checkState = this.setFilterCheckBox.Checked;
                            if (checkState)
                            {
                                item.Visible = true;
                            }
                            else
                            {
                                item.Visible = false;
                            }
                        }
                        else
                        {
                            // The parameter test calls Value.ToString(). If it throws, the empty
                            // catch ends the pass early and the remaining thumbnails keep their
                            // visibility; ResumeLayout still runs.
                            Boolean flag8 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() == ModuleLoader.DecryptPayloadString(64720) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Name.ToLower().Equals(ModuleLoader.DecryptPayloadString(64746)) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(64776)] != null && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(64792)].Value.ToString() == ModuleLoader.DecryptPayloadString(64808);
                            if (flag8)
                            {
                                Boolean checkState2 = this.setFilterCheckBox.Checked;
                                if (checkState2)
                                {
                                    item.Visible = true;
                                }
                                else
                                {
                                    item.Visible = false;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.thumbnailPanel.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Works like ApplySetCommandsFilter, driven by loopFilterCheckBox and its own group, name
        /// and parameter markers.
        /// </summary>
        private void ApplyLoopCommandsFilter(System.Object sender, EventArgs e)
        {
            try
            {
                this.thumbnailPanel.SuspendLayout();
                foreach (Control item in this.thumbnailPanel.Controls)
                {
                    VisualizePctBoxControl visualizePctBoxControl = item as VisualizePctBoxControl;
                    String[] array = new String[0];
                    Boolean flag = visualizePctBoxControl.Tag != null;
                    if (flag)
                    {
                        array = visualizePctBoxControl.Tag.ToString().Split(new Char[]
						{
							'|'
						});
                    }
                    Boolean flag3 = array.Length == 2;
                    if (flag3)
                    {
                        Boolean flag5 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() == ModuleLoader.DecryptPayloadString(64814);
                        if (flag5)
                        {
                            Boolean checkState = this.loopFilterCheckBox.Checked;
                            if (checkState)
                            {
                                item.Visible = true;
                            }
                            else
                            {
                                item.Visible = false;
                            }
                        }
                        else
                        {
                            Boolean flag8 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() == ModuleLoader.DecryptPayloadString(64834) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Name.ToLower().Equals(ModuleLoader.DecryptPayloadString(64860)) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(64890)] != null && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(64906)].Value.ToString() == ModuleLoader.DecryptPayloadString(64922);
                            if (flag8)
                            {
                                Boolean checkState2 = this.loopFilterCheckBox.Checked;
                                if (checkState2)
                                {
                                    item.Visible = true;
                                }
                                else
                                {
                                    item.Visible = false;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.thumbnailPanel.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Toggles, by generalFilterCheckBox, the thumbnails whose commands fall outside two
        /// excluded groups. Inside a third group with a given name, only commands whose parameter
        /// value differs from both listed values are toggled. Every other command outside the
        /// excluded groups follows the checkbox directly.
        /// </summary>
        private void ApplyGeneralCommandsFilter(System.Object sender, EventArgs e)
        {
            try
            {
                this.thumbnailPanel.SuspendLayout();
                foreach (Control item in this.thumbnailPanel.Controls)
                {
                    VisualizePctBoxControl visualizePctBoxControl = item as VisualizePctBoxControl;
                    String[] array = new String[0];
                    Boolean flag = visualizePctBoxControl.Tag != null;
                    if (flag)
                    {
                        array = visualizePctBoxControl.Tag.ToString().Split(new Char[]
						{
							'|'
						});
                    }
                    Boolean flag3 = array.Length == 2;
                    if (flag3)
                    {
                        // Both comparisons use the lowercased Group, so a command is excluded only
                        // when that lowercased text equals one of the markers.
                        Boolean flag5 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() != ModuleLoader.DecryptPayloadString(64928) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() != ModuleLoader.DecryptPayloadString(64948);
                        if (flag5)
                        {
                            Boolean flag7 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Group.ToLower() == ModuleLoader.DecryptPayloadString(64972) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Name.ToLower().Equals(ModuleLoader.DecryptPayloadString(64998));
                            if (flag7)
                            {
                                Boolean flag9 = this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(65028)] != null && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(65044)].Value.ToString() != ModuleLoader.DecryptPayloadString(65060) && this.Task.Commands[Convert.ToInt32(array[1]) - 1].Parameters[ModuleLoader.DecryptPayloadString(65066)].Value.ToString() != ModuleLoader.DecryptPayloadString(65082);
                                if (flag9)
                                {
                                    Boolean checkState = this.generalFilterCheckBox.Checked;
                                    if (checkState)
                                    {
                                        item.Visible = true;
                                    }
                                    else
                                    {
                                        item.Visible = false;
                                    }
                                }
                            }
                            else
                            {
                                Boolean checkState2 = this.generalFilterCheckBox.Checked;
                                if (checkState2)
                                {
                                    item.Visible = true;
                                }
                                else
                                {
                                    item.Visible = false;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.thumbnailPanel.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Starts the link label's text through Process.Start, letting the shell choose the
        /// handler. Any failure is logged and not shown to the user.
        /// </summary>
        private void OnLinkClicked(System.Object sender, EventArgs e)
        {
            try
            {
                Process.Start(((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Editor, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(65088), string.Empty, ex);
            }
        }

        /// <summary>
        /// Returns an empty string, which SaveTask reads as no trial objection before going on with
        /// the save.
        /// </summary>
        private String GetTrialStatus()
        {
            try
            {
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Editor, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(65136), string.Empty, ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// Checks whether filePath is already held by a control under this control's parent. It
        /// finds a child of the parent by a name key, visits that child's controls whose runtime
        /// type name matches a marker, and reads a public instance property by name through
        /// reflection as a Task. Paths are compared after ToLower, so case is ignored. A match
        /// shows a warning and sets the result to a marker string. An exception returns its message
        /// instead.
        /// </summary>
        private String CheckFileAlreadyOpen(String filePath)
        {
            String result = string.Empty;
            try
            {
                Boolean flag = this.Parent.Controls[ModuleLoader.DecryptPayloadString(65172)] != null;
                if (flag)
                {
                    PropertyInfo[] properties;
                    Automation.Core.TaskModel.Task task;
                    foreach (Control control in this.Parent.Controls[ModuleLoader.DecryptPayloadString(65218)].Controls)
                    {
                        Boolean flag3 = control.GetType().Name.Equals(ModuleLoader.DecryptPayloadString(65264));
                        if (flag3)
                        {
                            properties = control.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                            PropertyInfo[] array = properties;
                            // The loops do not stop after a match: every matching control is
                            // checked, each match shows its own warning, and the last assignment
                            // stands.
                            for (Int32 i = 0; i < array.Length; i = checked(i + 1))
                            {
                                PropertyInfo propertyInfo = array[i];
                                Boolean flag5 = propertyInfo.Name.Equals(ModuleLoader.DecryptPayloadString(65282));
                                if (flag5)
                                {
                                    task = (propertyInfo.GetValue(control, null) as Automation.Core.TaskModel.Task);
                                    Boolean flag7 = filePath.ToLower().Equals(task.FilePath.ToLower());
                                    if (flag7)
                                    {
                                        MessageBox.Show(ModuleLoader.DecryptPayloadString(65294) + System.IO.Path.GetFileNameWithoutExtension(filePath) + ModuleLoader.DecryptPayloadString(65318), ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        result = ModuleLoader.DecryptPayloadString(65448);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return result;
        }

        /// <summary>
        /// For every command whose lowercased Group or Name matches a marker, assigns it to one
        /// shared SMARTRecorderCommand and calls SetBrowserType. The recorder is created at the
        /// first match and reused, so each call works on the command just assigned. The first
        /// exception is logged and ends the pass over the remaining commands.
        /// </summary>
        public void UpdateCommandForCBS(ITask task)
        {
            try
            {
                SMARTRecorderCommand sMARTRecorderCommand = null;
                for (Int32 i = 0; i < task.Commands.Count; i = checked(i + 1))
                {
                    String group = task.Commands[i].Group;
                    String name = task.Commands[i].Name;
                    Boolean flag = group.ToLower().Equals(ModuleLoader.DecryptPayloadString(65526)) || name.ToLower().Equals(ModuleLoader.DecryptPayloadString(65556));
                    if (flag)
                    {
                        bool flag3 = sMARTRecorderCommand == null;
                        if (flag3)
                        {
                            sMARTRecorderCommand = new SMARTRecorderCommand();
                        }
                        sMARTRecorderCommand.MyCommand = task.Commands[i];
                        sMARTRecorderCommand.SetBrowserType();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Editor, Log.LogTypes.Error, ModuleLoader.DecryptPayloadString(65592), string.Empty, ex);
            }
        }

        /// <summary>
        /// Validates and saves the task, returning a message string: a validation error, trial
        /// status, save error, abort message or exception message. The successful paths return the
        /// empty message from Save or SaveAs. With a non-empty FilePath and saveAs false it saves
        /// in place; otherwise it runs the save dialog.
        /// </summary>
        public string SaveTask(bool saveAs, ITask task)
        {
            try
            {
                string validationMessage = string.Empty;
                // Validation comes first, so a task with invalid commands is never written and no
                // other state changes.
                validationMessage = task.ValidateCommands();
                if (!string.IsNullOrEmpty(validationMessage))
                    return validationMessage;
                else
                {
                    if (!String.IsNullOrEmpty(task.FilePath) && task.FilePath.Trim().Length > 0 && !saveAs)
                    {
                        if (Routines.IsTrialVersion())
                        {
                            validationMessage = GetTrialStatus();
                            if (!String.IsNullOrEmpty(validationMessage))
                                return validationMessage;
                        }

                        // UpdateCommandForCBS runs only when IsHybridSmartRecorder is empty. It
                        // runs before Save, so the browser types it sets are part of what is
                        // written.
                        if ((String.IsNullOrEmpty(task.Properties.IsHybridSmartRecorder)))
                        {
                            UpdateCommandForCBS(task);
                        }
                        validationMessage = task.Save(task.FilePath);
                        // UpdateNonCbsVisibility runs whether or not Save succeeded.
                        UpdateNonCbsVisibility(task.Properties.IsHybridSmartRecorder);

                        if (validationMessage.Length == 0)
                        {

                            // After a successful in-place save, snap images are written, both undo
                            // stacks are reset and EnableDisableUndoRedo is called with true and
                            // then false. The last argument true to SetValuesToWriteSysLog marks
                            // this path; the dialog path passes false.
                            SaveSnapImages(task);
                            if (ExpertView != null) ExpertView.ResetUndoRedoStack();
                            NormalView.ResetUndoRedoStack();
                            EnableDisableUndoRedo(true);
                            EnableDisableUndoRedo(false);
                            SetValuesToWriteSysLog(task.FilePath, string.Empty, true);

                        }
                    }
                    else
                    {
                        // SaveFile options are set before the dialog opens. Outside trial mode,
                        // password protection is preset when a command matches a marker group and
                        // name and has a boolean parameter set to true; the search stops at the
                        // first match.
                        TELLAVEL.EditorX.UI.SaveFile saveFile = new TELLAVEL.EditorX.UI.SaveFile();

                        if (!Routines.IsTrialVersion())
                        {
                            foreach (ICommand command in task.Commands)
                            {
                                if (command.Group.ToLower() == ModuleLoader.DecryptPayloadString(65634) && command.Name.ToLower() == ModuleLoader.DecryptPayloadString(65658) && (command.Parameters[ModuleLoader.DecryptPayloadString(65682)] != null && (bool)command.Parameters[ModuleLoader.DecryptPayloadString(65700)].Value == true))
                                {
                                    saveFile.PasswordProtection = true;
                                    break;
                                }
                            }
                        }

                        // FileType is set only for Task and Bot; other task types keep SaveFile's
                        // default.
                        if (task.TaskType == TaskTypes.Task)
                            saveFile.FileType = TELLAVEL.EditorX.UI.SaveFile.FileTypes.Task;
                        else if (task.TaskType == TaskTypes.Bot)
                            saveFile.FileType = TELLAVEL.EditorX.UI.SaveFile.FileTypes.Bot;

                        TELLAVEL.EditorX.UI.BaseCommandUI baseCommandUI = new TELLAVEL.EditorX.UI.BaseCommandUI(saveFile);
                        String filePath = string.Empty;
                        Boolean dialogAccepted = false;
                        // The dialog repeats until the user cancels or CheckFileAlreadyOpen
                        // returns an empty value for the chosen path. filePath joins DefaultPath
                        // and Filename with a backslash, so X and Y give X\Y.
                        do
                        {
                            dialogAccepted = baseCommandUI.ShowSaveDialog(ModuleLoader.DecryptPayloadString(65718)) == DialogResult.OK;
                            if (!dialogAccepted)
                                break;
                            filePath = saveFile.DefaultPath + @"\" + saveFile.Filename;
                            validationMessage = CheckFileAlreadyOpen(filePath);
                        } while (!String.IsNullOrEmpty(validationMessage));

                        if (dialogAccepted)
                        {
                            if (Routines.IsTrialVersion())
                            {
                                validationMessage = GetTrialStatus();
                                if (!String.IsNullOrEmpty(validationMessage))
                                    return validationMessage;
                            }
                            // A blank trimmed Filename skips the save and returns
                            // validationMessage, which at this point holds the empty result of the
                            // last CheckFileAlreadyOpen call.
                            if (saveFile.Filename.Trim().Length > 0)
                            {
                                // When IsTaskOpenInOtherViewer is true, SaveTask calls itself with
                                // the same arguments, repeating validation and the whole dialog
                                // flow. Its result is returned directly, so this call does not
                                // reach the isModified assignment.
                                if (IsTaskOpenInOtherViewer(filePath))
                                {
                                    MessageBox.Show(TELLAVEL.EditorX.Controller.Properties.Resources.Msg_TaskWithSameNameAlreadyOpen, ControllerConstants.ElveRoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    validationMessage = SaveTask(saveAs, task);
                                    return validationMessage;
                                }

                                // Both Save and SaveAs receive the password and the two protection
                                // flags chosen in the dialog.
                                if (saveAs)
                                    validationMessage = task.SaveAs(filePath, saveFile.Password, saveFile.WhileEditingTask, saveFile.WhileRunningTask);
                                else
                                    validationMessage = task.Save(filePath, saveFile.Password, saveFile.WhileEditingTask, saveFile.WhileRunningTask);

                                if (validationMessage.Length == 0)
                                {
                                    if (saveFile.CreateDesktopShortcut)
                                    {
                                        // The shortcut is created only when the file exists at
                                        // Path.Combine(DefaultPath, Filename). Its desktop name
                                        // keeps any extension of Filename and appends .lnk, so
                                        // Y.ext gives Y.ext.lnk.
                                        if (File.Exists(System.IO.Path.Combine(saveFile.DefaultPath, saveFile.Filename)))
                                        {
                                            var shortcutCommand = new TELLAVEL.Main.AACommandExClass();
                                            var shortcutFileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\" + System.IO.Path.GetFileName(saveFile.Filename) + ".lnk";
                                            shortcutCommand.CreateShortcut(System.IO.Path.Combine(saveFile.DefaultPath, saveFile.Filename), shortcutFileName);
                                        }
                                    }

                                    SaveSnapImages(task);
                                    if (this.ExpertView != null) this.ExpertView.ResetUndoRedoStack();
                                    NormalView.ResetUndoRedoStack();
                                    EnableDisableUndoRedo(true);
                                    EnableDisableUndoRedo(false);

                                    SetValuesToWriteSysLog(filePath, string.Empty, false);
                                }
                            }
                        }
                        else
                            validationMessage = TELLAVEL.EditorX.Controller.Properties.Resources.Msg_UserAbortedOperation;
                    }
                    // isModified is set to true on every path that reaches here, including
                    // successful saves, failed saves and cancellation.
                    isModified = true;
                    return validationMessage;
                }
            }
            catch (Exception ex)
            {
                // Any exception is returned as its message instead of propagating to the caller.
                return ex.Message.ToString();
            }
        }
    }
}

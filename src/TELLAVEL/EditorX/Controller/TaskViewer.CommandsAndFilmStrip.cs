/*
 * Routes the viewer's edit commands (add, edit, delete, copy, paste, undo/redo, breakpoints, snap
 * points, run-from-step, debug toggles) to NormalView when it is visible, otherwise to ExpertView,
 * with IsVisualize blocking most editing. Toolbar buttons carry paired Enabled and ButtonEnabled
 * flags that are recomputed from command count, copy buffer, clipboard, undo/redo availability and
 * tab choice. EnableDisableTaskButtons sets the main buttons first and then asks
 * EnableDisableUndoRedo for both directions, which may turn ToolButton7 back on. Separately,
 * command snapshot images are written as JPEG files under a folder derived from the task path, and
 * create/modify entries go to the system log. A film strip of thumbnails drives a preview picture
 * and two labels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Automation.Common;

using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;

using System.ComponentModel;
using Microsoft.Win32;
using FilmStripItemControl = TELLAVEL.EditorX.Controller.VisualizeControl;

namespace TELLAVEL.EditorX.Controller
{
    public partial class TaskViewer
    {
        /// <summary>
        /// Walks every command that has AllowSnap and parameters, and matches parameters by a fixed
        /// name plus the type name of their BaseValue. For each match it picks a file name and an
        /// image, either from group-specific parameters or from the matched parameter, and saves
        /// the image. One try block wraps the whole loop, so the first exception stops all later
        /// saves and images already written stay on disk.
        /// </summary>
        private static void SaveSnapImages(ITask objTask)
        {
            try
            {
                // Assigned in both branches below before it is read, so a name from an earlier
                // parameter never leaks into a later save.
                string strImageName = string.Empty;

                // A null or empty command list returns before any folder is created.
                if (objTask == null || objTask.Commands == null || objTask.Commands.Count == 0)
                {
                    return;
                }

                // With no FilePath there is nothing to derive the target folder from, so an
                // unsaved task writes nothing.
                if (string.IsNullOrEmpty(objTask.FilePath))
                {
                    return;
                }

                // The target folder is rebuilt from FilePath on every call, so moving or renaming
                // the task file changes where later images go. A "Snap Images" folder beside the
                // first folder whose name starts with "Task" repeats the rest of the path, so
                // "X\Tasks\a.task" saves into "X\Snap Images\Tasks\a.task".
                string strPath = objTask.FilePath;
                // IndexOf is case-sensitive and takes the first occurrence anywhere in the path,
                // including inside a longer name. If "Task" is absent it returns -1, Substring
                // throws ArgumentOutOfRangeException, and the catch logs it without saving
                // anything.
                strPath = strPath.Substring(0, strPath.IndexOf("Task"));
                strPath += "Snap Images" + Path.DirectorySeparatorChar;
                strPath += objTask.FilePath.Substring(objTask.FilePath.IndexOf("Task"));

                // CreateDirectory also builds any missing parent folders, so the whole mirrored
                // path appears in one call.
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                foreach (ICommand objCmd in objTask.Commands)
                {
                    if (objCmd.AllowSnap && objCmd.Parameters != null)
                    {
                        foreach (IParameter p in objCmd.Parameters)
                        {
                            // Both the parameter name and the BaseValue type name must equal fixed
                            // strings. A command with several such parameters is processed once
                            // per match.
                            if (p.Name.Equals(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x3b5, 0x3b5, 0x341, 0x3df, 0x3b5, 0x3c1, 0x313 }))) && p.BaseValue.Type.ToString().Equals(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x343, 0x337, 0x329, 0x329, 0x33f, 0x339, 0x30b }))))
                            {
                                // For commands whose Group contains either of two markers, the
                                // file name comes from a separate named parameter instead of the
                                // matched one. The string cast throws if that parameter holds
                                // another type, and the catch then ends the whole run.
                                if (objCmd.Group.Contains(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x393, 0x329, 0x357, 0x33f, 0x337, 0x329 }))) || objCmd.Group.Contains(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x2f3, 0x333, 0x34d, 0x33f, 0x337, 0x329, 0x2e3, 0x34d, 0x339, 0x32b }))))
                                {
                                    strImageName = (string)objCmd.GetParameter(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x3b3, 0x341, 0x32d, 0x339, 0x357, 0x33d, 0x337, 0x33f, 0x337, 0x329, 0x2fb, 0x343, 0x357, 0x3cb, 0x3b9, 0x34b, 0x353, 0x381, 0x37f, 0x36b })));
                                }
                                else
                                {
                                    // Otherwise the matched parameter's own value is the file
                                    // name.
                                    strImageName = (string)objCmd.GetParameter(p.Name);
                                }
                                // A null or empty name skips this parameter without error.
                                if (!string.IsNullOrEmpty(strImageName))
                                {
                                    // One leading fixed character is stripped, once, before the
                                    // name is combined with the folder path.
                                    if (strImageName.StartsWith(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x339 }))))
                                    {
                                        strImageName = strImageName.Substring(1);
                                    }
                                    // Existing files are never overwritten, so a changed image
                                    // saved under an unchanged name keeps the old file on disk.
                                    if (!File.Exists(Path.Combine(strPath, strImageName)))
                                    {
                                        System.Drawing.Image img = null;

                                        // This Group test is independent of the earlier one. Some
                                        // groups read the image from another named parameter,
                                        // others from the matched one, both passing true as the
                                        // second GetParameter argument. The name and the image can
                                        // therefore come from different parameters.
                                        if (objCmd.Group.Contains(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x34f, 0x339, 0x33b, 0x33f, 0x337, 0x329 }))) || objCmd.Group.Contains(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x315, 0x34d, 0x339, 0x32b, 0x2e3, 0x34d, 0x339, 0x32b }))))
                                        {
                                            img = objCmd.GetParameter(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x361, 0x341, 0x32d, 0x339, 0x357, 0x33d, 0x337, 0x33f, 0x337, 0x329 })), true) as System.Drawing.Image;
                                        }
                                        else
                                        {
                                            // The as-cast yields null for non-Image values, and a
                                            // null image is skipped silently.
                                            img = objCmd.GetParameter(p.Name, true) as System.Drawing.Image;
                                        }
                                        if (img != null)
                                        {
                                            // Always encoded as JPEG whatever extension the name
                                            // carries.
                                            img.Save(Path.Combine(strPath, strImageName), System.Drawing.Imaging.ImageFormat.Jpeg);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception err)
            {
                // Logged under the Controller module with an empty detail string, unlike the
                // Viewer-module logs elsewhere here.
                Automation.Common.Log.Write(Log.Modules.Controller, Log.LogTypes.Error, Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x359, 0x34b, 0x33d, 0x33f, 0x311, 0x375, 0x0, 0x325, 0x36f, 0x341, 0x35f, 0x33f, 0x33d, 0x325, 0x0, 0x341, 0x337, 0x330, 0x322, 0x0, 0x349, 0x34d, 0x325, 0x327, 0x0, 0x353, 0x34b, 0x33d, 0x35d, 0x34d, 0x35d })), string.Empty, err);
            }
        }

        /// <summary>
        /// Builds one LogXml entry and writes it. The timestamp is set first, then the subcategory
        /// (Modified or Created), the file name from FullPath, and the file type from its
        /// extension. The description is type text, then the created/modified text, then a comma
        /// text, then the file name. A failure anywhere is logged under Viewer and nothing is
        /// written.
        /// </summary>
        public void SetValuesToWriteSysLog(string FullPath, string Desc, bool IsModified)
        {
            try
            {
                Automation.Common.SystemLog.LogXml objLog = new Automation.Common.SystemLog.LogXml();
                string strDescription = string.Empty;

                objLog.SetDateTime();

                if (IsModified)
                {
                    objLog.SysLogSubC = Convert.ToInt32(Automation.Common.SystemLog.SysLogSubCat.Modified);
                }
                else
                {
                    objLog.SysLogSubC = Convert.ToInt32(Automation.Common.SystemLog.SysLogSubCat.Created);
                }

                // SetFileNameAndPath runs before FileRelPath is read on the next line. The
                // extension is trimmed and lower-cased, so ".TASK " and ".task" map to the same
                // type text.
                string strFileName = objLog.SetFileNameAndPath(FullPath, string.Empty);
                string strMainTypeOfFile = objLog.SetSysLogMainType(Path.GetExtension(objLog.FileRelPath).Trim().ToLower());

                if (IsModified)
                {
                    // Concatenated with no separators added here, so any spacing must come from
                    // ModifyC and CommaC themselves.
                    strDescription = strMainTypeOfFile + objLog.ModifyC + objLog.CommaC + strFileName;
                }
                else
                {
                    strDescription = strMainTypeOfFile + objLog.CreatedC + objLog.CommaC + strFileName;
                }

                objLog.Description = strDescription;

                objLog.WriteToSystemLog();
            }
            catch (Exception err)
            {
                Automation.Common.Log.Write(Log.Modules.Viewer, Log.LogTypes.Error, Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x3bd, 0x34f, 0x32b, 0x35f, 0x375, 0x0, 0x33b, 0x341, 0x355, 0x36f, 0x341, 0x35f, 0x33f, 0x33d, 0x325, 0x0, 0x349, 0x341, 0x328, 0x337, 0x35f, 0x325 })), string.Empty, err);
            }
        }

        /// <summary>
        /// Ignored in Visualize mode. The -1 index is passed through to NormalView unchanged.
        /// </summary>
        public void AddCommand(string grp, string name, string additionalData)
        {
            if (!IsVisualize )
                NormalView.AddCommand(grp, name, -1, additionalData);
        }

        /// <summary>
        /// Does nothing when ExpertView is null; otherwise focuses the active editor whether or not
        /// the expert view is visible.
        /// </summary>
        public void ActivateViewer()
        {
            if (ExpertView == null)
            {
                return;
            }
            ExpertView.ActiveExpertAreaControl.GetEditor().FocusEditor();
        }

        /// <summary>
        /// Each menu opens just below ToolButton7, at X = Left and Y = Top + Height; for example,
        /// Top 4 and Height 24 place it at Y 28. NormalView's menu is shown when it is visible,
        /// ExpertView's otherwise, and contextMenu in Visualize mode.
        /// </summary>
        private void OnMenuButtonClick(object sender, EventArgs e)
        {
            if (IsVisualize == false)
            {
                if (NormalView.Visible)
                {
                    NormalView.ContextMenuStrip.Show(this, new Point(ToolButton7.Left, ToolButton7.Top + ToolButton7.Height));
                }
                else
                {
                    ExpertView.ExpertContextMenu.Show(this, new Point(ToolButton7.Left, ToolButton7.Top + ToolButton7.Height));
                }               
            }
            else
            {
                contextMenu.Show(this, new Point(ToolButton7.Left, ToolButton7.Top + ToolButton7.Height));
            }            
        }

        /// <summary>
        /// NormalView edits with index -1. The expert path calls the editor's click handler
        /// directly with null sender and arguments. Neither path checks IsVisualize.
        /// </summary>
        private void OnEditButtonClick(object sender, EventArgs e)
        {
            if (NormalView.Visible)
            {
                NormalView.EditCommand(-1);               
            }
            else if (ExpertView.Visible)
            {
                ExpertView.ActiveExpertAreaControl.GetEditor().OnEditCommandClick(null, null);
            }
        }

        /// <summary>
        /// Selects the given command without select-all, then opens it for editing. Nothing happens
        /// unless NormalView is visible.
        /// </summary>
        public void EditErrorHandler(int index)
        {
            if (NormalView.Visible)
            {
                NormalView.SelectCommand(index, false);
                NormalView.EditCommand(index);
            }
        }

        /// <summary>
        /// Forwards to NormalView regardless of which view is visible.
        /// </summary>
        public void SelectErrorHandler(int index, bool selectAll)
        {
            NormalView.SelectCommand(index, selectAll);
        }


        private void OnDeleteButtonClick(object sender, EventArgs e)
        {
            DeleteCommand();
        }

        /// <summary>
        /// Does nothing in Visualize mode, or when NormalView is hidden and ExpertView is null.
        /// </summary>
        public void DeleteCommand()
        {
            if (IsVisualize == false)
            {
                if (NormalView.Visible)
                {
                    NormalView.DeleteCommands();
                }
                else
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    ExpertView.Delete();
                }
            }
        }

        private void OnCopyButtonClick(object sender, EventArgs e)
        {
            CopyCommand();
        }

        /// <summary>
        /// hasCopiedCommand is set after either branch, including the IsVisualize case.
        /// EnableDisablePasteButton then sees it and turns paste on.
        /// </summary>
        public void CopyCommand()
        {
            if (IsVisualize == false)
            {
                if (NormalView.Visible)
                {
                    NormalView.CopyCommands();
                }
                else
                {
                    ExpertView.Copy();
                }               
            }

            hasCopiedCommand = true;
            EnableDisablePasteButton();
        }

        private void OnPasteButtonClick(object sender, EventArgs e)
        {
            PasteCommand();
        }

        /// <summary>
        /// Mirrors DeleteCommand: no action in Visualize mode or without an ExpertView.
        /// </summary>
        public void PasteCommand()
        {
            if (IsVisualize == false)
            {
                if (NormalView.Visible)
                {
                    NormalView.PasteCommands();
                }
                else
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    ExpertView.Paste();
                }
            }
        }

        /// <summary>
        /// NormalView takes the line when visible. Otherwise, outside Visualize mode, ExpertView is
        /// made writable when NormalView reports debugging started, then marks the line.
        /// </summary>
        public void RefreshDebugLine(int line)
        {
            if (NormalView.Visible)
            {
                NormalView.RefreshDebugLine(line);
            }
            else
            {
                if (IsVisualize == false)
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    if (ExpertView != null)
                    {
                        if (NormalView.IsDebugStarted)
                        {
                            ExpertView.IsReadOnly = false;
                        }

                        ExpertView.DebugLineIndicate(line);

                    }
                }
            }
        }

        /// <summary>
        /// This handler and the next two return focus to thumbnailPanel after mouse-down, click or
        /// scroll, so key input goes to that panel.
        /// </summary>
        private void OnFilmStripMouseDown(object sender, MouseEventArgs e)
        {
            thumbnailPanel.Focus();
        }

        private void OnFocusPanelClick(object sender, EventArgs e)
        {
            thumbnailPanel.Focus();
        }

        private void OnFilmStripScroll(object sender, ScrollEventArgs e)
        {
            thumbnailPanel.Focus();
        }

        /// <summary>
        /// Delegates straight to NormalView without a visibility or mode check.
        /// </summary>
        public void DuplicateCommand()
        {
            NormalView.HandleDuplicateAction();
        }

        public void DisplaySnapViewImage(bool visible)
        {
            NormalView.DisplaySnapViewImage(visible);
        }

        /// <summary>
        /// Snap points use ToggleExpertPoint(true); ToggleBreakPoint below uses false for the same
        /// expert path.
        /// </summary>
        public void ToggleSnapPoint()
        {
            if (NormalView.Visible)
            {
                NormalView.StartDebugInSnapPoint();
            }
            else
            {
                if (IsVisualize == false)
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    ToggleExpertPoint(true);
                }
            }

        }

        public void ToggleBreakPoint()
        {
            if (NormalView.Visible)
            {
                NormalView.ToggleBreakpoint();
            }
            else
            {
                if (IsVisualize == false)
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    ToggleExpertPoint(false);
                }
            }
        }

        /// <summary>
        /// Picks the view by IsExpert rather than by visibility, unlike most methods here.
        /// </summary>
        public void RunFromThisStep()
        {
            if (IsVisualize == false)
            {
                if (IsExpert)
                {
                    ExpertView.ActiveExpertAreaControl.GetEditor().RaiseCommandActivated();
                }
                else
                {
                    NormalView.RaiseRunFromStepEvent();
                }
            }
        }

        /// <summary>
        /// The expert editor redraws its debug markers using NormalView's IsDebugEnabled flag, so
        /// both views share one debug setting.
        /// </summary>
        public void RefreshList()
        {
            if (NormalView.Visible)
            {
                NormalView.RefreshView();
            }
            else
            {
                if (this.ExpertView != null)
                {
                    if (this.ExpertView.Visible == true)
                    {
                        this.ExpertView.ActiveExpertAreaControl.GetEditor().RefreshDebugMarkers(NormalView.IsDebugEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Sets task buttons from enable, forced to false when a task exists with zero commands and
        /// NormalView exists. In Visualize mode ToolButton3, 4 and 5 are off regardless. Undo/redo
        /// are rechecked afterwards, and the disableDebugging delegate receives the final value.
        /// All exceptions are swallowed, so a failure midway leaves buttons partly updated.
        /// </summary>
        public void EnableDisableTaskButtons(bool enable)
        {
            try
            {
                // Example: a task with 0 commands and enable = true disables every button set
                // below.
                if (Task != null && Task.Commands.Count < 1 && NormalView != null)
                {
                    enable = false;
                }

                ToolButton7.Enabled = enable;
                ToolButton7.ButtonEnabled = enable;

                if (IsVisualize)
                {
                    ToolButton3.Enabled = false;
                    ToolButton5.Enabled = false;
                    ToolButton4.Enabled = false;

                    ToolButton3.ButtonEnabled = false;
                    ToolButton5.ButtonEnabled = false;
                    ToolButton4.ButtonEnabled = false;
                }
                else
                {
                    ToolButton3.Enabled = enable;
                    ToolButton5.Enabled = enable;
                    ToolButton4.Enabled = enable;

                    ToolButton3.ButtonEnabled = enable;
                    ToolButton5.ButtonEnabled = enable;
                    ToolButton4.ButtonEnabled = enable;
                }
                // Both checks may set ToolButton7 enabled again even when enable was false, so
                // these calls must stay after the assignments above.
                EnableDisableUndoRedo(true);
                EnableDisableUndoRedo(false);

                // A null delegate means no listener; the callback sees the adjusted enable, not
                // the argument as passed.
                if (disableDebugging != null)
                {
                    disableDebugging(enable);

                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns whether paste ends up enabled. Paste is disabled only when this viewer has not
        /// copied and NormalView's buffer is null; then ToolButton7's ButtonEnabled also goes off
        /// if the task has no commands. Otherwise ToolButton6 and ToolButton7's ButtonEnabled are
        /// turned on. ToolButton7.Enabled is never changed here.
        /// </summary>
        public bool EnableDisablePasteButton()
        {
            if (!hasCopiedCommand)
			{
                if (NormalView.CheckIfBufferIsNull())
                {
                    ToolButton6.Enabled = false;
                    ToolButton6.ButtonEnabled = false;
                    if (Task != null && Task.Commands.Count < 1)
                    {
                        ToolButton7.ButtonEnabled = false;
                    }
                     
                    return false;
                }
            }
			
            ToolButton6.Enabled = true;
            ToolButton6.ButtonEnabled = true;
            ToolButton7.ButtonEnabled = true;
            
            return true;
        }

        /// <summary>
        /// Product IEI with certificate IEI clears both flags. Product IEI with certificate ARIUN
        /// or TUN clears hasExpertLicense and sets egM4Bllnol. Product ARIUN or TUN sets both. Any
        /// other product or certificate leaves both fields unchanged.
        /// </summary>
        private void ApplyLicenseRestrictions()
        {
            switch (Automation.Common.Routines.GetProductType())
            {
                case Automation.Common.Routines.ProductTypes.IEI:
                {
						switch (Automation.Common.Routines.GetCertificateType())
						{
							case Automation.Common.Routines.CertificateTypes.IEI:
							{
								hasExpertLicense = false;
								egM4Bllnol = false;
							}
							break;
						case Automation.Common.Routines.CertificateTypes.ARIUN:
						case Automation.Common.Routines.CertificateTypes.TUN:
                    {
								hasExpertLicense = false;
								egM4Bllnol = true;
                    }
                    break;
                }
						break;
                }
                case Automation.Common.Routines.ProductTypes.ARIUN:
                case Automation.Common.Routines.ProductTypes.TUN:
                {
                    hasExpertLicense = true;
                    egM4Bllnol = true;
                }
                break;
            }
        }

        /// <summary>
        /// Sets NormalView's watch flag before showing or hiding the watch panel.
        /// </summary>
        public void EnableDisableVarWatch(bool flgVarWatch)
        {
            NormalView.EnableVarWatch = flgVarWatch;
            ShowVariableWatch(flgVarWatch);
        }

        /// <summary>
        /// The NormalView and watch settings always apply. ExpertView's debug mode is set only for
        /// ARIUN or TUN products with an ExpertView present, and the early return skips nothing
        /// else.
        /// </summary>
        public void EnableDisableDebug(bool flgToggleDebugmode)
        {
            IsDebugEnabled = flgToggleDebugmode;
            NormalView.IsDebugEnabled = flgToggleDebugmode;
            ShowVariableWatch(flgToggleDebugmode);
            NormalView.EnableVarWatch = flgToggleDebugmode;

            if (productType == Automation.Common.Routines.ProductTypes.ARIUN || productType == Automation.Common.Routines.ProductTypes.TUN)
            {
                if (ExpertView == null)
                {
                    return;
                }
                this.ExpertView.SetDebugMode = flgToggleDebugmode;
            }
        }
		
        /// <summary>
        /// NormalView shows breakpoints and ExpertView shows its snap bar under the same flag;
        /// ExpertView is skipped when null.
        /// </summary>
        public void EnableDisableBreakPoints(bool flgToggleBreakPoint)
        {
            NormalView.IsShowBreakPoints = flgToggleBreakPoint;
            if (ExpertView != null) ExpertView.IsSnapBarVisible = flgToggleBreakPoint;

        }
		
		public void EnableDisableHookScript(bool flgHookScript)
        {
            NormalView.IsHookScriptEnabled = flgHookScript;
        }

        /// <summary>
        /// An empty name, or one whose lower-cased form equals a fixed string, passes false to
        /// nonCbsCommandHandlers; any other name passes true. Exceptions, including from a null
        /// delegate, are swallowed.
        /// </summary>
        private void UpdateNonCbsVisibility(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName) || fileName.ToLower().Equals(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x36b, 0x347, 0x327, 0x330, 0x36d })))
                {
                    nonCbsCommandHandlers(false);
                }
                else
                {
                    nonCbsCommandHandlers(true);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// RefreshView follows so the new highlight state is drawn at once. Errors are swallowed.
        /// </summary>
        public void HighlightNonCBSCommand(bool highlight)
        {
            try
            {
                NormalView.HightlightNonCBSCommands = highlight;
                NormalView.RefreshView();
            }
            catch
            { }
        }

        /// <summary>
        /// Outside Visualize mode, NormalView handles undo/redo when visible and ExpertView
        /// otherwise. In Visualize mode ExpertView always handles it. A null ExpertView means no
        /// action.
        /// </summary>
        public void HandleUndoRedoAction(bool isUndo)
        {
            if (IsVisualize == false)
            {
                if (NormalView.Visible)
                {
                    NormalView.HandleUndoRedoActionsMenu(isUndo);
                }
                else
                {
                    if (ExpertView == null)
                    {
                        return;
                    }
                    if (isUndo)
                    {
                        ExpertView.Undo();
                    }
                    else
                    {
                        ExpertView.Redo();
                    }
                }
            }
            else
            {
                if (ExpertView == null)
                {
                    return;
                }
                if (isUndo)
                {
                    ExpertView.Undo();
                }
                else
                {
                    ExpertView.Redo();
                }
            }
        }

        /// <summary>
        /// Returns false without touching any control in Visualize mode. Otherwise it checks
        /// NormalView first (available and visible), then ExpertView (present, available and
        /// visible), enabling the matching undo or redo button and ToolButton7. Returns true only
        /// when one of them can act. When neither can, only the undo or redo button is disabled;
        /// ToolButton7 keeps its state.
        /// </summary>
        public bool EnableDisableUndoRedo(bool isUndo)
        {
            if (IsVisualize)
            {
                return false;
            }

            if (isUndo)
            {
                // For undo, ToolButton1 and a named entry in the expert editor's context menu
                // follow availability.
                if (NormalView.CanUndo && NormalView.Visible)
                {
                    ToolButton1.Enabled = true;
                    ToolButton1.ButtonEnabled = true;
                    ToolButton7.Enabled = true;
                    ToolButton7.ButtonEnabled = true;

                    return NormalView.CanUndo;
                }
                else if (ExpertView != null && ExpertView.EnableUndo && ExpertView.Visible)
                {
                    ToolButton1.Enabled = true;
                    ToolButton1.ButtonEnabled = true;
                    ToolButton7.Enabled = true;
                    ToolButton7.ButtonEnabled = true;

                    if (ExpertView != null)
                    {
                        ExpertView.ActiveExpertAreaControl.GetEditor().GetContextMenu().MenuItems[Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x3a9, 0x351, 0x37d, 0x343, 0x349, 0x34f, 0x32d, 0x375, 0x397, 0x36d, 0x335, 0x349, 0x339, 0x35b, 0x375, 0x333, 0x341, 0x36d, 0x311, 0x329 }))].Enabled = true;
                    }
                    return ExpertView.EnableUndo;
                }
                else
                {
                    ToolButton1.Enabled = false;
                    ToolButton1.ButtonEnabled = false;
                    if (ExpertView != null)
                    {
                        ExpertView.ActiveExpertAreaControl.GetEditor().GetContextMenu().MenuItems[Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x379, 0x351, 0x37d, 0x343, 0x349, 0x34f, 0x32d, 0x375, 0x33b, 0x34d, 0x33f, 0x337, 0x31f, 0x375, 0x333, 0x341, 0x36d, 0x311, 0x329 }))].Enabled = false;
                    }
                }
            }
            else
            {
                // Redo mirrors the undo branch with ToolButton2 and a different context-menu
                // entry.
                if (NormalView.CanRedo && NormalView.Visible)
                {
                    ToolButton2.Enabled = true;
                    ToolButton2.ButtonEnabled = true;
                    ToolButton7.Enabled = true;
                    ToolButton7.ButtonEnabled = true;

                    return NormalView.CanRedo;
                }
                else if (ExpertView != null && ExpertView.EnableRedo && ExpertView.Visible)
                {
                    ToolButton2.Enabled = true;
                    ToolButton2.ButtonEnabled = true;
                    ToolButton7.Enabled = true;
                    ToolButton7.ButtonEnabled = true;

                    ExpertView.ActiveExpertAreaControl.GetEditor().GetContextMenu().MenuItems[Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x387, 0x351, 0x37d, 0x343, 0x349, 0x34f, 0x32d, 0x393, 0x33d, 0x341, 0x33f, 0x2f7, 0x333, 0x341, 0x36d, 0x311, 0x329 }))].Enabled = false;

                    return ExpertView.EnableRedo;
                }
                else
                {
                    ToolButton2.Enabled = false;
                    ToolButton2.ButtonEnabled = false;

					if(ExpertView != null)
					{
                    ExpertView.ActiveExpertAreaControl.GetEditor().GetContextMenu().MenuItems[Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x373, 0x351, 0x37d, 0x343, 0x349, 0x34f, 0x32d, 0x393, 0x33d, 0x341, 0x33f, 0x2f7, 0x333, 0x341, 0x36d, 0x311, 0x329 }))].Enabled = false;
					}
                }
            }

            return false;
        }

        /// <summary>
        /// Starting debug unlocks NormalView's variable-manager menu items and makes ExpertView
        /// editable. Stopping locks them and makes ExpertView read-only. The filter panel receives
        /// the same flag.
        /// </summary>
        public void EnableDisableNormalView(bool debugStarted)
        {
            NormalView.IsDebugStarted = debugStarted;
            NormalView.enableDisableFilterPanel(debugStarted);
            if (debugStarted)
            {
                NormalView.LockVarManagerMenuItems = false;
            }
            else
            {
                NormalView.LockVarManagerMenuItems = true;
            }
            if (ExpertView != null) ExpertView.IsReadOnly = !debugStarted;
        }

        /// <summary>
        /// Walks the controls of Parent.Parent as forms and each form's controls as TaskViewers,
        /// comparing FilePath with ordinal, case-sensitive ==. Any viewer in that tree counts as a
        /// match, including this one if present. A child that is not a TaskViewer throws
        /// InvalidCastException, which is logged and returns false.
        /// </summary>
        private bool IsTaskOpenInOtherViewer(string strFilePath)
        {
            try
            {
                if (Parent != null && Parent.Parent != null)
                {
                    foreach (Form objTaskManager in Parent.Parent.Controls)
                    {
                        foreach (Control tabPage in objTaskManager.Controls)
                        {
                            TaskViewer view = (TaskViewer)tabPage;

                            if (strFilePath == view.Task.FilePath)
                            {
                                return true;
                                
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Automation.Common.Log.Write(Log.Modules.Viewer, Log.LogTypes.Error, "Check If Already Opened", string.Empty, err);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Sets the view tabs picture and the toolbar state for the selected tab. Any failure is logged and
        /// leaves the controls partly updated.
        /// </summary>
        private void ApplyTabPage(TabPageName pgName)
        {
            Image img = null;
            try
            {
                switch (pgName)
                {
                    case TabPageName.tpNormal:
                        {
                            img = Automation.Common.Routines.GetImage(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x2f3, 0x335, 0x339, 0x357, 0x33f, 0x337, 0x329, 0x2fb, 0x34d, 0x339, 0x32b, 0x33b })));
                            ViewTabsPictureBox.Image = img;

                            // Task buttons are set first; paste then follows NormalView's buffer
                            // alone, overriding what EnableDisablePasteButton may have set.
                            EnableDisableTaskButtons(true);

                            if (NormalView != null && NormalView.CheckIfBufferIsNull())
                            {
                                ToolButton6.Enabled = false;
                                ToolButton6.ButtonEnabled = false;
                            }
                            else
                            {
                                ToolButton6.Enabled = true;
                                ToolButton6.ButtonEnabled = true;
                            }

                        }
                        break;
                    case TabPageName.tpExpert:
                        {
                            img = Automation.Common.Routines.GetImage(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x307, 0x327, 0x33b, 0x357, 0x375, 0x380, 0x30f, 0x33f, 0x337, 0x34f, 0x332, 0x327, 0x325, 0x375, 0x304, 0x33b, 0x330, 0x324, 0x315, 0x334, 0x325 })));
                            ViewTabsPictureBox.Image = img;

                            EnableDisableTaskButtons(true);

                            // Paste is disabled only when ExpertView exists, NormalView's buffer
                            // is null and the clipboard has no text. It is enabled when the task
                            // has commands. Otherwise, for example with a null ExpertView and an
                            // empty task, the button keeps its previous state.
                            if (ExpertView != null && NormalView.CheckIfBufferIsNull() && !Clipboard.ContainsText())
                            {
                                ToolButton6.Enabled = false;
                                ToolButton6.ButtonEnabled = false;
                            }
                            else if (Task.Commands.Count != 0)
                            {
                                ToolButton6.Enabled = true;
                                ToolButton6.ButtonEnabled = true;
                            }
                        }
                        break;
                    case TabPageName.tpVisualize:
                        {
                            img = Automation.Common.Routines.GetImage(Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x34b, 0x33d, 0x33f, 0x32f, 0x33f, 0x314, 0x341, 0x35f, 0x33f, 0x33d, 0x355, 0x32b, 0x325, 0x36b })));
                            ViewTabsPictureBox.Image = img;

                            // Task buttons are turned off, then ToolButton7 is re-enabled so its
                            // menu, which shows contextMenu in this mode, stays reachable.
                            EnableDisableTaskButtons(false);

                            ToolButton7.Enabled = true;
                            ToolButton7.ButtonEnabled = true;
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                Automation.Common.Log.Write(Log.Modules.Viewer, Log.LogTypes.Error, Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x31d, 0x37f, 0x33b, 0x361, 0x38d, 0x0, 0x2f3, 0x335, 0x339, 0x357, 0x33f, 0x337, 0x329, 0x2fb, 0x34d, 0x339, 0x32b, 0x33b })), string.Empty, err);
            }
        }

        /// <summary>
        /// Tag text is split on '|' and shown only when it yields exactly two parts. For example,
        /// "a|b" fills both labels, while "a|b|c" or text without a bar leaves them unchanged. A
        /// null Tag keeps the two-slot array of nulls, so each label shows just its prefix. The
        /// item is then highlighted with the same color the selection methods use.
        /// </summary>
        private void OnFilmStripItemEnter(object sender, EventArgs e)
        {
            FilmStripItemControl fc = sender as FilmStripItemControl;
            previewPictureBox.BackgroundImage = fc.VisualizeImage;
            string[] comments = new string[2];
            if (fc.Tag != null)
            {    
                comments  = fc.Tag.ToString().Split('|');
            }
            if(comments.Length == 2)
            {
                commentLabel.Text = Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x30b, 0x357, 0x329, 0x32d, 0x375, 0x33b, 0x34f, 0x325, 0x365 })) + comments[0];
                descriptionLabel.Text = Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x345, 0x330, 0x37f, 0x375, 0x329, 0x32d, 0x33d, 0x341, 0x33f, 0x323 })) + comments[1];
            }
            fc.BackColor = Color.FromArgb(210, 210, 190);
        }

        /// <summary>
        /// Restores white, undoing the highlight set on enter.
        /// </summary>
        private void OnFilmStripItemLeave(object sender, EventArgs e)
        {
            FilmStripItemControl fc = sender as FilmStripItemControl;
            fc.BackColor = Color.White;
        }

        /// <summary>
        /// Same two-part parsing as the enter handler but with different label prefixes, and the
        /// item's color is left alone.
        /// </summary>
        private void UpdateFilmStripItemInfo(object sender, EventArgs e)
        {
            FilmStripItemControl fc = sender as FilmStripItemControl;
            previewPictureBox.BackgroundImage = fc.VisualizeImage;
            string[] comments = new string[2];
            if (fc.Tag != null)
            {
                comments = fc.Tag.ToString().Split('|');
            }
            if (comments.Length == 2)
            {
                commentLabel.Text = Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x30b, 0x357, 0x329, 0x32d, 0x375, 0x3bb, 0x349, 0x33d, 0x337, 0x315 })) + comments[0];
                descriptionLabel.Text = Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x345, 0x330, 0x37f, 0x375, 0x331, 0x33f, 0x345, 0x35b, 0x34d, 0x361, 0x357, 0x337, 0x353, 0x337, 0x333 })) + comments[1];
            }
        }

        private void OnPreviewPictureClick(object sender, EventArgs e)
        {
            PictureBox pbx = sender as PictureBox;
            pbx.Parent.Focus();
        }

        private void OnDescriptionLabelClick(object sender, EventArgs e)
        {
            Label lbl = sender as Label;
            lbl.Parent.Focus();
        }

        /// <summary>
        /// Finds the position of the item whose VisualizeImage is the preview's current
        /// BackgroundImage, by reference, and selects the one before it. Example: a match at 3
        /// selects 2, and a match at 0 stays on 0. With 5 items and no match, index ends at 5 and
        /// item 4 is selected. An empty strip or a non-item child throws, which is logged.
        /// </summary>
        private void SelectPreviousFilmStripItem(object sender, EventArgs e)
        {
            try
            {
                int index = 0;
                FilmStripItemControl tmp;

                foreach (Control c in filmStripFlow.Controls)
                {
                    tmp = c as FilmStripItemControl;

                    if (previewPictureBox.BackgroundImage == tmp.VisualizeImage)
                    { break; }

                    index++;

                }

                if (index != 0)
                {
                    filmStripFlow.Controls[index - 1].Select();
                    filmStripFlow.Controls[index - 1].BackColor = Color.FromArgb(210, 210, 190);
                }
                else
                {
                    filmStripFlow.Controls[0].Select();
                    filmStripFlow.Controls[0].BackColor = Color.FromArgb(210, 210, 190);
                }
            }
            catch (Exception err)
            {
                Automation.Common.Log.Write(Log.Modules.Viewer, Log.LogTypes.Error, Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x2ff, 0x375, 0x331, 0x325, 0x32b, 0x369, 0x33f, 0x337, 0x325, 0x32f, 0x32b, 0x2fb, 0x369, 0x33f, 0x337, 0x325, 0x32f, 0x32b })), string.Empty, err);
            }
        }

        /// <summary>
        /// Same search, stepping forward. With 5 items, a match at 2 selects 3, and a match at 4
        /// stays on 4. No match gives index 5, which fails the bound, so the last item is selected.
        /// </summary>
        private void SelectNextFilmStripItem(object sender, EventArgs e)
        {
            try
            {
                int index = 0;
                FilmStripItemControl tmp;

                foreach (Control c in filmStripFlow.Controls)
                {
                    tmp = c as FilmStripItemControl;

                    if (previewPictureBox.BackgroundImage == tmp.VisualizeImage)
                    { break; }

                    index++;

                }

                if (index < filmStripFlow.Controls.Count - 1)
                {
                    filmStripFlow.Controls[index + 1].Select();
                    filmStripFlow.Controls[index + 1].BackColor = Color.FromArgb(210, 210, 190);
                }
                else
                {
                    filmStripFlow.Controls[filmStripFlow.Controls.Count - 1].Select();
                    filmStripFlow.Controls[filmStripFlow.Controls.Count - 1].BackColor = Color.FromArgb(210, 210, 190);
                }
            }
            catch (Exception err)
            {
                Automation.Common.Log.Write(Log.Modules.Viewer, Log.LogTypes.Error, Convert.ToString(EncryptionRoutine.GetStringFromEncArray(new uint[] { 0x329, 0x323, 0x363, 0x325, 0x337, 0x30d, 0x33f, 0x337, 0x325, 0x32f, 0x32b, 0x2fb, 0x369, 0x33f, 0x337, 0x325, 0x32f, 0x32b })), string.Empty, err);
            }
        }

        /// <summary>
        /// Only at width 452 is the picture re-centered, at X = panel width / 2 - 225; a panel 800
        /// wide gives X 175. The height is always set to the panel height minus 10.
        /// </summary>
        private void OnPreviewSizeChanged(object sender, EventArgs e)
        {
            Point pt;
            if (previewPictureBox.Width == 452)
            {
                pt = new Point(previewPanel.Width / 2 - 225, previewPictureBox.Location.Y);
                previewPictureBox.Location = pt;
            }
            Size sz = new Size(previewPictureBox.Width, previewPanel.Height - 10);
            previewPictureBox.Size = sz;
        }

        /// <summary>
        /// Keeps the splitter the same width as the film strip.
        /// </summary>
        private void OnFilmStripResize(object sender, EventArgs e)
        {
            filmStripSplitter.Width = filmStripFlow.Width;
        }

        /// <summary>
        /// Grows the picture by 100 only while the result stays narrower than the panel, and moves
        /// it 50 left so its center stays put. Example: in a 700-wide panel, width 452 at X 125
        /// becomes 552 at X 75.
        /// </summary>
        private void pbxBigger_Click(object sender, EventArgs e)
        {
                        
            if (previewPictureBox.Width + 100 < previewPanel.Width)
            {
                previewPictureBox.Width = previewPictureBox.Width + 100;
                Point location = previewPictureBox.Location;
                Point pt = new Point(location.X - 50, previewPictureBox.Location.Y);
                previewPictureBox.Location = pt;
            }
        }
    }
}

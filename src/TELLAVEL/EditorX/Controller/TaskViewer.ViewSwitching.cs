/*
 * Switches the task viewer between its normal, expert and visualize views, restores the saved
 * position of the draggable panel, and subscribes this control's handlers to events of the expert
 * view and its active editor. Both RestorePanelPosition and RegisterEVEvents return at once when
 * SecurityConstants.CC_MASTERAPP converts to 1. The switch to the normal or visualize view is
 * refused while a debug session runs in the normal view, or while expert mode is on and the expert
 * view reports invalid syntax. Most methods catch exceptions and either log them or drop them
 * silently.
 */
using System;
using System.Windows.Forms;
using Automation.Common;
using Automation.Common.Configuration;
using Automation.Common.Configuration.Users;
using frmLoading = TELLAVEL.EditorX.Controller.frmLoadingController;
using System.Xml.Serialization;
using ExpertEditor;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using Automation.Common.Users;
using System.Data;
using TA.Ax.Global.Security;
using TELLAVEL.EditorX.Resources;

namespace TELLAVEL.EditorX.Controller
{
    public partial class TaskViewer : UserControl
    {
        /// <summary>
        /// Reads the saved top and left offsets from the IDE user configuration, passing the
        /// default constants for use when nothing is stored, and places the draggable panel at
        /// them.
        /// </summary>
        private void RestorePanelPosition()
        {
            if (Convert.ToInt32(SecurityConstants.CC_MASTERAPP) == 1)
            {
                return;
            }
            try
            {
                string top = UserConfiguration.GetValue(ProductComponents.IDE, TaskViewerConstants.EXPERT_FORM_TOP,
                    TaskViewerConstants.Y_KEY, Convert.ToString(TaskViewerConstants.Y_VALUE));
                string left = UserConfiguration.GetValue(ProductComponents.IDE, TaskViewerConstants.EXPERT_FORM_LEFT,
                    TaskViewerConstants.X_KEY, Convert.ToString(TaskViewerConstants.X_VALUE));

                int iTop = 0;
                int iLeft = 0;

                // An empty value skips parsing, so that coordinate stays 0.
                if (!String.IsNullOrEmpty(top))
                {
                    // TryParse sets the out value to 0 on failure, so a stored "abc" places the
                    // panel at 0 on that axis.
                    int.TryParse(top, out iTop);
                }

                if (!String.IsNullOrEmpty(left))
                {
                    int.TryParse(left, out iLeft);
                }

                // If either offset is negative, both stored keys are rewritten with the default
                // values so the next load reads them; for example, a stored top of "-20" resets
                // top and left alike.
                if (iTop < 0 || iLeft < 0)
                {
                    UserConfiguration.SetValue(ProductComponents.IDE, TaskViewerConstants.EXPERT_FORM_TOP, 
                        TaskViewerConstants.Y_KEY, Convert.ToString(TaskViewerConstants.Y_VALUE));

                    UserConfiguration.SetValue(ProductComponents.IDE, TaskViewerConstants.EXPERT_FORM_LEFT, 
                        TaskViewerConstants.X_KEY, Convert.ToString(TaskViewerConstants.X_VALUE));
                }

                draggablePanel.Left = iLeft;
                draggablePanel.Top = iTop;
            }
            catch (Exception exception)
            {
                // A configuration or layout failure is logged under the control-load message and
                // leaves the panel where it was.
                Log.Write(Log.Modules.IDE, Log.LogTypes.Error, TaskViewerConstants.TaskViewerControlLoad,
                    String.Empty, exception);
            }
        }

        private void OnRefreshRequested(object sender, EventArgs e)
        {
            // Each refresh request only re-runs the watch bounds check.
            KeepWatchInBounds();
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls leave one subscription per
        /// handler on the expert view and on the editor returned by GetEditor at call time.
        /// </summary>
        public void RegisterEVEvents()
        {
            if (Convert.ToInt32(SecurityConstants.CC_MASTERAPP) == 1)
            {
                return;
            }
            if (ExpertView != null)
            {
                try
                {
                    // Task updates from the view and action requests from the editor both go to
                    // NotifyTaskAction.
                    ExpertView.OnTaskUpdate -= new ExpertView.Graphic.ExpertViewControl.TaskUpdate(NotifyTaskAction);
                    ExpertView.OnTaskUpdate += new ExpertView.Graphic.ExpertViewControl.TaskUpdate(NotifyTaskAction);

                    ExpertView.ActiveExpertAreaControl.GetEditor().CommandActivated -= new ExpertEditorControl.CommandIndexHandler(HandleRunFromStep);
                    ExpertView.ActiveExpertAreaControl.GetEditor().BreakPointAdded -= new ExpertEditorControl.BreakPointAddedHandler(HandleEnableDebugging);
                    ExpertView.ActiveExpertAreaControl.GetEditor().FocusChanged -= new ExpertEditorControl.FocusChangedHandler(HandleSnapImageToggle);

                    // Safe removal of acocunting for multiple events 
                    ExpertView.ActiveExpertAreaControl.GetEditor().ContentChanged -= new ExpertEditorControl.ContentChangedHandler(HandleCommandCopied);
                    ExpertView.ActiveExpertAreaControl.GetEditor().ContentChanged += new ExpertEditorControl.ContentChangedHandler(HandleCommandCopied);

                    ExpertView.ActiveExpertAreaControl.GetEditor().ActionRequested -= new ExpertEditorControl.ActionRequestedHandler(NotifyTaskAction);
                    ExpertView.ActiveExpertAreaControl.GetEditor().ActionRequested += new ExpertEditorControl.ActionRequestedHandler(NotifyTaskAction);


                    // These three were unsubscribed above and are re-added here, keeping the same
                    // remove-then-add rule.
                    ExpertView.ActiveExpertAreaControl.GetEditor().CommandActivated += new ExpertEditorControl.CommandIndexHandler(HandleRunFromStep);
                    ExpertView.ActiveExpertAreaControl.GetEditor().BreakPointAdded += new ExpertEditorControl.BreakPointAddedHandler(HandleEnableDebugging);
                    ExpertView.ActiveExpertAreaControl.GetEditor().FocusChanged += new ExpertEditorControl.FocusChangedHandler(HandleSnapImageToggle);
                    ExpertView.ActiveExpertAreaControl.GetEditor().DebugBreakPointChanged -= new ExpertEditorControl.DebugBreakPointChangedHandler(MarkBreakAddedUnsaved);
                    ExpertView.ActiveExpertAreaControl.GetEditor().DebugBreakPointChanged += new ExpertEditorControl.DebugBreakPointChangedHandler(MarkBreakAddedUnsaved);
                }
                catch { }
            }
        }

        /// <summary>
        /// Empties the active editor, drops every breakpoint, and redraws the view and its error
        /// list.
        /// </summary>
        public void ResetExpertView()
        {
            try
            {
                if (ExpertView != null)
                {
                    this.ExpertView.ActiveExpertAreaControl.GetEditor().ResetText();
                    ExpertView.ActiveExpertAreaControl.GetEditor().Text = "";
                    // The breakpoint collection is cleared directly, so the markers are redrawn
                    // next to drop the removed breakpoints from the display.
                    ExpertView.ActiveExpertAreaControl.GetEditor().Context.GetBreakpointManager().GetBreakpoints().Clear();
                    ExpertView.ActiveExpertAreaControl.GetEditor().RefreshDebugMarkers(this.IsDebugEnabled);
                    ExpertView.Refresh();
                    ExpertView.outputWindow.RefreshErrors();
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves to the normal view behind a loading form, unless a guard below refuses the switch.
        /// </summary>
        private void SwitchWithLoading()
        {
            frmLoading formLoading = null;
            try
            {
                if (NormalView.IsDebugStarted)
                {
                    return;
                }

                // Leaving expert mode with invalid syntax is refused with an information message,
                // and the current view stays as it is.
                if (this.IsExpert == true && !this.ExpertView.ValidSyntax)
                {
                    MessageBox.Show(ControllerConstants.SwitchingErrorMessage, Routines.GetProductTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                formLoading = new frmLoading();
                formLoading.Show();
                // Processing pending messages lets the loading form paint before ShowNormalView
                // runs on the UI thread; the second call handles messages the switch queued before
                // the form closes.
                Application.DoEvents();
                ShowNormalView();
                Application.DoEvents();
                formLoading.Close();
                formLoading.Dispose();
            }
            catch (Exception ex)
            {
                // If the switch throws, the form is only disposed, which also removes its window,
                // and the error is logged.
                if (formLoading != null) formLoading.Dispose();
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in TaskViewer.SwitchWithLoading().", string.Empty, ex);
            }
        }

        /// <summary>
        /// Shows the expert view behind a loading form with no debug or syntax guard, then gives
        /// keyboard focus to the editor.
        /// </summary>
        private void RefreshWithLoading() {
            frmLoading formLoading = null;
            try
            {
                formLoading = new frmLoading();
                formLoading.Show();
                Application.DoEvents();
                ShowExpertView();
                Application.DoEvents();
                formLoading.Close();
                formLoading.Dispose();
                this.ExpertView.ActiveExpertAreaControl.GetEditor().Focus();
            }
            catch (Exception ex)
            {
                if (formLoading != null) formLoading.Dispose();
                Log.Write(Log.Modules.Controller, Log.LogTypes.Error, "Error in TaskViewer.RefreshWithLoading().", string.Empty, ex);
            }
        }

        /// <summary>
        /// Applies the same guards as SwitchWithLoading, then shows the visualize view with no
        /// loading form; errors are dropped without logging.
        /// </summary>
        private void TrySwitchView() {
            try
            {
                if (NormalView.IsDebugStarted)
                {
                    return;
                }

                if (this.IsExpert == true && !this.ExpertView.ValidSyntax)
                {
                    MessageBox.Show(ControllerConstants.SwitchingErrorMessage, Routines.GetProductTitle(),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                ShowVisualizeView();
            }
            catch { }
        }

        /// <summary>
        /// Frees the designer component container when disposing managed resources, then lets the
        /// base control release the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

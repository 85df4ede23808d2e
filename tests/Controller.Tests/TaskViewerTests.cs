/*
 * Drives a full TaskViewer, built by the example program's CreateHostForm, over a copy of
 * sample.task that holds five commands. Each test gets a new root folder under the temp path with
 * a Tasks subfolder inside it. Saving therefore writes only that copy and its snap-image folder,
 * and Dispose deletes the whole tree. Click and PressViewStrip reach the viewer's child controls
 * by name, as a user would; other tests call the viewer's methods directly. After each UI action,
 * Pump runs the message loop so that queued work is done before the asserts run. The tests cover
 * view switching, editing, debugging, the managers, watch values, saving and restoring status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Automation.Common;
using Automation.Core.TaskModel;
using TA.CustomControls;
using TELLAVEL.EditorX.Controller;
using Xunit;

// Windows Forms under Mono is not safe for controls made on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TA.EditorX.Controller.Tests
{
    /// <summary>
    /// The viewer as the example program hosts it: a form holding a TaskViewer that is given the
    /// example's sample task (five commands), read from a copy in a folder of its own.
    /// </summary>
    [Collection("TaskViewer")]
    public class TaskViewerTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format, 32 hex digits with no hyphens, keeps each test's folder apart from
        /// every other.
        /// </summary>
        private readonly string root;
        private readonly string folder;
        private readonly Form form;
        private readonly TaskViewer viewer;

        public TaskViewerTests()
        {
            // Saving also makes a snap-image folder beside the file's "Task" folder: it stays in root.
            root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            folder = Path.Combine(root, "Tasks");
            Directory.CreateDirectory(folder);
            // sample.task is read from the working folder and copied, so tests that save never
            // change the original.
            File.Copy("sample.task", Path.Combine(folder, "sample.task"));
            form = TaskViewerExample.Program.CreateHostForm(Task.Load(Path.Combine(folder, "sample.task")));
            form.Show();
            // CreateHostForm puts the viewer first in the form's controls.
            viewer = (TaskViewer)form.Controls[0];
            Pump();
        }

        public void Dispose()
        {
            form.Dispose();
            // A failed delete of the folder is ignored, so cleanup cannot fail a test that has
            // already run.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        private static void Pump()
        {
            // 40 rounds of 5 ms each: at least about 200 ms of handled messages per call.
            for (int i = 0; i < 40; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private void Click(string button)
        {
            ((AACommandButton)viewer.Controls.Find(button, true)[0]).PerformClick();
            Pump();
        }

        private bool IsEnabled(string button)
        {
            return ((AACommandButton)viewer.Controls.Find(button, true)[0]).ButtonEnabled;
        }

        /// <summary>A mouse press on the view strip: up to X 64 normal, to 130 expert, beyond visualize.</summary>
        private void PressViewStrip(int x)
        {
            Control strip = viewer.Controls.Find("pbViewTabs", true)[0];
            // OnMouseDown is protected on Control, so reflection raises a left press at (x, 10) on
            // the strip.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 10, 0) });
            Pump();
        }

        private int Count
        {
            get { return viewer.Task.Commands.Count; }
        }

        // ---- showing the task and switching views ----

        [Fact]
        public void ShowsTheTaskReadFromTheFileInTheNormalView()
        {
            Assert.Equal(5, Count);
            string[] rows = viewer.GetSaveAsTextEventData();
            Assert.Equal(5, rows.Length);
            Assert.Contains("Keystrokes.Send(Keys=\"Hello from the sample task\")", rows[1]);
            // An empty string from OpenTask means the task opened without an error.
            Assert.Equal(string.Empty, viewer.OpenTask());
            Assert.True(viewer.NormalView.Visible);
            Assert.Equal(ViewModes.Normal, viewer.GetTaskViewerStatus().ViewMode);
        }

        [Fact]
        public void WithoutALicenceThereIsNoExpertViewToSwitchTo()
        {
            Assert.Null(viewer.ExpertView);
            // X 100 lies in the expert range, but with no expert view the viewer stays in the
            // normal view.
            PressViewStrip(100);
            Assert.False(viewer.IsExpert);
            Assert.True(viewer.NormalView.Visible);
        }

        [Fact]
        public void VisualizeViewOpensFromTheStripAndNormalViewComesBack()
        {
            // X 150 is past 130, which selects the visualize view.
            PressViewStrip(150);
            // The thumbnails load on a thread of their own, which works on the viewer's controls.
            Thread loader = (Thread)typeof(TaskViewer).GetField("workerThread", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
            while (loader.IsAlive) Pump();
            Assert.True(viewer.IsVisualize);
            Assert.Equal(ViewModes.Visualize, viewer.GetTaskViewerStatus().ViewMode);
            // In the visualize view AddCommand leaves the task as it is: the count stays at 5.
            viewer.AddCommand("Delay", "Wait", string.Empty);
            Assert.Equal(5, Count);
            viewer.EmptyVisualizeView();

            // X 10 is in the normal range, so the normal view returns.
            PressViewStrip(10);
            Assert.False(viewer.IsVisualize);
            Assert.True(viewer.NormalView.Visible);
        }

        // ---- editing commands ----

        [Fact]
        public void AddCommandAppendsACommandAndTellsTheHost()
        {
            List<TaskActions> actions = new List<TaskActions>();
            viewer.OnTaskUpdate += action => actions.Add(action);
            viewer.AddCommand("Delay", "Wait", string.Empty);
            // The new command is appended after the five, at index 5.
            Assert.Equal(6, Count);
            Assert.Equal("Delay", viewer.Task.Commands[5].Group);
            Assert.NotEmpty(actions);
        }

        [Fact]
        public void DeleteButtonDeletesTheSelectedCommand()
        {
            // SelectErrorHandler with false selects the command at one index, here index 1.
            viewer.SelectErrorHandler(1, false);
            Click("btnDelete");
            Assert.Equal(4, Count);
            // The command that was at index 2 moves up to index 1 and is a Delay.
            Assert.Equal("Delay", viewer.Task.Commands[1].Group);
        }

        [Fact]
        public void CopyEnablesPasteAndPasteAddsTheCopy()
        {
            viewer.SelectErrorHandler(0, false);
            Click("btnCopy");
            // A copy fills the buffer, which enables the Paste button.
            Assert.True(IsEnabled("btnPaste"));
            viewer.SelectErrorHandler(4, false);
            // Pasting with the last command, index 4, selected appends the copy at index 5.
            Click("btnPaste");
            Assert.Equal(6, Count);
            Assert.Equal(viewer.Task.Commands[0].FullInputText, viewer.Task.Commands[5].FullInputText);
        }

        [Fact]
        public void DuplicateAddsACopyOfTheSelectedCommand()
        {
            viewer.SelectErrorHandler(2, false);
            viewer.DuplicateCommand();
            Assert.Equal(6, Count);
            // The duplicate of index 2 goes straight after it, at index 3.
            Assert.Equal(viewer.Task.Commands[2].FullInputText, viewer.Task.Commands[3].FullInputText);
        }

        [Fact]
        public void UndoAndRedoFollowADeletion()
        {
            // True asks whether undo is possible and false asks about redo; before any edit there
            // is nothing to undo.
            Assert.False(viewer.EnableDisableUndoRedo(true));
            Assert.False(IsEnabled("btnUndo"));
            viewer.SelectErrorHandler(0, false);
            viewer.DeleteCommand();
            Assert.True(viewer.EnableDisableUndoRedo(true));
            Assert.True(IsEnabled("btnUndo"));

            Click("btnUndo");
            Assert.Equal(5, Count);
            // Once the deletion is undone, redo becomes possible, and redoing removes the command
            // again.
            Assert.True(viewer.EnableDisableUndoRedo(false));
            Click("btnRedo");
            Assert.Equal(4, Count);
        }

        // ---- debugging ----

        [Fact]
        public void BreakpointTogglesOnTheSelectedCommand()
        {
            viewer.SelectErrorHandler(3, false);
            // Two toggles return the flag to where it started.
            viewer.ToggleBreakPoint();
            Assert.True(viewer.Task.Commands[3].HasBreakPoint);
            viewer.ToggleBreakPoint();
            Assert.False(viewer.Task.Commands[3].HasBreakPoint);
        }

        [Fact]
        public void SnapPointTogglesAndAsksTheHostToEnableDebugging()
        {
            List<bool> requests = new List<bool>();
            viewer.onDebugEnabled += enable => requests.Add(enable);
            // The sample's first command is given AllowSnap before a snap point is set on it.
            viewer.Task.Commands[0].AllowSnap = true;
            viewer.SelectErrorHandler(0, false);
            viewer.ToggleSnapPoint();
            Assert.True(viewer.Task.Commands[0].HasSnapPoint);
            // The first toggle asks the host once, with true, to enable debugging.
            Assert.Equal(new[] { true }, requests);
            viewer.ToggleSnapPoint();
            Assert.False(viewer.Task.Commands[0].HasSnapPoint);
        }

        [Fact]
        public void RunFromThisStepTellsTheHostTheStep()
        {
            List<int> steps = new List<int>();
            viewer.OnRunFromStep += step => steps.Add(step);
            viewer.SelectErrorHandler(2, false);
            viewer.RunFromThisStep();
            // One step is reported; its value is not checked here.
            Assert.Single(steps);
        }

        [Fact]
        public void DebugModeReachesTheNormalViewAndItsDebugLine()
        {
            // Turning debugging on or off in the viewer is passed on to the normal view;
            // RefreshDebugLine has only to run without failing.
            viewer.EnableDisableDebug(true);
            Assert.True(viewer.IsDebugEnabled);
            Assert.True(viewer.NormalView.IsDebugEnabled);
            viewer.RefreshDebugLine(2);
            viewer.EnableDisableBreakPoints(false);
            Assert.False(viewer.NormalView.IsShowBreakPoints);
            viewer.EnableDisableDebug(false);
            Assert.False(viewer.NormalView.IsDebugEnabled);
        }

        [Fact]
        public void ManagersOpenBesideTheNormalView()
        {
            viewer.DisplayVariableManager();
            Assert.True(viewer.NormalView.VariableManager.Visible);
            // The managers share one place beside the list: opening the error manager hides the
            // variable manager.
            viewer.DisplayErrorManager();
            Assert.True(viewer.NormalView.ErrorManager.Visible);
            Assert.False(viewer.NormalView.VariableManager.Visible);
            viewer.DisplayAvatarManager();
            Assert.True(viewer.NormalView.AvatarManager.Visible);
        }

        [Fact]
        public void WatchShowsTheValuesItIsGiven()
        {
            SerializableDictionary<string, string> values = new SerializableDictionary<string, string>();
            values.Add("Count", "3");
            values.Add("Name", "x");
            viewer.UpdateWatchVariableValues(values);
            // The names are listed in the order they were added.
            Assert.Equal(new[] { "Count", "Name" }, viewer.WatchVariables);
            // A null dictionary leaves the last list in place, so two names remain.
            viewer.UpdateWatchVariableValues(null);
            Assert.Equal(2, viewer.WatchVariables.Length);
        }

        // ---- saving and status ----

        [Fact]
        public void SaveWritesTheEditedTaskToItsFile()
        {
            viewer.SelectErrorHandler(0, false);
            viewer.DeleteCommand();
            // An empty string from SaveTask means the task was written to its file.
            Assert.Equal(string.Empty, viewer.SaveTask(false, viewer.Task));
            Assert.Equal(4, Task.Load(viewer.Task.FilePath).Commands.Count);
            // The snap-image folder is named after the task's folder and file, under "Snap Images"
            // in root: root/Snap Images/Tasks/sample.task.
            Assert.True(Directory.Exists(Path.Combine(root, "Snap Images", "Tasks", "sample.task")));
        }

        [Fact]
        public void StatusRestoresTheTaskInAnotherViewer()
        {
            TaskViewerStatus status = viewer.GetTaskViewerStatus();
            // The status holds the viewer's task object itself, not a copy.
            Assert.Same(viewer.Task, status.Task);
            using (Form other = TaskViewerExample.Program.CreateHostForm(new Task()))
            {
                other.Show();
                TaskViewer second = (TaskViewer)other.Controls[0];
                // A second viewer given the status shows the same task object in the normal view,
                // and after a reset its normal view is visible.
                second.SetTaskviewer(status);
                Pump();
                Assert.Same(status.Task, second.Task);
                Assert.Equal(ViewModes.Normal, second.GetTaskViewerStatus().ViewMode);
                second.ResetTaskViewer();
                Assert.True(second.NormalView.Visible);
            }
        }

        [Fact]
        public void LoadingFormClosesOnceLoadingHasCompleted()
        {
            using (frmLoadingController loading = new frmLoadingController())
            {
                loading.Show();
                // The flag is static, so the finally block resets it to keep later tests from
                // seeing a finished load.
                Global.isLoadingCompleted = true;
                try
                {
                    // Up to 100 rounds of Pump wait for the form to close itself after the flag is
                    // set.
                    for (int i = 0; i < 100 && loading.Visible; i++)
                        Pump();
                    Assert.False(loading.Visible);
                }
                finally
                {
                    Global.isLoadingCompleted = false;
                }
            }
        }
    }
}

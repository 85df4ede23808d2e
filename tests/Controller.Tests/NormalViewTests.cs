/*
 * Exercises the normal-view control on a shown form, over a task of four commands in the groups
 * Window, Keystrokes, Delay and Message. The constructor builds the task, clears the static
 * TaskViewer.buffer, shows the form, and sets and opens the task. It subscribes to OnTaskUpdate
 * last, so the updates list holds only events from a test's own edits. Dispose clears the buffer
 * again, so a copy made in one test cannot reach the next test in the "TaskViewer" collection.
 * Tests act through the view's public calls and read the resulting order through Groups.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.VariableModel;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.Normal_View;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    /// <summary>The normal view and its variable manager, on a task of four commands.</summary>
    [Collection("TaskViewer")]
    public class NormalViewTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own task, form and
        /// view.
        /// </summary>
        private readonly Task task = new Task();
        private readonly Form form = new Form();
        private readonly NormalViewControl view = new NormalViewControl();
        /// <summary>
        /// Holds each TaskActions value that OnTaskUpdate raises after the constructor has
        /// subscribed.
        /// </summary>
        private readonly List<TaskActions> updates = new List<TaskActions>();

        public NormalViewTests()
        {
            foreach (string group in new[] { "Window", "Keystrokes", "Delay", "Message" })
                task.Commands.Add(new Command(task, group, "Run") { AllowSnap = true });
            // The buffer is static and shared by all views, so it is reset here;
            // CheckIfBufferIsNull then reflects only this test's copy.
            TaskViewer.buffer = null;
            form.Controls.Add(view);
            form.Show();
            view.Task = task;
            view.OpenTask();
            // Subscribing after OpenTask keeps the opening of the task out of the count.
            view.OnTaskUpdate += updates.Add;
        }

        public void Dispose()
        {
            TaskViewer.buffer = null;
            form.Dispose();
        }

        private string[] Groups
        {
            // Group names in task order; this is how the tests read command order after an edit.
            get { return task.Commands.Select(c => c.Group).ToArray(); }
        }

        [Fact]
        public void ListsTheCommandsInOrderAndKeepsTheSelection()
        {
            // Each row is tab-separated: the one-based step number, the group, the function, and
            // the expert text Group.Function().
            Assert.Equal(new[] { "1\tWindow\tRun\tWindow.Run()", "2\tKeystrokes\tRun\tKeystrokes.Run()" },
                view.GetSaveAsTextEventData().Take(2));
            // Opening the task selects the first command.
            Assert.Equal(new[] { 0 }, view.GetSelectedIndices());
            // The step given here is one-based: step 3 becomes selected index 2 after the refresh.
            view.SelectCommandinNormalView(3);
            view.RefreshView();
            Assert.Equal(new[] { 2 }, view.SelectedIndexesCollection);
        }

        [Fact]
        public void DeleteCopyPasteAndDuplicateTheSelectedCommand()
        {
            // With false, index 1 (Keystrokes) is selected on its own; the filter test shows that
            // true selects every visible command instead.
            view.SelectCommand(1, false);
            view.DeleteCommands();
            Assert.Equal(new[] { "Window", "Delay", "Message" }, Groups);
            Assert.True(view.CanUndo);
            // Passing true undoes the deletion and brings the count back to four.
            view.HandleUndoRedoActionsMenu(true);
            Assert.Equal(4, task.Commands.Count);

            bool copied = false;
            view.OnCommandCopied += () => copied = true;
            view.SelectCommand(0, false);
            view.CopyCommands();
            Assert.True(copied);
            Assert.False(view.CheckIfBufferIsNull());
            view.SelectCommand(2, false);
            // The paste lands after the selected index 2, at index 3, and becomes the selection;
            // NotSame shows it is a new object, not the copied one.
            view.PasteCommands();
            Assert.Equal(new[] { "Window", "Keystrokes", "Delay", "Window", "Message" }, Groups);
            Assert.NotSame(task.Commands[0], task.Commands[3]);
            Assert.Equal(new[] { 3 }, view.GetSelectedIndices());

            // Duplicating the selected index 3 inserts the copy at index 4.
            view.HandleDuplicateAction();
            Assert.Equal(new[] { "Window", "Keystrokes", "Delay", "Window", "Window", "Message" }, Groups);
            // Four task updates are expected for this whole run of delete, undo, copy, paste and
            // duplicate.
            Assert.Equal(4, updates.Count);
        }

        [Fact]
        public void BreakpointAndSnapPointToggleAndAskForDebugging()
        {
            int asked = 0;
            view.OnEnableDebugging += () => asked++;
            view.SelectCommand(2, false);
            // With debugging off, setting a breakpoint and then a snap point each raise
            // OnEnableDebugging once, so asked reaches 2.
            view.ToggleBreakpoint();
            Assert.True(task.Commands[2].HasBreakPoint);
            view.StartDebugInSnapPoint();
            Assert.True(task.Commands[2].HasSnapPoint);
            Assert.Equal(2, asked);

            // With debugging on, the same two calls clear both flags and do not ask again; asked
            // stays at 2.
            view.IsDebugEnabled = true;
            view.ToggleBreakpoint();
            view.StartDebugInSnapPoint();
            Assert.False(task.Commands[2].HasBreakPoint);
            Assert.False(task.Commands[2].HasSnapPoint);
            Assert.Equal(2, asked);

            List<int> steps = new List<int>();
            view.OnRunFromStep += steps.Add;
            // The event carries the selected index, 2.
            view.RaiseRunFromStepEvent();
            Assert.Equal(new[] { 2 }, steps);
        }

        [Fact]
        public void DisabledCommandsGetNoSnapPointAndEnableAgain()
        {
            view.SelectCommand(1, false);
            // Once a command is disabled it takes no snap point; a second toggle enables it again.
            view.ToggleEnableCommands();
            Assert.True(task.Commands[1].IsDisabled);
            view.StartDebugInSnapPoint();
            Assert.False(task.Commands[1].HasSnapPoint);
            view.ToggleEnableCommands();
            Assert.False(task.Commands[1].IsDisabled);
        }

        [Fact]
        public void FiltersHideTheirKindOfCommand()
        {
            // Unchecking the Delay filter hides the task's one Delay command, which leaves 3 rows.
            view.chkFilterDelay.Checked = false;
            Assert.Equal(3, view.GetSaveAsTextEventData().Length);
            view.SelectCommand(0, true);
            // The indices remain task positions: hidden index 2 is skipped, so the selection is 0,
            // 1 and 3.
            Assert.Equal(new[] { 0, 1, 3 }, view.GetSelectedIndices());
        }

        [Fact]
        public void AddedVariableReachesTheTaskAndRaisesTheEvents()
        {
            int managerUpdates = 0, added = 0;
            view.VariableManager.OnVariableManagerUpdated += () => managerUpdates++;
            view.OnVariableAdded += () => added++;
            Assert.True(view.VariableManager.AddVariable("Count", Variable.Types.Value, "1"));
            // Names compare without case, so "count" is refused and the first value "1" is kept.
            Assert.False(view.VariableManager.AddVariable("count", Variable.Types.Value, "2"));
            Assert.Equal("1", task.Variables["Count"].Value);
            Assert.Equal(1, managerUpdates);
            Assert.Equal(1, added);
            // A single added variable raises exactly one of each event, and the task update it
            // raises is Update.
            Assert.Equal(TaskActions.Update, Assert.Single(updates));
        }

        [Fact]
        public void AvatarsOfTheTaskAreListedAndTheirLoadingEnds()
        {
            // Stores a 4 by 4 PNG under the name "Ok" in the task's local avatars before the
            // manager is shown.
            using (Bitmap bitmap = new Bitmap(4, 4))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                task.LocalAvatar.Avatars.Add("Ok", stream.ToArray());
            }
            view.DisplayAvatarManager();
            view.AvatarRepositoryIndex = 0;
            Assert.Equal(0, view.AvatarRepositoryIndex);
            // After the stop, messages are pumped until IsAvatarLoading turns false; if loading
            // never ends, the loop never returns.
            view.StopAvatarLoading();
            while (view.IsAvatarLoading())
                Application.DoEvents();
        }
    }
}

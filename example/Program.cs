using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Automation.Core.TaskModel;
using TELLAVEL.EditorX.Controller;

namespace TaskViewerExample
{
    /// <summary>
    /// The host's part: a form with a TaskViewer docked in it, given the task read from the file
    /// named on the command line.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: TaskViewerExample <task file>");
                return 1;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateHostForm(Task.Load(args[0])));
            return 0;
        }

        /// <summary>
        /// Creates the viewer, docks it in a new form and gives it the task.
        /// </summary>
        public static Form CreateHostForm(ITask task)
        {
            Form form = new Form();
            form.Text = "Task Viewer - " + Path.GetFileName(task.FilePath);
            form.ClientSize = new Size(1000, 640);
            TaskViewer viewer = new TaskViewer();
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            viewer.Task = task;
            return form;
        }
    }
}

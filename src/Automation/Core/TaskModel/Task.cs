using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Automation.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.VariableModel;
using Automation.Core.TaskModel.WindowModel;

namespace Automation.Core.TaskModel
{
    public interface ITask
    {
        CommandCollection Commands { get; set; }

        VariableCollection Variables { get; set; }

        string FilePath { get; set; }

        TaskProperties Properties { get; }

        TaskTypes TaskType { get; set; }

        WindowCollection Windows { get; }

        LocalAvatarRepository LocalAvatar { get; }

        string Save(string filePath);

        string Save(string filePath, string password, bool whileEditingTask, bool whileRunningTask);

        string SaveAs(string filePath, string password, bool whileEditingTask, bool whileRunningTask);

        string ValidateCommands();
    }

    /// <summary>Settings of a task that travel with its file.</summary>
    public class TaskProperties
    {
        /// <summary>Set when the task was recorded by the hybrid smart recorder; empty for older tasks.</summary>
        public string IsHybridSmartRecorder { get; set; }

        /// <summary>Hash of the password the task is protected with; empty for none.</summary>
        public string PasswordHash { get; set; }

        public bool ProtectWhileEditing { get; set; }

        public bool ProtectWhileRunning { get; set; }
    }

    /// <summary>The avatars (images of screen objects) kept in the task itself, by name.</summary>
    public class LocalAvatarRepository
    {
        public LocalAvatarRepository()
        {
            Avatars = new SerializableDictionary<string, byte[]>();
        }

        public SerializableDictionary<string, byte[]> Avatars { get; set; }
    }

    /// <summary>
    /// An automation task: its commands, variables, windows and resources (images by name),
    /// kept in a task file.
    /// </summary>
    public class Task : ITask
    {
        public Task()
        {
            Commands = new CommandCollection(this);
            Variables = new VariableCollection();
            FilePath = string.Empty;
            Properties = new TaskProperties();
            Windows = new WindowCollection();
            LocalAvatar = new LocalAvatarRepository();
            Resources = new SerializableDictionary<string, byte[]>();
        }

        public CommandCollection Commands { get; set; }

        public VariableCollection Variables { get; set; }

        public string FilePath { get; set; }

        public TaskProperties Properties { get; private set; }

        public TaskTypes TaskType { get; set; }

        public WindowCollection Windows { get; private set; }

        public LocalAvatarRepository LocalAvatar { get; private set; }

        /// <summary>The task's images and other files, by name.</summary>
        public SerializableDictionary<string, byte[]> Resources { get; private set; }

        /// <summary>The image a resource holds; null when there is no such resource.</summary>
        public Image GetResourceImage(string name)
        {
            byte[] data;
            if (name == null || !Resources.TryGetValue(name, out data))
                return null;
            return Image.FromStream(new MemoryStream(data));
        }

        /// <summary>
        /// Copies the named resources of this task into another; an existing one there is
        /// replaced only when overwrite is set. Names this task lacks are skipped.
        /// </summary>
        public void TransferResources(Task target, string[] names, bool overwrite)
        {
            foreach (string name in names)
            {
                byte[] data;
                if (Resources.TryGetValue(name, out data) && (overwrite || !target.Resources.ContainsKey(name)))
                    target.Resources[name] = (byte[])data.Clone();
            }
        }

        /// <summary>
        /// The first fault of the commands, as "Line n: fault", or "" when every command is
        /// valid. Disabled and empty commands are not checked.
        /// </summary>
        public string ValidateCommands()
        {
            for (int i = 0; i < Commands.Count; i++)
            {
                ICommand command = Commands[i];
                if (command.IsDisabled || (command.Group.Trim().Length == 0 && command.Name.Trim().Length == 0))
                    continue;
                string error = command.Validate();
                if (!string.IsNullOrEmpty(error))
                    return string.Format("Line {0}: {1}", i + 1, error);
            }
            return string.Empty;
        }

        /// <summary>Writes the task to the file; returns "" on success, else why it failed.</summary>
        public string Save(string filePath)
        {
            try
            {
                TaskFile.Write(this, filePath);
                FilePath = filePath;
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Management, Log.LogTypes.Error, "task not saved", filePath, ex);
                return ex.Message;
            }
        }

        /// <summary>As Save, protecting the task with the password (none when it is empty).</summary>
        public string Save(string filePath, string password, bool whileEditingTask, bool whileRunningTask)
        {
            Properties.PasswordHash = HashPassword(password);
            Properties.ProtectWhileEditing = whileEditingTask && Properties.PasswordHash.Length > 0;
            Properties.ProtectWhileRunning = whileRunningTask && Properties.PasswordHash.Length > 0;
            return Save(filePath);
        }

        /// <summary>As Save, to a new file that the task then belongs to.</summary>
        public string SaveAs(string filePath, string password, bool whileEditingTask, bool whileRunningTask)
        {
            return Save(filePath, password, whileEditingTask, whileRunningTask);
        }

        /// <summary>Reads a task file written by Save.</summary>
        public static Task Load(string filePath)
        {
            Task task = TaskFile.Read(filePath);
            task.FilePath = filePath;
            return task;
        }

        private static string HashPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }
    }
}

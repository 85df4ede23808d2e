/*
 * Converts a Task to and from its XML file through XmlSerializer, with TaskFile as the flat shape
 * that is written. Write copies the task's type, properties, variables, windows, commands and
 * dictionaries into a TaskFile and serializes it. Read deserializes one and rebuilds a fresh Task
 * from it. Commands and parameters are stored as CommandRecord and ParameterRecord rather than as
 * live objects, and Read recreates each command through Command.Create before applying the saved
 * flags and parameter values. Write hands the task's Properties, Resources and Avatars to the
 * TaskFile by reference instead of copying them.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Automation.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using Automation.Core.TaskModel.VariableModel;
using Automation.Core.TaskModel.WindowModel;

namespace Automation.Core.TaskModel
{
    /// <summary>
    /// The task file: the task written as XML. A command keeps its group, name, flags and each
    /// parameter's value; reading it back rebuilds the command from the command map and sets
    /// the saved values.
    /// </summary>
    [XmlRoot("Task")]
    public class TaskFile
    {
        public TaskTypes TaskType;
        /// <summary>
        /// Has no initializer, so it is null after reading a file that has no Properties element;
        /// Read checks for that.
        /// </summary>
        public TaskProperties Properties;
        [XmlArrayItem("Variable")]
        public List<Variable> Variables = new List<Variable>();
        [XmlArrayItem("Window")]
        public List<WindowStructure> Windows = new List<WindowStructure>();
        [XmlArrayItem("Command")]
        public List<CommandRecord> Commands = new List<CommandRecord>();
        /// <summary>
        /// Like Avatars, this has no initializer and is null when the file lacks it, and Read then
        /// skips it.
        /// </summary>
        public SerializableDictionary<string, byte[]> Resources;
        public SerializableDictionary<string, byte[]> Avatars;

        /// <summary>
        /// One stored command: its identity and flags are attributes, while EventData and the
        /// parameters are child elements, with one Parameter element per parameter and no wrapping
        /// list element.
        /// </summary>
        public class CommandRecord
        {
            [XmlAttribute] public string Group;
            [XmlAttribute] public string Name;
            /// <summary>
            /// When set, Read looks the command up by Group.API instead of Group.Name.
            /// </summary>
            [XmlAttribute] public string API;
            [XmlAttribute] public bool IsDisabled;
            [XmlAttribute] public bool HasBreakPoint;
            [XmlAttribute] public bool HasSnapPoint;
            [XmlAttribute] public bool AllowSnap;
            public string EventData;
            [XmlElement("Parameter")]
            public List<ParameterRecord> Parameters = new List<ParameterRecord>();
        }

        public class ParameterRecord
        {
            [XmlAttribute] public string Name;
            [XmlAttribute] public string ExpertWord;
            [XmlAttribute] public BaseObjectsTypes Type;
            /// <summary>
            /// Read passes this to SetParameter as it was read, with "" in place of null.
            /// </summary>
            public object Value;
        }

        /// <summary>
        /// Created once for the TaskFile type and shared by Write and Read.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(TaskFile));

        public static void Write(Task task, string filePath)
        {
            TaskFile file = new TaskFile();
            file.TaskType = task.TaskType;
            file.Properties = task.Properties;
            // Each entry is copied into a concrete Variable because the collection holds IVariable
            // and the serializer cannot write interface-typed items.
            foreach (IVariable variable in task.Variables)
                file.Variables.Add(new Variable(variable.Name, variable.Type, variable.Value));
            file.Windows.AddRange(task.Windows.Items);
            foreach (ICommand command in task.Commands)
            {
                // EventData is kept only for the concrete Command class, and any other ICommand is
                // stored with null EventData.
                CommandRecord record = new CommandRecord
                {
                    Group = command.Group,
                    Name = command.Name,
                    API = command.API,
                    IsDisabled = command.IsDisabled,
                    HasBreakPoint = command.HasBreakPoint,
                    HasSnapPoint = command.HasSnapPoint,
                    AllowSnap = command.AllowSnap,
                    EventData = command is Command ? ((Command)command).EventData : null,
                };
                foreach (IParameter parameter in command.Parameters)
                    record.Parameters.Add(new ParameterRecord { Name = parameter.Name, ExpertWord = parameter.ExpertWord, Type = parameter.Type, Value = parameter.Value });
                file.Commands.Add(record);
            }
            // These are the task's own dictionaries, not copies, just as Properties above is the
            // task's own object.
            file.Resources = task.Resources;
            file.Avatars = task.LocalAvatar.Avatars;
            // Line breaks inside values are written as character references, so that they read
            // back as they were.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            // Creates or overwrites the file. An exception here or in Serialize reaches Task.Save,
            // which logs it and returns its message.
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
                serializer.Serialize(writer, file);
        }

        public static Task Read(string filePath)
        {
            TaskFile file;
            // File.OpenRead throws when the file is missing. The stream is closed before the task
            // is rebuilt.
            using (FileStream stream = File.OpenRead(filePath))
                file = (TaskFile)serializer.Deserialize(stream);

            Task task = new Task();
            task.TaskType = file.TaskType;
            // A file without a Properties element leaves the new task's own TaskProperties as it
            // was created.
            if (file.Properties != null)
            {
                task.Properties.IsHybridSmartRecorder = file.Properties.IsHybridSmartRecorder;
                task.Properties.PasswordHash = file.Properties.PasswordHash;
                task.Properties.ProtectWhileEditing = file.Properties.ProtectWhileEditing;
                task.Properties.ProtectWhileRunning = file.Properties.ProtectWhileRunning;
            }
            foreach (Variable variable in file.Variables)
                task.Variables.Add(variable);
            task.Windows.Items.AddRange(file.Windows);
            // Set for the whole loop below and cleared right after it, so every command read from
            // the file is added with the flag on.
            task.Commands.AddCommandSilently = true;
            foreach (CommandRecord record in file.Commands)
            {
                Command command;
                // A record with neither group nor name is a blank line and becomes an empty
                // Command without a lookup. Otherwise the key is the group, a dot, then the API,
                // or the name when the API is empty: group "Mouse", name "Click" and an empty API
                // give "Mouse.Click".
                if (string.IsNullOrEmpty(record.Group) && string.IsNullOrEmpty(record.Name))
                    command = new Command(task, string.Empty, string.Empty);
                else
                    command = (Command)Command.Create(task, record.Group + "." + (string.IsNullOrEmpty(record.API) ? record.Name : record.API));
                // A missing Name attribute becomes "", whereas record.API is passed to SetApi as
                // read, which may be null.
                command.Name = record.Name ?? string.Empty;
                command.SetApi(record.API);
                command.IsDisabled = record.IsDisabled;
                command.HasBreakPoint = record.HasBreakPoint;
                command.HasSnapPoint = record.HasSnapPoint;
                command.AllowSnap = record.AllowSnap;
                command.EventData = record.EventData;
                foreach (ParameterRecord parameter in record.Parameters)
                {
                    // A saved parameter the created command does not define is first added with an
                    // empty value, so SetParameter has a target. Parameters the command defines
                    // but the file lacks keep what Create gave them.
                    if (command.Parameters[parameter.Name] == null)
                        command.Parameters.Add(new Parameter(parameter.Name, parameter.ExpertWord, parameter.Type, string.Empty));
                    command.SetParameter(parameter.Name, parameter.Value ?? string.Empty);
                }
                task.Commands.Add(command);
            }
            task.Commands.AddCommandSilently = false;
            // Entries are copied into the new task's own dictionaries; a repeated key overwrites
            // the earlier value.
            if (file.Resources != null)
                foreach (KeyValuePair<string, byte[]> resource in file.Resources)
                    task.Resources[resource.Key] = resource.Value;
            if (file.Avatars != null)
                foreach (KeyValuePair<string, byte[]> avatar in file.Avatars)
                    task.LocalAvatar.Avatars[avatar.Key] = avatar.Value;
            return task;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Automation.Core.Shared.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel.ParameterModel;
using Automation.Core.TaskModel.VariableModel;

namespace Automation.Core.TaskModel.CommandModel
{
    public interface ICommand
    {
        string Group { get; set; }

        string Name { get; set; }

        /// <summary>The word the expert text uses for the command's function.</summary>
        string API { get; }

        ParameterCollection Parameters { get; }

        Task ParentTask { get; set; }

        bool IsDisabled { get; set; }

        bool HasBreakPoint { get; set; }

        bool HasSnapPoint { get; set; }

        bool IsModified { get; set; }

        bool AllowSnap { get; set; }

        /// <summary>The command's line of text in the expert view.</summary>
        string FullInputText { get; }

        object GetParameter(string name);

        object GetParameter(string name, bool resolve);

        void SetParameter(string name, object value);

        string Validate();

        ICommand Clone();
    }

    /// <summary>
    /// One command of a task: a function of a group of the command map, with its parameters and
    /// flags. A command with a blank group and name is an empty line of the task.
    /// </summary>
    public class Command : ICommand
    {
        private ParameterCollection parameters = new ParameterCollection();
        private string api;

        public Command(ITask task, string group, string name)
        {
            ParentTask = task as Task;
            Group = group ?? string.Empty;
            Name = name ?? string.Empty;
        }

        /// <summary>
        /// A new command for a dotted name "Group.API" as the expert text writes it, with the
        /// parameters the command map gives that function, at their default values. A function
        /// the map does not know gets no parameters.
        /// </summary>
        public static ICommand Create(ITask task, string functionName)
        {
            functionName = (functionName ?? string.Empty).Trim();
            int dot = functionName.LastIndexOf('.');
            string group = dot < 0 ? string.Empty : functionName.Substring(0, dot).Trim();
            string word = functionName.Substring(dot + 1).Trim();

            FunctionDefinition function = MyXmlMap.FindFunction(group, word);
            Command command = new Command(task, group, function == null ? word : function.Name);
            if (function != null)
            {
                command.api = function.ApiWord;
                command.AllowSnap = function.AllowSnap;
                foreach (ParameterDefinition definition in function.Parameters)
                    command.parameters.Add(definition.CreateParameter());
            }
            return command;
        }

        public string Group { get; set; }

        public string Name { get; set; }

        public string API
        {
            get { return string.IsNullOrEmpty(api) ? Name : api; }
        }

        public ParameterCollection Parameters
        {
            get { return parameters; }
        }

        public Task ParentTask { get; set; }

        public bool IsDisabled { get; set; }

        public bool HasBreakPoint { get; set; }

        public bool HasSnapPoint { get; set; }

        public bool IsModified { get; set; }

        public bool AllowSnap { get; set; }

        /// <summary>What was recorded with the command.</summary>
        public string EventData { get; set; }

        /// <summary>
        /// Group.API(Word="value", ...) with every visible parameter that has a value or must have
        /// one. Values are quoted, a quote in a value doubled, a line break written as an anchor.
        /// An empty command gives "".
        /// </summary>
        public string FullInputText
        {
            get
            {
                if (Group.Trim().Length == 0 && Name.Trim().Length == 0)
                    return string.Empty;
                StringBuilder text = new StringBuilder();
                if (Group.Length > 0)
                    text.Append(Group).Append('.');
                text.Append(API).Append('(');
                bool first = true;
                foreach (IParameter parameter in parameters)
                {
                    string value = parameter.Value == null ? string.Empty : parameter.Value.ToString();
                    if (!parameter.Visible || (value.Length == 0 && parameter.Optional))
                        continue;
                    Dictionary<string, string> enumValues = parameter.GetEnumValues(true);
                    if (enumValues != null && enumValues.ContainsKey(value))
                        value = enumValues[value];
                    value = Automation.Common.Common.ConvertToExpertCompatibleText(value);
                    if (!first)
                        text.Append(", ");
                    text.Append(parameter.ExpertWord).Append("=\"").Append(value.Replace("\"", "\"\"")).Append('"');
                    first = false;
                }
                return text.Append(')').ToString();
            }
        }

        /// <summary>The parameter's value; null when the command has no such parameter.</summary>
        public object GetParameter(string name)
        {
            IParameter parameter = parameters[name];
            return parameter == null ? null : parameter.Value;
        }

        /// <summary>
        /// As GetParameter; with resolve, an image parameter gives the image its value names in
        /// the task's resources.
        /// </summary>
        public object GetParameter(string name, bool resolve)
        {
            IParameter parameter = parameters[name];
            if (parameter == null)
                return null;
            if (resolve && parameter.Type == BaseObjectsTypes.Image && ParentTask != null && parameter.Value != null)
                return ParentTask.GetResourceImage(parameter.Value.ToString());
            return parameter.Value;
        }

        /// <summary>Sets the value of the named parameter; a name the command lacks is ignored.</summary>
        public void SetParameter(string name, object value)
        {
            IParameter parameter = parameters[name];
            if (parameter != null)
                parameter.Value = value;
        }

        /// <summary>
        /// Sets the parameter that a word of the expert text names, from the text of its value: a
        /// Boolean from True/False, an enumerated value from its expert word. A word the command
        /// lacks becomes a new parameter, so that the text is kept. Returns the first variable
        /// the value uses that the task does not have, or "" when there is none.
        /// </summary>
        public string SetParameterByExpertWord(string expertWord, string text)
        {
            IParameter parameter = parameters.GetByExpertWord(expertWord);
            if (parameter == null)
            {
                parameter = new Parameter(expertWord, expertWord, BaseObjectsTypes.None, string.Empty);
                parameters.Add(parameter);
            }

            object value = parameter.Memo ? Automation.Common.Common.ConvertToNormalText(text) : text;
            bool flag;
            Dictionary<string, string> enumValues = parameter.GetEnumValues(true);
            if (parameter.Type == BaseObjectsTypes.Boolean && bool.TryParse(text, out flag))
            {
                value = flag;
            }
            else if (enumValues != null)
            {
                foreach (KeyValuePair<string, string> item in enumValues)
                {
                    if (string.Equals(item.Value, text, StringComparison.OrdinalIgnoreCase))
                    {
                        value = item.Key;
                        break;
                    }
                }
            }
            parameter.Value = value;
            return FindUndefinedVariable(text);
        }

        internal string FindUndefinedVariable(string text)
        {
            if (ParentTask == null || string.IsNullOrEmpty(text))
                return string.Empty;
            string[] parts = text.Split('$');
            // The parts at odd positions lie between a pair of '$'.
            for (int i = 1; i < parts.Length - 1; i += 2)
            {
                string name = parts[i];
                int bracket = name.IndexOf('[');
                if (bracket >= 0)
                    name = name.Substring(0, bracket);
                if (name.Length > 0 && ParentTask.Variables[name] == null && !SystemVariables.Manager.IsSystemVariable(name))
                    return name;
            }
            return string.Empty;
        }

        /// <summary>The first fault of the command, or "" when it has none.</summary>
        public string Validate()
        {
            foreach (string error in new CommandValidator().Validate(this))
            {
                if (!string.IsNullOrEmpty(error))
                    return error;
            }
            return string.Empty;
        }

        /// <summary>The image the command's first image parameter names in the task's resources.</summary>
        public Image GetSnapImage()
        {
            foreach (IParameter parameter in parameters)
            {
                if (parameter.Type == BaseObjectsTypes.Image)
                    return GetParameter(parameter.Name, true) as Image;
            }
            return null;
        }

        /// <summary>A copy with copies of the parameters, in the same task.</summary>
        public ICommand Clone()
        {
            Command copy = (Command)MemberwiseClone();
            copy.parameters = new ParameterCollection();
            foreach (IParameter parameter in parameters)
                copy.parameters.Add(parameter is Parameter ? ((Parameter)parameter).Clone() : parameter);
            return copy;
        }

        /// <summary>Sets the expert word of the function, as a task file records it.</summary>
        internal void SetApi(string value)
        {
            api = value;
        }
    }

    /// <summary>Checks a command's parameters against what the command map asks of them.</summary>
    public class CommandValidator
    {
        /// <summary>One message per fault found; none for a valid command.</summary>
        public string[] Validate(Command command)
        {
            List<string> errors = new List<string>();
            if (command == null)
                return errors.ToArray();
            foreach (IParameter parameter in command.Parameters)
            {
                string value = parameter.Value == null ? string.Empty : parameter.Value.ToString();
                if (value.Trim().Length == 0)
                {
                    if (!parameter.Optional && parameter.Visible)
                        errors.Add(string.Format("{0}: {1} needs a value.", command.Name, parameter.Caption));
                    continue;
                }
                Dictionary<string, string> enumValues = parameter.GetEnumValues(false);
                if (enumValues != null && !ContainsKeyIgnoringCase(enumValues, value))
                    errors.Add(string.Format("{0}: {1} cannot be \"{2}\".", command.Name, parameter.Caption, value));
            }
            return errors.ToArray();
        }

        /// <summary>
        /// Every message for the command: its faults as Validate gives them, then each value that
        /// uses a variable the task does not have.
        /// </summary>
        public string[] GetErrors(Command command)
        {
            List<string> errors = new List<string>(Validate(command));
            if (command == null)
                return errors.ToArray();
            foreach (IParameter parameter in command.Parameters)
            {
                string variable = command.FindUndefinedVariable(parameter.Value as string);
                if (variable.Length > 0)
                    errors.Add(string.Format("{0}: ${1}$ is not a variable of the task.", command.Name, variable));
            }
            return errors.ToArray();
        }

        private static bool ContainsKeyIgnoringCase(Dictionary<string, string> values, string key)
        {
            foreach (string item in values.Keys)
            {
                if (string.Equals(item, key, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }

    /// <summary>The commands that open an If block.</summary>
    public static class IfCondition
    {
        public const string groupOfCommand = "If";
    }

    /// <summary>The commands that open a Loop block.</summary>
    public static class LoopCondition
    {
        public const string groupOfCommand = "Loop";
    }
}

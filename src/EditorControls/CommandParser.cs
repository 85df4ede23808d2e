using System;
using System.Collections.Generic;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.CommandModel.ParameterModel;

namespace EditorControls
{
    /// <summary>
    /// Reads the objects a command refers to from its parameters: the values of its window and
    /// object parameters, and the alias (expert word) each is written under.
    /// </summary>
    internal class CommandParser
    {
        /// <summary>Expert word → value of each object parameter read by extractObjectTypes.</summary>
        public Dictionary<string, string> aliasDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The non-empty values of the command's list and variable parameters.</summary>
        public List<string> extractObjectTypes(ICommand command)
        {
            List<string> names = new List<string>();
            aliasDict.Clear();
            if (command == null || command.Parameters == null)
                return names;
            foreach (IParameter parameter in command.Parameters)
            {
                if (parameter.Type != BaseObjectsTypes.List && parameter.Type != BaseObjectsTypes.Variable)
                    continue;
                string value = parameter.Value == null ? "" : parameter.Value.ToString();
                if (value.Length == 0)
                    continue;
                if (!names.Contains(value))
                    names.Add(value);
                aliasDict[parameter.ExpertWord] = value;
            }
            return names;
        }

        /// <summary>The parameter names of the values getSuggestion returned, in the same order.</summary>
        public List<string> Suggestion = new List<string>();

        /// <summary>The distinct non-empty values the command's parameters hold, to offer again.</summary>
        public List<string> getSuggestion(ICommand command)
        {
            List<string> values = new List<string>();
            Suggestion = new List<string>();
            if (command == null || command.Parameters == null)
                return values;
            foreach (IParameter parameter in command.Parameters)
            {
                string value = parameter.Value == null ? "" : parameter.Value.ToString();
                if (value.Length > 0 && !values.Contains(value))
                {
                    values.Add(value);
                    Suggestion.Add(parameter.Name);
                }
            }
            return values;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Automation.Common;
using Automation.Core.Shared.Enums;
using Automation.Core.TaskModel.CommandModel.ParameterModel;

namespace Automation.Core.Shared.Common
{
    /// <summary>
    /// The command map: the groups of commands, their functions and each function's parameters.
    /// It is read from CommandMap.xml in the application's folder the first time it is asked for,
    /// or from the file given to Load. With no such file the map is empty.
    /// </summary>
    public static class MyXmlMap
    {
        public const string FileName = "CommandMap.xml";

        private static CommandMap map;

        public static CommandMap Map
        {
            get
            {
                if (map == null)
                {
                    string path = Path.Combine(Routines.GetApplicationPath(), FileName);
                    map = File.Exists(path) ? Read(path) : new CommandMap();
                }
                return map;
            }
        }

        public static void Load(string path)
        {
            map = Read(path);
        }

        private static CommandMap Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return (CommandMap)new XmlSerializer(typeof(CommandMap)).Deserialize(stream);
        }

        public static GroupDefinition FindGroup(string group)
        {
            foreach (GroupDefinition definition in Map.Groups)
            {
                if (string.Equals(definition.Name, group, StringComparison.OrdinalIgnoreCase))
                    return definition;
            }
            return null;
        }

        /// <summary>The function of the group whose API word or name is the one given, ignoring case.</summary>
        public static FunctionDefinition FindFunction(string group, string apiOrName)
        {
            GroupDefinition definition = FindGroup(group);
            if (definition == null)
                return null;
            foreach (FunctionDefinition function in definition.Functions)
            {
                if (string.Equals(function.ApiWord, apiOrName, StringComparison.OrdinalIgnoreCase) || string.Equals(function.Name, apiOrName, StringComparison.OrdinalIgnoreCase))
                    return function;
            }
            return null;
        }

        /// <summary>The function a dotted name "Group.API" stands for.</summary>
        public static FunctionDefinition FindFunction(string functionName)
        {
            int dot = functionName.LastIndexOf('.');
            if (dot < 0)
                return null;
            return FindFunction(functionName.Substring(0, dot), functionName.Substring(dot + 1));
        }

        private static ParameterDefinition FindParameter(FunctionDefinition function, string word)
        {
            if (function == null)
                return null;
            foreach (ParameterDefinition parameter in function.Parameters)
            {
                if (string.Equals(parameter.ExpertWordOrName, word, StringComparison.OrdinalIgnoreCase) || string.Equals(parameter.Name, word, StringComparison.OrdinalIgnoreCase))
                    return parameter;
            }
            return null;
        }

        public static bool IsValidGroup(string group)
        {
            return FindGroup(group) != null;
        }

        public static bool IsValidFunction(string group, string api)
        {
            return FindFunction(group, api) != null;
        }

        public static string GetFunctionCaption(string group, string name)
        {
            FunctionDefinition function = FindFunction(group, name);
            return function == null ? null : function.Caption;
        }

        /// <summary>
        /// The parameter list of the function "Group.API" as the expert view types it: each
        /// visible parameter with its default value. For a hint (forHint) the optional ones are
        /// shown in brackets; otherwise only the required ones are given. Empty for an unknown
        /// function.
        /// </summary>
        public static string GetInputText(string functionName, bool forHint)
        {
            FunctionDefinition function = FindFunction(functionName);
            if (function == null)
                return string.Empty;
            List<string> parts = new List<string>();
            foreach (ParameterDefinition parameter in function.Parameters)
            {
                if (!parameter.Visible || (parameter.Optional && !forHint))
                    continue;
                string part = parameter.ExpertWordOrName + "=\"" + (parameter.Default ?? string.Empty).Replace("\"", "\"\"") + "\"";
                parts.Add(parameter.Optional ? "[" + part + "]" : part);
            }
            return string.Join(", ", parts.ToArray());
        }

        /// <summary>
        /// The values of an enumerated parameter of "Group.API", keyed by the stored value, with
        /// the expert word as value. Empty when the parameter is not enumerated.
        /// </summary>
        public static Dictionary<string, string> GetParameterEnumsByExpWord(string functionName, string expertWord)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            ParameterDefinition parameter = FindParameter(FindFunction(functionName), expertWord);
            if (parameter != null)
            {
                foreach (EnumValue item in parameter.EnumValues)
                    values[item.Value] = item.ExpertWord ?? item.Value;
            }
            return values;
        }

        public static BaseObjectsTypes GetParameterType(string functionName, string expertWord)
        {
            ParameterDefinition parameter = FindParameter(FindFunction(functionName), expertWord);
            return parameter == null ? BaseObjectsTypes.UNDEFINED : parameter.Type;
        }

        /// <summary>
        /// The words the expert view offers, each with its icon: the groups for "", the functions
        /// of a group, or the parameters of "Group.API".
        /// </summary>
        public static Dictionary<string, int> GetNewCollection(string parent)
        {
            Dictionary<string, int> words = new Dictionary<string, int>();
            if (string.IsNullOrEmpty(parent))
            {
                foreach (GroupDefinition group in Map.Groups)
                    words[group.Name] = group.Icon;
                return words;
            }
            GroupDefinition definition = FindGroup(parent);
            if (definition != null)
            {
                foreach (FunctionDefinition function in definition.Functions)
                    words[function.ApiWord] = function.Icon;
                return words;
            }
            FunctionDefinition found = FindFunction(parent);
            if (found != null)
            {
                foreach (ParameterDefinition parameter in found.Parameters)
                {
                    if (parameter.Visible)
                        words[parameter.ExpertWordOrName] = found.Icon;
                }
            }
            return words;
        }

        /// <summary>
        /// The open-file filter for a file parameter: its extensions ("txt;csv"), and with
        /// allFiles a last entry for every file.
        /// </summary>
        public static string GetFileFilter(string group, string name, string expertWord, bool allFiles, string api)
        {
            FunctionDefinition function = FindFunction(group, api) ?? FindFunction(group, name);
            ParameterDefinition parameter = FindParameter(function, expertWord);
            StringBuilder filter = new StringBuilder();
            if (parameter != null && !string.IsNullOrEmpty(parameter.Extension))
            {
                List<string> patterns = new List<string>();
                foreach (string extension in parameter.Extension.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    patterns.Add("*." + extension.Trim().TrimStart('*', '.'));
                string joined = string.Join(";", patterns.ToArray());
                filter.Append(parameter.Caption ?? parameter.Name).Append(" (").Append(joined).Append(")|").Append(joined);
            }
            if (allFiles || filter.Length == 0)
            {
                if (filter.Length > 0)
                    filter.Append('|');
                filter.Append("All files (*.*)|*.*");
            }
            return filter.ToString();
        }
    }

    [XmlRoot("CommandMap")]
    public class CommandMap
    {
        [XmlElement("Group")]
        public List<GroupDefinition> Groups = new List<GroupDefinition>();
    }

    public class GroupDefinition
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public int Icon;

        [XmlElement("Function")]
        public List<FunctionDefinition> Functions = new List<FunctionDefinition>();
    }

    public class FunctionDefinition
    {
        /// <summary>The name the command is shown with.</summary>
        [XmlAttribute]
        public string Name;

        /// <summary>The word the expert text uses for the function; the name when not given.</summary>
        [XmlAttribute]
        public string API;

        [XmlAttribute]
        public string Caption;

        [XmlAttribute]
        public int Icon;

        [XmlAttribute]
        public bool AllowSnap;

        [XmlElement("Parameter")]
        public List<ParameterDefinition> Parameters = new List<ParameterDefinition>();

        [XmlIgnore]
        public string ApiWord
        {
            get { return string.IsNullOrEmpty(API) ? Name : API; }
        }
    }

    public class ParameterDefinition
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string ExpertWord;

        [XmlAttribute]
        public string Caption;

        [XmlAttribute]
        public BaseObjectsTypes Type;

        [XmlAttribute]
        public string Default;

        [XmlAttribute]
        public bool Optional;

        [XmlAttribute]
        public bool Visible = true;

        [XmlAttribute]
        public bool F2Support;

        [XmlAttribute]
        public bool Memo;

        [XmlAttribute]
        public string Extension;

        [XmlElement("Enum")]
        public List<EnumValue> EnumValues = new List<EnumValue>();

        [XmlIgnore]
        public string ExpertWordOrName
        {
            get { return string.IsNullOrEmpty(ExpertWord) ? Name : ExpertWord; }
        }

        /// <summary>A new parameter of a command, holding its default value.</summary>
        public Parameter CreateParameter()
        {
            object value = Default ?? string.Empty;
            if (Type == BaseObjectsTypes.Boolean)
                value = string.Equals(Default, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            Parameter parameter = new Parameter(Name, ExpertWordOrName, Type, value);
            parameter.Caption = Caption ?? Name;
            parameter.Optional = Optional;
            parameter.Visible = Visible;
            parameter.F2Support = F2Support;
            parameter.Memo = Memo;
            parameter.Extension = Extension;
            parameter.EnumValues = EnumValues;
            return parameter;
        }
    }
}

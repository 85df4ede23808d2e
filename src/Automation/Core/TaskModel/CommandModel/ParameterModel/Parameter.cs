using System;
using System.Collections;
using System.Collections.Generic;
using Automation.Core.Shared.Enums;

namespace Automation.Core.TaskModel.CommandModel.ParameterModel
{
    public interface IParameter
    {
        /// <summary>The name the command knows the parameter by.</summary>
        string Name { get; }

        /// <summary>The word that stands for the parameter in a command's expert text.</summary>
        string ExpertWord { get; }

        string Caption { get; }

        BaseObjectsTypes Type { get; }

        object Value { get; set; }

        object DefaultValue { get; }

        /// <summary>The value with its type; setting null clears the value and keeps the type.</summary>
        ParameterValue BaseValue { get; set; }

        bool Optional { get; }

        bool Visible { get; }

        /// <summary>True when F2 offers a picker for the value.</summary>
        bool F2Support { get; }

        /// <summary>True when the value is a multi-line text.</summary>
        bool Memo { get; }

        /// <summary>The file extensions a file value may have.</summary>
        string Extension { get; }

        /// <summary>
        /// The values the parameter may take, keyed by the value stored in the command; the
        /// dictionary's value is the word the expert text uses for it (forExpert) or the caption
        /// shown for it. Null when any value is allowed.
        /// </summary>
        Dictionary<string, string> GetEnumValues(bool forExpert);
    }

    /// <summary>A parameter's value together with the type of value it holds.</summary>
    public class ParameterValue
    {
        public ParameterValue(BaseObjectsTypes type, object value)
        {
            Type = type;
            Value = value;
        }

        public BaseObjectsTypes Type { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>One value of an enumerated parameter; its expert word and caption are the value itself when not given.</summary>
    public class EnumValue
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Value;
        [System.Xml.Serialization.XmlAttribute]
        public string ExpertWord;
        [System.Xml.Serialization.XmlAttribute]
        public string Caption;
    }

    public class Parameter : IParameter
    {
        private ParameterValue baseValue;

        public Parameter(string name, string expertWord, BaseObjectsTypes type, object defaultValue)
        {
            Name = name;
            ExpertWord = string.IsNullOrEmpty(expertWord) ? name : expertWord;
            Caption = name;
            DefaultValue = defaultValue ?? string.Empty;
            Visible = true;
            baseValue = new ParameterValue(type, DefaultValue);
        }

        public string Name { get; private set; }

        public string ExpertWord { get; private set; }

        public string Caption { get; set; }

        public BaseObjectsTypes Type
        {
            get { return baseValue.Type; }
        }

        public object Value
        {
            get { return baseValue.Value; }
            set { baseValue.Value = value; }
        }

        public object DefaultValue { get; private set; }

        public ParameterValue BaseValue
        {
            get { return baseValue; }
            set { baseValue = value ?? new ParameterValue(baseValue.Type, null); }
        }

        public bool Optional { get; set; }

        public bool Visible { get; set; }

        public bool F2Support { get; set; }

        public bool Memo { get; set; }

        public string Extension { get; set; }

        /// <summary>The enumerated values; null or empty when any value is allowed.</summary>
        public List<EnumValue> EnumValues { get; set; }

        public Dictionary<string, string> GetEnumValues(bool forExpert)
        {
            if (EnumValues == null || EnumValues.Count == 0)
                return null;
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (EnumValue item in EnumValues)
                values[item.Value] = (forExpert ? item.ExpertWord : item.Caption) ?? item.Value;
            return values;
        }

        public Parameter Clone()
        {
            Parameter copy = (Parameter)MemberwiseClone();
            copy.baseValue = new ParameterValue(Type, Value);
            return copy;
        }
    }

    /// <summary>A command's parameters, in order, looked up by position or by name.</summary>
    public class ParameterCollection : IEnumerable<IParameter>
    {
        private readonly List<IParameter> items = new List<IParameter>();

        public int Count
        {
            get { return items.Count; }
        }

        public IParameter this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>The parameter with this name, ignoring case; null when there is none.</summary>
        public IParameter this[string name]
        {
            get
            {
                foreach (IParameter parameter in items)
                {
                    if (string.Equals(parameter.Name, name, StringComparison.OrdinalIgnoreCase))
                        return parameter;
                }
                return null;
            }
        }

        /// <summary>The parameter whose expert word is this one, ignoring case; null when none.</summary>
        public IParameter GetByExpertWord(string expertWord)
        {
            foreach (IParameter parameter in items)
            {
                if (string.Equals(parameter.ExpertWord, expertWord, StringComparison.OrdinalIgnoreCase))
                    return parameter;
            }
            return null;
        }

        public void Add(IParameter parameter)
        {
            items.Add(parameter);
        }

        public IEnumerator<IParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

/*
 * Holds a task's variables. Variable is a plain name, type and string value, and
 * VariableCollection keeps variables in the order they were added, with lookup by name.
 * Task.Variables exposes the collection, and TaskFile writes each entry as a Variable and adds the
 * ones it reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Automation.Core.TaskModel.VariableModel
{
    public interface IVariable
    {
        string Name { get; set; }

        Variable.Types Type { get; set; }

        string Value { get; set; }
    }

    /// <summary>A variable of a task; the expert text names it as $Name$.</summary>
    public class Variable : IVariable
    {
        public enum Types
        {
            Value,
            List,
            Array,
        }

        /// <summary>
        /// XmlSerializer uses this public parameterless constructor when reading a Variable from a
        /// task file. Type stays Types.Value, the enum's zero value.
        /// </summary>
        public Variable()
        {
            Name = string.Empty;
            Value = string.Empty;
        }

        public Variable(string name, Types type, string value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; set; }

        public Types Type { get; set; }

        public string Value { get; set; }
    }

    /// <summary>The variables of a task, looked up by name ignoring case.</summary>
    public class VariableCollection : IEnumerable<IVariable>
    {
        private readonly List<IVariable> items = new List<IVariable>();

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>The variable with this name; null when there is none.</summary>
        public IVariable this[string name]
        {
            get
            {
                // This is a linear scan with an ordinal case-insensitive compare, so "Count" finds
                // "count". Add does not reject duplicates, so when two names differ only in case,
                // the one added first is returned.
                foreach (IVariable variable in items)
                {
                    if (string.Equals(variable.Name, name, StringComparison.OrdinalIgnoreCase))
                        return variable;
                }
                return null;
            }
        }

        public void Add(IVariable variable)
        {
            items.Add(variable);
        }

        public IEnumerator<IVariable> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

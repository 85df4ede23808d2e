/*
 * Holds a fixed table of read-only system variables in named categories and answers whether a name
 * is one of them. Each category builds its variables from the names it is given. IsSystemVariable
 * scans every category in order and compares names ignoring case, so "date" matches "Date".
 */
using System;
using System.Collections.Generic;

namespace Automation.Core.SystemVariables
{
    /// <summary>A variable every task has, such as the date; it is read, never set.</summary>
    public class SystemVariable
    {
        public SystemVariable(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Category
    {
        /// <summary>
        /// With no names given, variables is an empty array and the category has no variables.
        /// </summary>
        public Category(string name, params string[] variables)
        {
            Name = name;
            Variables = new List<SystemVariable>();
            foreach (string variable in variables)
                Variables.Add(new SystemVariable(variable));
        }

        public string Name { get; private set; }

        public List<SystemVariable> Variables { get; private set; }
    }

    /// <summary>The system variables, by category.</summary>
    public static class Manager
    {
        /// <summary>
        /// Built once when the class is first used; only these names count as system variables.
        /// </summary>
        public static readonly List<Category> Categories = new List<Category>
        {
            new Category("Date and Time", "Date", "Time", "Year", "Month", "Day", "Hour", "Minute", "Second", "Millisecond"),
            new Category("System", "Machine", "Clipboard", "CurrentDirectory"),
        };

        public static bool IsSystemVariable(string name)
        {
            foreach (Category category in Categories)
            {
                foreach (SystemVariable variable in category.Variables)
                {
                    if (string.Equals(variable.Name, name, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            // A null or unknown name also ends here, since no stored name equals it.
            return false;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Automation.Core.TaskModel.WindowModel
{
    /// <summary>A window a task's commands work in, known by its title and class.</summary>
    public class WindowStructure
    {
        public string Title { get; set; }

        public string ClassName { get; set; }
    }

    /// <summary>The number that stands for a window of a task in a command's parameters.</summary>
    public struct Indicator
    {
        public Indicator(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }

        public static Indicator Parse(string text)
        {
            return new Indicator(int.Parse(text.Trim()));
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>The windows of a task; a window's indicator is its position, counted from 1.</summary>
    public class WindowCollection
    {
        private readonly List<WindowStructure> items = new List<WindowStructure>();

        public List<WindowStructure> Items
        {
            get { return items; }
        }

        /// <summary>The window the indicator stands for; null when there is none.</summary>
        public WindowStructure GetWindow(Indicator indicator)
        {
            if (indicator.Value < 1 || indicator.Value > items.Count)
                return null;
            return items[indicator.Value - 1];
        }

        /// <summary>
        /// The indicator of the window with the same title and class, adding the window first
        /// when the task does not have it yet.
        /// </summary>
        public Indicator GetIndicator(WindowStructure window)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Title == window.Title && items[i].ClassName == window.ClassName)
                    return new Indicator(i + 1);
            }
            items.Add(new WindowStructure { Title = window.Title, ClassName = window.ClassName });
            return new Indicator(items.Count);
        }
    }
}

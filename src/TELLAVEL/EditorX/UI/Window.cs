using System.Collections.Generic;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.WindowModel;

namespace TELLAVEL.EditorX.UI
{
    /// <summary>
    /// Sets the window a command works in. The command's WindowScope parameter holds the indicator
    /// of one of its task's windows; choosing a window the task lacks adds it to the task.
    /// </summary>
    public class Window
    {
        private const string WindowScope = "WindowScope";

        private WindowStructure current;

        /// <summary>
        /// Reads the window the command works in (null when it has none), as the starting point
        /// for SetWindowIndicator; with newWindow it starts from no window instead.
        /// </summary>
        public WindowStructure GetCurrentWinStructure(ICommand command, bool newWindow)
        {
            this.current = null;
            object scope = command.GetParameter(WindowScope);
            if (!newWindow && scope != null && command.ParentTask != null && scope.ToString().Trim().Length > 0)
            {
                this.current = command.ParentTask.Windows.GetWindow(Indicator.Parse(scope.ToString()));
            }
            return this.current;
        }

        /// <summary>
        /// Points the command at the window titled title, chosen at selectedIndex of the suggestion
        /// list (items, with their window classes in classNames). A title typed rather than chosen
        /// keeps the current window's class. isVariable marks the title as a variable ($title$).
        /// The list's divider (insertionIndex) does not change the choice.
        /// </summary>
        public void SetWindowIndicator(ICommand command, string title, bool isVariable, string[] items, int selectedIndex, List<string> classNames, int insertionIndex)
        {
            string className = this.current == null ? string.Empty : this.current.ClassName;
            if (items != null && selectedIndex >= 0 && selectedIndex < items.Length && items[selectedIndex] == title
                && classNames != null && selectedIndex < classNames.Count)
            {
                className = classNames[selectedIndex];
            }
            this.SetWindow(command, isVariable ? "$" + title + "$" : title, className);
        }

        /// <summary>
        /// Points the command at the window a variable names; aliases maps a name written in the
        /// text to the variable it stands for.
        /// </summary>
        public void SetVariableAsWindowIndicator(ICommand command, string value, Dictionary<string, string> aliases)
        {
            string name = value.Trim('$');
            string variable;
            if (aliases != null && aliases.TryGetValue(name, out variable))
            {
                name = variable;
            }
            this.SetWindow(command, "$" + name + "$", string.Empty);
        }

        private void SetWindow(ICommand command, string title, string className)
        {
            WindowStructure window = new WindowStructure { Title = title, ClassName = className };
            this.current = window;
            command.SetParameter(WindowScope, command.ParentTask.Windows.GetIndicator(window));
        }
    }
}

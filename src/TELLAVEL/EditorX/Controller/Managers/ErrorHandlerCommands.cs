using System.Collections.Generic;
using Automation.Core.TaskModel.CommandModel;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>The task's error handling commands, keyed by their position in the task.</summary>
    public class ErrorHandlerCommands : SortedDictionary<int, ICommand>
    {
    }
}

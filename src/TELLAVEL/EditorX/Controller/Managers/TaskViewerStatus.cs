using System.Collections.Generic;
using Automation.Core.TaskModel;
using TELLAVEL.EditorX.Controller.Normal_View;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// What a TaskViewer shows, kept so that another viewer can be restored to it
    /// (TaskViewer.GetTaskViewerStatus / SetTaskviewer).
    /// </summary>
    public class TaskViewerStatus
    {
        public ITask Task;
        public ViewModes ViewMode;
        public bool UpdateTaskFlag;
        public int[] SelectedIndexCollection;
        public ViewFilters FiltersNormalView = new ViewFilters();
        public ViewFilters FiltersVisualizeView = new ViewFilters();
        public Dictionary<string, bool> VariablesDct;
        public UndoRedo _undoredo = new UndoRedo();
        public int AvatarRepositoryIndexNV;
        public int AvatarRepositoryIndexEV;
    }

    /// <summary>Which kinds of commands a view shows.</summary>
    public class ViewFilters
    {
        public bool IsMouseClicks = true;
        public bool IsDelays = true;
        public bool IsKeystrokes = true;
        public bool IsSMARTRecorder = true;
        public bool IsOthers = true;
        public bool IsWindows = true;
        public string Windowname = string.Empty;
        public bool IsCheckpoint = true;
    }
}

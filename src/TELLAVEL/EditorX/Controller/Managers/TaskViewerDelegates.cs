/*
 * Delegate types for the notifications a task viewer sends to its host; each passes only the value
 * in its signature.
 */
namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Passes the whole task rather than an index.
    /// </summary>
    public delegate void LoadTaskDelegate(Automation.Core.TaskModel.ITask task);
    // The events a TaskViewer raises to its host.
    public delegate void TaskUpdate(TaskActions action);
    public delegate void RunFromStep(int commandId);
    public delegate void EnableDebugButton(bool enable);
    public delegate void EnableDisableSnapImage(bool enable);
    public delegate void EnableDisableDebugWatch(bool enable);
    public delegate void VisibleNONCBSCommand(bool visible);
    public delegate void DisableDebugging(bool enable);
    public delegate void TogglesSnapPoint();
    public delegate void ExpertViewVisibleDelegate(bool visible);
}

/*
 * Keys for the expert form's top and left and for X and Y, zero defaults for X and Y, and the
 * error text for a failed load of the viewer.
 */
namespace TELLAVEL.EditorX.Resources
{
    /// <summary>Settings names and defaults of the task viewer.</summary>
    public static class TaskViewerConstants
    {
        public const string EXPERT_FORM_TOP = "ExpertFormTop";
        public const string EXPERT_FORM_LEFT = "ExpertFormLeft";
        public const string X_KEY = "X";
        public const string Y_KEY = "Y";
        public const int X_VALUE = 0;
        public const int Y_VALUE = 0;
        public const string TaskViewerControlLoad = "Error while loading the task viewer.";
    }
}

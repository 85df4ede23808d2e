namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// State shared across the controller's forms and controls. Partial, so that each part of the
    /// controller declares beside its own code the members it shares.
    /// </summary>
    public static partial class Global
    {
        /// <summary>
        /// Set once loading has completed; frmLoadingController closes itself when it sees it.
        /// </summary>
        public static bool isLoadingCompleted;
    }
}

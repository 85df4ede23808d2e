/*
 * Enumerations for the editor controller: context-menu action names, kinds of step changes, view
 * modes, search direction, loop data sources and task actions.
 */
using System;

namespace TELLAVEL.EditorX.Controller
{
    /// <summary>
    /// Action names
    /// </summary>
    enum ActionNames
    {
        mnuEdit,
        mnuDelete,
        mnuDuplicate,
        mnuCopy,
        mnuPaste,
        mnuUndo,
        mnuRedo,
        mnuConvertToVariable,
        mnuConvertToPrompt,
        mnuConvertToWebControlExists,
        mnuConvertToWindowControlExists,
        mnuInsertIf,
        mnuInsertErrorHandling,
        mnuRunfromstep,
        mnuChangeWindowTitle,
        mnuSetBreakPoint,
        mnuSetSnapPoint,
        mnuEnable,
        mnuDisable,
        mnuMoveDown,
        mnuMoveUp,
        mnuBulkEdit,
        mnuConvertToIfCondition,
        mnuInsertCheckpoint
    }
    public enum ActionType
    {
        /// <summary>
        /// Add is 0, the default for an unassigned ActionType.
        /// </summary>
        Add,
        Update,
        Delete,
        Enable,
        Disable,
        MoveUp,
        MoveDown,
        ToggleBreakPoint,
        ToggleSnapPoint,
        DragDropAdd,
        DragDropDelete
    }

    public enum ViewModes
    {
        Normal,
        Visualize,
        Expert
    }

    internal enum FindDirection
    {
        /// <summary>
        /// Up starts at 1, so Down is 2 and no member has the default 0; an unassigned
        /// FindDirection matches neither.
        /// </summary>
        Up = 1,
        Down
    }

    internal enum LoopTypes
    {

        /// <summary>
        /// none is 0, the default for an unset LoopTypes value.
        /// </summary>
        none,
        excel,
        ie,
        db,
        file,
        folder,
        csv,
        email,
        xml
    }

    public enum TaskActions
    {
        Update,
        Save,
        ErrorHandling
    }
}

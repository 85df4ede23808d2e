namespace Automation.Core.Shared.Enums
{
    /// <summary>
    /// The kinds of objects and values the editor knows: the type of a parameter's value, and
    /// the kinds of items the expert view's suggestion lists offer.
    /// </summary>
    public enum BaseObjectsTypes
    {
        None,
        UNDEFINED,
        Boolean,
        Image,
        File,
        List,
        Variable,
        Param,
        Command,
        Window,
        Project,
        Session,
        Workspace,
        TaskManager,
        TaskMethod,
        SearchDocument,
        PrinterDevice,
        AAService,
        ConnectionObject,
        ControlObject,
        CNCTypeDefinition,
        InputValidator,
        Intellisense,
        OmronFactoryInterface,
        OBJECTS_TASKS,
        OBJECTS_GROUPS,
        OBJECTS_COMMANDS,
        OBJECTS_FUNCTIONS,
        OBJECTS_FIELDS,
        OBJECTS_VARIABLES,
        OBJECTS_FUNCTION_PARAMETER_ENUM,
        OBJECTS_FUNCTION_PARAMETER_STRING,
        OBJECTS_FUNCTION_PARAMETER_VARIABLE,
        commandHandlingId,
        handlerId,
        serviceId,
        windowId,
    }

    /// <summary>What a task file holds.</summary>
    public enum TaskTypes
    {
        Task,
        Bot,
    }
}

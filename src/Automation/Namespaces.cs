// Namespaces that files of the tree import, but from which they use nothing: declared so that
// their using lines stand.
namespace Automation.Commands { }
namespace Automation.Core.BaseClasses { }
namespace Automation.Core.BaseObjects { }
namespace Automation.Core.Interfaces { }
namespace Automation.Core.Shared.Api.Common { }
namespace Automation.Core.Shared.Api.CommonInterfaces { }
namespace Automation.Core.Shared.Api.OmronV6 { }
namespace Automation.Core.Shared.Api.OmronV8 { }
namespace Automation.Core.Shared.Api.UIEditorCommon { }
namespace Automation.Core.Shared.Assets { }
namespace Automation.Core.Shared.Structures { }
namespace Automation.Core.TaskModel.ParameterModel { }
namespace Automation.Core.Validations { }
namespace Automation.Common.Users { }
namespace Automation.Editorx.Common { }
namespace TA.Automation.Core.Common.Exceptions { }
namespace TA.Automation.Core.Common.Exceptions.Automation { }
namespace TA.Automation.Core.Common.Interprocess { }
namespace TA.Automation.Core.Common.Processes { }
namespace TELLAVEL.Language { }
namespace TELLAVEL.UserEvents { }
namespace TELLAVEL.VariablePackage { }

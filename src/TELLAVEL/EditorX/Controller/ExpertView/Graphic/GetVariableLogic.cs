/*
 * Opens the variable picker that fits a command in the graphic expert view and returns the chosen
 * variable. GetVariableList clears F2Support.SelectedVariable and picks a branch by the command's
 * Group and then by its Name. Each branch either calls F2Support.ShowVaribleSelector or
 * FillVariableCombo with a fixed set of flags, or falls back to ShowVariableDropDown, which picks
 * flags by object type. Around some calls it toggles the static flags F2Support.isReadFromTextFile
 * and isSpecialCharacter, which the selector can read while it runs. The result is read back from
 * F2Support.SelectedVariable after the selector returns.
 */
using System;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.Shared.Enums;
using System.Windows.Forms;
using TELLAVEL.CustomControls;
using TELLAVEL.EditorX.UI;
using System.Collections.Generic;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
public class GetVariableLogic
{
/// <summary>
/// Built lazily by the first call that reaches the name-switch group with a non-null name. It maps
/// six command names to case numbers 0 to 5 and is shared by all instances.
/// </summary>
private static Dictionary<string, int> commandNameIndex;

/// <summary>
/// command and command.Group must be non-null, since Group.Equals is called on every path.
/// listTypeVariable must be non-null wherever ToLower is called on it.
/// </summary>
public string GetVariableList(ICommand command, BaseObjectsTypes objType, string listTypeVariable)
{
// Reset first, so a variable left over from an earlier call is not returned when this call stores
// nothing.
F2Support.SelectedVariable = string.Empty;
if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(147354)))
{
string a = command.Name;
if (a == AppResources.ModuleLoader.DecryptPayloadString(147376))
{
// The flag is off only while this selector runs. Afterwards it is set to true, not back to
// whatever value it held before.
F2Support.isReadFromTextFile = false;
F2Support.ShowVaribleSelector(null, command, false, false, true, false, true, false, true);
F2Support.isReadFromTextFile = true;
}
else if (a == AppResources.ModuleLoader.DecryptPayloadString(147418))
{
F2Support.ShowVaribleSelector(null, command, true, false, true, true, false, false, true);
}
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(147456)))
{
string name = command.Name;
if (name != null && name == AppResources.ModuleLoader.DecryptPayloadString(147470))
{
// Input validators get a direct selector call with their own flag set. Every other object type
// goes through ShowVariableDropDown.
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, true);
}
}
else
{
this.ShowVariableDropDown(command, objType);
}
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(147482)))
{
string name2 = command.Name;
if (name2 != null && name2 == AppResources.ModuleLoader.DecryptPayloadString(147498))
{
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, true);
}
}
else
{
this.ShowVariableDropDown(command, objType);
}
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(147516)))
{
string a1 = command.Name;
if (a1 == AppResources.ModuleLoader.DecryptPayloadString(147554))
{
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
// Fills the combo instead of opening the selector. The third argument is a fixed string resolved
// through AppResources.ModuleLoader.
F2Support.FillVariableCombo(command, null, AppResources.ModuleLoader.DecryptPayloadString(147656), false, false, false, true, false, true);
}
}
else if (a1 == AppResources.ModuleLoader.DecryptPayloadString(147590))
{
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
// ShowVariableDropDown clears and restores this same flag for InputValidator, so it is true again
// once the inner call returns.
F2Support.isReadFromTextFile = false;
this.ShowVariableDropDown(command, objType);
F2Support.isReadFromTextFile = true;
}
}
else if (a1 == AppResources.ModuleLoader.DecryptPayloadString(147628))
{
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
F2Support.FillVariableCombo(command, null, AppResources.ModuleLoader.DecryptPayloadString(147722), false, false, false, true, false, true);
}
}
else
{
this.ShowVariableDropDown(command, objType);
}
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(147788)))
{
string b = command.Name;
// -1 sends the switch to the default case. A null name skips the lookup and also ends up there.
int num = -1;
if (b != null)
{
if (commandNameIndex == null)
{
Dictionary<string, int> dictionary = new Dictionary<string, int>(6);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147804), 0);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147818), 1);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147830), 2);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147856), 3);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147874), 4);
dictionary.Add(AppResources.ModuleLoader.DecryptPayloadString(147886), 5);
commandNameIndex = dictionary;
}
// On a miss, TryGetValue sets num to 0. Without this reset, any unknown name would run case 0.
if (!commandNameIndex.TryGetValue(b, out num))
{
num = -1;
}
}
switch (num)
{
case 0:
// The flag is raised only when listTypeVariable matches this case's string exactly, with
// case-sensitive ==, so the selector opened below sees it.
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(147904))
{
F2Support.isSpecialCharacter = true;
}
if (objType != BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
F2Support.isReadFromTextFile = false;
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, false);
F2Support.isReadFromTextFile = true;
}
break;
case 1:
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(147926))
{
F2Support.isSpecialCharacter = true;
}
// This match ignores the caller's casing because listTypeVariable is lowered first. A null
// listTypeVariable throws here.
if (listTypeVariable.ToLower() == AppResources.ModuleLoader.DecryptPayloadString(147948))
{
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, false);
}
else if (objType == BaseObjectsTypes.InputValidator)
{
this.ShowVariableDropDown(command, objType);
}
else
{
this.ShowVariableDropDown(command, objType);
}
break;
case 2:
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(147976) || listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148004))
{
F2Support.isSpecialCharacter = true;
}
this.ShowVariableDropDown(command, objType);
break;
case 3:
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148030))
{
F2Support.isSpecialCharacter = true;
}
this.ShowVariableDropDown(command, objType);
break;
case 4:
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148048))
{
F2Support.isSpecialCharacter = true;
}
this.ShowVariableDropDown(command, objType);
break;
case 5:
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148066) || listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148084))
{
F2Support.isSpecialCharacter = true;
}
this.ShowVariableDropDown(command, objType);
break;
default:
this.ShowVariableDropDown(command, objType);
break;
}
// Cleared after every case, so a flag raised above does not carry into later selector calls.
F2Support.isSpecialCharacter = false;
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(148102)))
{
string a2 = command.Name;
if (a2 == AppResources.ModuleLoader.DecryptPayloadString(148114))
{
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, false);
}
else if (a2 == AppResources.ModuleLoader.DecryptPayloadString(148126))
{
F2Support.ShowVaribleSelector(null, command, false, true, true, true, false, false, true);
}
else
{
this.ShowVariableDropDown(command, objType);
}
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(148140)) || command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(148172)))
{
string b2 = command.Name;
if (b2 != null && b2 == AppResources.ModuleLoader.DecryptPayloadString(148180))
{
if (listTypeVariable == AppResources.ModuleLoader.DecryptPayloadString(148200))
{
F2Support.isSpecialCharacter = true;
}
this.ShowVariableDropDown(command, objType);
}
else
{
this.ShowVariableDropDown(command, objType);
}
// Cleared after this branch whether or not it was raised.
F2Support.isSpecialCharacter = false;
}
else if (command.Group.Equals(AppResources.ModuleLoader.DecryptPayloadString(148214)))
{
string b3 = command.Name;
if (b3 != null && b3 == AppResources.ModuleLoader.DecryptPayloadString(148226))
{
// As in case 1, this comparison is done in lower case and needs a non-null listTypeVariable.
if (listTypeVariable.ToLower() == AppResources.ModuleLoader.DecryptPayloadString(148244))
{
F2Support.ShowVaribleSelector(null, command, false, false, true, false, true, false, true);
}
else if (objType != BaseObjectsTypes.InputValidator)
{
F2Support.ShowVaribleSelector(null, command, false, false, true, false, true, false, true);
}
else
{
F2Support.ShowVaribleSelector(null, command, true, false, false, false, false, false, true);
}
}
else
{
this.ShowVariableDropDown(command, objType);
}
}
else
{
this.ShowVariableDropDown(command, objType);
}
// Holds whatever the selector or combo stored during this call, or the empty string set at the
// start.
return F2Support.SelectedVariable;
}
/// <summary>
/// Fallback picker: TaskManager and InputValidator each get their own flag set, and every other
/// object type gets a third. For example, TaskManager passes true, false, true, false, true, false,
/// true and returns without touching isReadFromTextFile.
/// </summary>
private void ShowVariableDropDown(ICommand command, BaseObjectsTypes objType)
{
if (objType == BaseObjectsTypes.TaskManager)
{
F2Support.ShowVaribleSelector(null, command, true, false, true, false, true, false, true);
return;
}
if (objType == BaseObjectsTypes.InputValidator)
{
// Same pattern as in GetVariableList: the flag is off for this call only, then set to true.
F2Support.isReadFromTextFile = false;
F2Support.ShowVaribleSelector(null, command, false, false, true, false, true, false, true);
F2Support.isReadFromTextFile = true;
return;
}
F2Support.ShowVaribleSelector(null, command, true, true, true, true, false, false, true);
}
}
}

/*
 * Holds the controller's shared strings in one class: path fragments, string keys, message texts,
 * format patterns and parameter labels. Members marked const are copied into calling code at
 * compile time, so changing one means rebuilding every assembly that uses it; the static and
 * readonly fields are read at run time instead. Four public static fields (taskFileExtension,
 * MyTasksPath, ElveRoTitle, SwitchingErrorMessage) are not readonly and can be reassigned by any
 * code. The fields that call Routines are filled once, when the class is first initialized.
 */
using System;
using Automation.Common;
namespace TELLAVEL.EditorX.Controller
{
    public class ControllerConstants
    {
        /// <summary>
        /// Starts with a backslash so it can be appended straight to a folder path with no
        /// separator, as MyTasksPath does with its own fragment.
        /// </summary>
        public const string MRUFileName = "\\MRU.xml";
        public const string AAPathName = "\\Testing Anywhere";
        public const string MyTasks = "My Projects";
        public const string ElveRoNode = "ElveRo";
        public const string RecentFilesNode = "RecentFiles";
        public const string FilePathNode = "FilePath";
        public const string RecentSavePathsNode = "RecentSavePaths";
        public const string TaskPathNode = "TaskPath";
        public const string FolderNameNode = "FolderName";
        public const string OpenTaskPathNode = "OpenTaskPath";
        public const string PathAttribute = "Path";
        public const string ProductVersionNode = "ProductVersion";
        /// <summary>
        /// Takes the value of EnvironmentVariables.EXT_TASKFILE when the class is initialized; a
        /// later reassignment of that source is not seen here.
        /// </summary>
        public static string taskFileExtension = Automation.Common.EnvironmentVariables.EXT_TASKFILE;

        #region MyTasks / MyProject constants

        /// <summary>
        /// Built from the application path plus a literal folder name rather than from MyTasks, so
        /// editing MyTasks does not change this path.
        /// </summary>
        public static string MyTasksPath = Automation.Common.Routines.GetApplicationPath() + "\\My Projects";

        #endregion MyTasks / MyProject constants

        #region String Constants

        #region Browse Folder Constants
        /// <summary>
        /// Unlike its neighbours this is readonly static rather than const, so its value is read at
        /// run time and not inlined into callers.
        /// </summary>
        public readonly static string msgDirectoryDoesnotExist = "The specified My Projects Directory does not exist. Do you want to create a new Directory here?";
        public const string msg_FileNameBlank = "Please Enter the file name.";
        public const string msg_PasswordBlank = "Please enter a password.";
        public const string msg_PasswordMismatch = "Passwords do not match.";
        public const string msg_WarnPasswordProtection = "Are you sure you do not want to password protect the Test while running or editing?";
        public const string msg_FolderNameBlank = "The folder name cannot be blank.";
        public const string msg_FolderExists = "Folder already exists.Please enter another folder name.";
        /// <summary>
        /// Pattern for string.Format: {0} is placed between double quotes.
        /// </summary>
        public readonly static string msg_DeleteActionConfirmation = "Are you sure you want to delete the \"{0}\" Action?";
        /// <summary>
        /// One format slot, {0}, sits in single quotes; the \r\n pairs put blank lines between the
        /// three sentences.
        /// </summary>
        public readonly static string msg_ConfirmArraySize = "Are you sure you want to continue?\r\n\r\nArray size of " +
            "'{0}' is greater than 1000,\r\n\r\nthis will affect Client performance.";
        public const string msg_DeleteImageConfirmation = "Deleting this image will delete image from the test.\nAre you sure you want to delete it?";
        public const string msg_FileDoesnotExist = "File doesnt exist";
        public const string msg_ValueNotEntered = "Please enter the value.";
        public const string msg_ConfirmValueDelete = "Are you sure you want to delete the value?";
        #endregion
        /// <summary>
        /// Filled from GetProductTitle once, at class initialization.
        /// </summary>
        public static string ElveRoTitle = Automation.Common.Routines.GetProductTitle();

        #region Validation Constants

        public const string msg_ValidNameNotEntered = "Please Enter a valid Name.";
        public const string msg_ValidVariableNameNotEntered = "Please specify a valid Variable name.";
        public const string msg_NameBeginsWithNumbers = "Invalid Name.The Name should not begin with Numbers.";
        /// <summary>
        /// Begins with a space and has no subject, so the caller puts the offending name in front
        /// of it.
        /// </summary>
        public const string msg_NameIsSystemVariable = " is a $System Variable$. Please Enter a Valid Name.";
        public const string msg_VariableWithSameNameExists = "Variable with same name is already present in local variables";
        public const string msg_NullValueAssigned = "You are assigning NULL value to the variable!\nAre you sure you want to continue?";
        public const string msg_TextFileNameNotEntered = "Please enter a valid filename with .txt extension.";
        public const string msg_LengthLeftEmpty = "\"Length\" Cannot be Empty.";
        public const string msg_NonNumericLengthEntered = "\"Length\" should be Numeric.";
        /// <summary>
        /// Both ends of the allowed range, 1 and 255, are written into the text, so it has to be
        /// kept in line with whatever check shows it.
        /// </summary>
        public const string msg_SelectAppropriateRange = "Please specify length between 1 and 255.";
        public const string msg_FromRangeLeftEmpty = "\"Range From\" Cannot be Empty.";
        public const string msg_NonNumericFromRangeEntered = "\"Range From\" should be Numeric.";
        public const string msg_ToRangeLeftEmpty = "\"Range To\" Cannot be Empty.";
        public const string msg_NonNumericToRangeEntered = "\"Range To\" should be Numeric.";
        public const string msg_ToRangeSmallerThanFrom = "'To' field/value cannot be smaller than or equal to 'From' field/value.";
        public const string msg_ListLeftEmpty = "Enter atleast one List Value.";
        /// <summary>
        /// Unlike the other format patterns this one is const, so it is inlined; {0} is shown in
        /// double quotes.
        /// </summary>
        public const string msg_ConfirmDelete = "Are you sure you want to delete the \"{0}\" variable?";
        /// <summary>
        /// Ends with a space, and msg_CreateFile below starts with '. ', so the two fit around a
        /// file name placed between them.
        /// </summary>
        public const string msg_CannotFindFile = "Cannot find file ";
        public const string msg_CreateFile = ". Please create file and then click on 'Open File'.";
        public const string msg_EmptyReadVariableFromFile = "Please enter the path of the file and then click on ‘Open File’.";
        public const string msg_ArrayLeftEmpty = "Enter atleast one Array Value.";
        public const string msg_ArrayBlankValueEntered = "Blank values not allowed in array.";
        /// <summary>
        /// Three format slots in order: {0} in single quotes, then {1} and {2}; string.Format
        /// throws FormatException if given fewer than three arguments.
        /// </summary>
        public static readonly string msg_ReplaceVariable = "Replace '{0}' with {1} '{2}' ?";
        /// <summary>
        /// Extensions carry the leading dot and are lowercase; the two file-name messages below
        /// list them by hand, so adding one here does not change those texts.
        /// </summary>
        public const string xlsExtension = ".xls";
        public const string xlsxExtension = ".xlsx";
        public const string xlsmExtension = ".xlsm";
        public const string xlsbExtension = ".xlsb";
        public const string csvExtension = ".csv";
        public const string msg_ValidArrayFileNameNotEntered = "Please enter a valid filename with .xls|.xlsx|.xlsm|.xlsb extension.";
        public const string msg_ValidVariableFileNameNotEntered = "Please enter a valid filename with .xls|.xlsx|.xlsm|.xlsb|.csv extension.";
        public const string msg_ValidConnectionStringNotEntered = "Please enter 'Connection String'.";
        public const string msg_ValidQueryNotEntered = "Please enter 'Select Query'.";
        public const string msg_ValidSelectQueryNotEntered = "Please enter a valid 'Select Query'.";
        public const string msg_ValidRowNameNotEntered = "Please enter a valid row name.";
        public const string msg_ValidColumnNameNotEntered = "Please enter a valid column name.";
        public const string msg_ValidCellAddressNotEntered = "Please enter a valid cell address.";
        public const string msg_InvalidVariableValue = "Invalid variable value. It cannot contain '$'.";
        public const string msg_ValidFileNotSelected = "Please select valid file.";
        public const string msg_ValidFileNameNotEntered = "Please enter a valid file name.";
        /// <summary>
        /// Starts with a space, so the value is placed before it.
        /// </summary>
        public const string msg_InvalidValueOfVariable = " is not a valid value for the variable.";
        #endregion

        #region Shared constants

        public const string txtExtension = ".txt";
        /// <summary>
        /// Ends with ': ', so text appended after it follows the colon.
        /// </summary>
        public const string ErrorHandlerNode = "Error Handler: ";
        public const string msg_NonNumericNumber = "Please enter a numeric value.";
        public const string msg_ValueLessThanZero = "Please enter a value greater than zero.";
        #endregion

        #region TakeSnapShot Constants

        /// <summary>
        /// par_ strings are plain identifiers without spaces, while the txt_, action_ and status_
        /// strings are display text; every txt_ string except txt_SnapShot ends in ' : ' so a value
        /// can be appended.
        /// </summary>
        public const string par_Action = "Action";
        public const string action_Continue = "Action : Continue";
        public const string action_Stop = "Action : Stop Test";
        public const string par_TakeSnapShot = "TakeSnapShot";
        public const string txt_SnapShot = "Take Snapshot";
        /// <summary>
        /// Same text as FilePathNode above, but a separate constant, so changing one does not
        /// change the other.
        /// </summary>
        public const string par_FilePath = "FilePath";

        #endregion TakeSnapShot Constants

        #region RunTask Constants

        public const string par_RunTask = "RunTask";
        public const string txt_RunTask = "Run Test : ";
        /// <summary>
        /// Same text as TaskPathNode; the two are independent constants.
        /// </summary>
        public const string par_TaskPath = "TaskPath";
        public const string par_LogDataToFile = "LogDataToFile";
        public const string txt_LogToFile = "Log to File : ";
        public const string par_LogFilePath = "LogFilePath";

        #endregion RunTask Constants

        #region SendEmail Constants

        public const string par_SendEmail = "SendEmail";
        public const string txt_SendEmail = "Send Email : ";
        public const string par_EmailTo = "To";

        #endregion SendEmail Constants

        #region VariableAssignment Constants

        public const string par_VariableAssignment = "VariableAssignment";
        public const string txt_VariableAssignment = "Variable Assignment : ";
        public const string par_Variable = "Variable";

        #endregion VariableAssignment Constants

        #region SetStatus Constants

        public const string par_SetStatus = "SetStatus";
        public const string status_Fail = "Status : Fail";
        public const string status_Pass = "Status : Pass";

        #endregion SetStatus Constants

        #region Delete Variable Constants
        /// <summary>
        /// Static and not readonly, so any code can swap its text at run time; the \n splits it
        /// into two lines.
        /// </summary>
        public static string SwitchingErrorMessage = "An internal process is performing an operation your action conflicts with.\nPlease click the command and try again or restart the Client.";
        #endregion Delete Variable Constants

        #region Array / File Read-Write constants

        public const string msg_InvalidColumnNumber = "Invalid Column number. Column number starts from '1'.";
        public const string msg_ColumnNumberMissing = "Enter Column number of which data you want to retrieve from data set.";

        #endregion Array / File Read-Write constants

        #endregion String Constants
        #region Avatar Constants
        /// <summary>
        /// In both Avatar messages {0} comes right before the word 'repository'.
        /// </summary>
        public const string MsgARAddTo_Success = "Avatar succesfully added to {0} repository.";
        public const string MsgARAddTo_Failed = "Unable to add the Avatar into {0} repository. Avatar already exists.";
        #endregion Avatar Constants
    }
}

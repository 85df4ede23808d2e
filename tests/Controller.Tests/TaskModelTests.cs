/*
 * Checks the task model against a small command map that has one group, Window, with one function,
 * Open Window (API Open), and four parameters. The constructor writes the map to a temporary file,
 * loads it into the process-wide MyXmlMap and deletes the file, so every test runs against this
 * map. Tests build commands through Open and then check a save-and-load round trip, the expert
 * text in FullInputText, parameter lookup, validation, and the edition answers from Routines.
 */
using System.IO;
using Automation.Common;
using Automation.Core.Shared.Common;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;
using Automation.Core.TaskModel.VariableModel;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    // The command map is process-wide: tests that load one share this collection, so they never
    // run at the same time.
    [Collection("CommandMap")]
    public class TaskModelTests
    {
        /// <summary>
        /// Wait is a Boolean that defaults to False; State maps the expert words Normal and
        /// Maximized to the values 1 and 2; Note is optional and multi-line.
        /// </summary>
        private const string Map =
            "<CommandMap>" +
            "<Group Name='Window'><Function Name='Open Window' API='Open'>" +
            "<Parameter Name='Title' ExpertWord='Title' />" +
            "<Parameter Name='Wait' ExpertWord='Wait' Type='Boolean' Default='False' />" +
            "<Parameter Name='State' ExpertWord='State' Default='1'><Enum Value='1' ExpertWord='Normal' Caption='Normal' /><Enum Value='2' ExpertWord='Maximized' Caption='Maximized' /></Parameter>" +
            "<Parameter Name='Note' ExpertWord='Note' Optional='true' Memo='true' />" +
            "</Function></Group></CommandMap>";

        public TaskModelTests()
        {
            // MyXmlMap.Load takes a path, so the map goes through a temporary file; the file is
            // deleted right after, so Load has read it by then.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Map);
            MyXmlMap.Load(path);
            File.Delete(path);
        }

        private static Command Open(Task task, string title)
        {
            // The text "Window.Open" is the group and API name, and it resolves to the map's Open
            // Window function.
            Command command = (Command)Command.Create(task, "Window.Open");
            command.SetParameterByExpertWord("Title", title);
            return command;
        }

        [Fact]
        public void SavedTaskReadsBackWithItsCommandsParametersAndFlags()
        {
            Task task = new Task();
            task.Variables.Add(new Variable("Name", Variable.Types.Value, "x"));
            // The quotes in the title check that escaping survives the trip through the file.
            Command first = Open(task, "Notepad \"1\"");
            first.SetParameterByExpertWord("Wait", "True");
            first.SetParameterByExpertWord("State", "Maximized");
            first.HasBreakPoint = true;
            Command second = Open(task, "$Name$");
            second.SetParameter("Note", "line 1\r\nline 2");
            second.IsDisabled = true;
            second.HasSnapPoint = true;
            task.Commands.Add(first);
            // An empty command sits between the two, and it also reads back, so the task has three
            // commands.
            task.Commands.Add(new Command(task, "", ""));
            task.Commands.Add(second);

            string path = Path.GetTempFileName();
            try
            {
                // An empty string from Save means the task was written.
                Assert.Equal("", task.Save(path));
                Task read = Task.Load(path);

                Assert.Equal(path, read.FilePath);
                Assert.Equal(3, read.Commands.Count);
                for (int i = 0; i < 3; i++)
                {
                    // Each command read back must match the written one in expert text and in all
                    // three flags, and must belong to the new task.
                    ICommand expected = task.Commands[i], actual = read.Commands[i];
                    Assert.Equal(expected.FullInputText, actual.FullInputText);
                    Assert.Equal(expected.IsDisabled, actual.IsDisabled);
                    Assert.Equal(expected.HasBreakPoint, actual.HasBreakPoint);
                    Assert.Equal(expected.HasSnapPoint, actual.HasSnapPoint);
                    Assert.Same(read, actual.ParentTask);
                }
                Assert.Equal("Open Window", read.Commands[0].Name);
                // Wait comes back as a Boolean, not a string, and State holds "2", the value the
                // map gives the expert word Maximized.
                Assert.Equal(true, read.Commands[0].GetParameter("Wait"));
                Assert.Equal("2", read.Commands[0].GetParameter("State"));
                Assert.Equal("line 1\r\nline 2", read.Commands[2].GetParameter("Note"));
                // Variable names are looked up without case: "name" finds "Name".
                Assert.Equal("x", read.Variables["name"].Value);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FullInputTextIsTheExpertLine()
        {
            Task task = new Task();
            Command command = Open(task, "Say \"hi\"");
            command.SetParameterByExpertWord("State", "maximized");
            command.SetParameter("Note", "a\nb");

            // Worked example: the inner quotes are doubled, Wait appears with its default False,
            // the lowercase "maximized" becomes the map's expert word, the newline in Note is
            // written as the pilcrow U+00B6, and parameters follow the map's order.
            Assert.Equal("Window.Open(Title=\"Say \"\"hi\"\"\", Wait=\"False\", State=\"Maximized\", Note=\"a\u00B6b\")", command.FullInputText);
            // A command whose group is only a space and whose function is empty has empty expert
            // text.
            Assert.Equal("", new Command(task, " ", "").FullInputText);
            // A function the map does not know keeps the words of its text.
            Command unknown = (Command)Command.Create(task, "Mouse.Click");
            unknown.SetParameterByExpertWord("X", "10");
            Assert.Equal("Mouse.Click(X=\"10\")", unknown.FullInputText);
        }

        [Fact]
        public void ParameterLookedUpByNameOrAbsent()
        {
            Task task = new Task();
            Command command = Open(task, "Notepad");

            // The Parameters indexer ignores case, and a name it lacks gives null rather than an
            // exception.
            Assert.Equal("Notepad", command.Parameters["title"].Value);
            Assert.Equal("Notepad", command.GetParameter("Title"));
            Assert.Null(command.Parameters["Missing"]);
            Assert.Null(command.GetParameter("Missing"));
            command.SetParameter("Missing", "x");
            // After setting a name the map does not have, the command holds four parameters, the
            // number the map gives Open Window.
            Assert.Equal(4, command.Parameters.Count);
        }

        [Fact]
        public void ValidationNamesTheFaultyLine()
        {
            Task task = new Task();
            task.Commands.Add(Open(task, "Notepad"));
            Command faulty = Open(task, "");
            task.Commands.Add(faulty);
            // The empty title makes the second command invalid, and the message numbers lines from
            // one.
            Assert.StartsWith("Line 2:", task.ValidateCommands());

            // A title that names an undefined variable passes the task check, yet CommandValidator
            // still reports exactly one error for the command.
            faulty.SetParameter("Title", "$Missing$");
            Assert.Equal("", task.ValidateCommands());
            Assert.Single(new CommandValidator().GetErrors(faulty));
            // The return value lists the undefined names: Missing is reported and Date is not.
            Assert.Equal("Missing", faulty.SetParameterByExpertWord("Title", "$Missing$ and $Date$"));
            // A disabled command is skipped by task validation, so even State "9", which is
            // outside the map's values, passes.
            faulty.IsDisabled = true;
            faulty.SetParameter("State", "9");
            Assert.Equal("", task.ValidateCommands());
        }

        [Fact]
        public void EditionChecksAnswerTheLowestEdition()
        {
            // These are the answers Routines is expected to give when no other edition has been
            // set up.
            Assert.Equal(Routines.ProductTypes.IEI, Routines.GetProductType());
            Assert.Equal(Routines.CertificateTypes.IEI, Routines.GetCertificateType());
            Assert.False(Routines.IsTrialVersion());
        }
    }
}

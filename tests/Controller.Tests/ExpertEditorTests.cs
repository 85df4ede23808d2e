using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    public class ExpertEditorTests
    {
        /// <summary>
        /// The program creates the expert view with its default constructor; with no licence
        /// installed the view's licence check refuses it.
        /// </summary>
        [Fact]
        public void ExpertViewIsRefusedWithoutLicence()
        {
            Exception ex = Record.Exception(() => new ExpertViewControl());
            Assert.NotNull(ex);
            while (ex is TypeInitializationException && ex.InnerException != null)
                ex = ex.InnerException;
            Assert.IsType<LicenseException>(ex);
        }

        /// <summary>
        /// The view's debug mode is set on its options; the document that refuses undo in debug
        /// mode reads the same options.
        /// </summary>
        [Fact]
        public void DocumentReadsDebugModeFromTheSharedOptions()
        {
            var document = new TextBuffer();
            Assert.False(document.IsInDebugMode());
            var options = new TextRenderer(SystemFonts.DefaultFont);
            document.SetOptions(options);
            options.SetDebugMode(true);
            Assert.True(document.IsInDebugMode());
            Assert.Same(options, document.GetOptions());
        }

        /// <summary>
        /// A custom error shows the number after its line marker in the line column, which a
        /// double-click reads to go to that line.
        /// </summary>
        [Fact]
        public void CustomErrorShowsTheLineItNames()
        {
            using (OutputWindow window = new OutputWindow())
            {
                window.AddCustomError("Trigger", "Error in TriggerLine 12 of the task");
                ListView list = (ListView)window.Controls.Find("lvErrors", false)[0];
                Assert.Equal("12", list.Items[0].Text);
            }
        }
    }
}

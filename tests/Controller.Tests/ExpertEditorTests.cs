using System;
using System.ComponentModel;
using System.Drawing;
using eJPZdvFPFwXcVjNTy8V;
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
    }
}

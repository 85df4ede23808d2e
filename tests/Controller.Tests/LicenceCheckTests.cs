using System;
using System.ComponentModel;
using AdvancedDataGridView;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.Resources;
using LicenseProviders;
using Xunit;

namespace TA.EditorX.Controller.Tests
{
    public class LicenceCheckTests
    {
        [LicenseProvider(typeof(ActivationKeyProvider))]
        private class Licensed
        {
        }

        [Fact]
        public void CheckRefusesWithNoLicenceInstalled()
        {
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Licensed)));
        }

        [Fact]
        public void ViewerPartsUnderTheCheckRefuseToStart()
        {
            Assert.IsType<LicenseException>(Assert.Throws<TypeInitializationException>(() => new VisualizePctBoxControl()).InnerException);
            Assert.Throws<TypeInitializationException>(() => new TreeGridColumn());
            Assert.Throws<TypeInitializationException>(() => Icons.Icon0);
        }
    }
}

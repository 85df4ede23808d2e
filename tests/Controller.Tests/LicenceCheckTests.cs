using System.ComponentModel;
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
    }
}

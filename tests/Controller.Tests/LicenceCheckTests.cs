/*
 * Checks that a class naming ActivationKeyProvider as its licence provider is refused by
 * LicenseManager.Validate when no licence is installed. It also checks that licence data without a
 * valid signature is neither accepted nor stored by LicenseBytesStore.
 */
using System.ComponentModel;
using LicenseHashing;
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
        public void UnsignedLicenceDataIsNeitherAcceptedNorStored()
        {
            byte[] data = { 4, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7 };
            Assert.False(LicenseBytesStore.ValidateLicenseData(data));
            Assert.Empty(LicenseBytesStore.StoreLicenseData(data));
            // Trying to store the refused data leaves validation refusing as before.
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Licensed)));
        }
    }
}

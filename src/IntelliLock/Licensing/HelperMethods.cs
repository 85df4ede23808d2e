/*
 * Declares where a license can be held and the status values a license check can report, from
 * unchecked through evaluation, hardware, signature, server and floating-seat outcomes.
 */
using System.Management;

namespace IntelliLock.Licensing
{
    internal enum LicenseLocation
    {
        Inbuilt = 0,
        ExternalAssembly = 1,
        HDD = 2,
    }

    internal enum LicenseStatus
    {
        /// <summary>
        /// Zero, so a default-initialised status field reads as not yet checked.
        /// </summary>
        NotChecked = 0,
        Licensed = 1,
        EvaluationMode = 2,
        EvaluationExpired = 3,
        LicenseFileNotFound = 4,
        HardwareNotMatched = 5,
        InvalidSignature = 6,
        ServerValidationFailed = 7,
        Deactivated = 8,
        Reactivated = 9,
        FloatingLicenseUserExceeded = 10,
        FloatingLicenseServerError = 11
    }
}

// STAND-IN for the licence server that activation and deactivation ask. It can't be had here, so
// it always refuses: no request is sent and no licence is granted.
namespace LicenseProviders
{
    internal static class LicenseServer
    {
        internal static string Request(string activationKey, bool deactivate)
        {
            return "";
        }
    }
}

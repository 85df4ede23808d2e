// STAND-IN: the obfuscator's runtime that hides this assembly's strings. It decodes nothing:
// each number (or array) gives its own distinct, opaque, non-empty token so that callers run.
using System.Globalization;

namespace AppResources
{
    internal static class ModuleLoader
    {
        internal static string DecryptPayloadString(int id)
        {
            return "\u00A7" + id.ToString(CultureInfo.InvariantCulture);
        }

        // The obfuscator's opaque predicate: it always answers false.
        internal static bool ValidatePayload(int id)
        {
            return false;
        }
    }
}

namespace Automation.Common
{
    internal static class EncryptionRoutine
    {
        internal static string GetStringFromEncArray(uint[] data)
        {
            return "\u00A7" + string.Join(".", System.Array.ConvertAll(data, d => d.ToString("x", CultureInfo.InvariantCulture)));
        }
    }
}

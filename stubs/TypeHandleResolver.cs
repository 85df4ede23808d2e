// STAND-IN for the obfuscator's runtime that turns a metadata token of the original assembly into
// a type handle. Those tokens don't exist in this build; the one token its callers pass
// (33554817, the licence operations in LicenseActivation) names the licence provider's type.
using System;

namespace TypeHandleSource
{
    internal static class TypeHandleResolver
    {
        internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token)
        {
            return typeof(LicenseProviders.ActivationKeyProvider).TypeHandle;
        }
    }
}

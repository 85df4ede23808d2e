using System;
using IntelliLock.Licensing;

namespace ei77fVWvfZAwplbDVVj
{
    /// <summary>
    /// Tells the three listeners of the licence state, each through its own method, when a
    /// licence is deactivated or reactivated.
    /// </summary>
    internal sealed class LicenseStateNotifier
    {
        private static readonly LicenseStateNotifier instance = new LicenseStateNotifier();

        internal event Action<LicenseStatus> ProviderListener;
        internal event Action<LicenseStatus> ApplicationListener;
        internal event Action<LicenseStatus> UserListener;

        internal static LicenseStateNotifier eVqlQ44qX()
        {
            return instance;
        }

        internal void eHKsyZXMS(LicenseStatus status)
        {
            ProviderListener?.Invoke(status);
        }

        internal void emVCBiBwH(LicenseStatus status)
        {
            ApplicationListener?.Invoke(status);
        }

        internal void eQ9o0nULf(LicenseStatus status)
        {
            UserListener?.Invoke(status);
        }
    }
}

/*
 * Drives license deactivation, reactivation and license-data handling by calling
 * ActivationKeyProvider.exOh5ZxSy on a new provider with a different flag and argument combination
 * per operation. Every such call runs under the shared ActivationKeyProvider.LicenseLock.
 * LicenseActivator and LicenseBytesStore each clear a static result field before the call and read
 * it afterwards, so whatever the call leaves there becomes the returned value. After a
 * deactivation, or a reactivation the provider accepts, the new status is pushed through three
 * LicenseStateNotifier methods. ReportDeactivation and ReportInvalidLicense only show a message
 * and return false.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AppResources;
using ei77fVWvfZAwplbDVVj;
using LicenseProviders;
using TypeHandleSource;

namespace LicenseActivation
{
  internal class LicenseActivator
  {
    static LicenseActivator()
    {
      LicenseActivator.LastResult = "";
    }
    /// <summary>
    /// Reset to empty inside the lock by both deactivation methods and returned after the provider
    /// call, so it carries that call's outcome text.
    /// </summary>
    internal static string LastResult;
    /// <summary>
    /// Shows a stored message, then returns false in every case.
    /// </summary>
    public static bool ReportDeactivation()
    {
      ActivationKeyProvider.ShowMessage(ModuleLoader.DecryptPayloadString(164878));
      return false;
    }
    /// <summary>
    /// Shows a different stored message, then returns false in every case.
    /// </summary>
    public static bool ReportInvalidLicense()
    {
      ActivationKeyProvider.ShowMessage(ModuleLoader.DecryptPayloadString(165010));
      return false;
    }
    public static string DeactivateLicense()
    {
      string result;
      object lockObject;
      // Holding the shared lock keeps LastResult and the provider call from interleaving with
      // other license operations; the finally block releases it even if the call throws.
      Monitor.Enter(lockObject = ActivationKeyProvider.LicenseLock);
      try
      {
        LicenseActivator.LastResult = "";
        // Same call as DeactivateWithOptions except that the key argument is empty; the return
        // value is ignored.
        new ActivationKeyProvider().exOh5ZxSy(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554817)), null, true, false, true, false, "", "", null, false, false, false);
          // Deactivated is reported once the provider call returns without throwing, whatever it
          // returned, through all three notifier methods.
          LicenseStateNotifier.eVqlQ44qX().eHKsyZXMS(IntelliLock.Licensing.LicenseStatus.Deactivated);
          LicenseStateNotifier.eVqlQ44qX().emVCBiBwH(IntelliLock.Licensing.LicenseStatus.Deactivated);
          LicenseStateNotifier.eVqlQ44qX().eQ9o0nULf(IntelliLock.Licensing.LicenseStatus.Deactivated);
        result = LicenseActivator.LastResult;
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return result;
    }
    public static string DeactivateWithOptions(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
    {
      string result;
      object lockObject;
      Monitor.Enter(lockObject = ActivationKeyProvider.LicenseLock);
      try
      {
        LicenseActivator.LastResult = "";
        // The six options are folded into a key string by BuildActivationKey, in the slot where
        // DeactivateLicense passes an empty string.
        new ActivationKeyProvider().exOh5ZxSy(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554817)), null, true, false, true, false, ActivationKeyProvider.BuildActivationKey(option1, option2, option3, option4, option5, option6), "", null, false, false, false);
          LicenseStateNotifier.eVqlQ44qX().eHKsyZXMS(IntelliLock.Licensing.LicenseStatus.Deactivated);
          LicenseStateNotifier.eVqlQ44qX().emVCBiBwH(IntelliLock.Licensing.LicenseStatus.Deactivated);
          LicenseStateNotifier.eVqlQ44qX().eQ9o0nULf(IntelliLock.Licensing.LicenseStatus.Deactivated);
        result = LicenseActivator.LastResult;
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return result;
    }
    public static bool ReactivateLicense(string activationKey)
    {
      bool result;
      object lockObject;
      Monitor.Enter(lockObject = ActivationKeyProvider.LicenseLock);
      try
      {
        // Differs from the deactivation calls in the two flags after the first pair, and passes
        // the caller's key; a non-null result counts as success.
        if (new ActivationKeyProvider().exOh5ZxSy(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554817)), null, true, false, false, true, activationKey, "", null, false, false, false) != null)
        {
          // Reactivated is sent only on success; a null result returns false with no notification.
          LicenseStateNotifier.eVqlQ44qX().eHKsyZXMS(IntelliLock.Licensing.LicenseStatus.Reactivated);
          LicenseStateNotifier.eVqlQ44qX().emVCBiBwH(IntelliLock.Licensing.LicenseStatus.Reactivated);
          LicenseStateNotifier.eVqlQ44qX().eQ9o0nULf(IntelliLock.Licensing.LicenseStatus.Reactivated);
          result = true;
        }
        else
          result = false;
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return result;
    }
  }
}

namespace LicenseHashing
{
  internal class LicenseBytesStore
  {
    static LicenseBytesStore()
    {
      LicenseBytesStore.LicenseData = new byte[0];
    }
    /// <summary>
    /// Starts as an empty array; StoreLicenseData resets it and returns whatever it holds after the
    /// provider call.
    /// </summary>
    internal static byte[] LicenseData;
    public static bool ValidateLicenseData(byte[] data)
    {
      bool result;
      object lockObject;
      Monitor.Enter(lockObject = ActivationKeyProvider.LicenseLock);
      try
      {
        // A non-null provider result means the data passed; this call differs from
        // StoreLicenseData only in which of the last two flags is set.
        if (new ActivationKeyProvider().exOh5ZxSy(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554817)), null, true, false, false, false, "", "", data, false, true, false) != null)
          result = true;
        else
          result = false;
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return result;
    }
    public static byte[] StoreLicenseData(byte[] data)
    {
      // Cleared first so that, if the call does not set LicenseData, an empty array comes back
      // rather than bytes from an earlier call.
      LicenseBytesStore.LicenseData = new byte[0];
      object lockObject;
      Monitor.Enter(lockObject = ActivationKeyProvider.LicenseLock);
      try
      {
        new ActivationKeyProvider().exOh5ZxSy(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554817)), null, true, false, false, false, "", "", data, false, false, true);
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return LicenseBytesStore.LicenseData;
    }
    public static byte[] ComputeKeyHash()
    {
      // MD5 over the UTF-16 little-endian bytes of a stored string, giving a 16-byte digest.
      return new MD5CryptoServiceProvider().ComputeHash(Encoding.Unicode.GetBytes(ModuleLoader.DecryptPayloadString(165142)));
    }
  }
}

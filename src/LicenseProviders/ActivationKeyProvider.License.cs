using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;

namespace LicenseProviders
{
	internal partial class ActivationKeyProvider
	{
		internal static object LicenseLock;
		internal static object CacheSyncRoot;
		internal static SortedList ResourceCache;
		internal static SortedList ValueCache;
		internal static bool IsInitialized;
		internal static bool IsLoaded;
		internal static byte[] KeyBlob;
		internal static byte[] PayloadBytes;
		internal static byte[] SeedBytes;
		internal static string LicenseKeyText;
		internal static string EncodedSegment;
		internal static string CachedPath;
		internal static string ExtraSegment;
		internal static string LazyValueA;
		internal static bool LazyValueAIsSet;
		internal static string LazyValueB;
		internal static bool LazyValueBIsSet;
		internal static string LazyValueC;
		internal static bool LazyValueCIsSet;
		internal static string LazyValueD;
		internal static bool LazyValueDIsSet;
		internal static string LazyValueE;
		internal static bool LazyValueEIsSet;
		internal static string LazyValueF;
		internal static bool LazyValueFIsSet;
		internal static string LazyValueG;
		internal static bool LazyValueGIsSet;

		/// <summary>
		/// The licence file beside this assembly is read once; a type is licensed only while that
		/// file's signature verifies. With no such file, every type is refused.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return exOh5ZxSy(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);
		}

		/// <summary>
		/// The check behind every licence operation. deactivate and reactivate ask the licence
		/// server (stubs/LicenseServer.cs), which always refuses; licenseData given with
		/// validateOnly is only verified, with store it also becomes the licence file; otherwise the
		/// installed licence file is verified.
		/// </summary>
		internal License exOh5ZxSy(LicenseContext context, Type type, object instance, bool allowExceptions, bool silent, bool deactivate, bool reactivate, string activationKey, string serverAddress, byte[] licenseData, bool floating, bool validateOnly, bool store)
		{
			lock (LicenseLock)
			{
				if (deactivate || reactivate)
				{
					LicenseActivation.LicenseActivator.LastResult = LicenseServer.Request(activationKey, deactivate);
					return null;
				}
				if (licenseData != null)
				{
					if (!new LicenseInfo().VerifyAndLoad(licenseData))
						return null;
					if (store)
					{
						File.WriteAllBytes(LicenseFilePath(), licenseData);
						LicenseHashing.LicenseBytesStore.LicenseData = licenseData;
						IsLoaded = false;
					}
					return new ActivationLicense(type.FullName);
				}
				if (!IsLoaded)
				{
					IsLoaded = true;
					IsInitialized = false;
					if (File.Exists(LicenseFilePath()))
					{
						KeyBlob = File.ReadAllBytes(CachedPath);
						IsInitialized = new LicenseInfo().VerifyAndLoad(KeyBlob);
					}
				}
				if (IsInitialized)
					return new ActivationLicense(type.FullName);
			}
			return null;
		}

		private static string LicenseFilePath()
		{
			CachedPath = Path.ChangeExtension(typeof(ActivationKeyProvider).Assembly.Location, ".license");
			return CachedPath;
		}

		internal static void ShowMessage(string text)
		{
			System.Windows.Forms.MessageBox.Show(text);
		}

		/// <summary>The deactivation options as the key sent to the licence server: one digit each.</summary>
		internal static string BuildActivationKey(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
		{
			bool[] options = { option1, option2, option3, option4, option5, option6 };
			return string.Concat(Array.ConvertAll(options, o => o ? "1" : "0"));
		}

		internal static RSACryptoServiceProvider LoadVerificationKey(string keyXml)
		{
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString(keyXml);
			return rsa;
		}

		internal static bool VerifySignature(RSACryptoServiceProvider key, byte[] content, byte[] signature)
		{
			return key.VerifyData(content, new SHA1CryptoServiceProvider(), signature);
		}

		private sealed class ActivationLicense : License
		{
			private readonly string key;

			public ActivationLicense(string key)
			{
				this.key = key;
			}

			public override string LicenseKey
			{
				get { return key; }
			}

			public override void Dispose()
			{
			}
		}
	}
}

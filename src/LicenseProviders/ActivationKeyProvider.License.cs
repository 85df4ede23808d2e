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
			lock (LicenseLock)
			{
				if (!IsLoaded)
				{
					IsLoaded = true;
					CachedPath = Path.ChangeExtension(typeof(ActivationKeyProvider).Assembly.Location, ".license");
					if (File.Exists(CachedPath))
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

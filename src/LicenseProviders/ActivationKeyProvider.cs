/*
 * Stores license terms as encrypted key/value text and checks signed license bytes. LicenseData
 * writes its eight fields as field/value pairs with AppendField and AppendValue, then encrypts
 * that text with Rijndael in CBC mode and returns it as Base64; DecryptAndParse reverses the steps
 * with the same key and IV. Field names and separators come from
 * ModuleLoader.DecryptPayloadString, and the two sides stay compatible only while they use the
 * same LicenseFieldKeys entries. LicenseInfo holds feature defaults and checks a length-prefixed
 * signature block through the outer provider's VerifySignature.
 */
using System;
using System.Collections;
using System.Text;   
using System.IO;
using System.Security.Cryptography;
using System.ComponentModel;
using AppResources;

namespace LicenseProviders
{
	[DesignTimeVisible(false)]
	internal partial class ActivationKeyProvider : LicenseProvider
	{
		#region license

		/// <summary>
		/// These helpers take and return object and cast inside, so passing the wrong runtime type
		/// throws InvalidCastException at the call site.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]		internal static object ToByteArray(object a_0) { return ((MemoryStream)a_0).ToArray(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]		internal static void CloseStream(object a_0) { ((Stream)a_0).Close(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]		internal static object ToBase64(object a_0) { return Convert.ToBase64String((byte[])a_0); }

		internal static bool AlwaysTrue()
		{
			return true;
		}

		internal static bool AlwaysFalse()
		{
			return false;
		}

		/// <summary>
		/// The static constructor runs once, before the first access to any field of this class,
		/// and fills all 34 keys from ModuleLoader.DecryptPayloadString.
		/// </summary>
		internal class LicenseFieldKeys
		{
			static LicenseFieldKeys()
			{
				#region Assignments BEGIN
				FieldKey01 = ModuleLoader.DecryptPayloadString(156878);FieldKey02 = ModuleLoader.DecryptPayloadString(156928);FieldKey03 = ModuleLoader.DecryptPayloadString(156944);FieldKey04 = ModuleLoader.DecryptPayloadString(156982);FieldKey05 = ModuleLoader.DecryptPayloadString(157014);FieldKey06 = ModuleLoader.DecryptPayloadString(157052);FieldKey07 = ModuleLoader.DecryptPayloadString(157094);FieldKey08 = ModuleLoader.DecryptPayloadString(157136);FieldKey09 = ModuleLoader.DecryptPayloadString(157174);FieldKey10 = ModuleLoader.DecryptPayloadString(157212);FieldKey11 = ModuleLoader.DecryptPayloadString(157258);FieldKey12 = ModuleLoader.DecryptPayloadString(157292);FieldKey13 = ModuleLoader.DecryptPayloadString(157354);FieldKey14 = ModuleLoader.DecryptPayloadString(157386);FieldKey15 = ModuleLoader.DecryptPayloadString(157412);FieldKey16 = ModuleLoader.DecryptPayloadString(157442);FieldKey17 = ModuleLoader.DecryptPayloadString(157466);FieldKey18 = ModuleLoader.DecryptPayloadString(157504);FieldKey19 = ModuleLoader.DecryptPayloadString(157536);FieldKey20 = ModuleLoader.DecryptPayloadString(157578);FieldKey21 = ModuleLoader.DecryptPayloadString(157614);FieldKey22 = ModuleLoader.DecryptPayloadString(157652);FieldKey23 = ModuleLoader.DecryptPayloadString(157686);FieldKey24 = ModuleLoader.DecryptPayloadString(157722);FieldKey25 = ModuleLoader.DecryptPayloadString(157750);FieldKey26 = ModuleLoader.DecryptPayloadString(157756);FieldKey27 = ModuleLoader.DecryptPayloadString(157762);FieldKey28 = ModuleLoader.DecryptPayloadString(157768);FieldKey29 = ModuleLoader.DecryptPayloadString(157774);FieldKey30 = ModuleLoader.DecryptPayloadString(157780);FieldKey31 = ModuleLoader.DecryptPayloadString(157786);FieldKey32 = ModuleLoader.DecryptPayloadString(157792);FieldKey33 = ModuleLoader.DecryptPayloadString(157798);FieldKey34 = ModuleLoader.DecryptPayloadString(157806);
				#endregion
			}

			internal static string FieldKey01;

			internal static string FieldKey02;

			internal static string FieldKey03;

			internal static string FieldKey04;

			internal static string FieldKey05;

			internal static string FieldKey06;

			internal static string FieldKey07;

			internal static string FieldKey08;

			internal static string FieldKey09;

			internal static string FieldKey10;

			internal static string FieldKey11;

			internal static string FieldKey12;

			internal static string FieldKey13;

			internal static string FieldKey14;

			internal static string FieldKey15;

			internal static string FieldKey16;

			internal static string FieldKey17;

			internal static string FieldKey18;

			internal static string FieldKey19;

			internal static string FieldKey20;

			internal static string FieldKey21;

			internal static string FieldKey22;

			internal static string FieldKey23;

			internal static string FieldKey24;

			internal static string FieldKey25;

			internal static string FieldKey26;

			internal static string FieldKey27;

			internal static string FieldKey28;

			internal static string FieldKey29;

			internal static string FieldKey30;

			internal static string FieldKey31;

			internal static string FieldKey32;

			internal static string FieldKey33;

			internal static string FieldKey34;
		}

		/// <summary>
		/// Holds one license record. EncryptPayload and DecryptAndParse both use the private
		/// serialized buffer, so one instance should not be used by two threads at once.
		/// </summary>
		internal class LicenseData
		{
			internal DateTime CreatedDate;

			internal DateTime ExpirationDate;

			internal int UserLimit;

			internal int DeviceLimit;

			internal int Revision;

			internal ulong Checksum;

			internal int GraceDays;

			internal string Owner;

			private string serialized;

			/// <summary>
			/// Both dates start at today's date with the time at midnight. Revision starts at 1, so
			/// a parsed payload with no revision pair keeps 1.
			/// </summary>
			public LicenseData()
			{
				CreatedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
				ExpirationDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
				Revision = 1;
				Owner = "";
				serialized = "";
			}

			/// <summary>
			/// Parameter b is the Rijndael key and e is the IV. Base64 and decryption errors happen
			/// before the try block, so they reach the caller as exceptions. Only parse errors are
			/// turned into a false result.
			/// </summary>
			internal bool DecryptAndParse(string a, byte[] b, byte[] e)
			{
				byte[] cipherBytes = Convert.FromBase64String(a);
				RijndaelManaged rijndael = new RijndaelManaged();
				rijndael.Mode = CipherMode.CBC;
				ICryptoTransform decryptor = rijndael.CreateDecryptor(b, e);
				MemoryStream output = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
				cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
				cryptoStream.FlushFinalBlock();
				byte[] plainBytes = output.ToArray();
				output.Close();
				cryptoStream.Close();
				// Decoding uses UTF-16 (Encoding.Unicode), the same encoding EncryptPayload uses,
				// so the bytes go back to the original text.
				string text = Encoding.Unicode.GetString(plainBytes, 0, plainBytes.Length);

				try
				{
					// The text alternates key and value on '|'. Integer division drops a trailing
					// unpaired part: with 5 parts, pairCount is 2 and parts[4] is ignored.
					string[] parts = text.Split(new char[] { '|' });
					int pairCount = parts.Length / 2;
					for (int index = 0; index < pairCount; index++)
					{
						string key = parts[index * 2];
						string value = parts[index * 2 + 1];

						// Keys not matched here are skipped without error. If a key appears twice,
						// the later pair overwrites the earlier value.
						if (key == LicenseFieldKeys.FieldKey25)
							UserLimit = ParseInt(value);
						else if (key == LicenseFieldKeys.FieldKey26)
							DeviceLimit = ParseInt(value);
						else if (key == LicenseFieldKeys.FieldKey27)
							Revision = ParseInt(value);
						else if (key == LicenseFieldKeys.FieldKey28)
							GraceDays = ParseInt(value);
						else if (key == LicenseFieldKeys.FieldKey29)
							Checksum = ParseULong(value);
						else if (key == LicenseFieldKeys.FieldKey30)
							CreatedDate = ParseDate(value);
						else if (key == LicenseFieldKeys.FieldKey31)
							ExpirationDate = ParseDate(value);
						else if (key == LicenseFieldKeys.FieldKey32)
							Owner = value;
					}
				}
				catch
				{
					return false;
				}

				return true;
			}

			/// <summary>
			/// Returns true only on an exact, case-sensitive match with the decrypted tag. A null
			/// argument simply compares unequal.
			/// </summary>
			internal bool IsExpectedTag(string a)
			{
				if (a == ModuleLoader.DecryptPayloadString(157812))
					return true;

				return false;
			}

			/// <summary>
			/// Convert.ToInt32 returns 0 for null and throws FormatException or OverflowException
			/// for bad text. DecryptAndParse catches these and returns false.
			/// </summary>
			internal int ParseInt(string a)
			{
				return Convert.ToInt32(a);
			}

			internal ulong ParseULong(string a)
			{
				return Convert.ToUInt64(a);
			}

			/// <summary>
			/// Expects at least eight leading digits in year, month, day order. For example,
			/// "00120305" gives year 12, month 3, day 5. Shorter text throws
			/// ArgumentOutOfRangeException, and an invalid month or day throws from the DateTime
			/// constructor.
			/// </summary>
			internal DateTime ParseDate(string a)
			{
				int year = Convert.ToInt32(a.Substring(0, 4));
				int month = Convert.ToInt32(a.Substring(4, 2));
				int day = Convert.ToInt32(a.Substring(6, 2));
				return new DateTime(year, month, day);
			}

			/// <summary>
			/// Clears the buffer first, so repeated calls do not pile up old output. The field
			/// order here is the same order DecryptAndParse checks, although parsing does not
			/// depend on that order.
			/// </summary>
			internal string EncryptPayload(byte[] a, byte[] b)
			{
				serialized = "";
				AppendField(LicenseFieldKeys.FieldKey25);
				AppendValue(UserLimit);
				AppendField(LicenseFieldKeys.FieldKey26);
				AppendValue(DeviceLimit);
				AppendField(LicenseFieldKeys.FieldKey27);
				AppendValue(Revision);
				AppendField(LicenseFieldKeys.FieldKey28);
				AppendValue(GraceDays);
				AppendField(LicenseFieldKeys.FieldKey29);
				AppendValue(Checksum);
				AppendField(LicenseFieldKeys.FieldKey30);
				AppendValue(CreatedDate);
				AppendField(LicenseFieldKeys.FieldKey31);
				AppendValue(ExpirationDate);
				AppendField(LicenseFieldKeys.FieldKey32);
				AppendValue(Owner);

				// Encoding the text as UTF-16 must match the decoding in DecryptAndParse.
				byte[] plainBytes = Encoding.Unicode.GetBytes(serialized);
				// RijndaelManaged keeps its default 128-bit block and PKCS7 padding. That lets
				// FlushFinalBlock pad text of any length and lets decryption strip the padding
				// again.
				RijndaelManaged rijndael = new RijndaelManaged();
				rijndael.Mode = CipherMode.CBC;
				ICryptoTransform encryptor = rijndael.CreateEncryptor(a, b);
				MemoryStream output = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
				cryptoStream.Write(plainBytes, 0, plainBytes.Length);
				cryptoStream.FlushFinalBlock();
				byte[] cipherBytes = output.ToArray();
				output.Close();
				cryptoStream.Close();

				// serialized ends up holding the Base64 ciphertext, not the plain text. A later
				// AppendField call without a reset would therefore build on top of the ciphertext.
				serialized = Convert.ToBase64String(cipherBytes);
				return serialized;
			}

			/// <summary>
			/// The separator is only added when the buffer already has content, so the first field
			/// has nothing in front of it. DecryptAndParse splits on '|', so output reads back
			/// correctly only if the decrypted separators yield that character.
			/// </summary>
			internal void AppendField(string a)
			{
				if (serialized.Length > 0)
					serialized += ModuleLoader.DecryptPayloadString(157818);

				serialized += a;
			}

			/// <summary>
			/// Each value gets a leading separator, and then formatting depends on its runtime
			/// type. For an int or ulong the plain ToString text is used. For a DateTime only year,
			/// month and day are written, each with a decrypted format string, so the time of day
			/// is lost.
			/// </summary>
			internal void AppendValue(object a)
			{
				serialized += ModuleLoader.DecryptPayloadString(157824);

				if (a is int)
				{
					serialized += ((int)a).ToString();
					return;
				}

				if (a is DateTime)
				{
					DateTime date = (DateTime)a;
					serialized = serialized
						+ date.Year.ToString(ModuleLoader.DecryptPayloadString(157830))
						+ date.Month.ToString(ModuleLoader.DecryptPayloadString(157838))
						+ date.Day.ToString(ModuleLoader.DecryptPayloadString(157846));
					return;
				}

				if (a is ulong)
				{
					serialized += ((ulong)a).ToString();
					return;
				}

				// A string value is written as-is. If it contains the separator character, a later
				// split will misalign the key/value pairs.
				if (a is string)
				{
					serialized += a.ToString();
					return;
				}

				// Any other type, including null, reaches this throw, because none of the type
				// checks above match null.
				throw new Exception(ModuleLoader.DecryptPayloadString(157854));
			}
		}

		private partial class LicenseInfo
		{
			/// <summary>
			/// Sets the defaults that apply before any license content is applied. ExpiryDate is
			/// one day after construction time, with the current time of day kept. Flags that are
			/// not assigned here keep the bool default of false.
			/// </summary>
			public LicenseInfo()
			{
				Customer = "";
				Modules = new ArrayList();
				FeatureFlag01 = true;
				FeatureFlag02 = true;
				StringValue01 = "";
				FeatureFlag07 = true;
				FeatureFlag10 = true;
				StringValue02 = "";
				FeatureFlag13 = true;
				StringValue03 = ModuleLoader.DecryptPayloadString(157890);
				StringValue04 = ActivationKeyProvider.LicenseFieldKeys.FieldKey12;
				IntLimit01 = 5;
				IntLimit03 = 31;
				ExpiryDate = DateTime.Now.AddDays(1);
				IntLimit04 = 20;
				IntLimit05 = 10;
				IntLimit06 = 60;
				IntLimit07 = 1;
				FeatureFlag24 = true;
				FeatureFlag25 = true;
				FeatureFlag26 = true;
				FeatureFlag27 = true;
				FeatureFlag28 = true;
				FeatureFlag29 = true;
				FeatureFlag30 = true;
				FeatureFlag31 = true;
				FeatureFlag32 = true;
				FeatureFlag33 = true;
				FeatureFlag34 = true;
				FeatureFlag35 = true;
				StringValue05 = ModuleLoader.DecryptPayloadString(157908);
				StringValue06 = ModuleLoader.DecryptPayloadString(158220);
				StringValue07 = ModuleLoader.DecryptPayloadString(158442);
				StringValue08 = ModuleLoader.DecryptPayloadString(158870);
				StringValue09 = ModuleLoader.DecryptPayloadString(159140);
				StringValue10 = ModuleLoader.DecryptPayloadString(159314);
				StringValue11 = ModuleLoader.DecryptPayloadString(159648);
				StringValue12 = ModuleLoader.DecryptPayloadString(159702);
				StringValue13 = "";
				StringValue14 = ModuleLoader.DecryptPayloadString(159864);
				Properties = new Hashtable();
			}

			internal string Customer;

			internal ArrayList Modules;

			internal bool FeatureFlag01;

			internal bool FeatureFlag02;

			internal bool FeatureFlag03;

			internal bool FeatureFlag04;

			internal bool FeatureFlag05;

			internal string StringValue01;

			internal bool FeatureFlag06;

			internal bool FeatureFlag07;

			internal bool FeatureFlag08;

			internal bool FeatureFlag09;

			internal bool FeatureFlag10;

			internal bool FeatureFlag11;

			internal bool FeatureFlag12;

			internal string StringValue02;

			internal bool FeatureFlag13;

			internal bool FeatureFlag14;

			internal bool FeatureFlag15;

			internal string StringValue03;

			internal string StringValue04;

			internal int IntLimit01;

			internal int IntLimit02;

			internal bool FeatureFlag16;

			internal bool FeatureFlag17;

			internal int IntLimit03;

			internal bool FeatureFlag18;

			internal DateTime ExpiryDate;

			internal bool FeatureFlag19;

			internal int IntLimit04;

			internal bool FeatureFlag20;

			internal int IntLimit05;

			internal bool FeatureFlag21;

			internal int IntLimit06;

			internal bool FeatureFlag22;

			internal int IntLimit07;

			internal bool FeatureFlag23;

			internal bool FeatureFlag24;

			internal bool FeatureFlag25;

			internal bool FeatureFlag26;

			internal bool FeatureFlag27;

			internal bool FeatureFlag28;

			internal bool FeatureFlag29;

			internal bool FeatureFlag30;

			internal bool FeatureFlag31;

			internal bool FeatureFlag32;

			internal bool FeatureFlag33;

			internal bool FeatureFlag34;

			internal bool FeatureFlag35;

			internal bool FeatureFlag36;

			internal string StringValue05;

			internal string StringValue06;

			internal string StringValue07;

			internal string StringValue08;

			internal string StringValue09;

			internal string StringValue10;

			internal string StringValue11;

			internal string StringValue12;

			internal string StringValue13;

			internal string StringValue14;

			internal Hashtable Properties;

			/// <summary>
			/// The expected layout is a 4-byte little-endian length, then that many signature
			/// bytes, then the content. For example, with a 100-byte buffer and a length of 64, the
			/// content is 100 - 4 - 64 = 32 bytes.
			/// </summary>
			internal bool VerifyAndLoad(byte[] a)
			{
				// A short buffer, a negative length or a failed verification call all end in the
				// catch block and return false, so callers cannot tell a corrupt buffer from a bad
				// signature.
				try
				{
					MemoryStream buffer = new MemoryStream(a);
					BinaryReader reader = new BinaryReader(buffer);
					buffer.Position = 0;

					byte[] signature = reader.ReadBytes(reader.ReadInt32());
					byte[] content = reader.ReadBytes(
						(int)(buffer.Length - 4 - signature.Length));
					reader.Close();

					// The verification key is loaded from a decrypted string, and the signature is
					// checked against the content bytes only, not the length prefix.
					if (ActivationKeyProvider.VerifySignature(
						ActivationKeyProvider.LoadVerificationKey(
						ModuleLoader.DecryptPayloadString(159886)), content, signature))
					{
						return true;
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
		}
		#endregion
	}
}

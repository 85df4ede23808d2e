/*
 * Sets up the class's shared static state, which the runtime does once before the class is first
 * used: two lock objects, two empty sorted-list caches, both flags cleared, an empty key blob,
 * zeroed 32- and 16-byte buffers, empty strings with a null path, and seven lazily filled string
 * values, each with its own "set" flag starting false.
 */
using System; using System.Collections; using System.Runtime.InteropServices; using System.IO; using System.Runtime.CompilerServices; namespace LicenseProviders { partial class ActivationKeyProvider : System.ComponentModel.LicenseProvider { [MethodImpl(MethodImplOptions.NoInlining)] static ActivationKeyProvider() {
			LicenseLock = new object();
			CacheSyncRoot = new object();
			ResourceCache = new SortedList();
			ValueCache = new SortedList();
			IsInitialized = false;
			IsLoaded = false;
			KeyBlob = new byte[0];
			PayloadBytes = new byte[32];
			SeedBytes = new byte[16];
			LicenseKeyText = "";
			EncodedSegment = "";
			CachedPath = null;
			ExtraSegment = "";
			LazyValueA = "";
			LazyValueAIsSet = false;
			LazyValueB = "";
			LazyValueBIsSet = false;
			LazyValueC = "";
			LazyValueCIsSet = false;
			LazyValueD = "";
			LazyValueDIsSet = false;
			LazyValueE = "";
			LazyValueEIsSet = false;
			LazyValueF = "";
			LazyValueFIsSet = false;
			LazyValueG = "";
			LazyValueGIsSet = false;
		}
	}
}

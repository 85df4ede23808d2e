/*
 * Fills one shared list, CurrentParameters, with the entries offered for a given base object type.
 * LoadCurrentParameters records the requested type in BaseObjectType and sends control to one fill
 * routine per type. Every path creates the list if it is null and clears it before adding
 * anything, so callers always read the same instance with fresh contents. Entries come from fixed
 * resource strings, from live sources (connections, services, printers) or from map collections.
 * GetBaseObjectType reads WorkingScript, so that field must be set before it is called.
 */
using System.Collections.Generic;
using Automation.Common;
using Automation.Core.Shared.Enums;
using TELLAVEL.EditorX.UI;
using ExpertContext = EditorLibrary.ExpertTextParser.ExpertContext;
using MyXmlMap = Automation.Core.Shared.Common.MyXmlMap;

namespace EditorX.Catalogs
{
	/// <summary>
	///    Contains information about the files, projects
	/// </summary>
	internal static class ItemCatalog
	{
		#region Static fields

		#region SearchInDoc field

		internal static List<string> SearchInDoc = new List<string>();

		#endregion

		#region CurrentTagDocument field

		internal static List<string> CurrentTagDocument = new List<string>();

		#endregion

		#region SearchInProject field

		internal static List<string> SearchInProject = new List<string>();

		#endregion

		#region SearchInFiles

		internal static List<string> SearchInFiles = new List<string>();

		#endregion

		#region Workspace

		/// <summary>
		/// Caches the map collection fetched with an empty argument; FillParamItems fetches it
		/// again only while the cache is null or empty, so a non-empty result persists between
		/// calls.
		/// </summary>
		internal static Dictionary<string, int> Workspace = new Dictionary<string, int>();

		#endregion

		#region Working script

		/// <summary>
		/// Must be assigned before GetBaseObjectType is called, which dereferences it directly.
		/// </summary>
		internal static ExpertContext WorkingScript;

		#endregion

		#region Current scripts information

		/// <summary>
		/// Null until the first load; each load then clears and refills this same instance.
		/// </summary>
		internal static List<ListEntry> CurrentParameters;

		#endregion

		#region BaseObjectType

		internal static BaseObjectsTypes BaseObjectType = BaseObjectsTypes.Param;

		#endregion

		#endregion

		#region Get Current parameters

		/// <summary>
		/// Get Current parameters.
		/// </summary>
		/// <param name="baseObject">Current base object type.</param>
		/// <param name="additional">Addition data.</param>
		internal static void LoadCurrentParameters(BaseObjectsTypes baseObject, string additional)
		{
			// Set before filling, so it reflects the requested type even when the type falls to
			// the default case.
			BaseObjectType = baseObject;
			switch (baseObject)
			{
				case BaseObjectsTypes.File:
					{
						FillFileItems();
						break;
					}
				// Yields a single placeholder entry, with number 0 where the fixed lists below use
				// 54 to 56.
				case BaseObjectsTypes.None:
					{
						if (CurrentParameters == null)
						{
							CurrentParameters = new List<ListEntry>();
						}

						CurrentParameters.Clear();
						CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145546), "", 0, "", "", ""));

						break;
					}
				case BaseObjectsTypes.Intellisense:
					{
						FillIntellisenseItems();
						break;
					}
				case BaseObjectsTypes.Window:
					{
						FillWindowItems();
						break;
					}
				case BaseObjectsTypes.ControlObject:
					{
						FillControlObjectItems();
						break;
					}
				case BaseObjectsTypes.AAService:
					{
						FillServiceItems();
						break;
					}
				case BaseObjectsTypes.SearchDocument:
					{
						FillSearchDocumentItems();
						break;
					}
				case BaseObjectsTypes.ConnectionObject:
					{
						FillConnectionObjectItems();
						break;
					}
				case BaseObjectsTypes.PrinterDevice:
					{
						FillPrinterItems();
						break;
					}
				case BaseObjectsTypes.Session:
					{
						FillSessionItems();
						break;
					}
				case BaseObjectsTypes.Workspace:
					{
						// Only this case uses the additional argument; every other case ignores
						// it.
						FillWorkspaceItems(additional);
						break;
					}
				case BaseObjectsTypes.Param:
					{
						FillParamItems();
						break;
					}
				default:
					{
						// Any unlisted type leaves the list empty but non-null.
						if (CurrentParameters == null)
						{
							CurrentParameters = new List<ListEntry>();
						}

						CurrentParameters.Clear();
						break;
					}
			}
		}

		private static void FillParamItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// The map is loaded with an empty argument and cached in Workspace. It is fetched
			// again only while the cached map is missing or empty.
			if (Workspace == null || Workspace.Count.Equals(0))
				Workspace = MyXmlMap.GetNewCollection("");
			// Checked because the map call can yield null, in which case the list stays empty.
			if (Workspace != null)
			{
				// Entries follow the dictionary's enumeration order, each keeping its map value.
				foreach (KeyValuePair<string, int> keyValuePair in Workspace)
				{
					CurrentParameters.Add(new ListEntry(keyValuePair.Key, keyValuePair.Value));
				}
			}
		}

		private static void FillWorkspaceItems(string additional)
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// Unlike FillParamItems, this map is not cached: it is fetched fresh on each call with
			// the caller's argument.
			Dictionary<string, int> dictionary = MyXmlMap.GetNewCollection(additional);
			if (dictionary != null)
			{
				foreach (KeyValuePair<string, int> keyValuePair in dictionary)
				{
					CurrentParameters.Add(new ListEntry(keyValuePair.Key, keyValuePair.Value));
				}
			}
		}

		private static void FillControlObjectItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}
			CurrentParameters.Clear();
			List<string> items = new List<string>();
			// The empty list created above is replaced at once by Connections, which the loop then
			// enumerates, so Connections must be non-null.
			items = WinInetController.Connections;
			foreach (string item in items)
			{
				// Every connection gets the same number, 56.
				CurrentParameters.Add(new ListEntry(item, 56));
			}
		}

		private static void FillConnectionObjectItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// Eight fixed entries, all numbered 56, added in this order.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145596), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145624), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145662), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145682), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145718), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145754), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145816), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145846), "", 56, "", "", ""));
		}

		private static void FillIntellisenseItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}
			CurrentParameters.Clear();

			// Three fixed entries, numbered 56.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145902), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145920), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145936), "", 56, "", "", ""));
		}

		private static void FillFileItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}
			CurrentParameters.Clear();

			// Two fixed entries, numbered 56.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145956), "", 56, "", "", ""));
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145966), "", 56, "", "", ""));
		}

		private static void FillSessionItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// A single entry, numbered 55 rather than 56.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(145974), "", 55, "", "", ""));

		}

		private static void FillWindowItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// A single entry, numbered 55.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(146008), "", 55, "", "", ""));
		}

		private static void FillSearchDocumentItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			// A single entry, numbered 54.
			CurrentParameters.Add(new ListEntry(AppResources.ModuleLoader.DecryptPayloadString(146034), "", 54, "", "", ""));
		}

		private static void FillServiceItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			AAService[] services = Routines.GetServicesInfo();
			// One entry per service caption, in the order the services are returned.
			for (int i = 0; i < services.Length; i++)
			{
				CurrentParameters.Add(new ListEntry(services[i].Caption, 56));
			}
		}

		private static void FillPrinterItems()
		{
			if (CurrentParameters == null)
			{
				CurrentParameters = new List<ListEntry>();
			}

			CurrentParameters.Clear();

			string[] strings = Routines.GetPrintersInfo();
			// One entry per printer name, in the order returned.
			for (int i = 0; i < strings.Length; i++)
			{
				CurrentParameters.Add(new ListEntry(strings[i], 56));
			}
		}

		#endregion

		#region BaseObjectType

		public static BaseObjectsTypes GetBaseObjectType()
		{
			// Asks the map for the type of the last parameter of the working script's function;
			// the result is returned only and not stored in BaseObjectType.
			return MyXmlMap.GetParameterType(WorkingScript.FunctionName, WorkingScript.GetLastParameterName());
		}

		#endregion
	}
}

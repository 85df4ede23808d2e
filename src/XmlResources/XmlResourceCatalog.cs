using System.Collections.Generic;
using System.Xml;
using TELLAVEL.EditorX.Controller;
using System.Reflection;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace XmlResources
{
	internal class XmlResourceCatalog
	{
		
		private List<eaE0vFogk5Q2wgrwDw8> entries;
		
		public ICollection<eaE0vFogk5Q2wgrwDw8> Entries
		{
			get
			{
				return this.entries;
			}
		}
		
		/// <summary>
		/// The catalog always starts with exactly one entry.
		/// </summary>
		public XmlResourceCatalog()
		{
			this.entries = new List<eaE0vFogk5Q2wgrwDw8>();
			this.entries.Add(new eaE0vFogk5Q2wgrwDw8(AppResources.ModuleLoader.DecryptPayloadString(13380), AppResources.ModuleLoader.DecryptPayloadString(13436), AppResources.ModuleLoader.DecryptPayloadString(13472)));
		}
		
		/// <summary>
		/// The caller owns the returned reader and must close it.
		/// </summary>
		public XmlTextReader OpenResourceReader(eaE0vFogk5Q2wgrwDw8 resource)
		{
			Assembly assembly = typeof(XmlResourceCatalog).Assembly;
			XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(AppResources.ModuleLoader.DecryptPayloadString(13486) + resource.etARUkHlF()));
			// With no resolver, external entities and DTD references are not fetched.
			reader.XmlResolver = null;
			return reader;
		}
	}
}

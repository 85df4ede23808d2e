/*
 * Lists the syntax modes available as embedded resources and opens an XML reader over one of them.
 * The catalog starts with a single entry. OpenResourceReader prefixes the entry's file name with a
 * fixed resource path and reads that stream from this class's assembly.
 */
using System.Collections.Generic;
using System.Xml;
using TELLAVEL.EditorX.Controller;
using System.Reflection;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

namespace XmlResources
{
	internal class XmlResourceCatalog
	{
		
		private List<SyntaxMode> entries;
		
		public ICollection<SyntaxMode> Entries
		{
			get
			{
				return this.entries;
			}
		}
		
		public XmlResourceCatalog()
		{
			this.entries = new List<SyntaxMode>();
			this.entries.Add(new SyntaxMode(AppResources.ModuleLoader.DecryptPayloadString(13380), AppResources.ModuleLoader.DecryptPayloadString(13436), AppResources.ModuleLoader.DecryptPayloadString(13472)));
		}
		
		public XmlTextReader OpenResourceReader(SyntaxMode resource)
		{
			Assembly assembly = typeof(XmlResourceCatalog).Assembly;
			XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(AppResources.ModuleLoader.DecryptPayloadString(13486) + resource.GetFileName()));
			// With no resolver, the reader fetches no external entities or DTDs while parsing.
			reader.XmlResolver = null;
			return reader;
		}
	}
}

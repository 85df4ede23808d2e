/*
 * Reads and writes one string per component, section and key in an XML file under the local
 * application data folder, in a subfolder named after the product title. GetValue only reads, and
 * returns the default when the file, section or key is missing. SetValue loads the file or starts
 * a new Settings root, creates any missing section and key elements, sets Value and saves the
 * whole document. Both find the section and then the key by their Name attribute.
 */
using System;
using System.IO;
using System.Xml;

namespace Automation.Common.Configuration
{
    /// <summary>The parts of the product that keep settings of their own.</summary>
    public enum ProductComponents
    {
        IDE,
    }
}

namespace Automation.Common.Configuration.Users
{
    /// <summary>
    /// The user's settings of a component, by section and key, kept in an XML file of the user's
    /// application data folder: &lt;Settings&gt;&lt;Section Name&gt;&lt;Key Name Value/&gt;.
    /// </summary>
    public static class UserConfiguration
    {
        public static string GetFilePath(ProductComponents component)
        {
            // The enum's ToString gives the member name, so component IDE maps to
            // IDE.settings.xml.
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Routines.GetProductTitle()), component + ".settings.xml");
        }

        /// <summary>The stored value, or defaultValue when there is none.</summary>
        public static string GetValue(ProductComponents component, string section, string key, string defaultValue)
        {
            string path = GetFilePath(component);
            if (!File.Exists(path))
                return defaultValue;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlElement element = Find(document, section, key, false);
            // A key element without a Value attribute yields an empty string, not the default,
            // because GetAttribute returns empty for a missing attribute.
            return element == null ? defaultValue : element.GetAttribute("Value");
        }

        public static void SetValue(ProductComponents component, string section, string key, string value)
        {
            string path = GetFilePath(component);
            XmlDocument document = new XmlDocument();
            if (File.Exists(path))
                document.Load(path);
            else
                document.AppendChild(document.CreateElement("Settings"));
            Find(document, section, key, true).SetAttribute("Value", value);
            // Creates the product folder before the first save and does nothing when it already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            document.Save(path);
        }

        private static XmlElement Find(XmlDocument document, string section, string key, bool create)
        {
            XmlElement sectionElement = Child(document.DocumentElement, "Section", section, create);
            return sectionElement == null ? null : Child(sectionElement, "Key", key, create);
        }

        private static XmlElement Child(XmlElement parent, string tag, string name, bool create)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                // The first match wins, so any later element with the same name is never read or
                // written.
                if (element != null && element.Name == tag && element.GetAttribute("Name") == name)
                    return element;
            }
            if (!create)
                return null;
            XmlElement child = parent.OwnerDocument.CreateElement(tag);
            child.SetAttribute("Name", name);
            parent.AppendChild(child);
            return child;
        }
    }
}

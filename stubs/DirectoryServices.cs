/*
 * Stands in for the IIS metabase: the XML file IIS_METABASE names, else metabase.xml. A path walks
 * elements by Name; a tag is a schema class, other attributes are properties.
 */
using System.Collections;
using System.Linq;
using System.Xml.Linq;

namespace System.DirectoryServices
{
	public class DirectoryEntry(string path)
	{
		static readonly string File = Environment.GetEnvironmentVariable("IIS_METABASE") ?? "metabase.xml";
		XElement element;

		internal DirectoryEntry(XElement element) : this(path: null)
		{
			this.element = element;
		}

		public string Name => (string)element.Attribute("Name");
		public string SchemaClassName => element.Name.LocalName;
		public DirectoryEntries Children => new DirectoryEntries(element);
		public PropertyCollection Properties => new PropertyCollection(element);

		public void RefreshCache()
		{
			element = XDocument.Load(File).Root;
			foreach(string name in path[6..].Split('/'))
				element = element.Elements().First(e => (string)e.Attribute("Name") == name);
		}

		public object Invoke(string methodName, params object[] args)
		{
			if(methodName == "Delete")
				element.Elements((string)args[0]).First(e => (string)e.Attribute("Name") == (string)args[1]).Remove();
			else if(methodName == "AppCreate")
				element.SetAttributeValue("AppIsolated", (bool)args[0] ? 0 : 1);
			return null;
		}

		public void CommitChanges() => element.Document.Save(File);

		public void Close()
		{
		}
	}

	public class DirectoryEntries(XElement element) : IEnumerable
	{
		public DirectoryEntry Add(string name, string schemaClassName)
		{
			element.Add(new XElement(schemaClassName, new XAttribute("Name", name)));
			return new DirectoryEntry((XElement)element.LastNode);
		}

		// A copy, so that the walk survives a Delete.
		public IEnumerator GetEnumerator() => element.Elements().Select(e => new DirectoryEntry(e)).ToList().GetEnumerator();
	}

	public class PropertyCollection(XElement element)
	{
		public PropertyValueCollection this[string name] => new PropertyValueCollection(element, name);
	}

	// A property holds one value, which Insert sets.
	public class PropertyValueCollection(XElement element, string name)
	{
		public void Insert(int index, object value) => element.SetAttributeValue(name, value);
	}
}

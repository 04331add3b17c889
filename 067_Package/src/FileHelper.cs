using System.Xml.Linq;

namespace Package
{
	internal static class FileHelper
	{
		/// <summary>
		/// Adds &lt;name&gt;value&lt;/name&gt; as a child of parent.
		/// </summary>
		internal static void AddXml(XElement parent, string name, string value)
		{
			parent.Add(new XElement(name, value));
		}
	}
}

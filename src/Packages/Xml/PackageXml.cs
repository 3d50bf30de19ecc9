/*
 * XML serialization shape of a package manifest: metadata plus a modeler project and a client
 * module, the latter two each in its own namespace.
 */
using System.Xml.Serialization;

namespace Zenranix.Modeler.Packages.Xml
{
	[XmlRoot("package", Namespace = "http://www.zenranix.com/package/1.0/")]
	public class PackageXml
	{
		[XmlElement("metadata")]
		public MetadataXml Metadata { get; set; }

		/// <summary>
		/// The document's element must use exactly this namespace, or XmlSerializer does not match
		/// it and the property stays null.
		/// </summary>
		[XmlElement("modelerProject", Namespace = "http://www.zenranix.com/modelerProject/1.0/")]
		public ModelerProjectXml ModelerProject { get; set; }

		[XmlElement("clientModule", Namespace = "http://www.zenranix.com/clientModule/1.0/")]
		public ClientModuleXml ClientModule { get; set; }
	}

	public class MetadataXml
	{
		[XmlElement("id")]
		public string Id { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		/// <summary>
		/// The version is kept as plain text and is not parsed.
		/// </summary>
		[XmlElement("version")]
		public string Version { get; set; }

		[XmlElement("description")]
		public string Description { get; set; }
	}
}

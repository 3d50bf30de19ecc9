/*
 * XML serialization shape of a client module document: a namespaced root with optional widgetFiles
 * and files sections, each listing entries by their path attribute.
 */
using System.Xml.Serialization;

namespace Zenranix.Modeler.Packages.Xml
{
	[XmlRoot("clientModule", Namespace = "http://www.zenranix.com/clientModule/1.0/")]
	public class ClientModuleXml
	{
		[XmlElement("widgetFiles")]
		public WidgetFilesXml WidgetFiles { get; set; }
		
		[XmlElement("files")]
		public FilesXml Files { get; set; }
	}

	public class WidgetFilesXml
	{
		/// <summary>
		/// Each widgetFile element sits directly under widgetFiles, with no extra wrapper element
		/// for the array.
		/// </summary>
		[XmlElement("widgetFile")]
		public WidgetFileXml[] WidgetFiles { get; set; }
	}
	
	public class WidgetFileXml
	{
		[XmlAttribute("path")]
		public string Path { get; set; }
	}

	public class FilesXml
	{
		[XmlElement("file")]
		public FileXml[] Files { get; set; }
	}
	
	public class FileXml
	{
		[XmlAttribute("path")]
		public string Path { get; set; }
	}
}

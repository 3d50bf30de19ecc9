using System.Xml.Serialization;

namespace Zenranix.Modeler.Packages.Xml
{
    /// <summary>
    /// Root of the project description file. The XML namespace and element names set the file
    /// format; renaming them stops existing files from loading.
    /// </summary>
    [XmlRoot("modelerProject", Namespace = "http://www.zenranix.com/modelerProject/1.0/")]
    public class ModelerProjectXml
    {
        /// <summary>
        /// Container for info regarding the project document
        /// </summary>
        [XmlElement("project")]
        public ModelerProjectProjectXml Project { get; set; }

        /// <summary>
        /// Container for info regarding the module documents.
        /// </summary>
        [XmlElement("module")]
        public ModelerModuleXml Module { get; set; }

        /// <summary>
        /// Containers info regarding other documents in the project
        /// </summary>
        [XmlElement("document")]
        public ModelerDocumentXml Document { get; set; }

        /// <summary>
        /// A project file stored outside of the module structure
        /// </summary>
        [XmlElement("projectFile")]
        public FileXml ProjectFile { get; set; }

        /// <summary>
        /// Other project files stored outside of the module structure (documents &amp; resources)
        /// </summary>
        [XmlElement("files")]
        public FilesXml Files { get; set; }
    }
    /// <summary>
    /// Empty on purpose: only the presence of the project element is written.
    /// </summary>
    public class ModelerProjectProjectXml
    {
    }
    public class ModelerModuleXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
    public class ModelerDocumentXml
    {
        [XmlAttribute("moduleName")]
        public string ModuleName { get; set; }
    }
}

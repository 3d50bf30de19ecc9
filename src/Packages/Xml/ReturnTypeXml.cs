namespace Zenranix.Modeler.Packages.Xml
{
    using System.Xml.Serialization;

    /// <summary>
    /// The return type a microflow property of a widget asks for: &lt;returnType type="Boolean"/&gt;.
    /// </summary>
    public class ReturnTypeXml
    {
        [XmlAttribute("type")]
        public string Type { get; set; }
    }
}

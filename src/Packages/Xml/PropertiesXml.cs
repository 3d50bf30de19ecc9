/*
 * Maps a package's property definitions from XML through XmlSerializer: a properties element holds
 * property elements, and each carries attributes plus child elements for caption, enumeration
 * values, attribute types, return type and translations. A property can hold its own properties
 * element, so definitions nest to any depth.
 */
namespace Zenranix.Modeler.Packages.Xml
{
    using System.Xml.Serialization;

    public class PropertiesXml
    {
        /// <summary>
        /// Without an XmlArray wrapper, each property element sits directly inside the properties
        /// element, and all of them are collected into this array.
        /// </summary>
        [XmlElement("property")]
        public PropertyXml[] Properties { get; set; }
    }

    public class PropertyXml
    {
        /// <summary>
        /// XmlSerializer builds each instance through this constructor and then assigns only the
        /// attributes that are present. A property element without a required attribute therefore
        /// keeps Required true, while the other bool attributes fall back to false.
        /// </summary>
        public PropertyXml() {
            Required = true; //Backwards compatibility: if nothing is specified, it is considered required.
        }

        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlElement("caption")]
        public string Caption { get; set; }

        [XmlElement("category")]
        public string Category { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlElement("attributeTypes")]
        public AttributeTypesXml AttributeTypes { get; set; }

        [XmlAttribute("isList")]
        public bool IsList { get; set; }

        [XmlAttribute("entityProperty")]
        public string EntityProperty { get; set; }

        [XmlAttribute("allowNonPersistableEntities")]
        public bool AllowNonPersistableEntities { get; set; }

        [XmlElement("enumerationValues")]
        public EnumerationValuesXml EnumerationValues { get; set; }

        [XmlAttribute("isPath")]
        public string IsPath { get; set; }

        [XmlAttribute("pathType")]
        public string PathType { get; set; }

        /// <summary>
        /// Nested definitions reuse PropertiesXml, so deserialization recurses through the same
        /// classes.
        /// </summary>
        [XmlElement("properties")]
        public PropertiesXml Properties { get; set; }

        [XmlAttribute("parameterIsList")]
        public bool ParameterIsList { get; set; }

        [XmlAttribute("multiline")]
        public bool Multiline { get; set; }

        [XmlAttribute("defaultValue")]
        public string DefaultValue { get; set; }

        [XmlAttribute("required")]
        public bool Required { get; set; }

        [XmlAttribute("isDefault")]
        public bool IsDefault { get; set; }

        [XmlElement("returnType")]
        public ReturnTypeXml ReturnType { get; set; }

        [XmlElement("translations")]
        public TranslationsXml Translations { get; set; }
    }

    public class AttributeTypesXml
    {
        [XmlElement("attributeType")]
        public AttributeTypeXml[] AttributeTypes { get; set; }
    }

    public class AttributeTypeXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }

    public class EnumerationValuesXml {
        [XmlElement("enumerationValue")]
        public EnumerationValueXml[] EnumerationValues { get; set; }
    }

    public class EnumerationValueXml {
        [XmlAttribute("key")]
        public string Key { get; set; }

        /// <summary>
        /// The element's text content becomes the caption, while the key comes from its attribute.
        /// </summary>
        [XmlText]
        public string Caption { get; set; }
    }

    public class TranslationsXml
    {
        [XmlElement("translation")]
        public TranslationXml[] Translations { get; set; }
    }

    public class TranslationXml
    {
        /// <summary>
        /// Starting from an empty string means Text reads as empty rather than null until a value
        /// is assigned.
        /// </summary>
        private string text = string.Empty;

        [XmlAttribute("lang")]
        public string LanguageCode { get; set; }

        [XmlText]
        public string Text {
            get => text;
            set => text = value;
        }
    }
}

/*
 * Data classes that XmlSerializer maps to elements in the urn:mxid namespace. Each class becomes
 * an anonymous-typed element and each property becomes a child element. None of them has logic:
 * callers fill the properties before a call and read the response object afterward.
 */
namespace Zenranix.Modeler.MxIDService
{
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;

    /// <summary>The service credentials sent as the SOAP header of every call.</summary>
    [XmlType(AnonymousType = true, Namespace = "urn:mxid")]
    public class authentication
    {
        /// <summary>
        /// Order fixes the sequence of child elements in the written XML. Unqualified writes them
        /// without a namespace, so only the enclosing element carries urn:mxid.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string username { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string password { get; set; }
    }

    /// <summary>Asks whether the end user may use the given application.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "urn:mxid")]
    public class IsAuthorizedFor
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string Application { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string Username { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string Password { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "urn:mxid")]
    public class IsAuthorizedForResponse
    {
        /// <summary>
        /// If the response lacks this element, Result keeps the bool default of false.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public bool Result { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "urn:mxid")]
    public class GetTellAFriendText
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string Username { get; set; }
    }
}

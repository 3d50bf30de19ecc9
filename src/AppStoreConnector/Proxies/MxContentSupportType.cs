using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>Who supports an app's content: a name, the colour it is shown in and the page explaining it.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class MxContentSupportType
    {
        public string Name { get; set; }
        /// <summary>A colour as WPF reads it, e.g. "#3C9C3C".</summary>
        public string Color { get; set; }
        public string Link { get; set; }
    }
}

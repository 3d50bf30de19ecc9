using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>A tag given to App Store apps.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class MxTag
    {
        public string Name { get; set; }
    }
}

using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>A subcategory of the App Store, which apps are listed under.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class MxSubcategory
    {
        public long Number { get; set; }
        public string Name { get; set; }
    }
}

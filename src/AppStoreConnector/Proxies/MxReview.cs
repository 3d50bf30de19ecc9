using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>A user's review of an App Store app: a rating from 1 to 5 and an optional text.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class MxReview
    {
        public string UserName { get; set; }
        public int Rating { get; set; }
        public string Text { get; set; }
    }
}

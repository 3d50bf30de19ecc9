/*
 * Lists the two places a deployment can go: the cloud or a local target.
 */
using Zenranix.Modeler.Core;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.Deployment
{
    public enum DeployToEnum
    {
        Cloud,
        Local
    }
}

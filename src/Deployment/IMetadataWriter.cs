/*
 * Writes metadata properties for a project into a Newtonsoft.Json JsonWriter.
 */
using Zenranix.Modeler.Core;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Deployment
{
    public interface IMetadataWriter
    {
        void WriteMetadataProperties(IProject project, JsonWriter writer);
    }
}

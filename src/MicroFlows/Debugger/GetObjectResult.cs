/*
 * Deserialized reply to an object request, holding the single object from its object property.
 */
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  [UsedImplicitly]
  public class GetObjectResult
  {
    [JsonProperty("object")]
    public DebuggerObject Object { get; [UsedImplicitly] private set; }
  }
}

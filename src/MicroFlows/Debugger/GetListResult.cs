/*
 * Deserialized result of a list request. GetObjects names each object by its one-based position,
 * for example "[1]" for the first, while Index keeps the zero-based position.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  [UsedImplicitly]
  public class GetListResult
  {
    public GetListResult()
    {
      Objects = new List<DebuggerObject>();
    }

    [JsonProperty("objects")]
    private List<DebuggerObject> Objects { get; set; }

    public IEnumerable<ObjectValue> GetObjects()
    {
      return Objects.Select((obj, index) => new ObjectValue("[" + (index + 1) + "]", obj.ID, obj.Entity, obj.State) { Index = index });
    }
  }
}

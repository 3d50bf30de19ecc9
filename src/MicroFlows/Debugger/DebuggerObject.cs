/*
 * Holds one object sent by the debugger server, deserialized from JSON with its id, entity, state
 * and raw member objects. GetMembers turns it into display values whose first entry is always the
 * id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  [UsedImplicitly]
  public class DebuggerObject
  {
    public DebuggerObject()
    {
      Members = new Dictionary<string, JObject>();
    }

    [JsonProperty("id")]
    public long ID { get; [UsedImplicitly] private set; }

    [JsonProperty("entity")]
    public string Entity { get; [UsedImplicitly] private set; }

    [JsonProperty("state")]
    public string State { get; [UsedImplicitly] private set; }

    [JsonProperty("members")]
    private Dictionary<string, JObject> Members { get; set; }

    public IEnumerable<DebuggerValue> GetMembers()
    {
      // Put ID member first
      var idField = new SimpleValue(SimpleValueType.Attribute, "id", "Long", ID.ToString(CultureInfo.InvariantCulture.NumberFormat));
      // The id entry is prepended outside the sort, so only the converted members are ordered by
      // name and the id stays on top.
      return idField.Singleton().Cast<DebuggerValue>().Concat(
        Members.Select(pair => DebuggerClient.ConvertValue(pair.Key, pair.Value, true)).OrderBy(m => m.Name));
    }
  }
}

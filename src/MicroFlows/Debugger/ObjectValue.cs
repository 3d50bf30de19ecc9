/*
 * Tree entry for one object, showing its entity as the type and its id and lowercased state as the
 * value. For example, id 42 in state "Normal" displays "(id: 42, state: normal)".
 */
using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public class ObjectValue : DebuggerValue
  {
    private static readonly Image icon = Properties.Resources.DebuggerObject;

    public ObjectValue(string name, long id, string entity, string state) : base(name)
    {
      Id = id;
      Entity = entity;
      State = state;
    }

    public long Id { get; private set; }
    public string Entity { get; private set; }
    public string State { get; private set; }
    /// <summary>
    /// Zero-based position of the object within its list, set by GetListResult.GetObjects.
    /// </summary>
    public int Index { get; set; }
    public IList<SimpleValue> Members { get; set; }

    public override Image Icon { get { return icon; } }
    public override string TypeName { get { return Entity; } }
    /// <summary>
    /// State is lowercased here, so a null state throws when the value is read.
    /// </summary>
    public override string Value { get { return "(id: " + Id + ", state: " + State.ToLowerInvariant() + ")"; } }
  }
}

/*
 * Tree entry for a list variable. It shows the type "List" and its size, for example "(size: 3)"
 * when Size is 3. It can also hold the objects loaded for it.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public class ListValue : DebuggerValue
  {
    private static readonly Image icon = Properties.Resources.DebuggerList;

    public ListValue(string name, int size) : base(name)
    {
      Size = size;
    }

    public int Size { get; private set; }
    public IList<ObjectValue> Objects { get; set; }

    public override Image Icon { get { return icon; } }
    public override string TypeName { get { return "List"; } }
    public override string Value { get { return "(size: " + Size + ")"; } }
  }
}

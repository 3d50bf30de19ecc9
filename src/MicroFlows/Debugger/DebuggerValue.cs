/*
 * Base for entries in the debugger variables tree: a fixed name plus an icon, a type name and a
 * display value.
 */
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public abstract class DebuggerValue
  {
    protected DebuggerValue(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
    public abstract Image Icon { get; }
    public abstract string TypeName { get; }
    public abstract string Value { get; }
  }
}

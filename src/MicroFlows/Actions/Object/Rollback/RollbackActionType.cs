/*
 * Plugin entry that offers "Rollback object" in the object category. Exported via MEF as an
 * IMicroflowActionType, it creates a RollbackAction for the given container.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Rollback
{
  [Export(typeof (IMicroflowActionType))]
  internal class RollbackActionType : IMicroflowActionType
  {
    public MicroflowAction Create(ActionActivity container)
    {
      return new RollbackAction(container);
    }

    /// <summary>
    /// Loaded once and shared by every instance.
    /// </summary>
    private static readonly Image rollbackObjectIcon = Resources.entity_rollback;

    public string Name
    {
      get { return "Rollback object"; }
    }

    public Image Icon
    {
      get { return rollbackObjectIcon; }
    }

    public string Category
    {
      get { return ObjectCategory.NAME; }
    }

    /// <summary>
    /// Unlike the other action types in this set, rollback is not allowed in rules.
    /// </summary>
    public bool AllowedInRules { get { return false; } }
  }
}

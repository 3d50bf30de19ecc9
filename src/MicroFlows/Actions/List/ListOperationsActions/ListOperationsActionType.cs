/*
 * Plugin entry that offers "List operation" in the list category. Exported via MEF as an
 * IMicroflowActionType, it creates a ListOperationsAction for a given container and allows it in
 * rules.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions
{
  [Export(typeof (IMicroflowActionType))]
  internal class ListOperationsActionType : IMicroflowActionType
  {
    public MicroflowAction Create(ActionActivity container)
    {
      return new ListOperationsAction(container);
    }

    /// <summary>
    /// Loaded once and shared by every instance.
    /// </summary>
    private static readonly Image icon = Resources.list_comparison;

    public string Name
    {
      get { return "List operation"; }
    }

    public Image Icon
    {
      get { return icon; }
    }

    public string Category
    {
      get { return ListCategory.NAME; }
    }

    public bool AllowedInRules { get { return true; } }
  }
}

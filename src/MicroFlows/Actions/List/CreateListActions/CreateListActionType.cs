/*
 * Plugin entry that lets the toolbox offer "Create list" under the list category. Exported via MEF
 * as an IMicroflowActionType, it builds a new CreateListAction for a given activity container.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.List.CreateListActions
{
  [Export(typeof (IMicroflowActionType))]
  internal class CreateListActionType : IMicroflowActionType
  {
    public MicroflowAction Create(ActionActivity container)
    {
      return new CreateListAction(container);
    }

    /// <summary>
    /// Loaded once and shared by every instance.
    /// </summary>
    private static readonly Image icon = Resources.list_create;

    public string Name
    {
      get { return "Create list"; }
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

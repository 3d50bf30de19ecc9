/*
 * Plugin entry that offers "Retrieve" in the object category. Exported via MEF as an
 * IMicroflowActionType, it creates a RetrieveAction for the given container and allows it in
 * rules.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
  [Export(typeof (IMicroflowActionType))]
  internal class RetrieveActionType : IMicroflowActionType
  {
    public MicroflowAction Create(ActionActivity container)
    {
      return new RetrieveAction(container);
    }

    /// <summary>
    /// Loaded once and shared by every instance.
    /// </summary>
    private static readonly Image icon = Resources.retrieve_list;

    public string Name
    {
      get { return "Retrieve"; }
    }

    public Image Icon
    {
      get { return icon; }
    }

    public string Category
    {
      get { return ObjectCategory.NAME; }
    }

    public bool AllowedInRules { get { return true; } }
  }
}

/*
 * Defines the fixed "Object activities" category, which object action types refer to through NAME;
 * MEF exports it so the registry imports it.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object
{
  [Export(typeof(IMicroflowActionCategory))]
  class ObjectCategory : IMicroflowActionCategory
  {
    private static readonly Image icon = Resources.entities;

    public const string NAME = "Object activities";

    public float Weight
    {
      get
      {
        // Weight 0, against 1 for the list category.
        return 0f;
      }
    }

    public string Name
    {
      get { return NAME; }
    }

    public Image Icon
    {
      get { return icon; }
    }
    /// <summary>
    /// Not flexible, so it survives ClearFlexibleActionCategories together with its action types.
    /// </summary>
    public bool Flexible { get { return false; } }
  }
}

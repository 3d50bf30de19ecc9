/*
 * Defines the fixed "List activities" category, which list action types refer to through NAME; MEF
 * exports it so the registry imports it.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.List
{
  [Export(typeof(IMicroflowActionCategory))]
  class ListCategory : IMicroflowActionCategory
  {
    private static readonly Image icon = Resources.entities;

    public const string NAME = "List activities";

    public float Weight
    {
      get
      {
        // Weight 1, against 0 for the object category.
        return 1f;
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
    /// Not flexible, so ClearFlexibleActionCategories keeps this category and the action types in
    /// it.
    /// </summary>
    public bool Flexible { get { return false; } }
  }
}

/*
 * Collects the action categories and action types exported via MEF and lets flexible categories
 * and their types be added and cleared at run time. Init maps each type's action class to its icon
 * in the image registry.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions
{
  [Export(typeof(IPlugin))]
  public class MicroflowActionTypeRegistry : PluginBase<MicroflowActionTypeRegistry>
  {
    [ImportMany]
    internal IList<IMicroflowActionCategory> MicroflowActionCategories { get; private set; }

    [ImportMany]
    internal IList<IMicroflowActionType> MicroflowActionTypes { get; private set; }

    public MicroflowActionTypeRegistry()
    {
      // Start as empty, addable lists.
      MicroflowActionCategories = new List<IMicroflowActionCategory>();
      MicroflowActionTypes = new List<IMicroflowActionType>();
    }

    public override void Init()
    {
      foreach (var microflowActionType in Instance.MicroflowActionTypes)
      {
        // Creates a throwaway action with a null container only to learn its runtime type, so
        // every type's Create and action constructor must accept null.
        ImageRegistry.Register(microflowActionType.Create(null).GetType(), microflowActionType.Icon);
      }
    }

    public void ClearFlexibleActionCategories()
    {
      // A deferred query over the list object held at this point. It still sees the flexible
      // categories after the next line replaces the property, and it is re-run for each type
      // checked.
      var flexibleCategoryNames = MicroflowActionCategories.Where(c => c.Flexible).Select(c => c.Name);
      MicroflowActionCategories = MicroflowActionCategories.Where(c => !c.Flexible).ToList();
      MicroflowActionTypes = MicroflowActionTypes.Where(t => !flexibleCategoryNames.Contains(t.Category)).ToList();
    }

    public void RegisterFlexibleActionCategory(IMicroflowActionCategory actionCategory)
    {
      if (!actionCategory.Flexible)
      {
        // Non-flexible categories are ignored without notice, so only flexible ones are ever added
        // here and later cleared.
        return;
      }

      MicroflowActionCategories.Add(actionCategory);
    }

    public void RegisterFlexibleActionType(IMicroflowActionType actionType)
    {
      // Added without any check for duplicates or for whether its category is flexible.
      MicroflowActionTypes.Add(actionType);
    }
  }
}

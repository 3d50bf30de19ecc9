/*
 * Extension methods that give one way to read and rename variables on objects implementing either
 * IUseVariable or IUseVariables. Each method tries IUseVariable first. Otherwise it casts to
 * IUseVariables, which throws InvalidCastException if the object implements neither.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.MicroFlows.Debugger;

namespace Zenranix.Modeler.MicroFlows
{
    public static class UseVariablesUtil
    {
        public static IEnumerable<Pointer<string>> GetVariables(this IUseVariableBase useVariable)
        {
            var old = useVariable as IUseVariable;

            if (old != null)
            {
                // Each name is wrapped in a pointer whose setter renames that name on the owner.
                return old.GetUsedVariables().Select(s => PointerUtil.New(() => s, (v) => old.RenameVariable(s, v)));
            }
            return ((IUseVariables)useVariable).Variables;
        }

        public static void RenameVariable(this IUseVariableBase useVariable, string oldName, string newName)
        {
            var old = useVariable as IUseVariable;
            if (old != null)
            {
                old.RenameVariable(oldName, newName);
            }
            else
            {
                // Every pointer holding oldName is renamed.
                foreach (var pointer in ((IUseVariables)useVariable).Variables.Where(v => v.Get() == oldName).ToList())
                {
                    // The matches were copied to a list first, so each rename cannot disturb the
                    // filtering while the loop runs.
                    pointer.Set(newName);
                }
            }
        }

        public static IEnumerable<string> GetUsedVariables(this IUseVariableBase useVariable)
        {
            var old = useVariable as IUseVariable;
            if (old != null)
            {
                return old.GetUsedVariables();
            }

            // Null and empty names are dropped on this branch; the IUseVariable branch returns its
            // names unfiltered.
            return ((IUseVariables)useVariable).Variables
                        .Select(v => v.Get())
                        .Where(v => !string.IsNullOrEmpty(v));
        }
    }
}

/*
 * Adds a Find usages tool button to enumeration value grids. On click it passes the first selected
 * value to UsageFinder, or null when the selection is empty.
 */
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Common
{
    public static class GridUtil
    {
        private static readonly Image findUsagesIcon = Resources.FindAllReferences;

        public static GridToolButton<EnumerationValue> AddToolFindUsagesButton(
            this GridConfig<EnumerationValue> gridConfig)
        {
            return gridConfig.AddToolCustomButton("Find usages", 
                e => { new UsageFinder().FindUsages(e.FirstOrDefault()); }, findUsagesIcon);
        }
    }
}

using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The property grid of the Properties dock, which can select a property by the name it shows
    /// (so typing can start editing the element's default property).
    /// </summary>
    public class MxPropertyGrid : PropertyGrid
    {
        /// <summary>Selects the property whose label is displayName; false if there is none.</summary>
        public bool SelectGridItem(string displayName)
        {
            var item = SelectedGridItem;
            if (item == null)
                return false;
            while (item.Parent != null)
                item = item.Parent;
            var found = Find(item, displayName);
            if (found == null)
                return false;
            return found.Select();
        }

        private static GridItem Find(GridItem item, string label)
        {
            if (item.GridItemType == GridItemType.Property && item.Label == label)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                var found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

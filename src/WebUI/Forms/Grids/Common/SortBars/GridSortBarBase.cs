/*
 * Abstract stored container for a grid's sort items, kept in an undo-aware list that storage reads
 * and writes as SortItems. The extra internal constructor ignores its argument and creates a bar
 * with no container.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Forms.Grids.Common.SortBars
{
    [ModelClass("Forms", "GridSortBarBase")]
    public abstract class GridSortBarBase : DocumentObject<IEntityContainer>
    {
        protected readonly UndoAwareList<GridSortItemBase> sortItems;

        protected GridSortBarBase(IEntityContainer container) : base(container)
        {
            sortItems = new UndoAwareList<GridSortItemBase>(this);
        }

        [UsedImplicitly]
        internal GridSortBarBase(IDragDropTarget container) : this((IEntityContainer)null)
        {
        }

        [ModelProperty("SortItems", RetentionType.NotDesigned)]
        public IList<GridSortItemBase> DbSortItems
        {
            get { return sortItems; }
        }
    }
}

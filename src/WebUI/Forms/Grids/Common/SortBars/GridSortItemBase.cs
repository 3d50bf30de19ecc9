/*
 * One entry of a grid sort bar: an attribute path plus a sort direction, both undo-tracked. Their
 * setters record named property changes. For the checksum, the path is also stored together with
 * the entity that the sort bar's container starts from.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.FormsDocumentTemplates;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Forms.Grids.Common.SortBars
{
    [ModelClass("Forms", "GridSortItemBase"), UIName("Sort item")]
    public class GridSortItemBase : DocumentObject<GridSortBarBase>, IAttributePathContainer
    {
        private readonly UndoAware<AttributePath> _attributePath;
        private readonly UndoAware<SortDirection> _sortOrder;

        public GridSortItemBase(GridSortBarBase container, AttributePath attributePath, SortDirection sortOrder)
            : base(container)
        {
            _attributePath = new UndoAware<AttributePath>(this, null);
            // The initial path goes through the property setter, unlike the sort order, which is
            // handed straight to its UndoAware.
            UndoManager.JustDo(this, () => AttributePath = attributePath);
            _sortOrder = new UndoAware<SortDirection>(this, sortOrder);
        }

        /// <summary>
        /// Storage uses this to create an item with no path and ascending order before its stored
        /// values are filled in.
        /// </summary>
        [UsedImplicitly]
        private GridSortItemBase(GridSortBarBase container) : this(container, null, SortDirection.Ascending)
        {
        }

        [ModelProperty("AttributePath", RetentionType.Md5)]
        public AttributePath AttributePath
        {
            get { return _attributePath.Value; }
            set { UndoManager.PropDo(this, "attribute", () => _attributePath.Value = value); }
        }

        /// <summary>
        /// Used purely for the md5 calculation
        /// </summary>
        [ModelProperty("AttributePath", RetentionType.Md5Only)]
        protected string AttributePathWithStartpoint
        {
            // Prefixes the path with the entity id of the sort bar's container, so the same path
            // under a different starting entity gives a different checksum.
            get { return AttributePathUtil.ToStringWithStartpoint(Container.Container.EntityId, AttributePath); }
        }

        [ModelProperty("SortOrder", RetentionType.NotDesigned)]
        public SortDirection SortDirection
        {
            get { return _sortOrder.Value; }
            set { UndoManager.PropDo(this, "sort direction", () => _sortOrder.Value = value); }
        }
    }
}

/*
 * One sort key of a retrieve: an attribute path plus a sort order, both kept in UndoAware fields
 * and shown as grid columns. The three one-argument constructors all default to ascending with no
 * path; only the SortingsList one passes its argument on as container, the others pass null.
 * IsValid checks three things in order: that the attribute exists, that the path fits the
 * container's entity, and that calculated attributes are only used where the outer container
 * allows virtual attributes.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.DomainModels.Paths.AttributePathConfig;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
    [ModelClass("Microflows", "RetrieveSorting")]
    public class RetrieveSorting : DocumentObject<SortingsList>
    {

        [UsedImplicitly]
        public RetrieveSorting(SortingsList action)
			: this(action, null, SortOrderEnum.Ascending)
        {
        }

        [UsedImplicitly]
        public RetrieveSorting(RetrieveAction action)
			: this(null, null, SortOrderEnum.Ascending)
        {
        }

        [UsedImplicitly]
        public RetrieveSorting(DatabaseRetrieveSource action)
			: this(null, null, SortOrderEnum.Ascending)
        {
        }

        public RetrieveSorting(SortingsList action, AttributePath attributePath, SortOrderEnum sortOrder)
            : base(action)
        {
            this.attributePath = new UndoAware<AttributePath>(this, null);
            // The attributePath wrapper must exist before this line because the property setter
            // writes into it. The initial path is set through UndoManager.JustDo, while the sort
            // order gets its initial value directly in its wrapper.
            UndoManager.JustDo(this, () => AttributePath = attributePath);
            this.sortOrder = new UndoAware<SortOrderEnum>(this, sortOrder);
        }

        /// <summary>
        /// Attribute types that may be sorted on; IsValid passes them as the path config's
        /// AllowedTypes.
        /// </summary>
        private static readonly AttributeType[] allowedTypes =
            {
                AttributeType.AutoNumber,
                AttributeType.Boolean,
                AttributeType.Currency,
                AttributeType.DateTime,
                AttributeType.Enum,
                AttributeType.Float,
                AttributeType.HashString,
                AttributeType.Integer,
                AttributeType.Long,
                AttributeType.String,
            };

        private readonly UndoAware<SortOrderEnum> sortOrder;
		private readonly UndoAware<AttributePath> attributePath;

        [ModelProperty("AttributePath", RetentionType.Delayed)]
        public AttributePath AttributePath
        {
			get { return attributePath.Value; }
			set
			{
				UndoManager.PropDo(this, "attribute", () => attributePath.Value = value);
			}
        }

        /// <summary>
        /// Shares the model name "AttributePath" with the Delayed property above. This WriteOnly
        /// one supplies text built from the container's EntityId as start point plus the path.
        /// </summary>
        [ModelProperty("AttributePath", RetentionType.WriteOnly)]
        protected string AttributeWithStartpoint
        {
            get { return AttributePathUtil.ToStringWithStartpoint(Container.EntityId, AttributePath); }
        }

        [GridEditorColumn("Attribute", 10)]
        public string AttributeAsString
        {
            get
            {
                // IsValid runs each time this text is read. Example: a path described as "Name"
                // that fails validation shows "Name (not valid!!)".
                string text = AttributePath.GetDescription();
                if (!IsValid().Successful) text += " (not valid!!)";
                return text;
            }
        }

        [ModelProperty("SortOrder", RetentionType.Serialize)]
        [System.ComponentModel.Browsable(false)]
        [GridEditorColumn("Sort order", 10)]
        public SortOrderEnum SortOrder
        {
			get { return sortOrder.Value; }
			set
			{
				UndoManager.PropDo(this, "Sort order", () => sortOrder.Value = value);
			}
        }

        public Result IsValid()
        {
            AttributeIdentifier attributeId = AttributePath.AttributeId;
            // Resolving the attribute first means a missing attribute is reported before the
            // path-shape check and the calculated-attribute check.
            IAttr attribute = IdentifierUtil.Resolve<IAttr>(attributeId, this);
            if (attribute == null)
                return Result.Failure("Cannot sort on {0} because it does not exist.", Description.TypeAndName(attributeId, true, true));

			if (AttributePath != null)
			{
				IEntity entity = Container.Entity;

				if (entity != null)
				{
					// The path may follow reference or reference-set associations and must end in
					// one of the allowed attribute types.
					LegacyAttributePathConfig cfg = new LegacyAttributePathConfig
					{
						PathType = PathAssociationType.RefOrRefSet,
						AllowedTypes = allowedTypes
					};
					
					// Only runs when the container has an entity; with no entity the path-shape
					// check is skipped and validation moves on.
					Result result = AttributePathConfigUtil.Check(cfg, AttributePath, entity);
					if (! result.Successful)
					{
                        return Result.Failure("Cannot sort on {0} because it does not belong to the entity or referenced entity of the retrieve action.",
                                              Description.TypeAndName(attributeId, true, true));
					}
				}
			}

            // Container.Container is the sorting list's own owner. When it disallows virtual
            // attributes, any attribute with a MicroflowId fails as calculated.
            if (!Container.Container.AllowVirtualAttribute && attribute.MicroflowId != null)
                return Result.Failure("Sorting on calculated {0} is not supported.", Description.TypeAndName(attribute, true, true));

            return Result.Success();
        }

        internal void CollectUsages(Usages usages)
        {
			// Records the attribute path as used by this sorting.
			usages.AddUsage(this, AttributePath);
        }
    }
}

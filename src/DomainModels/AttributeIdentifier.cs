/*
 * Identifies an attribute by its parent entity's identifier plus the attribute name, and rebuilds
 * one from stored text by way of the module and entity identifier types.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[UINameAttribute("Attribute")]
    public class AttributeIdentifier : IdentifierWithParent<AttributeIdentifier, IAttr, IEntity>
    {
        public AttributeIdentifier(EntityIdentifier entityId, string attributeName)
            : base(entityId, attributeName)
        {
        }

        [FromStorage]
        public static AttributeIdentifier FromString(string text)
        {
            return Identifier.FromString<AttributeIdentifier>(text, typeof(ModuleIdentifier), typeof(EntityIdentifier));
        }

        protected override IEnumerable<IAttr> GetObjectsInSameScope(IEntity parent)
        {
            // The scope for this identifier is the parent entity's GetAttributes result, called
            // with different flags from the list Attr.Rename uses.
            return parent.GetAttributes(false, true, true);
        }
	}
}

/*
 * Identifies an association by its module identifier and name. It supports parsing from storage,
 * name lookup across both regular and cross associations, and recognition of the built-in system
 * associations.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [UINameAttribute("Association")]
    public class AssociationIdentifier : IdentifierWithParent<AssociationIdentifier, IAssociation, IModule>
    {
        public AssociationIdentifier(ModuleIdentifier moduleIdentifier, string assocName)
            : base(moduleIdentifier, assocName)
        {
        }

        [FromStorage]
        public static new AssociationIdentifier FromString(string text)
        {
            // Parses the text with ModuleIdentifier as the only parent identifier type.
            return Identifier.FromString<AssociationIdentifier>(text, new[]
            {
                typeof (ModuleIdentifier)
            });
        }

        protected override IEnumerable<IAssociation> GetObjectsInSameScope(IModule parent)
        {
            // Concatenates both association lists so a name resolves against either kind within
            // the module.
            return parent.DomainModel.Associations.Concat<IAssociation>(parent.DomainModel.CrossAssociations);
        }

        public bool IsSystemAssociationIdentifier()
        {
            // True only inside the system module and only for the names "owner" or "changedBy".
            return ParentId.Equals(SystemModule.ModuleId) && (this.Name == "owner" || this.Name == "changedBy");
        }
    }
}

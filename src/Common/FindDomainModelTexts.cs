/*
 * MEF-exported text-search source that passes domain model texts to the match callback for each
 * user module. These are entity, attribute, association and cross-association names and
 * documentation, plus the documentation of entity access rules. Each text is reported against the
 * object that owns it.
 */
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Common
{
	[Export(typeof(FindTextQuery))]
	public class FindDomainModelTexts : FindTextQuery
	{
		public override string Name
		{
			get { return "Domain model (entity, association and attribute names and documentation)"; }
		}

		public override void PerformQuery(System.Action<IDocumentObject, string> match)
		{
			foreach (var module in ModelerGui.Instance.Project.UserModules)
			{
				var domain = module.DomainModel;
				foreach (var entity in domain.Entities)
				{
					match(entity, entity.Name);
					match(entity, entity.Documentation);
					foreach (var attribute in entity.Attributes)
					{
						match(attribute, attribute.Name);
						match(attribute, attribute.Documentation);
					}
					// Access rules contribute only their documentation, since no name is passed
					// for them.
					foreach (var accessRule in entity.AccessRules)
					{
						match(accessRule, accessRule.Documentation);
					}
				}
				foreach (var association in domain.Associations)
				{
					match(association, association.Name);
					match(association, association.Documentation);
				}
				// Cross associations are listed apart from Associations, so they are searched in a
				// separate loop with the same fields.
				foreach (var association in domain.CrossAssociations)
				{
					match(association, association.Name);
					match(association, association.Documentation);
				}
			}
		}
		/// <summary>
		/// A weight of 0 sorts this query before the document-name query (weight 2) in
		/// FindTextQueryRegistry.Queries.
		/// </summary>
		public override float Weight
		{
			get { return 0f; }
		}
	}
}

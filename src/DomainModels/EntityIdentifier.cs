/*
 * Identifies an entity by name within a parent module. FromString parses stored text with
 * ModuleIdentifier as the parent identifier type, and GetObjectsInSameScope supplies the module
 * domain model's entities as the objects sharing that scope.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[UINameAttribute("Entity")]
	public class EntityIdentifier : IdentifierWithParent<EntityIdentifier, IEntity, IModule>
	{
		public EntityIdentifier(ModuleIdentifier moduleIdentifier, string name) 
			: base(moduleIdentifier, name)
		{
		}

		[FromStorage]
		public static EntityIdentifier FromString(string text)
		{
			return FromString<EntityIdentifier>(text, typeof(ModuleIdentifier));
		}

		protected override IEnumerable<IEntity> GetObjectsInSameScope(IModule parent)
		{
			return parent.DomainModel.Entities;
		}
	}
}

/*
 * Rules for attribute paths: the attribute types a path may end in, which associations may extend
 * a path, and whether a possibly null entity path is valid.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.AttributePathConfig
{
	public interface IAttributePathConfig
	{
		IEnumerable<AttributeType> AllowedTypes { get; }

		Result IsValidAssociation(EntityPath path, IAssociation association);

		Result IsValidAttributePath(IEntity enclosingEntity, [CanBeNull] EntityPath entityPath);
	}
}

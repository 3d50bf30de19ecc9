/*
 * Rules for entity paths: which associations may extend a path, and whether a non-null path is
 * valid from an enclosing entity.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{
	public interface IEntityPathConfig
	{
		Result IsValidAssociation(EntityPath path, IAssociation association);

		Result IsValidPath(IEntity enclosingEntity, [NotNull] EntityPath entityPath);
	}
}

/*
 * Resolves a container's EntityId against the container to get the entity it refers to.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Common
{
	public static class EntityContainerUtil
	{
		public static IEntity GetEntity(this IEntityContainer container)
		{
			return container.EntityId.ApplyResolve(container);
		}
	}
}

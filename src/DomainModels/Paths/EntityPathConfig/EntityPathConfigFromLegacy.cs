/*
 * Adapts a LegacyEntityPathConfig to IEntityPathConfig by forwarding both checks. IsValidPath maps
 * to the legacy IsValidEntityPath.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{
	public class EntityPathConfigFromLegacy : IEntityPathConfig
	{
		/// <summary>
		/// The wrapped legacy config that answers every check.
		/// </summary>
		private readonly LegacyEntityPathConfig config;

		public EntityPathConfigFromLegacy(LegacyEntityPathConfig config)
		{
			this.config = config;
		}

		public Result IsValidAssociation(EntityPath path, IAssociation association)
		{
			return config.IsValidAssociation(path, association);
		}

		public Result IsValidPath(IEntity enclosingEntity, EntityPath entityPath)
		{
			return config.IsValidEntityPath(enclosingEntity, entityPath);
		}
	}
}

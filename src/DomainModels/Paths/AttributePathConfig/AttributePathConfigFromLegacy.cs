/*
 * Adapts a LegacyAttributePathConfig to IAttributePathConfig. The constructor converts it into a
 * LegacyEntityPathConfig for the EntityPathConfigFromLegacy base, whose IsValidPath checks
 * non-null paths. The legacy object itself is kept for AllowedTypes and for the null-path case.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels.Paths.EntityPathConfig;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.AttributePathConfig
{

	public class AttributePathConfigFromLegacy : EntityPathConfig.EntityPathConfigFromLegacy, IAttributePathConfig
	{
		private readonly LegacyAttributePathConfig config;

		public AttributePathConfigFromLegacy(LegacyAttributePathConfig config) : base(ToEntityPathConfig(config))
		{
			this.config = config;
		}

		/// <summary>
		/// Copies the step flags and PathType and leaves ExpectedEntity unset. The direction is
		/// derived: PathType Arbitrary gives Both, and any other value gives Normal.
		/// </summary>
		private static LegacyEntityPathConfig ToEntityPathConfig(LegacyAttributePathConfig config)
		{
			return new LegacyEntityPathConfig
			{
				AllowAtMostOneStep = config.AllowAtMostOneStep,
				ForbidSteps = config.ForbidSteps,
				RequireSteps = config.RequireSteps,
				PathType = config.PathType,
				AssociationDirection = config.PathType == PathAssociationType.Arbitrary ? AssociationDirection.Both : AssociationDirection.Normal
			};
		}

		public IEnumerable<AttributeType> AllowedTypes
		{
			// Read from the legacy object on each access, so a later reassignment of
			// config.AllowedTypes shows here.
			get { return config.AllowedTypes; }
		}

		public Result IsValidAttributePath(IEntity enclosingEntity, EntityPath entityPath)
		{
			// A missing path has no steps, so it fails only a config that requires steps.
			if (entityPath == null)
			{
				return Result.Conditional(!config.RequireSteps, EntityPathConfigUtil.CHECK_REQUIRE_STEPS_ERROR_MESSAGE);
			}
			return IsValidPath(enclosingEntity, entityPath);
		}
	}
}

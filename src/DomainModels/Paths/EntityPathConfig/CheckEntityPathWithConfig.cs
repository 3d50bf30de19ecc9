/*
 * Checks an entity path against an entity path configuration. A path with steps needs an enclosing
 * entity. Each step is resolved from the current entity, and its association is validated against
 * the path built so far. After that the whole path is validated. A path without steps goes
 * straight to IsValidPath.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{
	public static class CheckEntityPathWithConfig
	{
		public static Result Check(this IEntityPathConfig config, [CanBeNull] IEntity enclosingEntity, EntityPath path)
		{
			if (path.HasSteps)
			{
				if (enclosingEntity == null)
					return Result.Failure("Path cannot contain steps if the widget is not contained in a data view.");
				return CheckSteps(enclosingEntity, path, config);
			}
			return config.IsValidPath(enclosingEntity, path);
		}

		/// <summary>
		/// Walks the steps starting at the enclosing entity and returns the first failure. Only
		/// when every step passes is the full path checked.
		/// </summary>
		private static Result CheckSteps(IEntity enclosingEntity, EntityPath pathToCheck, IEntityPathConfig config)
		{
			EntityPath pathFromSubject = new RootEntityPath(enclosingEntity);
			IEntity subject = enclosingEntity;
			foreach(EntityPathStep step in pathToCheck.Steps)
			{
				Result<IEntity> stepAssociatedEntity = step.Resolve(pathToCheck.Context, subject, AssociationDirection.Both, true);
				if (stepAssociatedEntity.Failed)
					return stepAssociatedEntity.WithoutValue();
				// The association is resolved from the current subject before the subject
				// advances, so each association is judged from the entity it leaves.
				Result validateAssociation = config.IsValidAssociation(pathFromSubject, step.AssociationId.ResolveSystemAware(pathToCheck.Context, subject));
				if (validateAssociation.Failed)
					return validateAssociation;
				// The subject and the prefix path advance only after both checks pass. The next
				// step is therefore validated against a prefix that already includes this step.
				subject = stepAssociatedEntity.Value;
				pathFromSubject = pathFromSubject.AddStep(step);
			}
			return config.IsValidPath(enclosingEntity, pathToCheck);
		}
	}
}

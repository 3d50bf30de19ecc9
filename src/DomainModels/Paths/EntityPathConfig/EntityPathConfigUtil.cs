/*
 * Extension and static helpers that build tree nodes for path configs and validate entity paths
 * against a LegacyEntityPathConfig, with each check producing a Result. IsValidEntityPath and
 * IsValidAssociation wrap each rule in a Func<Result> and chain them with Result.And in a fixed
 * order. The persistability helpers compare the entities reached by a path with a required flag
 * and name the first one that differs.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Forms.EntityWidgets.AttributePathConfig;
using Zenranix.Modeler.Forms.EntityWidgets.EntityPathConfig;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{
	public static class EntityPathConfigUtil
	{

		/// <summary>
		/// Shared with AttributePathConfigFromLegacy, which returns it for a null path when the
		/// config requires steps.
		/// </summary>
		public const string CHECK_REQUIRE_STEPS_ERROR_MESSAGE = "The path should contain at least one step.";

		public static Node BuildTree(this IEntityPathConfig config, IEntity entity, bool draggable, EntityPath selectedPath)
		{
			return new AttributeAndEntityPathConfigToTree(config, draggable).GetEntityNode(new RootEntityPath(entity), selectedPath);
		}

		/// <summary>
		/// Bouwt een <see cref="Node"/>-hierarchie voor een <see cref="IAttributePathConfig"/> die <paramref name="entity"/> gebruikt als root node.
		/// </summary>
		public static Node BuildTree(this AttributePathConfig.IAttributePathConfig config, IEntity entity, bool draggable, AttributePath selectedPath)
		{
			// The attribute config is wrapped as an entity-path config so the same tree builder
			// serves both. The selected entity path is taken from selectedPath through Apply.
			return new AttributeAndEntityPathConfigToTree(new AttributePathAsEntityPath(config), draggable).GetEntityNode(new RootEntityPath(entity), selectedPath.Apply(p => p.EntityPath));
		}

		public static Result CheckPersistability(IEntity enclosingEntity, EntityPath entityPath, bool allPersistable)
		{
			var invalidEntity = ValidatePersistability(enclosingEntity, entityPath, allPersistable);
			if (invalidEntity == null)
			{
				return Result.Success();
			}
			// The message names the side that failed: with allPersistable true, a non-persistable
			// entity gives the "is not persistable" text.
			var messageFormat = allPersistable ? "The {0} cannot be used here, because it is not persistable." : "The {0} cannot be used here, because it is persistable.";
			return Result.Failure(messageFormat, Description.TypeAndName(invalidEntity, true));
		}

		/// <summary>
		/// Returns null if all entities in <paramref name="entityPath"/> and <paramref name="enclosingEntity"/> have the same persistability as <paramref name="allPersistable"/>, 
		/// otherwise, an entity with a different persistability is returned.
		/// </summary>
		public static IEntity ValidatePersistability(IEntity enclosingEntity, EntityPath entityPath, bool allPersistable)
		{
			var list = entityPath.GetEntities().ToList();
			// The enclosing entity counts only when the path has steps; a path without steps
			// checks just the entities GetEntities yields.
			if (entityPath.HasSteps)
			{
				list.Add(enclosingEntity);
			}
			if (allPersistable)
			{
				if (!list.All(e => e.Persistable))
				{
					return list.First(e => !e.Persistable);
				}
			}
			else
			{
				// Only a list whose entities are all persistable fails here. For A persistable and
				// B not, All is false and null is returned.
				if (list.All(e => e.Persistable))
				{
					return list.First(e => e.Persistable);
				}
			}
			return null;
		}

		public static Result Check(this LegacyEntityPathConfig config, IEntity enclosingEntity, [CanBeNull] EntityPath entityPath)
		{
			return CheckEntityPathWithConfig.Check(new EntityPathConfigFromLegacy(config), enclosingEntity, entityPath);
		}

		/// <summary>
		/// Controleert of <paramref name="entityPath"/> voldoet aan de restricties in <paramref name="config"/>.
		/// </summary>
		public static Result IsValidEntityPath(this LegacyEntityPathConfig config, IEntity enclosingEntity, EntityPath entityPath)
		{
			Func<Result> checkForbidSteps = () => config.ForbidSteps ? CheckForbidSteps(entityPath) : Result.Success();
			Func<Result> checkRequireSteps = () => config.RequireSteps ? CheckRequireSteps(entityPath) : Result.Success();
			Func<Result> checkAssociationTypes = () => entityPath.CheckAssociationTypes(config.PathType);
			Func<Result> checkPersistability = () => CheckPersistability(enclosingEntity, entityPath, true);
			// ExpectedEntity must equal the end point exactly, so a specialization fails here,
			// unlike in CheckIsSpecialization.
			Func<Result> checkExpectedEntity = () => (config.ExpectedEntity == null || config.ExpectedEntity.Equals(entityPath.EndPoint)) 
				? Result.Success() 
				: Result.Failure("Widget expects entity of type {0}.", config.ExpectedEntity.FullName);

			// Order of checks: forbidden steps, required steps, association types, persistability
			// (always required to be persistable here), expected entity.
			var result = checkForbidSteps();
			result = result.And(checkRequireSteps);
			result = result.And(checkAssociationTypes);
			result = result.And(checkPersistability);
			result = result.And(checkExpectedEntity);
			return result;
		}

		public static Result CheckRequireSteps(EntityPath entityPath)
		{
			if (entityPath.HasSteps)
			{
				return Result.Success();
			}
			return Result.Failure(CHECK_REQUIRE_STEPS_ERROR_MESSAGE);
		}

		public static Result CheckForbidSteps(EntityPath entityPath)
		{
			if (!entityPath.HasSteps)
			{
				return Result.Success();
			}
			return Result.Failure("The path may not contain steps.");
		}

		public static Result IsValidAssociation(this LegacyEntityPathConfig config, EntityPath entityPath, IAssociation association)
		{
			// Fails whenever entityPath already has a step, so following the association from its
			// end point keeps the path within one step.
			Func<Result> checkForbidMoreThanOneStep = () =>  Result.CheckIf(config.AllowAtMostOneStep, () => CheckForbidMoreThanOneStep(entityPath));
			var entity = entityPath.EndPoint;
			// Normal direction: the association fails when the end point is not a specialization
			// of its Parent and its owner is not Both. An owner of Both always passes.
			Func<Result> checkAssociationForbidden = () => Result.CheckIf(config.AssociationDirection == AssociationDirection.Normal && 
				!entity.IsSpecializationOf(association.Parent) &&
				association.Owner != AssociationOwner.Both, 
				() => EntityDoesNotHaveAssociation(association, entity));
			// Reversed direction: the association fails when the end point is not a specialization
			// of ChildEntity or the owner is anything but Default. With direction Both, neither
			// check applies.
			Func<Result> checkAssociationReversedForbidden = () => Result.CheckIf(config.AssociationDirection == AssociationDirection.Reversed && 
				(!entity.IsSpecializationOf(association.ChildEntity) ||
				association.Owner != AssociationOwner.Default), 
				() => EntityDoesNotHaveAssociation(association, entity));
				
			var result = checkForbidMoreThanOneStep();
			result = result.And(checkAssociationForbidden);
			result = result.And(checkAssociationReversedForbidden);
			return result;
		}

		public static Result CheckForbidMoreThanOneStep(EntityPath entityPath)
		{
			if (!entityPath.HasSteps)
			{
				return Result.Success();
			}
			return Result.Failure("The path should contain at most one step.");
		}

		/// <summary>
		/// Creëert een failure-result dat de associatie niet op de entity zit.
		/// </summary>
		public static Result EntityDoesNotHaveAssociation(IAssociation association, IEntity entity)
		{
			return Result.Failure("{0} has no {1}.", Description.TypeAndName(entity, false),Description.TypeAndName(association, true));
		}

		public static Result CheckIsSpecialization(IEntity entity, IEntity expectedEntity)
		{
			// The failure text matches the one IsValidEntityPath uses for ExpectedEntity.
			return Result.Conditional(entity.IsSpecializationOf(expectedEntity), string.Format("Widget expects entity of type {0}.", expectedEntity.FullName));	
		}

		public static Result CheckSingleObject(EntityPath path, IAssociation association)
		{
			var entity = path.EndPoint;
			// Succeeds only when following the association from the path's end point yields a data
			// type whose IsObject is true.
			return Result.Conditional(association.GetDataType(entity).IsObject, string.Format("Following association '{0}' from entity '{1}' does not result in a single object.", association.Name, entity.Identifier));
		}

	}
}

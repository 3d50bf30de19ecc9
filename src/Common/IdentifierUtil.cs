/*
 * Extension helpers over identifiers. Typed and untyped resolution go through the shared
 * ResolveCache, with failures collapsed to null. There is also a name check for new objects and an
 * association lookup that searches the context entity's own associations when given a system
 * association identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public static class IdentifierUtil
	{
		public static T ApplyResolve<T>(this IIdentifier<T> identifier, IHasContext context) where T : class, INamedObject
		{
			if (identifier == null) return null;
			return identifier.Resolve(context);
		}

		public static T Resolve<T>([NotNull] this IIdentifier<T> identifier, IHasContext context) where T : class, INamedObject
		{
			// The cache's error message is discarded here; callers that need the reason must use
			// the cache or ResolveUncached directly.
			var resolveResult = ResolveCache.Instance.Resolve(identifier, context);
			if (resolveResult.Successful) return resolveResult.Value;
			return null;
		}

		public static Result ValidateName<T>(string name, IEnumerable<string> existingNames, NameConfig nameConfig)
		{
			Result result = NameUtil.IsValidName(nameConfig, name);
			if (!result.Successful) return result;

			// Duplicates are found case-insensitively, so "Customer" is rejected when "customer"
			// already exists, even though resolution itself compares names ordinally.
			if (existingNames.Any(item => item.ToLowerInvariant() == name.ToLowerInvariant()))
				return
					Result.Failure(
						"A {0} named '{1}' already exists. Please choose another name for the {2}.",
						Description.Type(typeof (T), true), name, Description.Type(typeof (T), true));

			return Result.Success();
		}

		public static INamedObject ResolveUntyped(this IIdentifier identifier, IHasContext context)
		{
			var result = ResolveCache.Instance.ResolveUntyped(identifier, context);
			if (!result.Successful) return null;
			return result.Value;
		}

		public static IAssociation ResolveSystemAware(this Identifier<IAssociation> associationId, IHasContext context, IEntity contextObject)
		{
			// Ordinary associations go through the cache. System ones are matched by name against
			// the context entity's association list, and with no context entity there is nothing
			// to search, so the result is null.
			if (!IsSystemAssociationIdentifier(associationId))
				return associationId.Resolve(context);

			if (contextObject == null)
				return null;

			var sysAssocs = contextObject.GetAssociations(true, AssociationDirection.Normal, AssociationType.Reference, true);
			return sysAssocs.Find(sysAssoc => sysAssoc.Name == associationId.Name);
		}

		private static bool IsSystemAssociationIdentifier(this Identifier<IAssociation> associationId)
		{
			var associationIdentifier = associationId as AssociationIdentifier;
			return associationIdentifier != null && associationIdentifier.IsSystemAssociationIdentifier();
		}
	}
}

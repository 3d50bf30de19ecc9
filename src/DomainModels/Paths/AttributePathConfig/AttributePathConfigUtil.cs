/*
 * Validates an attribute path against an attribute path configuration and a context entity,
 * producing a Result. Both legacy overloads wrap the legacy config in
 * AttributePathConfigFromLegacy and end in CheckAttribute. When the path goes through an entity
 * path, that entity path is checked through CheckEntityPathWithConfig and the attribute is then
 * checked on the entity the path ends at. Otherwise the attribute must belong to the context
 * entity itself. Later checks are wrapped in functions and combined with And.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.AttributePathConfig
{
    public static class AttributePathConfigUtil
    {
        public const string NO_ENTITY_CONTEXT_ERROR_MESSAGE = "Widget must be placed inside the context of an entity, for example in a data view.";

		public static Result Check(this LegacyAttributePathConfig config, AttributePath attributePath, IEntityContainer entityContainer)
		{
			// The entity of the container becomes the context entity. Apply is given null as its
			// fallback value.
			return config.Check(attributePath, entityContainer.Apply(cw => cw.GetEntity(), null));
		}

		public static Result Check(this LegacyAttributePathConfig config, AttributePath attributePath, [CanBeNull] IEntity contextEntity)
		{
			return new AttributePathConfigFromLegacy(config).CheckAttribute(attributePath, contextEntity);
		}

		public static Result CheckAttribute(this IAttributePathConfig config, AttributePath attributePath, [CanBeNull] IEntity contextEntity)
		{
			if (attributePath.EntityPath != null)
			{
				// AttributePathAsEntityPath adapts the attribute config so that the shared entity
				// path check can use it.
				var pathResult = EntityPathConfig.CheckEntityPathWithConfig.Check(new Forms.EntityWidgets.AttributePathConfig.AttributePathAsEntityPath(config), contextEntity, attributePath.EntityPath);
				// The attribute is checked against EndPoint, the entity that the path reaches, not
				// against the context entity.
				return pathResult.And(FuncUtil.New(() => CheckAllowedTypes(attributePath, attributePath.EntityPath.EndPoint, config.AllowedTypes)));
			}

			var attributeOnContextOrSelf = config.IsValidAttributePath(contextEntity, null);
			// Fails with the fixed message when there is no context entity, for example for a
			// widget outside a data view.
			var hasContext = FuncUtil.New(() => Result.Conditional(contextEntity != null, NO_ENTITY_CONTEXT_ERROR_MESSAGE));
			var typeIsAllowed = FuncUtil.New(() => CheckAllowedTypes(attributePath, contextEntity, config.AllowedTypes));
			return attributeOnContextOrSelf.And(hasContext).And(typeIsAllowed);
		}

        /// <summary>
        /// First requires the attribute to be among the entity's attributes. Then, if a type list
        /// is given, its type must be in that list. A null list allows any type. For example, with
        /// allowed types String and Integer, a Boolean attribute fails with "Only attributes of
        /// type String, Integer are allowed here."
        /// </summary>
        private static Result CheckAllowedTypes(AttributePath attributePath, IEntity attributeEntity, IEnumerable<AttributeType> attributeTypes)
        {
            var checkedAttribute = attributePath.Attribute;
            if (!attributeEntity.GetAttributes(true, true, true).Contains(checkedAttribute))
                return Result.Failure("{0} is not an attribute of {1}.", checkedAttribute.TypeAndName(), attributeEntity.TypeAndName(true));
            if (attributeTypes != null)
            {
                // Turns the sequence into a list so that Contains and string.Join work on the same
                // items.
                attributeTypes = attributeTypes.ToList();
                if (!attributeTypes.Contains(checkedAttribute.Type))
                    return Result.Failure("Only attributes of type {0} are allowed here.", string.Join(", ", attributeTypes));
            }
            return Result.Success();
        }
    }
}

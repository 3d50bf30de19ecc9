/*
 * Builds a tree of Node objects for browsing paths from an entity: each entity node lists the
 * attributes the config allows, then each valid association with the entity on its other side,
 * plus a node for that entity's specializations. Each entity node carries the EntityPath that
 * reaches it, one step longer per association level. Nodes on the way to the selected path are
 * filled at once; the rest fill their children lazily.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.DomainModels.Paths.AttributePathConfig;
using Zenranix.Modeler.DomainModels.Paths.EntityPathConfig;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Forms.EntityWidgets.EntityPathConfig
{
    internal class AttributeAndEntityPathConfigToTree
    {
        private static readonly Bitmap associationIcon = Resources.association;
        private static readonly Bitmap specializedEntitiesIcon = Resources.DerivedEntities;
        private static readonly Bitmap attributeIcon = Resources.attribute;
        private static readonly Bitmap inheritedAttrIcon = Resources.attribute_inherited;

        private readonly IEntityPathConfig config;
        /// <summary>
        /// When false, no entity node is draggable, whatever the config says.
        /// </summary>
        private readonly bool draggable;

        public AttributeAndEntityPathConfigToTree(IEntityPathConfig config, bool draggable)
        {
            this.config = config;
            this.draggable = draggable;
        }

        /// <summary>
        /// A node is draggable only if dragging is on and the config accepts the path. Eager
        /// children get selectedPath so expansion continues down the selected branch; lazy children
        /// get null, so nothing below them is pre-expanded.
        /// </summary>
        public Node GetEntityNode(EntityPath pathSoFar, EntityPath selectedPath)
        {
            var entity = pathSoFar.EndPoint;
            var draggableNode = draggable &&
                                config.IsValidPath(entity, pathSoFar).Successful;

            var entityNode = new Node(pathSoFar, entity.Name, ImageRegistry.Get(entity), draggableNode);

            if (IsPrefix(pathSoFar, selectedPath))
            {
                entityNode.AddRange(GetEntitySubNodes(pathSoFar, selectedPath).ToList());
            }
            else
            {
                entityNode.MakeLazy(() => GetEntitySubNodes(pathSoFar, null).ToList());
            }
            return entityNode;
        }

        /// <summary>
        /// A root path is a prefix of any selection; a step path is one when the selected text
        /// starts with its text, e.g. "A1/E1" against "A1/E1/A2/E2".
        /// </summary>
        private static bool IsPrefix(EntityPath pathSoFar, EntityPath selectedPath)
        {
            return selectedPath != null && (!pathSoFar.HasSteps || selectedPath.ToString().StartsWith(pathSoFar.ToString()));
        }

        private IEnumerable<Node> GetEntitySubNodes(EntityPath pathSoFar, EntityPath selectedPath)
        {
            var entity = pathSoFar.EndPoint;
            // INDENT OFF
            return GetAttributeChildren(pathSoFar, entity).
                Concat(GetAssociationChildren(pathSoFar, selectedPath, entity));
            // INDENT ON
        }

        private IEnumerable<Node> GetAssociationChildren(EntityPath pathSoFar, EntityPath selectedPath, IEntity entity)
        {
            var allAssociations = entity.GetAssociations(true, AssociationDirection.Both);
            foreach (var association in allAssociations)
            {
                var isValidResult = config.IsValidAssociation(pathSoFar, association);
                if (isValidResult.Successful)
                {
                    var associationNode = new Node(association, association.Name, associationIcon);
                    var nextEntity = association.OtherSide(entity);

                    // An association with no entity on its other side is left out entirely, since
                    // this continue comes before the node is yielded.
                    if (nextEntity == null)
                    {
                        continue;
                    }

                    // Pairs the association with the entity on its other side, extending pathSoFar
                    // by one level for the child entity node.
                    var nextStep = new EntityPathStep(association.Identifier, nextEntity.Identifier);
                    associationNode.Add(GetEntityNode(pathSoFar.AddStep(nextStep), selectedPath));

                    AddSpecializationsNode(pathSoFar, associationNode, association, nextEntity, entity, selectedPath);

                    yield return associationNode;
                }
            }
        }

        private IEnumerable<Node> GetAttributeChildren(EntityPath pathSoFar, IEntity entity)
        {
            // Attribute nodes appear only for an attribute path config, and only for attributes
            // whose type it allows.
            var attrConfig = config as IAttributePathConfig;
            if (attrConfig == null)
                yield break;
            foreach (var attr in entity.GetAttributes(true, true, true))
            {
                if (!attrConfig.AllowedTypes.Contains(attr.Type))
                    continue;
                // Attributes held in the entity's own Attributes get the plain icon; the other
                // ones returned get the inherited icon.
                var icon = entity.Attributes.Contains(attr) ? attributeIcon : inheritedAttrIcon;
                var node = new Node(new AttributePath(pathSoFar, attr), attr.NameAndType, icon, true, true);
                yield return node;
            }
        }

        private void AddSpecializationsNode(EntityPath pathSoFar, Node associationNode, IAssociation association,
            IEntity nextEntity, IEntity entity, EntityPath selectedPath)
        {
            // The first entry of the sorted list is skipped, so a single entry adds no node; each
            // further specialization gets its own entity node, reached through the same
            // association.
            var specializations = nextEntity.SortedSpecializationsIncludingSelf();
            if (specializations.Count > 1)
            {
                var speciNode = new Node(entity, "Specializations", specializedEntitiesIcon);
                for (var i = 1; i < specializations.Count; i++)
                {
                    var specializedEntity = specializations[i];
                    var step = new EntityPathStep(
                            association.Identifier,
                            specializedEntity.Identifier);
                    var newPath = pathSoFar.AddStep(step);
                    speciNode.Add(GetEntityNode(newPath, selectedPath));
                }
                associationNode.Add(speciNode);
            }
        }
    }
}

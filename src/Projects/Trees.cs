/*
 * Static helpers that build lists of tree Nodes from project data for trees and pickers: entities
 * grouped by module, documents grouped by module and folder, and user roles. Every node takes its
 * label from the item's Name and its icon from ImageRegistry.Get. RegisterImages fills that
 * registry for the types it lists. The draggable flag is passed through to leaf nodes only;
 * container nodes are built non-draggable.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.MicroFlows.Actions.Object.Create;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using System.Windows.Forms;

namespace Zenranix.Modeler.Projects
{
    public static class Trees
    {
        /// <summary>
        /// The predicate always returns true, so every entity is listed; modules whose domain model
        /// has no entities are still dropped.
        /// </summary>
        public static List<Node> Entities(IHasContext context, bool draggable, bool paths)
        {
            return Entities(context, draggable, paths, e => true);
        }

        /// <summary>
        /// Modules follow AllModules order and entities follow domain model order, with no sorting.
        /// A module is added only if at least one entity passes the predicate. For example, if the
        /// filter rejects all three entities of a module, that module does not appear at all.
        /// </summary>
        public static List<Node> Entities(IHasContext context, bool draggable, bool paths, System.Func<IEntity, bool> predicate)
        {
            List<Node> nodes = new List<Node>();
            foreach (IModule module in context.GetProject().AllModules)
            {
                Node moduleNode = new Node(
                    module,
                    module.Name,
                    ImageRegistry.Get(module),
                    false,
                    true);

                IEnumerable<IEntity> entities = module.DomainModel.Entities.Where(predicate);
                foreach (IEntity entity in entities)
                {
                    moduleNode.Add(EntityNode(entity, draggable, paths));
                }
                if (moduleNode.GetChildren().Any())
                {
                    nodes.Add(moduleNode);
                }
            }
            return nodes;
        }

        public static Node EntityNode(IEntity entity, bool draggable, bool paths)
        {
            // With paths set, the node carries a RootEntityPath instead of the entity itself. The
            // label and icon still come from the entity, not from the path.
            object nodeObject = paths ? new RootEntityPath(entity) : (object)entity;
            return new Node(
                nodeObject,
                entity.Name,
                ImageRegistry.Get(entity),
                draggable,
                true);
        }

        /// <summary>
        /// Filters documents by runtime type with an is-test. TDocument has no constraint, so any
        /// type compiles.
        /// </summary>
        public static List<Node> GetDocumentNodes<TDocument>(IHasContext context, bool draggable, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
        {
            return GetDocumentNodes(context, draggable, d => d is TDocument, moduleCategory);
        }

        public static List<Node> GetDocumentNodes(IHasContext context, bool draggable, System.Func<INamedDocument, bool> predicate, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
        {
            return GetModuleNodes(context.GetProject(), draggable, predicate, moduleCategory).ToList();
        }

        /// <summary>
        /// Unlike Entities, every module in the chosen category is returned, even when no document
        /// matches, so empty module and folder nodes can appear.
        /// </summary>
        public static List<Node> GetModuleNodes(IProject project, bool draggable, System.Func<INamedDocument, bool> predicate, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
        {
            IList<IModule> modules = project.GetModules(moduleCategory);
            return modules.Select(module => GetFolderBaseNode(module, draggable, predicate)).ToList();
        }

        /// <summary>
        /// Builds the tree recursively. Within each folder, subfolders come first, sorted by name,
        /// then the matching documents, sorted by name. Folder nodes are never draggable, whatever
        /// the flag says.
        /// </summary>
        private static Node GetFolderBaseNode(IFolder folder, bool draggable, System.Func<INamedDocument, bool> predicate)
        {
            Node folderNode = new Node(folder, folder.Name, ImageRegistry.Get(folder), false, false);

            IEnumerable<Node> folders = folder.Folders.OrderBy(f => f.Name).Select(subfolder =>
                    GetFolderBaseNode(subfolder, draggable, predicate));
            folderNode.AddRange(folders);

            var documentsInFolders = folder.Documents.Where(predicate).OrderBy(d => d.Name).Select(d => new Node(
                d, 
                d.Name,
                ImageRegistry.Get(d), 
                draggable,
                true)).ToList();

            folderNode.AddRange(documentsInFolders);
            
            return folderNode;
        }

        /// <summary>
        /// Roles keep the order of project.Security.UserRoles and are never draggable.
        /// </summary>
        public static List<Node> UserRoles(IProject project)
        {
            List<Node> nodes = new List<Node>();

            foreach (var userRole in project.Security.UserRoles)
            {
                nodes.Add(new Node(userRole, userRole.Name, ImageRegistry.Get(userRole), false, true));
            }

            return nodes;
        }

        /// <summary>
        /// Maps model types to toolbar resource icons. The three association types share one icon,
        /// and UserRole and ModuleRole share another.
        /// </summary>
        internal static void RegisterImages()
        {
            ImageRegistry.Register(typeof(Project), Zenranix.Modeler.Properties.Resources.Project);

            ImageRegistry.Register(typeof(ProjectConversion), Zenranix.Modeler.Properties.Resources.RevGenericObject);

            ImageRegistry.Register(typeof(Module), Zenranix.Modeler.Properties.Resources.module);
            ImageRegistry.Register(typeof(Folder), Zenranix.Modeler.Properties.Resources.folder);
            ImageRegistry.Register(typeof(Zenranix.Modeler.Images.MxImage), Zenranix.Modeler.Properties.Resources.image);
            ImageRegistry.Register(typeof(Entity), Zenranix.Modeler.Properties.Resources.entity);
            ImageRegistry.Register(typeof(AbstractAssociation), Zenranix.Modeler.Properties.Resources.association);
            ImageRegistry.Register(typeof(Association), Zenranix.Modeler.Properties.Resources.association);
            ImageRegistry.Register(typeof(CrossAssociation), Zenranix.Modeler.Properties.Resources.association);
            ImageRegistry.Register(typeof(Attr), Zenranix.Modeler.Properties.Resources.attribute);
            ImageRegistry.Register(typeof(Zenranix.Modeler.Security.UserRole), Zenranix.Modeler.Properties.Resources.userrole);
            ImageRegistry.Register(typeof(Zenranix.Modeler.Security.ModuleRole), Zenranix.Modeler.Properties.Resources.userrole);

            ImageRegistry.Register(typeof(Zenranix.Modeler.MicroFlows.Variable), Zenranix.Modeler.Properties.Resources.Parameter);

            ImageRegistry.Register(typeof(CreateAction), Zenranix.Modeler.Properties.Resources.entity_create_change);
        }
    }
}

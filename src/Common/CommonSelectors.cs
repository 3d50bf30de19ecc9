/*
 * Static helpers that open selection dialogs for microflows, rules, generic named documents,
 * attributes, images and entities, and return the choice as an Option. Most selectors pick an
 * initial selection (the current object, else the context's folder), build a candidate tree with
 * Trees, and pass both to GeneralSelector.Select. Where a new document can be made from the
 * dialog, a callback finds the target folder from the chosen node path, creates and saves the
 * document there, and opens it for editing if its document type sets EditNewDocument. Images use
 * ImageSelectorEditor instead, and attributes first ask the context provider for a path tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Common
{
    public static class CommonSelectors
    {
        /// <summary>
        /// New microflows created from this dialog get the given parameters and return type; the
        /// External category only changes the dialog title.
        /// </summary>
        public static Option<IMicroflow> SelectMicroflow([NotNull] IHasContext context, IMicroflow initialMicroflow, IEnumerable<NameAndType> parameters, DataType returnType, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
        {
            // Only a context that is an IDocumentObject gives a folder; any other context leaves
            // it null, so with no initial microflow nothing is preselected.
            var contextFolderBase = context is IDocumentObject ? ((IDocumentObject)context).GetFolderBase() : null;
            var initialSelection = GetInitialSelection(initialMicroflow, contextFolderBase);
            var possibleFolders = Trees.GetDocumentNodes<Microflow>(context, false, moduleCategory);
            var title = moduleCategory == ModuleCategory.External ? "Select App Service Operation" : "Select Microflow";
            // The fifth argument is the same flag that SelectDocument fills from allowNone, so
            // this overload always passes true.
            return GeneralSelector.Select(title, possibleFolders, false, initialSelection, true, nodes => CreateMicroflow(nodes, parameters, returnType));
        }

        /// <summary>
        /// Returns null when GetTargetFromNodePath yields no usable folder, so no document is
        /// created or opened.
        /// </summary>
        private static IMicroflow CreateMicroflow(IEnumerable<Node> pathNodes, IEnumerable<NameAndType> parameters, DataType returnType)
        {
            var documentType = DocumentTypeRegistry.Instance.Get<Microflow>();

            var target = GetTargetFromNodePath(pathNodes);

            // A null name prefix is passed, and InitMicroflow sets up parameters and return type
            // on the new microflow.
            var microflow = target?.CreateAndSaveDocument<Microflow>(null, m => InitMicroflow(m, parameters, returnType));
            if (microflow != null && documentType.EditNewDocument)
            {
                DocumentUtil.Edit(microflow);
            }
            return microflow;
        }

        /// <summary>
        /// Always returns true, as the init callback given to CreateAndSaveDocument.
        /// </summary>
        private static bool InitMicroflow(Microflow microflow, IEnumerable<NameAndType> parameters, DataType returnType)
        {
            microflow.InitParametersAndReturnType(parameters, returnType);
            return true;
        }

        public static Option<IMicroflow> SelectMicroflow(IHasContext context, IMicroflow current, bool allowNone = true, string namePrefix = null, Func<Microflow, bool> initDocument = null)
        {
            return SelectDocument<Microflow, IMicroflow>(context, current, container => container.CreateAndSaveDocument(namePrefix, initDocument), allowNone, ModuleCategory.SystemAndUser);
        }

        /// <summary>
        /// TDocument is the concrete type that is created, and TIDocument is the interface type
        /// that is returned; the dialog title is "Select " plus the title-cased name of the
        /// registered document type.
        /// </summary>
        public static Option<TIDocument> SelectDocument<TDocument, TIDocument>(IHasContext context, TIDocument current, [NotNull] Func<FolderBase, TDocument> createDocument, bool allowNone = true, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
            where TDocument : NamedDocument, TIDocument
            where TIDocument : INamedDocument
        {
            var contextFolderBase = context is IDocumentObject ? ( (IDocumentObject)context ).GetFolderBase() : null;
            var documentType = DocumentTypeRegistry.Instance.Get<TDocument>();

            var initialSelection = GetInitialSelection(current, contextFolderBase);
            var title = string.Format("Select {0}", StringUtil.TitleCase(documentType.Name));
            var possibleFolders = Trees.GetDocumentNodes<TDocument>(context, false, moduleCategory);
            return GeneralSelector.Select<TIDocument>(title, possibleFolders, false, initialSelection, allowNone, n => CreateDocument(n, documentType, createDocument));
        }

        /// <summary>
        /// Shared creation path for the generic selectors: resolve the target folder, delegate
        /// creation to the caller's function, then open the result if the type asks for it.
        /// </summary>
        private static TDocument CreateDocument<TDocument>(IEnumerable<Node> pathNodes, NamedDocumentType<TDocument> documentType, Func<FolderBase, TDocument> createDocument)
            where TDocument : NamedDocument
        {
            var target = GetTargetFromNodePath(pathNodes);
            if (target == null)
            {
                return null;
            }

            var resultDocument = createDocument.Invoke(target);
            
            // The caller's function may return null, and then nothing is opened.
            if (resultDocument != null && documentType.EditNewDocument)
            {
                DocumentUtil.Edit(resultDocument);
            }
            return resultDocument;
        }

        /// <summary>
        /// Overload for when the concrete and returned types are the same; suggestedName becomes
        /// the name prefix for CreateAndSaveDocument.
        /// </summary>
        public static Option<TDocument> SelectDocument<TDocument>(IHasContext context, TDocument current, bool allowNone = true, string suggestedName = null, Func<TDocument, bool> initDocument = null, ModuleCategory moduleCategory = ModuleCategory.SystemAndUser)
            where TDocument : NamedDocument
        {
            return SelectDocument<TDocument, TDocument>(context, current, container => container.CreateAndSaveDocument(suggestedName, initDocument), allowNone, moduleCategory);
        }

        public static Option<AttributePath> SelectAttribute(IOldAttributePathContextProvider contextProvider, AttributePath targetPath)
        {
            var pathsNode = contextProvider.GetAttributePathsNode(targetPath);
            // When the provider cannot build the path tree, its error is shown and None is
            // returned without opening a dialog.
            if (!pathsNode.Successful)
            {
                Dialogs.Error(pathsNode.ErrorMessage);
                return Option<AttributePath>.None;
            }
            // The single root node from the provider is wrapped in a one-element list, and the
            // current path is the initial selection.
            return GeneralSelector.Select<AttributePath>("Select Attribute", ListUtil.New(pathsNode.Value), true, targetPath, true);
        }

        /// <summary>
        /// Returns the identifiable when it is non-null, otherwise the folder, which may itself be
        /// null.
        /// </summary>
        public static object GetInitialSelection(IIdentifiable identifiable, IFolder folderBase)
        {
            object initialSelection = null;
            if (identifiable != null)
            {
                initialSelection = identifiable;
            }
            if (initialSelection == null)
            {
                initialSelection = folderBase;
            }
            return initialSelection;
        }

        /// <summary>
        /// The last node in the sequence whose object is a FolderBase wins; for the nodes [module,
        /// folder A, microflow X], where the module is not a FolderBase, the target is folder A.
        /// </summary>
        public static FolderBase GetTargetFromNodePath(IEnumerable<Node> selectedPath)
        {
            FolderBase target = null;
            foreach (var node in selectedPath.Where(node => node.Object is FolderBase))
            {
                target = (FolderBase)node.Object;
            }
            if (target == null)
            {
                Dialogs.Info("Please select a location for the new document.");
            }
            else if (!target.GetModule().CheckEditable())
            {
                // A folder in a module that fails CheckEditable is dropped, so callers get null
                // and create nothing.
                target = null;
            }
            return target;
        }

        /// <summary>
        /// A rule created here gets no parameters, a Boolean return type and the given
        /// entity-access flag.
        /// </summary>
        public static Option<Rule> SelectRule(IHasContext context, Rule ruleId, bool applyEntityAccess)
        {
            return SelectDocument<Rule>(context, ruleId, true, null, delegate(Rule rule)
            {
                rule.InitParametersAndReturnType(new List<NameAndType>(), DataType.Boolean);
                rule.ApplyEntityAccess = applyEntityAccess;
                // Every EndEvent found is set to return the expression "true", which matches the
                // Boolean return type set above.
                rule.ForeachObjectDo(null, delegate(MicroFlowObject o)
                {
                    var end = o as EndEvent;
                    if (end != null)
                    {
                        end.ReturnValue = MicroFlowExpression.FromString("true");
                    }
                });
                return true;
            });
        }

        /// <summary>
        /// The caller supplies the node tree; this method adds no creation callback, and its title
        /// is "Select " plus the title-cased type name.
        /// </summary>
        public static Option<TObject> SelectDocumentObject<TObject>(string typeName, IList<Node> nodes, TObject identifier, IFolder defaultLocation, bool hasNoneButton = true)
            where TObject : class, IIdentifiable
        {
            var initialSelection = GetInitialSelection(identifier, defaultLocation);
            return GeneralSelector.Select<TObject>(("Select " + typeName.TitleCase()), nodes, false, initialSelection, hasNoneButton);
        }

        /// <summary>
        /// Resolves the identifier against the context, reuses the image dialog, then maps the
        /// chosen image back to its identifier, keeping null as null.
        /// </summary>
        public static Option<ImageIdentifier> SelectImage(IHasContext context, ImageIdentifier initialSelection)
        {
            return SelectImage(context, IdentifierUtil.ApplyResolve(initialSelection, context)).Select(i => i != null ? i.Identifier : null);
        }

        /// <summary>
        /// OK gives the selected image, Ignore gives an Option that holds null, and any other
        /// result gives None; the editor is disposed in every case.
        /// </summary>
        public static Option<MxImage> SelectImage(IHasContext context, MxImage initialSelection)
        {
            using (var editor = new ImageSelectorEditor(context, initialSelection))
            {
                var result = editor.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    return new Option<MxImage>(editor.Selection);
                }
                if (result == System.Windows.Forms.DialogResult.Ignore)
                {
                    return new Option<MxImage>((MxImage)null);
                }
            }
            return Option<MxImage>.None;
        }

        public static Option<IEntity> SelectGeneralization(IModule module, IEntity currentGeneralization)
        {
            // System-module entities for which MaySpecialize is false are forbidden as
            // generalizations.
            var forbiddenEntities = module.GetProject().MySystemModule.DomainModel.Entities.Where(e => !SystemModule.MaySpecialize(e)).ToSet();
            return SelectEntity(module, currentGeneralization, module, true, forbiddenEntities);
        }

        public static Option<IEntity> SelectEntity(IHasContext context, IEntity currentEntity, bool hasNoneButton = false)
        {
            // The folder is the context itself when it is an IFolder, else the folder of a
            // document-object context, else null.
            var folder = context as IFolder ?? ((context as IDocumentObject) ?? null).Apply(o => o.GetFolderBase());
            return SelectEntity(context, currentEntity, folder, hasNoneButton, new HashSet<IEntity>());
        }

        private static Option<IEntity> SelectEntity(IHasContext context, IEntity currentEntity, IFolder folder, bool hasNoneButton, HashSet<IEntity> forbiddenEntities)
        {
            var possibleEntities = Trees.Entities(context, false, false, e => !forbiddenEntities.Contains(e));
            // The default location passed on is the folder's module, not the folder itself, and
            // forbidden entities are filtered out of the tree.
            return SelectDocumentObject("Entity", possibleEntities, currentEntity, folder.Apply(f => f.GetModule()), hasNoneButton);
        }
    }
}

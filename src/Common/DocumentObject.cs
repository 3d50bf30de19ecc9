/*
 * Base for objects stored inside a document. Each holds an undo-tracked reference to its
 * container. The document, project, folder, module and undo-manager lookups are each answered by
 * asking that container in turn, so a lookup climbs the chain until an ancestor answers it
 * directly. An object whose container is null returns null from each of these lookups.
 */
using System;
using System.ComponentModel;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public abstract class DocumentObject<TContainer> : StorageObject, IDocumentObject, IHasContext
        where TContainer : class, IDocumentObject
    {
        /// <summary>
        /// Wrapped in UndoAware so reassigning the container takes part in undo.
        /// </summary>
        private readonly UndoAware<TContainer> _container;

        protected DocumentObject(TContainer container)
        {
            _container = new UndoAware<TContainer>(this, container);
        }

        protected DocumentObject(TContainer container, Guid id)
            : base(id)
        {
            _container = new UndoAware<TContainer>(this, container);
        }

        [Browsable(false)]
        public TContainer Container
        {
            get { return _container.Value; }
            set { _container.Value = value; }
        }

        public IDocument GetDocument()
        {
            return Container != null ? Container.GetDocument() : null;
        }

        public IProject GetProject()
        {
            return Container != null ? Container.GetProject() : null;
        }

        public IFolder GetFolderBase()
        {
            return Container != null ? Container.GetFolderBase() : null;
        }

        public IModule GetModule()
        {
            return Container != null ? Container.GetModule() : null;
        }

        public UndoManager GetUndoManager()
        {
            return Container != null ? Container.GetUndoManager() : null;
        }

        public virtual string GetHelpPageName()
        {
            // Empty by default; subclasses override it to name their help page.
            return "";
        }

        public IDocumentObject GetUntypedContainer()
        {
            return Container;
        }

        public override string DebuggerDisplay
        {
            get
            {
                var identifiable = this as IIdentifiable;
                if (identifiable != null)
                {
                    // A failure while reading the identifier is swallowed so the display falls
                    // back to the container chain.
                    try { return identifiable.Identifier.ToString(); } catch { }
                }
                if (Container == null)
                {
                    return base.DebuggerDisplay;
                }
                // Formats as "self < container", and because the container formats itself the same
                // way, the whole ancestry is listed.
                return string.Format("{1} < {0}", Container.DebuggerDisplay, base.DebuggerDisplay);
            }
        }
    }
}

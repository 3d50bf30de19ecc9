namespace Zenranix.Modeler.Common
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Operations;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;

    /// <summary>
    /// A base class for documents.
    /// </summary>
    [FocusObject]
    public abstract class Document : StorageUnit, IDocument
    {
        private readonly UndoManager undoManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="Document"/> class.
        /// </summary>
        /// <param name="container">The container of the documents.</param>
        protected Document(IStorageUnit container)
            : base(container)
        {
            // Each document owns its own undo history.
            this.undoManager = new UndoManager();
            // Every change first goes through BeforeChange, so a running global transaction can
            // register this document's undo manager.
            this.undoManager.BeforeChange += this.BeforeChange;
        }

        [Browsable(false)]
        public virtual bool AllowUpdateRunningProject
        {
            get { return false; }
        }

        private void BeforeChange()
        {
            // Without a global transaction manager, changes are recorded only in the document's
            // own undo manager.
            if (ModelerCore.GlobalTransactionManager != null)
            {
                ModelerCore.GlobalTransactionManager.HandleChange(GetUndoManager());
            }
        }

        /// <summary>
        /// Saves the document (within the transaction).
        /// </summary>
        public void Save()
        {
            // The save goes through the storage layer first; only after that is the undo manager
            // marked as saved.
            StorageUI.Save(this);

            // when you save a document within a transaction the undo manager doesn't assume that this is
            // a document save, so we mark it as saved here.
            this.UndoManager.MarkAsSaved();
        }

        [Browsable(false)]
        public UndoManager UndoManager
        {
            get { return this.undoManager; }
        }

        /// <summary>
        /// Raises the 'ContentsChanged' event of the document.
        /// </summary>
        public void RaiseContentsChanged()
        {
            // Contents-change notifications are routed through the project, so the document must
            // belong to a project.
            this.GetProject().RaiseDocumentContentsChanged(this);
        }

        public void AddContextMenuItems(IList<ToolStripItem> items)
        {
            items.Add(new ToolStripMenuItem("Open", null, (s, e) => this.Edit()));
        }

        public IDocument GetDocument()
        {
            return this;
        }

        public virtual IFolder GetFolderBase()
        {
            // By default a document's folder is its module; module documents override this with
            // their storage container.
            return this.GetModule();
        }

        public UndoManager GetUndoManager()
        {
            return this.undoManager;
        }

        public virtual string GetHelpPageName()
        {
            return "";
        }

        public IDocumentObject GetUntypedContainer()
        {
            // A document is the root of its object tree, so it has no container.
            return null;
        }

        public virtual void CollectUsages(Usages usages)
        {
        }

        public abstract IModule GetModule();
        public abstract IProject GetProject();
    }

    /// <summary>
    /// The base class that represents a document that is located under a module in the project.
    /// </summary>
    public abstract class ModuleDocument : Document
    {
        protected ModuleDocument(IFolder container)
            : base(container) { }

        public override IFolder GetFolderBase()
        {
            // The storage container of a module document must be a folder; any other container
            // makes this cast throw.
            return (IFolder)this.StorageContainer;
        }

        public override IModule GetModule()
        {
            // Apply propagates null, so a detached document yields a null module and therefore a
            // null project.
            return this.GetFolderBase().Apply(f=>f.GetModule());
        }

        public override IProject GetProject()
        {
            return this.GetModule().Apply(m=>m.Container);
        }
    }
}

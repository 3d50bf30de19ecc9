/*
 * Base class for module documents that carry a name, undoable documentation text and an excluded
 * flag. A document's identity is built on each access from its registered document type, its
 * module and its current name. QualifiedName, UIName, ToString and DebuggerDisplay all render that
 * identity. Renaming goes through Refactoring.Rename using the strict name config and the names
 * already used in the module, with callbacks that assign the field and move any backing file.
 * ForEachObjectDo walks storage objects and skips excluded documents unless asked not to.
 */
using System;
using System.ComponentModel;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Dependencies;

namespace Zenranix.Modeler.Common
{
    [ModelClass("Projects", "Document")]
    public abstract class NamedDocument : ModuleDocument, INamedDocument, INamedDocumentObject, IHasCheck
    {
        /// <summary>
        /// One shared configuration governs both Rename and Check, so renaming and validation apply
        /// the same naming rules.
        /// </summary>
        private static readonly NameConfig nameConfig = NameConfig.Strict;

        private string name;
        /// <summary>
        /// Only documentation is wrapped in UndoAware, starting as an empty string, so its edits
        /// can be undone; name and excluded are plain fields.
        /// </summary>
        private readonly UndoAware<string> _documentation;
        private bool excluded;

        protected NamedDocument(IFolder container, string name)
            : base(container)
        {
            this.name = name;
            _documentation = new UndoAware<string>(this, "");
            excluded = false;
        }

        [Browsable(false)]
        public virtual bool UsedImplicitly
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        public INamedDocumentType DocumentType
        {
            get
            {
                // Looked up in the registry on every access; Identifier and Rename both depend on
                // it.
                return DocumentTypeRegistry.Instance.Get(this);
            }
        }

        [Browsable(false)]
        public IFolder Container
        {
            get
            {
                // Casts the storage container, so it must be an IFolder or null.
                return (IFolder)StorageContainer;
            }
            set
            {
                StorageContainer = value;
            }
        }

        /// <summary>
        /// Returns the qualified name of this document.
        /// </summary>
        [Browsable(false)]
        [ModelProperty("QualifiedName", RetentionType.ReadOnlyCache)]
        public string QualifiedName
        {
            get
            {
                return Identifier.ToString();
            }
        }

        [ReadOnly(true)]
        [Category("Common")]
        [ModelProperty("Name")]
        public virtual string Name
        {
            get
            {
                return name;
            }
            protected set
            {
                name = value;
            }
        }

        [Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Common")]
        public string Documentation
        {
            get
            {
                return _documentation.Value;
            }
            set
            {
                // PropDo records the change under the key "documentation" and performs the
                // assignment inside the lambda.
                UndoManager.PropDo(this, "documentation", () => { _documentation.Value = value; });
            }
        }

        [ModelProperty("Excluded", RetentionType.Cache)]
        [Browsable(false)]
        public bool Excluded
        {
            get
            {
                return excluded;
            }
            set
            {
                excluded = value;
            }
        }

        [UINameProperty]
        [Browsable(false)]
        public string UIName
        {
            get
            {
                return this.Identifier.ToString();
            }
        }

        public static NameConfig NameConfig
        {
            get { return nameConfig; }
        }

        /// <summary>
        /// Renames this document, checking all constraints.
        /// </summary>
        public virtual bool Rename(ActionMode mode, string newName)
        {
            // Passes the mode, old and new names, and the names already used in the module for
            // this document type; the first callback assigns the field, and the last one moves the
            // file in CheckAndDo mode within the same module.
            return Refactoring.Rename(mode, this, nameConfig, name, newName, GetModule().GetNamesInScope(DocumentType), delegate
            {
                name = newName;
            }, null, delegate
            {
                return MoveFile(ActionMode.CheckAndDo, GetModule(), newName);
            });
        }

        public bool MoveFile(ActionMode mode, Core.IModule newModule, string newName)
        {
            // Documents that are not IFileSystemResource have no file to move and report success;
            // others move it from the current module and name to the new ones.
            return !(this is IFileSystemResource) || ((IFileSystemResource)this).UpdateFileSystemForMove(mode, GetModule(), name, newModule, newName);
        }

        /// <summary>
        /// Rename without checking name or updating references.
        /// </summary>
        public void UnsafeRename(string newName)
        {
            // Goes through the Name setter only: no Refactoring call, no scope check and no file
            // move.
            Name = newName;
        }

        public virtual void Check(Problems problems)
        {
            problems.CheckName(NameConfig, this, Name);
        }

        public bool RenameTabbedDocument(string newName)
        {
            // An unchanged name succeeds at once without opening an update.
            if (Name == newName)
                return true;
            // A dry run in Check mode rejects the name before any project update begins.
            if (!Rename(ActionMode.Check, newName))
                return false;

            bool success = false;
            // The real rename runs inside an Updater labelled "rename"; its result is captured
            // through the closure because the delegate returns nothing.
            new Updater(ModelerCore.Instance.Project).UpdateDocument(this, "rename", delegate
            {
                success = Rename(ActionMode.Do, newName);
            });
            return success;
        }

        [Browsable(false)]
        public virtual Identifier Identifier
        {
            get
            {
                // Recomputed from the current Name on each access, so a rename is reflected
                // immediately in every string form.
                return DocumentType.CreateIdentifier(GetModule(), Name);
            }
        }

        public override IFolder GetFolderBase()
        {
            return Container;
        }

        public override IModule GetModule()
        {
            // A document without a container has no module.
            return Container == null ? null : Container.GetModule();
        }

        public virtual void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
        {
        }

        public override string ToString()
        {
            return Identifier.ToString();
        }

        public static void ForEachObjectDo<T>(IStorageUnit root, Func<T, bool> action, bool withExcluded = false)
        {
            if (withExcluded)
            {
                StorageUtil.ForEachStorageObjectDo(root, action);
            }
            else
            {
                StorageUtil.ForEachStorageObjectDo<T>(root, t =>
                {
                    // Excluded named documents return false without calling action; objects that
                    // are not INamedDocument always reach action.
                    var d = t as INamedDocument;
                    if (d != null && d.Excluded)
                        return false;
                    return action(t);
                });   
            }            
        }

        public override string DebuggerDisplay
        {
            get { return Identifier.ToString(); }
        }
    }
}

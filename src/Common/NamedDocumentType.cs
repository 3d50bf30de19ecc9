namespace Zenranix.Modeler.Common
{
    using System;

    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Projects.ProjectExplorers;
    using Zenranix.Modeler.Utility;

    /// <summary>
    /// A base class for document types.
    /// </summary>
    /// <typeparam name="T">The type of the document</typeparam>
    public abstract class NamedDocumentType<T> : DocumentType<T>, INamedDocumentType
        where T : class, INamedDocument
    {
        public abstract string Category { get; }

        public abstract Identifier CreateIdentifier(IModule module, string name);

        /// <summary>
        /// Gets the namespace of the document type.
        /// </summary>
        /// <value>The namespace of the document type.</value>
        public virtual string Namespace
        {
            // The namespace defaults to the type's display name.
            get { return this.Name; }
        }

        /// <summary>
        /// Gets the name prefix used for this type in the model.
        /// </summary>
        /// <value>The name prefix.</value>
        public string NamePrefix
        {
            // The display name with invalid characters replaced, used as the default base for new
            // document names.
            get { return NameUtil.ReplaceInvalidChars(this.Name, true); }
        }

        /// <summary>
        /// Gets a value indicating whether the new document of this type should be edited right after its creation.
        /// </summary>
        /// <value><c>true</c> if the new document of this type should be edited right after its creation; otherwise, <c>false</c>.</value>
        public virtual bool EditNewDocument
        {
            get { return false; }
        }

        public virtual Option<T> CreateDocument(IFolder container, string suggestedName)
        {
            // If the user cancels the name dialog, no document is created and an empty option is
            // returned.
            var name = this.AskUserForName(container, suggestedName);
            if (!name.HasValue)
            {
                return Option.Empty<T>();
            }

            // Every concrete document type needs a constructor taking (FolderBase, string); it is
            // found by reflection and fails at run time if missing.
            T document = (T)TypeUtil.InvokeConstructor(this.Type, new[] { typeof(FolderBase), typeof(string) }, new object[] { container, name.Value });

            return Option.New(document);
        }

        /// <summary>
        /// Asks the user for a new name of the document.
        /// </summary>
        /// <param name="container">The container of the document.</param>
        /// <param name="suggestedName">The suggested name.</param>
         /// <returns>The new name</returns>
        public Option<string> AskUserForName(IFolder container, string suggestedName)
        {
            // The dialog opens with a name already made unique in the module, so accepting the
            // default is always valid.
            string newName = this.GetUniqueName(container, suggestedName);

            var title = string.Format("Add {0}", this.Name.TitleCase());
            var form = new NameEditorForm(title, newName);

            // When checking a new name, make sure that NamedDocument.NameConfig is used instead of MicroflowEndEvent.NameConfig, etc.
            form.CheckName(n => this.CheckNewName(container, n));

            using (form)
            {
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return Option.Empty<string>();
                }

                return Option.New(form.SelectedName);
            }
        }

        /// <summary>
        /// Gets a unique name for a new document of this type in the given module.
        /// </summary>
        /// <param name="container">The module.</param>
        /// <returns>The name.</returns>
        protected string GetUniqueName(IFolder container, string suggestedName)
        {
            // A null or empty suggestion falls back to the type's name prefix, for example
            // "Microflow" becomes a base for "Microflow1".
            suggestedName = String.IsNullOrEmpty(suggestedName) ? this.NamePrefix : suggestedName;
            return container.GetModule().GetUniqueDocumentName(this, suggestedName);
        }

        /// <summary>
        /// Determines whether the given new name for a document of this type is a valid name in the given module.
        /// </summary>
        /// <param name="container">The module.</param>
        /// <param name="newName">The new name.</param>
        /// <returns>
        /// 	<c>true</c> if it is valid; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool CheckNewName(IFolder container, string newName)
        {
            return NameUtil.CheckNewName(NamedDocument.NameConfig, container.GetModule().GetNamesInScope(this), newName);
        }

        Option<INamedDocument> INamedDocumentType.CreateDocument(IFolder container)
        {
            // The untyped entry point never passes a suggested name, so the name prefix is always
            // the starting point.
            return this.CreateDocument(container, null).Select(v=>(INamedDocument)v);
        }

        ProjectExplorerNode INamedDocumentType.CreateDocumentNode(INamedDocument doc, ProjectExplorerTreeInfo info)
        {
            return this.CreateDocumentNode((T)doc, info);
        }

        protected virtual ProjectExplorerNode CreateDocumentNode(T doc, ProjectExplorerTreeInfo info)
        {
            return new NamedDocumentNode(doc, info);
        }

        protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<T> collector)
        {
            base.CollectFindDocumentColumns(collector);
            // Adds a find column showing the documentation compacted to one line.
            collector.Column("Documentation", d => d.Documentation.Compactify());
        }

        public virtual IFindDocumentsEntry GetFindDocumentsEntry()
        {
            // The find entry is labelled with the plural lower-case name, for example
            // "microflows".
            return new TypedDocumentEntry<T>(this.LowerNamePlural, this.GetFindDocumentColumns());
        }
    }
}

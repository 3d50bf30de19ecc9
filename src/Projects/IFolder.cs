/*
 * Contract for a project folder that is a storage unit and a named object, and reaches its project
 * through IHasContext. It exposes child folders and three views of its documents: the plain one,
 * one that includes excluded documents, and a local-only one that includes excluded documents. Its
 * operations create, add, remove, delete, duplicate and move folders and documents, and GetModule
 * returns an IModule for the folder.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
    public interface IFolder : IStorageUnit, IStorageObject, INamedObject, IHasContext
    {
        IEnumerable<IConcreteFolder> Folders { get; }

        IEnumerable<INamedDocument> Documents { get; }

        IEnumerable<INamedDocument> DocumentsIncludingExcluded { get; }

        IEnumerable<INamedDocument> LocalDocumentsIncludingExcluded { get; }

        IModule GetModule();

        IConcreteFolder CreateAndSaveFolder(string name);

        void DeleteFolder(IConcreteFolder folder);

        void RemoveFolder(IConcreteFolder folder);

        IList<string> GetFolderNames();

        void AddDocument(INamedDocument document, bool save, bool raiseStructureChanged = false);

        /// <summary>
        /// TDocument must be a class that implements INamedDocument; suggestedName and initDocument
        /// both default to null, and initDocument returns a bool for the new document.
        /// </summary>
        TDocument CreateAndSaveDocument<TDocument>(string suggestedName = null, Func<TDocument, bool> initDocument = null)
            where TDocument : class, INamedDocument;

        void RemoveDocument(INamedDocument document);

        void DeleteDocument(INamedDocument document);

        void DuplicateDocument(INamedDocument document);

        void UnsafeRemoveDocument(INamedDocument document);

        void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies);

        void MoveDocument(INamedDocument document);

        void MoveFolder(IConcreteFolder folder);
    }
}

/*
 * Holds a container's child folders and named documents, and implements adding, moving,
 * duplicating, checking and deleting them. Both lists are persisted through the Db properties.
 * Documents hides excluded entries, while the IncludingExcluded views return the full list. Moves
 * compute new names when crossing modules and move files first, then apply identifier renames
 * through Refactoring, whose delegate re-parents the items. AddFolder and AddDocument set
 * Container before inserting, then can save and raise a project structure change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Projects
{
  public abstract class FolderBase : StorageUnit, IHasCheck, IFolder
  {
    private readonly List<Folder> folders;

    #region In Database

    private readonly List<NamedDocument> _documents;

    #endregion

    public abstract string Name { get; protected set; }

    public abstract IModule GetModule();
    public abstract IProject GetProject();

    protected FolderBase(IStorageUnit container)
      : base(container)
    {
      folders = new List<Folder>();
      _documents = new List<NamedDocument>();
    }

    IEnumerable<IConcreteFolder> IFolder.Folders
    {
      get { return folders; }
    }

    IEnumerable<INamedDocument> IFolder.Documents
    {
      get { return Documents; }
    }

    public IEnumerable<INamedDocument> Documents
    {
      get { return IncludedDocuments; }
    }

    #region IN Database

    [ModelProperty("Folders", RetentionType.Model)]
    protected List<Folder> DbFolders
    {
      get { return folders; }
    }

    public ReadOnlyList<IConcreteFolder> Folders
    {
      // Returns a fresh read-only copy, so later changes to the folder list are not reflected in
      // it.
      get { return folders.ToList<IConcreteFolder>().ReadOnly(); }
    }

    [ModelProperty("Documents", RetentionType.Model)]
    protected List<NamedDocument> DbDocuments
    {
      get { return _documents; }
    }

    public IEnumerable<INamedDocument> LocalDocumentsIncludingExcluded
    {
      get
      {
        return _documents;
      }
    }

    IEnumerable<INamedDocument> IFolder.DocumentsIncludingExcluded
    {
      get { return _documents; }
    }

    private IEnumerable<INamedDocument> IncludedDocuments
    {
      // Excluded documents are left out here, and so also from Documents and CollectJavaFiles.
      get { return _documents.Where(d => !d.Excluded); }
    }

    #endregion

    public IList<string> GetFolderNames()
    {
      // Lists direct subfolders only; Folder.Rename checks names against this through its
      // container.
      return folders.ConvertAll(f => f.Name);
    }

    IModule IFolder.GetModule()
    {
      return GetModule();
    }

    public void AddFolder(IConcreteFolder folder, bool save, bool raiseStructureChanged = false)
    {
      // Container is set before insertion, and the cast throws for an IConcreteFolder that is not
      // a Folder.
      folder.Container = this;

      folders.Add((Folder)folder);

      if (save)
        StorageUI.Save(folder);
      if (raiseStructureChanged)
        GetProject().RaiseStructureChanged();
    }

    public IConcreteFolder CreateAndSaveFolder(string name)
    {
      var f = new Folder(this, name);
      AddFolder(f, true, true);
      return f;
    }

    public void MoveFolder(IConcreteFolder movingFolder)
    {
      // Compares against direct children only; on a clash an error is shown and nothing is moved.
      if (folders.Exists(f => f.Name == movingFolder.Name))
      {
        Dialogs.Error(string.Format("Cannot move the folder '{0}'. A folder with that name already exists in the destination folder.", movingFolder.Name));
        return;
      }

      var movingDocuments = FolderUtil.GetDocuments(movingFolder, d => true, true).ToList();
      var renames = new List<IdentifierRename>();
      var newNames = new Dictionary<IDocument, string>();
      bool sameModule = movingFolder.GetModule() == GetModule();
      foreach (var document in movingDocuments)
      {

        // Within the same module document names are kept. Across modules each document gets a name
        // that is unique in the destination module, which may differ from its current one.
        var newName = sameModule ? document.Name : GetModule().GetUniqueDocumentName(document.DocumentType, document.Name);
        renames.Add(new IdentifierRename(document.Identifier, document.DocumentType.CreateIdentifier(GetModule(), newName)));
        newNames.Add(document, newName);

        // This first pass only checks each file move. One failure returns before any file moves,
        // so the second loop runs only if every check passed.
        if (!document.MoveFile(ActionMode.Check, GetModule(), newName))
          return;
      }

      foreach (var o in movingDocuments)
      {
        o.MoveFile(ActionMode.Do, GetModule(), newNames[o]);
      }

      // The folder is detached from its old container, its documents take their new names, and it
      // is re-added and saved here, all inside the rename delegate. No structure change is raised
      // at this point.
      new Refactoring(GetProject()).RenameWithoutUndo(renames, delegate
      {
        movingFolder.Container.RemoveFolder(movingFolder);
        foreach (var document in movingDocuments)
        {
          document.UnsafeRename(newNames[document]);
        }
        AddFolder(movingFolder, true);
      });
    }

    public void RemoveFolder(IConcreteFolder folder)
    {
      folders.Remove((Folder)folder);
    }

    public void DeleteFolder(IConcreteFolder folder)
    {
      new Deleter(this).DeleteUnidentifiableUnit(folder, () => RemoveFolder(folder));
    }


    public void AddDocument(INamedDocument document, bool save, bool raiseStructureChanged = false)
    {
      document.Container = this;

      _documents.Add((NamedDocument)document);

      if (save)
        StorageUI.Save(document);
      if (raiseStructureChanged)
        GetProject().RaiseStructureChanged();
    }


    public TDocument CreateAndSaveDocument<TDocument>(string suggestedName = null, Func<TDocument, bool> initDocument = null)
      where TDocument : class, INamedDocument
    {
      var documentType = Plugins.PluginBase<DocumentTypeRegistry>.Instance.Get<TDocument>();

      // The name defaults to the document type's NamePrefix.
      suggestedName = suggestedName ?? documentType.NamePrefix;

      var createdDocument = documentType.CreateDocument(this, suggestedName);
      // When the type creates no document, or initDocument returns false, null is returned and
      // nothing is added or saved.
      if (!createdDocument.HasValue)
        return null;

      var document = createdDocument.Value;

      if (initDocument != null && !initDocument(document))
        return null;

      AddDocument(document, true, true);
      return document;
    }

    public void DuplicateDocument(INamedDocument original)
    {
      var duplicate = Replicator.MakeCopy(original, this);
      // The copy gets a module-unique name, and usages that pointed at the original's identifier
      // are updated inside the copy.
      duplicate.UnsafeRename(GetModule().GetUniqueDocumentName(original.DocumentType, original.Name));
      Refactoring.UpdateInternalDocumentUsages(duplicate, original.Identifier);
      AddDocument(duplicate, true, true);

      DocumentUtil.Edit(duplicate);
    }

    public void MoveDocument(INamedDocument document)
    {
      var renames = new List<IdentifierRename>();

      string newName = document.Name;
      // Same naming rule as MoveFolder, but checking and moving the file happen in one CheckAndDo
      // call.
      if (document.GetModule() != GetModule())
        newName = GetModule().GetUniqueDocumentName(document.DocumentType, document.Name);

      Identifier newId = document.DocumentType.CreateIdentifier(GetModule(), newName);
      renames.Add(new IdentifierRename(document.Identifier, newId));

      if (!document.MoveFile(ActionMode.CheckAndDo, GetModule(), newName))
        return;

      new Refactoring(GetProject()).RenameWithoutUndo(renames, delegate
      {
        document.Container.RemoveDocument(document);
        document.UnsafeRename(newName);
        AddDocument(document, true);
      });
    }

    public void RemoveDocument(INamedDocument document)
    {
      _documents.Remove((NamedDocument)document);
    }

    public void DeleteDocument(INamedDocument document)
    {
      // Deletion goes through Deleter with the list removal as its callback. RemoveDocument and
      // UnsafeRemoveDocument only drop the entry from the list.
      new Deleter(this).DeleteUnit(document, () => _documents.Remove((NamedDocument)document));
    }

    public virtual void Check(Problems problems)
    {
      // Each folder name that occurs more than once yields a single error that points at every
      // folder with that name.
      foreach (KeyValuePair<string, IEnumerable<Folder>> p in folders.DuplicatesAsDictionary(f => f.Name))
      {
        var problem = problems.AddError("Duplicate folder '{0}'.", p.Key);
        problem.AtLocations(p.Value.Select(f => new ProjectLocation(f)));
      }
    }

    public virtual void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
    {
      foreach (var document in IncludedDocuments)
        document.CollectJavaFiles(javaFiles, includeProxies);

      // Non-excluded documents are collected first, then each subfolder adds its own recursively.
      folders.ForEach(f => f.CollectJavaFiles(javaFiles, includeProxies));
    }

    public void UnsafeRemoveDocument(INamedDocument document)
    {
      _documents.Remove((NamedDocument)document);
    }

    public IEnumerable<NamedDocument> GetDocuments()
    {
      return FolderUtil.GetDocuments(this).Cast<NamedDocument>();
    }
  }
}

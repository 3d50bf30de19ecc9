/*
 * Runs changes to project documents inside a database session on the project's file. Each change
 * can be recorded as one undo step and then saved. Single-document and batch updates both go
 * through Apply. After the session closes they raise the project's structure-changed event and,
 * for versioned projects, refresh the revision status of the touched documents. Batch work uses
 * one session for all documents and can report progress per document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Operations
{
    public class Updater
    {
        private readonly IProject project;

        public Updater(IProject project)
        {
            this.project = project;
        }

        public void UpdateDocument(IDocument document, string undoDescription, Action action, bool save = true)
        {
            // The action and the optional save run inside the database session. The structure
            // event and revision refresh come only after Database.Do returns.
            Database.Do(project.FilePath, true, db => Apply(db, document, undoDescription, action, save));

            project.RaiseStructureChanged();

            if (project.IsVersioned)
                project.RevStatusCache.RefreshUnits<IDocument>(ObjectUtil.Singleton(document));
        }
        
        public void SaveDocuments(IEnumerable<IDocument> documents, IProgressInfo info = null)
        {
            // Saving alone creates no undo step. Each document is written and its undo manager is
            // marked as saved.
            UpdateDocuments("Saving documents", documents, info, (db, document) =>
                                                           {
                                                               db.Save(document);
                                                               document.UndoManager.MarkAsSaved();
                                                           });
        }
        
        public void UpdateDocuments<TDocument>(string what, IEnumerable<TDocument> documents, string undoDescription, [InstantHandle] Action<TDocument> action, bool save = true, IProgressInfo info = null)
            where TDocument : IDocument
        {
            // Each document's action is wrapped so that it becomes its own undo step named
            // undoDescription, then is saved if save is true.
            UpdateDocuments(what, documents, info, (db, document) =>
                                                   Apply(db, document, undoDescription, () => action(document), save));
        }

        private void UpdateDocuments<TDocument>(string what, IEnumerable<TDocument> _documents, IProgressInfo info, Action<Database, TDocument> action) where TDocument : IDocument
        {
            if (info != null)
                info.ReportMessage(what + "...");

            // The input is enumerated once into a list, so the progress count and the revision
            // refresh see the same documents that were updated.
            var documents = _documents.ToList();

            Database.Do(project.FilePath, true, db =>
                                                {
                                                    int index = 0;
                                                    int count = documents.Count();

                                                    foreach (var document in documents)
                                                    {
                                                        action(db, document);

                                                        if (info != null)
                                                            info.ReportProgress(++index, count);
                                                    }
                                                });

            project.RaiseStructureChanged();

            if (project.IsVersioned)
                project.RevStatusCache.RefreshUnits(documents);
        }

        private static void Apply(Database db, IDocument document, string undoDescription, Action action, bool save)
        {
            // The action runs through the undo manager under the given description, so the change
            // can be undone as one step.
            UndoManager.Do(document, undoDescription, action);

            if (save)
            {
                db.Save(document);
                // Marking as saved comes after the database save, so the saved point matches what
                // was written.
                document.UndoManager.MarkAsSaved();
            }
        }
    }
}

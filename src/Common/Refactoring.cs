/*
 * Renames model elements and rewrites the references it finds to them. The static Rename entry
 * point validates a new name for syntax, case-insensitive clashes and capture of existing
 * references. It then calls PerformRename, which for identifiable objects builds a Refactoring on
 * the current project and goes through RenameWithUndo or RenameWithoutUndo. Both end in the
 * private list-based Rename. That method collects usages of the old identifiers before the
 * caller's rename delegate runs, groups them by document, and has an Updater rewrite each of those
 * documents with ApplyRenames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Common
{ /// <summary>
  /// Performs safe refactorings (that also update their usage): renaming, merging, etc.
  /// </summary>
    public class Refactoring
    {
        /// <summary>
        /// Project whose usages are searched and whose documents are updated; its structure-changed
        /// event is raised at the end of each list-based rename.
        /// </summary>
        private readonly IProject project;

        public Refactoring(IProject project)
        {
            this.project = project;
        }

        /// <summary>
        /// mode picks the phase: any mode other than Do runs the checks, and any mode other than
        /// Check performs the rename, so Check only validates and Do renames without validating. An
        /// unchanged name returns true at once, with no checks or callbacks. updateFileSystem runs
        /// after the checks and before any model change; if it returns false, nothing is renamed
        /// and false is returned.
        /// </summary>
        public static bool Rename(ActionMode mode, IStorageObject obj, NameConfig nameConfig, string oldName, string newName, IEnumerable<string> existingNames, Action doRename, Action undoRename = null, Func<bool> updateFileSystem = null)
        {
            if (oldName == newName) return true;

            bool success = true;
            if (mode != ActionMode.Do) success = CheckRename(obj, nameConfig, oldName, newName, existingNames);

            if(success && mode != ActionMode.Check)
            {
                if(updateFileSystem != null && !updateFileSystem()) return false;
                PerformRename(obj, newName, doRename, undoRename);
            }
            return success;
        }

        /// <summary>
        /// Each validation error is shown to the user as a dialog and yields false, so a caller
        /// gets no message to report itself.
        /// </summary>
        private static bool CheckRename(IStorageObject obj, NameConfig nameConfig, string oldName, string newName, IEnumerable<string> existingNames)
        {
            Result result = NameUtil.IsValidName(nameConfig, newName);
            if(!result.Successful)
            {
                Dialogs.Error(result.ErrorMessage);
                return false;
            }
            if(existingNames != null)
            {
                // The clash test ignores case and skips entries equal to oldName, so a case-only
                // rename such as "Order" to "order" is allowed even though "Order" is still in
                // existingNames.
                if(existingNames.Any(item => StringUtil.EqualsIgnoreCase(item, newName) && !StringUtil.EqualsIgnoreCase(item, oldName)))
                {
                    Dialogs.Error("The name '" + newName + "' is already in use.");
                    return false;
                }
            }

            // For identifiable objects the rename is also checked for capture: an identifier with
            // newName as its name is built, and any usages already pointing to it are shown to the
            // user.
            var idf = obj as IIdentifiable;
            if(idf != null)
            {
                var newIdentifier = idf.Identifier;
                newIdentifier.Name = newName;
                if(!CheckNameCapture(newIdentifier)) return false;
            }
            return true;
        }
                
        /// <summary>
        /// Objects without an identifier have no usages to update, so only doRename runs and the
        /// structure change is announced. Identifiable objects go through a Refactoring bound to
        /// the GUI's current project.
        /// </summary>
        private static void PerformRename(IStorageObject obj, string newName, Action doRename, Action undoRename = null)
        {
            if (obj is IIdentifiable)
            {
                var renameable = (IIdentifiable)obj;
                var newIdentifier = renameable.Identifier;
                newIdentifier.Name = newName;

                var refactoring = new Refactoring(ModelerGui.Instance.Project);
                // Undo is recorded only when the object belongs to a document and an undo delegate
                // was given; otherwise the rename is applied directly, without an undo action.
                if(obj is IDocumentObject && undoRename!=null)
                {
                    // with undo: IDocumentObject
                    refactoring.RenameWithUndo(((IDocumentObject)obj).GetDocument(), renameable.Identifier, newIdentifier, doRename, undoRename);
                }
                else refactoring.RenameWithoutUndo(renameable.Identifier, newIdentifier, doRename);
            }
            else
            {
                doRename();
                ModelerGui.Instance.Project.RaiseStructureChanged();
            }
        }

        /// <summary>
        /// Returns true with no dialog when nothing refers to the new identifier yet. Otherwise
        /// references to it already exist and would point at the renamed element, so the user must
        /// confirm in UsageCaptureDialog; any result other than OK cancels.
        /// </summary>
        public static bool CheckNameCapture(Identifier newIdentifier)
        {
            IList<Usage> usages = ModelerGui.Instance.Project.CollectUsages().FindUsagesOf(null, newIdentifier, false, false);
            if(usages.Count == 0) return true;
            
            using(var dialog = new UsageCaptureDialog(usages))
            {
                return dialog.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// The undo action runs the same usage-rewriting Rename with the identifiers swapped, so
        /// undoing renames the element back through undoRenameCode and moves references from the
        /// new identifier to the old one.
        /// </summary>
        private void RenameWithUndo(IDocument document, Identifier oldIdentifier, Identifier newIdentifier, Action renameCode, Action undoRenameCode)
        {
            UndoManager.Do(document, "rename", delegate
            {
                UndoManager.AddAction(document, () => Rename(oldIdentifier, newIdentifier, renameCode), () => Rename(newIdentifier, oldIdentifier, undoRenameCode));
            });
        }

        /// <summary>
        /// Renames whose old and new identifiers are equal are dropped first, so they cause no
        /// usage search. save is passed on to the Updater, and info, if given, receives progress
        /// messages.
        /// </summary>
        public void RenameWithoutUndo(IList<IdentifierRename> renames, Action renameCode, IProgressInfo info = null, bool save = true)
        {
            renames.RemoveAll(r => r.OldIdentifier.Equals(r.NewIdentifier));
            Rename(renames, renameCode, save, info);
        }

        private void Rename(Identifier oldIdentifier, Identifier newIdentifier, Action renameCode)
        {
            // Single-rename form used by the undo actions; it always saves the updated documents.
            Rename(new[] {new IdentifierRename(oldIdentifier, newIdentifier)}.ToList(), renameCode, true);
        }

        /// <summary>
        /// Order matters here. Usages are found by the old identifiers before renameCode runs,
        /// while the old names are still in place, and are grouped by document. Only then is the
        /// element renamed and the affected documents rewritten. Only documents that contain a
        /// usage are passed to the Updater.
        /// </summary>
        private void Rename(IList<IdentifierRename> renames, Action renameCode, bool save, IProgressInfo info = null)
        {
            if (info != null) info.ReportMessage("Analyzing...");
            IEnumerable<Usage> usagesOfOldNames = CollectUsagesOfOldNames(renames);
            Dictionary<IDocument, List<Usage>> usagesPerDocument = GroupUsagesByUnit(usagesOfOldNames);
            if (info != null) info.ReportMessage("Renaming...");
            renameCode();
            new Updater(project).UpdateDocuments("Updating usages", usagesPerDocument.Keys, "update usages", doc => ApplyRenames(renames, usagesPerDocument[doc]), save, info);
            project.RaiseStructureChanged();
        }

        private IEnumerable<Usage> CollectUsagesOfOldNames(IEnumerable<IdentifierRename> renames)
        {
            var usagesOfOldNames = new List<Usage>();
            // All usages of the project are gathered once and then searched for each old
            // identifier; a usage found for two renames is added twice.
            IUsages usages = project.CollectUsages();
            foreach (IdentifierRename rename in renames)
            {
                usagesOfOldNames.AddRange(usages.FindUsagesOf(null, rename.OldIdentifier, false, false));
            }
            return usagesOfOldNames;
        }

        private static Dictionary<IDocument, List<Usage>> GroupUsagesByUnit(IEnumerable<Usage> usagesOfOldNames)
        {
            var usagesPerDocument = new Dictionary<IDocument, List<Usage>>();
            foreach (Usage usage in usagesOfOldNames)
            {
                // Usages are bucketed by their document, keeping their search order inside each
                // bucket.
                if (!usagesPerDocument.ContainsKey(usage.Document)) usagesPerDocument[usage.Document] = new List<Usage>();
                usagesPerDocument[usage.Document].Add(usage);
            }
            return usagesPerDocument;
        }

        /// <summary>
        /// Rewrites each identifier in place with MakeIdenticalTo when it equals a rename's old
        /// identifier; identifiers that match no rename are left unchanged.
        /// </summary>
        public static void ApplyRenames(IList<IdentifierRename> renames, IEnumerable<Usage> usages)
        {
            foreach (Usage usage in usages)
            {
                foreach (IIdentifier identifier in usage.Identifiers)
                {
                    foreach (IdentifierRename rename in renames)
                    {
                        // Each identifier is checked against the renames; if several match, the
                        // first one in the list wins.
                        if (identifier.Equals(rename.OldIdentifier))
                        {
                            identifier.MakeIdenticalTo(rename.NewIdentifier);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retargets references inside one document only. After postprocessing, the document's
        /// current identifier is taken as the new one, and each usage collected from the document
        /// that equals oldIdentifier is rewritten to it.
        /// </summary>
        internal static void UpdateInternalDocumentUsages(INamedDocument document, Identifier oldIdentifier) {
            Projects.Postprocessor.Postprocess(document);
            Identifier newIdentifier = document.Identifier;
            var usages = new Usages();
            document.CollectUsages(usages);
            ApplyRenames(new [] {new IdentifierRename(oldIdentifier, newIdentifier)}.ToList(), usages.GetAllUsages());
        }

        /// <summary>
        /// Single-rename form used by PerformRename; it saves the updated documents and reports no
        /// progress.
        /// </summary>
        private void RenameWithoutUndo(Identifier oldIdentifier, Identifier newIdentifier, Action renameCode) {
            RenameWithoutUndo(new[] {new IdentifierRename(oldIdentifier, newIdentifier)}.ToList(), renameCode);
        }
    }
}

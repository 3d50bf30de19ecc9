/*
 * Asks the user to confirm deleting model elements, based on how often each is still used in the
 * project, and then carries out the delete. ConfirmDelete handles a set of elements: it shows a
 * one-element warning with a Find Usages choice, or a list warning capped at ten lines. DeleteUnit
 * and DeleteUnidentifiableUnit both funnel into DoDeleteUnit. DoDeleteUnit confirms through
 * ConfirmDeleteUnit or a caller's callback, and stops if the user declines. Once confirmed, it
 * updates the database, the file system, the in-memory model and version control, in that order,
 * then raises a structure-changed event.
 */
namespace Zenranix.Modeler.Common
{
    using System.Collections.Generic;
    using System.Linq;

    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Core.Gui;
    using Zenranix.Modeler.Operations;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.VersionControl;

    /// <summary>
    /// Responsible for deleting units from the model
    /// </summary>
    public class Deleter
    {
        private readonly IUsageFinder usageFinder;
        private readonly IDialogs dialogs;
        private readonly IProject project;
        internal enum DeleteOrFindButton { Delete, FindUsages, Cancel }
        internal enum DeleteButton { Delete, Cancel}
        
        /// <summary>
        /// The project is read once from the context, so each Deleter stays bound to that project;
        /// a missing finder or dialogs service falls back to the concrete default.
        /// </summary>
        public Deleter(IHasContext context, IUsageFinder usageFinder = null, IDialogs dialogs = null)
        {
            this.project = context.GetProject();
            this.usageFinder = usageFinder ?? new UsageFinder();
            this.dialogs = dialogs ?? new DialogsAdapter();
        }

        public bool ConfirmDelete(IIdentifiable identifiable)
        {
            return ConfirmDelete(identifiable.Singleton());
        }
           

        public bool ConfirmDelete(IEnumerable<IIdentifiable> subjects)
        {
            // The input is materialized so that Any and the later Select do not enumerate a lazy
            // sequence twice.
            subjects = subjects.ToList();
            if (!subjects.Any())
            {
                // With no subjects there is nothing to warn about, so deletion is confirmed
                // without a dialog.
                return true;
            }

            // Usages are collected once for the whole project and reused for every subject.
            var usages = this.project.CollectUsages();
            // Each subject gets its description and usage count. Unused subjects are dropped and
            // the rest are sorted by description, so the list dialog is alphabetical.
            var uses = subjects
                .Select(subject => new { subject,
                        result = new {subject, Description = subject.TypeAndName(), Count = usages.FindUsagesOf(subject, subject.Identifier, true, true).Count() }})
                .Where(a => a.result.Count > 0)
                .OrderBy(a => a.result.Description)
                .Select(a => a.result)
                .ToList();

            switch (uses.Count)
            {
                // None of the subjects is used, so deletion goes ahead without asking.
                case 0:
                    return true;
                case 1:
                    var use = uses[0];
                    // A count of 3 reads "used 3 times", and a count of 1 reads "used one time".
                    var question1 = string.Format("The {0} is still used {1}. Are you sure you still want to delete it?", use.Description.LowerCaseFirst(), GetCountText(use.Count));
                    var result1 = this.dialogs.AskWarning(question1, DeleteOrFindButton.Cancel);
                    // Choosing Find Usages opens the usage search, but the method then returns
                    // false, so nothing is deleted.
                    if ( result1 == DeleteOrFindButton.FindUsages)
                    {
                        this.usageFinder.FindUsages(use.subject);
                    }

                    return result1 == DeleteOrFindButton.Delete;
                default:
                    // With 13 used subjects, the dialog lists the first 10 and adds the line " •
                    // and 3 more".
                    var usageLines = uses.Select(uc => string.Format(" • {0} is used {1}.", uc.Description, GetCountText(uc.Count)))
                        .Take(10)
                        .Concat(uses.Count > 10 ? new[] { string.Format(" • and {0} more", uses.Count - 10) } : Enumerable.Empty<string>());
                    var question = string.Format("The following elements are still in use:{0}{0}{1}{0}{0}Are you sure you still want to delete?", System.Environment.NewLine, EnumerableUtil.NewlineSeparated(usageLines));
                    // The multi-element dialog offers only Delete or Cancel, with no Find Usages
                    // choice.
                    var answer = this.dialogs.AskWarning(question, DeleteButton.Cancel);
                    return answer == DeleteButton.Delete;
            }
        }

        private string GetCountText(int count)
        {
            // Zero never reaches this from ConfirmDelete, because unused subjects were already
            // filtered out.
            return count == 1 ? "one time" : count + " times";
        }

        /// <summary>
        /// Deletes the given deletable unit. This will update the file system (and version control if needed when versioning is enabled)
        /// </summary>
        public void DeleteUnit<T>(T unit, [InstantHandle]System.Action removeFromModel, [InstantHandle]System.Func<bool> confirmDelete = null)
            where T : IStorageUnit, IIdentifiable
        {
            // The unit serves as both the storage unit and the identifiable, so its usages are
            // counted in the confirmation.
            this.DoDeleteUnit(unit, unit, removeFromModel, confirmDelete);
        }

        /// <summary>
        /// A variant of the DeleteUnit method that doesn't require identifiers. For instance, used when deleting 'users'.
        /// </summary>
        public void DeleteUnidentifiableUnit(IStorageUnit unit, [InstantHandle]System.Action removeFromModel, [InstantHandle]System.Func<bool> confirmDelete = null)
        {
            // Passing null makes ConfirmDeleteUnit skip the usage search and treat the count as
            // zero.
            this.DoDeleteUnit(unit, null, removeFromModel, confirmDelete);
        }

        private void DoDeleteUnit(IStorageUnit unit, IIdentifiable identifiable, [InstantHandle]System.Action removeFromModel, [InstantHandle]System.Func<bool> confirmDelete = null)
        {
            // If the user declines, the method returns before anything in storage or the model has
            // changed.
            if (!this.ConfirmDeleteUnit(unit, identifiable, confirmDelete))
            {
                return;
            }

            // The database delete runs first, under a progress label such as "Deleting" followed
            // by the unit's type and name.
            StorageUI.DatabaseDo("Deleting " + unit.TypeAndName(true) + "...", true, db => db.Delete(unit));

            // Only units that are file system resources have files to update on disk.
            var fsunit = unit as IFileSystemResource;
            if (fsunit != null)
            {
                fsunit.UpdateFileSystemForDelete();
            }

            // The caller's callback detaches the unit from the in-memory model only after storage
            // and files have been updated.
            removeFromModel();

            // In a versioned project, the revision status cache is refreshed and the project file
            // is marked resolved after the delete.
            if (this.project.IsVersioned)
            {
                this.project.RevStatusCache.Refresh();
                RevUtil.MarkProjectFileAsResolved();
            }

            // The event is raised last, so listeners see the finished state.
            this.project.RaiseStructureChanged();
        }

        internal bool ConfirmDeleteUnit(IStorageUnit unit, [CanBeNull]IIdentifiable identifiable, System.Func<bool> customDeleteConfirmation = null)
        {
            // A custom confirmation replaces the built-in dialog entirely, including the usage
            // count.
            if (customDeleteConfirmation != null)
            {
                return customDeleteConfirmation();
            }

            var usages = identifiable == null ? 0 : this.project.CollectUsages().FindUsagesOf(unit, identifiable.Identifier, true, true).Count();

            var usagesText = usages == 1
                                 ? string.Format(" • There is still one usage.")
                                 : string.Format(" • There are still {0} usages.", usages);

            // When there are usages, the undo warning becomes a second bullet; otherwise it stands
            // as a plain line.
            var moretext = usages > 0
                               ? new[] { usagesText, " • You cannot undo this." }
                               : new[] { "You cannot undo this." };

            // The newline is inserted twice, which puts a blank line between the question and the
            // notes.
            var text = string.Format("Are you sure you want to delete the {0}? {1}{1}{2}"
                                     , unit.TypeAndName(true), System.Environment.NewLine, EnumerableUtil.NewlineSeparated(moretext));
            
            if (usages > 0)
            {
                var result = this.dialogs.AskWarning(text, DeleteOrFindButton.Cancel);
                // Find Usages opens the search, and this method then returns false.
                if (result == DeleteOrFindButton.FindUsages)
                {
                    this.usageFinder.FindUsages(identifiable);
                }
                return result == DeleteOrFindButton.Delete;
            }
            else
            {
                var result = this.dialogs.AskWarning(text, DeleteButton.Cancel);
                return result == DeleteButton.Delete;
            }

        }
    }
}

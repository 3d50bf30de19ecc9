/*
 * Runs storage work against the current project's database file, with or without a progress
 * dialog. Save and DoSave write one storage unit, then refresh revision status when the project is
 * versioned. The DatabaseDo variants open a project's file through Database.Do and pass the
 * database to an action. RevertToDisk reloads a document from the file and copies the disk state
 * into the in-memory document as an undoable step. It logs failures instead of throwing them.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using NLog;
using System;


namespace Zenranix.Modeler.Operations
{
    public static class StorageUI
	{
		public static void Save(IStorageUnit unit)
		{
			Utility.Dialogs.ProgressDo(false, false, info => DoSave(unit, info));
		}
        
        internal static void DoSave(IStorageUnit unit, IProgressInfo info = null)
        {
            // The progress info is optional; the message is reported only when one is given.
            if (info != null)
                info.ReportMessage("Saving " + Description.TypeAndName(unit, true, true) + "...");

            // Starts as true but is overwritten by db.Save to say whether the unit was new.
            bool isNew = true;
            var project = ModelerGui.Instance.Project;
            Storage.Database.Do(ModelerGui.Instance.Project.FilePath, true, delegate(Storage.Database db)
            {
                db.Save(unit, null, out isNew);
            });

            if (project.IsVersioned)
            {
                // A new unit triggers a full refresh of the revision status cache; an existing
                // unit refreshes only that unit.
                if (isNew)
                    project.RevStatusCache.DoRefresh(info);
                else
                    project.RevStatusCache.RefreshUnits(Utility.ObjectUtil.Singleton((IStorageUnit)unit));
            }
        }

        public static void DatabaseDo(string message, bool useTransaction, Action<IDatabase> action)
        {
            // Runs the action inside a progress dialog against the current project's file.
            Utility.Dialogs.ProgressDo(message,
                () => DatabaseDoInForeground(useTransaction, action));
        }

        /// <summary>
        /// Uses the given project's file rather than the current project's.
        /// </summary>
        public static void DatabaseDoInForeground(Core.IProject project, bool useTransaction, Action<IDatabase> action)
        {
            Storage.Database.Do(project.FilePath, useTransaction, action);
        }

        public static void DatabaseDoInForeground(bool useTransaction, Action<IDatabase> action)
        {
            Storage.Database.Do(ModelerGui.Instance.Project.FilePath, useTransaction, action);
        }
        
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        
        public static void RevertToDisk(IDocument document)
        {
            try
            {
                string filePath = ModelerGui.Instance.Project.FilePath;

                // Opens the file without a transaction and loads only the unit whose ID and
                // storage container match the document. The result is null when the file has no
                // such unit.
                var diskVersion = Storage.Database.Do(filePath, false, 
                    db => new UnitLoader(db, true).LoadOneUnit(document.ID, document.StorageContainer)
                    );

                if (diskVersion != null)
                    UndoManager.JustDo(document, () => Replicator.CopyTo(diskVersion, document));
                else
                    logger.Error("Reverting the document of type {0} with Guid {1} failed, because there was no disk version with that Guid.", document.GetType(), document.ID);
            }
            catch (Exception exc)
            {
                // Exceptions are logged with their full text and swallowed, so the caller gets no
                // signal that the revert failed.
                logger.Error("Reverting the document of type {0} with Guid {1} failed: {2}", document.GetType(), document.ID, exc.ToString());
            }
        }
	}
}

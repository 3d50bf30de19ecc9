using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Storage
{
    public partial class Database : IDatabase
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writes a new project file holding the root unit and every unit below it; an existing
        /// file is overwritten.
        /// </summary>
        public static void Create(string filePath, IStorageUnit root, IProgressInfo info)
        {
            CheckInitialized();
            using (var db = new Database(MprFile.Open(filePath, true)))
            {
                db.transaction = db.connection.BeginTransaction();
                MprFile.WriteMetadata(db.connection, db.transaction, ProductVersion, BuildVersion, TypeCache.GetSchemaHash());
                db.WriteUnits(root, root.ID, null, info, false);
                db.transaction.Commit();
            }
        }

        public T Load<T>(IProgressInfo info, bool convert) where T : class, IStorageUnit
        {
            bool conversionNeeded;
            return Load<T>(info, new Dictionary<Guid, IStorageUnit>(), out conversionNeeded, convert);
        }

        /// <summary>
        /// Reads the project. Units in knownUnits are taken as they are instead of being read
        /// from the file; only where they sit comes from the file. With convert, every object
        /// read gets the chance to convert itself; conversionNeeded says whether one did. Gives
        /// null when the progress info asks to cancel.
        /// </summary>
        public T Load<T>(IProgressInfo info, Dictionary<Guid, IStorageUnit> knownUnits, out bool conversionNeeded, bool convert) where T : class, IStorageUnit
        {
            conversionNeeded = false;
            var units = MprFile.ReadAllUnits(connection, transaction, false);
            var root = units.FirstOrDefault(u => u.ContainerID == u.UnitID);
            if (root == null)
                throw new StorageException("The project file has no root unit.");
            var children = units.Where(u => u.ContainerID != u.UnitID).ToLookup(u => u.ContainerID);
            var reader = new ObjectReader(TypeCache, Log);
            int done = 0;
            Func<bool> progress = () =>
            {
                if (info == null)
                    return true;
                if (info.CancellationPending)
                    return false;
                info.ReportProgress(done++, units.Count);
                return true;
            };
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            IStorageObject result = null;
            bool converted = false;
            // Setting the stored values is no change of the model: nothing is recorded for undo.
            UndoManager.JustDo(null, () =>
            {
                result = reader.ReadUnitTree(root, null, children, row => MprFile.ReadUnit(connection, transaction, row.UnitID, true).Contents, knownUnits, progress);
                if (result == null && reader.Cancelled)
                    return;
                reader.ResolveReferences();
                if (convert)
                {
                    // Contained objects first, so a container converts with converted contents.
                    foreach (var obj in Enumerable.Reverse(reader.Created).OfType<StorageObject>())
                        converted |= obj.DoConvert();
                }
            });
            conversionNeeded = converted;
            if (Profiling.Enabled)
                logger.Info("Loaded {0} units ({1} objects) in {2} ms.", units.Count, reader.Created.Count, stopwatch.ElapsedMilliseconds);
            if (result == null && reader.Cancelled)
                return null;
            var typed = result as T;
            if (typed == null)
                throw new StorageException(string.Format("The root unit is a {0}, not a {1}.", result == null ? "missing object" : result.GetType().Name, typeof(T).Name));
            return typed;
        }

        internal MprUnit ReadUnitRow(Guid unitID, bool withContents)
        {
            return MprFile.ReadUnit(connection, transaction, unitID, withContents);
        }

        internal List<MprUnit> ReadAllUnitRows()
        {
            return MprFile.ReadAllUnits(connection, transaction, false);
        }

        public void Save(IStorageUnit unit, IProgressInfo info = null)
        {
            bool isNew;
            Save(unit, info, out isNew);
        }

        /// <summary>
        /// Writes the unit, and the units below it that the file does not have yet. isNew says
        /// whether the file lacked the unit itself.
        /// </summary>
        public void Save(IStorageUnit unit, IProgressInfo info, out bool isNew)
        {
            Guid containerID;
            string containmentName;
            FindPlace(unit, out containerID, out containmentName);
            isNew = !MprFile.UnitExists(connection, transaction, unit.ID);
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            WriteUnits(unit, containerID, containmentName, info, true);
            if (Profiling.Enabled)
                logger.Info("Saved {0} in {1} ms.", unit.DebuggerDisplay, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes the unit and every unit below it from the file.
        /// </summary>
        public void Delete(IStorageUnit unit)
        {
            DeleteRow(unit.ID);
        }

        private void DeleteRow(Guid unitID)
        {
            foreach (var child in MprFile.ReadChildren(connection, transaction, unitID, false))
                DeleteRow(child.UnitID);
            MprFile.DeleteUnit(connection, transaction, unitID);
        }

        private void WriteUnits(IStorageUnit unit, Guid containerID, string containmentName, IProgressInfo info, bool onlyNewChildren)
        {
            WriteUnits(unit, containerID, containmentName, info, onlyNewChildren, StorageMoment.Design);
        }

        private void WriteUnits(IStorageUnit unit, Guid containerID, string containmentName, IProgressInfo info, bool onlyNewChildren, StorageMoment moment)
        {
            if (info != null)
                info.ReportMessage("Saving " + unit.DebuggerDisplay + "...");
            var childUnits = new List<ChildUnit>();
            var mprUnit = new ObjectWriter(TypeCache, moment).WriteUnit(unit, containerID, containmentName, childUnits);
            MprFile.WriteUnit(connection, transaction, mprUnit);
            foreach (var child in childUnits)
            {
                if (!onlyNewChildren || !MprFile.UnitExists(connection, transaction, child.Unit.ID))
                    WriteUnits(child.Unit, child.ContainerID, child.ContainmentName, info, onlyNewChildren, moment);
            }
        }

        /// <summary>
        /// Writes the model as the runtime reads it (the properties kept at StorageMoment.Runtime)
        /// into a new file.
        /// </summary>
        internal static void CreateRuntimeModel(string filePath, IStorageUnit root, IProgressInfo info)
        {
            CheckInitialized();
            using (var db = new Database(MprFile.Open(filePath, true)))
            {
                db.transaction = db.connection.BeginTransaction();
                MprFile.WriteMetadata(db.connection, db.transaction, ProductVersion, BuildVersion, TypeCache.GetSchemaHash());
                db.WriteUnits(root, root.ID, null, info, false, StorageMoment.Runtime);
                db.transaction.Commit();
            }
        }

        /// <summary>
        /// Where the unit sits: the object and property of its container that hold it. The project
        /// holds itself.
        /// </summary>
        private static void FindPlace(IStorageUnit unit, out Guid containerID, out string containmentName)
        {
            var container = unit.StorageContainer;
            if (container == null || container == unit)
            {
                containerID = unit.ID;
                containmentName = null;
                return;
            }
            var childUnits = new List<ChildUnit>();
            new ObjectWriter(TypeCache, StorageMoment.Design).WriteObject(container, childUnits);
            var place = childUnits.FirstOrDefault(c => c.Unit == unit);
            if (place == null)
                throw new StorageException(string.Format("{0} is not held by its container {1}.", unit.DebuggerDisplay, container.DebuggerDisplay));
            containerID = place.ContainerID;
            containmentName = place.ContainmentName;
        }
    }

    public interface IDatabase
    {
        void Save(IStorageUnit unit, IProgressInfo info = null);

        void Delete(IStorageUnit unit);

        Dictionary<Guid, string> RetrieveUnitHashes();
    }
}

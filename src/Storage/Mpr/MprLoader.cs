using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace Zenranix.Modeler.Storage.Mpr
{
    /// <summary>
    /// Reads units of a project file as MprUnits, without creating model objects: the whole
    /// project (LoadMpr), some units (LoadUnits) or one unit (LoadUnit). Version control compares
    /// these with the units of the base revision.
    /// </summary>
    public static partial class MprLoader
    {
        /// <summary>
        /// The unit with its contents, or null when the file has no unit with that ID.
        /// </summary>
        public static MprUnit LoadUnit(string filePath, Guid unitID)
        {
            return Do(filePath, false, (connection, transaction) => MprFile.ReadUnit(connection, transaction, unitID, true));
        }

        /// <summary>
        /// The units with the given IDs that the file has; IDs it lacks are skipped.
        /// </summary>
        public static List<MprUnit> LoadUnits(string filePath, IEnumerable<Guid> unitIDs, bool withContents)
        {
            return Do(filePath, false, (connection, transaction) =>
                unitIDs.Select(id => MprFile.ReadUnit(connection, transaction, id, withContents)).Where(u => u != null).ToList());
        }

        /// <summary>
        /// The units directly held by the unit with the given ID.
        /// </summary>
        public static IList<MprUnit> GetChildren(string filePath, Guid unitID, bool withContents)
        {
            return Do(filePath, false, (connection, transaction) => MprFile.ReadChildren(connection, transaction, unitID, withContents));
        }

        /// <summary>
        /// Adds the unit (read from another file) to this file; a unit with the same ID is
        /// replaced.
        /// </summary>
        public static void InsertUnit(string filePath, MprUnit unit)
        {
            CheckContents(unit);
            Do(filePath, true, (connection, transaction) =>
            {
                MprFile.WriteUnit(connection, transaction, unit);
                return true;
            });
        }

        /// <summary>
        /// Replaces the contents of the unit with the same ID in this file, and their conflicts
        /// with the unit's; where the unit sits stays as it is in this file.
        /// </summary>
        public static void UpdateUnitContents(string filePath, MprUnit unit)
        {
            CheckContents(unit);
            Do(filePath, true, (connection, transaction) =>
            {
                var existing = MprFile.ReadUnit(connection, transaction, unit.UnitID, false);
                if (existing == null)
                    throw new StorageException("File " + filePath + " has no unit " + unit.UnitID + ".");
                MprFile.WriteUnit(connection, transaction, new MprUnit(existing.UnitID, existing.ContainerID, existing.ContainmentName,
                    null, unit.Contents, existing.TreeConflict, unit.ContentsConflicts));
                return true;
            });
        }

        internal static Dictionary<Guid, MprUnit> ReadAll(string filePath, bool withContents)
        {
            return Do(filePath, false, (connection, transaction) =>
                MprFile.ReadAllUnits(connection, transaction, withContents).ToDictionary(u => u.UnitID));
        }

        private static void CheckContents(MprUnit unit)
        {
            if (unit.Contents == null)
                throw new ArgumentException("The unit was read without its contents.", "unit");
        }

        private static T Do<T>(string filePath, bool write, Func<SqliteConnection, SqliteTransaction, T> action)
        {
            using (var connection = MprFile.Open(filePath, false))
            {
                if (!write)
                    return action(connection, null);
                using (var transaction = connection.BeginTransaction())
                {
                    var result = action(connection, transaction);
                    transaction.Commit();
                    return result;
                }
            }
        }
    }
}

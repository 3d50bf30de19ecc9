using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Mono.Data.Sqlite;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// The project file opened for reading or writing model objects. Init must run once before
    /// any file is opened: it builds the type cache of the model classes.
    /// </summary>
    public partial class Database : IDisposable
    {
        private static readonly List<SummaryEntry> summaries = new List<SummaryEntry>();

        // The databases whose transaction is open, by file: a nested Do on that file takes part in it.
        private static readonly ConcurrentDictionary<string, Database> openTransactions = new ConcurrentDictionary<string, Database>();

        private readonly SqliteConnection connection;
        private SqliteTransaction transaction;

        public static TypeCache TypeCache { get; private set; }

        internal static Type RootType { get; private set; }

        internal static string ProductVersion { get; private set; }

        internal static string BuildVersion { get; private set; }

        /// <summary>
        /// Finds the model classes in the assemblies, registers the converters and summaries, and
        /// remembers the version written into new files. The root type is the class of the
        /// project, the unit every file starts from.
        /// </summary>
        public static void Init(IEnumerable<Assembly> assemblies, Type rootType, IEnumerable<StorageTypeConverter> converters,
            IEnumerable<SummaryEntry> summaryEntries, string productVersion, string buildVersion)
        {
            TypeCache = new TypeCache(assemblies, converters);
            RootType = rootType;
            summaries.Clear();
            summaries.AddRange(summaryEntries);
            ProductVersion = productVersion;
            BuildVersion = buildVersion;
        }

        /// <summary>
        /// Opens the file, runs the action and closes the file. With useTransaction the action's
        /// changes are committed together when it ends, or not at all when it throws. Inside a
        /// transaction open on the same file, the action runs in that transaction.
        /// </summary>
        public static void Do(string filePath, bool useTransaction, Action<Database> action)
        {
            Do(filePath, useTransaction, db =>
            {
                action(db);
                return true;
            });
        }

        public static T Do<T>(string filePath, bool useTransaction, Func<Database, T> action)
        {
            CheckInitialized();
            string key = Path.GetFullPath(filePath);
            Database open;
            if (openTransactions.TryGetValue(key, out open))
                return action(open);
            using (var db = new Database(MprFile.Open(filePath, false)))
            {
                if (!useTransaction)
                    return action(db);
                db.transaction = db.connection.BeginTransaction();
                openTransactions[key] = db;
                T result;
                try
                {
                    result = action(db);
                }
                finally
                {
                    openTransactions.TryRemove(key, out open);
                }
                db.transaction.Commit();
                return result;
            }
        }

        internal static Func<MprObject, string> FindSummary(string qualifiedName)
        {
            if (TypeCache == null || !TypeCache.HasType(qualifiedName))
                return null;
            var type = TypeCache.GetCachedType(qualifiedName).Type;
            var entry = summaries.FirstOrDefault(s => s.Type == type) ?? summaries.FirstOrDefault(s => s.Type.IsAssignableFrom(type));
            return entry == null ? null : entry.Summary;
        }

        private static void CheckInitialized()
        {
            if (TypeCache == null)
                throw new InvalidOperationException("Database.Init has not been called.");
        }

        private Database(SqliteConnection connection)
        {
            this.connection = connection;
            Log = new DatabaseLog();
        }

        /// <summary>
        /// Problems met while reading (unknown classes or properties, values that could not be
        /// converted); empty when all went well.
        /// </summary>
        public DatabaseLog Log { get; private set; }

        public Metadata RetrieveMetadata()
        {
            var values = MprFile.ReadMetadata(connection);
            return new Metadata(values[0], values[1], values[2] == TypeCache.GetSchemaHash());
        }

        /// <summary>
        /// The contents hash of every unit in the file, by unit ID.
        /// </summary>
        public Dictionary<Guid, string> RetrieveUnitHashes()
        {
            return MprFile.ReadAllUnits(connection, transaction, false).ToDictionary(u => u.UnitID, u => u.ContentsHash);
        }

        public void Dispose()
        {
            if (transaction != null)
                transaction.Dispose();
            connection.Dispose();
        }
    }

    /// <summary>
    /// The log a database keeps while reading, when enabled.
    /// </summary>
    public class DatabaseLog
    {
        private readonly StringBuilder text = new StringBuilder();

        public bool Enabled { get; set; }

        public void Add(string message)
        {
            if (Enabled)
                text.AppendLine(message);
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}

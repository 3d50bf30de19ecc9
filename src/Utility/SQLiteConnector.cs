using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// An open connection to an SQLite database file (through Mono.Data.Sqlite over the system's
    /// libsqlite3). Queries take their arguments as positional '?' parameters.
    /// </summary>
    public class SQLiteConnector
    {
        private readonly SqliteConnection connection;

        private SQLiteConnector(SqliteConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Opens the database, runs the action on it and closes it again. Unless readOnly is set the
        /// action runs in one transaction, committed when it ends and rolled back when it throws; a
        /// read-only action runs without one, so each statement it executes stands on its own.
        /// </summary>
        public static void Do(string filePath, bool readOnly, Action<SQLiteConnector> action)
        {
            var builder = new SqliteConnectionStringBuilder { DataSource = filePath, Version = 3 };
            using (var connection = new SqliteConnection(builder.ConnectionString))
            {
                connection.Open();
                if (readOnly)
                {
                    action(new SQLiteConnector(connection));
                    return;
                }
                using (var transaction = connection.BeginTransaction())
                {
                    action(new SQLiteConnector(connection));
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Runs the query and returns its rows; the caller disposes of the reader.
        /// </summary>
        public DbDataReader ExecuteReader(string query, params object[] args)
        {
            return CreateCommand(query, args).ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Runs the statement; returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQuery(string query, params object[] args)
        {
            using (var command = CreateCommand(query, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        private SqliteCommand CreateCommand(string query, object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = query;
            foreach (var arg in args)
                command.Parameters.Add(new SqliteParameter { Value = arg });
            return command;
        }
    }
}

/*
 * Checks that SQLiteConnector.Do runs an action inside a transaction, rolls it back when the
 * action throws, and passes the exception on to the caller. Each test instance uses its own
 * temporary database file, which Dispose deletes.
 */
using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // The preferences' store (Main/ModelerSettingsManager.cs; tests/Main holds its tests).
    public class SQLiteConnectorTests : IDisposable
    {
        private readonly string filePath = Path.Combine(Path.GetTempPath(), "core-settings-" + Guid.NewGuid() + ".sqlite");

        public void Dispose()
        {
            File.Delete(filePath);
        }

        [Fact]
        public void FailedActionRollsItsTransactionBack()
        {
            // Creates an empty file for the connector to open.
            File.Create(filePath).Dispose();
            SQLiteConnector.Do(filePath, readOnly: true, db => db.ExecuteNonQuery("CREATE TABLE T (V TEXT);"));

            Assert.Throws<InvalidOperationException>(() => SQLiteConnector.Do(filePath, readOnly: false, db =>
            {
                // The insert runs before the throw, so the row can only be gone if the transaction
                // is rolled back.
                db.ExecuteNonQuery("INSERT INTO T (V) VALUES (?);", "lost");
                throw new InvalidOperationException();
            }));

            long count = 0;
            SQLiteConnector.Do(filePath, readOnly: true, db =>
            {
                using (var reader = db.ExecuteReader("SELECT COUNT(*) FROM T;"))
                {
                    reader.Read();
                    count = reader.GetInt64(0);
                }
            });
            // A count of zero shows the row inserted before the exception was rolled back.
            Assert.Equal(0, count);
        }
    }
}

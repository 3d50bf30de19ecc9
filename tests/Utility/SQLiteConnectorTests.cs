using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // The preferences are kept as JSON in SQLite, one row per Modeler version
    // (Main/ModelerSettingsManager.cs, which does not compile yet; these are its statements).
    public class SQLiteConnectorTests : IDisposable
    {
        private readonly string filePath = Path.Combine(Path.GetTempPath(), "core-settings-" + Guid.NewGuid() + ".sqlite");

        public void Dispose()
        {
            File.Delete(filePath);
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            File.Create(filePath).Dispose();
            SQLiteConnector.Do(filePath, readOnly: true, db =>
                db.ExecuteNonQuery("CREATE TABLE ModelerSettings (Version TEXT PRIMARY KEY NOT NULL, Settings TEXT NOT NULL);"));
            SQLiteConnector.Do(filePath, readOnly: true, db =>
                db.ExecuteNonQuery("INSERT INTO ModelerSettings (Version, Settings) VALUES (?, ?);", "7.5.0", "{\"Zoom\":100}"));
            SQLiteConnector.Do(filePath, readOnly: true, db =>
                db.ExecuteNonQuery("UPDATE ModelerSettings SET Settings = ? WHERE Version = ?;", "{\"Zoom\":150}", "7.5.0"));

            string json = null;
            SQLiteConnector.Do(filePath, readOnly: true, db =>
            {
                using (var reader = db.ExecuteReader("SELECT Settings FROM ModelerSettings WHERE Version = ?;", "7.5.0"))
                {
                    Assert.True(reader.Read());
                    json = reader.GetString(0);
                }
            });

            Assert.Equal("{\"Zoom\":150}", json);
        }

        [Fact]
        public void FailedActionRollsItsTransactionBack()
        {
            File.Create(filePath).Dispose();
            SQLiteConnector.Do(filePath, readOnly: true, db => db.ExecuteNonQuery("CREATE TABLE T (V TEXT);"));

            Assert.Throws<InvalidOperationException>(() => SQLiteConnector.Do(filePath, readOnly: false, db =>
            {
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
            Assert.Equal(0, count);
        }
    }
}

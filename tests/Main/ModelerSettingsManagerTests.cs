using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The preferences, kept as JSON in SQLite (one row per Modeler version) by
    /// ModelerSettingsManager. Its file lies under the local application data folder, which Mono
    /// takes from XDG_DATA_HOME: the tests point that at a temporary folder before the manager is
    /// first used, and check that the file is there before writing.
    /// </summary>
    public class ModelerSettingsManagerTests : IDisposable
    {
        // tests/run points XDG_DATA_HOME at a temporary folder for the whole run, as other tests may
        // reach the manager first.
        private static readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME") ?? Path.Combine(Path.GetTempPath(), "modeler-settings-" + Guid.NewGuid());

        static ModelerSettingsManagerTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public ModelerSettingsManagerTests()
        {
            Assert.StartsWith(dataHome, SettingsFile);
            // The program's start makes the product folder (the logs go there too).
            Directory.CreateDirectory(ModelerSettingsManager.SettingsDir);
            File.Delete(SettingsFile);
        }

        public void Dispose()
        {
            File.Delete(SettingsFile);
        }

        private static string SettingsFile
        {
            get { return ModelerSettingsManager.SettingsFilePath; }
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            var settings = ModelerSettingsManager.LoadSettings();
            Assert.True(File.Exists(SettingsFile));
            settings.DefaultProjectsDirectory = "/home/me/Projects";
            settings.AutoCheckDelay = 1234;
            settings.ShowWarnings = !settings.ShowWarnings;
            settings.RecentCommitMessages.Add("Fixed the order form");

            ModelerSettingsManager.SaveSettings(settings);
            var loaded = ModelerSettingsManager.LoadSettings();

            Assert.Equal("/home/me/Projects", loaded.DefaultProjectsDirectory);
            Assert.Equal(1234, loaded.AutoCheckDelay);
            Assert.Equal(settings.ShowWarnings, loaded.ShowWarnings);
            Assert.Equal(new[] { "Fixed the order form" }, loaded.RecentCommitMessages);
        }

        [Fact]
        public void NewVersionTakesTheSettingsOfTheNewestEarlierVersion()
        {
            // A settings file as earlier and later Modelers left it, without a row for this one.
            var version = ModelerVersion.GetParts(ModelerVersion.GetHardcodedVersionText());
            string earlier = (version[0] - 1) + ".9.0", older = (version[0] - 2) + ".0.0", later = (version[0] + 1) + ".0.0";
            File.Create(SettingsFile).Dispose();
            SQLiteConnector.Do(SettingsFile, readOnly: true, db =>
            {
                db.ExecuteNonQuery("CREATE TABLE ModelerSettings (Version TEXT PRIMARY KEY NOT NULL, Settings TEXT NOT NULL);");
                db.ExecuteNonQuery("INSERT INTO ModelerSettings (Version, Settings) VALUES (?, ?);", later, "{\"SerializationVersion\":1,\"DefaultProjectsDirectory\":\"later\"}");
                db.ExecuteNonQuery("INSERT INTO ModelerSettings (Version, Settings) VALUES (?, ?);", earlier, "{\"SerializationVersion\":1,\"DefaultProjectsDirectory\":\"earlier\"}");
                db.ExecuteNonQuery("INSERT INTO ModelerSettings (Version, Settings) VALUES (?, ?);", older, "{\"SerializationVersion\":1,\"DefaultProjectsDirectory\":\"older\"}");
            });

            var settings = ModelerSettingsManager.LoadSettings();
            Assert.Equal("earlier", settings.DefaultProjectsDirectory);

            // The copy is this version's own row now: saving it leaves the earlier one alone.
            settings.DefaultProjectsDirectory = "mine";
            ModelerSettingsManager.SaveSettings(settings);
            Assert.Equal("mine", ModelerSettingsManager.LoadSettings().DefaultProjectsDirectory);
            string earlierJson = null;
            SQLiteConnector.Do(SettingsFile, readOnly: true, db =>
            {
                using (var reader = db.ExecuteReader("SELECT Settings FROM ModelerSettings WHERE Version = ?;", earlier))
                {
                    reader.Read();
                    earlierJson = reader.GetString(0);
                }
            });
            Assert.Contains("\"earlier\"", earlierJson);
        }

        [Fact]
        public void DamagedFileIsMadeAnew()
        {
            File.WriteAllText(SettingsFile, "not a database");

            var settings = ModelerSettingsManager.LoadSettings();
            settings.DefaultProjectsDirectory = "after repair";
            ModelerSettingsManager.SaveSettings(settings);

            Assert.Equal("after repair", ModelerSettingsManager.LoadSettings().DefaultProjectsDirectory);
        }
    }
}

/*
 * Keeps the modeler settings in a SQLite file under the user's local application data folder, with
 * one row of JSON per modeler version. LoadSettings recreates the file when it is missing or its
 * table cannot be queried. It then adds a row for the current version if there is none, copying
 * the JSON of the newest lower version or the defaults, and reads that row into a fresh
 * ModelerSettings. SaveSettings writes the JSON back to the current version's row. Both catch
 * every exception: a failed load falls back to defaults and shows an error dialog, while a failed
 * save is only logged.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
    public static class ModelerSettingsManager
    {
        //
        // Constants
        //
        private const string PRODUCT_NAME = "Zenranix";
        private const string SETTINGS_FILE_NAME = "Settings.sqlite";

        // NOTE: The following constants MUST match the database!
        // Column names are case-sensitive.
        private const string SETTINGS_TABLE_NAME = "ModelerSettings";
        /// <summary>
        /// The create statement makes this column the primary key, so the table holds at most one
        /// JSON row per version string.
        /// </summary>
        private const string VERSION_COLUMN_NAME = "Version";
        private const string SETTINGS_COLUMN_NAME = "Settings";

        //
        // Static fields
        //
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Computed once when the type initializes: the local application data folder, then the
        /// product folder, then the file name.
        /// </summary>
        private static readonly string settingsFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            PRODUCT_NAME,
            SETTINGS_FILE_NAME);

        //
        // Private static properties
        //
        private static string HardcodedModelerVersion
        {
            // This value is both the lookup key and the key of any inserted row, so the two must
            // stay formatted the same way. Outside Development mode, the text is rebuilt from its
            // parts joined with "."; in Development mode the raw text is used.
            get
            {
                // In Development mode the settings are stored separately without normalizing the version number.
                return ModelerVersion.IsDevelopment ? ModelerVersion.GetHardcodedVersionText() : ModelerVersion.GetParts(ModelerVersion.GetHardcodedVersionText()).Separated(".");
            }
        }

        //
        // Public properties
        //
        public static string SettingsDir
        {
             // The folder that holds the settings file, i.e. the product folder under local
             // application data.
             get { return Path.GetDirectoryName(settingsFilePath); }
        }

        public static string SettingsFilePath
        {
            get { return settingsFilePath; }
        }

        //
        // Public static methods
        //
        /// <summary>
        /// Creates the settings and attempts to load the settings from the file - no more than that.
        /// If loading the settings fails. or the settings do not exist, the settings are initialized with "factory settings".
        /// </summary>
        public static ModelerSettings LoadSettings()
        {
            // The object is created before loading, so a failed load still returns an instance
            // holding defaults plus anything DoLoad applied before it threw.
            var settings = new ModelerSettings();

            try
            {
                // Any exception from the file check, file creation, upgrade or JSON parsing lands
                // in the catch below.
                DoLoad(settings);
            }
            catch (Exception ex)
            {
                logger.ErrorException("Failed to load settings.", ex);
                Dialogs.Error("An error occurred while loading the settings file located at " + settingsFilePath
                    + ". Using default settings for this session.", ex.ToString());
            }

            return settings;
        }

        private static void DoLoad(ModelerSettings settings)
        {
            // A missing file or an unreadable schema both lead to CreateSettingsFile, which
            // deletes any existing file first.
            if (!IsSettingsFileOK())
            {
                logger.Debug("Settings file not OK. Creating anew.");
                // Even if the file does not exist, create it. This happens on the first execution in a new environment.
                CreateSettingsFile();
            }

            // One connection serves the version scan, the possible upgrade and the final read, so
            // the row inserted by UpgradeSettings is visible to the select that follows.
            SQLiteConnector.Do(settingsFilePath, readOnly: true, db =>
            {
                var versions = RetrieveVersions(db);

                // This is an exact string match, so a row stored under a differently formatted
                // version string counts as absent and triggers an upgrade.
                if (!versions.Contains(HardcodedModelerVersion))
                {
                    UpgradeSettings(db, versions, settings);
                }

                // After an upgrade, the row for the current version exists, so this select finds
                // it.
                var jsonSettings = RetrieveJsonSettings(db, HardcodedModelerVersion);

                settings.LoadFromJson(jsonSettings);
            });
        }

        /// <summary>
        /// Attempts to save the settings to a file. If it fails, an error is logged.
        /// </summary>
        public static void SaveSettings(ModelerSettings settings)
        {
            // Unlike loading, a save failure shows no dialog; it is only written to the log.
            try
            {
                DoSave(settings);
            }
            catch (Exception ex)
            {
                logger.ErrorException("Failed to save settings.", ex);
            }
        }

        private static void DoSave(ModelerSettings settings)
        {
            SQLiteConnector.Do(settingsFilePath, readOnly: true, db => 
            {
                // The UPDATE touches only the current version's row. If that row does not exist,
                // zero rows change and nothing is written.
                string updateQuery = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?;", SETTINGS_TABLE_NAME, SETTINGS_COLUMN_NAME, VERSION_COLUMN_NAME);
                db.ExecuteNonQuery(updateQuery, settings.SaveToJson(), HardcodedModelerVersion);
            });
        }

        private static string RetrieveJsonSettings(SQLiteConnector db, string version)
        {
            string selectQuery = String.Format("SELECT {0} FROM {1} WHERE {2} = ?;", SETTINGS_COLUMN_NAME, SETTINGS_TABLE_NAME, VERSION_COLUMN_NAME);
            // The primary key on Version means at most one row can match; the value is read from
            // the first column of the first row.
            using (var reader = db.ExecuteReader(selectQuery, version))
            {
                reader.Read();
                return reader.GetString(0);
            }
        }

        private static void UpgradeSettings(SQLiteConnector db, List<string> versions, ModelerSettings settings)
        {
            // Sorting uses the ModelerVersion part comparison rather than string order, and it
            // reorders the caller's list in place.
            versions.Sort(CompareVersions);
            // TakeWhile stops at the first version that is not lower than the current one, and
            // LastOrDefault then picks the highest lower version. For example, if the sorted list
            // is A, B, C and only A and B compare below the current version, B is chosen. If none
            // compares lower, the result is null.
            var upgradedFromVersion = versions.TakeWhile(v => CompareVersions(v, HardcodedModelerVersion) < 0).LastOrDefault();

            string upgradedJsonSettings;
            if (upgradedFromVersion == null)
            {
                logger.Debug("Using default settings because no earlier version was found.");
                // With no earlier version to copy, the JSON of the freshly constructed settings,
                // i.e. the defaults, becomes the new row.
                upgradedJsonSettings = settings.SaveToJson();
            }
            else
            {
                logger.Debug("Upgrading settings from version '" + upgradedFromVersion + "'.");
                upgradedJsonSettings = RetrieveJsonSettings(db, upgradedFromVersion);
            }

            string insertQuery = String.Format("INSERT INTO {0} ({1}, {2}) VALUES (?, ?);", SETTINGS_TABLE_NAME, VERSION_COLUMN_NAME, SETTINGS_COLUMN_NAME);
            // The current version is inserted as a new key, so later saves have a row to update.
            db.ExecuteNonQuery(insertQuery, HardcodedModelerVersion, upgradedJsonSettings);
        }

        /// <summary>
        /// Returns a negative, zero or positive result in the Comparison convention, which both
        /// Sort and the TakeWhile test rely on.
        /// </summary>
        private static int CompareVersions(string versionA, string versionB)
        {
            var versionAParts = ModelerVersion.GetParts(versionA);
            var versionBParts = ModelerVersion.GetParts(versionB);
            return ModelerVersion.CompareParts(versionAParts, versionBParts);
        }

        private static List<string> RetrieveVersions(SQLiteConnector db)
        {
            var versions = new List<string>();
            // Reads every stored version, in whatever order the database returns them.
            using (var reader = db.ExecuteReader(String.Format("SELECT {0} FROM {1};", VERSION_COLUMN_NAME, SETTINGS_TABLE_NAME)))
            {
                while (reader.Read())
                {
                    versions.Add(reader.GetString(0));
                }
            }
            return versions;
        }

        private static bool IsSettingsFileOK()
        {
            if (!File.Exists(settingsFilePath))
            {
                return false;
            }

            // Selecting both columns checks that the table and the two case-sensitive column names
            // exist.
            string selectQuery = String.Format("SELECT {0}, {1} FROM {2};", VERSION_COLUMN_NAME, SETTINGS_COLUMN_NAME, SETTINGS_TABLE_NAME);

            try
            {
                // Make sure the scema is OK
                SQLiteConnector.Do(settingsFilePath, readOnly: true, db => db.ExecuteNonQuery(selectQuery));
                // Reaching this line means the query ran without an exception, so the schema is
                // taken as usable.
                return true;
            }
            catch
            {
                // Any failure, such as a missing table, a missing column or an unreadable file,
                // reports the file as not OK, which leads DoLoad to recreate it.
                return false;
            }
        }

        private static void CreateSettingsFile()
        {
            // Deleting the old file discards the stored settings of every version, not just the
            // current one.
            if (File.Exists(settingsFilePath))
            {
                FileSystemUtil.DeleteFileSystemInfo(new FileInfo(settingsFilePath));
            }

            using (var f = File.Create(settingsFilePath))
            {
                // Intentionally left blank - create the file.
            }

            SQLiteConnector.Do(settingsFilePath, readOnly: true, db =>
            {
                // The table starts empty; UpgradeSettings then inserts the first row for the
                // current version.
                string createQuery = String.Format("CREATE TABLE {0} ({1} TEXT PRIMARY KEY NOT NULL, {2} TEXT NOT NULL);", SETTINGS_TABLE_NAME, VERSION_COLUMN_NAME, SETTINGS_COLUMN_NAME);
                db.ExecuteNonQuery(createQuery);
            }); 
        }
    }
}

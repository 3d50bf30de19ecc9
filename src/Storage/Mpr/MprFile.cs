/*
 * Opens or creates the project's SQLite database and moves units between Unit rows and
 * MprUnit/MprObject trees. Open comes first; every other public method takes its connection and an
 * optional transaction, which CreateCommand binds together with positional parameters @p0, @p1 and
 * so on. Unit contents go through Serialize and Deserialize, which turn an MprObject tree into
 * compact JSON and back. WriteUnit stores a Base64 SHA-1 hash of that JSON next to it, so changed
 * units can be found without reading contents. Conflict lists are kept as a small JSON array in
 * their own column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.Storage.Mpr
{
    /// <summary>
    /// The project file: a SQLite database with a _MetaData table (the version that wrote it) and
    /// a Unit table with one row per unit. A unit's contents are its object tree as JSON; an
    /// object is a JSON object with "$ID" and "$Type" and one member per stored property.
    /// </summary>
    internal static class MprFile
    {
        private const string IdKey = "$ID";
        private const string TypeKey = "$Type";
        /// <summary>
        /// This column order fixes the reader indexes 0 to 5 used in ReadUnits; Contents, when
        /// asked for, is appended as index 6.
        /// </summary>
        private const string UnitColumns = "UnitID, ContainerID, ContainmentName, TreeConflict, ContentsHash, ContentsConflicts";

        public static SqliteConnection Open(string filePath, bool create)
        {
            // Rejected before connecting, because SQLite would otherwise create an empty database
            // at the path.
            if (!create && !File.Exists(filePath))
                throw new StorageException("File " + filePath + " does not exist.");
            // A new project file replaces whatever file was there.
            if (create && File.Exists(filePath))
                File.Delete(filePath);
            var connection = new SqliteConnection("Data Source=" + filePath + ";Version=3;");
            try
            {
                connection.Open();
                // SQLite reports a file that is not a database only on its first query, so this
                // cheap read of sqlite_master turns such a file into a SqliteException here.
                if (create)
                    CreateSchema(connection);
                else
                    Execute(connection, null, "SELECT count(*) FROM sqlite_master;");
            }
            catch (SqliteException e)
            {
                // The connection is disposed here since the caller never receives it.
                connection.Dispose();
                throw new StorageFormatException("File " + filePath + " is not a project file.", e);
            }
            return connection;
        }

        private static void CreateSchema(SqliteConnection connection)
        {
            Execute(connection, null, "CREATE TABLE _MetaData (_ProductVersion TEXT, _BuildVersion TEXT, _SchemaHash TEXT);");
            // UnitID is the primary key, so a second INSERT with the same ID fails; WriteUnit
            // checks for the row first.
            Execute(connection, null, "CREATE TABLE Unit (UnitID TEXT PRIMARY KEY, ContainerID TEXT, ContainmentName TEXT, " +
                                      "TreeConflict INTEGER, ContentsHash TEXT, ContentsConflicts TEXT, Contents TEXT);");
            // Serves ReadChildren's lookups by ContainerID.
            Execute(connection, null, "CREATE INDEX Unit_Container ON Unit (ContainerID);");
        }

        public static int Execute(SqliteConnection connection, SqliteTransaction transaction, string sql, params object[] args)
        {
            using (var command = CreateCommand(connection, transaction, sql, args))
                return command.ExecuteNonQuery();
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, SqliteTransaction transaction, string sql, object[] args)
        {
            var command = new SqliteCommand(sql, connection, transaction);
            // Argument i binds to @pi, so SQL text names parameters by position; null is sent as
            // DBNull so it is stored as SQL NULL.
            for (int i = 0; i < args.Length; i++)
                command.Parameters.Add(new SqliteParameter("@p" + i, args[i] ?? DBNull.Value));
            return command;
        }

        public static void WriteMetadata(SqliteConnection connection, SqliteTransaction transaction, string productVersion, string buildVersion, string schemaHash)
        {
            // Cleared first so the table holds a single row, the one ReadMetadata reads.
            Execute(connection, transaction, "DELETE FROM _MetaData;");
            Execute(connection, transaction, "INSERT INTO _MetaData (_ProductVersion, _BuildVersion, _SchemaHash) VALUES (@p0, @p1, @p2);",
                productVersion, buildVersion, schemaHash);
        }

        /// <summary>
        /// Product version, build version and schema hash of the file.
        /// </summary>
        public static string[] ReadMetadata(SqliteConnection connection)
        {
            try
            {
                using (var command = CreateCommand(connection, null, "SELECT _ProductVersion, _BuildVersion, _SchemaHash FROM _MetaData;", new object[0]))
                using (var reader = command.ExecuteReader())
                {
                    // Only the first row is read; an empty table counts as a metadata error.
                    if (!reader.Read())
                        throw new StorageMetadataException("The _MetaData table is empty.");
                    return new[] { GetString(reader, 0), GetString(reader, 1), GetString(reader, 2) };
                }
            }
            catch (SqliteException e)
            {
                // Any SQLite error here, such as a missing table or column, is reported as a
                // metadata error.
                throw new StorageMetadataException("The _MetaData table is missing or of the wrong form: " + e.Message);
            }
        }

        public static bool UnitExists(SqliteConnection connection, SqliteTransaction transaction, Guid unitID)
        {
            using (var command = CreateCommand(connection, transaction, "SELECT count(*) FROM Unit WHERE UnitID = @p0;", new object[] { Key(unitID) }))
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// Writes the unit's row: an existing row is updated in place (so the order of the rows
        /// stays the order the units were first written in), a new one is added.
        /// </summary>
        public static void WriteUnit(SqliteConnection connection, SqliteTransaction transaction, MprUnit unit)
        {
            // Null contents mean the unit was read without them: the given hash is stored as it
            // is, and the coalesce in the UPDATE leaves the old Contents column untouched.
            string contents = unit.Contents == null ? null : Serialize(unit.Contents);
            // The hash is taken from the very JSON written, so it matches the contents ReadUnits
            // will return.
            string hash = contents == null ? unit.ContentsHash : Hash(contents);
            string conflicts = SerializeConflicts(unit.ContentsConflicts);
            // The order of these values matches @p0 to @p6 in both statements; TreeConflict is
            // stored as its integer value.
            var args = new object[] { Key(unit.UnitID), Key(unit.ContainerID), unit.ContainmentName, (int)unit.TreeConflict, hash, conflicts, contents };
            if (UnitExists(connection, transaction, unit.UnitID))
                Execute(connection, transaction, "UPDATE Unit SET ContainerID = @p1, ContainmentName = @p2, TreeConflict = @p3, ContentsHash = @p4, " +
                                                 "ContentsConflicts = @p5, Contents = coalesce(@p6, Contents) WHERE UnitID = @p0;", args);
            else
                Execute(connection, transaction, "INSERT INTO Unit (UnitID, ContainerID, ContainmentName, TreeConflict, ContentsHash, ContentsConflicts, Contents) " +
                                                 "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6);", args);
        }

        public static void DeleteUnit(SqliteConnection connection, SqliteTransaction transaction, Guid unitID)
        {
            Execute(connection, transaction, "DELETE FROM Unit WHERE UnitID = @p0;", Key(unitID));
        }

        public static List<MprUnit> ReadAllUnits(SqliteConnection connection, SqliteTransaction transaction, bool withContents)
        {
            return ReadUnits(connection, transaction, withContents, "", new object[0]);
        }

        public static MprUnit ReadUnit(SqliteConnection connection, SqliteTransaction transaction, Guid unitID, bool withContents)
        {
            // UnitID is the primary key, so at most one row comes back; FirstOrDefault gives null
            // when none matches.
            return ReadUnits(connection, transaction, withContents, " WHERE UnitID = @p0", new object[] { Key(unitID) }).FirstOrDefault();
        }

        public static List<MprUnit> ReadChildren(SqliteConnection connection, SqliteTransaction transaction, Guid containerID, bool withContents)
        {
            // The project row names itself as its container; it is no child of itself.
            return ReadUnits(connection, transaction, withContents, " WHERE ContainerID = @p0 AND UnitID <> @p0", new object[] { Key(containerID) });
        }

        private static List<MprUnit> ReadUnits(SqliteConnection connection, SqliteTransaction transaction, bool withContents, string where, object[] args)
        {
            // ORDER BY rowid returns rows in the order they were first inserted, which WriteUnit
            // keeps by updating rows in place.
            var sql = "SELECT " + UnitColumns + (withContents ? ", Contents" : "") + " FROM Unit" + where + " ORDER BY rowid;";
            var result = new List<MprUnit>();
            using (var command = CreateCommand(connection, transaction, sql, args))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Column 6 exists only when withContents added Contents to the SELECT.
                    var contents = withContents ? GetString(reader, 6) : null;
                    // Columns 0 and 1 parse as GUIDs in the form Key wrote; arguments follow
                    // MprUnit's constructor order, so the hash (column 4) comes before
                    // TreeConflict (column 3).
                    result.Add(new MprUnit(
                        new Guid(reader.GetString(0)),
                        new Guid(reader.GetString(1)),
                        GetString(reader, 2),
                        GetString(reader, 4),
                        contents == null ? null : Deserialize(contents),
                        (TreeConflictType)Convert.ToInt32(reader.GetValue(3)),
                        DeserializeConflicts(GetString(reader, 5))));
                }
            }
            return result;
        }

        private static string GetString(IDataRecord reader, int index)
        {
            // Any stored value is turned into text, and SQL NULL becomes null.
            return reader.IsDBNull(index) ? null : reader.GetValue(index).ToString();
        }

        private static string Key(Guid id)
        {
            // The "D" form (hyphenated, no braces) is the one text form used for every ID column,
            // so lookups compare equal strings.
            return id.ToString("D");
        }

        public static string Hash(string contents)
        {
            // Base64 of the 20-byte SHA-1 digest of the UTF-8 JSON; identical contents give
            // identical hashes, so comparing hashes detects changed units.
            using (var sha1 = SHA1.Create())
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(contents)));
        }

        #region JSON form

        public static string Serialize(MprObject obj)
        {
            // Formatting.None writes one line without whitespace, so the same tree yields the same
            // text and therefore the same hash.
            return ToJson(obj).ToString(Formatting.None);
        }

        public static MprObject Deserialize(string json)
        {
            try
            {
                // DateParseHandling.None keeps date-like strings as plain strings, so they come
                // back exactly as written instead of as date tokens that ValueFromJson would turn
                // into reformatted text.
                return FromJson(JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
            }
            catch (JsonException e)
            {
                throw new StorageException("Unit contents are not valid: " + e.Message, e);
            }
        }

        private static JObject ToJson(MprObject obj)
        {
            var result = new JObject();
            // Written before the properties, so each object's JSON starts with its identity.
            result[IdKey] = obj.ID.ToString("D");
            result[TypeKey] = obj.Type;
            // Assigning by name means that a repeated property name keeps only its last value.
            foreach (var property in obj.Properties)
                result[property.Name] = ValueToJson(property.Value);
            return result;
        }

        private static JToken ValueToJson(object value)
        {
            if (value == null)
                return JValue.CreateNull();
            var mprObject = value as MprObject;
            if (mprObject != null)
                return ToJson(mprObject);
            // Tested after MprObject; lists of objects and of primitives both become arrays,
            // converted item by item.
            if (value is IList)
                return new JArray(((IList)value).Cast<object>().Select(ValueToJson));
            // Anything else goes in as a JSON value, such as a string, long, double or bool.
            return new JValue(value);
        }

        private static MprObject FromJson(JObject json)
        {
            var result = new MprObject(new Guid((string)json[IdKey]), (string)json[TypeKey]);
            foreach (var member in json.Properties())
            {
                if (member.Name == IdKey || member.Name == TypeKey)
                    continue;
                var value = ValueFromJson(member.Value);
                var list = value as List<object>;
                bool isList = list != null;
                // A list counts as primitive unless it holds at least one MprObject, so an empty
                // list is primitive: [] gives isList true and isPrimitive true, while [{...}]
                // gives isPrimitive false.
                bool isPrimitive = isList ? !list.Any(v => v is MprObject) : !(value is MprObject);
                // Object lists are retyped so callers get a List<MprObject> rather than a
                // List<object>.
                if (isList && !isPrimitive)
                    value = list.Cast<MprObject>().ToList();
                result.Properties.Add(new MprProperty(member.Name, value, isList, isPrimitive));
            }
            return result;
        }

        private static object ValueFromJson(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return FromJson((JObject)token);
                case JTokenType.Array:
                    // Arrays become List<object>, item by item, which is the exact type FromJson
                    // checks for.
                    return token.Select(ValueFromJson).ToList();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Integer:
                    // Every JSON integer comes back as long and every float as double, whatever
                    // numeric type was written; an int 3 reads back as 3L.
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                default:
                    // Strings and any other token type are read as text.
                    return (string)token;
            }
        }

        private static string SerializeConflicts(List<ContentsConflictItem> conflicts)
        {
            // An empty list is stored as NULL, which DeserializeConflicts turns back into an empty
            // list.
            if (conflicts == null || conflicts.Count == 0)
                return null;
            // Modifications are written by enum name, such as "Modified", which Enum.Parse reads
            // back.
            return new JArray(conflicts.Select(c => new JObject(
                new JProperty("ID", c.ID.ToString("D")),
                new JProperty("Head", c.HeadModification.ToString()),
                new JProperty("Mine", c.MineModification.ToString())))).ToString(Formatting.None);
        }

        private static List<ContentsConflictItem> DeserializeConflicts(string json)
        {
            if (string.IsNullOrEmpty(json))
                return new List<ContentsConflictItem>();
            // Enum.Parse throws on a name that ModificationType does not have.
            return JArray.Parse(json).Select(c => new ContentsConflictItem(
                new Guid((string)c["ID"]),
                (ModificationType)Enum.Parse(typeof(ModificationType), (string)c["Head"]),
                (ModificationType)Enum.Parse(typeof(ModificationType), (string)c["Mine"]))).ToList();
        }

        #endregion
    }
}

/*
 * Holds the settings of one server configuration (runtime and admin ports, JVM options and
 * database connection details), each in an UndoAware wrapper owned by this object, plus two
 * undo-aware lists of custom settings and constant values. The public properties only forward to
 * those wrappers. Their ModelProperty attributes carry names that in several cases differ from the
 * C# property names. Check validates database completeness and duplicate entries, and
 * CollectUsages passes the usage search on to the constant values.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    [UINameAttribute("Configuration")]
    [FocusObject]
    [ModelClassAttribute("Settings", "ServerConfiguration")]
    public class ServerConfiguration : DocumentObject<IProjectSettings>, IServerConfiguration
    {
        /// <summary>
        /// One shared name configuration for database names that permits reserved words, exposed
        /// through DatabaseNameConfig.
        /// </summary>
        private static readonly NameConfig databaseNameConfig = NameConfig.AllowReservedWordsConfig;

        /// <summary>
        /// Each wrapper is created with this object as its owner, so every setter goes through
        /// UndoAware instead of a plain field.
        /// </summary>
        private readonly UndoAware<string> _name;
        private readonly UndoAware<string> _applicationRootUrl;
        private readonly UndoAware<int> _runtimePortNumber;
        private readonly UndoAware<int> _adminPortNumber;
        private readonly UndoAware<bool> _runtimePortOnlyLocal;
        private readonly UndoAware<bool> _adminPortOnlyLocal;
        private readonly UndoAware<int> _maxJavaHeapSize;
        private readonly UndoAware<bool> _emulateCloudSecurity;
        private readonly UndoAware<string> _extraJvmParameters;
        private readonly UndoAware<DatabaseType> _databaseType;
        private readonly UndoAware<string> _databaseUrl;
        private readonly UndoAware<string> _databaseName;
        private readonly UndoAware<bool> _databaseUseIntegratedSecurity;
        private readonly UndoAware<string> _databaseUserName;
        private readonly UndoAware<string> _databasePassword;
        private readonly UndoAwareList<CustomSetting> customSettings;
        private readonly UndoAwareList<ConstantValue> constantValues;

        /// <summary>
        /// The defaults form a configuration Check accepts: HSQLDB with database name "default"
        /// needs neither a URL nor credentials, and the runtime port 8080 matches the port in the
        /// root URL.
        /// </summary>
        public ServerConfiguration(IProjectSettings container, string name)
            : base(container)
        {
            _name = new UndoAware<string>(this, name);
            _applicationRootUrl = new UndoAware<string>(this, "http://localhost:8080/");
            _runtimePortNumber = new UndoAware<int>(this, 8080);
            _adminPortNumber = new UndoAware<int>(this, 8090);
            _runtimePortOnlyLocal = new UndoAware<bool>(this, true);
            _adminPortOnlyLocal = new UndoAware<bool>(this, true);
            _extraJvmParameters = new UndoAware<string>(this, "");
            _maxJavaHeapSize = new UndoAware<int>(this, 0);
            _emulateCloudSecurity = new UndoAware<bool>(this, false);
            _databaseType = new UndoAware<DatabaseType>(this, DatabaseType.Hsqldb);
            _databaseUrl = new UndoAware<string>(this, "");
            _databaseName = new UndoAware<string>(this, "default");
            _databaseUseIntegratedSecurity = new UndoAware<bool>(this, false);
            _databaseUserName = new UndoAware<string>(this, "");
            _databasePassword = new UndoAware<string>(this, "");
            customSettings = new UndoAwareList<CustomSetting>(this);
            constantValues = new UndoAwareList<ConstantValue>(this);
        }

        [ModelPropertyAttribute("Name", RetentionType.Retained)]
        public String Name
        {
            get { return _name.Value; }
            set { _name.Value = value; }
        }

        [ModelPropertyAttribute("ApplicationRootUrl", RetentionType.Retained)]
        public string ApplicationRootUrl
        {
            get { return _applicationRootUrl.Value; }
            set { _applicationRootUrl.Value = value; }
        }

        /// <summary>
        /// The attribute name OpenHttpPort differs from the property name, so renaming one does not
        /// rename the other; the same holds for the three port attributes below.
        /// </summary>
        [ModelPropertyAttribute("OpenHttpPort", RetentionType.Retained)]
        public Boolean RuntimePortOnlyLocal
        {
            get { return _runtimePortOnlyLocal.Value; }
            set { _runtimePortOnlyLocal.Value = value; }
        }

        [ModelPropertyAttribute("OpenAdminPort", RetentionType.Retained)]
        public Boolean AdminPortOnlyLocal
        {
            get { return _adminPortOnlyLocal.Value; }
            set { _adminPortOnlyLocal.Value = value; }
        }

        [ModelPropertyAttribute("HttpPortNumber", RetentionType.Retained)]
        public Int32 RuntimePortNumber
        {
            get { return _runtimePortNumber.Value; }
            set { _runtimePortNumber.Value = value; }
        }

        [ModelPropertyAttribute("ServerPortNumber", RetentionType.Retained)]
        public Int32 AdminPortNumber
        {
            get { return _adminPortNumber.Value; }
            set { _adminPortNumber.Value = value; }
        }

        [ModelPropertyAttribute("MaxJavaHeapSize", RetentionType.Retained)]
        public int MaxJavaHeapSize
        {
            get { return _maxJavaHeapSize.Value; }
            set { _maxJavaHeapSize.Value = value; }
        }

        [ModelPropertyAttribute("EmulateCloudSecurity", RetentionType.Retained)]
        public bool EmulateCloudSecurity
        {
            get { return _emulateCloudSecurity.Value; }
            set { _emulateCloudSecurity.Value = value; }
        }

        [ModelPropertyAttribute("ExtraJvmParameters", RetentionType.Retained)]
        public string ExtraJvmParameters
        {
            get { return _extraJvmParameters.Value; }
            set { _extraJvmParameters.Value = value; }
        }

        [ModelPropertyAttribute("DatabaseType", RetentionType.Retained)]
        public DatabaseType DatabaseType
        {
            get { return _databaseType.Value; }
            set { _databaseType.Value = value; }
        }

        [ModelPropertyAttribute("DatabaseUrl", RetentionType.Retained)]
        public string DatabaseUrl
        {
            get { return _databaseUrl.Value; }
            set { _databaseUrl.Value = value; }
        }

        [ModelPropertyAttribute("DatabaseName", RetentionType.Retained)]
        public string DatabaseName
        {
            get { return _databaseName.Value; }
            set { _databaseName.Value = value; }
        }

        public static NameConfig DatabaseNameConfig { get { return databaseNameConfig; } }

        [ModelPropertyAttribute("DatabaseUseIntegratedSecurity", RetentionType.Retained)]
        public bool DatabaseUseIntegratedSecurity
        {
            get { return _databaseUseIntegratedSecurity.Value; }
            set { _databaseUseIntegratedSecurity.Value = value; }
        }

        [ModelPropertyAttribute("DatabaseUserName", RetentionType.Retained)]
        public string DatabaseUserName
        {
            get { return _databaseUserName.Value; }
            set { _databaseUserName.Value = value; }
        }

        [ModelPropertyAttribute("DatabasePassword", RetentionType.Retained)]
        public string DatabasePassword
        {
            get { return _databasePassword.Value; }
            set { _databasePassword.Value = value; }
        }

        /// <summary>
        /// Delegates to the public constructor with an empty name; UsedImplicitly marks it as used
        /// without a direct call in code.
        /// </summary>
        [UsedImplicitly]
        private ServerConfiguration(ProjectSettings container)
            : this(container, "")
        {
        }

        /// <summary>
        /// Only a getter: the list object is fixed for the life of this configuration while its
        /// contents change through it.
        /// </summary>
        [ModelPropertyAttribute("CustomSettings", RetentionType.Retained, Mergeable = true)]
        public UndoAwareList<CustomSetting> CustomSettings
        {
            get { return customSettings; }
        }

        [ModelPropertyAttribute("ConstantValues", RetentionType.Retained, Mergeable = true)]
        public UndoAwareList<ConstantValue> ConstantValues
        {
            get { return constantValues; }
        }

        /// <summary>
        /// Only constant values report usages; custom settings are not searched.
        /// </summary>
        public void CollectUsages(Usages usages)
        {
            foreach (ConstantValue value in constantValues)
            {
                value.CollectUsages(usages);
            }
        }

        /// <summary>
        /// Adds one error per failed rule to problems and keeps going, so a single call can report
        /// several errors.
        /// </summary>
        public void Check(Problems problems)
        {
            // && binds tighter than ||, so the three clauses are: a blank name unless Oracle, a
            // blank URL unless HSQLDB, and, for non-HSQLDB without integrated security, a blank
            // user name or password. Example: HSQLDB with name "default" and empty URL and
            // credentials passes; Oracle with an empty name, a URL and a user name but a blank
            // password fails on the third clause.
            if (DatabaseName.Trim() == "" && this.DatabaseType != DatabaseType.Oracle ||
                (DatabaseUrl.Trim() == "" && this.DatabaseType != DatabaseType.Hsqldb) ||
                (this.DatabaseType != DatabaseType.Hsqldb && !DatabaseUseIntegratedSecurity &&
                 (DatabaseUserName.Trim() == "" || DatabasePassword.Trim() == "")))
            {
                // A single generic error covers all three clauses, placed at this configuration
                // rather than at a specific field.
                problems.AddError("Database settings are not complete.").At(this);
            }

            // Reports each constant identifier that Duplicates yields for the list, keyed by
            // ConstantId.
            foreach (ConstantIdentifier id in constantValues.Duplicates(v => v.ConstantId))
            {
                problems.AddError("Duplicate value for constant '{0}'.", id).At(this);
            }
            // Each constant value then checks itself, whether or not it was a duplicate.
            foreach (ConstantValue constantValue in constantValues)
            {
                constantValue.Check(problems);
            }

            // Custom settings are checked only for repeated names; their values are not validated
            // here.
            foreach (string name in customSettings.Duplicates(v => v.Name))
            {
                problems.AddError("Duplicate custom server setting '{0}'.", name).At(this);
            }
        }
    }
}

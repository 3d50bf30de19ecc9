/*
 * Holds the modeler's user settings and per-project state, stored as JSON through Json.NET.
 * SaveToJson stamps the serialization version and serializes the object, including the private
 * fields tagged JsonProperty. LoadFromJson populates an existing instance and then adjusts the
 * comparison arguments and the JDK path. Per-project settings live in a dictionary keyed by
 * project file path: plain getters read it without creating entries and return defaults, while
 * setters, AddRecentProject and the breakpoint and plugin getters create an entry on demand.
 * Recent-project changes also refresh the main form's list, so those calls need
 * ModelerGui.Instance and its main form to exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Main
{
    /// <summary>
    /// Per-project state stored under a project file path; every member starts non-null, so a new
    /// entry can be read and appended to without null checks.
    /// </summary>
    public class ModelerProjectSettings
    {
        public ModelerProjectSettings()
        {
            ActiveConfigurationID = "";
            CurrentLanguageCode = "";
            SessionActiveDocumentID = "";
            SessionDocumentIDs = new List<string>();
            Breakpoints = new List<Breakpoint>();
            PluginSettings = new Dictionary<string, string>();
        }

        public string ActiveConfigurationID { get; set; }
        public string CurrentLanguageCode { get; set; }
        public string SessionActiveDocumentID { get; set; }
        public List<string> SessionDocumentIDs { get; set; }
        public List<Breakpoint> Breakpoints { get; private set; }
        public Dictionary<string, string> PluginSettings { get; private set; }
    }

    public class ModelerSettings
    {
        private const string defaultFileComparisonArgs = "/base:\"{0}\" /mine:\"{1}\"";
        public event Action AutoCheckDelayChanged;

        /// <summary>
        /// Cap for recentProjects; AddRecentProject trims anything past this count.
        /// </summary>
        private const int MAX_RECENT_PROJECTS = 20;

        private int autoCheckDelay;
        /// <summary>
        /// Zero on a fresh instance; SaveToJson writes 1, and LoadFromJson treats a value below 1
        /// as a sign that JdkLocation must be searched again.
        /// </summary>
        [JsonProperty("SerializationVersion")]
        private int serializationVersion;

        /// <summary>
        /// Keys are project file paths compared case-insensitively, so paths that differ only in
        /// case share one entry.
        /// </summary>
        [JsonProperty("ProjectSpecificSettings")]
        private readonly Dictionary<string, ModelerProjectSettings> projectSpecificSettings;
        [JsonProperty("RecentProjects")]
        private readonly List<string> recentProjects;

        public int AutoCheckDelay
        {
            get { return autoCheckDelay; }
            // Raised on every assignment, including one with an unchanged value; nothing is raised
            // when there are no subscribers.
            set { autoCheckDelay = value; if (AutoCheckDelayChanged != null) AutoCheckDelayChanged(); }
        }

        public string DefaultProjectsDirectory { get; set; }

        public string DockLayout { get; set; }

        public string RuntimeSourceDir { get; set; }

        public bool IntegralClose { get; set; }

        public bool DefaultAutoFill { get; set; }

        public string JdkLocation { get; set; }

        public bool EnableFastDeploy { get; set; }

        public bool KeepActiveDocumentSelected { get; set; }

        public bool LimitToCurrentTab { get; set; }

        public Point MainFormLocation { get; set; }

        public bool MainFormMaximized { get; set; }

        public Size MainFormSize { get; set; }

        public string MxIDUserName { get; set; }

        public string EncryptedPassword { get; set;  }

        public bool MxIDRememberPassword { get; set; }

        public string ProxyUserName { get; set; }

        public string ProxyPassword { get; set; }

        [JsonProperty("RecentCommitMessages")]
        public IList<string> RecentCommitMessages { get; private set; }

        public bool ShowErrors { get; set; }

        public bool ShowGettingStartedTab { get; set; }

        public bool ShowWarnings { get; set; }

        public bool ShowCompletedStories { get; set; }

        public bool UseLegacyDomainModelNotation { get; set; }

        public string FileComparisonExe { get; set; }

        public string FileComparisonArgs { get; set; }

        public bool ShowDatabaseLogs { get; set; }

        public bool NewProjectsLocal { get; set; }

        public bool ShowHiddenModules { get; set; }

        public bool OverrideDtapEnvironment { get; set; }

        public DtapEnvironment DtapEnvironment { get; set; }

        public bool Impersonate { get; set; }

        public string ImpersonateVersion { get; set; }

        public bool StartInDevMode { get; set; }

        public bool DisableCloudSecurity { get; set; }

        public string LastSelectedAppId { get; set; }

        internal ModelerSettings()
        {
            // These defaults hold until LoadFromJson overwrites the members present in the JSON;
            // members absent from it keep these values.
            autoCheckDelay = 50;
            DefaultProjectsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DockLayout = "";
            RuntimeSourceDir = "";
            DefaultAutoFill =  true;
            IntegralClose = true;
            // Searches the disk at construction time, so every new instance performs directory
            // lookups.
            JdkLocation = FindDefaultJdkLocation();
            KeepActiveDocumentSelected = true;
            LimitToCurrentTab = false;
            MainFormLocation = new Point(100, 100);
            MainFormMaximized = false;
            MainFormSize = new Size(1100, 700);
            MxIDUserName = "";
            EncryptedPassword = "";
            MxIDRememberPassword = false;
            // Built with the case-insensitive comparer here; because the field is readonly,
            // Json.NET fills this existing dictionary instead of replacing it, so the comparer
            // survives loading.
            projectSpecificSettings = new Dictionary<string, ModelerProjectSettings>(StringComparer.InvariantCultureIgnoreCase);
            ProxyUserName = "";
            ProxyPassword = "";
            recentProjects = new List<string>();
            ShowErrors = true;
            ShowGettingStartedTab = true;
            ShowCompletedStories = false;
            ShowWarnings = true;
            UseLegacyDomainModelNotation = false;
            FileComparisonExe = @"C:\Program Files\TortoiseSVN\bin\TortoiseMerge.exe";
            // The quotes around {0} and {1} keep a substituted path that contains spaces as a
            // single argument.
            FileComparisonArgs = defaultFileComparisonArgs;
            RecentCommitMessages = new List<string>();
            ShowDatabaseLogs = true;
            NewProjectsLocal = true;
            ShowHiddenModules = false;
            OverrideDtapEnvironment = false;
            DtapEnvironment = DtapEnvironment.P;
            Impersonate = false;
            ImpersonateVersion = "";
            StartInDevMode = false;
            DisableCloudSecurity = false;
        }

        internal string SaveToJson()
        {
            // Always written as 1, so the next load skips the JDK re-detection.
            serializationVersion = 1;
            return JsonConvert.SerializeObject(this);
        }

        internal void LoadFromJson(string json)
        {
            // Populates this instance in place: members missing from the JSON keep their current
            // values.
            JsonConvert.PopulateObject(json, this);

            // A stored argument pattern equal to this unquoted form is replaced by the quoted
            // default; any other custom value is kept.
            if (FileComparisonArgs == "/base:{0} /mine:{1}")
                FileComparisonArgs = defaultFileComparisonArgs;
            // When the JSON has no version field and the instance is fresh, the value stays 0, so
            // the stored JdkLocation is replaced by a new search.
            if (serializationVersion < 1)
                JdkLocation = FindDefaultJdkLocation();
        }

        private static string FindDefaultJdkLocation()
        {
            try
            {
                string programFilesDir64 = Environment.GetEnvironmentVariable("ProgramW6432");
                string programFilesDir32 = Environment.GetEnvironmentVariable("ProgramFiles");
                // Tries the 64-bit Program Files, then the ProgramFiles variable, then the JVM
                // folder, and ends with "" when none yields a path; any exception during the
                // search also gives "".
                return FindJdkLocation(programFilesDir64)
                    ?? FindJdkLocation(programFilesDir32)
                    ?? FindLinuxJdkLocation()
                    ?? "";
            }
            catch
            {
                return "";
            }
        }

        private static string FindJdkLocation(string programFilesDir)
        {
            // A missing environment variable arrives as null and skips this root.
            if (string.IsNullOrEmpty(programFilesDir))
                return null;
            string javaDir = Path.Combine(programFilesDir, "Java");
            if (!Directory.Exists(javaDir))
                return null;
            var subDirs = Directory.GetDirectories(javaDir, "jdk1.7*");
            // Directory.GetDirectories returns full paths, and the descending string sort picks
            // the greatest name, for example jdk1.7.0_80 before jdk1.7.0_21; FirstOrDefault gives
            // null when nothing matches, which lets the caller try the next root.
            return subDirs.OrderByDescending(f => f).FirstOrDefault();
        }

        /// <summary>
        /// Outside Windows the JDKs are folders under /usr/lib/jvm; Debian names a JDK 1.7 folder
        /// java-7-*.
        /// </summary>
        private static string FindLinuxJdkLocation()
        {
            const string jvmDir = "/usr/lib/jvm";
            if (Path.DirectorySeparatorChar == '\\' || !Directory.Exists(jvmDir))
                return null;
            // Returns the full path of the greatest-sorting match, or null when none exists.
            return Directory.GetDirectories(jvmDir, "java-7*").OrderByDescending(f => f).FirstOrDefault();
        }

        /// <summary>
        /// Lists projects whose settings entry points to an existing file and drops entries whose
        /// file is gone, so this call also shrinks what the next SaveToJson writes.
        /// </summary>
        public List<ProjectInfo> GetExistingProjects()
        {
            List<ProjectInfo> result = new List<ProjectInfo>();
            List<string> missing = new List<string>();
            foreach (string projectPath in projectSpecificSettings.Keys)
            {
                if (!File.Exists(projectPath))
                    missing.Add(projectPath);
                else
                    result.Add(new ProjectInfo(projectPath));
            }
            // Removal waits until after the loop because changing a Dictionary while enumerating
            // its Keys throws InvalidOperationException.
            missing.ForEach(p => projectSpecificSettings.Remove(p));
            return result;
        }

        internal ReadOnlyList<string> GetRecentProjects()
        {
            return recentProjects.ReadOnly();
        }

        internal void AddRecentProject(string projectFilePath)
        {
            // Creates the settings entry as well, so the project shows up in GetExistingProjects
            // while its file exists.
            GetOrCreateProjectSettings(projectFilePath);

            // Removing before inserting moves an existing path to the front instead of duplicating
            // it. Example: with 20 entries and a new path, the list reaches 21, and the entry at
            // index 20, the oldest, is dropped.
            recentProjects.Remove(projectFilePath);
            recentProjects.Insert(0, projectFilePath);
            while (recentProjects.Count > MAX_RECENT_PROJECTS)
                recentProjects.RemoveAt(MAX_RECENT_PROJECTS);

            // Requires the main form to exist; the same holds for RemoveRecentProject and
            // ClearRecentProjects.
            ModelerGui.Instance.MainForm.UpdateRecentProjects();
        }

        internal void RemoveRecentProject(string projectFilePath)
        {
            // Removes only the list entry; the project's settings entry stays.
            recentProjects.Remove(projectFilePath);
            ModelerGui.Instance.MainForm.UpdateRecentProjects();
        }

        internal void ClearRecentProjects()
        {
            recentProjects.Clear();
            ModelerGui.Instance.MainForm.UpdateRecentProjects();
        }

        private ModelerProjectSettings GetOrCreateProjectSettings(string projectFilePath)
        {
            // A null path yields a detached object, so values written to it are not stored and a
            // later read sees defaults.
            if (projectFilePath != null)
                return projectSpecificSettings.GetOrCreate(projectFilePath, () => new ModelerProjectSettings());
            return new ModelerProjectSettings();
        }

        private ModelerProjectSettings GetProjectSettings(string projectFilePath)
        {
            // Unlike GetOrCreateProjectSettings, this never adds an entry, so querying an unknown
            // project leaves the settings unchanged.
            if (projectFilePath != null)
                return projectSpecificSettings.GetOrDefault(projectFilePath, null);
            return null;
        }

        /// <summary>
        /// Gives an empty list and "" for an unknown or null project path; otherwise it wraps the
        /// stored ID list as read-only.
        /// </summary>
        public ReadOnlyList<string> GetSession(string projectFilePath, out string activeDocumentID)
        {
            List<string> documentIDs = new List<string>();
            activeDocumentID = "";
            ModelerProjectSettings s = GetProjectSettings(projectFilePath);
            if (s != null)
            {
                documentIDs = s.SessionDocumentIDs;
                activeDocumentID = s.SessionActiveDocumentID;
            }
            return documentIDs.ReadOnly();
        }

        public void SetSession(string projectFilePath, IEnumerable<string> documentIDs, string activeDocumentID)
        {
            var s = GetOrCreateProjectSettings(projectFilePath);
            // ToList stores a new list, so later changes to the passed sequence do not affect the
            // saved session.
            s.SessionDocumentIDs = documentIDs.ToList();
            s.SessionActiveDocumentID = activeDocumentID;
        }

        public string GetCurrentLanguageCode(string projectFilePath)
        {
            var s = GetProjectSettings(projectFilePath);
            return s != null ? s.CurrentLanguageCode : "";
        }

        public void SetCurrentLanguageCode(string projectFilePath, string currentLanguageCode)
        {
            var s = GetOrCreateProjectSettings(projectFilePath);
            s.CurrentLanguageCode = currentLanguageCode;
        }

        /// <summary>
        /// Returns the stored list itself, so callers add and remove breakpoints on it directly and
        /// the changes are saved with the settings; for a null path the list is detached and
        /// changes are lost.
        /// </summary>
        public List<Breakpoint> GetBreakpoints(string projectFilePath)
        {
            var s = GetOrCreateProjectSettings(projectFilePath);
            return s.Breakpoints;
        }

        public string GetActiveConfigurationID(string projectFilePath)
        {
            var s = GetProjectSettings(projectFilePath);
            return s != null ? s.ActiveConfigurationID : "";
        }

        public void SetActiveConfigurationID(string projectFilePath, string activeConfigurationID)
        {
            var s = GetOrCreateProjectSettings(projectFilePath);
            s.ActiveConfigurationID = activeConfigurationID;
        }

        /// <summary>
        /// Same in-place contract as GetBreakpoints: the returned dictionary is the stored one, and
        /// a null path gives a detached one.
        /// </summary>
        public Dictionary<string, string> GetProjectSpecificPluginSettings(string projectFilePath)
        {
            var settings = GetOrCreateProjectSettings(projectFilePath);
            return settings.PluginSettings;
        }
    }
}

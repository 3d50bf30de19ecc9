/*
 * Wraps SharpSvn for the modeler: it writes a private Subversion config directory with proxy
 * settings, builds clients that answer credential prompts, and offers working-copy and repository
 * operations such as status, ignore, move, delete, revert, checkout, export, import, branch, tag
 * and log. Nearly every operation runs through ClientDo, which builds a fresh client with
 * CreateClient and disposes it when the delegate returns, so the per-client firstTime flag lasts
 * for one operation only. The static externalCredentials dictionary outlives clients and keeps
 * logins typed for external servers, keyed by realm URI. Proxy settings written by Init reach only
 * clients that load the config directory afterwards. Many SvnException failures become Result
 * values through HandleSvnException, while others become dialogs or false returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using NLog;
using SharpSvn;
using SharpSvn.Security;
using SharpSvn.UI;

namespace Zenranix.Modeler.VersionControl
{
    public static class SvnUtil
    {
        /// <summary>
        /// Created on first use, so the class logger is only resolved when HandleSvnException logs
        /// an error.
        /// </summary>
        private static readonly Lazy<Logger> logger;
        /// <summary>
        /// In-memory cache of logins typed into the external login dialog, keyed by realm URI.
        /// Entries are added or overwritten after each accepted dialog and are never removed in
        /// this class.
        /// </summary>
        private static readonly IDictionary<Uri, NetworkCredential> externalCredentials;

        static SvnUtil()
        {
            logger = new Lazy<Logger>(LogManager.GetCurrentClassLogger);

            externalCredentials = new Dictionary<Uri, NetworkCredential>();

            // Runs once, in the static constructor, before any client in this class exists, and
            // adds the modeler name and version to the client name Subversion reports.
            SvnClient.AddClientName("ZenranixBusinessModeler", ModelerVersion.GetVersion());
        }

        /// <summary>
        /// Prepares the private config directory and then rewrites its servers file so that it
        /// holds only a [global] section, plus proxy keys when a proxy applies to svnUri.
        /// </summary>
        public static void Init(Uri svnUri, bool usedProxyServerAuthentication, string proxyUserName, string proxyPassword)
        {
            var dir = GetSvnConfigDir();
            var serversFile = Path.Combine(dir, "servers");
            // LoadConfiguration with the second argument true creates the default config files
            // when the directory has no servers file yet.
            if (!File.Exists(serversFile)) {
                var client = new SvnClient();
                client.LoadConfiguration(dir, true);
            }

            // The system proxy returns the URI itself when no proxy applies, so an equal host
            // means a direct connection and no proxy keys are written. With a proxy at host P port
            // 8080, the file gets "http-proxy-host = P" and "http-proxy-port = 8080".
            var proxyDetails = WebRequest.DefaultWebProxy.GetProxy(svnUri);
            List<string> serversLines = new List<string> { "[global]" };
            if (proxyDetails.Host != svnUri.Host) {
                serversLines.Add("http-proxy-host = " + proxyDetails.Host);
                serversLines.Add("http-proxy-port = " + proxyDetails.Port);

                // Proxy credentials are written only when the caller says the proxy needs
                // authentication and a proxy is in use.
                if (usedProxyServerAuthentication) {
                    serversLines.Add("http-proxy-username = " + proxyUserName);
                    serversLines.Add("http-proxy-password = " + proxyPassword);
                }
            }

            // Overwrites the whole file, so proxy settings from an earlier call are dropped when
            // the current one finds no proxy.
            File.WriteAllLines(serversFile, serversLines.ToArray());
        }

        private static string GetSvnConfigDir()
        {
            return Path.Combine(ModelerSettingsManager.SettingsDir, "svnconfig");
        }

        /// <summary>
        /// Builds a client for one operation: a credential handler, SharpSvn UI bound to the main
        /// form, and the private config directory.
        /// </summary>
        private static SvnClient CreateClient()
        {
            var client = new SvnClient();

            // Captured by the handler and shared across all prompts of this one client. A second
            // prompt within the same operation means the credentials given before were rejected.
            bool firstTime = true;
            client.Authentication.UserNamePasswordHandlers += (s, e) =>
            {
                if (IsExternalTeamServer(e))
                {
                    HandleExternalTeamServer(e, firstTime);
                }
                else
                {
                    HandleSprintrTeamServer(e, firstTime);
                }

                firstTime = false;
            };

            // Binds SharpSvn's own dialogs to the main form as parent and synchronizer.
            var args = new SvnUIBindArgs();
            args.ParentWindow = ModelerGui.Instance.MainForm;
            args.Synchronizer = ModelerGui.Instance.MainForm;
            SvnUI.Bind(client, args);

            // Loads the private directory written by Init rather than the user's default
            // Subversion configuration, so the proxy settings apply.
            client.LoadConfiguration(GetSvnConfigDir());
            return client;
        }

        /// <summary>
        /// On the first prompt it supplies the user name and password held by MxIDConnector. On a
        /// later prompt those were refused, so it tells the user and cancels instead of asking
        /// again.
        /// </summary>
        private static void HandleSprintrTeamServer(SvnUserNamePasswordEventArgs e, bool firstTime)
        {
            if (firstTime)
            {
                e.UserName = ModelerGui.Instance.MxIDConnector.UserName;
                e.Password = ModelerGui.Instance.MxIDConnector.Password;
            }
            else
            {
                Dialogs.Info("It appears that you do not have access to the Team Server for this project." + Environment.NewLine + "Note: if you changed your password recently, please sign out, sign in with the new password and retry this operation.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reuses a cached login for the realm only on the first prompt. If nothing is cached, or
        /// the cached login was just refused, it shows the login dialog. Closing the dialog without
        /// OK cancels the prompt.
        /// </summary>
        private static void HandleExternalTeamServer(SvnUserNamePasswordEventArgs e, bool firstTime)
        {
            if (firstTime && externalCredentials.ContainsKey(e.RealmUri))
            {
                var c = externalCredentials[e.RealmUri];
                e.UserName = c.UserName;
                e.Password = c.Password;

            }
            else
            {
                var login = ExternalLoginForm.ShowDialog();
                if (login == null)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.UserName = login.UserName;
                    e.Password = login.Password;
                    // Save asks Subversion to keep the credentials in its own store on disk. The
                    // dictionary entry below lasts only for this process.
                    e.Save = login.Save;

                    // Stores the login so the first prompt of a later client for the same realm
                    // needs no dialog.
                    externalCredentials[e.RealmUri] = new NetworkCredential(e.UserName, e.Password);
                }
            }
        }

        /// <summary>
        /// A realm counts as external only when a known project's SvnLocation lies under the realm
        /// URI and that project is flagged ExternalTeamServer. A realm with no matching project
        /// uses the Sprintr path.
        /// </summary>
        private static bool IsExternalTeamServer(SvnUserNamePasswordEventArgs args)
        {
            var uri = args.RealmUri;
            var proj = ModelerGui.Instance.SprintrConnector.Projects.FirstOrDefault(sp => uri.IsBaseOf(new Uri(sp.SvnLocation)));
            return proj != null && proj.ExternalTeamServer;
        }

        /// <summary>
        /// Form model for the external login dialog. Its properties are filled through the bindings
        /// in CollectControls.
        /// </summary>
        private class ExternalLoginForm : FormObject
        {
            public string UserName { get; set; }
            public string Password { get; set; }
            public bool Save { get; set; }

            /// <summary>
            /// Private, so instances come only from ShowDialog.
            /// </summary>
            private ExternalLoginForm() { }
            
            /// <summary>
            /// Returns the filled form when the dialog closes with OK and null otherwise, which
            /// HandleExternalTeamServer treats as cancel.
            /// </summary>
            public static ExternalLoginForm ShowDialog()
            {
                var externalLogin = new ExternalLoginForm();
                using (var dlg = new FormsForm("Login External Repository", externalLogin, new PropertiesFormConfig { OKCaption = "Sign in" }))
                {
                    dlg.Width = 500;
                    return Dialogs.ShowDialogOnActiveForm(dlg) == System.Windows.Forms.DialogResult.OK ? externalLogin : null;
                }
            }

            /// <summary>
            /// Each control is bound to one property through getter and setter lambdas, so the
            /// dialog edits this instance directly.
            /// </summary>
            public override void CollectControls(FormSpec form)
            {
                form.AddLabel("Please enter the repository login credentials for the project you are accessing.");
                form.AddTextBox("Username").Get(() => UserName).Set(v => UserName = v);
                form.AddNonHashedPasswordTextBox("Password").Get(() => Password).Set(v => Password = v);
                form.AddRadioButtonsBool("Save credentials", "Yes", "No").Get(() => Save).Set(v => Save = v);
                form.AddLabel("Select 'Yes' to permanently save your credentials on this machine.").IndentControlMargin();
            }
        }

        /// <summary>
        /// Adapts a void action to the generic overload by returning a dummy value.
        /// </summary>
        private static void ClientDo(Action<SvnClient> action)
        {
            ClientDo(client =>
            {
                action(client);
                return true;
            });
        }

        /// <summary>
        /// Creates a client, runs the delegate and disposes the client even when the delegate
        /// throws. Exceptions are not caught here. The delegate runs before the method returns, so
        /// out variables assigned inside it are set once ClientDo returns.
        /// </summary>
        public static T ClientDo<T>([InstantHandle] Func<SvnClient, T> action)
        {
            using (var client = CreateClient())
            {
                return action(client);
            }
        }

        /// <summary>
        /// An authorization error becomes a quiet Cancel with no log entry. Any other error is
        /// logged and returned as a Failure carrying both the message and the exception.
        /// </summary>
        public static Result HandleSvnException(SvnException exception, string errorMessage)
        {
            if (exception.SvnErrorCode == SvnErrorCode.SVN_ERR_RA_NOT_AUTHORIZED)
            {
                return Result.Cancel();
            }
            logger.Value.ErrorException(errorMessage, exception);
            return Result.Failure(errorMessage).WithException(exception);
        }

        /// <summary>
        /// Builds the paths of the base and incoming conflict files from the names Subversion
        /// records, relative to the folder of mineFilePath. For example, C:\p\a.mpr with
        /// ConflictOld "a.mpr.r5" gives C:\p\a.mpr.r5. It returns false when either name is missing
        /// or either file is absent on disk.
        /// </summary>
        public static bool GetConflictedFilePaths(string mineFilePath, out string baseFilePath, out string headFilePath)
        {
            var dir = Path.GetDirectoryName(mineFilePath) ?? "";
            SvnInfoEventArgs fileInfo = null;
            ClientDo(c => c.GetInfo(SvnTarget.FromString(mineFilePath), out fileInfo));

            if (fileInfo.ConflictOld == null || fileInfo.ConflictNew == null)
            {
                baseFilePath = headFilePath = "";
                return false;
            }

            baseFilePath = Path.Combine(dir, fileInfo.ConflictOld);
            headFilePath = Path.Combine(dir, fileInfo.ConflictNew);

            return File.Exists(baseFilePath) && File.Exists(headFilePath);
        }

        /// <summary>
        /// Walks the working copy recursively. Only entries with something to report are returned,
        /// and ignored items are left out. With retrieveRemoteStatus set, the server is contacted
        /// as well. On SvnException the result holds a null collection.
        /// </summary>
        public static Result<Collection<SvnStatusEventArgs>> GetStatuses(string localDir, bool retrieveRemoteStatus = false)
        {
            try
            {
                var statusArgs = new SvnStatusArgs();
                statusArgs.Depth = SvnDepth.Infinity;
                statusArgs.RetrieveAllEntries = false;
                statusArgs.RetrieveIgnoredEntries = false;
                statusArgs.RetrieveRemoteStatus = retrieveRemoteStatus;

                Collection<SvnStatusEventArgs> statuses = null;
                ClientDo(c => c.GetStatus(localDir, statusArgs, out statuses));
                return Result.Success(statuses);
            }
            catch (SvnException exception)
            {
                return HandleSvnException(exception, "An error occurred while checking for changes on disk.").WithValue<Collection<SvnStatusEventArgs>>(null);
            }
        }

        /// <summary>
        /// Adds the file name to the svn:ignore property of its containing directory in the working
        /// copy. The change is local until committed.
        /// </summary>
        public static void Ignore(string filePath)
        {
            string containingDirectory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            string svnIgnoreValue = null;


            ClientDo(c => c.GetProperty(SvnTarget.FromString(containingDirectory), "svn:ignore", out svnIgnoreValue));
            var fileName = Path.GetFileName(filePath);
            if (fileName == null) return; // Can't ignore if we don't know what to ignore!
            // svn:ignore entries are glob patterns in which brackets form a character class, so
            // they are escaped to match the literal name. For example, b[1].log becomes
            // b\[1\].log.
            fileName = fileName.Replace("[", "\\[").Replace("]", "\\]");

            if (svnIgnoreValue != null)
            {
                // Compares the escaped name with each line of the current value, so an exact
                // existing entry leaves the property untouched.
                if (svnIgnoreValue.Split(new[] { '\r', '\n' }).Contains(fileName))
                {
                    return; // Already ignored, don't set it again!
                }
            }

            // Existing value "a.tmp" plus a trailing newline, with name b.log, becomes "a.tmp", a
            // newline, then "b.log". When no property exists, the value is the name alone.
            svnIgnoreValue = (svnIgnoreValue == null ? "" : svnIgnoreValue.Trim() + Environment.NewLine) + fileName;
            ClientDo(c => c.SetProperty(containingDirectory, "svn:ignore", svnIgnoreValue));
        }

        /// <summary>
        /// Any path for which GetWorkingCopyFormat reports Unversioned counts as unversioned,
        /// including missing paths.
        /// </summary>
        public static bool IsVersioned(string path)
        {
            return (GetWorkingCopyFormat(path) != SvnWorkingCopyFormat.Unversioned);
        }

        /// <summary>
        /// Uses a plain SvnClient, without the handlers, UI binding or private config from
        /// CreateClient. Successful info means the current format, upgrade-required means the older
        /// format, and any other exception means Unversioned.
        /// </summary>
        public static SvnWorkingCopyFormat GetWorkingCopyFormat(string path)
        {
            try
            {
                using (var client = new SvnClient())
                {
                    SvnInfoEventArgs info;
                    client.GetInfo(SvnTarget.FromString(path), out info);
                    return SvnWorkingCopyFormat.Svn17;
                }
            }
            catch (Exception e)
            {
                var svnException = e as SvnException;
                if (svnException != null && (svnException.SvnErrorCode == SvnErrorCode.SVN_ERR_WC_UPGRADE_REQUIRED))
                {
                    return SvnWorkingCopyFormat.Svn16;
                }
                return SvnWorkingCopyFormat.Unversioned;
            }
        }

        /// <summary>
        /// Checks out location.Url into the target directory. On SvnException it shows the handled
        /// result in a dialog and returns false instead of throwing.
        /// </summary>
        public static bool Checkout(IRevLocation location, string targetProjectDirectory)
        {
            try
            {
                ClientDo(c => c.CheckOut(new SvnUriTarget(location.Url), targetProjectDirectory));
                return true;
            }
            catch (SvnException e)
            {
                var result = HandleSvnException(e, "An error occurred while downloading the project.");
                ResultUtil.ShowErrorDialog(result);
                return false;
            }
        }

        /// <summary>
        /// Writes an unversioned copy of the location at the given revision into the target
        /// directory and returns the outcome as a Result.
        /// </summary>
        public static Result Export(RevLocation location, SvnRevision revision, string targetProjectDirectory)
        {
            try
            {
                var args = new SvnExportArgs();
                args.Revision = revision;

                ClientDo(c => c.Export(new SvnUriTarget(location.Url), targetProjectDirectory, args));
                return Result.Success();
            }
            catch (SvnException e)
            {
                return HandleSvnException(e, "An error occurred while downloading the project.");
            }
        }

        /// <summary>
        /// Imports with empty depth, so only the directory itself is committed to targetUrl, not
        /// its contents. Errors are shown in a dialog and reported as false.
        /// </summary>
        public static bool ImportDirectory(string projectDirectory, Uri targetUrl, string message)
        {
            try
            {
                var args = new SvnImportArgs();
                args.LogMessage = message;
                args.Depth = SvnDepth.Empty;

                ClientDo(c => c.Import(projectDirectory, targetUrl, args));

                return true;
            }
            catch (SvnException exception)
            {
                var result = HandleSvnException(exception, "An error occurred while uploading the project.");
                ResultUtil.ShowErrorDialog(result);
                return false;
            }
        }

        /// <summary>
        /// Check runs only the validations, Do runs only the move, and any other mode runs both.
        /// Each failed validation shows an error and returns false before anything moves.
        /// </summary>
        public static bool MoveFile(ActionMode mode, string what, string srcFilePath, string dstFilePath)
        {
            if (mode != ActionMode.Do)
            {
                var dstDir = Path.GetDirectoryName(dstFilePath) ?? "";

                if (!Directory.Exists(dstDir))
                {
                    Dialogs.Error("Unable to move the " + what + " on disk. The destination directory '" + dstDir + "' does not exist.");
                    return false;
                }

                // A versioned source cannot be moved by Subversion into a folder outside the
                // working copy, so this case is refused up front.
                if (IsVersioned(srcFilePath) && !IsVersioned(dstDir))
                {
                    Dialogs.Error("Unable to move the " + what + " on disk. The destination directory '" + dstDir + "' is not yet under version control.");
                    return false;
                }

                if (File.Exists(dstFilePath))
                {
                    Dialogs.Error("Unable to move the " + what + " on disk. The destination file '" + dstFilePath + "' already exists.");
                    return false;
                }
            }

            if (mode != ActionMode.Check)
            {
                try
                {
                    // Versioned items are moved through Subversion so the history follows them.
                    // Anything else is moved directly on disk.
                    if (IsVersioned(srcFilePath))
                    {
                        ClientDo(c => c.Move(srcFilePath, dstFilePath));
                    }
                    else
                    {
                        Directory.Move(srcFilePath, dstFilePath);
                    }
                }
                catch (Exception e)
                {
                    // Any exception is reported with its full text and turned into false, so
                    // callers never see it.
                    Dialogs.Error("An error occurred while renaming the " + what + " on disk.", e.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A missing source counts as success because there is nothing to move. An existing
        /// destination is refused.
        /// </summary>
        public static bool MoveDirectory(string what, string srcDir, string dstDir)
        {
            if (!Directory.Exists(srcDir)) return true;

            if (Directory.Exists(dstDir))
            {
                Dialogs.Error("Unable to rename the " + what + " on disk. The directory '" + dstDir + "' already exists.");
                return false;
            }

            try
            {
                if (IsVersioned(srcDir))
                {
                    // The destination's parent is added to version control first when needed,
                    // because Subversion can only move into a versioned folder.
                    var parentDir = new DirectoryInfo(dstDir).Parent.FullName;
                    if (!IsVersioned(parentDir))
                        ClientDo(c => c.Add(parentDir));

                    ClientDo(c => c.Move(srcDir, dstDir));
                }
                else
                {
                    Directory.Move(srcDir, dstDir);
                }

                return true;
            }
            catch (Exception e)
            {
                Dialogs.Error("An error occurred while renaming the " + what + " on disk.", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Does nothing when the file does not exist. Versioned files go through Delete and others
        /// are removed from disk. Errors are shown in a dialog, not thrown.
        /// </summary>
        public static void DeleteFile(string what, string filePath)
        {
            if (!File.Exists(filePath)) return;
            try
            {
                if (IsVersioned(filePath))
                {
                    Delete(filePath);
                }
                else
                {
                    FileSystemUtil.DeleteFileSystemInfo(new FileInfo(filePath));
                }
            }
            catch (Exception e)
            {
                Dialogs.Error("An error occurred while deleting the " + what + " on disk.", e.ToString());
            }
        }

        /// <summary>
        /// Same flow as DeleteFile, but for a directory and its contents.
        /// </summary>
        public static void DeleteDirectory(string what, string dir)
        {
            if (!Directory.Exists(dir)) return;
            try
            {
                if (IsVersioned(dir))
                {
                    Delete(dir);
                }
                else
                {
                    FileSystemUtil.DeleteFileSystemInfo(new DirectoryInfo(dir));
                }
            }
            catch (Exception e)
            {
                Dialogs.Error("An error occurred while deleting the " + what + " on disk.", e.ToString());
            }
        }

        /// <summary>
        /// Force allows removing items with local changes, and KeepLocal false also removes them
        /// from disk. Exceptions reach the caller.
        /// </summary>
        public static void Delete(string path)
        {
            var args = new SvnDeleteArgs();
            args.Force = true;
            args.KeepLocal = false;
            ClientDo(c => c.Delete(path, args));
        }

        /// <summary>
        /// Commits the deletion straight to the repository with the given log message. Errors
        /// become a Failure with the exception's own message, without the logging or Cancel
        /// handling of HandleSvnException.
        /// </summary>
        public static Result RemoteDelete(Uri uri, string logMessage)
        {
            try
            {
                var args = new SvnDeleteArgs();
                args.LogMessage = logMessage;
                ClientDo(c => c.RemoteDelete(uri, args));
            }
            catch (SvnException e)
            {
                return Result.Failure(e.Message).WithException(e);
            }

            return Result.Success();
        }

        /// <summary>
        /// Reverts recursively, discarding all local changes under path. Errors are shown in a
        /// dialog instead of being returned.
        /// </summary>
        public static void Revert(string path)
        {
            try
            {
                ClientDo(c => c.Revert(path, new SvnRevertArgs { Depth = SvnDepth.Infinity }));
            }
            catch (SvnException e)
            {
                ResultUtil.ShowErrorDialog(HandleSvnException(e, string.Format("An error occurred while reverting '{0}'.", path)));
            }
        }

        /// <summary>
        /// The listing reports the target itself as its first entry, so exactly one entry means no
        /// children. An empty folder gives count 1 and true, while a folder with one file gives 2
        /// and false.
        /// </summary>
        public static Result<bool> IsRemoteDirectoryEmpty(Uri url)
        {
            try
            {
                var count = 0;
                ClientDo(c => c.List(SvnTarget.FromUri(url), (s, e) => count++));
                return Result.Success(count == 1);
            }
            catch (SvnException exception)
            {
                return HandleSvnException(exception, "An error occurred while checking the remote directory.").WithValue(false);
            }
        }

        /// <summary>
        /// Drops the dates from GetBranchesWithDate. Any unsuccessful result, a cancelled one
        /// included, becomes a Failure built only from its ErrorMessage.
        /// </summary>
        public static Result<IEnumerable<IRevLine>> GetBranches(IRevRepository repository)
        {
            var lines = GetBranchesWithDate(repository);
            return lines.Successful ? Result.Success(lines.Value.Cast<IRevLine>()) : Result.Failure<IEnumerable<IRevLine>>(lines.ErrorMessage);
        }

        /// <summary>
        /// Lists the branches folder under RootUrl, which this code expects to end with a slash.
        /// The empty path is the folder itself and is skipped, and non-directory entries are
        /// ignored. The time is each entry's last-change time.
        /// </summary>
        public static Result<List<RevLineWithDate>> GetBranchesWithDate(IRevRepository repository)
        {
            try
            {
                var branches = new List<RevLineWithDate>();
                ClientDo(c => c.List(SvnUriTarget.FromString(repository.RootUrl + "branches/"), (s, e) =>
                {
                    if (e.Entry.NodeKind == SvnNodeKind.Directory && e.Path != "")
                    {
                        branches.Add(new RevLineWithDate(RevLineType.Branch, e.Name, e.Entry.Time));
                    }
                }));
                return Result.Success(branches);
            }
            catch (SvnException exception)
            {
                return HandleSvnException(exception, "An error occurred while retrieving the branch lines.").WithValue<List<RevLineWithDate>>(null);
            }
        }

        /// <summary>
        /// Returns the revision ranges already merged from the branch URL into localPath, or an
        /// empty collection when no merge info exists for that URL.
        /// </summary>
        public static SvnMergeRangeCollection GetMergeRanges(string localPath, IRevLocation branchLocation)
        {
            var info = GetMergeInfo(localPath);
            return (info != null && info.AppliedMerges.Contains(branchLocation.Url)) ? info.AppliedMerges[branchLocation.Url].MergeRanges : new SvnMergeRangeCollection();
        }

        /// <summary>
        /// Exceptions from the client reach the caller, and so reach GetMergeRanges.
        /// </summary>
        private static SvnAppliedMergeInfo GetMergeInfo(string localPath)
        {
            SvnAppliedMergeInfo mergeInfo = null;
            ClientDo(client => client.GetAppliedMergeInfo(SvnTarget.FromString(localPath), out mergeInfo));
            return mergeInfo;
        }

        /// <summary>
        /// Creates the branch as a single server-side copy of sourceUri at the log item's revision.
        /// The copy carries a log message and an mx:metadata revision property holding the new
        /// branch name and the source's modeler version.
        /// </summary>
        public static Result Branch(Uri sourceUri, RevLogItem sourceLogItem, string sourceDescription, RevLocation targetLocation, string newBranchName)
        {
            try
            {
                SvnCopyArgs copyArgs = new SvnCopyArgs
                {
                    Revision = sourceLogItem.Revision,
                    LogMessage = "Created branch line '" + newBranchName + "' from revision " + sourceLogItem.Revision + " of " + sourceDescription + "."
                };
                var metaData = new RevisionMetadata
                {
                    BranchName = newBranchName, ModelerVersion = sourceLogItem.Metadata.ModelerVersion
                };
                copyArgs.LogProperties.Add("mx:metadata", metaData.ToJson());
                ClientDo(c => c.RemoteCopy(SvnTarget.FromUri(sourceUri), targetLocation.Url, copyArgs));
                return Result.Success();
            }
            catch (SvnException e)
            {
                return HandleSvnException(e, "An error occurred while creating the branch line.");
            }
        }

        public static Result Tag(RevLocation location, RevLogItem sourceLogItem, string tagName, string description)
        {
            try
            {
                // For tag 1.2.0 from revision 42, the message reads "Created tagged version
                // '1.2.0' from revision 42 of " followed by the line caption.
                var message = "Created tagged version '" + tagName + "' from revision " + sourceLogItem.Revision + " of " + location.Line.Caption + ".";
                // The description is appended after a blank line only when it is not empty.
                if (description != "") message += Environment.NewLine + Environment.NewLine + "Description: " + description;

                var copyArgs = new SvnCopyArgs
                {
                    Revision = sourceLogItem.Revision,
                    LogMessage = message
                };

                // A tag taken from the trunk records an empty branch name. Tags from other lines
                // record that line's branch name.
                var metaData = new RevisionMetadata
                {
                    BranchName = location.Line.Type == RevLineType.Trunk ? "" : location.Line.BranchName, ModelerVersion = sourceLogItem.Metadata.ModelerVersion
                };
                copyArgs.LogProperties.Add("mx:metadata", metaData.ToJson());

                // The tag URL is the repository root of the location plus tags/ and the tag name.
                // This uses one client, and the copy below uses a second.
                var tagUri = new Uri(ClientDo(c => c.GetRepositoryRoot(location.Url) + "tags/" + tagName));
                ClientDo(c => c.RemoteCopy(location.Url, tagUri, copyArgs));
                return Result.Success();
            }
            catch (SvnException e)
            {
                if (e.SvnErrorCode == SvnErrorCode.SVN_ERR_FS_ALREADY_EXISTS) return Result.Success(); // This happens if another use creates the same tag at the same time, that's oke.
                return HandleSvnException(e, "An error occurred while creating the tag.");
            }
        }

        /// <summary>
        /// Collects log entries from start down to end, which defaults to revision 0. A limit of
        /// zero or less means no limit. Each entry carries its changed paths and the mx:metadata
        /// property. A filter, when given, decides which entries are kept.
        /// </summary>
        public static Result<List<SvnLogEventArgs>> GetLog(Uri uri, int limit, SvnRevision start, SvnRevision end = null, Func<SvnLogEventArgs, bool> filter = null, bool strictNodeHistory = true)
        {
            try
            {
                var result = new List<SvnLogEventArgs>();

                var logArgs = new SvnLogArgs();
                logArgs.Start = start;
                logArgs.End = end ?? 0L;

                if (limit > 0) logArgs.Limit = limit;
                logArgs.RetrieveProperties.Add("mx:metadata");
                logArgs.RetrieveChangedPaths = true;
                // With strict history, the log stops at copy operations instead of following the
                // copy source.
                logArgs.StrictNodeHistory = strictNodeHistory;

                ClientDo(c => c.Log(uri, logArgs, (s, e) =>
                {
                    if (filter == null || filter(e))
                    {
                        e.Detach(); // without detach results are all empty
                        result.Add(e);
                    }
                }));

                return Result.Success(result);
            }
            catch (SvnException exception)
            {
                return HandleSvnException(exception, "An error occurred while retrieving the history.").WithValue<List<SvnLogEventArgs>>(null);
            }
        }

        /// <summary>
        /// Rebuilds the tag list from the full log of the tags folder. Only revisions that copied
        /// exactly one directory from a non-custom line, under a name that parses as a version,
        /// count as tags.
        /// </summary>
        public static Result<List<RevTag>> GetTags(IRevRepository repository)
        {
            var tags = new List<RevTag>();

            var tagsBaseUri = new Uri(repository.RootUrl + "tags/");
            var logResult = GetLog(tagsBaseUri, 0, SvnRevision.Head);
            // A failed log keeps its exception under a new message, and a cancelled log stays
            // cancelled.
            if (logResult.Failed) return Result.Failure<List<RevTag>>("An error occurred while retrieving the tagged versions.").WithException(logResult.Exception);
            if (logResult.Cancelled) return Result.Cancel<List<RevTag>>();

            foreach (var entry in logResult.Value)
            {
                if (entry.ChangedPaths.Count != 1) continue;
                var changeItem = entry.ChangedPaths[0];
                if (changeItem.NodeKind != SvnNodeKind.Directory) continue;
                // Requires a path longer than the prefix stripped below, so Substring cannot
                // throw.
                if (string.IsNullOrEmpty(changeItem.CopyFromPath) || string.IsNullOrEmpty(changeItem.Path) || changeItem.Path.Length < 6) continue;

                var line = RevLine.FromRelativeUri(new Uri(changeItem.CopyFromPath, UriKind.Relative));
                // Copies whose source line is of Custom type are not listed as tags.
                if (line.Type == RevLineType.Custom) continue;

                // Strips the six-character "/tags/" prefix, so "/tags/1.2.0" gives "1.2.0". A path
                // of exactly six characters gives an empty name, which fails to parse and is
                // skipped.
                var tagName = changeItem.Path.Substring(6);
                Version tagVersion;
                try
                {
                    // Names that Version cannot parse, such as "release", throw and are skipped by
                    // the catch.
                    tagVersion = new Version(tagName);
                }
                catch
                {
                    continue;
                }

                tags.Add(new RevTag(tagVersion, line, new RevLogItem(entry)));
            }

            return Result.Success(tags);
        }

        /// <summary>
        /// True when the revision lies within at least one range's start and end as
        /// MathUtil.IsWithin judges it. An empty sequence gives false.
        /// </summary>
        public static bool RangesContainRevision(long revision, IEnumerable<SvnMergeRange> svnMergeRangeCollection)
        {
            return svnMergeRangeCollection.Any(range => MathUtil.IsWithin(range.Start, revision, range.End));
        }

        /// <summary>
        /// Upgrades the working copy at path to the format that GetWorkingCopyFormat reports for
        /// successful info.
        /// </summary>
        public static Result Upgrade(string path)
        {
            try
            {
                ClientDo(c => c.Upgrade(path));
                return Result.Success();
            }
            catch (SvnException exception)
            {
                return HandleSvnException(exception, "An error occurred while upgrading the working copy to Subversion 1.7.");
            }
        }

        /// <summary>
        /// Writes the BASE content of the versioned file, without local changes, to
        /// destinationPath, creating or overwriting it. The stream is closed before the client is
        /// disposed.
        /// </summary>
        public static void WriteBaseFile(string versionedFilePath, string destinationPath)
        {
            ClientDo(client =>
            {
                using (var fileStream = File.Create(destinationPath))
                {
                    client.Write(new SvnPathTarget(versionedFilePath, SvnRevisionType.Base), fileStream);
                }
            });
        }

        /// <summary>
        /// Reads the working copy revision of the item from local info. Exceptions reach the
        /// caller.
        /// </summary>
        public static long GetRevision(string versionedFilePath)
        {
            return ClientDo(client =>
            {
                SvnInfoEventArgs info;
                client.GetInfo(SvnTarget.FromString(versionedFilePath), out info);
                return info.Revision;
            });
        }

        /// <summary>
        /// Always creates the folder on disk. In a versioned project it also schedules the folder,
        /// and any unversioned ancestors, for addition.
        /// </summary>
        public static void CreateDirectory(IProject project, DirectoryInfo directory)
        {
            Directory.CreateDirectory(directory.FullName);

            if (project.IsVersioned)
            {
                Add(directory);
            }
        }

        /// <summary>
        /// Recurses upward until it reaches a versioned ancestor, then adds each folder on the way
        /// back down, so parents are added before their children.
        /// </summary>
        private static void Add(DirectoryInfo directory)
        {
            var parentDir = directory.Parent;
            if (!IsVersioned(parentDir.FullName))
            {
                Add(parentDir);
            }

            if (!IsVersioned(directory.FullName))
            {
                ClientDo(c => c.Add(directory.FullName));
            }
        }
    }
}

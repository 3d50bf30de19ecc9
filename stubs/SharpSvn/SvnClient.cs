// Stand-in for SharpSvn.SvnClient, written for this project from its callers. Each call runs Debian's
// Subversion command-line client (svn; svnmucc for copies in the repository) without prompts, reads its --xml
// output where it has one and raises SvnException (or a subclass) with the client's error code when it fails.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SharpSvn.Security;
using SharpSvn.UI;

namespace SharpSvn
{
    public class SvnClient : IDisposable
    {
        /// <summary>
        /// A line svn writes for each item an update or merge touched: four status columns (content, properties,
        /// lock, tree conflict), a space and the path.
        /// </summary>
        private static readonly Regex ChangeLine = new Regex(@"^([ADUCGER ])([ UCG])([ B])([ C]) (.+)$");

        private string configDir;
        private string userName;
        private string password;
        private bool saveCredentials;

        public SvnClient()
        {
            Authentication = new SvnAuthentication();
        }

        public SvnAuthentication Authentication { get; private set; }

        /// <summary>
        /// Set by SvnUI.Bind.
        /// </summary>
        internal SvnUIBindArgs UIBindArgs { get; set; }

        /// <summary>
        /// SharpSvn adds the name to the user agent it sends; the command-line client has no option for that, so
        /// the name is not used.
        /// </summary>
        public static void AddClientName(string name, Version version)
        {
        }

        public void LoadConfiguration(string path)
        {
            LoadConfiguration(path, false);
        }

        /// <summary>
        /// Uses the directory as svn's configuration directory (--config-dir); with ensurePath, creates it and lets
        /// svn write its default configuration files into it.
        /// </summary>
        public void LoadConfiguration(string path, bool ensurePath)
        {
            configDir = Path.GetFullPath(path);
            if (ensurePath)
            {
                Directory.CreateDirectory(configDir);
                Check(Svn("--version", null, "--quiet"));
            }
        }

        public void Dispose()
        {
        }

        // ---- Working copy ----

        public bool CheckOut(SvnUriTarget url, string path)
        {
            var args = new List<string>();
            AddRevision(args, url.Revision);
            args.Add(url.ToArgument());
            args.Add(Full(path));
            Check(Svn("checkout", url.Uri, args.ToArray()));
            return true;
        }

        public bool Export(SvnTarget from, string toPath, SvnExportArgs args)
        {
            var arguments = new List<string>();
            AddRevision(arguments, args.Revision ?? from.Revision);
            arguments.Add(from.ToArgument());
            arguments.Add(Full(toPath));
            Check(Svn("export", RealmSource(from), arguments.ToArray()));
            return true;
        }

        /// <summary>
        /// Imports the directory in place: imports it to the URL (to the depth given), then makes it a working copy
        /// of that URL. Files not imported stay in it, unversioned.
        /// </summary>
        public bool Import(string path, Uri target, SvnImportArgs args)
        {
            path = Full(path);
            var messageFile = SvnCommandLine.WriteTempFile(args.LogMessage);
            try
            {
                var arguments = new List<string>();
                AddDepth(arguments, "--depth", args.Depth);
                arguments.AddRange(new[] { "-F", messageFile, path, Url(target) });
                Check(Svn("import", target, arguments.ToArray()));
            }
            finally
            {
                File.Delete(messageFile);
            }

            Check(Svn("checkout", target, "--force", Url(target), path));
            return true;
        }

        public bool Update(string path, SvnUpdateArgs args)
        {
            path = Full(path);
            // svn reports no revisions per item; the revisions before come from svn info.
            var before = args.HasNotifyHandlers ? GetInfoTree(path) : null;

            var arguments = new List<string>();
            AddRevision(arguments, args.Revision);
            AddDepth(arguments, args.KeepDepth ? "--set-depth" : "--depth", args.Depth);
            arguments.AddRange(new[] { "--accept", "postpone", Arg(path) });

            var changes = new List<KeyValuePair<string, string>>();
            long revision = -1;
            Check(Svn("update", RealmSource(path), line =>
            {
                if (ReadChangeLine(line, changes))
                    args.OnProgress(this, new SvnProgressEventArgs { Progress = changes.Count, TotalProgress = -1 });

                var done = Regex.Match(line, @"^(?:Updated to|At) revision (\d+)\.$");
                if (done.Success)
                    revision = long.Parse(done.Groups[1].Value);
            }, arguments.ToArray()));

            if (before != null)
            {
                foreach (var change in changes.Where(c => c.Key[0] != ' ' || c.Key[1] != ' '))
                {
                    SvnInfoEventArgs old;
                    before.TryGetValue(change.Value, out old);
                    args.OnNotify(this, new SvnNotifyEventArgs
                    {
                        NodeKind = change.Key[0] == 'D' ? (old != null ? old.NodeKind : SvnNodeKind.None) : KindOnDisk(change.Value),
                        OldRevision = old != null ? old.Revision : -1,
                        Revision = revision
                    });
                }
            }

            RaiseConflicts(changes, args.OnConflict);
            return true;
        }

        public bool Merge(string targetPath, SvnTarget source, SvnRevisionRange mergeRange, SvnMergeArgs args)
        {
            targetPath = Full(targetPath);
            var arguments = new List<string> { "-r", mergeRange.StartRevision.ToArgument() + ":" + mergeRange.EndRevision.ToArgument() };
            AddDepth(arguments, "--depth", args.Depth);
            arguments.AddRange(new[] { "--accept", "postpone", source.ToArgument(), Arg(targetPath) });

            var changes = new List<KeyValuePair<string, string>>();
            Check(Svn("merge", RealmSource(source), line =>
            {
                if (ReadChangeLine(line, changes))
                    args.OnProgress(this, new SvnProgressEventArgs { Progress = changes.Count, TotalProgress = -1 });
            }, arguments.ToArray()));

            RaiseConflicts(changes, args.OnConflict);
            return true;
        }

        public bool Commit(string path, SvnCommitArgs args, out SvnCommitResult result)
        {
            path = Full(path);
            var messageFile = SvnCommandLine.WriteTempFile(args.LogMessage);
            try
            {
                var arguments = new List<string>();
                AddDepth(arguments, "--depth", args.Depth);
                arguments.AddRange(new[] { "-F", messageFile });
                AddRevisionProperties(arguments, args.LogProperties);
                arguments.Add(Arg(path));
                var run = Check(Svn("commit", RealmSource(path), arguments.ToArray()));

                // Nothing to commit gives no revision and no result.
                var committed = Regex.Match(run.Output, @"^Committed revision (\d+)\.", RegexOptions.Multiline);
                result = committed.Success ? new SvnCommitResult { Revision = long.Parse(committed.Groups[1].Value) } : null;
                return true;
            }
            finally
            {
                File.Delete(messageFile);
            }
        }

        public bool Add(string path)
        {
            Check(Svn("add", null, Arg(Full(path))));
            return true;
        }

        public bool Add(string path, SvnDepth depth)
        {
            var arguments = new List<string>();
            AddDepth(arguments, "--depth", depth);
            arguments.Add(Arg(Full(path)));
            Check(Svn("add", null, arguments.ToArray()));
            return true;
        }

        public bool Move(string fromPath, string toPath)
        {
            Check(Svn("move", null, Arg(Full(fromPath)), Full(toPath)));
            return true;
        }

        public bool Delete(string path, SvnDeleteArgs args)
        {
            var arguments = new List<string>();
            if (args.Force) arguments.Add("--force");
            if (args.KeepLocal) arguments.Add("--keep-local");
            arguments.Add(Arg(Full(path)));
            Check(Svn("delete", null, arguments.ToArray()));
            return true;
        }

        public bool Revert(string path, SvnRevertArgs args)
        {
            var arguments = new List<string>();
            AddDepth(arguments, "--depth", args.Depth);
            arguments.Add(Arg(Full(path)));
            Check(Svn("revert", null, arguments.ToArray()));
            return true;
        }

        /// <summary>
        /// Marks the conflicts of the item resolved, keeping the file as it is now.
        /// </summary>
        public bool Resolved(string path)
        {
            Check(Svn("resolve", null, "--accept", "working", Arg(Full(path))));
            return true;
        }

        public bool Upgrade(string path)
        {
            Check(Svn("upgrade", null, Arg(Full(path))));
            return true;
        }

        public bool SetProperty(string path, string propertyName, string value)
        {
            var valueFile = SvnCommandLine.WriteTempFile(value);
            try
            {
                Check(Svn("propset", null, propertyName, "-F", valueFile, Arg(Full(path))));
            }
            finally
            {
                File.Delete(valueFile);
            }
            return true;
        }

        /// <summary>
        /// Reads a property; the value is null when the item does not have it.
        /// </summary>
        public bool GetProperty(SvnTarget target, string propertyName, out string value)
        {
            var arguments = new List<string> { "--xml" };
            AddRevision(arguments, target.Revision);
            arguments.Add(propertyName);
            arguments.Add(target.ToArgument());
            value = ReadProperty(Svn("propget", RealmSource(target), arguments.ToArray()));
            return true;
        }

        /// <summary>
        /// Reads the merge info (svn:mergeinfo) of the item: for each source, the revision ranges merged from it.
        /// </summary>
        public bool GetAppliedMergeInfo(SvnTarget target, out SvnAppliedMergeInfo info)
        {
            string mergeInfo;
            GetProperty(target, "svn:mergeinfo", out mergeInfo);
            info = new SvnAppliedMergeInfo();
            if (mergeInfo == null)
                return true;

            var root = GetRepositoryRoot(target).AbsoluteUri.TrimEnd('/');
            // One line per source: "/branches/b1:4-6,8*"; a range a-b holds revisions a to b, which
            // svn_merge_range_t writes as a-1 to b; '*' marks a range that is not inherited.
            foreach (var line in mergeInfo.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var colon = line.LastIndexOf(':');
                if (colon < 0) continue;

                var item = new SvnMergeItem(new Uri(root + Uri.EscapeUriString(line.Substring(0, colon))));
                foreach (var range in line.Substring(colon + 1).Split(','))
                {
                    var bounds = range.TrimEnd('*').Split('-');
                    long first = long.Parse(bounds[0], CultureInfo.InvariantCulture);
                    long last = bounds.Length > 1 ? long.Parse(bounds[1], CultureInfo.InvariantCulture) : first;
                    item.MergeRanges.Add(new SvnMergeRange(first - 1, last));
                }

                if (!info.AppliedMerges.Contains(item.Uri))
                    info.AppliedMerges.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Writes the contents of the file at the target's revision (e.g. BASE) to the stream.
        /// </summary>
        public bool Write(SvnTarget target, Stream output)
        {
            var arguments = new List<string>();
            AddRevision(arguments, target.Revision);
            arguments.Add(target.ToArgument());
            Check(Svn("cat", RealmSource(target), null, output, arguments.ToArray()));
            return true;
        }

        // ---- Information ----

        public bool GetInfo(SvnTarget target, out SvnInfoEventArgs info)
        {
            var arguments = new List<string> { "--xml" };
            AddRevision(arguments, target.Revision);
            arguments.Add(target.ToArgument());
            var run = Check(Svn("info", RealmSource(target), arguments.ToArray()));
            info = ReadInfo(XDocument.Parse(run.Output).Root.Elements("entry").First());
            return true;
        }

        public bool GetStatus(string path, out Collection<SvnStatusEventArgs> statuses)
        {
            return GetStatus(path, new SvnStatusArgs(), out statuses);
        }

        /// <summary>
        /// The items under the path that are changed, unversioned or conflicted (all items with RetrieveAllEntries;
        /// also those with newer versions in the repository with RetrieveRemoteStatus).
        /// </summary>
        public bool GetStatus(string path, SvnStatusArgs args, out Collection<SvnStatusEventArgs> statuses)
        {
            path = Full(path);
            var arguments = new List<string> { "--xml" };
            AddDepth(arguments, "--depth", args.Depth);
            if (args.RetrieveRemoteStatus) arguments.Add("--show-updates");
            if (args.RetrieveAllEntries) arguments.Add("--verbose");
            if (args.RetrieveIgnoredEntries) arguments.Add("--no-ignore");
            arguments.Add(Arg(path));
            var run = Check(Svn("status", RealmSource(path), arguments.ToArray()));

            statuses = new Collection<SvnStatusEventArgs>();
            foreach (var entry in XDocument.Parse(run.Output).Descendants("entry"))
            {
                var wc = entry.Element("wc-status");
                var repos = entry.Element("repos-status");
                var status = new SvnStatusEventArgs
                {
                    FullPath = Full((string) entry.Attribute("path")),
                    LocalContentStatus = ToStatus((string) wc.Attribute("item")),
                    Conflicted = (string) wc.Attribute("item") == "conflicted" ||
                                 (string) wc.Attribute("props") == "conflicted" ||
                                 (string) wc.Attribute("tree-conflicted") == "true",
                    IsRemoteUpdated = repos != null &&
                                      ((string) repos.Attribute("item") ?? "none") != "none" ||
                                      repos != null && ((string) repos.Attribute("props") ?? "none") != "none"
                };
                status.NodeKind = KindOnDisk(status.FullPath);
                statuses.Add(status);
            }

            // svn status does not give the kind; items that are not on disk (deleted, missing) get it from svn info.
            var notOnDisk = statuses.Where(s => s.NodeKind == SvnNodeKind.None).ToList();
            if (notOnDisk.Count > 0)
            {
                // Items only in the repository are not found; svn still writes the others.
                var info = Svn("info", null, new[] { "--xml" }.Concat(notOnDisk.Select(s => Arg(s.FullPath))).ToArray());
                var entries = info.Output.Trim().Length > 0 ? XDocument.Parse(info.Output).Root.Elements("entry") : Enumerable.Empty<XElement>();
                var kinds = entries.Select(ReadInfo).ToDictionary(i => i.FullPath, i => i.NodeKind);
                foreach (var status in notOnDisk)
                {
                    SvnNodeKind kind;
                    if (kinds.TryGetValue(status.FullPath, out kind))
                        status.NodeKind = kind;
                }
            }
            return true;
        }

        /// <summary>
        /// The URL of the repository root, ending in '/'.
        /// </summary>
        public Uri GetRepositoryRoot(Uri uri)
        {
            return GetRepositoryRoot(new SvnUriTarget(uri));
        }

        public Uri GetRepositoryRoot(string path)
        {
            return GetRepositoryRoot(SvnTarget.FromString(path));
        }

        /// <summary>
        /// The URL of a working-copy item (ending in '/' for a directory); null when the path is not in a working
        /// copy.
        /// </summary>
        public Uri GetUriFromWorkingCopy(string path)
        {
            var run = Svn("info", null, "--xml", Arg(Full(path)));
            if (run.ExitCode != 0)
                return null;

            var info = ReadInfo(XDocument.Parse(run.Output).Root.Elements("entry").First());
            return info.NodeKind == SvnNodeKind.Directory ? WithSlash(info.Uri) : info.Uri;
        }

        /// <summary>
        /// Lists the directory: the handler gets the directory itself (Path "") and then each child.
        /// </summary>
        public bool List(SvnTarget target, EventHandler<SvnListEventArgs> listHandler)
        {
            // svn list leaves the directory itself out; svn info to depth immediates gives it first.
            var run = Check(Svn("info", RealmSource(target), "--xml", "--depth", "immediates", target.ToArgument()));
            var entries = XDocument.Parse(run.Output).Root.Elements("entry").ToList();
            for (int i = 0; i < entries.Count; i++)
            {
                var info = ReadInfo(entries[i]);
                var name = Uri.UnescapeDataString(info.Uri.AbsolutePath.TrimEnd('/'));
                listHandler(this, new SvnListEventArgs
                {
                    Path = i == 0 ? "" : (string) entries[i].Attribute("path"),
                    Name = name.Substring(name.LastIndexOf('/') + 1),
                    Entry = new SvnDirEntry
                    {
                        NodeKind = info.NodeKind,
                        Time = ParseTime((string) entries[i].Element("commit").Element("date"))
                    }
                });
            }
            return true;
        }

        /// <summary>
        /// Reads the log from Start (HEAD when not set) to End (0 when not set) and gives each revision to the
        /// handler, newest first when Start is the later one.
        /// </summary>
        public bool Log(Uri target, SvnLogArgs args, EventHandler<SvnLogEventArgs> logHandler)
        {
            var arguments = new List<string>
            {
                "--xml",
                "-r", (args.Start ?? SvnRevision.Head).ToArgument() + ":" + (args.End ?? 0L).ToArgument(),
                // Naming revision properties drops the standard ones unless they are named too.
                "--with-revprop", "svn:author", "--with-revprop", "svn:date", "--with-revprop", "svn:log"
            };
            foreach (var name in args.RetrieveProperties)
                arguments.AddRange(new[] { "--with-revprop", name });
            if (args.Limit > 0) arguments.AddRange(new[] { "--limit", args.Limit.ToString(CultureInfo.InvariantCulture) });
            if (args.RetrieveChangedPaths) arguments.Add("--verbose");
            if (args.StrictNodeHistory) arguments.Add("--stop-on-copy");
            arguments.Add(Url(target));

            var run = Check(Svn("log", target, arguments.ToArray()));
            foreach (var entry in XDocument.Parse(run.Output).Root.Elements("logentry"))
            {
                var log = new SvnLogEventArgs
                {
                    Revision = (long) entry.Attribute("revision"),
                    Author = (string) entry.Element("author"),
                    Time = ParseTime((string) entry.Element("date")),
                    LogMessage = (string) entry.Element("msg")
                };

                var paths = entry.Element("paths");
                if (paths != null)
                {
                    foreach (var changed in paths.Elements("path"))
                    {
                        log.ChangedPaths.Add(new SvnChangeItem
                        {
                            Path = changed.Value,
                            Action = ToChangeAction((string) changed.Attribute("action")),
                            NodeKind = ToNodeKind((string) changed.Attribute("kind")),
                            CopyFromPath = (string) changed.Attribute("copyfrom-path")
                        });
                    }
                }

                var revisionProperties = entry.Element("revprops");
                if (revisionProperties != null)
                {
                    foreach (var property in revisionProperties.Elements("property"))
                        log.RevisionProperties.Add(new SvnPropertyValue((string) property.Attribute("name"), PropertyText(property)));
                }

                logHandler(this, log);
            }
            return true;
        }

        // ---- Repository ----

        /// <summary>
        /// Copies the source (at args.Revision, else the source's revision, else HEAD) to a new URL in one commit.
        /// Fails with SVN_ERR_FS_ALREADY_EXISTS when the URL exists (svn copy would copy into it instead, so
        /// svnmucc does the copy).
        /// </summary>
        public bool RemoteCopy(SvnTarget source, Uri toUri, SvnCopyArgs args)
        {
            var messageFile = SvnCommandLine.WriteTempFile(args.LogMessage);
            try
            {
                var arguments = new List<string> { "-F", messageFile };
                AddRevisionProperties(arguments, args.LogProperties);
                var revision = args.Revision ?? source.Revision ?? SvnRevision.Head;
                arguments.AddRange(new[] { "cp", revision.ToArgument(), source.ToArgument(), Url(toUri) });
                Check(Run("svnmucc", null, toUri, null, null, arguments));
            }
            finally
            {
                File.Delete(messageFile);
            }
            return true;
        }

        public bool RemoteDelete(Uri uri, SvnDeleteArgs args)
        {
            var messageFile = SvnCommandLine.WriteTempFile(args.LogMessage);
            try
            {
                Check(Svn("delete", uri, "-F", messageFile, Url(uri)));
            }
            finally
            {
                File.Delete(messageFile);
            }
            return true;
        }

        // ---- Running svn ----

        private SvnRun Svn(string subcommand, object realmSource, params string[] arguments)
        {
            return Svn(subcommand, realmSource, null, null, arguments);
        }

        private SvnRun Svn(string subcommand, object realmSource, Action<string> onLine, params string[] arguments)
        {
            return Svn(subcommand, realmSource, onLine, null, arguments);
        }

        private SvnRun Svn(string subcommand, object realmSource, Action<string> onLine, Stream output, params string[] arguments)
        {
            return Run("svn", subcommand, realmSource, onLine, output, arguments);
        }

        /// <summary>
        /// Runs svn or svnmucc without prompts, with this client's configuration directory and credentials. When
        /// the server asks for credentials that svn does not have (or rejects them), asks the
        /// UserNamePasswordHandlers and runs again with what they give; the credentials are kept for the
        /// client's later calls. realmSource is the URL or working-copy path the server is found from.
        /// </summary>
        private SvnRun Run(string program, string subcommand, object realmSource, Action<string> onLine, Stream output, IEnumerable<string> arguments)
        {
            for (int prompt = 0; ; prompt++)
            {
                var all = new List<string>();
                if (subcommand != null) all.Add(subcommand);
                all.Add("--non-interactive");
                if (configDir != null) all.AddRange(new[] { "--config-dir", configDir });

                string input = null;
                if (userName != null)
                {
                    all.AddRange(new[] { "--username", userName, "--password-from-stdin" });
                    // Saved credentials go to the configuration directory's auth area; svn keeps a password there
                    // in plain text only when told so.
                    if (saveCredentials)
                        all.AddRange(new[] { "--config-option", "servers:global:store-plaintext-passwords=yes" });
                    else
                        all.Add("--no-auth-cache");
                    input = password ?? "";
                }
                all.AddRange(arguments);

                var run = SvnCommandLine.Run(program, all, input, onLine, output);
                bool authenticationFailed = run.HasCode((int) SvnErrorCode.SVN_ERR_RA_NOT_AUTHORIZED) || run.HasCode((int) SvnErrorCode.SVN_ERR_AUTHN_FAILED);
                // svn gives up after a few rejected answers as well.
                if (run.ExitCode == 0 || !authenticationFailed || !Authentication.HasUserNamePasswordHandlers || prompt == 3)
                    return run;

                var e = new SvnUserNamePasswordEventArgs(RealmUri(realmSource));
                Authentication.OnUserNamePassword(this, e);
                if (e.Cancel)
                    throw new SvnException("Authorization failed: no credentials for " + e.RealmUri + ".", SvnErrorCode.SVN_ERR_RA_NOT_AUTHORIZED);

                userName = e.UserName ?? "";
                password = e.Password;
                saveCredentials = e.Save;
            }
        }

        private static SvnRun Check(SvnRun run)
        {
            if (run.ExitCode != 0)
                throw run.ToException();
            return run;
        }

        /// <summary>
        /// The server part (scheme, host, port) of the URL of a target, for SvnUserNamePasswordEventArgs.RealmUri.
        /// </summary>
        private Uri RealmUri(object realmSource)
        {
            var uri = realmSource as Uri;
            var path = realmSource as string;
            if (uri == null && path != null)
                uri = GetUriFromWorkingCopy(File.Exists(path) || Directory.Exists(path) ? path : Path.GetDirectoryName(path));
            return uri == null ? null : new Uri(uri.GetLeftPart(UriPartial.Authority) + "/");
        }

        private static object RealmSource(SvnTarget target)
        {
            var uriTarget = target as SvnUriTarget;
            return uriTarget != null ? (object) uriTarget.Uri : target.TargetName;
        }

        private static object RealmSource(string path)
        {
            return path;
        }

        private Uri GetRepositoryRoot(SvnTarget target)
        {
            var run = Check(Svn("info", RealmSource(target), "--xml", target.ToArgument()));
            return WithSlash(ReadInfo(XDocument.Parse(run.Output).Root.Elements("entry").First()).RepositoryRoot);
        }

        /// <summary>
        /// svn info of every item under the path, by full path; empty when it cannot be read.
        /// </summary>
        private Dictionary<string, SvnInfoEventArgs> GetInfoTree(string path)
        {
            var run = Svn("info", null, "--xml", "--depth", "infinity", Arg(path));
            if (run.ExitCode != 0)
                return new Dictionary<string, SvnInfoEventArgs>();
            return XDocument.Parse(run.Output).Root.Elements("entry").Select(ReadInfo).ToDictionary(i => i.FullPath);
        }

        /// <summary>
        /// Adds the status columns and full path of a line that reports a touched item; false for other lines.
        /// </summary>
        private static bool ReadChangeLine(string line, List<KeyValuePair<string, string>> changes)
        {
            var change = ChangeLine.Match(line);
            if (!change.Success || line.Substring(0, 4).Trim() == "")
                return false;

            changes.Add(new KeyValuePair<string, string>(line.Substring(0, 4), SvnCommandLine.FullPathOf(change.Groups[5].Value)));
            return true;
        }

        /// <summary>
        /// Gives each text and property conflict that an update or merge left (the 'C' lines of its output) to the
        /// handler, and applies the handler's merged result where it gave one.
        /// </summary>
        private void RaiseConflicts(List<KeyValuePair<string, string>> changes, Action<object, SvnConflictEventArgs> handler)
        {
            var conflicted = changes.Where(c => c.Key[0] == 'C' || c.Key[1] == 'C').Select(c => c.Value).Distinct().ToList();
            if (conflicted.Count == 0)
                return;

            var run = Check(Svn("info", null, new[] { "--xml" }.Concat(conflicted.Select(Arg)).ToArray()));
            foreach (var entry in XDocument.Parse(run.Output).Root.Elements("entry"))
            {
                var path = Full((string) entry.Attribute("path"));
                var events = new List<SvnConflictEventArgs>();
                var tempFiles = new List<string>();

                foreach (var conflict in entry.Elements("conflict"))
                {
                    var type = (string) conflict.Attribute("type");
                    if (type == "text")
                    {
                        events.Add(new SvnConflictEventArgs
                        {
                            ConflictType = SvnConflictType.Content,
                            FullPath = path,
                            MyFile = path,
                            TheirFile = (string) conflict.Element("cur-base-file")
                        });
                    }
                    else if (type == "property")
                    {
                        // The incoming side: the item at the right-hand version of the update or merge.
                        var right = conflict.Elements("version").FirstOrDefault(v => (string) v.Attribute("side") == "source-right");
                        var theirs = right == null ? null : new SvnUriTarget(new Uri(
                            ((string) right.Attribute("repos-url")).TrimEnd('/') + "/" + Uri.EscapeUriString((string) right.Attribute("path-in-repos"))),
                            (long) right.Attribute("revision"));

                        foreach (var name in ConflictedPropertyNames((string) conflict.Element("prop-file")))
                        {
                            var mine = ReadProperty(Svn("propget", null, "--xml", name, Arg(path)));
                            var their = theirs == null ? null : ReadProperty(Svn("propget", theirs.Uri, "--xml", name, theirs.TargetName + "@" + theirs.Revision.ToArgument()));
                            var e = new SvnConflictEventArgs
                            {
                                ConflictType = SvnConflictType.Property,
                                FullPath = path,
                                PropertyName = name,
                                MyFile = SvnCommandLine.WriteTempFile(mine),
                                TheirFile = SvnCommandLine.WriteTempFile(their)
                            };
                            tempFiles.Add(e.MyFile);
                            tempFiles.Add(e.TheirFile);
                            events.Add(e);
                        }
                    }
                }

                try
                {
                    foreach (var e in events)
                    {
                        handler(this, e);
                        if (e.Choice != SvnAccept.Merged || e.MergedFile == null)
                            continue;

                        if (e.ConflictType == SvnConflictType.Property)
                            Check(Svn("propset", null, e.PropertyName, "-F", e.MergedFile, Arg(path)));
                        else
                            File.Copy(e.MergedFile, path, true);
                    }

                    // svn resolves all conflicts of an item at once, so only when the handler merged them all.
                    if (events.Count > 0 && events.All(e => e.Choice == SvnAccept.Merged && e.MergedFile != null) &&
                        !entry.Elements("conflict").Any(c => (string) c.Attribute("type") == "tree"))
                    {
                        Check(Svn("resolve", null, "--accept", "working", Arg(path)));
                    }
                }
                finally
                {
                    foreach (var file in tempFiles)
                        File.Delete(file);
                }
            }
        }

        /// <summary>
        /// The properties a .prej file reports ("Trying to change property 'svn:ignore'").
        /// </summary>
        private static IEnumerable<string> ConflictedPropertyNames(string rejectFile)
        {
            if (rejectFile == null || !File.Exists(rejectFile))
                return Enumerable.Empty<string>();
            return File.ReadAllLines(rejectFile)
                .Select(line => Regex.Match(line, @"^Trying to .*property '([^']+)'"))
                .Where(m => m.Success)
                .Select(m => m.Groups[1].Value)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The value of svn propget --xml; null when the item does not have the property (svn warns W200017).
        /// </summary>
        private static string ReadProperty(SvnRun run)
        {
            bool notFound = run.HasCode(200017) && run.Errors.All(e => e.Key == 200017 || e.Key == 200000);
            if (run.ExitCode != 0 && !notFound)
                throw run.ToException();

            var property = XDocument.Parse(run.Output).Descendants("property").FirstOrDefault();
            return property == null ? null : PropertyText(property);
        }

        private static string PropertyText(XElement property)
        {
            if ((string) property.Attribute("encoding") == "base64")
                return Encoding.UTF8.GetString(Convert.FromBase64String(property.Value));
            return property.Value;
        }

        private static SvnInfoEventArgs ReadInfo(XElement entry)
        {
            var info = new SvnInfoEventArgs
            {
                FullPath = Full((string) entry.Attribute("path")),
                Uri = new Uri((string) entry.Element("url")),
                RepositoryRoot = new Uri((string) entry.Element("repository").Element("root")),
                Revision = ParseRevision((string) entry.Attribute("revision")),
                NodeKind = ToNodeKind((string) entry.Attribute("kind"))
            };

            var textConflict = entry.Elements("conflict").FirstOrDefault(c => (string) c.Attribute("type") == "text");
            if (textConflict != null)
            {
                info.ConflictOld = (string) textConflict.Element("prev-base-file");
                info.ConflictNew = (string) textConflict.Element("cur-base-file");
            }
            return info;
        }

        private static void AddRevision(List<string> arguments, SvnRevision revision)
        {
            var value = revision == null ? null : revision.ToArgument();
            if (value != null)
                arguments.AddRange(new[] { "-r", value });
        }

        private static void AddDepth(List<string> arguments, string option, SvnDepth depth)
        {
            switch (depth)
            {
                case SvnDepth.Empty:
                    arguments.AddRange(new[] { option, "empty" });
                    break;
                case SvnDepth.Infinity:
                    arguments.AddRange(new[] { option, "infinity" });
                    break;
            }
        }

        private static void AddRevisionProperties(List<string> arguments, SvnRevisionPropertyCollection properties)
        {
            foreach (var property in properties)
                arguments.AddRange(new[] { "--with-revprop", property.Key + "=" + property.Value });
        }

        private static SvnStatus ToStatus(string item)
        {
            switch (item)
            {
                case "unversioned": return SvnStatus.NotVersioned;
                case "normal": return SvnStatus.Normal;
                case "added": return SvnStatus.Added;
                case "missing": return SvnStatus.Missing;
                case "deleted": return SvnStatus.Deleted;
                case "replaced": return SvnStatus.Replaced;
                case "modified": return SvnStatus.Modified;
                case "conflicted": return SvnStatus.Conflicted;
                case "ignored": return SvnStatus.Ignored;
                case "obstructed": return SvnStatus.Obstructed;
                case "external": return SvnStatus.External;
                case "incomplete": return SvnStatus.Incomplete;
                default: return SvnStatus.None;
            }
        }

        private static SvnNodeKind ToNodeKind(string kind)
        {
            switch (kind)
            {
                case "file": return SvnNodeKind.File;
                case "dir": return SvnNodeKind.Directory;
                case null: case "": case "none": return SvnNodeKind.None;
                default: return SvnNodeKind.Unknown;
            }
        }

        private static SvnChangeAction ToChangeAction(string action)
        {
            switch (action)
            {
                case "A": return SvnChangeAction.Add;
                case "D": return SvnChangeAction.Delete;
                case "M": return SvnChangeAction.Modify;
                case "R": return SvnChangeAction.Replace;
                default: return SvnChangeAction.None;
            }
        }

        private static SvnNodeKind KindOnDisk(string path)
        {
            if (Directory.Exists(path)) return SvnNodeKind.Directory;
            if (File.Exists(path)) return SvnNodeKind.File;
            return SvnNodeKind.None;
        }

        /// <summary>
        /// The revision number of an info entry; -1 for none (svn writes a sentence in its place for some copied
        /// items).
        /// </summary>
        private static long ParseRevision(string revision)
        {
            long number;
            return long.TryParse(revision, NumberStyles.None, CultureInfo.InvariantCulture, out number) ? number : -1;
        }

        private static DateTime ParseTime(string time)
        {
            return DateTime.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        private static string Full(string path)
        {
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// A working-copy path as an argument (see SvnTarget.ToArgument).
        /// </summary>
        private static string Arg(string path)
        {
            return new SvnPathTarget(path).ToArgument();
        }

        private static string Url(Uri uri)
        {
            return new SvnUriTarget(uri).ToArgument();
        }

        private static Uri WithSlash(Uri uri)
        {
            return uri.AbsoluteUri.EndsWith("/") ? uri : new Uri(uri.AbsoluteUri + "/");
        }
    }
}

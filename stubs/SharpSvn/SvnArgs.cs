// Stand-in for SharpSvn's argument classes, written for this project from its callers: the options of one
// SvnClient call, turned into options of the Subversion command-line client.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SharpSvn
{
    /// <summary>
    /// Revision properties to set with a commit (svn --with-revprop NAME=VALUE).
    /// </summary>
    public class SvnRevisionPropertyCollection : Collection<KeyValuePair<string, string>>
    {
        public void Add(string name, string value)
        {
            Add(new KeyValuePair<string, string>(name, value));
        }
    }

    /// <summary>
    /// Names of revision properties to read with the log.
    /// </summary>
    public class SvnRevisionPropertyNameCollection : Collection<string>
    {
    }

    public class SvnStatusArgs
    {
        public SvnDepth Depth { get; set; }
        public bool RetrieveAllEntries { get; set; }
        public bool RetrieveIgnoredEntries { get; set; }
        public bool RetrieveRemoteStatus { get; set; }
    }

    public class SvnUpdateArgs
    {
        public SvnDepth Depth { get; set; }

        /// <summary>
        /// Makes Depth the working copy's new depth (svn --set-depth) rather than the depth of this update.
        /// </summary>
        public bool KeepDepth { get; set; }

        public SvnRevision Revision { get; set; }

        public event EventHandler<SvnProgressEventArgs> Progress;
        public event EventHandler<SvnConflictEventArgs> Conflict;
        public event EventHandler<SvnNotifyEventArgs> Notify;

        internal bool HasNotifyHandlers
        {
            get { return Notify != null; }
        }

        internal void OnProgress(object sender, SvnProgressEventArgs e)
        {
            Progress?.Invoke(sender, e);
        }

        internal void OnConflict(object sender, SvnConflictEventArgs e)
        {
            Conflict?.Invoke(sender, e);
        }

        internal void OnNotify(object sender, SvnNotifyEventArgs e)
        {
            Notify?.Invoke(sender, e);
        }
    }

    public class SvnMergeArgs
    {
        public SvnDepth Depth { get; set; }

        public event EventHandler<SvnProgressEventArgs> Progress;
        public event EventHandler<SvnConflictEventArgs> Conflict;

        internal void OnProgress(object sender, SvnProgressEventArgs e)
        {
            Progress?.Invoke(sender, e);
        }

        internal void OnConflict(object sender, SvnConflictEventArgs e)
        {
            Conflict?.Invoke(sender, e);
        }
    }

    public class SvnCommitArgs
    {
        public SvnCommitArgs()
        {
            LogProperties = new SvnRevisionPropertyCollection();
        }

        public SvnDepth Depth { get; set; }
        public string LogMessage { get; set; }
        public SvnRevisionPropertyCollection LogProperties { get; private set; }
    }

    public class SvnCopyArgs
    {
        public SvnCopyArgs()
        {
            LogProperties = new SvnRevisionPropertyCollection();
        }

        /// <summary>
        /// The revision of the source to copy; HEAD when not set.
        /// </summary>
        public SvnRevision Revision { get; set; }

        public string LogMessage { get; set; }
        public SvnRevisionPropertyCollection LogProperties { get; private set; }
    }

    public class SvnDeleteArgs
    {
        /// <summary>
        /// Deletes modified and unversioned items as well.
        /// </summary>
        public bool Force { get; set; }

        /// <summary>
        /// Schedules the deletion but leaves the items on disk.
        /// </summary>
        public bool KeepLocal { get; set; }

        /// <summary>
        /// The log message of a delete in the repository.
        /// </summary>
        public string LogMessage { get; set; }
    }

    public class SvnRevertArgs
    {
        public SvnDepth Depth { get; set; }
    }

    public class SvnExportArgs
    {
        public SvnRevision Revision { get; set; }
    }

    public class SvnImportArgs
    {
        public SvnDepth Depth { get; set; }
        public string LogMessage { get; set; }
    }

    public class SvnLogArgs
    {
        public SvnLogArgs()
        {
            RetrieveProperties = new SvnRevisionPropertyNameCollection();
        }

        /// <summary>
        /// The revision the log starts at (HEAD when not set), going towards End (0 when not set).
        /// </summary>
        public SvnRevision Start { get; set; }

        public SvnRevision End { get; set; }

        /// <summary>
        /// The most entries to give; 0 for all.
        /// </summary>
        public int Limit { get; set; }

        public bool RetrieveChangedPaths { get; set; }

        /// <summary>
        /// Revision properties to read besides author, date and log message.
        /// </summary>
        public SvnRevisionPropertyNameCollection RetrieveProperties { get; private set; }

        /// <summary>
        /// Stops at the copy that created the path (svn --stop-on-copy).
        /// </summary>
        public bool StrictNodeHistory { get; set; }
    }
}

// Stand-in for SharpSvn's result and event-argument classes, written for this project from its callers: what
// the Subversion command-line client reports (mostly read from its --xml output), in the shape the callers
// read it.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SharpSvn
{
    /// <summary>
    /// svn info of one item.
    /// </summary>
    public class SvnInfoEventArgs : EventArgs
    {
        public Uri Uri { get; internal set; }
        public long Revision { get; internal set; }

        internal string FullPath { get; set; }
        internal Uri RepositoryRoot { get; set; }
        internal SvnNodeKind NodeKind { get; set; }

        /// <summary>
        /// Of a text conflict: the file with the base the local changes were made on (file.rOLD).
        /// </summary>
        public string ConflictOld { get; internal set; }

        /// <summary>
        /// Of a text conflict: the file with the incoming version (file.rNEW).
        /// </summary>
        public string ConflictNew { get; internal set; }
    }

    /// <summary>
    /// svn status of one item.
    /// </summary>
    public class SvnStatusEventArgs : EventArgs
    {
        public string FullPath { get; internal set; }
        public SvnNodeKind NodeKind { get; internal set; }
        public SvnStatus LocalContentStatus { get; internal set; }

        /// <summary>
        /// A text, property or tree conflict waits on the item.
        /// </summary>
        public bool Conflicted { get; internal set; }

        /// <summary>
        /// The repository has a newer version of the item (only with RetrieveRemoteStatus).
        /// </summary>
        public bool IsRemoteUpdated { get; internal set; }
    }

    public class SvnDirEntry
    {
        public SvnNodeKind NodeKind { get; internal set; }

        /// <summary>
        /// When the item last changed (UTC).
        /// </summary>
        public DateTime Time { get; internal set; }
    }

    /// <summary>
    /// One item of a listing: the listed directory itself (Path "") or one of its children.
    /// </summary>
    public class SvnListEventArgs : EventArgs
    {
        public string Path { get; internal set; }
        public string Name { get; internal set; }
        public SvnDirEntry Entry { get; internal set; }
    }

    public class SvnPropertyValue
    {
        public SvnPropertyValue(string key, string value)
        {
            Key = key;
            StringValue = value;
        }

        public string Key { get; private set; }
        public string StringValue { get; private set; }
    }

    public class SvnPropertyCollection : KeyedCollection<string, SvnPropertyValue>
    {
        protected override string GetKeyForItem(SvnPropertyValue item)
        {
            return item.Key;
        }
    }

    /// <summary>
    /// A path a revision changed (svn log -v).
    /// </summary>
    public class SvnChangeItem
    {
        /// <summary>
        /// The path from the repository root, e.g. "/tags/1.0.0".
        /// </summary>
        public string Path { get; internal set; }
        public SvnChangeAction Action { get; internal set; }
        public SvnNodeKind NodeKind { get; internal set; }

        /// <summary>
        /// Where a copied path was copied from; null when not copied.
        /// </summary>
        public string CopyFromPath { get; internal set; }
    }

    public class SvnChangeItemCollection : Collection<SvnChangeItem>
    {
    }

    /// <summary>
    /// One revision of a log.
    /// </summary>
    public class SvnLogEventArgs : EventArgs
    {
        public SvnLogEventArgs()
        {
            ChangedPaths = new SvnChangeItemCollection();
            RevisionProperties = new SvnPropertyCollection();
        }

        public long Revision { get; internal set; }
        public string Author { get; internal set; }

        /// <summary>
        /// When the revision was committed (UTC).
        /// </summary>
        public DateTime Time { get; internal set; }

        public string LogMessage { get; internal set; }
        public SvnChangeItemCollection ChangedPaths { get; private set; }
        public SvnPropertyCollection RevisionProperties { get; private set; }

        /// <summary>
        /// Keeps the data for use after the handler returns. These arguments are read whole from svn's output
        /// and never reused, so there is nothing to copy.
        /// </summary>
        public void Detach()
        {
        }
    }

    public class SvnNotifyEventArgs : EventArgs
    {
        public SvnNodeKind NodeKind { get; internal set; }

        /// <summary>
        /// The revision of the item before the update; -1 for an item that was not there.
        /// </summary>
        public long OldRevision { get; internal set; }

        public long Revision { get; internal set; }
    }

    /// <summary>
    /// How far an operation has got. The command-line client reports items, not bytes: Progress counts the
    /// items handled so far and TotalProgress is -1 (unknown). Both are ints, the type of the progress
    /// reporting the callers hand them to.
    /// </summary>
    public class SvnProgressEventArgs : EventArgs
    {
        public int Progress { get; internal set; }
        public int TotalProgress { get; internal set; }
    }

    /// <summary>
    /// A conflict that an update or merge left. The handler can merge it itself: it writes the result to a file,
    /// sets MergedFile and sets Choice to Merged. Otherwise the conflict stays for later.
    /// </summary>
    public class SvnConflictEventArgs : EventArgs
    {
        public SvnConflictType ConflictType { get; internal set; }

        /// <summary>
        /// The conflicted file of a text conflict; of a property conflict, a file holding the local value.
        /// </summary>
        public string MyFile { get; internal set; }

        /// <summary>
        /// The file with the incoming version; of a property conflict, a file holding the incoming value.
        /// </summary>
        public string TheirFile { get; internal set; }

        public string PropertyName { get; internal set; }

        public SvnAccept Choice { get; set; }
        public string MergedFile { get; set; }

        /// <summary>
        /// The conflicted working-copy item.
        /// </summary>
        internal string FullPath { get; set; }
    }

    public class SvnCommitResult
    {
        public long Revision { get; internal set; }
    }

    /// <summary>
    /// A range of merged revisions: START (excluded) to END (included), as svn_merge_range_t holds it.
    /// </summary>
    public class SvnMergeRange
    {
        public SvnMergeRange(long start, long end)
        {
            Start = start;
            End = end;
        }

        public long Start { get; private set; }
        public long End { get; private set; }
    }

    public class SvnMergeRangeCollection : Collection<SvnMergeRange>
    {
    }

    /// <summary>
    /// The revisions merged into a target from one source.
    /// </summary>
    public class SvnMergeItem
    {
        public SvnMergeItem(Uri uri)
        {
            Uri = uri;
            MergeRanges = new SvnMergeRangeCollection();
        }

        public Uri Uri { get; private set; }
        public SvnMergeRangeCollection MergeRanges { get; private set; }
    }

    /// <summary>
    /// Merge sources by URL; a URL is found with or without a trailing slash.
    /// </summary>
    public class SvnMergeItemCollection : KeyedCollection<Uri, SvnMergeItem>
    {
        public SvnMergeItemCollection()
            : base(new UriComparer())
        {
        }

        protected override Uri GetKeyForItem(SvnMergeItem item)
        {
            return item.Uri;
        }

        private class UriComparer : IEqualityComparer<Uri>
        {
            public bool Equals(Uri x, Uri y)
            {
                return Key(x) == Key(y);
            }

            public int GetHashCode(Uri obj)
            {
                return Key(obj).GetHashCode();
            }

            private static string Key(Uri uri)
            {
                return uri.AbsoluteUri.TrimEnd('/');
            }
        }
    }

    /// <summary>
    /// The merge info (svn:mergeinfo) of a working-copy item.
    /// </summary>
    public class SvnAppliedMergeInfo
    {
        public SvnAppliedMergeInfo()
        {
            AppliedMerges = new SvnMergeItemCollection();
        }

        public SvnMergeItemCollection AppliedMerges { get; private set; }
    }
}

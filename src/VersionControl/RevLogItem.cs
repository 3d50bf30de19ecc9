/*
 * Wraps one SharpSvn log entry for display in history and merge views. Each property falls back to
 * a default when no entry is held: revision -1, empty author and message, the current time. The
 * mx:metadata revision property is parsed into RevisionMetadata on every read, and the changed
 * paths are mapped to file status items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.Utility;
using SharpSvn;

namespace Zenranix.Modeler.VersionControl
{
    public class RevLogItem
    {
        /// <summary>
        /// This one instance is shared by every item without metadata, so changes to it would show
        /// in all of them.
        /// </summary>
        private static readonly RevisionMetadata EMPTY_METADATA = new RevisionMetadata { ModelerVersion = "(unknown)" };

        public RevLogItem(SvnLogEventArgs svnLogItem)
        {
            SvnLogItem = svnLogItem;
        }

        SvnLogEventArgs SvnLogItem { get; set; }

        public long Revision
        {
            get { return (SvnLogItem != null) ? SvnLogItem.Revision : -1; }
        }

        public string Author
        {
            get { return (SvnLogItem != null) ? SvnLogItem.Author : ""; }
        }

        public DateTime Time
        {
            // The SVN time is marked as UTC before converting, so it displays in the machine's
            // local time.
            get { return (SvnLogItem != null) ? DateTime.SpecifyKind(SvnLogItem.Time, DateTimeKind.Utc).ToLocalTime() : DateTime.Now; }
        }

        public string UserMessage
        {
            get { return (SvnLogItem != null) ? SvnLogItem.LogMessage : ""; }
        }

        public bool VersionChanged { get; set; }

        public RevisionMetadata Metadata
        {
            get
            {
                // The JSON is parsed again on each access; nothing is cached.
                bool hasRevisionProperty = (SvnLogItem != null) && SvnLogItem.RevisionProperties.Contains("mx:metadata");
                return (hasRevisionProperty) ? RevisionMetadata.FromJson(SvnLogItem.RevisionProperties["mx:metadata"].StringValue) : EMPTY_METADATA;
            }
        }

        public IEnumerable<RevFileStatusItem> ChangesOnDisk
        {
            get 
            {
                var changes = new List<RevFileStatusItem>();

                // Only file changes are listed: directories and .mpr paths are dropped. For
                // example, adding a .mpr file and a directory yields nothing.
                if (SvnLogItem != null)
                    changes.AddRange(from changeItem in SvnLogItem.ChangedPaths
                                     where changeItem.NodeKind == SvnNodeKind.File
                                     where !changeItem.Path.EndsWith(".mpr")
                                     select new RevFileStatusItem(GetStatus(changeItem.Action), changeItem.Path));

                return changes;
            } 
        }

        static ProjectStatusKind GetStatus(SvnChangeAction action)
        {
            switch (action)
            {
                case SvnChangeAction.Add: return ProjectStatusKind.Added;
                case SvnChangeAction.Delete: return ProjectStatusKind.Deleted;
                // Replace counts as Modified; actions other than the four listed map to Normal.
                case SvnChangeAction.Modify: case SvnChangeAction.Replace: return ProjectStatusKind.Modified;
                default: return ProjectStatusKind.Normal;
            }
        }

        public override string ToString()
        {
            return Revision.ToString();
        }
    }
}

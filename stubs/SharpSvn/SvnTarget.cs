// Stand-in for SharpSvn's targets and revisions (SvnTarget, SvnUriTarget, SvnPathTarget, SvnRevision,
// SvnRevisionRange), written for this project from its callers: what an operation works on, written as the
// Subversion command-line client takes it.

using System;
using System.IO;

namespace SharpSvn
{
    /// <summary>
    /// A revision: a number, or a keyword (HEAD, BASE).
    /// </summary>
    public class SvnRevision
    {
        public SvnRevision(long revision)
        {
            RevisionType = SvnRevisionType.Number;
            Revision = revision;
        }

        public SvnRevision(SvnRevisionType type)
        {
            RevisionType = type;
            Revision = -1;
        }

        public static SvnRevision Head
        {
            get { return new SvnRevision(SvnRevisionType.Head); }
        }

        public SvnRevisionType RevisionType { get; private set; }

        public long Revision { get; private set; }

        public static implicit operator SvnRevision(long revision)
        {
            return new SvnRevision(revision);
        }

        /// <summary>
        /// Two revisions are equal when they are the same keyword or the same number.
        /// </summary>
        public static bool operator ==(SvnRevision left, SvnRevision right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return false;
            return left.RevisionType == right.RevisionType && left.Revision == right.Revision;
        }

        public static bool operator !=(SvnRevision left, SvnRevision right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == obj as SvnRevision;
        }

        public override int GetHashCode()
        {
            return ((int)RevisionType * 397) ^ Revision.GetHashCode();
        }

        /// <summary>
        /// The revision as svn's -r option takes it; null for no revision.
        /// </summary>
        internal string ToArgument()
        {
            switch (RevisionType)
            {
                case SvnRevisionType.Number: return Revision.ToString();
                case SvnRevisionType.Head: return "HEAD";
                case SvnRevisionType.Base: return "BASE";
                default: return null;
            }
        }
    }

    /// <summary>
    /// The range START:END of a merge; START above END merges in reverse.
    /// </summary>
    public class SvnRevisionRange
    {
        public SvnRevisionRange(long start, long end)
        {
            StartRevision = new SvnRevision(start);
            EndRevision = new SvnRevision(end);
        }

        public SvnRevision StartRevision { get; private set; }

        public SvnRevision EndRevision { get; private set; }
    }

    /// <summary>
    /// A repository URL or a working-copy path, with the revision to look at (if any).
    /// </summary>
    public abstract class SvnTarget
    {
        protected SvnTarget(SvnRevision revision)
        {
            Revision = revision;
        }

        public SvnRevision Revision { get; private set; }

        /// <summary>
        /// The target as the command line takes it: the URL or the full path.
        /// </summary>
        public abstract string TargetName { get; }

        /// <summary>
        /// A URL target for a string holding a URL (scheme://...), a path target otherwise.
        /// </summary>
        public static SvnTarget FromString(string value)
        {
            if (value.Contains("://"))
                return new SvnUriTarget(new Uri(value));
            return new SvnPathTarget(value);
        }

        public static SvnTarget FromUri(Uri uri)
        {
            return new SvnUriTarget(uri);
        }

        public static implicit operator SvnTarget(Uri uri)
        {
            return new SvnUriTarget(uri);
        }

        /// <summary>
        /// The target as an argument: svn reads a last '@' in the final path segment as a peg revision, so a
        /// name with '@' gets an empty one added.
        /// </summary>
        internal string ToArgument()
        {
            var name = TargetName;
            var lastSegment = name.Substring(name.LastIndexOf('/') + 1);
            return lastSegment.Contains("@") ? name + "@" : name;
        }
    }

    public class SvnUriTarget : SvnTarget
    {
        public SvnUriTarget(Uri uri)
            : this(uri, null)
        {
        }

        public SvnUriTarget(Uri uri, SvnRevision revision)
            : base(revision)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        public override string TargetName
        {
            get { return Uri.AbsoluteUri; }
        }
    }

    public class SvnPathTarget : SvnTarget
    {
        public SvnPathTarget(string path)
            : base(null)
        {
            FullPath = Path.GetFullPath(path);
        }

        public SvnPathTarget(string path, SvnRevisionType revisionType)
            : base(new SvnRevision(revisionType))
        {
            FullPath = Path.GetFullPath(path);
        }

        public string FullPath { get; private set; }

        public override string TargetName
        {
            get { return FullPath; }
        }
    }
}

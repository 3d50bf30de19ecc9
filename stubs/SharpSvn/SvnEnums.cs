// Stand-in for SharpSvn's enumerations, written for this project from its callers. Each value matches a word of
// the Subversion command-line client's XML output or one of its options.

namespace SharpSvn
{
    /// <summary>How deep an operation goes (svn --depth); Unknown leaves it to svn.</summary>
    public enum SvnDepth
    {
        Unknown,
        Empty,
        Infinity
    }

    public enum SvnNodeKind
    {
        None,
        File,
        Directory,
        Unknown
    }

    /// <summary>The status of a working-copy item, as svn status --xml names it.</summary>
    public enum SvnStatus
    {
        None,
        NotVersioned,
        Normal,
        Added,
        Missing,
        Deleted,
        Replaced,
        Modified,
        Conflicted,
        Ignored,
        Obstructed,
        External,
        Incomplete
    }

    /// <summary>What a revision did to a path (svn log -v: A, D, M, R).</summary>
    public enum SvnChangeAction
    {
        None,
        Add,
        Delete,
        Modify,
        Replace
    }

    public enum SvnConflictType
    {
        Content,
        Property
    }

    /// <summary>How a conflict is resolved: left for later, or with the file the handler merged.</summary>
    public enum SvnAccept
    {
        Postpone,
        Merged
    }

    public enum SvnRevisionType
    {
        None,
        Number,
        Base,
        Head
    }

    /// <summary>
    /// Subversion error codes (svn_error_codes.h) that the callers check; any other code the client reports is
    /// kept as its number.
    /// </summary>
    public enum SvnErrorCode
    {
        SVN_ERR_ENTRY_EXISTS = 150002,
        SVN_ERR_WC_OBSTRUCTED_UPDATE = 155000,
        SVN_ERR_WC_NOT_UP_TO_DATE = 155011,
        SVN_ERR_WC_UPGRADE_REQUIRED = 155036,
        SVN_ERR_FS_ALREADY_EXISTS = 160020,
        SVN_ERR_FS_TXN_OUT_OF_DATE = 160028,
        SVN_ERR_RA_NOT_AUTHORIZED = 170001,
        SVN_ERR_RA_OUT_OF_DATE = 170004,
        SVN_ERR_CLIENT_MERGE_UPDATE_REQUIRED = 195020,
        SVN_ERR_AUTHN_FAILED = 215004
    }
}

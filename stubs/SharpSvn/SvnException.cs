// Stand-in for SharpSvn's exceptions (SvnException and the subclasses the callers catch), written for this
// project from its callers. They are made from the "svn: E<code>: <message>" lines the Subversion command-line
// client writes to stderr.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SharpSvn
{
    public class SvnException : Exception
    {
        public SvnException(string message, SvnErrorCode errorCode)
            : base(message)
        {
            SvnErrorCode = errorCode;
        }

        public SvnErrorCode SvnErrorCode { get; private set; }

        /// <summary>
        /// The exception for the error lines of a failed svn run. svn writes an error chain from the outermost
        /// error inwards; the code of the exception is the first one in the chain that decides how callers
        /// handle the failure, else the outermost one. The message holds the whole chain.
        /// </summary>
        internal static SvnException FromErrors(IList<KeyValuePair<int, string>> errors)
        {
            var message = string.Join(Environment.NewLine, errors.Select(e => e.Value));
            var code = errors.Select(e => e.Key).Where(IsDecisive).DefaultIfEmpty(errors[0].Key).First();

            switch ((SvnErrorCode) code)
            {
                case SvnErrorCode.SVN_ERR_WC_OBSTRUCTED_UPDATE:
                    return new SvnObstructedUpdateException(message, (SvnErrorCode) code);
                case SvnErrorCode.SVN_ERR_FS_TXN_OUT_OF_DATE:
                case SvnErrorCode.SVN_ERR_WC_NOT_UP_TO_DATE:
                case SvnErrorCode.SVN_ERR_RA_OUT_OF_DATE:
                    return new SvnFileSystemOutOfDateException(message, (SvnErrorCode) code);
            }

            // The entry category of svn_error_codes.h.
            if (code >= 150000 && code < 155000)
            {
                // The message names the entry in quotes, e.g. "'/path' is already under version control".
                var target = Regex.Match(errors.First(e => e.Key == code).Value, "'([^']*)'");
                return new SvnEntryException(message, (SvnErrorCode) code, target.Success ? target.Groups[1].Value : "");
            }

            return new SvnException(message, (SvnErrorCode) code);
        }

        private static bool IsDecisive(int code)
        {
            return Enum.IsDefined(typeof(SvnErrorCode), code) && code != (int) SvnErrorCode.SVN_ERR_AUTHN_FAILED ||
                   code >= 150000 && code < 155000;
        }
    }

    /// <summary>
    /// An error about a working-copy entry (codes 150000-154999).
    /// </summary>
    public class SvnEntryException : SvnException
    {
        public SvnEntryException(string message, SvnErrorCode errorCode, string targets)
            : base(message, errorCode)
        {
            Targets = targets;
        }

        /// <summary>
        /// The path the error names.
        /// </summary>
        public string Targets { get; private set; }
    }

    public class SvnObstructedUpdateException : SvnException
    {
        public SvnObstructedUpdateException(string message, SvnErrorCode errorCode)
            : base(message, errorCode)
        {
        }
    }

    /// <summary>
    /// A commit of items that are out of date with the repository.
    /// </summary>
    public class SvnFileSystemOutOfDateException : SvnException
    {
        public SvnFileSystemOutOfDateException(string message, SvnErrorCode errorCode)
            : base(message, errorCode)
        {
        }
    }
}

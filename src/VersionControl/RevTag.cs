using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.VersionControl
{
    /// <summary>
    /// Represents an annotated tag in the SVN repository.
    /// </summary>
    public class RevTag
    {
        /// <summary>
        /// All three values are set only here and have private setters, so a tag's version,
        /// location and log entry never change afterwards.
        /// </summary>
        public RevTag(Version version, IRevLine branch, RevLogItem logItem)
        {
            Version = version;
            Branch = branch;
            LogItem = logItem;
        }

        /// <summary>
        /// The version number of the tag
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// The location of the tag
        /// </summary>
        public IRevLine Branch { get; private set; }

        /// <summary>
        /// The log message of the tag.
        /// </summary>
        public RevLogItem LogItem { get; private set; }
    }
}

/*
 * Holds the data gathered for a version control commit: the project, message, SVN statuses,
 * revision metadata and whether an update is needed. It starts with no project, an empty message
 * and an empty status list.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using SharpSvn;

namespace Zenranix.Modeler.VersionControl
{
    public class CommitState
    {
        public CommitState()
        {
		    Project = null;
            Message = "";
            Statuses = new List<SvnStatusEventArgs>();
            Metadata = null;
        }

        public IProject Project { get; set; }

        public string Message { get; set; }

        public List<SvnStatusEventArgs> Statuses { get; private set; }

        public RevisionMetadata Metadata { get; set; }

        /// <summary>
        /// The constructor does not set this flag, so it starts false.
        /// </summary>
        public bool IsUpdateNecessary { get; set; }
    }
}

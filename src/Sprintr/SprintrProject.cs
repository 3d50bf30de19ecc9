/*
 * Holds one Sprintr project's identity, summary, image and SVN location, and gives its
 * version-control lines and locations through a repository wrapper built from the project.
 * Equality and hashing use only the project ID.
 */
using System;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using System.Collections.Generic;

namespace Zenranix.Modeler.Sprintr
{
	public class SprintrProject : ISprintrProject
	{
		public SprintrProject(string projectID, string name, string summary, bool svnEnabled, string svnLocation, string base64Image, bool externalTeamServer)
		{
			ProjectID = projectID;
			Name = name;
			Summary = summary;
			SvnEnabled = svnEnabled;
			// Forces a trailing slash so paths can be appended directly: "repo" becomes "repo/". A
			// null location throws here.
			SvnLocation = svnLocation.EndsWith("/") ? svnLocation : svnLocation + "/";
			Base64Image = base64Image;
			ExternalTeamServer = externalTeamServer;
		}

		public string ProjectID { get; private set; }
		public string Name { get; private set; }
		public string Summary { get; private set; }
		public bool SvnEnabled { get; private set; }
		public string SvnLocation { get; private set; }
		public string Base64Image { get; private set; }
		public bool ExternalTeamServer { get; private set; }

		public Result<List<IRevLine>> RetrieveLines()
		{
			// Branch lookup runs against the SVN repository of this project; its error message is
			// passed on when it fails.
			Result<IEnumerable<IRevLine>> branches = SvnUtil.GetBranches(new RevSprintrRepository(this));

			if (!branches.Successful)
				return Result.Failure<List<IRevLine>>(branches.ErrorMessage);
			var lines = new List<IRevLine>();
			// Trunk always comes first, followed by the branches in the order SvnUtil returns
			// them.
			lines.Add(RevLine.Trunk());
			lines.AddRange(branches.Value);
			return Result.Success(lines); 
		}

		public bool Equals(SprintrProject other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Equals(other.ProjectID, ProjectID);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// An exact type check, so an instance of a derived type never equals a SprintrProject
			// even with the same ID.
			if (obj.GetType() != typeof(SprintrProject)) return false;
			return Equals((SprintrProject)obj);
		}

		public override int GetHashCode()
		{
			// Hashes only ProjectID to match Equals; a null ID hashes to 0.
			return ProjectID == null ? 0 : ProjectID.GetHashCode();
		}

		public IRevLocation GetRevLocation(IRevLine line)
		{
			return new RevLocation(new RevSprintrRepository(this), line);
		}
	}
}

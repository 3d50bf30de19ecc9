/*
 * A version-control location: a repository paired with a line (trunk or branch), exposing its URL,
 * caption and equality. FromProjectFilePath rebuilds a location from a working copy. For SVN 1.6
 * it reads the .svn/entries text file. For 1.7 it queries SharpSvn and the stored project-id
 * property. Any other format gives null. CheckRemoteDirectoryEmpty is the check used before
 * uploading into an existing location.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Utility;
using SharpSvn;
using System.IO;

namespace Zenranix.Modeler.VersionControl
{
    [System.Diagnostics.DebuggerDisplay("RevLocation {Caption}")]
    public class RevLocation : IRevLocation
    {
        public RevLocation(IRevRepository repository, IRevLine branch)
        {
            Repository = repository;
            Line = branch;
        }

        public static IRevLocation FromProjectFilePath(string projectFilePath)
        {
            var format = SvnUtil.GetWorkingCopyFormat(projectFilePath);

            switch (format)
            {
                case SvnWorkingCopyFormat.Svn16:
                    return GetLocationFromSvn16WorkingCopy(projectFilePath);

                case SvnWorkingCopyFormat.Svn17:
                    return GetLocationFromSvn17WorkingCopy(projectFilePath);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Any failure here returns null: a missing entries file, too few lines, a bad URI, or a
        /// last URL segment that is not a GUID.
        /// </summary>
        private static IRevLocation GetLocationFromSvn16WorkingCopy(string projectFilePath)
        {
            try
            {
                var wcDir = Path.GetDirectoryName(projectFilePath);
                var entriesPath = Path.Combine(wcDir, ".svn", "entries");
                var entriesLines = File.ReadAllLines(entriesPath);

                // The line at index 5 is used as the branch URL and the line at index 4 as the
                // repository root. A trailing slash is appended to each before building the
                // relative URI.
                var branchUrlString = entriesLines[5];
                var branchUrl = new Uri(branchUrlString + "/");
                var repositoryRootUrl = new Uri(entriesLines[4] + "/");

                var line = RevLine.FromRelativeUri(branchUrl.MakeRelativeUri(repositoryRootUrl));

                var projectID = branchUrlString.Substring(branchUrlString.LastIndexOf('/') + 1);
                var guid = new Guid(projectID); // To check whether the last part of the URL is really a project ID

                // A project with a matching ID in the connector's list is preferred. Otherwise a
                // project object is built from the ID, the project file name and the branch URL.
                var project = ModelerGui.Instance.SprintrConnector.Projects.FirstOrDefault(sp => sp.ProjectID == projectID)
                    ?? new Sprintr.SprintrProject(projectID, Path.GetFileNameWithoutExtension(projectFilePath), "", true, branchUrl.ToString(), "", false);

                return project.GetRevLocation(line);
            }
            catch
            {
                return null;
            }
        }

        private static IRevLocation GetLocationFromSvn17WorkingCopy(string projectFilePath)
        {
            var projectDir = Path.GetDirectoryName(projectFilePath);

            // A location that carries the project-id property resolves through the Team Server
            // project; one without it becomes a plain SVN repository location.
            var repositoryRootUrl = SvnUtil.ClientDo(c => c.GetRepositoryRoot(projectFilePath));
            var branchUrl = SvnUtil.ClientDo(c => c.GetUriFromWorkingCopy(projectDir));

            var line = RevLine.FromRelativeUri(repositoryRootUrl.MakeRelativeUri(branchUrl));

            string projectID = null;
            SvnUtil.ClientDo(c => c.GetProperty(SvnTarget.FromString(projectDir), "mx:sprintr-project-id", out projectID));
            if (projectID != null)
            {
                var project = ModelerGui.Instance.SprintrConnector.Projects.FirstOrDefault(sp => sp.ProjectID == projectID)
                    ?? new Sprintr.SprintrProject(projectID, Path.GetFileNameWithoutExtension(projectFilePath), "", true, repositoryRootUrl.ToString(), "", false);

                return project.GetRevLocation(line);
            }

            return new RevLocation(new RevSvnRepository(repositoryRootUrl), line);
        }

        public IRevRepository Repository { get; private set; }
        public IRevLine Line { get; private set; }

        IRevLine IRevLocation.Line { get { return Line; } }

        public Uri Url
        {
            // The root URL and the line's relative URL are joined by plain string concatenation.
            get { return new Uri(Repository.RootUrl + Line.RelativeUrl); }
        }

        public string Caption
        {
            get { return Repository.Caption + " (" + Line.Caption + ")"; }
        }

        public string GetSuggestedProjectName()
        {
            // For example, repository project "Shop" on branch "Fix" suggests "Shop-Fix".
            return Repository.ProjectName + "-" + Line.BranchName;
        }

        public IRevLocation WithBranch(IRevLine branch)
        {
            return new RevLocation(Repository, branch);
        }

        public bool Equals(RevLocation other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Repository, Repository) && Equals(other.Line, Line);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type is compared, so an instance of a subclass never equals a RevLocation.
            if (obj.GetType() != typeof(RevLocation)) return false;
            return Equals((RevLocation)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply by 397 wrap on overflow instead of throwing in a
                // checked build.
                return (Repository.GetHashCode() * 397) ^ Line.GetHashCode();
            }
        }

        public Result<bool> GetRemoteDirectoryEmpty()
        {
            return Dialogs.ProgressDo("Checking remote directory...", () => SvnUtil.IsRemoteDirectoryEmpty(Url));
        }

        // Checks whether the remote directory is empty and informs the user if it is not. Returns false when the
        // directory is not empty or the check was cancelled or failed.
        public bool CheckRemoteDirectoryEmpty()
        {
            var result = GetRemoteDirectoryEmpty();
            // ShowErrorDialog is called only when the check was not cancelled, and a reported
            // error counts as failure.
            if (result.Cancelled || result.ShowErrorDialog())
                return false;

            if (!result.Value)
            {
                Dialogs.Info("The " + Caption + " is not empty.");
                return false;
            }

            return true;
        }
    }
}

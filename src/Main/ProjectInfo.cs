/*
 * Pairs a project file path with the revision location derived from it, so callers can test
 * whether that file is the working copy of a given Sprintr project line.
 */
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
	public class ProjectInfo
	{
		public ProjectInfo(string projectFilePath)
		{
			FilePath = projectFilePath;
			Location = RevLocation.FromProjectFilePath(projectFilePath);
		}

		public string FilePath { get; private set; }
		public IRevLocation Location { get; private set; }

		public bool IsCheckoutOf(ISprintrProject sprintrProject, IRevLine line)
		{
			return Equals(Location, sprintrProject.GetRevLocation(line));
		}
	}
}

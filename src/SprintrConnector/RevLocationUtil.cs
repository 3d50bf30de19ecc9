using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.SprintrConnector
{
	public static class RevLocationUtil
	{
		/// <summary>
		/// Whether the location is a line of a Team Server project rather than of a plain Subversion repository.
		/// </summary>
		public static bool IsSprintrProject(this IRevLocation location)
		{
			return location != null && location.Repository is RevSprintrRepository;
		}

		public static ISprintrProject GetSprintrProject(this IRevLocation location)
		{
			return ((RevSprintrRepository)location.Repository).SprintrProject;
		}
	}
}

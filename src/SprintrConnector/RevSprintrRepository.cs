using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.SprintrConnector
{
	/// <summary>
	/// The Team Server repository of a planning-service project. Identity follows the project.
	/// </summary>
	public class RevSprintrRepository : IRevRepository
	{
		public RevSprintrRepository(ISprintrProject sprintrProject)
		{
			SprintrProject = sprintrProject;
		}

		public ISprintrProject SprintrProject { get; private set; }

		public string RootUrl
		{
			get { return SprintrProject.SvnLocation; }
		}

		public string Caption
		{
			get { return "Team Server project '" + SprintrProject.Name + "'"; }
		}

		public string ProjectName
		{
			get { return SprintrProject.Name; }
		}

		/// <summary>
		/// Two repositories are equal when they wrap equal projects. The static Equals also covers
		/// a null project on either side.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as RevSprintrRepository;
			return other != null && Equals(other.SprintrProject, SprintrProject);
		}

		public override int GetHashCode()
		{
			// Hashes the project, matching Equals. The constructor must get a non-null project, or
			// this throws.
			return SprintrProject.GetHashCode();
		}
	}
}

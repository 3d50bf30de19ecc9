namespace Zenranix.Modeler.VersionControl
{
	/// <summary>
	/// A repository that holds the development lines of one project.
	/// </summary>
	public interface IRevRepository
	{
		string RootUrl { get; }
		string Caption { get; }
		string ProjectName { get; }
	}
}

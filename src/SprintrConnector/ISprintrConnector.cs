using System;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.SprintrConnector
{
	/// <summary>
	/// The connection to the planning service: the signed-in user's projects, their sprints and stories.
	/// </summary>
	public interface ISprintrConnector
	{
		bool CouldRetrieveSprintrProjects { get; }
		event Action ProjectsChanged;
		ReadOnlyList<ISprintrProject> Projects { get; }
		string BaseUri { get; }
		void AddProject(ISprintrProject newProject);
		void RefreshProjects(bool showErrorDialog = true);
		Result<Sprint> GetCurrentSprint(string projectID);
		Result SetStoryStatus(string projectID, long storyNr, StoryStatus status);
		ISprintrProject CreateProject(string projectName, string projectSummary);
	}
}

/*
 * Connects the modeler to the Sprintr web service to list the signed-in user's Team Server
 * projects, read the current sprint's stories, change a story's status and create projects.
 * Sign-in starts a background project refresh and sign-out empties the list; both end in
 * ProjectsChanged. Every service call builds a fresh client for the configured environment and
 * sends the fixed service credentials together with the user's own name and password. A project
 * fetch tries the V2 operation first and falls back to V1 when V2 raises a FaultException. Stories
 * come back as a flat array and are rebuilt into a sprint-and-story tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.SprintrService;
using Zenranix.Modeler.Utility;
using NLog;

namespace Zenranix.Modeler.Sprintr
{
	public class SprintrConnectorImpl : ISprintrConnector
	{
		/// <summary>
		/// Fault code name that marks a user without Sprintr access; a fault with it gets the
		/// sign-up dialog or NoSprintrAccountException instead of a generic error.
		/// </summary>
		private const string NO_SPRINTR_ACCESS_CODE = "401";
		private readonly MxID mxid;
		private readonly DtapEnvironment environment;
		private readonly authentication authentication;
		/// <summary>
		/// Replaced wholesale on refresh, error and sign-out rather than cleared, so a read-only
		/// view taken earlier keeps showing the old contents.
		/// </summary>
		private List<ISprintrProject> projects;
		/// <summary>
		/// Cleared at the start of each fetch and set again only when one of the two fetch
		/// operations returns without throwing.
		/// </summary>
		private bool couldRetrieveSprintrProjects = false;
		public bool CouldRetrieveSprintrProjects { get { return couldRetrieveSprintrProjects; } }

		public event Action ProjectsChanged;

		public SprintrConnectorImpl(MxID mxid, DtapEnvironment environment)
		{
			this.mxid = mxid;
			this.environment = environment;
			this.authentication = new authentication
			{
				username = "modeler",
				password = "<sprintr-service-password>"
			};
			this.projects = new List<ISprintrProject>();
			this.mxid.UserSignedIn += mxid_UserSignedIn;
			this.mxid.UserSignedOut += mxid_UserSignedOut;
		}

		public ReadOnlyList<ISprintrProject> Projects
		{
			// Callers get a read-only view, so changes must go through AddProject or a refresh for
			// ProjectsChanged to fire.
			get { return projects.ReadOnly(); }
		}

		public string BaseUri
		{
			get
			{
				ModelerIntegrationPortTypeClient client = GetSprintrService();
				// The endpoint address is cut just after the character before "/ws/", so
				// ".../base/ws/x" gives ".../base/"; without "/ws/" IndexOf returns -1 and the
				// result is an empty string.
				string uri = client.Endpoint.Address.Uri.ToString();
				return uri.Substring(0, uri.IndexOf(@"/ws/", StringComparison.Ordinal) + 1);
			}
		}

		public void AddProject(ISprintrProject newProject)
		{
			projects.Add(newProject);
			// Re-sorts the whole list by ordinal name comparison, so uppercase sorts before
			// lowercase: "Zeta" comes before "beta".
			projects.Sort((x, y) => String.Compare(x.Name, y.Name, StringComparison.Ordinal));
			RaiseProjectsChanged();
		}

		private void RaiseProjectsChanged()
		{
			// Copies the delegate first, so a handler removed by another thread between the null
			// check and the call cannot cause a null invoke.
			Action handler = ProjectsChanged;
			if (handler != null) handler();
		}

		private void mxid_UserSignedIn()
		{
			RefreshProjectsAsync();
		}

		private void mxid_UserSignedOut()
		{
			this.projects = new List<ISprintrProject>();
			RaiseProjectsChanged();
		}

		private ModelerIntegrationPortTypeClient GetSprintrService()
		{
			// The endpoint configuration name is "Sprintr" followed by the environment's string
			// form, so each DTAP environment needs its own endpoint entry.
			return new ModelerIntegrationPortTypeClient("Sprintr" + environment);
		}

		public void RefreshProjects(bool showErrorDialog = true)
		{
			// Passing false to EnsureSignedIn means a user who is not signed in leaves the project
			// list unchanged and raises no event.
			if (!mxid.EnsureSignedIn(false)) return;
			try
			{
				IEnumerable<SprintrProject> projectList = Dialogs.ProgressDo("Retrieving Team Server projects...", GetProjects);
				HandleGetProjectsSuccess(projectList);
			}
			catch (Utility.Progress.ProgressException e)
			{
				// ProgressDo wraps failures in a ProgressException, so the inner exception is
				// passed on for fault-code checks; other exception types escape, though the
				// finally block still raises ProjectsChanged.
				HandleGetProjectsError(showErrorDialog, e.InnerException);
			}
			finally
			{
				RaiseProjectsChanged();
			}
		}

		private void RefreshProjectsAsync()
		{
			// Fetches on a background worker; success replaces the list, failure empties it
			// without the no-access dialog, and ProjectsChanged is raised last in either case.
			BackgroundUtil.Do(GetProjects, HandleGetProjectsSuccess, e =>
			{
				HandleGetProjectsError(false, e);
			}, RaiseProjectsChanged);
		}

		private void HandleGetProjectsSuccess(IEnumerable<ISprintrProject> projectList)
		{
			// The sequence from GetProjects is lazy, so the project objects are built here by
			// ToList, and errors while mapping them surface here.
			projects = projectList.ToList();
		}

		private void HandleGetProjectsError(bool showErrorDialog, Exception e)
		{
			// The list is emptied first, so after any failure Projects is empty and never stale.
			projects = new List<ISprintrProject>();
			if (IsExceptionNoSprintrAccount(e))
			{
				logger.Info("Authentication error while retrieving sprintr projects for user '" + mxid.UserName + "'.");
				if (showErrorDialog)
				{
					SprintrErrorEnum result = Dialogs.AskError("Unable to retrieve your Team Server projects. It appears that you do not have access to the online Zenranix Platform." + Environment.NewLine + Environment.NewLine + "You can sign up for a free Zenranix account by going to the Zenranix website.", SprintrErrorEnum.OK);
					if(result == SprintrErrorEnum.GoToSprintr)
						BrowserUtil.OpenUrlWithModelerQuery(BaseUri);
				}
			}
			else
			{
				logger.ErrorException("Error while retrieving sprintr projects.", e);
				// This generic dialog appears whatever showErrorDialog says; only the no-access
				// dialog depends on that flag.
				Dialogs.Error("Unable to retrieve your Team Server projects. Please check whether you can connect to the Zenranix Platform website.");
			}
		}

		private static bool IsExceptionNoSprintrAccount(Exception e)
		{
			return e is FaultException && ((FaultException)e).Code.Name == NO_SPRINTR_ACCESS_CODE;
		}

		private IEnumerable<SprintrProject> GetProjects()
		{
			couldRetrieveSprintrProjects = false;
			IEnumerable<SprintrProject> sprintrProjects;
			try
			{
				// A FaultException from the V2 call, including the no-access fault, leads to a V1
				// attempt; only a failure there reaches the error handlers.
				sprintrProjects = GetProjectsV2();
			}
			catch (FaultException)
			{
				sprintrProjects = GetProjectsV1();
			}
			couldRetrieveSprintrProjects = true;
			return sprintrProjects;
		}

		private IEnumerable<SprintrProject> GetProjectsV1()
		{
			var spResponse = GetSprintrService().GetProjects(authentication, new GetProjects
			{
				Username = mxid.UserName,
				Password = mxid.Password
			});
			// Only Team Server projects are kept; V1 projects are always marked as not using an
			// external Team Server.
			return spResponse
				.Where(p => p.TeamServerEnabled)
				.Select(p => new SprintrProject(p.ProjectID, p.Name, p.Summary, p.TeamServerEnabled, p.TeamServerLocation, p.Project_Image.Image.base64thumbnail, false));
		}

		private IEnumerable<SprintrProject> GetProjectsV2()
		{
			var spResponse = GetSprintrService().GetProjectsV2(authentication, new GetProjectsV2
			{
				Username = mxid.UserName,
				Password = mxid.Password,
			});
			// Sets the flag again as soon as the V2 call returns.
			couldRetrieveSprintrProjects = true;
			// V2 uses the app ID as the project ID and reports per project whether the alternative
			// SVN location applies.
			return spResponse
				.Where(p => p._TeamServerProject)
				.Select(p => new SprintrProject(p.AppId, p.Name, p.ProjectSummary, p._TeamServerProject, p.SVNLocation, p.Project_Image.Image.base64thumbnail, p.UseAltSvnLocation));
		}

		public Result<Sprint> GetCurrentSprint(string projectID)
		{
			// This, SetStoryStatus and CreateProject throw rather than prompt when nobody is
			// signed in, so callers must check IsUserSignedIn first.
			if (!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");

			try
			{
				var response = GetSprintrService().GetStories(authentication, new GetStories
				{
					Username = mxid.UserName,
					Password = mxid.Password,
					ProjectID = projectID
				});
				return Result.Success(BuildSprint(response));
			}
			catch (Exception ex)
			{
				logger.ErrorException("Error while retrieving sprintr stories.", ex);
				// Every failure, including a no-access fault, becomes a failed Result carrying the
				// exception instead of being thrown.
				return Result.Failure<Sprint>("An error occurred while retrieving your current sprint.").WithException(ex);
			}
		}

		/// <summary>
		/// Expects the first item to be the sprint and each later item to name a parent that
		/// appears earlier in the array; an unseen parent throws KeyNotFoundException and a
		/// repeated number throws from Dictionary.Add.
		/// </summary>
		private static Sprint BuildSprint(GetStoriesResponseItems[] response)
		{
			// An empty response means there is no current sprint, and the shared NO_SPRINT value
			// is returned.
			if (response.Length == 0)
				return Sprint.NO_SPRINT;

			var dict = new Dictionary<long, SprintrItem>();
			// The sprint's end date is read from the first planning entry, so that entry must
			// exist.
			var sprint = new Sprint(response[0].Nr, response[0].Title, response[0].SprintPlanning[0].EndDate);

			dict.Add(sprint.ID, sprint);
			for (int i = 1; i < response.Length; i++)
			{
				var r = response[i];
				// Only the first feedback entry is used; with no feedback the form name and GUID
				// are empty strings.
				var f = (r.Feedback == null || r.Feedback.Length == 0) ? (GetStoriesResponseItemsFeedback)null : r.Feedback[0];
				string formName = (f == null) ? "" : r.Feedback[0].FormName;
				string formGuid = (f == null) ? "" : r.Feedback[0].FormGuid;
				// Stories can hang under the sprint or under an earlier story, because both are
				// stored in the same lookup by ID.
				var parent = dict[r.Parent[0].Nr];
				var story = new Story(parent, r.Nr, r.Title, GetStoryType(r.StoryType), r.Details, GetStoryPoints(r.StoryPoints), GetStoryStatus(r.State), formName, formGuid);
				parent.AddStory(story);
				dict.Add(story.ID, story);
			}

			return sprint;
		}

		private static StoryType GetStoryType(GetStoriesResponseItemsStoryType storyType)
		{
			switch (storyType)
			{
				case GetStoriesResponseItemsStoryType.Feature:
					return StoryType.Feature;
				case GetStoriesResponseItemsStoryType.Bug:
					return StoryType.Bug;
			}
			throw new ArgumentOutOfRangeException("storyType");
		}

		/// <summary>
		/// Maps the service's fixed point scale 1, 2, 3, 5, 8, 13, 20, 40 and 100 to integers; any
		/// other value throws.
		/// </summary>
		private static int GetStoryPoints(GetStoriesResponseItemsStoryPoints points)
		{
			switch (points)
			{
				case GetStoriesResponseItemsStoryPoints._1:
					return 1;
				case GetStoriesResponseItemsStoryPoints._2:
					return 2;
				case GetStoriesResponseItemsStoryPoints._3:
					return 3;
				case GetStoriesResponseItemsStoryPoints._5:
					return 5;
				case GetStoriesResponseItemsStoryPoints._8:
					return 8;
				case GetStoriesResponseItemsStoryPoints._13:
					return 13;
				case GetStoriesResponseItemsStoryPoints._20:
					return 20;
				case GetStoriesResponseItemsStoryPoints._40:
					return 40;
				case GetStoriesResponseItemsStoryPoints._100:
					return 100;
			}
			throw new ArgumentOutOfRangeException("points");
		}

		private static StoryStatus GetStoryStatus(GetStoriesResponseItemsState state)
		{
			switch (state)
			{
				case GetStoriesResponseItemsState.Open:
					return StoryStatus.Open;
				case GetStoriesResponseItemsState.Started:
					return StoryStatus.Running;
				case GetStoriesResponseItemsState.Done:
					return StoryStatus.Done;
			}
			throw new ArgumentOutOfRangeException("state");
		}

		public Result SetStoryStatus(string projectID, long storyNr, StoryStatus status)
		{
			if (!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");

			try
			{
				GetSprintrService().SetStoryStatus(authentication, new SetStoryStatus
				{
					ProjectID = projectID,
					StoryNr = storyNr,
					Status = ConvertStoryStatus(status),
					Username = mxid.UserName,
					Password = mxid.Password
				});
			}
			catch (Exception ex)
			{
				// Service errors are told apart only by message prefix: a deleted story and a
				// missing right get user-facing failures without logging, everything else is
				// logged.
				if (ex.Message.StartsWith("Unknown item"))
					return Result.Failure("The story could not be updated because it was deleted. Refresh the stories to synchronize.");
				if (ex.Message.StartsWith("You have no access rights to update the story status"))
					return Result.Failure(ex.Message);
				logger.ErrorException("Error while changing the story status.", ex);
				return Result.Failure("An error occurred while changing the status of a story.").WithException(ex);
			}
			return Result.Success();

		}

		/// <summary>
		/// The service calls a running story "Started", so Running maps to Started and back in
		/// GetStoryStatus.
		/// </summary>
		private static SetStoryStatusStatus ConvertStoryStatus(StoryStatus status)
		{
			switch (status)
			{
				case StoryStatus.Open:
					return SetStoryStatusStatus.Open;
				case StoryStatus.Running:
					return SetStoryStatusStatus.Started;
				case StoryStatus.Done:
					return SetStoryStatusStatus.Done;
			}
			throw new ArgumentOutOfRangeException("status");
		}

		public ISprintrProject CreateProject(string projectName, string projectSummary)
		{
			if(!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");
			try
			{
				CreateNewProjectResponse response = GetSprintrService().CreateNewProject(authentication, new CreateNewProject
				{
					Username = mxid.UserName,
					Password = mxid.Password,
					Name = projectName,
					Summary = projectSummary
				});
				CreateNewProjectResponseProject newProject = response.Project;
				// A project without Team Server or without an absolute SVN URL is rejected, and
				// the resulting exception is logged and rethrown by the catch below.
				if(!newProject.TeamServerEnabled || !Uri.IsWellFormedUriString(newProject.SVNLocation, UriKind.Absolute))
					throw new InvalidOperationException("Invalid Team Server URL.");
				return new SprintrProject(newProject.ProjectID, newProject.Name, newProject.Summary, newProject.TeamServerEnabled, newProject.SVNLocation, newProject.Image.Image.base64thumbnail, false);
			}
			catch (Exception e)
			{
				logger.ErrorException("Error while creating sprintr project.", e);
				if (IsExceptionNoSprintrAccount(e))
					throw new NoSprintrAccountException();
				throw;
			}
		}

		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		private enum SprintrErrorEnum
		{
			OK,
			/// <summary>
			/// The Description text is the button caption for this choice; choosing it opens
			/// BaseUri in the browser.
			/// </summary>
			[Description("Go to the Zenranix Platform website")]
			GoToSprintr
		}
	}

	public class NoSprintrAccountException : Exception
	{
	}
}

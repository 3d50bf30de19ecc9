/*
 * Talks to a remote project-and-story web service on behalf of the signed-in user. It keeps an
 * in-memory project list that is reloaded in the background on sign-in or on demand behind a
 * progress dialog, and emptied on sign-out or on a failed load. ProjectsChanged fires after each
 * of these changes. Every call creates a fresh service client whose endpoint comes from the
 * environment, and sends a fixed service account together with the user's own credentials. Stories
 * arrive as a flat list and are rebuilt into a sprint tree, while status updates and project
 * creation turn service faults into Results or exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.SprintrService;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Sprintr {
    using StoryType = Zenranix.Modeler.WindowsShell.StoryType;

    public class SprintrConnector : ISprintrConnector {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These are the answer values of the no-access error dialog; an answer of GoToSprintr
        /// opens the service's base URI in a browser.
        /// </summary>
        private enum SprintrErrorEnum {
            OK,

            [Description("Go to the Zenranix Platform website")]
            GoToSprintr
        }

        /// <summary>
        /// This is compared with FaultException.Code.Name to recognise a user who has no access to
        /// the service.
        /// </summary>
        private const String NO_SPRINTR_ACCESS_CODE = "401";

        private readonly MxID mxid;
        private readonly DtapEnvironment environment;
        /// <summary>
        /// This service-level account goes with every request, in addition to the user's name and
        /// password.
        /// </summary>
        private readonly authentication authentication;

        private List<SprintrProject> projects;
        /// <summary>
        /// Reset to false at the start of each GetProjects call and set to true once a fetch
        /// returns, so it stays false after a load that fails.
        /// </summary>
        private Boolean couldRetrieveSprintrProjects;

        public event Action ProjectsChanged;

        public SprintrConnector(MxID mxid, DtapEnvironment environment) {
            this.mxid = mxid;
            this.environment = environment;
            authentication = new authentication {
                username = "modeler",
                password = "<SPRINTR_SERVICE_PASSWORD>"
            };

            projects = new List<SprintrProject>();

            // Sign-in starts a background refresh and sign-out drops the list; both handlers stay
            // attached for the lifetime of the mxid instance.
            mxid.UserSignedIn += mxid_UserSignedIn;
            mxid.UserSignedOut += mxid_UserSignedOut;
        }

        public Boolean CouldRetrieveSprintrProjects {
            get { return couldRetrieveSprintrProjects; }
        }

        ReadOnlyList<ISprintrProject> ISprintrConnector.Projects {
            // ToList builds a new list typed as the interface, so later changes to the stored list
            // do not alter what a caller already holds.
            get { return EnumerableUtil.ReadOnly(((IEnumerable<ISprintrProject>) projects).ToList()); }
        }

        public ReadOnlyList<SprintrProject> Projects {
            get { return EnumerableUtil.ReadOnly(projects); }
        }
        
        public String BaseUri {
            get {
                ModelerIntegrationPortTypeClient svc = GetSprintrService();
                String fullUri = svc.Endpoint.Address.Uri.ToString();
                // Keeps everything up to and including the slash before "/ws/", so "a/b/ws/c"
                // gives "a/b/". If "/ws/" is absent, IndexOf returns -1 and the result is the
                // empty string.
                return fullUri.Substring(0, fullUri.IndexOf("/ws/", StringComparison.Ordinal) + 1);
            }
        }

        public void AddProject(SprintrProject newProject) {
            projects.Add(newProject);
            // The list is re-sorted by ordinal name after each add, so uppercase names come before
            // lowercase ones.
            projects.Sort((x, y) => String.Compare(x.Name, y.Name, StringComparison.Ordinal));

            RaiseProjectsChanged();
        }

        private void RaiseProjectsChanged() {
            if (ProjectsChanged != null)
                ProjectsChanged();
        }

        private void mxid_UserSignedIn() {
            RefreshProjectsAsync();
        }

        private void mxid_UserSignedOut() {
            // Drops the previous user's projects and notifies listeners.
            projects = new List<SprintrProject>();

            RaiseProjectsChanged();
        }

        private ModelerIntegrationPortTypeClient GetSprintrService() {
            // The endpoint configuration name is "Sprintr" followed by the environment's string
            // form, and a new client is built on every call.
            return new ModelerIntegrationPortTypeClient("Sprintr" + environment);
        }

        public void RefreshProjects(Boolean showErrorDialog = true) {
            // Returns without touching the list or notifying anyone when EnsureSignedIn(false)
            // reports no signed-in user.
            if (!mxid.EnsureSignedIn(false)) {
                return;
            }

            try {
                // Failures inside the progress run arrive as a ProgressException, and its inner
                // exception is the service error handed to the handler.
                IEnumerable<SprintrProject> projectList = Dialogs.ProgressDo("Retrieving Team Server projects...", GetProjects);
                HandleGetProjectsSuccess(projectList);
            }
            catch (ProgressException ex) {
                HandleGetProjectsError(showErrorDialog, ex.InnerException);
            }
            finally {
                // Listeners are notified on both success and failure, since either path replaces
                // the list.
                RaiseProjectsChanged();
            }
        }

        private void RefreshProjectsAsync() {
            // This is the background variant: fetch first, then the success or error handler, then
            // the notification. Its error path never shows the no-access dialog.
            BackgroundUtil.Do(
                GetProjects,
                HandleGetProjectsSuccess,
                e => HandleGetProjectsError(false, e),
                RaiseProjectsChanged);
        }

        private void HandleGetProjectsSuccess(IEnumerable<SprintrProject> projectList) {
            projects = projectList.ToList();
        }

        private void HandleGetProjectsError(Boolean showErrorDialog, Exception e) {
            // The list is emptied before the failure is classified, so no stale projects remain.
            projects = new List<SprintrProject>();

            // A no-access fault is logged at info level and may offer to open the website. Any
            // other failure is logged as an error and always shows a dialog, whatever
            // showErrorDialog says.
            if (IsExceptionNoSprintrAccount(e)) {
                logger.Info("Authentication error while retrieving sprintr projects for user '" + mxid.UserName + "'.");

                if (showErrorDialog) {
                    var answer = Dialogs.AskError(
                        "Unable to retrieve your Team Server projects. It appears that you do not have access to the online Zenranix Platform." + Environment.NewLine + Environment.NewLine +
                        "You can sign up for a free Zenranix account by going to the Zenranix website.", 
                        SprintrErrorEnum.OK
                    );
                    if (answer == SprintrErrorEnum.GoToSprintr) {
                        BrowserUtil.OpenUrlWithModelerQuery(BaseUri);
                    }
                }
            }
            else {
                logger.ErrorException("Error while retrieving sprintr projects.", e);
                Dialogs.Error("Unable to retrieve your Team Server projects. Please check whether you can connect to the Zenranix Platform website.");
            }
        }

        private static Boolean IsExceptionNoSprintrAccount(Exception e) {
            // Only a FaultException whose code name is "401" counts; other exceptions, such as
            // connection errors, take the generic error path.
            return e is FaultException && ((FaultException) e).Code.Name == NO_SPRINTR_ACCESS_CODE;
        }

        public IEnumerable<SprintrProject> GetProjects() {
            couldRetrieveSprintrProjects = false;

            IEnumerable<SprintrProject> projectList;
            try {
                // The newer operation is tried first, and any FaultException from it falls back to
                // the older one. A fault from the older operation propagates to the caller.
                projectList = GetProjectsV2();
            }
            catch (FaultException) {
                projectList = GetProjectsV1();
            }

            couldRetrieveSprintrProjects = true;
            return projectList;
        }

        private IEnumerable<SprintrProject> GetProjectsV1() {
            var svc = GetSprintrService();
            GetProjectsResponseProjects[] projects = svc.GetProjects(authentication, new GetProjects {
                Username = mxid.UserName,
                Password = mxid.Password
            });

            // Only projects that have the server enabled are kept, and each is marked as not using
            // the alternate location (the last argument, false).
            return projects
                .Where(p => p.TeamServerEnabled)
                .Select(p => new SprintrProject(p.ProjectID, p.Name, p.Summary, p.TeamServerEnabled, p.TeamServerLocation, p.Project_Image.Image.base64thumbnail, false));
        }

        private IEnumerable<SprintrProject> GetProjectsV2() {
            var svc = GetSprintrService();
            GetProjectsV2ResponseProjects[] projects = svc.GetProjectsV2(authentication, new GetProjectsV2 {
                Username = mxid.UserName,
                Password = mxid.Password
            });

            couldRetrieveSprintrProjects = true;

            // Unlike V1, the id comes from AppId, the location from SVNLocation, and the
            // alternate-location flag from the response.
            return projects
                .Where(p => p._TeamServerProject)
                .Select(p => new SprintrProject(p.AppId, p.Name, p.ProjectSummary, p._TeamServerProject, p.SVNLocation, p.Project_Image.Image.base64thumbnail, p.UseAltSvnLocation));
        }


        public Result<Sprint> GetCurrentSprint(string projectID) {
            // A missing sign-in throws, while service errors below come back as a failed Result.
            if (!mxid.IsUserSignedIn)
                throw new InvalidOperationException("User is not signed in.");

            var svc = GetSprintrService();

            try {
                GetStoriesResponseItems[] stories = svc.GetStories(authentication, new GetStories {
                    Username = mxid.UserName,
                    Password = mxid.Password,
                    ProjectID = projectID
                });

                return Result.Success(BuildSprint(stories));
            }
            catch (Exception e) {
                logger.ErrorException("Error while retrieving sprintr stories.", e);
                return Result.Failure<Sprint>("An error occurred while retrieving your current sprint.")
                    .WithException(e);
            }
        }

        private static Sprint BuildSprint(GetStoriesResponseItems[] response) {
            // An empty response means there is no current sprint.
            if (response.Length == 0)
                return Sprint.NO_SPRINT;

            var allItems = new Dictionary<long, SprintrItem>();
            // The first item is taken as the sprint itself, with its end date from the first
            // SprintPlanning entry.
            var sprint = new Sprint(response[0].Nr, response[0].Title, response[0].SprintPlanning[0].EndDate);
            allItems.Add(sprint.ID, sprint);
            // Each later item is a story whose first Parent entry names the sprint or an earlier
            // story by number. For example, items [10, 11 with parent 10, 12 with parent 11] nest
            // 12 under 11 under the sprint. A parent listed after its child makes the lookup throw
            // KeyNotFoundException, and a repeated number makes Add throw ArgumentException.
            for (int i = 1; i < response.Length; i++) {
                GetStoriesResponseItems storyd = response[i];
                // Only the first feedback entry is used; missing or empty feedback gives an empty
                // form name and GUID.
                GetStoriesResponseItemsFeedback storydFeedback = (storyd.Feedback == null || storyd.Feedback.Length==0) ? null : storyd.Feedback[0];
                var formName = storydFeedback == null ? "" : storyd.Feedback[0].FormName;
                var formGuid = storydFeedback == null ? "" : storyd.Feedback[0].FormGuid;
                
                var parent = allItems[storyd.Parent[0].Nr];
                var story = new Story(parent, storyd.Nr, storyd.Title, GetStoryType(storyd.StoryType), storyd.Details, GetStoryPoints(storyd.StoryPoints), GetStoryStatus(storyd.State), formName, formGuid);
                parent.AddStory(story);
                allItems.Add(story.ID, story);
            }

            return sprint;
        }

        private static StoryType GetStoryType(GetStoriesResponseItemsStoryType storyType) {
            switch (storyType) {
                case GetStoriesResponseItemsStoryType.Feature:
                    return StoryType.Feature;
                case GetStoriesResponseItemsStoryType.Bug:
                    return StoryType.Bug;
            }
            throw new ArgumentOutOfRangeException("storyType");
        }

        /// <summary>
        /// Maps the service's point enum to its number, for example _13 to 13; any unmapped value
        /// throws.
        /// </summary>
        private static Int32 GetStoryPoints(GetStoriesResponseItemsStoryPoints points) {
            switch (points) {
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

        private static StoryStatus GetStoryStatus(GetStoriesResponseItemsState state) {
            switch (state) {
                case GetStoriesResponseItemsState.Open:
                    return StoryStatus.Open;
                // The service's Started state is shown as Running, and ConvertStoryStatus maps it
                // back.
                case GetStoriesResponseItemsState.Started:
                    return StoryStatus.Running;
                case GetStoriesResponseItemsState.Done:
                    return StoryStatus.Done;
            }
            throw new ArgumentOutOfRangeException("state");
        }

        public Result SetStoryStatus(String projectID, long storyNr, StoryStatus status) {
            if (!mxid.IsUserSignedIn)
                throw new InvalidOperationException("User is not signed in.");

            try {
                var svc = GetSprintrService();
                svc.SetStoryStatus(authentication, new SetStoryStatus {
                    ProjectID = projectID,
                    StoryNr = storyNr,
                    Status = ConvertStoryStatus(status),
                    Username = mxid.UserName,
                    Password = mxid.Password
                });
            }
            catch (Exception e) {
                // Known errors are recognised by message prefix and not logged. A deleted story
                // gets a hint to refresh, and a missing-rights error passes the service's message
                // through unchanged.
                if (e.Message.StartsWith("Unknown item")) {
                    return Result.Failure("The story could not be updated because it was deleted. Refresh the stories to synchronize." );    
                }
                if (e.Message.StartsWith("You have no access rights to update the story status")) {
                    return Result.Failure(e.Message);
                }
                logger.ErrorException("Error while changing the story status.", e);
                return Result.Failure("An error occurred while changing the status of a story.")
                    .WithException(e);
            }

            return Result.Success();
        }

        private static SetStoryStatusStatus ConvertStoryStatus(StoryStatus status) {
            switch (status) {
                case StoryStatus.Open:
                    return SetStoryStatusStatus.Open;
                case StoryStatus.Running:
                    return SetStoryStatusStatus.Started;
                case StoryStatus.Done:
                    return SetStoryStatusStatus.Done;
            }

            throw new ArgumentOutOfRangeException("status");
        }

        public SprintrProject CreateProject(string projectName, string projectSummary) {
            if (!mxid.IsUserSignedIn)
                throw new InvalidOperationException("User is not signed in.");

            try {
                var svc = GetSprintrService();
                var newProject = svc.CreateNewProject(authentication, new CreateNewProject {
                    Username = mxid.UserName,
                    Password = mxid.Password,
                    Name = projectName,
                    Summary = projectSummary
                });

                CreateNewProjectResponseProject project = newProject.Project;

                // Rejects a project without the server enabled, or whose SVN location is not a
                // well-formed absolute URI; this exception is caught below, logged and rethrown.
                if (!project.TeamServerEnabled || !Uri.IsWellFormedUriString(project.SVNLocation, UriKind.Absolute)) {
                    throw new InvalidOperationException("Invalid Team Server URL.");
                }

                return new SprintrProject(project.ProjectID, project.Name, project.Summary, project.TeamServerEnabled, project.SVNLocation, project.Image.Image.base64thumbnail, false);
            }
            catch (Exception e) {
                // Every failure is logged. A no-access fault becomes NoSprintrAccountException,
                // and anything else is rethrown with its original stack.
                logger.ErrorException("Error while creating sprintr project.", e);
                if (IsExceptionNoSprintrAccount(e)) {
                    throw new NoSprintrAccountException();
                }
                else {
                    throw;
                }
            }
        }
    }
}
